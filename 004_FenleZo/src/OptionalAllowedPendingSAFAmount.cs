/*
 * Provides a COM-visible, nullable-style box for an AllowedPendingSAFAmount. value_ holds the
 * boxed struct and has_value_ records whether it is set. Each implicit conversion into the type
 * fills a temporary through set_value and returns a copy made by the copy constructor. Converting
 * back yields a Nullable that is null when the optional is empty. op_Implicit rebuilds an instance
 * from a native optional.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using static Module1;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe partial class OptionalAllowedPendingSAFAmount : IOptionalAllowedPendingSAFAmount {
        ValueType value_;
        Boolean has_value_;
        /// <summary>
        /// Converting a plain AllowedPendingSAFAmount always produces an optional that holds a
        /// value.
        /// </summary>
        public static implicit operator OptionalAllowedPendingSAFAmount(AllowedPendingSAFAmount value) {
            var o = new OptionalAllowedPendingSAFAmount();
            o.set_value(value);
            return new OptionalAllowedPendingSAFAmount(o);
        }
        /// <summary>
        /// When the Nullable has no value, set_value is never called and the result stays empty.
        /// </summary>
        public static implicit operator OptionalAllowedPendingSAFAmount(Nullable<AllowedPendingSAFAmount> value) {
            var o = new OptionalAllowedPendingSAFAmount();
            if (value.HasValue) {
                var enum_value = value.Value;
                o.set_value(enum_value);
            }
            return new OptionalAllowedPendingSAFAmount(o);
        }
        /// <summary>
        /// value must not be null, since has_value() is called on it before anything else.
        /// </summary>
        public static implicit operator Nullable<AllowedPendingSAFAmount>(OptionalAllowedPendingSAFAmount value) {
            if (value.has_value()) {
                return value.get_value();
            }
            return default(Nullable<AllowedPendingSAFAmount>);
        }
        /// <summary>
        /// get_value is only called when the original holds a value; an empty original gives an
        /// empty copy.
        /// </summary>
        public OptionalAllowedPendingSAFAmount(OptionalAllowedPendingSAFAmount orig) {
            // get_value returns the struct by value, and the ValueType cast boxes it again, so the
            // copy does not share orig's box.
            var orig_value = orig.has_value() ? (ValueType)orig.get_value() : null;
            value_ = orig_value;
            has_value_ = orig.has_value();
        }
        public OptionalAllowedPendingSAFAmount() {
            value_ = null;
            has_value_ = false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean has_value() {
            return has_value_;
        }
        /// <summary>
        /// Unboxing requires value_ to hold an AllowedPendingSAFAmount, so callers should test
        /// has_value() first.
        /// </summary>
        public AllowedPendingSAFAmount get_value() {
            return (AllowedPendingSAFAmount)this.value_;
        }
        internal static void
        op_Implicit(ref OptionalAllowedPendingSAFAmount a, NativeStd.AllowedPendingSAFAmountOptional* value) {
            // The instance held by the ref argument is replaced, not updated.
            a = new OptionalAllowedPendingSAFAmount((NativeStd.AllowedPendingSAFAmountOptional*)value);
        }
    }
}
