/*
 * Wraps a native handle pointer whose block is released through dbt and delete, and exposes it to
 * COM as LoyaltyReceivedEvent. Destroy, Dispose and both branches of Dispose(bool) all run the
 * same release, and Dispose then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativeLoyaltyEventHandle: IDisposable {
        private unsafe NativeStd.NativeHandleRu* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativeLoyaltyEventHandle)obj;
                // Compares the first int of both native blocks; objects of different runtime types
                // are never equal.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.NativeHandleRu* Target {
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
                // target_ is nulled only after delete, so a repeated release skips the whole
                // block. The value at offset 4 goes to dbt only when it is nonzero; a 0 there
                // skips that call.
                target_ = null;
            }
            // Keeps this object reachable until the native work above has finished.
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

    [ ClassInterface( ClassInterfaceType.None)]
    [ ComVisibleAttribute(true)]
    public sealed class LoyaltyReceivedEvent: NativeLoyaltyEventHandle, ILoyaltyReceivedEvent {
        public static string EVENT_TYPE;
        internal  LoyaltyReceivedEvent(LoyaltyReceivedEvent windows_value)
            : base(windows_value)
        { }
        internal unsafe LoyaltyReceivedEvent( NativeStd.NativeHandleRu* psdk_value)
            : base( psdk_value)
        { }
    };
}
