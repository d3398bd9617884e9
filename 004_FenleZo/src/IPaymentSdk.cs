/*
 * COM-visible contract of the payment SDK. It covers initialization from a CommerceListener2 alone
 * or together with a settings file, a connection-parameter map or a map plus a connection. It also
 * covers teardown, access to the accessibility, transaction, scanner and connection managers,
 * device selection and replies to commerce events.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System;
	using System.Runtime.InteropServices;
	
	[ComVisible(true)]
	public interface IPaymentSdk
	{
		public static string sdkVersion;
		
		void TearDown();
		void Initialize(CommerceListener2 listener);
		void InitializeFromFile(CommerceListener2 listener, string file);
		void InitializeFromValues(CommerceListener2 listener, StringToStringMap connect_params);
		void InitializeWithConnection(CommerceListener2 listener, StringToStringMap connect_params, ConnectionInterface connection);
		AccessibilityManager AccessibilityManager
		{
			get;
		}
		TransactionManager TransactionManager
		{
			get;
		}
		ScannerManager ScannerManager
		{
			get;
		}
		ConnectionManager ConnectionManager
		{
			get;
		}
		void UseDevice(PsdkDeviceInformation device, [MarshalAs(UnmanagedType.U1)] bool save_device);
		Status sendEventResponse(CommerceResponse response);
		OptionalPsdkDeviceInformation DeviceInformation
		{
			get;
		}
		/// <summary>
		/// Version reads and writes the static sdkVersion, so whatever a setter stores is what
		/// every caller then reads.
		/// </summary>
		public static string Version
		{
			get
			{
				return sdkVersion;
			}
			set
			{
				sdkVersion = value;
			}
		}
	}
	#pragma warning restore 1591
}
