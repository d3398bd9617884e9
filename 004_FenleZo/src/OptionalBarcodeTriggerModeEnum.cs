/*
 * A COM-usable optional BarcodeTriggerModeEnum that keeps the enum boxed in value_ with a
 * has_value_ flag beside it. Implicit operators move values between it, the plain enum and the
 * nullable enum. The internal op_Implicit pair converts to and from the native optional, which is
 * a four-byte int and a presence byte at offset 4.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalBarcodeTriggerModeEnum : IOptionalBarcodeTriggerModeEnum
	{
		Enum value_;
		bool has_value_;
		
		// marshalers
		public static implicit operator OptionalBarcodeTriggerModeEnum(BarcodeTriggerModeEnum value)
		{
			// Building through a temporary and the copy constructor gives a wrapper whose flag is
			// true and whose value is the argument.
			var result = new OptionalBarcodeTriggerModeEnum();
			result.set_value(value);
			return new OptionalBarcodeTriggerModeEnum(result);
		}
		
		public static implicit operator OptionalBarcodeTriggerModeEnum(BarcodeTriggerModeEnum? value)
		{
			var result = new OptionalBarcodeTriggerModeEnum();
			if (value != null)
				result.set_value(value.Value);
			return new OptionalBarcodeTriggerModeEnum(result);
		}
		
		public static implicit operator BarcodeTriggerModeEnum?(OptionalBarcodeTriggerModeEnum value)
		{
			// has_value is tested first because get_value on an empty wrapper would unbox a null
			// value_ and throw; an empty wrapper therefore becomes null.
			if (value.has_value())
				return value.get_value();
			return null;
		}
		
		// constructors
		public OptionalBarcodeTriggerModeEnum(OptionalBarcodeTriggerModeEnum orig)
		{
			// An original without a value leaves value_ null here, and the flag is copied in both
			// cases.
			if (orig.has_value())
				value_ = orig.get_value();
			has_value_ = orig.has_value();
		}
		
		public OptionalBarcodeTriggerModeEnum()
		{
			value_ = null;
			has_value_ = false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)] public bool has_value()
		{
			return has_value_;
		}
		
		public BarcodeTriggerModeEnum get_value()
		{
			return (BarcodeTriggerModeEnum)value_;
		}
		
		public void set_value(BarcodeTriggerModeEnum value)
		{
			value_ = value;
			has_value_ = true;
		}
		
		// non virtual functions
		internal static unsafe void op_Implicit(ref OptionalBarcodeTriggerModeEnum result, NativeStd.NativeBarcodeTriggerMode* value)
		{
			result = new OptionalBarcodeTriggerModeEnum(value);
		}
		
		internal static unsafe NativeStd.NativeBarcodeTriggerMode* op_Implicit(NativeStd.NativeBarcodeTriggerMode* result, OptionalBarcodeTriggerModeEnum value)
		{
			// Example: a present mode writes its int into bytes 0 to 3 and sets byte 4 to 1; an
			// absent mode sets only byte 4 to 0 and does not touch bytes 0 to 3.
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
