/*
 * Wraps a DeviceVitals that may be absent by boxing it in a ValueType field next to a presence
 * flag. Values come in through implicit conversions from DeviceVitals or from a nullable
 * DeviceVitals, or from a native record through the internal op_Implicit. They leave through the
 * implicit conversion back to a nullable DeviceVitals.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalDeviceVitals;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalDeviceVitals : ns1
    {
        public static implicit operator OptionalDeviceVitals(DeviceVitals value)
        {
            // The filled temporary is then passed through the copy constructor, which unboxes and
            // reboxes the struct, so the caller's wrapper holds its own boxed copy.
            var opt = new OptionalDeviceVitals();
            opt.set_value(value);
            var tmp = new OptionalDeviceVitals(opt);
            return tmp;
        }
        public static implicit operator OptionalDeviceVitals(System.Nullable<DeviceVitals> value)
        {
            var opt = new OptionalDeviceVitals();
            if(value.HasValue)
            {
                var val = value.Value;
                opt.set_value(val);
            }
            var tmp = new OptionalDeviceVitals(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<DeviceVitals>(OptionalDeviceVitals value)
        {
            // An empty wrapper converts to a nullable with no value and never reaches the unboxing
            // in get_value.
            if(value.has_value())
                return value.get_value();
            System.Nullable<DeviceVitals> tmp;
            tmp = default;
            return tmp;
        }
        /// <summary>
        /// Reads orig.get_value() only when orig.has_value() is true, so copying an empty optional
        /// leaves value_ at its default.
        /// </summary>
        public OptionalDeviceVitals(OptionalDeviceVitals orig)
        {
            has_value_ = orig.has_value();
            value_ = has_value_ ? orig.get_value() : default(System.ValueType);
        }
        public OptionalDeviceVitals()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public DeviceVitals get_value()
        {
            // Unboxing returns a copy of the struct, but its HostStatus array and optional
            // wrappers are still the same objects as in the stored value.
            return (DeviceVitals) value_;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalDeviceVitals a, NativeStd.DeviceVitalsNativeA* value)
        {
            // The native record is converted by the constructor that takes the native pointer, and
            // the result replaces whatever a referred to.
            a = new OptionalDeviceVitals(value);
        }
        private System.ValueType value_;
        private bool has_value_;
    }
}
