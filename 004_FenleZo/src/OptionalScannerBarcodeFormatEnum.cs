/*
 * Wraps a ScannerBarcodeFormatEnum that may be absent as a boxed enum and a presence flag,
 * converting it to and from Nullable<ScannerBarcodeFormatEnum> and to and from a native optional
 * barcode-format record. set_value stores the value and marks it present. The copy constructor
 * shares the boxed enum rather than boxing it again.
 */
using System;

namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed partial class OptionalScannerBarcodeFormatEnum : FenleZo.IOptionalScannerBarcodeFormatEnum
	{
		private System.Enum value_;
		private bool has_value_;


		public static implicit operator OptionalScannerBarcodeFormatEnum(FenleZo.ScannerBarcodeFormatEnum value)
		{
			FenleZo.OptionalScannerBarcodeFormatEnum wrapper = new FenleZo.OptionalScannerBarcodeFormatEnum();
			wrapper.set_value(value);
			return new FenleZo.OptionalScannerBarcodeFormatEnum(wrapper);
		}

		public static implicit operator OptionalScannerBarcodeFormatEnum(Nullable<FenleZo.ScannerBarcodeFormatEnum> value)
		{
			FenleZo.OptionalScannerBarcodeFormatEnum wrapper = new FenleZo.OptionalScannerBarcodeFormatEnum();
			if (value.HasValue)
			{
				wrapper.set_value(value.Value);
			}
			return new FenleZo.OptionalScannerBarcodeFormatEnum(wrapper);
		}

		public static implicit operator Nullable<FenleZo.ScannerBarcodeFormatEnum>(FenleZo.OptionalScannerBarcodeFormatEnum value)
		{
			return value.has_value()? (Nullable<FenleZo.ScannerBarcodeFormatEnum>)value.get_value(): default(Nullable<FenleZo.ScannerBarcodeFormatEnum>);
		}

		public OptionalScannerBarcodeFormatEnum(FenleZo.OptionalScannerBarcodeFormatEnum orig)
		{
			this.value_ = orig.value_;
			this.has_value_ = orig.has_value();
		}

		public OptionalScannerBarcodeFormatEnum()
		{
			this.value_ = null;
			this.has_value_ = false;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public FenleZo.ScannerBarcodeFormatEnum get_value()
		{
			return (FenleZo.ScannerBarcodeFormatEnum)value_;
		}

		public void set_value(FenleZo.ScannerBarcodeFormatEnum value)
		{
			value_ = value;
			has_value_ = true;
		}

		/// <summary>
		/// Replaces the caller's reference with a new wrapper read from the native record.
		/// </summary>
		internal static unsafe void op_Implicit(ref FenleZo.OptionalScannerBarcodeFormatEnum a, NativeStd.NativeOptionalScannerBarcodeFormat* value)
		{
			a = new FenleZo.OptionalScannerBarcodeFormatEnum(value);
		}

		internal static unsafe NativeStd.NativeOptionalScannerBarcodeFormat* op_Implicit(NativeStd.NativeOptionalScannerBarcodeFormat* a, FenleZo.OptionalScannerBarcodeFormatEnum value)
		{
			// Writes the enum as a 32-bit integer at offset 0 and a presence byte at offset 4,
			// then returns the pointer it was given. For example, a value whose integer is 5
			// yields 5 and then 1, while an absent value sets only the flag to 0, so the integer
			// slot keeps whatever it held before.
			if (value.has_value())
			{
				*(int*)a = (int)value.get_value();
				*(sbyte*)((byte*)a + 4) = 1;
				return a;
			}
			*(sbyte*)((byte*)a + 4) = 0;
			return a;
		}
	}
}
