using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
	public partial class NativeEmployeeHandle : System.IDisposable
	{
		/// <summary>
		/// 8-byte native holder: an equality key at offset 0 and a shared reference id at offset 4.
		/// </summary>
		private unsafe NativeStd.BluetoothHandleHolder* target_;

		/// <summary>
		/// Releases the shared reference only when it is nonzero, then frees the holder. Calling
		/// this twice is harmless because target_ is cleared after the holder is freed.
		/// </summary>
		private unsafe void ReleaseTarget()
		{
			NativeStd.BluetoothHandleHolder* ptr = target_;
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
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				NativeEmployeeHandle other = (NativeEmployeeHandle)obj;
				// Compares the first int of each holder; both handles must still be live.
				bool result = *(int*)target_ == *(int*)other.target_;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		internal unsafe NativeStd.BluetoothHandleHolder* Target
		{
			get
			{
				return target_;
			}
		}

		/// <summary>
		/// Both paths release in the same way.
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
