/*
 * Wraps a CardholderPin that may be absent as a boxed value plus a presence flag, and converts
 * between it and Nullable<CardholderPin>. Each conversion into the wrapper fills a temporary
 * instance and returns a copy of it made by the copy constructor. The conversion back gives null
 * whenever has_value() is false.
 */
using System;

namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalCardholderPin : FenleZo.IOptionalCardholderPin
	{
		/// <summary>
		/// Holds the CardholderPin boxed; get_value unboxes it, so calling get_value while this is
		/// null throws instead of returning a default.
		/// </summary>
		private System.ValueType value_;
		private bool has_value_;


		public static implicit operator OptionalCardholderPin(FenleZo.CardholderPin value)
		{
			FenleZo.OptionalCardholderPin wrapper = new FenleZo.OptionalCardholderPin();
			wrapper.set_value(value);
			return new FenleZo.OptionalCardholderPin(wrapper);
		}

		public static implicit operator OptionalCardholderPin(Nullable<FenleZo.CardholderPin> value)
		{
			FenleZo.OptionalCardholderPin wrapper = new FenleZo.OptionalCardholderPin();
			if (value.HasValue)
			{
				wrapper.set_value(value.Value);
			}
			return new FenleZo.OptionalCardholderPin(wrapper);
		}

		public static implicit operator Nullable<FenleZo.CardholderPin>(FenleZo.OptionalCardholderPin value)
		{
			return value.has_value()? (Nullable<FenleZo.CardholderPin>)value.get_value(): default(Nullable<FenleZo.CardholderPin>);
		}

		public OptionalCardholderPin(FenleZo.OptionalCardholderPin orig)
		{
			// Copies the box reference, so both wrappers share one boxed CardholderPin.
			this.value_ = orig.value_;
			this.has_value_ = orig.has_value();
		}

		public OptionalCardholderPin()
		{
			this.value_ = null;
			this.has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public FenleZo.CardholderPin get_value()
		{
			return (FenleZo.CardholderPin)value_;
		}

		/// <summary>
		/// Replaces the caller's reference with a new wrapper built from the native storage
		/// pointer.
		/// </summary>
		internal static unsafe void op_Implicit(ref FenleZo.OptionalCardholderPin a, NativeStd.CardholderPinStorage* value)
		{
			a = new FenleZo.OptionalCardholderPin(value);
		}
	}
}
