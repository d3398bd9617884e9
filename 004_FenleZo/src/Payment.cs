/*
 * A sealed, COM-visible payment class that COM reaches only through IPayment. Both internal
 * constructors forward their argument to NativePaymentBase, which releases the native block.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class Payment : NativePaymentBase, IPayment {
		internal Payment(Payment windows_value) : base(windows_value) {
		}

		internal unsafe Payment(NativeStd.NativePayment* psdk_value) : base(psdk_value) {
		}

	}

}
