/*
 * Manages the native notification event block behind a NotificationEvent object. The block is
 * released through IDisposable and exposed to COM through the sealed subclass.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativeNotificationHandle: IDisposable {
        private unsafe NativeStd.NativeNotificationEvent* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativeNotificationHandle)obj;
                // Equality is by the first 32-bit word in each native block, not by pointer
                // identity, and both objects must have the same runtime type.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.NativeNotificationEvent* Target {
            get { return target_; }
        }
        private unsafe void ReleaseTarget() {
            var target = target_;
            if (target != null) {
                // Offset 4 holds a 32-bit value, read as uint, that is passed to dbt only when it
                // is nonzero.
                var psdk = (uint)*(int*)((nint)target + 4);
                if (psdk != 0) {
                    FenleZo.Module1.dbt(psdk);
                }
                FenleZo.Module1.delete(target, 8);
                // Clearing the pointer after delete lets later calls to ReleaseTarget, Destroy or
                // Dispose go straight to KeepAlive.
                target_ = null;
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
            // The native memory is already freed at this point, so the object is taken off the
            // finalization queue.
            System.GC.SuppressFinalize(this);
        }
    }

    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed class NotificationEvent: NativeNotificationHandle, INotificationEvent {
        public static string EVENT_TYPE;
        internal  NotificationEvent(NotificationEvent windows_value)
            : base(windows_value)
        { }
        internal unsafe NotificationEvent( NativeStd.NativeNotificationEvent* psdk_value)
            : base( psdk_value)
        { }
    };
}
