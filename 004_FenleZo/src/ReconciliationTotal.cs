/*
 * Exposes a native reconciliation total to COM through IReconciliationTotal; both internal
 * constructors simply forward to ReconciliationTotalHandle.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ReconciliationTotal : FenleZo.ReconciliationTotalHandle, IReconciliationTotal
	{
		internal ReconciliationTotal(FenleZo.ReconciliationTotal windows_value) : base(windows_value)
		{
		}

		internal unsafe ReconciliationTotal(NativeStd.NativeHandleSm* psdk_value) : base(psdk_value)
		{
		}
	}
}
