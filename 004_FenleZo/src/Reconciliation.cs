/*
 * Presents a native reconciliation item to COM via IReconciliation; both internal constructors
 * hand their argument to ReconciliationHandle.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class Reconciliation : FenleZo.ReconciliationHandle, IReconciliation
	{
		internal Reconciliation(FenleZo.Reconciliation windows_value) : base(windows_value)
		{
		}

		internal unsafe Reconciliation(NativeStd.Item* psdk_value) : base(psdk_value)
		{
		}
	}
}
