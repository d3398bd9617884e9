/*
 * Wraps and owns a native scanner-manager handle and frees it on Dispose. ScannerManager is the
 * sealed COM-visible type, created from a native handle or from another ScannerManager, both
 * through base constructors.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	public partial class ScannerManagerBase : IDisposable
	{
		unsafe NativeStd.NativeScannerManagerHandle* target_;
		
		// virtual functions
		[return: MarshalAs(UnmanagedType.U1)] public override unsafe bool Equals(object obj)
		{
			if (obj != null)
			{
				System.Type this_type = base.GetType();
				ScannerManagerBase cmp;
				System.Type obj_type = obj.GetType();
				if (this_type.Equals(obj_type))
				{
					cmp = (ScannerManagerBase)obj;
					// Two wrappers of the same runtime type compare equal when the first int of
					// their native handles matches, even if they are different objects.
					bool equal = *(int*)target_ == *(int*)cmp.target_;
					// Keeps this object reachable until target_ has been read.
					GC.KeepAlive(this);
					return equal;
				}
			}
			return false;
		}
		
		// properties
		internal unsafe NativeStd.NativeScannerManagerHandle* Target
		{
			get
			{
				return target_;
			}
		}
		
		// non virtual functions
		unsafe void dispose()
		{
			NativeStd.NativeScannerManagerHandle* target = target_;
			if (target != null)
			{
				// A nonzero reference id in the second int is released before the handle's 8 bytes
				// are deleted.
				uint d_ref = *(uint*)((byte*)target + 4);
				if (d_ref != 0)
					Module1.ReleaseReference(d_ref);
				Module1.delete(target, 8u);
				// After target_ is nulled, a repeated Dispose finds nothing left to release.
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
	public sealed partial class ScannerManager : ScannerManagerBase, IScannerManager
	{
		internal ScannerManager(ScannerManager windows_value) : base((ScannerManagerBase)windows_value)
		{
		}
		
		internal unsafe ScannerManager(NativeStd.NativeScannerManagerHandle* psdk_value) : base(psdk_value)
		{
		}
	}
	#pragma warning restore 1591
}
