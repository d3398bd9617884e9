/*
 * Exposes device-scan callbacks to COM clients by turning each override of
 * DeviceScanListenerInterface into a .NET event, published through the
 * IDeviceScanListenerInterfaceEvents source interface. When the scan machinery calls DeviceFound,
 * DeviceLost, ScanStarted or ScanEnded, the override passes the same arguments on to the
 * subscribers of the matching Shim event. With no subscriber the call does nothing. The protected
 * raise_ helpers fire the same events for subclasses.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System.Runtime.InteropServices;
	
	[ComVisible(true),
	 ClassInterface(ClassInterfaceType.None),
	 ComSourceInterfaces("FenleZo.IDeviceScanListenerInterfaceEvents")]
	public class ComDeviceScanListenerInterface : DeviceScanListenerInterface, IDeviceScanListenerInterface
	{
		// events
		public delegate void ShimDeviceFoundDelegate(string identifier, PsdkDeviceInformation device_information);
		public event ShimDeviceFoundDelegate ShimDeviceFound;
		protected void raise_ShimDeviceFound(string value0, PsdkDeviceInformation value1)
		{
			// The delegate is copied to a local before the null check, so a handler removed on
			// another thread between the check and the call cannot cause a call through null.
			ShimDeviceFoundDelegate raise_event = ShimDeviceFound;
			if (raise_event != null)
				raise_event(value0, value1);
		}
		
		public delegate void ShimDeviceLostDelegate(string identifier);
		public event ShimDeviceLostDelegate ShimDeviceLost;
		protected void raise_ShimDeviceLost(string value0)
		{
			ShimDeviceLostDelegate raise_event = ShimDeviceLost;
			if (raise_event != null)
				raise_event(value0);
		}
		
		public delegate void ShimScanEndedDelegate(int status_code, string message);
		public event ShimScanEndedDelegate ShimScanEnded;
		protected void raise_ShimScanEnded(int value0, string value1)
		{
			ShimScanEndedDelegate raise_event = ShimScanEnded;
			if (raise_event != null)
				raise_event(value0, value1);
		}
		
		public delegate void ShimScanStartedDelegate();
		public event ShimScanStartedDelegate ShimScanStarted;
		protected void raise_ShimScanStarted()
		{
			ShimScanStartedDelegate raise_event = ShimScanStarted;
			if (raise_event != null)
				raise_event();
		}
		
		// overrides
		public override void DeviceFound(string identifier, PsdkDeviceInformation device_information)
		{
			// The same snapshot-then-invoke pattern is used here: the identifier and device
			// information are forwarded unchanged, and only if at least one handler is attached.
			ShimDeviceFoundDelegate handlers = ShimDeviceFound;
			if (handlers != null)
				handlers(identifier, device_information);
		}
		
		public override void DeviceLost(string identifier)
		{
			ShimDeviceLostDelegate handlers = ShimDeviceLost;
			if (handlers != null)
				handlers(identifier);
		}
		
		public override void ScanEnded(int status_code, string message)
		{
			// The status code and message pass through untouched, so subscribers get exactly what
			// the scan reported.
			ShimScanEndedDelegate handlers = ShimScanEnded;
			if (handlers != null)
				handlers(status_code, message);
		}
		
		public override void ScanStarted()
		{
			ShimScanStartedDelegate handlers = ShimScanStarted;
			if (handlers != null)
				handlers();
		}
	}
	#pragma warning restore 1591
}
