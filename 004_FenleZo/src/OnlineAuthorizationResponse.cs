/*
 * Presents an online authorization response to COM; one constructor copies from another response
 * through the base handle, the other hands a native pointer to OnlineAuthorizationHandle.
 */
using System.Runtime.InteropServices;


using NativeStd;








namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OnlineAuthorizationResponse : OnlineAuthorizationHandle, IOnlineAuthorizationResponse
	{
		internal OnlineAuthorizationResponse(OnlineAuthorizationResponse windows_value)
			:
			base((OnlineAuthorizationHandle)windows_value)
		{	}
		unsafe internal OnlineAuthorizationResponse(NativeStd.FlagBox05* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
