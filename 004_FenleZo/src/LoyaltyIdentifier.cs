/*
 * Wraps a native loyalty handle for COM clients, built either from another wrapper or from a
 * native pointer; both constructors hand their argument to the NativeLoyaltyHandle base.
 */
using System.Runtime.InteropServices;
namespace FenleZo
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public sealed class LoyaltyIdentifier 
     :
    NativeLoyaltyHandle,
    ILoyaltyIdentifier
    {





        internal LoyaltyIdentifier(LoyaltyIdentifier windows_value)
            : base(windows_value)
        {
        }




        internal unsafe LoyaltyIdentifier(NativeStd.NativeHandleF* psdk_value)
            : base(psdk_value)
        {
        }


    }

}
