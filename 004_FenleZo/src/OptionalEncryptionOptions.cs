/*
 * Represents an EncryptionOptions value that may be missing, kept boxed as an Enum with a separate
 * has_value_ flag. Conversions from the enum and from Nullable fill a temporary and return a copy
 * of it; conversion back to Nullable returns null for an empty wrapper. Internal operators read
 * from and write to the matching native optional.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalEncryptionOptions : IOptionalEncryptionOptions
    {
        public
        static implicit operator OptionalEncryptionOptions(EncryptionOptions value)
        {
            var temp = new OptionalEncryptionOptions();
            temp.set_value(value);
            return new OptionalEncryptionOptions(temp);
        }

        public
        static implicit operator OptionalEncryptionOptions(Nullable<EncryptionOptions> value)
        {
            var temp = new OptionalEncryptionOptions();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalEncryptionOptions(temp);
        }

        public
        static implicit operator Nullable<EncryptionOptions>(OptionalEncryptionOptions value)
        {
            if(!value.has_value())
                return new Nullable<EncryptionOptions>();
            return value.get_value();
        }


        public OptionalEncryptionOptions(OptionalEncryptionOptions orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalEncryptionOptions()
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

		public EncryptionOptions get_value()
		{
			// Check has_value() first: an empty wrapper holds null, and unboxing null throws
			// NullReferenceException.
			return (EncryptionOptions)value_;
		}

		public void set_value(EncryptionOptions value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalEncryptionOptions a, NativeStd.EncryptionOptionsOptional* value) {
            a = new OptionalEncryptionOptions(value);
        }

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.EncryptionOptionsOptional* op_Implicit(NativeStd.EncryptionOptionsOptional* a, OptionalEncryptionOptions value) {
            // Native layout is a 32-bit value at offset 0 and a presence byte at offset 4;
            // clearing the byte alone marks the native optional empty, leaving offset 0 as it was.
            if (!value.has_value()) {
                ((byte*)a)[4] = 0;
                
            } else {
                ((int*)a)[0] = (int)value.get_value();
                ((byte*)a)[4] = 1;

            }
            // Returning a lets the caller use the filled record directly.
            return a;
        }
    }
}
