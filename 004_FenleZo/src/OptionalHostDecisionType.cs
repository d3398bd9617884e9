/*
 * Models a HostDecisionType that can be absent, storing the enum boxed in value_ and presence in
 * has_value_. Implicit conversions accept the enum or a Nullable and give back a Nullable, with
 * null standing for an empty wrapper in both directions. Two internal operators bridge to the
 * native optional: one builds a wrapper from it, one writes a wrapper into it.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalHostDecisionType : IOptionalHostDecisionType
    {
        public
        static implicit operator OptionalHostDecisionType(HostDecisionType value)
        {
            var temp = new OptionalHostDecisionType();
            temp.set_value(value);
            return new OptionalHostDecisionType(temp);
        }

        public
        static implicit operator OptionalHostDecisionType(Nullable<HostDecisionType> value)
        {
            var temp = new OptionalHostDecisionType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalHostDecisionType(temp);
        }

        public
        static implicit operator Nullable<HostDecisionType>(OptionalHostDecisionType value)
        {
            if(!value.has_value())
                return new Nullable<HostDecisionType>();
            return value.get_value();
        }


        public OptionalHostDecisionType(OptionalHostDecisionType orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalHostDecisionType()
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

		public HostDecisionType get_value()
		{
			// Only valid when has_value() is true; on an empty wrapper the cast unboxes null and
			// throws NullReferenceException.
			return (HostDecisionType)value_;
		}

		public void set_value(HostDecisionType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalHostDecisionType a, NativeStd.HostDecisionTypeOptional* value) {
            a = new OptionalHostDecisionType(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.HostDecisionTypeOptional* op_Implicit(NativeStd.HostDecisionTypeOptional* a, OptionalHostDecisionType value) {
            // Writes a 32-bit value at offset 0 and sets byte 4 to 1, or just sets byte 4 to 0; a
            // decision with integer value 5 ends as 5 at offset 0 and 1 at byte 4.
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
