/*
 * Immutable COM-visible value that holds a barcode scanner's trigger mode, auto-beep setting and
 * enabled formats, and each of the three may be absent (null). The public constructor or the
 * internal marshaler sets the fields, and the properties only return them.
 */
namespace FenleZo
{
	#pragma warning disable 1591
	
	using System.Runtime.InteropServices;
	
	[ComVisibleAttribute(true)]
	[StructLayout(LayoutKind.Sequential)]
	public struct BarcodeConfig
	{
		OptionalBarcodeAutoBeepEnum autoBeep_;
		
		ScannerBarcodeFormatEnum[] scannerFormats_;
		
		OptionalBarcodeTriggerModeEnum triggerMode_;
		
		// constructors
		public BarcodeConfig(OptionalBarcodeTriggerModeEnum triggerMode, OptionalBarcodeAutoBeepEnum autoBeep, ScannerBarcodeFormatEnum[] scannerFormats)
		{
			autoBeep_ = autoBeep;
			scannerFormats_ = scannerFormats;
			triggerMode_ = triggerMode;
		}
		
		// properties
		public OptionalBarcodeAutoBeepEnum AutoBeep
		{
			get
			{
				return autoBeep_;
			}
		}
		
		public ScannerBarcodeFormatEnum[] ScannerFormats
		{
			get
			{
				return scannerFormats_;
			}
		}
		
		public OptionalBarcodeTriggerModeEnum TriggerMode
		{
			get
			{
				return triggerMode_;
			}
		}
		
		// marshalers
		internal static unsafe BarcodeConfig op_Implicit(fenlezo.BarcodeConfig* value)
		{
			BarcodeConfig result;
			// The native struct is read at fixed byte offsets: trigger mode at 0, auto-beep at 8
			// and the formats range at 16, so any change to the native layout breaks these reads.
			NativeStd.NativeScannerBarcodeFormats* formats = (NativeStd.NativeScannerBarcodeFormats*)((byte*)value + 16);
			NativeStd.NativeBarcodeAutoBeep* autoBeep = (NativeStd.NativeBarcodeAutoBeep*)((byte*)value + 8);
			// Each native optional has its own presence byte (offset 12 inside the formats range,
			// offset 4 inside each enum optional), and a zero byte leaves the matching managed
			// field null instead of converting.
			result.scannerFormats_ = (((byte*)formats)[12] != 0) ? Module1.ConvertScannerBarcodeFormatArray((NativeStd.EnumRangeHelper*)formats) : null;
			result.autoBeep_ = (((byte*)autoBeep)[4] != 0) ? new OptionalBarcodeAutoBeepEnum(autoBeep) : null;
			result.triggerMode_ = (((byte*)value)[4] != 0) ? new OptionalBarcodeTriggerModeEnum((NativeStd.NativeBarcodeTriggerMode*)value) : null;
			return result;
		}
	}
	#pragma warning restore 1591
}
