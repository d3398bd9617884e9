/*
 * Wraps a HostPaymentContext that may be absent, boxing it in a ValueType field alongside a
 * presence flag. Managed values enter through implicit conversions from the struct or from a
 * nullable struct, and native records enter through the internal op_Implicit. The implicit
 * conversion to a nullable HostPaymentContext hands the value back, or a nullable with no value
 * when the wrapper is empty.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalHostPaymentContext;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalHostPaymentContext : ns1
    {
        public static implicit operator OptionalHostPaymentContext(HostPaymentContext value)
        {
            // Filling a temporary and copying it through the copy constructor unboxes and reboxes
            // the struct, so the new wrapper does not share a box with the temporary.
            var opt = new OptionalHostPaymentContext();
            opt.set_value(value);
            var tmp = new OptionalHostPaymentContext(opt);
            return tmp;
        }
        public static implicit operator OptionalHostPaymentContext(System.Nullable<HostPaymentContext> value)
        {
            var opt = new OptionalHostPaymentContext();
            if(value.HasValue)
            {
                var val = value.Value;
                opt.set_value(val);
            }
            var tmp = new OptionalHostPaymentContext(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<HostPaymentContext>(OptionalHostPaymentContext value)
        {
            // An empty wrapper yields a nullable with no value instead of trying to unbox null.
            if(value.has_value())
                return value.get_value();
            System.Nullable<HostPaymentContext> tmp;
            tmp = default;
            return tmp;
        }
        /// <summary>
        /// get_value() is called only after the presence check, so an empty optional
        /// is copied as empty without unboxing the null value_.
        /// </summary>
        public OptionalHostPaymentContext(OptionalHostPaymentContext orig)
        {
            if(orig.has_value())
                value_ = orig.get_value();
            has_value_ = orig.has_value();
        }
        public OptionalHostPaymentContext()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public HostPaymentContext get_value()
        {
            // Valid only when has_value() is true; the result is a copy of the struct, though its
            // wrapper fields and metadata string are shared with the stored one.
            return (HostPaymentContext) value_;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalHostPaymentContext a, NativeStd.HostPaymentContextNativeA* value)
        {
            // The native record is converted by the constructor that takes the native pointer, and
            // the new wrapper replaces whatever a held.
            a = new OptionalHostPaymentContext(value);
        }
        private System.ValueType value_;
        private bool has_value_;
    }
}
