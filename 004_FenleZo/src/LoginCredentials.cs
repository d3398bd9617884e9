/*
 * Exposes a native holder pointer through ILoginCredentials; both internal constructors pass their
 * argument to NativeLoginHandle, whose Dispose frees the holder.
 */
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class LoginCredentials : NativeLoginHandle, ILoginCredentials
	{
		internal LoginCredentials(LoginCredentials windows_value)
			: base((NativeLoginHandle)windows_value)
		{
		}

		internal unsafe LoginCredentials(NativeStd.FlagBox12* psdk_value)
			: base(psdk_value)
		{
		}
	}
}
