/*
 * A disposable base with a protected constructor, so only derived classes create it. It holds a
 * PelsaTra.IProtocol pointer that starts null, and disposing with true calls ReleaseProtocol.
 */
using System;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public unsafe partial class IProtocol : IDisposable
    {
        protected PelsaTra.IProtocol* myProtocol;

        /// <summary>
        /// Returns the field as is, so this is null until a derived class assigns it.
        /// </summary>
        public PelsaTra.IProtocol* getProtocol()
        {
            return myProtocol;
        }

        protected IProtocol()
        {
            myProtocol = null;
        }
        
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseProtocol();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
