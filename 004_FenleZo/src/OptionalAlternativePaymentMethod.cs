/*
 * Provides a COM-visible, nullable-style box for an AlternativePaymentMethod. value_ holds the
 * boxed struct and has_value_ records whether it is set. Implicit conversions from the struct or
 * its Nullable go through a temporary and a copy. The reverse conversion gives null when the
 * optional is empty. op_Implicit replaces a reference with an instance read from a native
 * optional.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using static Module1;

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalAlternativePaymentMethod : IOptionalAlternativePaymentMethod {
        ValueType value_;
        Boolean has_value_;
        /// <summary>
        /// The result always reports has_value() as true.
        /// </summary>
        public static implicit operator OptionalAlternativePaymentMethod(AlternativePaymentMethod value) {
            var o = new OptionalAlternativePaymentMethod();
            o.set_value(value);
            return new OptionalAlternativePaymentMethod(o);
        }
        /// <summary>
        /// A Nullable without a value produces an empty optional.
        /// </summary>
        public static implicit operator OptionalAlternativePaymentMethod(Nullable<AlternativePaymentMethod> value) {
            var o = new OptionalAlternativePaymentMethod();
            if (value.HasValue) {
                var enum_value = value.Value;
                o.set_value(enum_value);
            }
            return new OptionalAlternativePaymentMethod(o);
        }
        /// <summary>
        /// value must not be null. An empty optional converts to a null Nullable.
        /// </summary>
        public static implicit operator Nullable<AlternativePaymentMethod>(OptionalAlternativePaymentMethod value) {
            if (value.has_value()) {
                return value.get_value();
            }
            return default(Nullable<AlternativePaymentMethod>);
        }
        public OptionalAlternativePaymentMethod(OptionalAlternativePaymentMethod orig) {
            // The stored value is copied without a cast, so an empty original copies as empty.
            var orig_value = orig.value_;
            // Both instances now reference the same box object. get_value unboxes a fresh struct
            // on each call.
            value_ = orig_value;
            has_value_ = orig.has_value();
        }
        public OptionalAlternativePaymentMethod() {
            value_ = null;
            has_value_ = false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean has_value() {
            return has_value_;
        }
        /// <summary>
        /// When value_ is null, unboxing throws, so callers should check has_value() first.
        /// </summary>
        public AlternativePaymentMethod get_value() {
            return (AlternativePaymentMethod)this.value_;
        }
        internal static void
        op_Implicit(ref OptionalAlternativePaymentMethod a, NativeStd.AlternativePaymentMethodOptional* value) {
            // The ref argument is overwritten with a new instance.
            a = new OptionalAlternativePaymentMethod((NativeStd.AlternativePaymentMethodOptional*)value);
        }
    }
}
