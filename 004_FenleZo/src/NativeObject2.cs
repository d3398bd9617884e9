/*
 * Owns a pointer to an 8-byte native block and releases it at most once. Releasing reads a handle
 * from the block and releases that native reference when it is nonzero. It then frees the block
 * and clears the pointer, so later Dispose calls do nothing. Equals treats two wrappers as equal
 * when they have the same runtime type and the first int of their native blocks matches.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;

    using static Module1;

    public partial class NativeObject2 : IDisposable {
        private unsafe NativeStd.FlagBox15* target_;
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj) {
            // A null argument, or any different runtime type including a subclass, returns false
            // before any native memory is read.
            if (obj != null) {
                var local_type = (this).GetType();
                if (local_type.Equals(obj.GetType())) {
                    var other = (NativeObject2)((NativeObject2)obj);
                    // Only the first int of each block is compared. The handle stored at offset 4
                    // plays no part in equality.
                    var suppression = ((*(int*)((NativeStd.FlagBox15*)this.target_)) == (*(int*)((NativeStd.FlagBox15*)other.target_)));
                    GC.KeepAlive(this);
                    return suppression;
                }
            }
            return (bool)((bool)false);
        }
        internal unsafe NativeStd.FlagBox15* Target { get {
            return this.target_;
        } }
        private unsafe void
        ReleaseTarget() {
            {
                {
                    var target = (NativeStd.FlagBox15*)this.target_;
                    if (target != null) {
                        // As in ConnectionInterface, a zero handle skips the native release, but
                        // the block is still freed.
                        var handle = (uint)(*(int*)((nint)target + 4));
                        if (handle != 0u) {
                            ReleaseNativeReference(handle);
                        }
                        delete((void*)target, (uint)8u);
                        // Clearing the pointer turns a second ReleaseTarget into a no-op.
                        this.target_ = null;
                    }
                    GC.KeepAlive(this);
                };
                return;
            };
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing) {
            this.ReleaseTarget();
        }
    }
}
