/*
 * Owns one native block through a raw pointer and frees it on Dispose; LoyaltyAdjustment is the
 * sealed COM-visible type built on that handle. The release reads a 32-bit value at offset 4 of
 * the block, passes it to dbt when it is nonzero, and then frees the block with delete and size 8.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativeAdjustmentHandle: IDisposable {
        private unsafe NativeStd.Block* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativeAdjustmentHandle)obj;
                // Equality compares only the first 32-bit value of each native block, and only
                // between objects of exactly the same runtime type.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.Block* Target {
            get { return target_; }
        }
        private unsafe void ReleaseTarget() {
            var target = target_;
            // The field is cleared before anything is freed, so a second call, for example Dispose
            // after an earlier release, finds null and does nothing.
            target_ = null;
            if (target != null) {
                var psdk = (uint)*(int*)((nint)target + 4);
                if (psdk != 0) {
                    FenleZo.Module1.dbt(psdk);
                }
                FenleZo.Module1.delete(target, 8);
            }
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool A_0) {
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

    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed class LoyaltyAdjustment: NativeAdjustmentHandle, ILoyaltyAdjustment {
        internal  LoyaltyAdjustment(LoyaltyAdjustment windows_value)
            : base(windows_value)
        { }
        internal unsafe LoyaltyAdjustment( NativeStd.Block* psdk_value)
            : base( psdk_value)
        { }
    };
}
