/*
 * Carries a snapshot of device health as a read-only value struct: an integer global status,
 * optional battery and printer statuses, five optional yes/no checks and an array of host
 * statuses. The constructor only stores its arguments, and each property returns its field
 * unchanged. The internal op_Implicit builds a DeviceVitals from a native record by reading each
 * member at a fixed byte offset. It wraps a native optional only when that optional's presence
 * byte is nonzero, leaves null otherwise, and then hands everything to the constructor.
 */
namespace FenleZo
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct DeviceVitals
    {
        public DeviceVitals(
            int globalStatus,
            OptionalBatteryStatus batteryStatus,
            OptionalPrinterStatus printerStatus,
            Optionalbool isSecurityOk,
            Optionalbool isPedOk,
            Optionalbool isCardReaderOk,
            Optionalbool isCommunicationOk,
            Optionalbool isFraudPreventionDetected,
            HostStatus[] hostStatus)
        {
            batteryStatus_ = batteryStatus;
            globalStatus_ = globalStatus;
            // The array reference is stored as given, so the caller and the struct share one array
            // and changes through either show up in HostStatus.
            hostStatus_ = hostStatus;
            isCardReaderOk_ = isCardReaderOk;
            isCommunicationOk_ = isCommunicationOk;
            isFraudPreventionDetected_ = isFraudPreventionDetected;
            isPedOk_ = isPedOk;
            isSecurityOk_ = isSecurityOk;
            printerStatus_ = printerStatus;
        }
        public OptionalBatteryStatus BatteryStatus => batteryStatus_;
        public int GlobalStatus => globalStatus_;
        public HostStatus[] HostStatus => hostStatus_;
        public Optionalbool IsCardReaderOk => isCardReaderOk_;
        public Optionalbool IsCommunicationOk => isCommunicationOk_;
        public Optionalbool IsFraudPreventionDetected => isFraudPreventionDetected_;
        public Optionalbool IsPedOk => isPedOk_;
        public Optionalbool IsSecurityOk => isSecurityOk_;
        public OptionalPrinterStatus PrinterStatus => printerStatus_;
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe DeviceVitals op_Implicit(fenlezo.DeviceVitals* value)
        {
            // The host status list starts 44 bytes into the native record and is converted by
            // Module1.ReadHostStatusArray.
            var tmp_1 = Module1.ReadHostStatusArray((NativeStd.DeviceVitalsFieldsTarget*)((byte*)value + 44));
            var tmp_2 = (NativeStd.NativeOptionalBool*)((byte*)value + 32);
            Optionalbool tmp_4;
            // Each native optional bool is read as a value byte with its presence byte at offset
            // 1; a zero presence byte leaves the wrapper null.
            if(0 != *((byte*)tmp_2 + 1))
                tmp_4 = new Optionalbool(tmp_2);
            else
                tmp_4 = null;
            var tmp_5 = (NativeStd.NativeOptionalBool*)((byte*)value + 36);
            Optionalbool tmp_7;
            if(0 != *((byte*)tmp_5 + 1))
                tmp_7 = new Optionalbool(tmp_5);
            else
                tmp_7 = null;
            var tmp_8 = (NativeStd.NativeOptionalBool*)((byte*)value + 34);
            Optionalbool tmp_10;
            if(0 != *((byte*)tmp_8 + 1))
                tmp_10 = new Optionalbool(tmp_8);
            else
                tmp_10 = null;
            var tmp_11 = (NativeStd.NativeOptionalBool*)((byte*)value + 38);
            Optionalbool tmp_13;
            if(0 != *((byte*)tmp_11 + 1))
                tmp_13 = new Optionalbool(tmp_11);
            else
                tmp_13 = null;
            var tmp_14 = (NativeStd.NativeOptionalBool*)((byte*)value + 40);
            Optionalbool tmp_16;
            if(0 != *((byte*)tmp_14 + 1))
                tmp_16 = new Optionalbool(tmp_14);
            else
                tmp_16 = null;
            var tmp_17 = (NativeStd.NativeOptionalPrinterStatus*)((byte*)value + 24);
            OptionalPrinterStatus tmp_19;
            // Printer status occupies the slot at offset 24, as a 4-byte value followed by its
            // presence byte at offset 4.
            if(0 != *((byte*)tmp_17 + 4))
                tmp_19 = new OptionalPrinterStatus(tmp_17);
            else
                tmp_19 = null;
            var tmp_20 = (NativeStd.NativeOptionalBatteryStatus*)((byte*)value + 4);
            OptionalBatteryStatus tmp_22;
            // Battery status starts at offset 4 and keeps its presence byte 16 bytes in, so its
            // payload is wider than the enum-sized optionals.
            if(0 != *((byte*)tmp_20 + 16))
                tmp_22 = new OptionalBatteryStatus(tmp_20);
            else
                tmp_22 = null;
            // Offsets map to arguments as 0 global status, 4 battery, 24 printer, 32 security, 34
            // PED, 36 card reader, 38 communication, 40 fraud prevention and 44 host statuses; the
            // temporaries are passed out of read order, so keep this mapping when adding a member.
            var tmp_23 = new DeviceVitals(*(int*)value, tmp_22, tmp_19, tmp_4, tmp_10, tmp_7, tmp_13, tmp_16, tmp_1);
            return tmp_23;
        }
        private OptionalBatteryStatus batteryStatus_;
        private int globalStatus_;
        private HostStatus[] hostStatus_;
        private Optionalbool isCardReaderOk_;
        private Optionalbool isCommunicationOk_;
        private Optionalbool isFraudPreventionDetected_;
        private Optionalbool isPedOk_;
        private Optionalbool isSecurityOk_;
        private OptionalPrinterStatus printerStatus_;
    }
}
