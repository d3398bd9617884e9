/*
 * Exposes a native reconciliations list event to COM through IReconciliationsListEvent. Its two
 * internal constructors pass their argument to ReconciliationsListEventHandle, and EVENT_TYPE is a
 * static string field.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ReconciliationsListEvent : FenleZo.ReconciliationsListEventHandle, IReconciliationsListEvent
	{
		internal ReconciliationsListEvent(FenleZo.ReconciliationsListEvent windows_value) : base(windows_value)
		{
		}

		internal unsafe ReconciliationsListEvent(NativeStd.NativeReconciliationsListEvent* psdk_value) : base(psdk_value)
		{
		}

		public static string EVENT_TYPE;
	}
}
