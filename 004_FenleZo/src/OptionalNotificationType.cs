/*
 * Wraps a NotificationType enum in a holder with a separate presence flag, so COM callers can pass
 * an absent value. It translates the holder to Nullable, and to a native optional with the value
 * at offset 0 and a flag byte at offset 4. Conversions into the holder go through set_value and
 * then the copy constructor, so callers receive a fresh instance.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    [ ComVisible(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed partial class OptionalNotificationType: IOptionalNotificationType {
        public static implicit operator OptionalNotificationType (NotificationType value) {
            OptionalNotificationType result = new OptionalNotificationType ();
            result.set_value( value);
            return new OptionalNotificationType(result);
        }
        public static implicit operator OptionalNotificationType (NotificationType? value) {
            OptionalNotificationType result = new OptionalNotificationType ();
            if (value.HasValue) {
                result.set_value( value.Value);
            }
            return new OptionalNotificationType(result);
        }
        /// <summary>
        /// Returns null for an empty holder; otherwise the boxed enum is cast back to
        /// NotificationType.
        /// </summary>
        public static implicit operator NotificationType? (OptionalNotificationType value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        public  OptionalNotificationType( OptionalNotificationType orig) {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public  OptionalNotificationType() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public NotificationType get_value() {
            return (NotificationType)value_;
        }
        public void set_value( NotificationType value) {
            value_ = value;
            has_value_ = true;
        }
        internal static unsafe void op_Implicit( ref OptionalNotificationType a, NativeStd.NativeOptionalNotificationType* value) {
            a = new OptionalNotificationType(value);
        }
        internal static unsafe  NativeStd.NativeOptionalNotificationType* op_Implicit( NativeStd.NativeOptionalNotificationType* a, OptionalNotificationType value) {
            // A present value is written as a 32-bit int, with flag 1 at offset 4; an absent one
            // only sets the flag to 0. The pointer passed in is returned, so the call can be used
            // inline.
            if (value.has_value()) {
                *(int*)a =  (int)(value.get_value());
                *(sbyte*)((nint)a + 4) = 1;
            } else {
                *(sbyte*)((nint)a + 4) = 0;
            }
            return a;
        }
        /// <summary>
        /// Holds the enum boxed as System.Enum; it stays null until set_value runs.
        /// </summary>
        private System.Enum value_;
        private bool has_value_;
    }
}
