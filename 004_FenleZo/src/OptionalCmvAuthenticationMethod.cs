/*
 * Represents a CmvAuthenticationMethod that may or may not be set, using a boxed enum and a
 * presence flag, and exposes it to COM. Implicit conversions turn the enum or a nullable enum into
 * a wrapper and turn a wrapper back into a nullable. The internal op_Implicit pair reads from and
 * writes to native storage made of a 4-byte int and a presence byte at offset 4.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalCmvAuthenticationMethod;
    using ns2 = FenleZo.CmvAuthenticationMethod;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalCmvAuthenticationMethod : ns1
    {
        public static implicit operator OptionalCmvAuthenticationMethod(ns2 value)
        {
            // set_value both stores the enum and marks the wrapper present; the copy made next
            // carries that flag over.
            var opt = new OptionalCmvAuthenticationMethod();
            opt.set_value(value);
            var tmp = new OptionalCmvAuthenticationMethod(opt);
            return tmp;
        }
        public static implicit operator OptionalCmvAuthenticationMethod(System.Nullable<CmvAuthenticationMethod> value)
        {
            var opt = new OptionalCmvAuthenticationMethod();
            // Without this check, an empty nullable would throw on .Value; skipping it keeps the
            // new wrapper empty.
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalCmvAuthenticationMethod(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<CmvAuthenticationMethod>(OptionalCmvAuthenticationMethod value)
        {
            // When the wrapper is empty, the default nullable, which has no value, is returned
            // instead.
            if(value.has_value())
                return value.get_value();
            System.Nullable<CmvAuthenticationMethod> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalCmvAuthenticationMethod(OptionalCmvAuthenticationMethod orig)
        {
            // The boxed enum reference and the flag are copied as they are, so an empty original
            // yields an empty copy with a null value_.
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalCmvAuthenticationMethod()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public CmvAuthenticationMethod get_value()
        {
            // Valid only after set_value or a present native read; an empty wrapper holds null and
            // the cast throws.
            return (CmvAuthenticationMethod)value_;
        }
        public void set_value(CmvAuthenticationMethod value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalCmvAuthenticationMethod a, NativeStd.CmvAuthenticationMethodStorage* value)
        {
            a = new OptionalCmvAuthenticationMethod(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.CmvAuthenticationMethodStorage* op_Implicit(NativeStd.CmvAuthenticationMethodStorage* a, OptionalCmvAuthenticationMethod value)
        {
            // The native layout expects the value as an int in the first four bytes and 1 or 0 in
            // byte 4; an absent value leaves the first four bytes untouched.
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
