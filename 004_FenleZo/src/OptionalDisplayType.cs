/*
 * Holds a DisplayType that may be absent, boxed as an Enum next to a has_value_ flag. Managed code
 * converts it to and from DisplayType and Nullable, with null mapping to an empty wrapper. Two
 * internal conversions bridge to native code, one reading a native optional and one writing into
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalDisplayType : IOptionalDisplayType
    {
        public
        static implicit operator OptionalDisplayType(DisplayType value)
        {
            var temp = new OptionalDisplayType();
            temp.set_value(value);
            return new OptionalDisplayType(temp);
        }

        public
        static implicit operator OptionalDisplayType(Nullable<DisplayType> value)
        {
            var temp = new OptionalDisplayType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalDisplayType(temp);
        }

        public
        static implicit operator Nullable<DisplayType>(OptionalDisplayType value)
        {
            if(!value.has_value())
                return new Nullable<DisplayType>();
            return value.get_value();
        }


        public OptionalDisplayType(OptionalDisplayType orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalDisplayType()
		{

			value_ = null;
			has_value_ = false;
		}

		private Enum value_;
		private bool has_value_;

		[return : MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		public DisplayType get_value()
		{
			return (DisplayType)value_;
		}

		public void set_value(DisplayType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalDisplayType a, NativeStd.DisplayTypeOptional* value) {
            a = new OptionalDisplayType(value);
        }

        /// <summary>
        /// The native optional is a 32-bit value at offset 0 and a flag byte at offset 4; when
        /// empty only the flag is cleared and the value word is left as it was.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.DisplayTypeOptional* op_Implicit(NativeStd.DisplayTypeOptional* a, OptionalDisplayType value) {
            // For example, a DisplayType whose integer value is 2 writes 2 into bytes 0 to 3 and
            // then 1 into byte 4.
            if (!value.has_value()) {
                ((byte*)a)[4] = 0;
                
            } else {
                ((int*)a)[0] = (int)value.get_value();
                ((byte*)a)[4] = 1;

            }
            return a;
        }
    }
}
