/*
 * Owns a pointer to a native reconciliation total and frees it on Dispose or in the finalizer.
 * Equals compares the first 32-bit word of two same-typed targets.
 */
namespace FenleZo
{
	public partial class ReconciliationTotalHandle : System.IDisposable
	{
		private unsafe NativeStd.NativeHandleSm* target_;

		~ReconciliationTotalHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ReconciliationTotalHandle other = (ReconciliationTotalHandle)obj;
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativeHandleSm* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeHandleSm* target = target_;
			if (target != null)
			{
				// Clearing target_ before freeing means any later call sees null and skips the
				// frees, even if freeing the GC handle throws.
				target_ = null;
				uint handle = *(uint*)((byte*)target + 4);
				if (handle != 0u)
				{
					Module1.FreeGCHandle(handle);
				}
				Module1.delete((void*)target, 8u);
			}
			System.GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			ReleaseTarget();
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
