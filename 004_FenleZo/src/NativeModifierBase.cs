/*
 * Wraps a native modifier pointer and frees it on Dispose. Equals checks that the runtime types
 * match, then compares only the first int of each native object. ReleaseTarget forwards the
 * nonzero int at offset 4 to Module1.dbt. After that it frees the block and nulls target_, so
 * repeated disposal does nothing.
 */
namespace FenleZo {
	public partial class NativeModifierBase : System.IDisposable {
		private unsafe NativeStd.NativeModifier* target_;

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj) {
			if (obj != null) {
				System.Type thisType = GetType();
				System.Type otherType = obj.GetType();
				// A derived class never compares equal to a different derived type, even when the
				// native values match.
				if (thisType.Equals(otherType)) {
					var other = (NativeModifierBase)obj;
					bool same = *((int*)(target_)) == *((int*)(other.target_));
					System.GC.KeepAlive(this);
					return same;
				}
			}
			return false;
		}

		internal unsafe NativeStd.NativeModifier* Target {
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
			System.GC.SuppressFinalize(this);
		}
	}

}
