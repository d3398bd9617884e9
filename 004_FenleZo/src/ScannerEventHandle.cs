/*
 * Owns a pointer to a native scanner event record and frees it through Dispose or the finalizer,
 * releasing a nonzero GC handle at byte offset 4 before deleting the 8-byte block.
 */
namespace FenleZo
{
	public partial class ScannerEventHandle : System.IDisposable
	{
		private unsafe NativeStd.FlagBox24* target_;

		~ScannerEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ScannerEventHandle other = (ScannerEventHandle)obj;
				// Two handles of the exact same runtime type are equal when the first 32-bit words
				// of their targets match; GC.KeepAlive stops this object being finalized mid-read.
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.FlagBox24* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.FlagBox24* target = target_;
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
