/*
 * Holds transaction amounts, identifiers and point-of-interaction details read from a native
 * record, and offers a COM-visible wrapper that may be empty. __FromPSDK reads one string, then an
 * optional transaction type, then thirteen more strings, each at a fixed byte offset, and passes
 * them to the constructor in native order. Amounts and the creation time stay strings exactly as
 * the native side gives them; nothing here parses them. OptionalHostTransaction boxes one
 * HostTransaction with a presence flag and converts to and from HostTransaction and
 * Nullable<HostTransaction>.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    /// <summary>
    /// Immutable: every field is set once by the constructor, and any field is null when its native
    /// slot was absent.
    /// </summary>
    [ComVisibleAttribute(true)]
    public struct HostTransaction
    {
        private String cashbackAmount_;
        private String createdDateTime_;
        private String currencyCode_;
        private String discountAmount_;
        private String feesAmount_;
        private String gratuityAmount_;
        private String merchantId_;
        private String poiDeviceType_;
        private String poiId_;
        private String poiName_;
        private String poiSerialNumber_;
        private String referenceId_;
        private String taxAmount_;
        private String totalAmount_;
        private OptionalTransactionType transactionType_;


        /// <summary>
        /// Parameters follow the native record's order (reference id at 0, transaction type at 28,
        /// then currency code onward), not the alphabetical field order. Many adjacent parameters
        /// are Strings, so a swap still compiles; check the order against __FromPSDK's offsets.
        /// </summary>
        public HostTransaction(String referenceId, OptionalTransactionType transactionType, String currencyCode, String totalAmount, String gratuityAmount, String cashbackAmount, String discountAmount, String taxAmount, String createdDateTime, String merchantId, String poiId, String poiName, String poiSerialNumber, String poiDeviceType, String feesAmount)
        {
            cashbackAmount_ = cashbackAmount;
            createdDateTime_ = createdDateTime;
            currencyCode_ = currencyCode;
            discountAmount_ = discountAmount;
            feesAmount_ = feesAmount;
            gratuityAmount_ = gratuityAmount;
            merchantId_ = merchantId;
            poiDeviceType_ = poiDeviceType;
            poiId_ = poiId;
            poiName_ = poiName;
            poiSerialNumber_ = poiSerialNumber;
            referenceId_ = referenceId;
            taxAmount_ = taxAmount;
            totalAmount_ = totalAmount;
            transactionType_ = transactionType;
        }


        public String CashbackAmount { get { return cashbackAmount_; } }
        public String CreatedDateTime { get { return createdDateTime_; } }
        public String CurrencyCode { get { return currencyCode_; } }
        public String DiscountAmount { get { return discountAmount_; } }
        public String FeesAmount { get { return feesAmount_; } }
        public String GratuityAmount { get { return gratuityAmount_; } }
        public String MerchantId { get { return merchantId_; } }
        public String PoiDeviceType { get { return poiDeviceType_; } }
        public String PoiId { get { return poiId_; } }
        public String PoiName { get { return poiName_; } }
        public String PoiSerialNumber { get { return poiSerialNumber_; } }
        public String ReferenceId { get { return referenceId_; } }
        public String TaxAmount { get { return taxAmount_; } }
        public String TotalAmount { get { return totalAmount_; } }
        public OptionalTransactionType TransactionType { get { return transactionType_; } }

        /// <summary>
        /// A 28-byte slot: a 24-byte string body, then a presence byte at field[24]. A zero flag
        /// gives null instead of an empty string; otherwise Module1.ReadUtf8String decodes the body
        /// as UTF-8.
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
        /// Layout trace: reference id at 0 (flag 24), transaction type in 8 bytes at 28 (flag 32),
        /// then strings every 28 bytes from 36 to 372. For example, the total amount is the second
        /// of these strings, at 64, with its flag at 88. The offsets must match the native layout
        /// exactly, and a new native field shifts every later offset.
        /// </summary>
        internal unsafe static HostTransaction __FromPSDK(fenlezo.HostTransaction* value)
        {
            byte* data = (byte*)value;
            HostTransaction ret_ =
                new HostTransaction
                (((ReadOptionalString(data)))
                , ((data[28 + 4] != 0 ? (new OptionalTransactionType((NativeStd.NativeTransactionType*)(data + 28))) : (OptionalTransactionType)null))
                , ((ReadOptionalString(data + 36)))
                , ((ReadOptionalString(data + 64)))
                , ((ReadOptionalString(data + 92)))
                , ((ReadOptionalString(data + 120)))
                , ((ReadOptionalString(data + 148)))
                , ((ReadOptionalString(data + 176)))
                , ((ReadOptionalString(data + 204)))
                , ((ReadOptionalString(data + 232)))
                , ((ReadOptionalString(data + 260)))
                , ((ReadOptionalString(data + 288)))
                , ((ReadOptionalString(data + 316)))
                , ((ReadOptionalString(data + 344)))
                , ((ReadOptionalString(data + 372)))
                )
                ;
            return ret_;
        }
    }

    [ComVisibleAttribute(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalHostTransaction 
     :
    IOptionalHostTransaction
    {
        /// <summary>
        /// value_ holds the boxed HostTransaction, or null when empty; has_value_ records whether a
        /// struct is present.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;

        /// <summary>
        /// Sets the value on a fresh empty instance, then returns a copy made by the copying
        /// constructor.
        /// </summary>
        public static implicit operator OptionalHostTransaction(HostTransaction value)
        {
            OptionalHostTransaction ret_ = new OptionalHostTransaction();
            ret_.set_value(value);
            return new OptionalHostTransaction(ret_);
        }
        /// <summary>
        /// A Nullable with no value yields an empty wrapper, not null.
        /// </summary>
        public static implicit operator OptionalHostTransaction(Nullable<HostTransaction> value)
        {
            OptionalHostTransaction ret_ = new OptionalHostTransaction();
            if (value.HasValue)
            {
                HostTransaction cs_value_ = value.Value;
                ret_.set_value(cs_value_);
            }
            return new OptionalHostTransaction(ret_);
        }
        /// <summary>
        /// value must be a non-null wrapper because has_value is called on it; an empty wrapper
        /// maps to a Nullable with no value.
        /// </summary>
        public static implicit operator Nullable<HostTransaction>(OptionalHostTransaction value)
        {
            if (value.has_value())
            {
                return value.get_value();
            }
            else
            {
                Nullable<HostTransaction> ret_ = default(Nullable<HostTransaction>);
                return ret_;
            }
        }
        /// <summary>
        /// orig must be non-null; the struct is unboxed and boxed again, so this instance owns its
        /// box, and an empty orig leaves value_ null.
        /// </summary>
        public OptionalHostTransaction(OptionalHostTransaction orig)
        {
            if (orig.has_value())
            {
                HostTransaction temp_ = orig.get_value();
                this.value_ = (System.ValueType)temp_;
            }
            this.has_value_ = orig.has_value();
        }

        public OptionalHostTransaction()
        {
            this.value_ = default(System.ValueType);
            this.has_value_ = false;
        }

        /// <summary>
        /// MarshalAs U1 returns a one-byte boolean to COM and native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }

        /// <summary>
        /// Call only when has_value is true; on an empty wrapper value_ is null, and the unboxing
        /// cast throws NullReferenceException.
        /// </summary>
        public HostTransaction get_value()
        {
            return (HostTransaction)value_;
        }
        /// <summary>
        /// Assigns through the ref parameter, replacing the caller's variable with a new wrapper
        /// built from the native pointer.
        /// </summary>
        internal unsafe static void op_Implicit(ref OptionalHostTransaction to, NativeStd.HostTransactionNativeA* from)
        {
            to = new OptionalHostTransaction(from);
        }
    }

}
