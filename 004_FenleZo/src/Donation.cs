/*
 * A sealed, COM-visible wrapper exposed to COM only through IDonation. Both internal constructors
 * forward to NativeDonationBase, which frees the native object.
 */
namespace FenleZo {
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class Donation : NativeDonationBase, IDonation {
		internal Donation(Donation windows_value) : base(windows_value) {
		}

		internal unsafe Donation(NativeStd.NativeDonation* psdk_value) : base(psdk_value) {
		}

	}

}
