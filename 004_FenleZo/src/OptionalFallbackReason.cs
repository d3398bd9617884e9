/*
 * Keeps a FallbackReason that may be missing, boxed in a System.Enum field with a separate
 * presence flag, and makes it visible to COM. Implicit conversions build a wrapper from the enum
 * or a nullable enum and turn a wrapper back into a nullable. The internal op_Implicit overloads
 * translate to and from native storage holding an int followed by a presence byte at offset 4.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalFallbackReason;
    using ns2 = FenleZo.FallbackReason;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalFallbackReason : ns1
    {
        public static implicit operator OptionalFallbackReason(ns2 value)
        {
            // Setting a value and then copying means the wrapper handed back is never the
            // temporary that was filled.
            var opt = new OptionalFallbackReason();
            opt.set_value(value);
            var tmp = new OptionalFallbackReason(opt);
            return tmp;
        }
        public static implicit operator OptionalFallbackReason(System.Nullable<FallbackReason> value)
        {
            var opt = new OptionalFallbackReason();
            // Only a nullable that holds a value is stored; an empty one gives an empty wrapper
            // rather than null.
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalFallbackReason(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<FallbackReason>(OptionalFallbackReason value)
        {
            // When has_value() is false, the default nullable, with no value, is returned, so the
            // null value_ is never unboxed.
            if(value.has_value())
                return value.get_value();
            System.Nullable<FallbackReason> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalFallbackReason(OptionalFallbackReason orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalFallbackReason()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public FallbackReason get_value()
        {
            // Must follow a true has_value(); otherwise the null value_ makes the unboxing cast
            // throw.
            return (FallbackReason)value_;
        }
        public void set_value(FallbackReason value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalFallbackReason a, NativeStd.FallbackReasonStorage* value)
        {
            // The native storage is read by the constructor that takes the pointer, and the result
            // replaces a.
            a = new OptionalFallbackReason(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.FallbackReasonStorage* op_Implicit(NativeStd.FallbackReasonStorage* a, OptionalFallbackReason value)
        {
            // The value is written as an int at offset 0 with the presence byte at offset 4 set to
            // 1; when absent, only that byte is set to 0.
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
