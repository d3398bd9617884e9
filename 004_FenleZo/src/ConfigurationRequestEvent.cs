/*
 * Sealed COM-visible configuration-request event adding a CONFIGURATION_REQUEST_DEVICEID static
 * string; its constructors pass through to ConfigurationRequestBase, which holds and releases the
 * native pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class ConfigurationRequestEvent : ConfigurationRequestBase, IConfigurationRequestEvent
{
    public static String CONFIGURATION_REQUEST_DEVICEID;

    internal ConfigurationRequestEvent(ConfigurationRequestEvent windows_value) : base((ConfigurationRequestBase)windows_value)
    {
    }

    unsafe internal ConfigurationRequestEvent(NativeStd.NativeConfigurationRequestEvent* psdk_value) : base(psdk_value)
    {
    }
}
