/*
 * Provides a COM-visible, nullable-style box for an Acquirer. value_ holds the boxed struct and
 * has_value_ records whether it is set. Conversions from Acquirer and from Nullable<Acquirer> fill
 * a temporary and return a copy of it made by the copy constructor. op_Implicit replaces a
 * reference with an instance built from a native optional.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using static Module1;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe partial class OptionalAcquirer : IOptionalAcquirer {
        ValueType value_;
        Boolean has_value_;
        /// <summary>
        /// A plain Acquirer always yields an optional whose has_value() is true.
        /// </summary>
        public static implicit operator OptionalAcquirer(Acquirer value) {
            var o = new OptionalAcquirer();
            o.set_value(value);
            return new OptionalAcquirer(o);
        }
        /// <summary>
        /// A null Nullable leaves the optional empty instead of storing a default Acquirer.
        /// </summary>
        public static implicit operator OptionalAcquirer(Nullable<Acquirer> value) {
            var o = new OptionalAcquirer();
            if (value.HasValue) {
                var enum_value = value.Value;
                o.set_value(enum_value);
            }
            return new OptionalAcquirer(o);
        }
        /// <summary>
        /// value must not be null, since has_value() is called on it. An empty optional converts to
        /// a null Nullable.
        /// </summary>
        public static implicit operator Nullable<Acquirer>(OptionalAcquirer value) {
            if (value.has_value()) {
                return value.get_value();
            }
            return default(Nullable<Acquirer>);
        }
        public OptionalAcquirer(OptionalAcquirer orig) {
            // The value is unboxed only when present, so copying an empty optional leaves it null.
            if (orig.has_value()) {
                var orig_value = orig.get_value();
                // get_value returns the struct by value, and this assignment boxes it again, so
                // the copy holds its own box.
                value_ = orig_value;
            }
            has_value_ = orig.has_value();
        }
        public OptionalAcquirer() {
            value_ = null;
            has_value_ = false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean has_value() {
            return has_value_;
        }
        /// <summary>
        /// Unboxing needs a stored value, so callers should check has_value() first.
        /// </summary>
        public Acquirer get_value() {
            return (Acquirer)this.value_;
        }
        internal static void
        op_Implicit(ref OptionalAcquirer a, NativeStd.AcquirerOptional* value) {
            a = new OptionalAcquirer((NativeStd.AcquirerOptional*)value);
        }
    }
}
