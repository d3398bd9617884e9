using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Initialization outcomes use codes 300 to 308. The names are not in numeric order: required
	/// is 301 and mismatch is 302.
	/// </summary>
	[ComVisible(true)]
	public struct InitializationStatus
	{
		/// <summary>
		/// The provided device configuration is invlaid.
		/// </summary>
		public static int CONFIGURATION_INVALID = 300;

		/// <summary>
		/// The provided device configuration conflicts with the existing device connection.
		/// </summary>
		public static int CONFIGURATION_MISMATCH = 302;

		/// <summary>
		/// The device should be configured to include the missing information.
		/// </summary>
		public static int CONFIGURATION_REQUIRED = 301;

		/// <summary>
		/// Indicates that the PSDK successfully connected to the device.
		/// </summary>
		public static int DEVICE_CONNECTED = 305;

		/// <summary>
		/// The PSDK was unable to connect to the device.
		/// </summary>
		public static int DEVICE_CONNECTION_FAILED = 304;

		/// <summary>
		/// Indicates that the PSDK successfully disconnected from the device.
		/// </summary>
		public static int DEVICE_DISCONNECTED = 306;

		/// <summary>
		/// A device was not found for the specific connection configuration.
		/// </summary>
		public static int DEVICE_NOT_FOUND = 303;

		/// <summary>
		/// The fenlezo rejected the attempt to connect because a previous connection is in place.
		/// </summary>
		public static int REJECTED = 307;

		/// <summary>
		/// The device connection settings do not match the existing configuration. The settings must be reset.
		/// </summary>
		public static int TEARDOWN_REQUIRED = 308;
	}
}
