/*
 * Holds the native pointer behind a LoyaltyReceivedEventResponse and frees it deterministically
 * through IDisposable. The COM-visible sealed class adds only constructors, so all native handling
 * lives in the base handle type.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativeLoyaltyResponseHandle: IDisposable {
        private unsafe NativeStd.NativeHandleD* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativeLoyaltyResponseHandle)obj;
                // Two handles are equal when the first 32-bit words of their native blocks match,
                // even if the pointers themselves differ.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.NativeHandleD* Target {
            get { return target_; }
        }
        private unsafe void ReleaseTarget() {
            var target = target_;
            if (target != null) {
                // The 32-bit word at offset 4 is read as unsigned. Only a nonzero value is handed
                // to dbt before the 8-byte block is deleted.
                var psdk = (uint)*(int*)((nint)target + 4);
                if (psdk != 0) {
                    FenleZo.Module1.dbt(psdk);
                }
                FenleZo.Module1.delete(target, 8);
                target_ = null;
            }
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool A_0) {
            // Both branches do the same release, so freeing happens the same way from Dispose()
            // and from any other caller of this overload.
            if( A_0) {
                ReleaseTarget();
            } else {
                ReleaseTarget();
            }
        }
        public void Dispose() {
            Dispose( true);
            System.GC.SuppressFinalize(this);
        }
    }

    [ ClassInterface( ClassInterfaceType.None)]
    [ ComVisibleAttribute(true)]
    public sealed class LoyaltyReceivedEventResponse: NativeLoyaltyResponseHandle, ILoyaltyReceivedEventResponse {
        internal  LoyaltyReceivedEventResponse(LoyaltyReceivedEventResponse windows_value)
            : base(windows_value)
        { }
        internal unsafe LoyaltyReceivedEventResponse( NativeStd.NativeHandleD* psdk_value)
            : base( psdk_value)
        { }
    };
}
