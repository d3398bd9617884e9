/*
 * Wraps and owns a native handle for transactions and frees it exactly once on Dispose; equality
 * compares the first int of the native handle.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	public partial class TransactionManagerBase : IDisposable
	{
		unsafe NativeStd.NativeDeviceScannerHandle* target_;
		
		// virtual functions
		[return: MarshalAs(UnmanagedType.U1)] public override unsafe bool Equals(object obj)
		{
			if (obj != null)
			{
				System.Type this_type = base.GetType();
				TransactionManagerBase cmp;
				System.Type obj_type = obj.GetType();
				if (this_type.Equals(obj_type))
				{
					cmp = (TransactionManagerBase)obj;
					// Equal means the same runtime type and the same first int of the native
					// handle, whether or not the two wrappers are the same object.
					bool equal = *(int*)target_ == *(int*)cmp.target_;
					GC.KeepAlive(this);
					return equal;
				}
			}
			return false;
		}
		
		// properties
		internal unsafe NativeStd.NativeDeviceScannerHandle* Target
		{
			get
			{
				return target_;
			}
		}
		
		// non virtual functions
		unsafe void dispose()
		{
			NativeStd.NativeDeviceScannerHandle* target = target_;
			if (target != null)
			{
				// The handle's second int is a reference id that is released when nonzero, and the
				// 8-byte handle is then deleted.
				uint d_ref = *(uint*)((byte*)target + 4);
				if (d_ref != 0)
					Module1.ReleaseReference(d_ref);
				Module1.delete(target, 8u);
				// Clearing target_ turns a second Dispose into a no-op.
				target_ = null;
			}
			GC.KeepAlive(this);
		}
		
		// IDisposable users
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			dispose();
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	#pragma warning restore 1591
}
