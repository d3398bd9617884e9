/*
 * Wraps a PelsaTra.CommunicationContext pointer and passes it as an IntPtr to NativeMethods to
 * start, stop and query the connection. Dispose with disposing true calls
 * ReleaseCommunicationContext.
 */
using System;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public unsafe partial class CommunicationContext : IDisposable
    {
        protected PelsaTra.CommunicationContext* myCommunicationContext;

        protected IChannel myChannel;

        protected IDatalink myDatalink;

        public PelsaTra.CommunicationContext* getCommunicationContext()
        {
            return myCommunicationContext;
        }

        public void start()
        {
            // Once the pointer is converted, nothing else refers to this, so the GC.KeepAlive
            // below keeps the wrapper reachable until the native call has returned.
            IntPtr unmanagedPointer = (IntPtr)myCommunicationContext;
            NativeMethods.StartCommunicationContext(unmanagedPointer);
            GC.KeepAlive(this);
        }

        public void stop()
        {
            IntPtr unmanagedPointer = (IntPtr)myCommunicationContext;
            NativeMethods.StopCommunicationContext(unmanagedPointer);
            GC.KeepAlive(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isConnected()
        {
            IntPtr unmanagedPointer = (IntPtr)myCommunicationContext;
            bool result = NativeMethods.IsCommunicationContextConnected(unmanagedPointer);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Only the disposing path releases the context; a call with false does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseCommunicationContext();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the runtime from finalizing this object after Dispose has already released it.
            GC.SuppressFinalize(this);
        }
    }
}
