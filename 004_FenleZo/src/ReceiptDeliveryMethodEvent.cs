/*
 * Makes a native receipt delivery method event visible to COM through IReceiptDeliveryMethodEvent.
 * Its two internal constructors only forward to ReceiptDeliveryMethodEventHandle, and EVENT_TYPE
 * is a static string field.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ReceiptDeliveryMethodEvent : FenleZo.ReceiptDeliveryMethodEventHandle, IReceiptDeliveryMethodEvent
	{
		internal ReceiptDeliveryMethodEvent(FenleZo.ReceiptDeliveryMethodEvent windows_value) : base(windows_value)
		{
		}

		internal unsafe ReceiptDeliveryMethodEvent(NativeStd.NativeReceiptDeliveryMethodEvent* psdk_value) : base(psdk_value)
		{
		}

		public static string EVENT_TYPE;
	}
}
