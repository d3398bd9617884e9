/*
 * Exposes a native PIN event to COM without a generated class interface; both internal
 * constructors pass their argument straight to PinEventHandle.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class PinEvent : FenleZo.PinEventHandle, IPinEvent
	{
		internal PinEvent(FenleZo.PinEvent windows_value) : base(windows_value)
		{
		}

		internal unsafe PinEvent(NativeStd.NativePinEvent* psdk_value) : base(psdk_value)
		{
		}

		public static string EVENT_TYPE;
	}
}
