/*
 * Holds a pointer to a native reconciliation item and releases it on Dispose or finalization;
 * Dispose also suppresses the finalizer.
 */
namespace FenleZo
{
	public partial class ReconciliationHandle : System.IDisposable
	{
		private unsafe NativeStd.Item* target_;

		~ReconciliationHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ReconciliationHandle other = (ReconciliationHandle)obj;
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.Item* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.Item* target = target_;
			if (target != null)
			{
				// A GC handle sits at byte offset 4 of the item. It is freed only when nonzero,
				// then the 8-byte item itself is deleted and the field cleared.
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
