/*
 * Gives COM clients a host response object; both constructors simply pass their argument on to the
 * HostResponseHandle base.
 */
using System.Runtime.InteropServices;


using NativeStd;








namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class HostResponse : HostResponseHandle, IHostResponse
	{
		internal HostResponse(HostResponse windows_value)
			:
			base((HostResponseHandle)windows_value)
		{	}
		unsafe internal HostResponse(NativeStd.FlagBox09* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
