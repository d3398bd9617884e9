using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Connection events use codes 200 and 201. The fields are mutable statics.
	/// </summary>
	[ComVisible(true)]
	public struct CommunicationStatus
	{
		/// <summary>
		/// Indicates that the communication connection to the device was lost.
		/// </summary>
		public static int DEVICE_CONNECTION_LOST = 200;

		/// <summary>
		/// Indicates that the PSDK has recovered a connection to the device.
		/// </summary>
		public static int DEVICE_CONNECTION_RECOVERED = 201;
	}
}
