/*
 * SafTotals carries a currency string, a pending amount and a pending count, which are copied from
 * a native record by op_Implicit or set by the constructor. OptionalSafTotals boxes the struct
 * beside a presence flag. OptionalSafUploadState does the same for the SafUploadState enum, and
 * can also write itself into a native optional. The conversions into either holder go through
 * set_value and then the copy constructor, while the conversion back to Nullable reads has_value
 * and get_value.
 */
using System;
using System.Runtime.InteropServices;
using NativeStd;

namespace FenleZo {
    [ ComVisibleAttribute(true)]
    public struct SafTotals {
        public SafTotals(string currency, Decimal pendingAmount, int pendingCount) {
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
        /// <summary>
        /// Reads the native record by offset: the currency string at 0 and the count at 48. The
        /// amount is passed to the Decimal constructor as the int at 24 + 8 = 32 and the long at 24
        /// + 16 = 40.
        /// </summary>
        internal static unsafe SafTotals op_Implicit(fenlezo.SafTotals* value) {
            SafTotals result;
            Decimal pendingAmount;
            int pendingCount = *(int*)((nint)value + 48);
            pendingAmount = new Decimal(*(int*)((nint)value + 24 + 8), *(long*)((nint)value + 24 + 16));
            string currency = null;
            {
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

    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed partial class OptionalSafTotals: IOptionalSafTotals {
        public static implicit operator OptionalSafTotals (SafTotals value) {
            OptionalSafTotals result = new OptionalSafTotals ();
            result.set_value( value);
            // Returns a copy made from result, not result itself.
            return new OptionalSafTotals(result);
        }
        public static implicit operator OptionalSafTotals (SafTotals? value) {
            OptionalSafTotals result = new OptionalSafTotals ();
            if (value.HasValue) {
                var tmp = value.Value;
                result.set_value( tmp);
            }
            return new OptionalSafTotals(result);
        }
        /// <summary>
        /// An empty holder yields null; a filled one is unboxed back into SafTotals.
        /// </summary>
        public static implicit operator SafTotals? (OptionalSafTotals value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        /// <summary>
        /// An empty orig is copied as empty; its value is not read.
        /// </summary>
        public  OptionalSafTotals( OptionalSafTotals orig) {
            if (orig.has_value()) {
                var item = orig.get_value();
                // The cast boxes a new copy, so orig and the new holder do not share a box.
                value_ = (System.ValueType)item;
            }
            has_value_ = orig.has_value();
        }
        public  OptionalSafTotals() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public FenleZo.SafTotals get_value() {
            return (FenleZo.SafTotals)value_;
        }
        internal static unsafe void op_Implicit( ref OptionalSafTotals a, NativeStd.NativeOptionalSafTotals* value) {
            a = new OptionalSafTotals(value);
        }
        /// <summary>
        /// Holds the boxed SafTotals or null; unboxing it through get_value requires has_value_ to
        /// be true.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;
    }

    [ ComVisibleAttribute(true)]
    [ ClassInterface( ClassInterfaceType.None)]
    public sealed partial class OptionalSafUploadState: IOptionalSafUploadState {
        public static implicit operator OptionalSafUploadState (SafUploadState value) {
            OptionalSafUploadState result = new OptionalSafUploadState ();
            result.set_value( value);
            return new OptionalSafUploadState(result);
        }
        public static implicit operator OptionalSafUploadState (SafUploadState? value) {
            OptionalSafUploadState result = new OptionalSafUploadState ();
            if (value.HasValue) {
                result.set_value( value.Value);
            }
            return new OptionalSafUploadState(result);
        }
        public static implicit operator SafUploadState? (OptionalSafUploadState value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        /// <summary>
        /// Copies the value only when orig has one; has_value tells which.
        /// </summary>
        public  OptionalSafUploadState( OptionalSafUploadState orig) {
            if (orig.has_value()) {
                // get_value returns the enum, which is boxed afresh when it is assigned here.
                value_ = orig.get_value();
            }
            has_value_ = orig.has_value();
        }
        public  OptionalSafUploadState() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public SafUploadState get_value() {
            return (SafUploadState)value_;
        }
        public void set_value( SafUploadState value) {
            // Storing a value marks the holder as present; after set_value(x), has_value() is true
            // and get_value() returns x.
            value_ = value;
            has_value_ = true;
        }
        internal static unsafe void op_Implicit( ref OptionalSafUploadState a, NativeStd.NativeOptionalSafUploadState* value) {
            a = new OptionalSafUploadState(value);
        }
        internal static unsafe  NativeStd.NativeOptionalSafUploadState* op_Implicit( NativeStd.NativeOptionalSafUploadState* a, OptionalSafUploadState value) {
            // When a value is present, the enum is written as a 32-bit int at offset 0 and the
            // flag 1 at offset 4. When it is absent, only the flag byte 0 is written, so whatever
            // was at offset 0 stays. The same pointer is returned.
            if (value.has_value()) {
                *(int*)a =  (int)(value.get_value());
                *(sbyte*)((nint)a + 4) = 1;
            } else {
                *(sbyte*)((nint)a + 4) = 0;
            }
            return a;
        }
        /// <summary>
        /// Holds the boxed SafUploadState, or null for a holder that never received a value.
        /// </summary>
        private System.Enum value_;
        private bool has_value_;
    }
}
