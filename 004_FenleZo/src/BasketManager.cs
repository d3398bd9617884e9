/*
 * Exposes a native holder as a COM-visible managed object; both constructors just forward their
 * argument to the BasketManagerHandle base.
 */
using System.Runtime.InteropServices;


using NativeStd;








namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
	public sealed partial class BasketManager : BasketManagerHandle, IBasketManager
	{
		internal BasketManager(BasketManager windows_value)
			:
			base((BasketManagerHandle)windows_value)
		{	}
		unsafe internal BasketManager(NativeStd.EarlyCaptureHandleHolder* psdk_value)
			:
			base(psdk_value)
		{ }
    
    }
}
