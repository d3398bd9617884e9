/*
 * Keeps a PaymentOperation that may be absent, boxed as an Enum and paired with a presence flag.
 * The public implicit conversions from PaymentOperation and PaymentOperation? copy a temporary
 * holder into a new one, and converting back to PaymentOperation? gives null for an empty holder.
 * Two internal overloads exchange the value with a native buffer made of an int at offset 0 and a
 * presence bool at offset 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalPaymentOperation : IOptionalPaymentOperation {
    public static implicit operator OptionalPaymentOperation(PaymentOperation value) {
      OptionalPaymentOperation tmp_pass = new OptionalPaymentOperation();
      tmp_pass.set_value(value);
      return new OptionalPaymentOperation(tmp_pass);
    }
    /// <summary>
    /// A null input still produces a holder object, just one whose has_value() is false.
    /// </summary>
    public static implicit operator OptionalPaymentOperation(System.Nullable<PaymentOperation> value) {
      OptionalPaymentOperation tmp_pass = new OptionalPaymentOperation();
      if (value.HasValue) {
        tmp_pass.set_value(value.GetValueOrDefault());
      }
      return new OptionalPaymentOperation(tmp_pass);
    }
    public static implicit operator System.Nullable<PaymentOperation>(OptionalPaymentOperation value) {
      if (value.has_value()) {
        return (PaymentOperation)((PaymentOperation)(int)value.get_value());
      }
      else {
        System.Nullable<PaymentOperation> ret = null; return ret;
      }
    }
    public OptionalPaymentOperation(OptionalPaymentOperation orig) {
      // Copies the stored value directly, which stays null when orig is empty.
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }
    public OptionalPaymentOperation() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Unboxes value_; use only when has_value() is true, since an empty holder stores null and the
    /// cast throws NullReferenceException.
    /// </summary>
    public PaymentOperation get_value() {
      return (PaymentOperation)this.value_;
    }
    public void set_value(PaymentOperation value) {
      this.value_ = (PaymentOperation)value;
      this.has_value_ = true;
    }
    internal static unsafe void op_Implicit(ref OptionalPaymentOperation a,NativeStd.NativePaymentOperation* value) {
      // Assigns a new holder read from the native buffer to the caller's reference; the object a
      // referred to before is not changed.
      a = new OptionalPaymentOperation(value);
    }
    internal static unsafe NativeStd.NativePaymentOperation* op_Implicit(NativeStd.NativePaymentOperation* a,OptionalPaymentOperation value) {
      // Writes the value into a and returns a. An enum whose int is 2 fills bytes 0 to 3 with 2
      // and byte 4 with true, and an empty holder writes only false at byte 4.
      if (value.has_value()) {
        *((int*)(a)) = (int)((value.get_value()));
        *((bool*)((byte*)a + 4)) = true;
        return a;
      }
      else {
        *((bool*)((byte*)a + 4)) = false;
        return a;
      }
    }
    private System.Enum value_;
    private bool has_value_;
  }
}
