/*
 * Owns a pointer to a native holder that is read as two 32-bit words, compares two handles by the
 * first word of their holders, and frees the holder at most once on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class BasketManagerHandle : IDisposable
    {
        private unsafe NativeStd.EarlyCaptureHandleHolder* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Only an object of exactly the same runtime type can compare equal, so a subclass
            // instance never equals a base instance; null yields false.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                BasketManagerHandle other = (BasketManagerHandle)obj;
                bool same = *(int*)target_ == *(int*)other.target_;
                // Keeps this wrapper reachable until both holders have been read.
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.EarlyCaptureHandleHolder* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.EarlyCaptureHandleHolder* target = target_;
            if (target != null)
            {
                // A non-zero second word is passed to Module1.dbt before the holder itself is
                // deleted; a zero word skips that call.
                uint controlBlock = *(uint*)((byte*)target + 4);
                if (controlBlock != 0u)
                    Module1.dbt(controlBlock);
                Module1.delete(target, 8u);
                // Clearing the field makes a second Dispose a no-op.
                target_ = null;
            }
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseTarget();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
