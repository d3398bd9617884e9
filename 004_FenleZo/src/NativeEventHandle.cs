/*
 * Owns a pointer to an 8-byte native authorization block and frees it on Dispose. ReleaseNative
 * passes any nonzero handle value stored in the block to Module1.ReleaseHandle, then deletes the
 * block and clears the pointer, so later calls do nothing.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    public partial class NativeEventHandle
     :
    IDisposable
    {
        private unsafe NativeStd.NativeAuthorizationHandle* target_;
        private void Release()
        {
            ReleaseNative();
        }
        /// <summary>
        /// Two wrappers are equal only when they have the same runtime type and point at the same
        /// native block.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if ((obj != null)
             && (this.GetType().Equals(obj.GetType())))
            {
                NativeEventHandle calc = (NativeEventHandle)obj;
            bool ret_ =
                    (target_ == calc.target_);
                // Keeps this object reachable until the pointer comparison has finished.
                GC.KeepAlive(this);
                return ret_;
            }
            return false;
        }
        internal unsafe NativeStd.NativeAuthorizationHandle* Target { get { return target_; } }
        /// <summary>
        /// The uint at byte 4 of the block is a handle value; zero means there is nothing to
        /// release, and the block itself is still deleted.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeStd.NativeAuthorizationHandle* target = target_;
            if (target != null)
            {
            uint t = *(uint*)((byte*)target + 4);
                if (t
                 != 0)
            {
                Module1.ReleaseHandle(t);
            }
                Module1.delete(target, 8);
                target_ = null;
            }
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Both branches call ReleaseNative, so explicit disposal and the false path behave the
        /// same way.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
