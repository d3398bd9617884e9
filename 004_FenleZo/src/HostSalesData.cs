/*
 * Holds sales and cashier fields read from a native record, and offers a COM-visible wrapper that
 * may be empty. __FromPSDK reads seven optional strings and one optional integer at fixed byte
 * offsets and passes them to the constructor in native order. OptionalHostSalesData boxes one
 * HostSalesData with a presence flag and converts to and from HostSalesData and
 * Nullable<HostSalesData>.
 */
using System;
using System.Runtime.InteropServices;
namespace FenleZo
{
    /// <summary>
    /// Immutable: fields are set only by the constructor, and any of them is null when its native
    /// slot was absent.
    /// </summary>
    [ComVisibleAttribute(true)]
    public struct HostSalesData
    {
        private String cashierId_;
        private String cashierName_;
        private String invoiceNumber_;
        private String laneNumber_;
        private String salesIdentifier_;
        private String salesReferenceNumber_;
        private OptionalInt32 shiftNumber_;
        private String storeIdentifier_;


        /// <summary>
        /// Parameter order follows the native record (sales identifier at offset 0 through shift
        /// number at 196), not the field order, so __FromPSDK's arguments match by position.
        /// </summary>
        public HostSalesData(String salesIdentifier, String salesReferenceNumber, String storeIdentifier, String invoiceNumber, String cashierId, String cashierName, String laneNumber, OptionalInt32 shiftNumber)
        {
            cashierId_ = cashierId;
            cashierName_ = cashierName;
            invoiceNumber_ = invoiceNumber;
            laneNumber_ = laneNumber;
            salesIdentifier_ = salesIdentifier;
            salesReferenceNumber_ = salesReferenceNumber;
            shiftNumber_ = shiftNumber;
            storeIdentifier_ = storeIdentifier;
        }


        public String CashierId { get { return cashierId_; } }
        public String CashierName { get { return cashierName_; } }
        public String InvoiceNumber { get { return invoiceNumber_; } }
        public String LaneNumber { get { return laneNumber_; } }
        public String SalesIdentifier { get { return salesIdentifier_; } }
        public String SalesReferenceNumber { get { return salesReferenceNumber_; } }
        public OptionalInt32 ShiftNumber { get { return shiftNumber_; } }
        public String StoreIdentifier { get { return storeIdentifier_; } }

        /// <summary>
        /// A 28-byte slot: 24 bytes of string, then a presence byte at field[24]. Zero gives null;
        /// otherwise the body is decoded as UTF-8.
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
        /// Strings sit every 28 bytes, at 0, 28, 56, 84, 112, 140 and 168. The optional shift
        /// number occupies 8 bytes at 196, with its presence flag at 200. Moving or adding a native
        /// field shifts every later offset.
        /// </summary>
        internal unsafe static HostSalesData __FromPSDK(fenlezo.HostSalesData* value)
        {
            byte* data = (byte*)value;
            HostSalesData ret_ =
                new HostSalesData
                (((ReadOptionalString(data)))
                , ((ReadOptionalString(data + 28)))
                , ((ReadOptionalString(data + 56)))
                , ((ReadOptionalString(data + 84)))
                , ((ReadOptionalString(data + 112)))
                , ((ReadOptionalString(data + 140)))
                , ((ReadOptionalString(data + 168)))
                , ((data[196 + 4] != 0 ? (new OptionalInt32((NativeStd.NativeOptionalInt32*)(data + 196))) : (OptionalInt32)null))
                )
                ;
            return ret_;
        }
    }

    [ComVisibleAttribute(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class OptionalHostSalesData 
     :
    IOptionalHostSalesData
    {
        /// <summary>
        /// value_ holds the boxed HostSalesData, or null when empty; has_value_ records whether a
        /// struct is present.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;

        public static implicit operator OptionalHostSalesData(HostSalesData value)
        {
            OptionalHostSalesData ret_ = new OptionalHostSalesData();
            ret_.set_value(value);
            return new OptionalHostSalesData(ret_);
        }
        /// <summary>
        /// A Nullable with no value yields an empty wrapper, not null.
        /// </summary>
        public static implicit operator OptionalHostSalesData(Nullable<HostSalesData> value)
        {
            OptionalHostSalesData ret_ = new OptionalHostSalesData();
            if (value.HasValue)
            {
                HostSalesData cs_value_ = value.Value;
                ret_.set_value(cs_value_);
            }
            return new OptionalHostSalesData(ret_);
        }
        /// <summary>
        /// value must be non-null; an empty wrapper becomes a Nullable with no value.
        /// </summary>
        public static implicit operator Nullable<HostSalesData>(OptionalHostSalesData value)
        {
            if (value.has_value())
            {
                return value.get_value();
            }
            else
            {
                Nullable<HostSalesData> ret_ = default(Nullable<HostSalesData>);
                return ret_;
            }
        }
        /// <summary>
        /// orig must be non-null; the struct is unboxed and boxed again, so the copy owns a
        /// separate box.
        /// </summary>
        public OptionalHostSalesData(OptionalHostSalesData orig)
        {
            if (orig.has_value())
            {
                HostSalesData temp_ = orig.get_value();
                this.value_ = (System.ValueType)temp_;
            }
            this.has_value_ = orig.has_value();
        }

        public OptionalHostSalesData()
        {
            this.value_ = default(System.ValueType);
            this.has_value_ = false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }

        /// <summary>
        /// Valid only when has_value is true; unboxing a null value_ throws NullReferenceException.
        /// </summary>
        public HostSalesData get_value()
        {
            return (HostSalesData)value_;
        }
        /// <summary>
        /// Replaces the caller's variable with a new wrapper built from the native pointer.
        /// </summary>
        internal unsafe static void op_Implicit(ref OptionalHostSalesData to, NativeStd.HostSalesDataNativeA* from)
        {
            to = new OptionalHostSalesData(from);
        }
    }

}
