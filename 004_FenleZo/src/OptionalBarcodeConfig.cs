/*
 * A COM-usable optional BarcodeConfig that stores the struct boxed in value_ next to a has_value_
 * flag. Implicit operators convert from the struct and from its nullable form, and back to
 * BarcodeConfig?. The internal op_Implicit builds a wrapper from a native optional config.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisibleAttribute(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalBarcodeConfig : IOptionalBarcodeConfig
	{
		ValueType value_;
		bool has_value_;
		
		// marshalers
		public static implicit operator OptionalBarcodeConfig(BarcodeConfig value)
		{
			// The value is stored on a temporary and copied through the copy constructor, so the
			// result reports has_value true.
			var result = new OptionalBarcodeConfig();
			result.set_value(value);
			return new OptionalBarcodeConfig(result);
		}
		
		public static implicit operator OptionalBarcodeConfig(BarcodeConfig? value)
		{
			var result = new OptionalBarcodeConfig();
			if (value != null)
				result.set_value(value.Value);
			return new OptionalBarcodeConfig(result);
		}
		
		public static implicit operator BarcodeConfig?(OptionalBarcodeConfig value)
		{
			// An empty wrapper yields null; otherwise the boxed struct is unboxed as a copy,
			// though its ScannerFormats array is still the same instance.
			if (value.has_value())
				return value.get_value();
			return null;
		}
		
		// constructors
		public OptionalBarcodeConfig(OptionalBarcodeConfig orig)
		{
			// value_ is copied only when orig has a value, so an empty original yields an empty
			// copy with a null value_.
			if (orig.has_value())
				value_ = orig.get_value();
			has_value_ = orig.has_value();
		}
		
		public OptionalBarcodeConfig()
		{
			value_ = null;
			has_value_ = false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)] public bool has_value()
		{
			return has_value_;
		}
		
		public BarcodeConfig get_value()
		{
			return (BarcodeConfig)(value_);
		}
		
		// non virtual functions
		internal static unsafe void op_Implicit(ref OptionalBarcodeConfig result, NativeStd.BarcodeConfigOptional* value)
		{
			result = new OptionalBarcodeConfig(value);
		}
	}
	#pragma warning restore 1591
}
