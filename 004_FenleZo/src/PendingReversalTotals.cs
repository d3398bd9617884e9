/*
 * Represents pending reversal totals, made of a currency string, an amount and a count, which are
 * either read from native memory or passed to the constructor. op_Implicit copies each field from
 * a fixed offset of the native record. OptionalPendingReversalTotals keeps the struct boxed beside
 * a presence flag, and converts to and from the struct and its Nullable form.
 */
using System;
using System.Runtime.InteropServices;
using NativeStd;

namespace FenleZo {
    [ ComVisibleAttribute(true)]
    public struct PendingReversalTotals {
        public PendingReversalTotals(string currency, Decimal pendingAmount, int pendingCount) {
            currency_ = currency;
            pendingAmount_ = pendingAmount;
            pendingCount_ = pendingCount;
        }
        public string Currency {
            get { return currency_; }
        }
        public Decimal PendingAmount {
            get { return pendingAmount_; }
        }
        public int PendingCount {
            get { return pendingCount_; }
        }
        internal static unsafe PendingReversalTotals op_Implicit(fenlezo.PendingReversalTotals* value) {
            PendingReversalTotals result;
            Decimal pendingAmount;
            // The count is a plain 32-bit read at offset 48.
            int pendingCount = *(int*)((nint)value + 48);
            // The amount is built by the Decimal constructor from the int at 24 + 8 = 32 and the
            // long at 24 + 16 = 40, both relative to the start of the record.
            pendingAmount = new Decimal(*(int*)((nint)value + 24 + 8), *(long*)((nint)value + 24 + 16));
            string currency = null;
            {
                // The currency string starts at offset 0 and is decoded as UTF-8.
                var value1 = (NativeString*) (((nint)value));
                currency = FenleZo.Module1.ReadUtf8String(value1);
            }
            result.currency_ = currency;
            result.pendingAmount_ = pendingAmount;
            result.pendingCount_ = pendingCount;
            return result;
        }
        private string currency_;
        private Decimal pendingAmount_;
        private int pendingCount_;
    }

    [ ClassInterface( ClassInterfaceType.None)]
    [ ComVisibleAttribute(true)]
    public sealed partial class OptionalPendingReversalTotals: IOptionalPendingReversalTotals {
        public static implicit operator OptionalPendingReversalTotals (PendingReversalTotals value) {
            OptionalPendingReversalTotals result = new OptionalPendingReversalTotals ();
            result.set_value( value);
            return new OptionalPendingReversalTotals(result);
        }
        public static implicit operator OptionalPendingReversalTotals (PendingReversalTotals? value) {
            OptionalPendingReversalTotals result = new OptionalPendingReversalTotals ();
            if (value.HasValue) {
                var tmp = value.Value;
                result.set_value( tmp);
            }
            // Unlike the non-nullable operator, this one returns the holder it filled rather than
            // a copy of it.
            return result;
        }
        public static implicit operator PendingReversalTotals? (OptionalPendingReversalTotals value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        public  OptionalPendingReversalTotals( OptionalPendingReversalTotals orig) {
            var item = orig.get_value();
            // Boxing here gives the new holder its own copy of the struct.
            value_ = (System.ValueType)item;
            has_value_ = orig.has_value();
        }
        public  OptionalPendingReversalTotals() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public FenleZo.PendingReversalTotals get_value() {
            return (FenleZo.PendingReversalTotals)value_;
        }
        internal static unsafe void op_Implicit( ref OptionalPendingReversalTotals a, NativeStd.NativeOptionalPendingReversal* value) {
            a = new OptionalPendingReversalTotals(value);
        }
        /// <summary>
        /// Holds the boxed PendingReversalTotals, null until a value is stored; get_value unboxes
        /// it.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;
    }
}
