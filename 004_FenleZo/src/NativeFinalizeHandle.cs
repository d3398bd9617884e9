/*
 * Owns a pointer to an 8-byte native finalize block and frees it on Dispose. ReleaseNative passes
 * any nonzero handle value stored in the block to Module1.ReleaseHandle, then clears the pointer
 * and deletes the block, so repeated calls do nothing.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    public partial class NativeFinalizeHandle
     :
    IDisposable
    {
        private unsafe NativeStd.NativeFinalizeHandle* target_;
        private void Release()
        {
            ReleaseNative();
        }
        /// <summary>
        /// Equal only when the runtime types match and both wrappers point at the same native
        /// block.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if ((obj != null)
             && (this.GetType().Equals(obj.GetType())))
            {
                NativeFinalizeHandle calc = (NativeFinalizeHandle)obj;
            bool ret_ =
                    (target_ == calc.target_);
                // Keeps this object reachable until the pointer comparison has finished.
                GC.KeepAlive(this);
                return ret_;
            }
            return false;
        }
        internal unsafe NativeStd.NativeFinalizeHandle* Target { get { return target_; } }
        private unsafe void ReleaseNative()
        {
            NativeStd.NativeFinalizeHandle* target = target_;
            if (target != null)
            {
            // The uint at byte 4 of the block is a handle value; zero skips ReleaseHandle, but the
            // block is still deleted.
            uint t = *(uint*)((byte*)target + 4);
                if (t
                 != 0)
            {
                Module1.ReleaseHandle(t);
            }
                // target_ is cleared before the block is deleted; the local copy still holds the
                // pointer that delete receives.
                target_ = null;
                Module1.delete(target, 8);
            }
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Both branches call ReleaseNative, so either path frees the native block.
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
