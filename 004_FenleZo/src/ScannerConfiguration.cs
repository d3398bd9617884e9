/*
 * Exposes a native holder through IScannerConfiguration, inheriting its release and equality from
 * NativeScannerHandle; both internal constructors pass their argument straight to that base. The
 * class adds only static string names, grouped by prefix into attributes, capabilities, a
 * peripheral type and statuses.
 */
using System.Runtime.InteropServices;

namespace FenleZo
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ScannerConfiguration : NativeScannerHandle, IScannerConfiguration
	{
		/// <summary>
		/// Attribute names; like every static string in this class they are public, not readonly
		/// and shared by all instances.
		/// </summary>
		public static string ATTRIBUTE_ACTIVATE_LIGHT;

		public static string ATTRIBUTE_BARCODE;

		public static string ATTRIBUTE_BARCODE_FORMAT;

		public static string ATTRIBUTE_CONTINUOUS_SCAN;

		public static string ATTRIBUTE_DISPLAY_FEED_PARENT;

		public static string ATTRIBUTE_PLAY_SOUND;

		public static string ATTRIBUTE_SCANNING_FORMATS;

		public static string ATTRIBUTE_SCAN_AREA_LIMIT;

		public static string ATTRIBUTE_SET_DIRECTION;

		public static string ATTRIBUTE_VIEW_GRAVITY;

		/// <summary>
		/// Capability names, shared and mutable in the same way.
		/// </summary>
		public static string CAPABILITY_ACTIVATE_LIGHT;

		public static string CAPABILITY_CONTINUOUS_SCANNING;

		public static string CAPABILITY_DISPLAY_SCAN_FEED;

		public static string CAPABILITY_LIMIT_SCAN_AREA;

		public static string CAPABILITY_PLAY_SCAN_SOUND;

		public static string CAPABILITY_SET_SCAN_DIRECTION;

		public static string PERIPHERAL_TYPE;

		public static string STATUS_BARCODE_DETECTED;

		public static string STATUS_READY;

		public static string STATUS_SCANNING;

		public static string STATUS_SUSPENDED;

		internal ScannerConfiguration(ScannerConfiguration windows_value)
			: base((NativeScannerHandle)windows_value)
		{
		}

		internal unsafe ScannerConfiguration(NativeStd.NativeHandleUa* psdk_value)
			: base(psdk_value)
		{
		}
	}
}
