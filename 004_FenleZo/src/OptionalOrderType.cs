/*
 * Represents an OrderType that may be unset, storing it boxed as an Enum with a presence flag.
 * Implicit conversions from OrderType and OrderType? go through a temporary holder and the copy
 * constructor, so each returns a fresh object, and the reverse conversion yields null when the
 * holder is empty. Internal overloads copy the value into or out of a native buffer with the int
 * at offset 0 and the presence bool at offset 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalOrderType : IOptionalOrderType {
    public static implicit operator OptionalOrderType(OrderType value) {
      OptionalOrderType tmp_pass = new OptionalOrderType();
      tmp_pass.set_value(value);
      return new OptionalOrderType(tmp_pass);
    }
    public static implicit operator OptionalOrderType(System.Nullable<OrderType> value) {
      OptionalOrderType tmp_pass = new OptionalOrderType();
      if (value.HasValue) {
        tmp_pass.set_value(value.GetValueOrDefault());
      }
      return new OptionalOrderType(tmp_pass);
    }
    public static implicit operator System.Nullable<OrderType>(OptionalOrderType value) {
      if (value.has_value()) {
        return (OrderType)((OrderType)(int)value.get_value());
      }
      else {
        System.Nullable<OrderType> ret = null; return ret;
      }
    }
    public OptionalOrderType(OptionalOrderType orig) {
      // Copies the stored value directly, which stays null when orig is empty.
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }
    public OptionalOrderType() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Must follow a true has_value(); an empty holder keeps null in value_, and unboxing it
    /// throws.
    /// </summary>
    public OrderType get_value() {
      return (OrderType)this.value_;
    }
    public void set_value(OrderType value) {
      this.value_ = (OrderType)value;
      this.has_value_ = true;
    }
    internal static unsafe void op_Implicit(ref OptionalOrderType a,NativeStd.NativeOrderType* value) {
      a = new OptionalOrderType(value);
    }
    internal static unsafe NativeStd.NativeOrderType* op_Implicit(NativeStd.NativeOrderType* a,OptionalOrderType value) {
      // Returns the same pointer it was given. When set, the enum's int goes to bytes 0 to 3 and
      // byte 4 becomes true. When empty, only byte 4 is cleared.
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
