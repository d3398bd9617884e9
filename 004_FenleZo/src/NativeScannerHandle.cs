/*
 * Owns a pointer to an 8-byte native holder; Dispose releases the shared reference id in its
 * second 32-bit word when nonzero, then frees the holder. Equals matches two instances of the same
 * runtime type by the holder's first word.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
	public partial class NativeScannerHandle : IDisposable
	{
		private unsafe NativeStd.NativeHandleUa* target_;

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				NativeScannerHandle other = (NativeScannerHandle)obj;
				bool result = *(int*)target_ == *(int*)other.target_;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		internal unsafe NativeStd.NativeHandleUa* Target
		{
			get
			{
				return target_;
			}
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeHandleUa* ptr = target_;
			// target_ is cleared before anything is freed, so a second call finds null and skips
			// both the release and the delete.
			target_ = null;
			if (ptr != null)
			{
				uint reference = (uint)(*(int*)((nint)ptr + 4));
				if (reference != 0u)
				{
					Module1.ReleaseSharedReference(reference);
				}
				Module1.delete(ptr, 8u);
			}
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseTarget();
				return;
			}
			ReleaseTarget();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
