/*
 * Base for keepalive callbacks: a subclass implements Handle, and the internal handle entry point
 * forwards to it. The object may own a native adapter, and Dispose releases it once.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	public abstract class KeepaliveHandler : IDisposable
	{
		internal unsafe NativeStd.NativeKeepaliveHandler* adapter_;
		KeepaliveHandlerAdapterHandleDelegate delegate_handle_;
		
		// virtual functions
		public abstract void Handle();
		
		// non virtual functions
		unsafe void dispose()
		{
			NativeStd.NativeKeepaliveHandler* adapter = adapter_;
			if (adapter != null)
			{
				// A nonzero reference id in the adapter's second int is released before the
				// adapter's 8 bytes are freed, and adapter_ is then nulled so a repeated Dispose
				// does nothing.
				uint d_ref = *(uint*)((byte*)adapter + 4);
				if (d_ref != 0)
					Module1.ReleaseReference(d_ref);
				Module1.delete(adapter, 8u);
				adapter_ = null;
			}
			GC.KeepAlive(this);
		}
		
		// internal functions
		internal void handle()
		{
			Handle();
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
