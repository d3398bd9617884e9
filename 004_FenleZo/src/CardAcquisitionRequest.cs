/*
 * Presents a native holder as a COM-visible request object; the copy constructor and the pointer
 * constructor both hand their argument straight to CardAcquisitionHandle.
 */
using System.Runtime.InteropServices;


using NativeStd;

using  FenleZo;






namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class CardAcquisitionRequest : CardAcquisitionHandle, ICardAcquisitionRequest
	{
		internal CardAcquisitionRequest(CardAcquisitionRequest windows_value)
			:
			base((CardAcquisitionHandle)windows_value)
		{	}
		unsafe internal CardAcquisitionRequest(NativeStd.DisplayStateHandleHolder* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
