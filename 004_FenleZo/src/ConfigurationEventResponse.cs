/*
 * Sealed COM-visible configuration response that adds no members of its own; both constructors
 * forward to ConfigurationResponseBase, which owns and releases the native pointer.
 */
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed class ConfigurationEventResponse : ConfigurationResponseBase, IConfigurationEventResponse
{
    internal ConfigurationEventResponse(ConfigurationEventResponse windows_value) : base((ConfigurationResponseBase)windows_value)
    {
    }

    unsafe internal ConfigurationEventResponse(NativeStd.NativeConfigurationEventResponse* psdk_value) : base(psdk_value)
    {
    }
}
