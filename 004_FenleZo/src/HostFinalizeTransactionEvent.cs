/*
 * Wraps a native finalize-transaction handle for COM clients, built either from another wrapper or
 * from a native pointer; both constructors hand their argument to the NativeFinalizeHandle base.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public sealed class HostFinalizeTransactionEvent 
     :
    NativeFinalizeHandle,
    IHostFinalizeTransactionEvent
    {



        public static String EVENT_TYPE;

        internal HostFinalizeTransactionEvent(HostFinalizeTransactionEvent windows_value)
            : base(windows_value)
        {
        }




        internal unsafe HostFinalizeTransactionEvent(NativeStd.NativeFinalizeHandle* psdk_value)
            : base(psdk_value)
        {
        }


    }

}
