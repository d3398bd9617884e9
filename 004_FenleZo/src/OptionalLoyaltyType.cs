/*
 * Wraps a LoyaltyType that may be missing: value_ keeps it boxed as an Enum and has_value_ records
 * whether it was set. Each public implicit conversion builds a temporary holder and copies it
 * through the copy constructor. The conversion to LoyaltyType? returns null for an empty holder.
 * The internal overloads read from, or write to, a native buffer laid out as an int value followed
 * by a presence bool at byte offset 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalLoyaltyType : IOptionalLoyaltyType {
    public static implicit operator OptionalLoyaltyType(LoyaltyType value) {
      OptionalLoyaltyType tmp_pass = new OptionalLoyaltyType();
      tmp_pass.set_value(value);
      return new OptionalLoyaltyType(tmp_pass);
    }
    public static implicit operator OptionalLoyaltyType(System.Nullable<LoyaltyType> value) {
      OptionalLoyaltyType tmp_pass = new OptionalLoyaltyType();
      if (value.HasValue) {
        tmp_pass.set_value(value.GetValueOrDefault());
      }
      return new OptionalLoyaltyType(tmp_pass);
    }
    public static implicit operator System.Nullable<LoyaltyType>(OptionalLoyaltyType value) {
      if (value.has_value()) {
        return (LoyaltyType)((LoyaltyType)(int)value.get_value());
      }
      else {
        System.Nullable<LoyaltyType> ret = null; return ret;
      }
    }
    public OptionalLoyaltyType(OptionalLoyaltyType orig) {
      // An empty orig leaves the value null, because null cannot become an enum.
      this.value_ = orig.has_value() ? (System.Enum)orig.get_value() : null;
      this.has_value_ = orig.has_value();
    }
    public OptionalLoyaltyType() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Precondition: has_value() is true; otherwise value_ is null and the cast throws
    /// NullReferenceException.
    /// </summary>
    public LoyaltyType get_value() {
      return (LoyaltyType)this.value_;
    }
    public void set_value(LoyaltyType value) {
      this.value_ = (LoyaltyType)value;
      this.has_value_ = true;
    }
    internal static unsafe void op_Implicit(ref OptionalLoyaltyType a,NativeStd.LoyaltyTypeBuffer* value) {
      a = new OptionalLoyaltyType(value);
    }
    internal static unsafe NativeStd.LoyaltyTypeBuffer* op_Implicit(NativeStd.LoyaltyTypeBuffer* a,OptionalLoyaltyType value) {
      // Fills the caller's buffer in place and returns it. For a value with int 5, bytes 0 to 3
      // get 5 and byte 4 gets true. For an empty holder only byte 4 is set to false, so the int
      // slot keeps its earlier contents.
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
