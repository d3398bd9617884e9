/*
 * Exposes a native holder through IPosInformation, inheriting release and equality from
 * NativePosHandle; both internal constructors pass their argument straight to that base.
 */
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed class PosInformation : NativePosHandle, IPosInformation
	{
		/// <summary>
		/// Each key field is public, static and not readonly, so every instance and caller shares
		/// one mutable value per key.
		/// </summary>
		public static string ADDRESS_KEY;

		public static string APPLICATION_CERTIFICATION_CODE_KEY;

		public static string APPLICATION_NAME_KEY;

		public static string APPLICATION_PUBLISHER_KEY;

		public static string APPLICATION_VERSION_KEY;

		public static string DEVICE_ID_KEY;

		public static string DEVICE_MANUFACTURER_KEY;

		public static string DEVICE_MODEL_KEY;

		public static string DEVICE_OS_NAME_KEY;

		public static string DEVICE_OS_VERSION_KEY;

		public static string DEVICE_SERIAL_NUMBER_KEY;

		public static string FREE_MEMORY_KEY;

		public static string SCREEN_HEIGHT_KEY;

		public static string SCREEN_WIDTH_KEY;

		public static string SUPPORTS_BLUETOOTH_KEY;

		public static string TOTAL_MEMORY_KEY;

		internal PosInformation(PosInformation windows_value)
			: base((NativePosHandle)windows_value)
		{
		}

		internal unsafe PosInformation(NativeStd.FlagBox11* psdk_value)
			: base(psdk_value)
		{
		}
	}
}
