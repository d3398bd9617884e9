/*
 * Wraps and owns a native connection-manager handle and frees it on Dispose. ConnectionManager is
 * the sealed COM-visible type, built either from a native handle or from another wrapper, in both
 * cases through base constructors.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	public partial class ConnectionManagerBase : IDisposable
	{
		unsafe NativeStd.NativeHandleVv* target_;
		
		// virtual functions
		[return: MarshalAs(UnmanagedType.U1)] public override unsafe bool Equals(object obj)
		{
			if (obj != null)
			{
				System.Type this_type = base.GetType();
				ConnectionManagerBase cmp;
				System.Type obj_type = obj.GetType();
				if (this_type.Equals(obj_type))
				{
					cmp = (ConnectionManagerBase)obj;
					// Identity is the first int of the native handle: two wrappers of the same
					// runtime type are equal when that int matches, even if they are distinct
					// objects.
					bool equal = *(int*)target_ == *(int*)cmp.target_;
					// Keeps this wrapper reachable until target_ has been read.
					GC.KeepAlive(this);
					return equal;
				}
			}
			return false;
		}
		
		// properties
		internal unsafe NativeStd.NativeHandleVv* Target
		{
			get
			{
				return target_;
			}
		}
		
		// non virtual functions
		unsafe void dispose()
		{
			NativeStd.NativeHandleVv* target = target_;
			if (target != null)
			{
				// The handle's second int is a reference id; a nonzero id is released before the
				// 8-byte handle itself is deleted.
				uint d_ref = *(uint*)((byte*)target + 4);
				if (d_ref != 0)
					Module1.ReleaseReference(d_ref);
				Module1.delete(target, 8u);
				// Nulling target_ makes any later Dispose call skip both the release and the
				// delete.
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
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None)]
	public sealed class ConnectionManager : ConnectionManagerBase, IConnectionManager
	{
		internal ConnectionManager(ConnectionManager windows_value) : base((ConnectionManagerBase)windows_value)
		{
		}
		
		internal unsafe ConnectionManager(NativeStd.NativeHandleVv* psdk_value) : base(psdk_value)
		{
		}
	}
	#pragma warning restore 1591
}
