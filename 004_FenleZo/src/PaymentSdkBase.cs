/*
 * Owns the native handle behind the payment SDK and frees it on Dispose. PaymentSdk, registered
 * for COM under the ProgId "PSDK", adds a static log-level setting and a Windows Forms
 * device-pairing window that runs against this instance.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	
	public partial class PaymentSdkBase : IDisposable
	{
		unsafe NativeStd.NativeHandleWa* target_;
		
		// virtual functions
		[return: MarshalAs(UnmanagedType.U1)] public override unsafe bool Equals(object obj)
		{
			if (obj != null)
			{
				System.Type this_type = base.GetType();
				PaymentSdkBase cmp;
				System.Type obj_type = obj.GetType();
				if (this_type.Equals(obj_type))
				{
					cmp = (PaymentSdkBase)obj;
					// Two SDK wrappers are equal when the first int of their native handles
					// matches; a disposed one equals none.
					bool equal = target_ != null && cmp.target_ != null && *(int*)target_ == *(int*)cmp.target_;
					GC.KeepAlive(this);
					return equal;
				}
			}
			return false;
		}
		
		// properties
		internal unsafe NativeStd.NativeHandleWa* Target
		{
			get
			{
				return target_;
			}
		}
		
		// non virtual functions
		unsafe void dispose()
		{
			NativeStd.NativeHandleWa* target = target_;
			if (target != null)
			{
				// A nonzero reference id held in the handle's second int is released first, then
				// the 8-byte handle is deleted and target_ is nulled, so a second Dispose does
				// nothing.
				uint d_ref = *(uint*)((byte*)target + 4);
				if (d_ref != 0)
					Module1.ReleaseReference(d_ref);
				Module1.delete(target, 8u);
				target_ = null;
			}
			// Keeps this wrapper reachable until the release has finished.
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
	 ClassInterface(ClassInterfaceType.None),
	 ProgId("PSDK")]
	public sealed partial class PaymentSdk : PaymentSdkBase, IPaymentSdk
	{
		// Configures the SDK to output logs at the requested level.
		public static void ConfigureLogLevel(PsdkLogLevel level)
		{
			// The managed level is cast straight to the native enum, so both enums must keep the
			// same numeric values.
			Module1.ConfigureNativeLogLevel((fenlezo.PsdkLogLevel)(level));
		}
		
		public void DisplayConfiguration(CommerceListener2 listener)
		{
			// Visual styles are turned on before the form is built.
			// SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
			// exists in the application, and that exception is swallowed so a later call still
			// opens the dialog.
			Application.EnableVisualStyles();
			try
			{
				Application.SetCompatibleTextRenderingDefault(false);
			}
			catch (InvalidOperationException)
			{
			}
			// Application.Run blocks until the pairing form closes, and the using block then
			// disposes the form.
			using (DevicePairingUI pairing_ui = new DevicePairingUI(this))
			{
				Application.Run(pairing_ui);
			}
		}
		
		static string settings_filename = "settings.json";
	}
	#pragma warning restore 1591
}
