/*
 * Holds a navigator accessibility mode plus optional foreground and background colour strings,
 * which can be read from native memory and wrapped in a nullable holder for COM. op_Implicit reads
 * the mode at offset 0 and two optional strings at offsets 4 and 32, each with a presence byte 24
 * bytes into its slot. OptionalNavigatorSettings boxes the struct beside a separate presence flag.
 * It converts to and from the struct and its Nullable form, and the conversions into the holder
 * return a fresh copy built by the copy constructor.
 */
using System;
using System.Runtime.InteropServices;
using NativeStd;

namespace FenleZo {
    [ ComVisibleAttribute(true)]
    public struct NavigatorSettings {
        public NavigatorSettings(NavigatorAccessibilityMode mode, string fgColor, string bgColor) {
            bgColor_ = bgColor;
            fgColor_ = fgColor;
            mode_ = mode;
        }
        public string BgColor {
            get { return bgColor_; }
        }
        public string FgColor {
            get { return fgColor_; }
        }
        public NavigatorAccessibilityMode Mode {
            get { return mode_; }
        }
        internal static unsafe NavigatorSettings op_Implicit(fenlezo.NavigatorSettings* value) {
            NavigatorSettings result;
            string fgColor = null;
            {
                var psdk_fgColor = (NativeOptionalString*)((nint)value + 4);
                // The byte 24 bytes past the slot start marks whether the string is present. For
                // the foreground slot at offset 4 that byte is at offset 28, and a 0 there yields
                // null instead of reading the string.
                if (*(byte*)((nint)psdk_fgColor + 24) != 0) {
                    fgColor = FenleZo.Module1.ReadUtf8String((NativeString*)(psdk_fgColor));
                } else {
                    fgColor = null;
                }
            }
            string bgColor = null;
            {
                // The background slot sits at offset 32, so its presence byte is at offset 56.
                var psdk_bgColor = (NativeOptionalString*)((nint)value + 32);
                if (*(byte*)((nint)psdk_bgColor + 24) != 0) {
                    bgColor = FenleZo.Module1.ReadUtf8String((NativeString*)(psdk_bgColor));
                } else {
                    bgColor = null;
                }
            }
            result.bgColor_ = bgColor;
            result.fgColor_ = fgColor;
            // The mode is read directly as the enum from the first bytes of the record.
            result.mode_ = *(NavigatorAccessibilityMode*)((nint)value);
            return result;
        }
        private string bgColor_;
        private string fgColor_;
        private NavigatorAccessibilityMode mode_;
    }

    [ ClassInterface( ClassInterfaceType.None)]
    [ ComVisibleAttribute(true)]
    public sealed partial class OptionalNavigatorSettings: IOptionalNavigatorSettings {
        public static implicit operator OptionalNavigatorSettings (NavigatorSettings value) {
            OptionalNavigatorSettings result = new OptionalNavigatorSettings ();
            result.set_value( value);
            return new OptionalNavigatorSettings(result);
        }
        public static implicit operator OptionalNavigatorSettings (NavigatorSettings? value) {
            OptionalNavigatorSettings result = new OptionalNavigatorSettings ();
            if (value.HasValue) {
                var tmp = value.Value;
                result.set_value( tmp);
            }
            return new OptionalNavigatorSettings(result);
        }
        /// <summary>
        /// Converts back to Nullable; an empty holder gives null rather than a default
        /// NavigatorSettings.
        /// </summary>
        public static implicit operator NavigatorSettings? (OptionalNavigatorSettings value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        /// <summary>
        /// If orig is empty, value_ stays null and no unboxing is done; only holders that
        /// have a value are unboxed.
        /// </summary>
        public  OptionalNavigatorSettings( OptionalNavigatorSettings orig) {
            if (orig.has_value()) {
                var item = orig.get_value();
                // This cast boxes a fresh copy, so the new holder and orig never share a box.
                value_ = (System.ValueType)item;
            }
            has_value_ = orig.has_value();
        }
        public  OptionalNavigatorSettings() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public FenleZo.NavigatorSettings get_value() {
            return (FenleZo.NavigatorSettings)value_;
        }
        internal static unsafe void op_Implicit( ref OptionalNavigatorSettings a, NativeStd.NativeOptionalNavigatorSettings* value) {
            a = new OptionalNavigatorSettings(value);
        }
        /// <summary>
        /// Holds the boxed NavigatorSettings, left null for an empty holder. get_value unboxes it,
        /// so it needs has_value_ to be true.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;
    }
}
