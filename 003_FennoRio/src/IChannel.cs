/*
 * An abstract disposable base that holds a PelsaTra.IChannel pointer, which starts null.
 * Subclasses supply getChannel, and disposing with true calls ReleaseChannel.
 */
using System;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public abstract unsafe partial class IChannel : IDisposable
    {
        /// <summary>
        /// Because it is protected internal, both subclasses and other code in this assembly can
        /// assign it.
        /// </summary>
        protected internal PelsaTra.IChannel* myChannel;

        public abstract PelsaTra.IChannel* getChannel();

        protected IChannel()
        {
            myChannel = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseChannel();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
