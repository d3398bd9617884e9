/*
 * A COM-usable optional LocalizedStringEnum that holds the enum boxed in value_ with a has_value_
 * flag. Implicit operators convert between it, LocalizedStringEnum and LocalizedStringEnum?. The
 * internal op_Implicit pair reads from and writes to the native optional, a four-byte int followed
 * by a presence byte at offset 4.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalLocalizedStringEnum : IOptionalLocalizedStringEnum
	{
		Enum value_;
		bool has_value_;
		
		// marshalers
		public static implicit operator OptionalLocalizedStringEnum(LocalizedStringEnum value)
		{
			// The value is set on a temporary, and the copy constructor then builds the returned
			// wrapper, which has its flag set to true.
			var result = new OptionalLocalizedStringEnum();
			result.set_value(value);
			return new OptionalLocalizedStringEnum(result);
		}
		
		/// <summary>
		/// A null nullable produces an empty wrapper rather than a null reference.
		/// </summary>
		public static implicit operator OptionalLocalizedStringEnum(LocalizedStringEnum? value)
		{
			var result = new OptionalLocalizedStringEnum();
			if (value != null)
				result.set_value(value.Value);
			return new OptionalLocalizedStringEnum(result);
		}
		
		public static implicit operator LocalizedStringEnum?(OptionalLocalizedStringEnum value)
		{
			// has_value is checked first, since get_value on an empty wrapper would unbox a null
			// value_ and throw; empty therefore converts to null.
			if (value.has_value())
				return value.get_value();
			return null;
		}
		
		// constructors
		public OptionalLocalizedStringEnum(OptionalLocalizedStringEnum orig)
		{
			// An empty original leaves value_ null, and has_value_ mirrors orig either way.
			if (orig.has_value())
				value_ = orig.get_value();
			has_value_ = orig.has_value();
		}
		
		public OptionalLocalizedStringEnum()
		{
			value_ = null;
			has_value_ = false;
		}
		
		[return: MarshalAs(UnmanagedType.U1)] public bool has_value()
		{
			return has_value_;
		}
		
		public LocalizedStringEnum get_value()
		{
			return (LocalizedStringEnum)value_;
		}
		
		public void set_value(LocalizedStringEnum value)
		{
			value_ = value;
			has_value_ = true;
		}
		
		// non virtual functions
		internal static unsafe void op_Implicit(ref OptionalLocalizedStringEnum result, NativeStd.LocalizedStringOptional* value)
		{
			result = new OptionalLocalizedStringEnum(value);
		}
		
		internal static unsafe NativeStd.LocalizedStringOptional* op_Implicit(NativeStd.LocalizedStringOptional* result, OptionalLocalizedStringEnum value)
		{
			// A present value writes its int into bytes 0 to 3 with byte 4 set to 1; an absent
			// value only sets byte 4 to 0, and the old bytes 0 to 3 remain.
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
