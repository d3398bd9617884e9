/*
 * Keeps the native block of a PaymentCompletedEvent and frees it through IDisposable. The release
 * reads a 32-bit word at offset 4 and passes it to dbt if it is nonzero. It then deletes the block
 * with size 8 and nulls the pointer, so later calls find nothing to free.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativePaymentEventHandle: IDisposable {
        private unsafe NativeStd.FlagBox30* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativePaymentEventHandle)obj;
                // Compares the first 32-bit word of each native block; both objects must have
                // exactly the same runtime type.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.FlagBox30* Target {
            get { return target_; }
        }
        private unsafe void ReleaseTarget() {
            var target = target_;
            if (target != null) {
                var psdk = (uint)*(int*)((nint)target + 4);
                if (psdk != 0) {
                    FenleZo.Module1.dbt(psdk);
                }
                FenleZo.Module1.delete(target, 8);
                target_ = null;
            }
            // Keeps this object alive until the release above has completed.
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
            // Runs after the release, so the runtime no longer queues this object for
            // finalization.
            System.GC.SuppressFinalize(this);
        }
    }

    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed class PaymentCompletedEvent: NativePaymentEventHandle, IPaymentCompletedEvent {
        internal  PaymentCompletedEvent(PaymentCompletedEvent windows_value)
            : base(windows_value)
        { }
        internal unsafe PaymentCompletedEvent( NativeStd.FlagBox30* psdk_value)
            : base( psdk_value)
        { }
    };
}
