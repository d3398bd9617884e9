/*
 * Stores a PinRequestType that may be absent, keeping the boxed enum in value_ and presence in
 * has_value_. Implicit operators convert from the enum or a Nullable and back to a Nullable, where
 * an empty wrapper becomes null. Internal operators exchange the value with a native optional PIN
 * request record.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalPinRequestType : IOptionalPinRequestType
    {
        public
        static implicit operator OptionalPinRequestType(PinRequestType value)
        {
            var temp = new OptionalPinRequestType();
            temp.set_value(value);
            return new OptionalPinRequestType(temp);
        }

        public
        static implicit operator OptionalPinRequestType(Nullable<PinRequestType> value)
        {
            var temp = new OptionalPinRequestType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalPinRequestType(temp);
        }

        public
        static implicit operator Nullable<PinRequestType>(OptionalPinRequestType value)
        {
            if(!value.has_value())
                return new Nullable<PinRequestType>();
            return value.get_value();
        }


        public OptionalPinRequestType(OptionalPinRequestType orig)
        {
            // Only a filled source sets value_; an empty one leaves the copy's value_ null.
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalPinRequestType()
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

		public PinRequestType get_value()
		{
			return (PinRequestType)value_;
		}

		public void set_value(PinRequestType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalPinRequestType a, NativeStd.NativeOptionalPinRequest* value) {
            a = new OptionalPinRequestType(value);
        }

        /// <summary>
        /// The native record keeps a 32-bit value at offset 0 and a presence byte at offset 4; when
        /// empty only that byte is cleared to 0.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.NativeOptionalPinRequest* op_Implicit(NativeStd.NativeOptionalPinRequest* a, OptionalPinRequestType value) {
            // Example: a request type with integer value 3 stores 3 at offset 0 and 1 at byte 4.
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
