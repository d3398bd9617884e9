/*
 * A sealed, COM-visible class that COM clients reach only through IMerchandise. Both internal
 * constructors hand their argument to NativeMerchandiseBase, which releases the native block.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class Merchandise : NativeMerchandiseBase, IMerchandise {
		internal Merchandise(Merchandise windows_value) : base(windows_value) {
		}

		internal unsafe Merchandise(NativeStd.NativeMerchandise* psdk_value) : base(psdk_value) {
		}

	}

}
