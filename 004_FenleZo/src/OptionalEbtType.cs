/*
 * A COM-usable optional EbtType made of a boxed enum value and a presence flag. Implicit operators
 * convert from EbtType and EbtType?, and back to EbtType?. The internal op_Implicit pair reads
 * from and writes to the native optional, an int followed by a presence byte at offset 4.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalEbtType : IOptionalEbtType
	{
		Enum value_;
		bool has_value_;
		
		// marshalers
		public static implicit operator OptionalEbtType(EbtType value)
		{
			// The temporary holds the value and the copy constructor produces the wrapper actually
			// returned, with its flag set.
			var result = new OptionalEbtType();
			result.set_value(value);
			return new OptionalEbtType(result);
		}
		
		public static implicit operator OptionalEbtType(EbtType? value)
		{
			var result = new OptionalEbtType();
			if (value != null)
				result.set_value(value.Value);
			return new OptionalEbtType(result);
		}
		
		public static implicit operator EbtType?(OptionalEbtType value)
		{
			// Empty converts to null, which avoids get_value unboxing a null value_.
			if (value.has_value())
				return value.get_value();
			return null;
		}
		
		// constructors
		public OptionalEbtType(OptionalEbtType orig)
		{
			// When orig is empty, value_ stays null and has_value_ is copied as false.
			if (orig.has_value())
				value_ = orig.get_value();
			has_value_ = orig.has_value();
		}
		
		public OptionalEbtType()
		{
			value_ = null;
			has_value_ = false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)] public bool has_value()
		{
			return has_value_;
		}
		
		public EbtType get_value()
		{
			return (EbtType)value_;
		}
		
		public void set_value(EbtType value)
		{
			value_ = value;
			has_value_ = true;
		}
		
		// non virtual functions
		internal static unsafe void op_Implicit(ref OptionalEbtType result, NativeStd.EbtTypeOptional* value)
		{
			result = new OptionalEbtType(value);
		}
		
		internal static unsafe NativeStd.EbtTypeOptional* op_Implicit(NativeStd.EbtTypeOptional* result, OptionalEbtType value)
		{
			// With a value, the int goes in the first four bytes and byte 4 is set to 1; without
			// one, byte 4 alone is cleared to 0.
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
