/*
 * Exposes a native holder pointer through IEmployee; both internal constructors pass their
 * argument to NativeEmployeeHandle, whose Dispose frees the holder.
 */
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed class Employee : NativeEmployeeHandle, IEmployee
	{
		internal Employee(Employee windows_value)
			: base((NativeEmployeeHandle)windows_value)
		{
		}

		internal unsafe Employee(NativeStd.BluetoothHandleHolder* psdk_value)
			: base(psdk_value)
		{
		}
	}
}
