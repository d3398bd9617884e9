/*
 * Lets a COM client supply the keepalive action: the abstract Handle of KeepaliveHandler is
 * implemented by raising ShimHandle, which COM sees through IKeepaliveHandlerEvents, and without a
 * subscriber Handle does nothing.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None),
	 ComSourceInterfaces("FenleZo.IKeepaliveHandlerEvents")]
	public class ComKeepaliveHandler : KeepaliveHandler, IKeepaliveHandler
	{
		// events
		public delegate void ShimHandleDelegate();
		public event ShimHandleDelegate ShimHandle;
		protected void raise_ShimHandle()
		{
			ShimHandleDelegate raise_event = ShimHandle;
			if (raise_event != null)
				raise_event();
		}
		
		// overrides
		public override void Handle()
		{
			ShimHandleDelegate handlers = ShimHandle;
			if (handlers != null)
				handlers();
		}
	}
	#pragma warning restore 1591
}
