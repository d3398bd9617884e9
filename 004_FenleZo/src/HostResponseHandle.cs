/*
 * Owns a native holder pointer for a host response, compares handles by the first 32-bit word of
 * their holders, and frees the holder at most once when disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class HostResponseHandle : IDisposable
    {
        private unsafe NativeStd.FlagBox09* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Only an object of exactly this runtime type can compare equal; null returns false.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                HostResponseHandle other = (HostResponseHandle)obj;
                bool same = *(int*)target_ == *(int*)other.target_;
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.FlagBox09* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.FlagBox09* target = target_;
            if (target != null)
            {
                // Reads the second 32-bit word of the holder; only a non-zero value is handed to
                // Module1.dbt.
                uint controlBlock = *(uint*)((byte*)target + 4);
                if (controlBlock != 0u)
                    Module1.dbt(controlBlock);
                Module1.delete(target, 8u);
                // Nulling the field makes repeated Dispose calls do nothing.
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
