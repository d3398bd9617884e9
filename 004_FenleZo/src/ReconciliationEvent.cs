/*
 * Exposes a native reconciliation event to COM through IReconciliationEvent; both internal
 * constructors forward to ReconciliationEventHandle. ACTIVE_TOTALS_TYPE, EVENT_TYPE and
 * GROUP_TOTALS_TYPE are static string fields, null until something assigns them.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ReconciliationEvent : FenleZo.ReconciliationEventHandle, IReconciliationEvent
	{
		internal ReconciliationEvent(FenleZo.ReconciliationEvent windows_value) : base(windows_value)
		{
		}

		internal unsafe ReconciliationEvent(NativeStd.NativeReconciliationEvent* psdk_value) : base(psdk_value)
		{
		}

		public static string ACTIVE_TOTALS_TYPE;
		public static string EVENT_TYPE;
		public static string GROUP_TOTALS_TYPE;
	}
}
