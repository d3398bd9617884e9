/*
 * Owns a pointer to a native display-state holder for card acquisition; Equals compares the first
 * 32-bit word of two holders and Dispose frees the holder.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class CardAcquisitionHandle : IDisposable
    {
        private unsafe NativeStd.DisplayStateHandleHolder* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Any object not of exactly this runtime type, null included, compares unequal.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                CardAcquisitionHandle other = (CardAcquisitionHandle)obj;
                bool same = *(int*)target_ == *(int*)other.target_;
                // Keeps this object reachable while its holder is still being read.
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.DisplayStateHandleHolder* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.DisplayStateHandleHolder* target = target_;
            if (target != null)
            {
                // Offset 4 holds a second word; Module1.dbt runs on it only when it is non-zero.
                uint controlBlock = *(uint*)((byte*)target + 4);
                if (controlBlock != 0u)
                    Module1.dbt(controlBlock);
                Module1.delete(target, 8u);
                // After this a second Dispose finds null and does nothing.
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
