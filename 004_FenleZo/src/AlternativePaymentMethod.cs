/*
 * Holds an immutable, COM-visible pair of an identifier and a display name, and either may be
 * null. op_Implicit reads both from optional native strings.
 */
namespace FenleZo {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public struct AlternativePaymentMethod {
        private String apmId_;
        private String displayName_;
        public AlternativePaymentMethod(String apmId, String displayName) {
            apmId_ = apmId;
            displayName_ = displayName;
        }
        public String ApmId {
            get { return apmId_; }
        }
        public String DisplayName {
            get { return displayName_; }
        }
        internal static unsafe AlternativePaymentMethod
        op_Implicit(fenlezo.AlternativePaymentMethod* value) {
            // The two slots begin at offsets 4 and 32. A zero byte 24 bytes into a slot (value+28
            // for ApmId, value+56 for DisplayName) gives null, and otherwise the slot's UTF-8 text
            // is decoded.
            return new AlternativePaymentMethod(((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 4)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 4)))), ((*(byte*)((nint)((NativeStd.NativeOptionalString*)((nint)value + 32)) + 24)) == (byte)0u) ? (String)(null) : (String)Module1.ReadUtf8String((NativeStd.NativeString*)(((NativeStd.NativeOptionalString*)((nint)value + 32)))));
        }
    }
}
