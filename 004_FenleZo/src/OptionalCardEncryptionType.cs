/*
 * Wraps a CardEncryptionType that may be absent, for COM and managed callers, as a boxed enum next
 * to a presence flag. Managed code enters through the implicit conversions from the enum or from a
 * nullable enum, and it leaves through the conversion back to a nullable. The internal op_Implicit
 * pair moves the value between this wrapper and native storage laid out as a 4-byte int followed
 * by a presence byte at offset 4.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalCardEncryptionType;
    using ns2 = FenleZo.CardEncryptionType;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalCardEncryptionType : ns1
    {
        /// <summary>
        /// Fills a temporary and then copies it, so the returned wrapper is a different object from
        /// the one set_value touched.
        /// </summary>
        public static implicit operator OptionalCardEncryptionType(ns2 value)
        {
            var opt = new OptionalCardEncryptionType();
            opt.set_value(value);
            var tmp = new OptionalCardEncryptionType(opt);
            return tmp;
        }
        public static implicit operator OptionalCardEncryptionType(System.Nullable<CardEncryptionType> value)
        {
            var opt = new OptionalCardEncryptionType();
            // A nullable with no value yields an empty wrapper, not a null reference.
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalCardEncryptionType(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<CardEncryptionType>(OptionalCardEncryptionType value)
        {
            // An empty wrapper becomes a null nullable without calling get_value, which would
            // unbox the null value_.
            if(value.has_value())
                return value.get_value();
            System.Nullable<CardEncryptionType> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalCardEncryptionType(OptionalCardEncryptionType orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalCardEncryptionType()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public CardEncryptionType get_value()
        {
            // Precondition: has_value() must be true, because on an empty wrapper value_ is null
            // and this unboxing cast throws NullReferenceException.
            return (CardEncryptionType)value_;
        }
        public void set_value(CardEncryptionType value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalCardEncryptionType a, NativeStd.CardEncryptionTypeStorage* value)
        {
            a = new OptionalCardEncryptionType(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.CardEncryptionTypeStorage* op_Implicit(NativeStd.CardEncryptionTypeStorage* a, OptionalCardEncryptionType value)
        {
            // When a value is present, the enum is written as its int value and the presence byte
            // is set to 1; when it is absent, only the presence byte is cleared and the int slot
            // keeps whatever it held.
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
        /// <summary>
        /// The enum is held boxed, so it stays null until set_value stores one.
        /// </summary>
        private System.Enum value_;
        private bool has_value_;
    }
}
