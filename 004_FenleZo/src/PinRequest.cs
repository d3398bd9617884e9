/*
 * Exposes a PIN request to COM; both constructors just pass their argument to the PinRequestHandle
 * base class.
 */
using System.Runtime.InteropServices;


using NativeStd;








namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class PinRequest : PinRequestHandle, IPinRequest
	{
		internal PinRequest(PinRequest windows_value)
			:
			base((PinRequestHandle)windows_value)
		{	}
		unsafe internal PinRequest(NativeStd.FlagBox04* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
