/*
 * Holds an immutable, COM-visible record of four optional strings that describe an acquirer. The
 * values come either from the constructor or from op_Implicit, which reads them out of a native
 * structure. Before op_Implicit decodes a native string slot as UTF-8, it checks a flag byte, and
 * a zero flag gives null.
 */
namespace FenleZo {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public struct Acquirer {
        private String acquirerId_;
        private String acquirerName_;
        private String acquirerPoiid_;
        private String merchantId_;
        /// <summary>
        /// The parameters list merchantId before acquirerPoiid, which is not the field order.
        /// Callers, including op_Implicit, must pass arguments in this parameter order.
        /// </summary>
        public Acquirer(String acquirerId, String acquirerName, String merchantId, String acquirerPoiid) {
            acquirerId_ = acquirerId;
            acquirerName_ = acquirerName;
            acquirerPoiid_ = acquirerPoiid;
            merchantId_ = merchantId;
        }
        public String AcquirerId {
            get { return acquirerId_; }
        }
        public String AcquirerName {
            get { return acquirerName_; }
        }
        public String AcquirerPoiid {
            get { return acquirerPoiid_; }
        }
        public String MerchantId {
            get { return merchantId_; }
        }
        internal static unsafe Acquirer
        op_Implicit(fenlezo.Acquirer* value) {
            // The four slots sit at offsets 4, 32, 60 and 88 and are passed in constructor order,
            // so offset 60 becomes MerchantId and offset 88 becomes AcquirerPoiid. For the first
            // slot, a zero byte at value+28 (4+24) gives a null AcquirerId instead of a decoded
            // string.
            return new Acquirer(((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 4)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 4)))), ((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 32)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 32)))), ((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 60)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 60)))), ((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 88)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 88)))));
        }
    }
}
