/*
 * Carries an EarlyCaptureOperationType that may be absent, boxing it into an Enum field beside a
 * has_value_ flag. The public implicit operators build a wrapper from the enum or from a Nullable,
 * and turn it back into a Nullable where an empty wrapper yields null. Internal conversions move
 * the value to and from native optional records.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalEarlyCaptureOperationType : IOptionalEarlyCaptureOperationType
    {
        public
        static implicit operator OptionalEarlyCaptureOperationType(EarlyCaptureOperationType value)
        {
            var temp = new OptionalEarlyCaptureOperationType();
            temp.set_value(value);
            return new OptionalEarlyCaptureOperationType(temp);
        }

        public
        static implicit operator OptionalEarlyCaptureOperationType(Nullable<EarlyCaptureOperationType> value)
        {
            var temp = new OptionalEarlyCaptureOperationType();
            if(value.HasValue)
                temp.set_value(value.Value);
            return new OptionalEarlyCaptureOperationType(temp);
        }

        public
        static implicit operator Nullable<EarlyCaptureOperationType>(OptionalEarlyCaptureOperationType value)
        {
            if(!value.has_value())
                return new Nullable<EarlyCaptureOperationType>();
            return value.get_value();
        }


        public OptionalEarlyCaptureOperationType(OptionalEarlyCaptureOperationType orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }

		public OptionalEarlyCaptureOperationType()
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

		public EarlyCaptureOperationType get_value()
		{
			return (EarlyCaptureOperationType)value_;
		}

		public void set_value(EarlyCaptureOperationType value)
		{
			value_ = value;

			has_value_ = true;
		}

        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static void op_Implicit(ref OptionalEarlyCaptureOperationType a, NativeStd.EarlyCaptureOperationTypeOptional* value) {
            a = new OptionalEarlyCaptureOperationType(value);
        }

        /// <summary>
        /// Layout written here: a 32-bit value at offset 0 and a presence byte at offset 4; the
        /// empty case clears only the byte and leaves the old value bytes untouched.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        unsafe internal static NativeStd.EarlyCaptureOperationTypeOptional* op_Implicit(NativeStd.EarlyCaptureOperationTypeOptional* a, OptionalEarlyCaptureOperationType value) {
            // For instance an operation type with integer value 1 leaves bytes 0 to 3 holding 1
            // and byte 4 holding 1.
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
