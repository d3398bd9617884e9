/*
 * Wraps the native block behind a SafData object and frees it deterministically. SafData is the
 * sealed COM-visible type and only forwards its constructors to this handle.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {
    public partial class NativeSafDataHandle: IDisposable {
        private unsafe NativeStd.FlagBox32* target_;
        private void Destroy() {
            ReleaseTarget();
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1) ]
        public override unsafe bool Equals(Object obj) {
            if( obj != null && this.GetType().Equals(obj.GetType())) {
                var right = (NativeSafDataHandle)obj;
                // Equality looks at the first 32-bit word of each native block, so two distinct
                // handles can be equal.
                var b = *(int*)target_ == *(int*)right.target_;
                GC.KeepAlive(this);
                return b;
            } else {
                return false;
            }
        }
        internal unsafe NativeStd.FlagBox32* Target {
            get { return target_; }
        }
        private unsafe void ReleaseTarget() {
            var target = target_;
            if (target != null) {
                // The word at offset 4 is read as unsigned and given to dbt only if it is nonzero;
                // a non-null block is then always deleted with size 8.
                var psdk = (uint)*(int*)((nint)target + 4);
                if (psdk != 0) {
                    FenleZo.Module1.dbt(psdk);
                }
                FenleZo.Module1.delete(target, 8);
                target_ = null;
            }
            // Keeps the handle alive until the native work above has finished.
            GC.KeepAlive(this);
        }
        protected virtual void Dispose([MarshalAsAttribute(UnmanagedType.U1)] bool A_0) {
            // Both branches release the native block the same way.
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
    public sealed class SafData: NativeSafDataHandle, ISafData {
        internal  SafData(SafData windows_value)
            : base(windows_value)
        { }
        internal unsafe SafData( NativeStd.FlagBox32* psdk_value)
            : base( psdk_value)
        { }
    };
}
