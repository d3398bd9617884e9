/*
 * Owns a native holder pointer for an online authorization and releases it on Dispose; equality
 * looks only at the first 32-bit word of each holder.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class OnlineAuthorizationHandle : IDisposable
    {
        private unsafe NativeStd.FlagBox05* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                OnlineAuthorizationHandle other = (OnlineAuthorizationHandle)obj;
                // Two separate holders are equal when those first words match.
                bool same = *(int*)target_ == *(int*)other.target_;
                // Prevents this wrapper from becoming unreachable before the native reads finish.
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.FlagBox05* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.FlagBox05* target = target_;
            if (target != null)
            {
                // The second word at offset 4 is passed to Module1.dbt only when non-zero, and the
                // holder is deleted either way.
                uint controlBlock = *(uint*)((byte*)target + 4);
                if (controlBlock != 0u)
                    Module1.dbt(controlBlock);
                Module1.delete(target, 8u);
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
