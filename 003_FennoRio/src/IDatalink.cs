/*
 * An abstract disposable base that holds a PelsaTra.IDatalink pointer, which starts null.
 * Subclasses supply getDatalink, and disposing with true calls ReleaseDatalink.
 */
using System;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public abstract unsafe partial class IDatalink : IDisposable
    {
        /// <summary>
        /// Because it is protected internal, both subclasses and other code in this assembly can
        /// assign it.
        /// </summary>
        protected internal PelsaTra.IDatalink* myDatalink;

        public abstract PelsaTra.IDatalink* getDatalink();

        protected IDatalink()
        {
            myDatalink = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseDatalink();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
