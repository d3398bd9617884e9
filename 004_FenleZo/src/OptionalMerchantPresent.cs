/*
 * Holds an optional MerchantPresent as a boxed enum with a presence flag, for use from COM and
 * managed code. Implicit conversions go from the enum or a nullable enum to the wrapper and from
 * the wrapper back to a nullable. The internal op_Implicit pair exchanges the value with native
 * storage laid out as an int and then a presence byte at offset 4.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalMerchantPresent;
    using ns2 = FenleZo.MerchantPresent;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalMerchantPresent : ns1
    {
        public static implicit operator OptionalMerchantPresent(ns2 value)
        {
            // The filled temporary is copied before being returned, so each conversion produces a
            // fresh wrapper.
            var opt = new OptionalMerchantPresent();
            opt.set_value(value);
            var tmp = new OptionalMerchantPresent(opt);
            return tmp;
        }
        public static implicit operator OptionalMerchantPresent(System.Nullable<MerchantPresent> value)
        {
            var opt = new OptionalMerchantPresent();
            // An empty nullable skips set_value and leaves the wrapper with has_value() false.
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalMerchantPresent(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<MerchantPresent>(OptionalMerchantPresent value)
        {
            // When no value is present, the default nullable is returned without unboxing the null
            // value_.
            if(value.has_value())
                return value.get_value();
            System.Nullable<MerchantPresent> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalMerchantPresent(OptionalMerchantPresent orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalMerchantPresent()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public MerchantPresent get_value()
        {
            // Has the precondition has_value() == true, because the unboxing cast throws when
            // value_ is null.
            return (MerchantPresent)value_;
        }
        public void set_value(MerchantPresent value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalMerchantPresent a, NativeStd.MerchantPresentStorage* value)
        {
            a = new OptionalMerchantPresent(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.MerchantPresentStorage* op_Implicit(NativeStd.MerchantPresentStorage* a, OptionalMerchantPresent value)
        {
            // The native side reads the int at offset 0 only when byte 4 is 1, so on the absent
            // path only byte 4 is written, as 0.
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
