/*
 * Exposes a native display-output holder to COM; each constructor forwards its single argument
 * unchanged to the DisplayOutputHandle base.
 */
using System.Runtime.InteropServices;


using NativeStd;








namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class DisplayOutput : DisplayOutputHandle, IDisplayOutput
	{
		internal DisplayOutput(DisplayOutput windows_value)
			:
			base((DisplayOutputHandle)windows_value)
		{	}
		unsafe internal DisplayOutput(NativeStd.NativeDisplayOutput* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
