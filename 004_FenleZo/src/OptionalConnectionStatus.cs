/*
 * Provides a COM-visible, nullable-style box for a ConnectionStatus and converts it in both
 * directions with native memory. value_ holds the boxed enum and has_value_ records whether it is
 * set. set_value fills it, and the implicit operators convert to and from ConnectionStatus and
 * Nullable<ConnectionStatus> through copies. One op_Implicit reads from a native optional. The
 * other writes the status and a presence byte into caller-supplied native memory.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using static Module1;

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed unsafe partial class OptionalConnectionStatus : IOptionalConnectionStatus {
        /// <summary>
        /// Typed as Enum, so each stored status is boxed.
        /// </summary>
        Enum value_;
        Boolean has_value_;
        /// <summary>
        /// A plain ConnectionStatus always gives an optional that holds a value.
        /// </summary>
        public static implicit operator OptionalConnectionStatus(ConnectionStatus value) {
            var o = new OptionalConnectionStatus();
            o.set_value(value);
            return new OptionalConnectionStatus(o);
        }
        /// <summary>
        /// A Nullable without a value leaves the optional empty.
        /// </summary>
        public static implicit operator OptionalConnectionStatus(Nullable<ConnectionStatus> value) {
            var o = new OptionalConnectionStatus();
            if (value.HasValue) {
                var enum_value = value.Value;
                o.set_value(enum_value);
            }
            return new OptionalConnectionStatus(o);
        }
        /// <summary>
        /// value must not be null, since has_value() is called on it.
        /// </summary>
        public static implicit operator Nullable<ConnectionStatus>(OptionalConnectionStatus value) {
            if (value.has_value()) {
                return value.get_value();
            }
            return default(Nullable<ConnectionStatus>);
        }
        public OptionalConnectionStatus(OptionalConnectionStatus orig) {
            // Unboxing a null value_ throws, so the value is copied only when present.
            if (orig.has_value()) {
                var orig_value = orig.get_value();
                value_ = orig_value;
            }
            has_value_ = orig.has_value();
        }
        public OptionalConnectionStatus() {
            value_ = null;
            has_value_ = false;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public Boolean has_value() {
            return has_value_;
        }
        public ConnectionStatus get_value() {
            return (ConnectionStatus)this.value_;
        }
        /// <summary>
        /// Boxes the status and marks the optional present. Calling it again replaces the stored
        /// status.
        /// </summary>
        public void set_value(ConnectionStatus value) {
            value_ = (Enum)value;
            has_value_ = true;
        }
        internal static void
        op_Implicit(ref OptionalConnectionStatus a, NativeStd.ConnectionStatusOptional* value) {
            // The ref argument is replaced by an instance built from the native optional.
            a = new OptionalConnectionStatus((NativeStd.ConnectionStatusOptional*)value);
        }
        /// <summary>
        /// Writes into memory the caller already owns: the status as an int at offset 0 and a
        /// presence byte at offset 4. For a status whose numeric value is n, the block receives n
        /// followed by 1. The same pointer is returned so that calls can be chained.
        /// </summary>
        internal static unsafe NativeStd.ConnectionStatusOptional*
        op_Implicit(NativeStd.ConnectionStatusOptional* a, OptionalConnectionStatus value) {
            if (value.has_value()) {
                *((int*)a) = (int)value.get_value();
                *(sbyte*)((nint)a + 4) = (sbyte)1;
                return a;
            }
            *(sbyte*)((nint)a + 4) = (sbyte)0;
            return a;
        }
    }
}
