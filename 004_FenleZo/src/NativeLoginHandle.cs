using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
	public partial class NativeLoginHandle : System.IDisposable
	{
		private unsafe NativeStd.FlagBox12* target_;

		/// <summary>
		/// Releases the shared reference stored at offset 4 when it is nonzero, then frees the
		/// 8-byte holder. target_ is cleared afterwards, so a second release does nothing.
		/// </summary>
		private unsafe void ReleaseTarget()
		{
			NativeStd.FlagBox12* ptr = target_;
			if (ptr != null)
			{
				uint reference = (uint)(*(int*)((nint)ptr + 4));
				if (reference != 0u)
				{
					Module1.ReleaseSharedReference(reference);
				}
				Module1.delete(ptr, 8u);
				target_ = null;
			}
			// Keeps this wrapper alive until the native release has finished, so a finalizer
			// cannot run in the middle of it.
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				NativeLoginHandle other = (NativeLoginHandle)obj;
				// Equality compares the first int of each native holder, not the pointers
				// themselves; both targets must be non-null.
				bool result = *(int*)target_ == *(int*)other.target_;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		internal unsafe NativeStd.FlagBox12* Target
		{
			get
			{
				return target_;
			}
		}

		/// <summary>
		/// Both branches perform the same release; disposing changes nothing.
		/// </summary>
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
