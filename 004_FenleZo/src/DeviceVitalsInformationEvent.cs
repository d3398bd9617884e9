/*
 * Exposes a native device-vitals event to managed and COM callers as a sealed class; both
 * constructors pass the wrapped value or native pointer to the NativeHandle2 base, whose finalizer
 * and Dispose release the native record.
 */
namespace FenleZo
{
    using ns2 = DeviceVitalsInformationEvent;

    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class DeviceVitalsInformationEvent : NativeHandle2,IDeviceVitalsInformationEvent
    {
        internal DeviceVitalsInformationEvent(ns2 windows_value):base(windows_value)
        {
        }
        internal unsafe DeviceVitalsInformationEvent(NativeStd.NativeDeviceVitalsInformationEvent* psdk_value)
        : base(psdk_value)
        {
        }
        /// <summary>
        /// EVENT_TYPE is static and writable, so one value is shared by every instance.
        /// </summary>
        public static string EVENT_TYPE;
    }
}
