/*
 * Wraps an optional HostResponseType: the enum sits boxed in an Enum field and has_value_ says
 * whether it is set. Public implicit operators convert from the enum, from Nullable, and back to
 * Nullable, mapping an empty wrapper to null. Internal operators copy between the wrapper and a
 * native optional record.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalHostResponseType : IOptionalHostResponseType
    {
        public
        static implicit operator OptionalHostResponseType(HostResponseType value)
        {
            var temp = new OptionalHostResponseType();
            temp.set_value(value);
            return new OptionalHostResponseType(temp);
        }

        public
        static implicit operator OptionalHostResponseType(Nullable<HostResponseType> value)
        {
            var temp = new OptionalHostResponseType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalHostResponseType(temp);
        }

        public
        static implicit operator Nullable<HostResponseType>(OptionalHostResponseType value)
        {
            if(!value.has_value())
                return new Nullable<HostResponseType>();
            return value.get_value();
        }


        public OptionalHostResponseType(OptionalHostResponseType orig)
        {
            // An empty source leaves value_ null in the copy; only the flag is taken over.
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalHostResponseType()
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

		public HostResponseType get_value()
		{
			return (HostResponseType)value_;
		}

		public void set_value(HostResponseType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalHostResponseType a, NativeStd.HostResponseTypeOptional* value) {
            a = new OptionalHostResponseType(value);
        }

        /// <summary>
        /// The native record holds the value as a 32-bit integer at offset 0 and a presence byte at
        /// offset 4.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.HostResponseTypeOptional* op_Implicit(NativeStd.HostResponseTypeOptional* a, OptionalHostResponseType value) {
            // Empty: only byte 4 becomes 0 and offset 0 keeps whatever it held. Filled: a response
            // type with integer value 4 writes 4 at offset 0, then sets byte 4 to 1.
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
