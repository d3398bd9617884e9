/*
 * Owns a pointer to a native reconciliations list event. Dispose and the finalizer both route
 * through Dispose(bool) to ReleaseTarget, which frees it at most once.
 */
namespace FenleZo
{
	public partial class ReconciliationsListEventHandle : System.IDisposable
	{
		private unsafe NativeStd.NativeReconciliationsListEvent* target_;

		~ReconciliationsListEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ReconciliationsListEventHandle other = (ReconciliationsListEventHandle)obj;
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativeReconciliationsListEvent* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeReconciliationsListEvent* target = target_;
			if (target != null)
			{
				// Offset 4 holds a GC handle, read before the 8-byte block is deleted because that
				// memory is gone afterwards; zero means there is no handle.
				uint handle = *(uint*)((byte*)target + 4);
				if (handle != 0u)
				{
					Module1.FreeGCHandle(handle);
				}
				Module1.delete((void*)target, 8u);
				target_ = null;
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
