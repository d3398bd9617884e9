/*
 * Manages the lifetime of a native receipt delivery method event: Dispose and the finalizer both
 * call Dispose(bool), which releases the target whatever the disposing flag is.
 */
namespace FenleZo
{
	public partial class ReceiptDeliveryMethodEventHandle : System.IDisposable
	{
		private unsafe NativeStd.NativeReceiptDeliveryMethodEvent* target_;

		~ReceiptDeliveryMethodEventHandle()
		{
			Dispose(false);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public override unsafe bool Equals(object obj)
		{
			if (obj != null && GetType().Equals(obj.GetType()))
			{
				ReceiptDeliveryMethodEventHandle other = (ReceiptDeliveryMethodEventHandle)obj;
				// Only the first 32-bit word of each target is compared, so handles of different
				// runtime types never compare equal.
				bool sameTarget = *(int*)target_ == *(int*)other.target_;
				System.GC.KeepAlive(this);
				return sameTarget;
			}
			return false;
		}

		internal unsafe NativeStd.NativeReceiptDeliveryMethodEvent* Target
		{
			get { return target_; }
		}

		private unsafe void ReleaseTarget()
		{
			NativeStd.NativeReceiptDeliveryMethodEvent* target = target_;
			if (target != null)
			{
				// The GC handle at offset 4 is read before the block is deleted, since that memory
				// is gone afterwards.
				uint handle = *(uint*)((byte*)target + 4);
				if (handle != 0u)
				{
					Module1.FreeGCHandle(handle);
				}
				Module1.delete((void*)target, 8u);
				target_ = null;
			}
			System.GC.KeepAlive(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			ReleaseTarget();
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
