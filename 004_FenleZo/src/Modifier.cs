/*
 * A sealed, COM-visible wrapper exposed to COM only through IModifier. Its two internal
 * constructors pass either a Modifier or a native pointer to NativeModifierBase.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class Modifier : NativeModifierBase, IModifier {
		internal Modifier(Modifier windows_value) : base(windows_value) {
		}

		internal unsafe Modifier(NativeStd.NativeModifier* psdk_value) : base(psdk_value) {
		}

	}

}
