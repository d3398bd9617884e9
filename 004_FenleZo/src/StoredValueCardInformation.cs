/*
 * A sealed, COM-visible stored-value card class exposed through IStoredValueCardInformation. Both
 * internal constructors hand either an existing instance or a native handle pointer to
 * NativeStoredValueCardBase, which frees it.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class StoredValueCardInformation : NativeStoredValueCardBase, IStoredValueCardInformation {
		internal StoredValueCardInformation(StoredValueCardInformation windows_value) : base(windows_value) {
		}

		internal unsafe StoredValueCardInformation(NativeStd.NativeHandle16* psdk_value) : base(psdk_value) {
		}

	}

}
