/*
 * Holds a LoyaltyHandlingType that may be unset, boxed as an Enum and paired with a has_value_
 * flag. Managed callers convert it implicitly from the enum or a Nullable and back to a Nullable,
 * an empty wrapper giving null. Internal operators read it from, or write it into, a native
 * optional record.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalLoyaltyHandlingType : IOptionalLoyaltyHandlingType
    {
        public
        static implicit operator OptionalLoyaltyHandlingType(LoyaltyHandlingType value)
        {
            var temp = new OptionalLoyaltyHandlingType();
            temp.set_value(value);
            return new OptionalLoyaltyHandlingType(temp);
        }

        public
        static implicit operator OptionalLoyaltyHandlingType(Nullable<LoyaltyHandlingType> value)
        {
            var temp = new OptionalLoyaltyHandlingType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalLoyaltyHandlingType(temp);
        }

        public
        static implicit operator Nullable<LoyaltyHandlingType>(OptionalLoyaltyHandlingType value)
        {
            if(!value.has_value())
                return new Nullable<LoyaltyHandlingType>();
            return value.get_value();
        }


        public OptionalLoyaltyHandlingType(OptionalLoyaltyHandlingType orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalLoyaltyHandlingType()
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

		public LoyaltyHandlingType get_value()
		{
			// Callers must check has_value() first, since unboxing the null value_ of an empty
			// wrapper throws NullReferenceException.
			return (LoyaltyHandlingType)value_;
		}

		public void set_value(LoyaltyHandlingType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalLoyaltyHandlingType a, NativeStd.LoyaltyHandlingTypeOptional* value) {
            a = new OptionalLoyaltyHandlingType(value);
        }

        /// <summary>
        /// Writes into the record at a and returns a: a 32-bit value goes to offset 0 and a
        /// presence byte to offset 4.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.LoyaltyHandlingTypeOptional* op_Implicit(NativeStd.LoyaltyHandlingTypeOptional* a, OptionalLoyaltyHandlingType value) {
            // When empty, only the byte is set to 0; a loyalty type with integer value 2 instead
            // gives 2 at offset 0 and 1 at byte 4.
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
