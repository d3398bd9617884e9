/*
 * A sealed, COM-visible class that COM clients reach through IVasCommands. Its two internal
 * constructors pass an existing instance or a native handle pointer to NativeVasCommandsBase.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class VasCommands : NativeVasCommandsBase, IVasCommands {
		internal VasCommands(VasCommands windows_value) : base(windows_value) {
		}

		internal unsafe VasCommands(NativeStd.NativeHandle15* psdk_value) : base(psdk_value) {
		}

	}

}
