/*
 * PaymentOperationHistory is an immutable COM-visible record of an amount, an optional
 * authorization flag, a timestamp string and a PaymentOperation, built by its constructor or read
 * field by field from a native record. OptionalPaymentOperationHistory wraps that struct boxed as
 * a ValueType with a presence flag. It converts to and from the struct and its nullable form
 * through a temporary holder and the copy constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true)]
  public struct PaymentOperationHistory {
    /// <summary>
    /// Parameter order differs from the struct's field order: amount, authorized and timestamp come
    /// before the operation.
    /// </summary>
    public PaymentOperationHistory (Decimal amount, Optionalbool authorized, string timestamp, PaymentOperation payment_operation){
      amount_ = amount;
      authorized_ = authorized;
      payment_operation_ = payment_operation;
      timestamp_ = timestamp;
    }
    public Decimal Amount {
      get {
        return amount_;
      }
    }
    public Optionalbool Authorized {
      get {
        return authorized_;
      }
    }
    public PaymentOperation Payment_operation {
      get {
        return payment_operation_;
      }
    }
    public string Timestamp {
      get {
        return timestamp_;
      }
    }
    /// <summary>
    /// Reads the native record at fixed byte offsets: the operation int at 60, the UTF-8 timestamp
    /// at 36, the optional bool at 32, and the amount's presence byte at 24 with its parts at 8 and
    /// 16.
    /// </summary>
    internal static unsafe PaymentOperationHistory op_Implicit(fenlezo.PaymentOperationHistory* value) {
      PaymentOperationHistory ret;
      Decimal amount;
      Optionalbool authorized;
      string timestamp;
      int payment_operation_v__ = *(int*)((byte*)value + 60);
      {
        timestamp = Module1.ReadUtf8String((NativeStd.NativeString*)((byte*)value + 36)) ;
      }
      NativeStd.NativeOptionalBool* authorized_pass = (NativeStd.NativeOptionalBool*)((byte*)value + 32);
      // The second byte of the native optional bool is its presence flag; when that byte is zero,
      // Authorized becomes null instead of an empty Optionalbool.
      if (*((byte*)authorized_pass + 1) != 0) {
        authorized = new Optionalbool(authorized_pass);
      }
      else {
        authorized = null;
      }
      // The amount is built only when byte 24 is nonzero, from the int at offset 8 and the long at
      // offset 16; otherwise amount is set to null.
      if (*((byte*)value + 24) != 0) {
        amount = new Decimal(*(int*)((byte*)value + 8), *(long*)((byte*)value + 16));
      }
      else {
        amount = null;
      }
      ret.amount_ = amount;
      ret.authorized_ = authorized;
      // Casting an int to an enum does not check its range, so a number with no named member is
      // kept unchanged.
      ret.payment_operation_ = (PaymentOperation)payment_operation_v__;
      ret.timestamp_ = timestamp;
      return ret;
    }
    private Decimal amount_;
    private Optionalbool authorized_;
    private PaymentOperation payment_operation_;
    private string timestamp_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalPaymentOperationHistory : IOptionalPaymentOperationHistory {
    public static implicit operator OptionalPaymentOperationHistory(PaymentOperationHistory value) {
      OptionalPaymentOperationHistory tmp_pass = new OptionalPaymentOperationHistory();
      tmp_pass.set_value(value);
      return new OptionalPaymentOperationHistory(tmp_pass);
    }
    public static implicit operator OptionalPaymentOperationHistory(System.Nullable<PaymentOperationHistory> value) {
      OptionalPaymentOperationHistory tmp_pass = new OptionalPaymentOperationHistory();
      if (value.HasValue) {
        PaymentOperationHistory tmp = value.GetValueOrDefault();
        tmp_pass.set_value(tmp);
      }
      return new OptionalPaymentOperationHistory(tmp_pass);
    }
    /// <summary>
    /// Returns null for an empty holder; otherwise the boxed struct is unboxed and returned.
    /// </summary>
    public static implicit operator System.Nullable<PaymentOperationHistory>(OptionalPaymentOperationHistory value) {
      if (value.has_value()) {
        return (PaymentOperationHistory)((PaymentOperationHistory)value.get_value());
      }
      else {
        System.Nullable<PaymentOperationHistory> ret = null; return ret;
      }
    }
    public OptionalPaymentOperationHistory(OptionalPaymentOperationHistory orig) {
      // An empty optional is copied without reading its value, since get_value unboxes null.
      if (orig.has_value()) {
        PaymentOperationHistory out_p = orig.get_value();
        this.value_ = out_p;
      }
      else {
        this.value_ = null;
      }
      this.has_value_ = orig.has_value();
    }
    public OptionalPaymentOperationHistory() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Valid only when has_value() is true; an empty holder keeps null in value_, and unboxing it
    /// throws NullReferenceException.
    /// </summary>
    public PaymentOperationHistory get_value() {
      return (PaymentOperationHistory)this.value_;
    }
    internal static unsafe void op_Implicit(ref OptionalPaymentOperationHistory a,NativeStd.NativePaymentOperationHistory* value) {
      a = new OptionalPaymentOperationHistory(value);
    }
    private System.ValueType value_;
    private bool has_value_;
  }
}
