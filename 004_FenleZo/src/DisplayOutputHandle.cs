/*
 * Owns a pointer to a native display-output holder, treating the holder as two 32-bit words: the
 * first decides equality, the second is checked when the holder is freed on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
    public partial class DisplayOutputHandle : IDisposable
    {
        private unsafe NativeStd.NativeDisplayOutput* target_;

        [return : MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Objects of any other runtime type, including subclasses, and null compare unequal.
            if (obj != null && GetType().Equals(obj.GetType()))
            {
                DisplayOutputHandle other = (DisplayOutputHandle)obj;
                bool same = *(int*)target_ == *(int*)other.target_;
                // Holds this object alive until the reads through both pointers are done.
                GC.KeepAlive(this);
                return same;
            }
            return false;
        }

        internal unsafe NativeStd.NativeDisplayOutput* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            NativeStd.NativeDisplayOutput* target = target_;
            if (target != null)
            {
                // When the word at offset 4 is non-zero it goes to Module1.dbt first; the holder
                // is then deleted.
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
