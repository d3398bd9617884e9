/*
 * Holds an immutable, COM-visible pair of a currency and an allowed pending amount. op_Implicit
 * fills both fields directly from a native structure instead of going through the constructor.
 */
namespace FenleZo {
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public struct AllowedPendingSAFAmount {
        private Decimal allowedPendingAmount_;
        private String currency_;
        public AllowedPendingSAFAmount(String currency, Decimal allowedPendingAmount) {
            allowedPendingAmount_ = allowedPendingAmount;
            currency_ = currency;
        }
        public Decimal AllowedPendingAmount {
            get { return allowedPendingAmount_; }
        }
        public String Currency {
            get { return currency_; }
        }
        internal static unsafe AllowedPendingSAFAmount
        op_Implicit(fenlezo.AllowedPendingSAFAmount* value) {
            AllowedPendingSAFAmount a;
            // The amount is rebuilt from an int at offset 32 (24+8) and a long at offset 40
            // (24+16), both after the currency string that starts the structure.
            a.allowedPendingAmount_ = new FenleZo.Decimal((*(int*)((nint)value + 24 + 8)), (*(long*)((nint)value + 24 + 16)));
            // The currency is decoded from the start of the structure without any presence check,
            // unlike the flagged optional strings in the other records.
            a.currency_ = Module1.ReadUtf8String((NativeStd.NativeString*)((fenlezo.AllowedPendingSAFAmount*)value));
            return a;
        }
    }
}
