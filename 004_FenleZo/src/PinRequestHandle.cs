/*
 * Owns a native holder pointer for a PIN request, compares two handles by the first 32-bit word of
 * their holders, and frees the holder when disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class PinRequestHandle : IDisposable
    {
        private unsafe NativeStd.FlagBox04* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Requires identical runtime types, so a subclass and its base never compare equal;
            // null gives false.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                PinRequestHandle other = (PinRequestHandle)obj;
                bool same = *(int*)target_ == *(int*)other.target_;
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.FlagBox04* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.FlagBox04* target = target_;
            if (target != null)
            {
                // A non-zero word at offset 4 is passed to Module1.dbt before deletion.
                uint controlBlock = *(uint*)((byte*)target + 4);
                if (controlBlock != 0u)
                    Module1.dbt(controlBlock);
                Module1.delete(target, 8u);
                target_ = null;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases the holder whether disposing is true or false.
        /// </summary>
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
