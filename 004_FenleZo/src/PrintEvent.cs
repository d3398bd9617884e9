/*
 * Exposes a native print event to COM through IPrintEvent only; both internal constructors defer
 * to PrintEventHandle, and REQUEST_TYPE and RESPONSE_TYPE are static string fields.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class PrintEvent : FenleZo.PrintEventHandle, IPrintEvent
	{
		internal PrintEvent(FenleZo.PrintEvent windows_value) : base(windows_value)
		{
		}

		internal unsafe PrintEvent(NativeStd.NativePrintEvent* psdk_value) : base(psdk_value)
		{
		}

		public static string REQUEST_TYPE;
		public static string RESPONSE_TYPE;
	}
}
