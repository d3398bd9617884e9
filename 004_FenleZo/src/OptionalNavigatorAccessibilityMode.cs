/*
 * Gives a NavigatorAccessibilityMode enum an explicit present-or-absent state for COM callers, and
 * converts it to and from Nullable and a native optional slot. The value is boxed as System.Enum
 * beside a bool flag, and set_value sets both. The public conversions return a copy made by the
 * copy constructor. The native form is a 32-bit enum value at offset 0 and a presence byte at
 * offset 4.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed partial class OptionalNavigatorAccessibilityMode: IOptionalNavigatorAccessibilityMode {
        public static implicit operator OptionalNavigatorAccessibilityMode (NavigatorAccessibilityMode value) {
            OptionalNavigatorAccessibilityMode result = new OptionalNavigatorAccessibilityMode ();
            result.set_value( value);
            return new OptionalNavigatorAccessibilityMode(result);
        }
        public static implicit operator OptionalNavigatorAccessibilityMode (NavigatorAccessibilityMode? value) {
            OptionalNavigatorAccessibilityMode result = new OptionalNavigatorAccessibilityMode ();
            if (value.HasValue) {
                result.set_value( value.Value);
            }
            return new OptionalNavigatorAccessibilityMode(result);
        }
        public static implicit operator NavigatorAccessibilityMode? (OptionalNavigatorAccessibilityMode value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        public  OptionalNavigatorAccessibilityMode( OptionalNavigatorAccessibilityMode orig) {
            // The box reference is copied directly. set_value on either holder assigns a new box,
            // so the other holder is not affected.
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public  OptionalNavigatorAccessibilityMode() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public NavigatorAccessibilityMode get_value() {
            return (NavigatorAccessibilityMode)value_;
        }
        public void set_value( NavigatorAccessibilityMode value) {
            value_ = value;
            has_value_ = true;
        }
        internal static unsafe void op_Implicit( ref OptionalNavigatorAccessibilityMode a, NativeStd.NativeOptionalAccessibilityMode* value) {
            a = new OptionalNavigatorAccessibilityMode(value);
        }
        internal static unsafe  NativeStd.NativeOptionalAccessibilityMode* op_Implicit( NativeStd.NativeOptionalAccessibilityMode* a, OptionalNavigatorAccessibilityMode value) {
            // For a present value, the enum is written as an int and the flag byte becomes 1; an
            // enum whose numeric value is 2 writes 2, then 1. An empty holder writes only the flag
            // 0 and leaves the first four bytes untouched.
            if (value.has_value()) {
                *(int*)a =  (int)(value.get_value());
                *(sbyte*)((nint)a + 4) = 1;
            } else {
                *(sbyte*)((nint)a + 4) = 0;
            }
            return a;
        }
        private System.Enum value_;
        private bool has_value_;
    }
}
