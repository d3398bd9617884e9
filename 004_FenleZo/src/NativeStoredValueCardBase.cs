/*
 * Holds a pointer to a native handle object and frees it on Dispose. Equals needs matching runtime
 * types and an equal first int in each native object. ReleaseTarget passes the int at offset 4 to
 * Module1.dbt when it is nonzero. It then frees the block, and nulling target_ makes later calls
 * no-ops.
 */
namespace FenleZo {
	public partial class NativeStoredValueCardBase : System.IDisposable {
		private unsafe NativeStd.NativeHandle16* target_;

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj) {
			if (obj != null) {
				System.Type thisType = GetType();
				System.Type otherType = obj.GetType();
				if (thisType.Equals(otherType)) {
					var other = (NativeStoredValueCardBase)obj;
					bool same = *((int*)(target_)) == *((int*)(other.target_));
					System.GC.KeepAlive(this);
					return same;
				}
			}
			return false;
		}

		internal unsafe NativeStd.NativeHandle16* Target {
			get {
				return target_;
			}
		}

		private unsafe void ReleaseTarget() {
			var target = target_;
			if (target != null) {
				uint control = (uint)(*((int*)((nint)target + 4)));
				if (control != 0u) {
					Module1.dbt(control);
				}
				Module1.delete((void*)target, 8u);
				target_ = null;
			}
			System.GC.KeepAlive(this);
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
			ReleaseTarget();
		}

		public void Dispose() {
			Dispose(true);
			// Runs only after the release, so the runtime is told to skip finalization once the
			// native block is already gone.
			System.GC.SuppressFinalize(this);
		}
	}

}
