/*
 * Owns a native handle pointer that Dispose releases. Equality compares runtime types and then
 * only the first int of each native object. Release forwards the nonzero int at offset 4 to
 * Module1.dbt. It then calls Module1.delete with size 8 and sets target_ to null so a second
 * release is skipped.
 */
namespace FenleZo {
	public partial class NativeVasCommandsBase : System.IDisposable {
		private unsafe NativeStd.NativeHandle15* target_;

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj) {
			if (obj != null) {
				System.Type thisType = GetType();
				System.Type otherType = obj.GetType();
				if (thisType.Equals(otherType)) {
					var other = (NativeVasCommandsBase)obj;
					bool same = *((int*)(target_)) == *((int*)(other.target_));
					System.GC.KeepAlive(this);
					return same;
				}
			}
			return false;
		}

		internal unsafe NativeStd.NativeHandle15* Target {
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
			// Keeps this wrapper alive until the native memory above is no longer touched.
			System.GC.KeepAlive(this);
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
			ReleaseTarget();
		}

		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

}
