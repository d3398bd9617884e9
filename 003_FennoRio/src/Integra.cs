/*
 * Exposes the auto-reconnect and message-timeout settings of a native object by passing the held
 * pointer to NativeMethods calls. Values live only in native code; no managed copy is kept.
 * Dispose frees the native state.
 */
using PelsaTra;
using System;
using System.Runtime.InteropServices;

namespace FennoRio
{
    public partial class Integra : IDisposable
    {
        public StatusUpdateHandler statusUpdateHandler;
        public ResponseUpdateHandler responseUpdateHandler;
        public ChannelStatusListener channelStatusListener;
        private CommunicationContext myContext = null;
        private unsafe PelsaTra.Integra* myIntegra = null;
        private unsafe IntegraUpdateReceiver* myReceiver = null;
        /// <summary>
        /// GC.KeepAlive(this) keeps this object reachable until the native call has returned, so it
        /// cannot be collected mid-call.
        /// </summary>
        public unsafe void enableAutoReconnect([MarshalAs(UnmanagedType.U1)] bool bEnable)
        { NativeMethods.AutoReconnectSetEnabled(myIntegra, bEnable); System.GC.KeepAlive(this); }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isAutoReconnectEnabled()
        { System.Boolean result = NativeMethods.AutoReconnectIsEnabled(myIntegra); try { return result; } finally { System.GC.KeepAlive(this); } }
        public unsafe void setMessageTimeout(int nMilliseconds)
        { NativeMethods.MessageTimeoutSet(myIntegra, nMilliseconds); System.GC.KeepAlive(this); }
        public unsafe int getMessageTimeout()
        { System.Int32 result = NativeMethods.MessageTimeoutGet(myIntegra); try { return result; } finally { System.GC.KeepAlive(this); } }
        /// <summary>
        /// Only disposing set to true calls ReleaseNative; a call with false does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
        }
        /// <summary>
        /// SuppressFinalize tells the runtime that no finalizer needs to run once disposal has
        /// happened.
        /// </summary>
        public void Dispose()
        { Dispose(true); System.GC.SuppressFinalize(this); }
    }
}
