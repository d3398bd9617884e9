/*
 * Provides a sealed, COM-visible wrapper built either from another wrapper or from a raw native
 * pointer. NativeObject2 supplies its equality and its native release on Dispose.
 */
namespace FenleZo {
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed unsafe class ConnectionCallback : NativeObject2, IConnectionCallback {
        internal ConnectionCallback(ConnectionCallback windows_value) :
        base((NativeObject2)windows_value) {}
        internal ConnectionCallback(NativeStd.FlagBox15* psdk_value) : base(psdk_value) {}
    }
}
