/*
 * Carries an InstrumentType that may be unset, kept as a boxed enum with a presence flag and
 * exposed to COM. Callers convert implicitly from the enum or a nullable enum and back to a
 * nullable. The internal op_Implicit pair copies the value between this wrapper and native storage
 * whose int value is followed by a presence byte at offset 4.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalInstrumentType;
    using ns2 = FenleZo.InstrumentType;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalInstrumentType : ns1
    {
        public static implicit operator OptionalInstrumentType(ns2 value)
        {
            // The temporary gets its value from set_value, and the copy constructor then produces
            // the wrapper that is returned.
            var opt = new OptionalInstrumentType();
            opt.set_value(value);
            var tmp = new OptionalInstrumentType(opt);
            return tmp;
        }
        public static implicit operator OptionalInstrumentType(System.Nullable<InstrumentType> value)
        {
            var opt = new OptionalInstrumentType();
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalInstrumentType(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<InstrumentType>(OptionalInstrumentType value)
        {
            // A wrapper with no value produces the default nullable, so get_value is only reached
            // when a value exists.
            if(value.has_value())
                return value.get_value();
            System.Nullable<InstrumentType> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalInstrumentType(OptionalInstrumentType orig)
        {
            // The copy shares the boxed enum with the original, and the flag is read through
            // has_value().
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalInstrumentType()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public InstrumentType get_value()
        {
            // Call only after has_value() returns true, since an unset wrapper holds null and the
            // unboxing cast fails with NullReferenceException.
            return (InstrumentType)value_;
        }
        public void set_value(InstrumentType value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalInstrumentType a, NativeStd.InstrumentTypeStorage* value)
        {
            a = new OptionalInstrumentType(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.InstrumentTypeStorage* op_Implicit(NativeStd.InstrumentTypeStorage* a, OptionalInstrumentType value)
        {
            // For a present value, bytes 0 to 3 get the enum's int and byte 4 gets 1; for an
            // absent one, byte 4 gets 0 and the rest is untouched.
            if(value.has_value())
            {
                *((int*)   a + 0) = ((int)(value.get_value()));
                *((sbyte*) a + 4) = 1;
                return a;
            }
            else
            {
                *((sbyte*) a + 4) = 0;
                return a;
            }
        }
        private System.Enum value_;
        private bool has_value_;
    }
}
