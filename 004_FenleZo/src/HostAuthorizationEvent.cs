/*
 * Wraps a native authorization handle for COM clients, built either from another wrapper or from a
 * native pointer; both constructors hand their argument to the NativeEventHandle base.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public sealed class HostAuthorizationEvent 
     :
    NativeEventHandle,
    IHostAuthorizationEvent
    {



        public static String EVENT_TYPE;

        internal HostAuthorizationEvent(HostAuthorizationEvent windows_value)
            : base(windows_value)
        {
        }




        internal unsafe HostAuthorizationEvent(NativeStd.NativeAuthorizationHandle* psdk_value)
            : base(psdk_value)
        {
        }


    }

}
