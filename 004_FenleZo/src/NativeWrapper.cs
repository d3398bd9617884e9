/*
 * Owns a pointer to a native handle, compares two wrappers by the first 32-bit value at their
 * handles, and frees the handle through Dispose or the finalizer, whichever runs first.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
	public partial class NativeWrapper : IDisposable
	{
		private unsafe NativeStd.NativeHandle17* target_;

		internal unsafe NativeStd.NativeHandle17* Target
		{
			get
			{
				return target_;
			}
		}

		~NativeWrapper()
		{
			Destroy();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && base.GetType() == obj.GetType())
			{
				NativeWrapper other = (NativeWrapper)obj;
				// Only the leading int of each handle is compared, not the rest of the block.
				bool same = *(int*)target_ == *(int*)other.target_;
				GC.KeepAlive(this);
				return same;
			}
			return false;
		}

		private void Destroy()
		{
			ReleaseTarget();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			ReleaseTarget();
		}

		/// <summary>
		/// Clearing target_ before the delete makes repeated calls a no-op, so the handle is freed
		/// once.
		/// </summary>
		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeHandle17* handle = target_;
			if (handle != null)
			{
				uint autoUnref = (uint)(*(int*)((byte*)handle + 4));
				if (autoUnref != 0u)
				{
					Module1.dbt(autoUnref);
				}
				target_ = null;
				Module1.delete(handle, 8u);
			}
			GC.KeepAlive(this);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
