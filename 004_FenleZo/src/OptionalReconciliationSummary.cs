/*
 * Wraps a ReconciliationSummary that may be absent as a boxed struct and a presence flag,
 * converting it to and from Nullable<ReconciliationSummary>. Conversions into the wrapper fill a
 * temporary instance and return a copy built by the copy constructor. The reverse conversion
 * returns null when has_value() is false and otherwise unboxes the stored summary.
 */
using System;

namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalReconciliationSummary : FenleZo.IOptionalReconciliationSummary
	{
		/// <summary>
		/// Stays null while no value is set; since get_value unboxes it directly, has_value() has
		/// to be true before get_value is called.
		/// </summary>
		private System.ValueType value_;
		private bool has_value_;


		public static implicit operator OptionalReconciliationSummary(FenleZo.ReconciliationSummary value)
		{
			FenleZo.OptionalReconciliationSummary wrapper = new FenleZo.OptionalReconciliationSummary();
			wrapper.set_value(value);
			return new FenleZo.OptionalReconciliationSummary(wrapper);
		}

		public static implicit operator OptionalReconciliationSummary(Nullable<FenleZo.ReconciliationSummary> value)
		{
			FenleZo.OptionalReconciliationSummary wrapper = new FenleZo.OptionalReconciliationSummary();
			if (value.HasValue)
			{
				wrapper.set_value(value.Value);
			}
			return new FenleZo.OptionalReconciliationSummary(wrapper);
		}

		public static implicit operator Nullable<FenleZo.ReconciliationSummary>(FenleZo.OptionalReconciliationSummary value)
		{
			return value.has_value()? (Nullable<FenleZo.ReconciliationSummary>)value.get_value(): default(Nullable<FenleZo.ReconciliationSummary>);
		}

		public OptionalReconciliationSummary(FenleZo.OptionalReconciliationSummary orig)
		{
			this.value_ = orig.value_;
			this.has_value_ = orig.has_value();
		}

		public OptionalReconciliationSummary()
		{
			this.value_ = null;
			this.has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public FenleZo.ReconciliationSummary get_value()
		{
			return (FenleZo.ReconciliationSummary)value_;
		}

		/// <summary>
		/// Replaces the caller's reference with a fresh wrapper built from the native optional
		/// summary.
		/// </summary>
		internal static unsafe void op_Implicit(ref FenleZo.OptionalReconciliationSummary a, NativeStd.NativeOptionalReconciliationSummary* value)
		{
			a = new FenleZo.OptionalReconciliationSummary(value);
		}
	}
}
