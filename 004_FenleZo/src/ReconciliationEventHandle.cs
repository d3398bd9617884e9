/*
 * Owns a native reconciliation event pointer and frees it once, whether through Dispose or
 * finalization. After release target_ is null, so later calls skip the frees.
 */
namespace FenleZo
{
	public partial class ReconciliationEventHandle : System.IDisposable
	{
		private unsafe NativeStd.NativeReconciliationEvent* target_;

		~ReconciliationEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ReconciliationEventHandle other = (ReconciliationEventHandle)obj;
				// Equality is by the first 32-bit word of each target. GC.KeepAlive keeps this
				// object from being finalized, and its target freed, before the read completes.
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativeReconciliationEvent* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeReconciliationEvent* target = target_;
			if (target != null)
			{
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
