/*
 * A COM-usable optional BarcodeAutoBeepEnum made of a boxed value plus a presence flag. Implicit
 * operators convert from the enum and from its nullable form, and back to the nullable form. The
 * internal op_Implicit pair reads and writes the native optional, which is an int value followed
 * by a presence byte at offset 4.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalBarcodeAutoBeepEnum : IOptionalBarcodeAutoBeepEnum
	{
		Enum value_;
		bool has_value_;
		
		// marshalers
		public static implicit operator OptionalBarcodeAutoBeepEnum(BarcodeAutoBeepEnum value)
		{
			// The value is set on a temporary and then copied through the copy constructor, so the
			// returned wrapper has has_value_ true and holds the given value.
			var result = new OptionalBarcodeAutoBeepEnum();
			result.set_value(value);
			return new OptionalBarcodeAutoBeepEnum(result);
		}
		
		public static implicit operator OptionalBarcodeAutoBeepEnum(BarcodeAutoBeepEnum? value)
		{
			var result = new OptionalBarcodeAutoBeepEnum();
			if (value != null)
				result.set_value(value.Value);
			return new OptionalBarcodeAutoBeepEnum(result);
		}
		
		public static implicit operator BarcodeAutoBeepEnum?(OptionalBarcodeAutoBeepEnum value)
		{
			// An empty wrapper converts to null; get_value on an empty one would unbox a null
			// value_ and throw, which is why has_value is checked first.
			if (value.has_value())
				return value.get_value();
			return null;
		}
		
		// constructors
		public OptionalBarcodeAutoBeepEnum(OptionalBarcodeAutoBeepEnum orig)
		{
			// value_ is copied only when orig holds a value; otherwise it stays null, just as the
			// parameterless constructor leaves it.
			if (orig.has_value())
				value_ = orig.get_value();
			has_value_ = orig.has_value();
		}
		
		public OptionalBarcodeAutoBeepEnum()
		{
			value_ = null;
			has_value_ = false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)] public bool has_value()
		{
			return has_value_;
		}
		
		public BarcodeAutoBeepEnum get_value()
		{
			return (BarcodeAutoBeepEnum)value_;
		}
		
		public void set_value(BarcodeAutoBeepEnum value)
		{
			value_ = value;
			has_value_ = true;
		}
		
		// non virtual functions
		internal static unsafe void op_Implicit(ref OptionalBarcodeAutoBeepEnum result, NativeStd.NativeBarcodeAutoBeep* value)
		{
			result = new OptionalBarcodeAutoBeepEnum(value);
		}
		
		internal static unsafe NativeStd.NativeBarcodeAutoBeep* op_Implicit(NativeStd.NativeBarcodeAutoBeep* result, OptionalBarcodeAutoBeepEnum value)
		{
			// With a value, the enum's int fills the first four bytes and byte 4 becomes 1;
			// without one, only byte 4 is written (as 0), and the first four bytes keep whatever
			// they held.
			if (value.has_value())
			{
				*(int*)result = (int)value.get_value();
				((sbyte*)result)[4] = 1;
				return result;
			}
			((sbyte*)result)[4] = 0;
			return result;
		}
	}
	#pragma warning restore 1591
}
