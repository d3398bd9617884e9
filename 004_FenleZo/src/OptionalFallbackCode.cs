/*
 * Stores an optional FallbackCode as a boxed enum plus a presence flag so that COM and managed
 * callers can see whether a code was given. It converts implicitly from the enum and from a
 * nullable enum, and back to a nullable. Through the internal op_Implicit pair it reads from or
 * fills native storage: an int value, then a presence byte 4 bytes in.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalFallbackCode;
    using ns2 = FenleZo.FallbackCode;

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed partial class OptionalFallbackCode : ns1
    {
        public static implicit operator OptionalFallbackCode(ns2 value)
        {
            // A wrapper created with the parameterless constructor starts empty; set_value then
            // fills it before the copy is returned.
            var opt = new OptionalFallbackCode();
            opt.set_value(value);
            var tmp = new OptionalFallbackCode(opt);
            return tmp;
        }
        public static implicit operator OptionalFallbackCode(System.Nullable<FallbackCode> value)
        {
            var opt = new OptionalFallbackCode();
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalFallbackCode(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<FallbackCode>(OptionalFallbackCode value)
        {
            // An empty wrapper gives back a nullable with no value, and get_value is never reached
            // for it.
            if(value.has_value())
                return value.get_value();
            System.Nullable<FallbackCode> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalFallbackCode(OptionalFallbackCode orig)
        {
            // Copying the boxed reference is enough, because a boxed enum cannot be changed in
            // place.
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalFallbackCode()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public FallbackCode get_value()
        {
            // Requires has_value() to be true; with no value set, value_ is null and the unboxing
            // cast throws.
            return (FallbackCode)value_;
        }
        public void set_value(FallbackCode value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalFallbackCode a, NativeStd.FallbackCodeStorage* value)
        {
            a = new OptionalFallbackCode(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.FallbackCodeStorage* op_Implicit(NativeStd.FallbackCodeStorage* a, OptionalFallbackCode value)
        {
            // Present: the int form of the code goes into bytes 0 to 3 and byte 4 becomes 1.
            // Absent: byte 4 becomes 0 and bytes 0 to 3 are left as they were.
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
