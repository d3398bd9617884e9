/*
 * Holds card-payment and billing fields read from a native record, and offers a COM-visible
 * wrapper that may be empty. __FromPSDK walks the native record at fixed byte offsets. It turns
 * each slot into a string, map or optional enum, or into null when the slot's presence flag is
 * zero, and passes the results to the constructor in native order. OptionalHostPaymentData boxes
 * one HostPaymentData together with a presence flag and converts to and from HostPaymentData and
 * Nullable<HostPaymentData>.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    /// <summary>
    /// Immutable value type: every field is set once in the constructor and read through
    /// getter-only properties, so a field is null whenever its native slot was absent.
    /// </summary>
    [ComVisibleAttribute(true)]
    public struct HostPaymentData
    {
        private String billingCity_;
        private String billingCountry_;
        private String billingCountrySubdivision_;
        private String billingPostCode_;
        private String billingStreet_;
        private String cardBrand_;
        private String cardDataCvv_;
        private String cardDataCvvKsn_;
        private StringToStringMap cardDataEmvTags_;
        private OptionalCardEncryptionType cardDataEncryptionType_;
        private String cardDataEparms_;
        private String cardDataExpiry_;
        private String cardDataExpiryKsn_;
        private String cardDataPan_;
        private String cardDataPanKsn_;
        private String cardDataTrack2_;
        private String cardDataTrack2Ksn_;
        private String cardproduct_;
        private OptionalInstrumentType instrumentType_;
        private String maskedCardNumber_;
        private OptionalOrderType orderType_;
        private String pinEncrytpedData_;
        private String pinKeySerialNumber_;


        /// <summary>
        /// Parameters follow the native record's order (billing street at offset 0 through order
        /// type at 584), not the alphabetical field order, so __FromPSDK's arguments line up by
        /// position. Swapping two String parameters still compiles, so check the order against the
        /// offsets when editing.
        /// </summary>
        public HostPaymentData(String billingStreet, String billingCity, String billingCountrySubdivision, String billingPostCode, String billingCountry, String pinEncrytpedData, String pinKeySerialNumber, OptionalInstrumentType instrumentType, String maskedCardNumber, StringToStringMap cardDataEmvTags, String cardDataEparms, OptionalCardEncryptionType cardDataEncryptionType, String cardDataTrack2, String cardDataTrack2Ksn, String cardDataPan, String cardDataPanKsn, String cardDataExpiry, String cardDataExpiryKsn, String cardDataCvv, String cardDataCvvKsn, String cardBrand, String cardproduct, OptionalOrderType orderType)
        {
            billingCity_ = billingCity;
            billingCountry_ = billingCountry;
            billingCountrySubdivision_ = billingCountrySubdivision;
            billingPostCode_ = billingPostCode;
            billingStreet_ = billingStreet;
            cardBrand_ = cardBrand;
            cardDataCvv_ = cardDataCvv;
            cardDataCvvKsn_ = cardDataCvvKsn;
            cardDataEmvTags_ = cardDataEmvTags;
            cardDataEncryptionType_ = cardDataEncryptionType;
            cardDataEparms_ = cardDataEparms;
            cardDataExpiry_ = cardDataExpiry;
            cardDataExpiryKsn_ = cardDataExpiryKsn;
            cardDataPan_ = cardDataPan;
            cardDataPanKsn_ = cardDataPanKsn;
            cardDataTrack2_ = cardDataTrack2;
            cardDataTrack2Ksn_ = cardDataTrack2Ksn;
            cardproduct_ = cardproduct;
            instrumentType_ = instrumentType;
            maskedCardNumber_ = maskedCardNumber;
            orderType_ = orderType;
            pinEncrytpedData_ = pinEncrytpedData;
            pinKeySerialNumber_ = pinKeySerialNumber;
        }


        /// <summary>
        /// Getter-only: a HostPaymentData cannot change after construction, so build a new one to
        /// alter a field.
        /// </summary>
        public String BillingCity { get { return billingCity_; } }
        public String BillingCountry { get { return billingCountry_; } }
        public String BillingCountrySubdivision { get { return billingCountrySubdivision_; } }
        public String BillingPostCode { get { return billingPostCode_; } }
        public String BillingStreet { get { return billingStreet_; } }
        public String CardBrand { get { return cardBrand_; } }
        public String CardDataCvv { get { return cardDataCvv_; } }
        public String CardDataCvvKsn { get { return cardDataCvvKsn_; } }
        public StringToStringMap CardDataEmvTags { get { return cardDataEmvTags_; } }
        public OptionalCardEncryptionType CardDataEncryptionType { get { return cardDataEncryptionType_; } }
        public String CardDataEparms { get { return cardDataEparms_; } }
        public String CardDataExpiry { get { return cardDataExpiry_; } }
        public String CardDataExpiryKsn { get { return cardDataExpiryKsn_; } }
        public String CardDataPan { get { return cardDataPan_; } }
        public String CardDataPanKsn { get { return cardDataPanKsn_; } }
        public String CardDataTrack2 { get { return cardDataTrack2_; } }
        public String CardDataTrack2Ksn { get { return cardDataTrack2Ksn_; } }
        public String Cardproduct { get { return cardproduct_; } }
        public OptionalInstrumentType InstrumentType { get { return instrumentType_; } }
        public String MaskedCardNumber { get { return maskedCardNumber_; } }
        public OptionalOrderType OrderType { get { return orderType_; } }
        public String PinEncrytpedData { get { return pinEncrytpedData_; } }
        public String PinKeySerialNumber { get { return pinKeySerialNumber_; } }

        /// <summary>
        /// Each native optional string takes 28 bytes: a 24-byte string body at field, then a
        /// presence byte at field[24]. A zero byte gives null rather than an empty string;
        /// otherwise Module1.ReadUtf8String decodes the body as UTF-8. Example: for the slot at
        /// data + 28, the flag is read at data + 52.
        /// </summary>
        private static unsafe String ReadOptionalString(byte* field)
        {
            if (field[24] == 0)
            {
                return null;
            }
            return Module1.ReadUtf8String((NativeStd.NativeString*)field);
        }

        /// <summary>
        /// Offsets must match the native layout exactly. Strings step by 28 bytes, optional enums
        /// take 8 bytes with the flag at +4, and the string map takes 36 bytes with the flag at
        /// +32. Trace: seven strings at 0 to 168, instrument type at 196 (flag 200), masked number
        /// at 204, map at 232 (flag 264), eparms at 268, encryption type at 296 (flag 300), ten
        /// strings from 304 to 556, and order type at 584 (flag 588). Inserting a native field
        /// shifts every later offset.
        /// </summary>
        internal unsafe static HostPaymentData __FromPSDK(fenlezo.HostPaymentData* value)
        {
            byte* data = (byte*)value;
            HostPaymentData ret_ =
                new HostPaymentData
                (((ReadOptionalString(data)))
                , ((ReadOptionalString(data + 28)))
                , ((ReadOptionalString(data + 56)))
                , ((ReadOptionalString(data + 84)))
                , ((ReadOptionalString(data + 112)))
                , ((ReadOptionalString(data + 140)))
                , ((ReadOptionalString(data + 168)))
                , ((data[196 + 4] != 0 ? (new OptionalInstrumentType((NativeStd.InstrumentTypeStorage*)(data + 196))) : (OptionalInstrumentType)null))
                , ((ReadOptionalString(data + 204)))
                , ((data[232 + 32] != 0 ? (Module1.ReadStringMap((NativeStd.NativeStringMap*)(data + 232))) : (StringToStringMap)null))
                , ((ReadOptionalString(data + 268)))
                , ((data[296 + 4] != 0 ? (new OptionalCardEncryptionType((NativeStd.CardEncryptionTypeStorage*)(data + 296))) : (OptionalCardEncryptionType)null))
                , ((ReadOptionalString(data + 304)))
                , ((ReadOptionalString(data + 332)))
                , ((ReadOptionalString(data + 360)))
                , ((ReadOptionalString(data + 388)))
                , ((ReadOptionalString(data + 416)))
                , ((ReadOptionalString(data + 444)))
                , ((ReadOptionalString(data + 472)))
                , ((ReadOptionalString(data + 500)))
                , ((ReadOptionalString(data + 528)))
                , ((ReadOptionalString(data + 556)))
                , ((data[584 + 4] != 0 ? (new OptionalOrderType((NativeStd.NativeOrderType*)(data + 584))) : (OptionalOrderType)null))
                )
                ;
            return ret_;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [ComVisibleAttribute(true)]
    public sealed partial class OptionalHostPaymentData 
     :
    IOptionalHostPaymentData
    {
        /// <summary>
        /// value_ holds the HostPaymentData boxed as System.ValueType, or null when empty;
        /// has_value_ records whether a struct is present.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;

        /// <summary>
        /// Sets the value on a fresh empty instance, then returns a copy made by the copying
        /// constructor.
        /// </summary>
        public static implicit operator OptionalHostPaymentData(HostPaymentData value)
        {
            OptionalHostPaymentData ret_ = new OptionalHostPaymentData();
            ret_.set_value(value);
            return new OptionalHostPaymentData(ret_);
        }
        /// <summary>
        /// A Nullable with no value produces an empty wrapper, not null.
        /// </summary>
        public static implicit operator OptionalHostPaymentData(Nullable<HostPaymentData> value)
        {
            OptionalHostPaymentData ret_ = new OptionalHostPaymentData();
            if (value.HasValue)
            {
                HostPaymentData cs_value_ = value.Value;
                ret_.set_value(cs_value_);
            }
            return new OptionalHostPaymentData(ret_);
        }
        /// <summary>
        /// value must be a non-null wrapper because has_value is called on it; an empty wrapper
        /// maps to a Nullable with no value.
        /// </summary>
        public static implicit operator Nullable<HostPaymentData>(OptionalHostPaymentData value)
        {
            if (value.has_value())
            {
                return value.get_value();
            }
            else
            {
                Nullable<HostPaymentData> ret_ = default(Nullable<HostPaymentData>);
                return ret_;
            }
        }
        /// <summary>
        /// orig must be non-null. The struct is unboxed and boxed again, so this instance holds its
        /// own box; when orig is empty, value_ keeps its default of null.
        /// </summary>
        public OptionalHostPaymentData(OptionalHostPaymentData orig)
        {
            if (orig.has_value())
            {
                HostPaymentData temp_ = orig.get_value();
                this.value_ = (System.ValueType)temp_;
            }
            this.has_value_ = orig.has_value();
        }

        /// <summary>
        /// default(System.ValueType) is null, so a new instance starts empty.
        /// </summary>
        public OptionalHostPaymentData()
        {
            this.value_ = default(System.ValueType);
            this.has_value_ = false;
        }

        /// <summary>
        /// MarshalAs U1 makes the result a one-byte boolean for COM and native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }

        /// <summary>
        /// Call only when has_value is true: on an empty wrapper value_ is null, and unboxing it
        /// throws NullReferenceException.
        /// </summary>
        public HostPaymentData get_value()
        {
            return (HostPaymentData)value_;
        }
        /// <summary>
        /// Assigns through the ref parameter, so the caller's variable is replaced by a new wrapper
        /// built from the native pointer; the old object is left as it was.
        /// </summary>
        internal unsafe static void op_Implicit(ref OptionalHostPaymentData to, NativeStd.HostPaymentDataNativeA* from)
        {
            to = new OptionalHostPaymentData(from);
        }
    }

}
