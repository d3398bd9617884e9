/*
 * Owns a pointer to an 8-byte native holder whose second 32-bit word is a shared reference id;
 * Dispose releases that id when nonzero, frees the holder and suppresses finalization. Equality
 * compares the first 32-bit word of both holders, and only for objects of the exact same runtime
 * type.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo
{
	public partial class NativePosHandle : IDisposable
	{
		private unsafe NativeStd.FlagBox11* target_;

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				NativePosHandle other = (NativePosHandle)obj;
				// Both holders must still be live here, and only their first words are compared,
				// not the reference ids.
				bool result = *(int*)target_ == *(int*)other.target_;
				GC.KeepAlive(this);
				return result;
			}
			return false;
		}

		internal unsafe NativeStd.FlagBox11* Target
		{
			get
			{
				return target_;
			}
		}

		/// <summary>
		/// Skips the shared release when the id is 0, then deletes the holder; repeated calls find
		/// the pointer cleared and do nothing.
		/// </summary>
		private unsafe void ReleaseTarget()
		{
			NativeStd.FlagBox11* ptr = target_;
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

		/// <summary>
		/// Both branches run the same release, so the disposing flag does not change what is freed.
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
