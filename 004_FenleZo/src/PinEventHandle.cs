/*
 * Holds a pointer to a native PIN event and releases it through Dispose or the finalizer, both of
 * which reach ReleaseTarget. Equals treats two handles of the exact same runtime type as equal
 * when the first 32-bit words of their targets match.
 */
namespace FenleZo
{
	public partial class PinEventHandle : System.IDisposable
	{
		private unsafe NativeStd.NativePinEvent* target_;

		~PinEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				PinEventHandle other = (PinEventHandle)obj;
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativePinEvent* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativePinEvent* target = target_;
			if (target != null)
			{
				// Offset 4 holds a GC handle, and zero means there is none to free.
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
