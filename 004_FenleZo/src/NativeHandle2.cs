/*
 * Owns a pointer to a native event record and frees it at most once, through either Dispose or the
 * finalizer. Equals treats two wrappers of the same runtime type as equal when the leading ints of
 * their native records match.
 */
namespace FenleZo
{
    using ns3 = NativeStd.NativeDeviceVitalsInformationEvent;
    using System;
    using System.Runtime.InteropServices;

    public partial class NativeHandle2 : IDisposable
    {
        // Destructor.
        ~NativeHandle2()
        {
            FinalizeTarget();
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if(null != obj && (GetType() == obj.GetType()))
            {
                var winObj = ((NativeHandle2)obj);
                // Only the first four bytes of each record are compared; GC.KeepAlive afterwards
                // keeps the finalizer from freeing target_ while it is being read.
                bool tmp = *((int*)target_) == *((int*)winObj.target_);
                GC.KeepAlive(this);
                return tmp;
            }
            else
            {
                return false;
            }
        }
        internal unsafe ns3* Target => target_;
        private unsafe void ReleaseTarget()
        {
            var t = target_;
            if(null != t)
            {
                // target_ is cleared before anything is freed, so a later call from Dispose or the
                // finalizer finds null and does nothing.
                target_ = null;
                // The uint at offset 4 of the 8-byte record is passed to Module1.ReleaseHandle
                // only when nonzero, and then the record itself is deleted with size 8.
                var t_cnt = *(uint*)((byte*)t + 4);
                if(0 != t_cnt)
                    Module1.ReleaseHandle(t_cnt);
                Module1.delete(t, 8);
            }
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                ReleaseTarget();
            }
            else
            {
                ReleaseTarget();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Once Dispose has released the record, suppressing finalization skips a second
            // release pass.
            GC.SuppressFinalize(this);
        }
        private unsafe ns3* target_;
        private void FinalizeTarget()
        {
            ReleaseTarget();
        }
    }
}
