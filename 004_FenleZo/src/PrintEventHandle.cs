/*
 * Owns a pointer to a native print event and frees it when disposed or finalized. ReleaseTarget
 * frees the GC handle stored at byte offset 4 if it is nonzero, deletes the 8-byte block and sets
 * target_ to null, so a later Dispose or the finalizer finds nothing left to release.
 */
namespace FenleZo
{
	public partial class PrintEventHandle : System.IDisposable
	{
		private unsafe NativeStd.NativePrintEvent* target_;

		~PrintEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				PrintEventHandle other = (PrintEventHandle)obj;
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativePrintEvent* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativePrintEvent* target = target_;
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
