/*
 * PromotionInfo is an immutable COM-visible struct of two bool flags, two Decimal rates and two
 * strings, set by its constructor or decoded from a native record at fixed offsets.
 * OptionalPromotionInfo holds one boxed as a ValueType beside a presence flag. Its implicit
 * conversions copy through a temporary holder, so each yields a new object, and converting back to
 * PromotionInfo? gives null when empty.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true)]
  public struct PromotionInfo {
    /// <summary>
    /// Parameter order differs from field order: the two flags come first, then the two rates and
    /// the two strings.
    /// </summary>
    public PromotionInfo (bool variableApr, bool variableAprAfterPromo, Decimal apr, Decimal aprAfterPromo, string duration, string promotionDescription){
      apr_ = apr;
      aprAfterPromo_ = aprAfterPromo;
      duration_ = duration;
      promotionDescription_ = promotionDescription;
      variableApr_ = variableApr;
      variableAprAfterPromo_ = variableAprAfterPromo;
    }
    public Decimal Apr {
      get {
        return apr_;
      }
    }
    public Decimal AprAfterPromo {
      get {
        return aprAfterPromo_;
      }
    }
    public string Duration {
      get {
        return duration_;
      }
    }
    public string PromotionDescription {
      get {
        return promotionDescription_;
      }
    }
    public bool VariableApr {
      get {
        return variableApr_;
      }
    }
    public bool VariableAprAfterPromo {
      get {
        return variableAprAfterPromo_;
      }
    }
    /// <summary>
    /// Native layout read here: flags at bytes 0 and 1, Apr from an int at 16 and a long at 24,
    /// AprAfterPromo from 40 and 48, Duration at 56 and PromotionDescription at 80.
    /// </summary>
    internal static unsafe PromotionInfo op_Implicit(fenlezo.PromotionInfo* value) {
      PromotionInfo ret;
      Decimal apr;
      Decimal aprAfterPromo;
      string duration;
      string promotionDescription;
      {
        promotionDescription = Module1.ReadUtf8String((NativeStd.NativeString*)((byte*)value + 80)) ;
      }
      {
        duration = Module1.ReadUtf8String((NativeStd.NativeString*)((byte*)value + 56)) ;
      }
      // Both rates are always built; this record has no presence byte to check before reading
      // them.
      aprAfterPromo = new Decimal(*(int*)((byte*)value + 40), *(long*)((byte*)value + 48));
      apr = new Decimal(*(int*)((byte*)value + 16), *(long*)((byte*)value + 24));
      ret.apr_ = apr;
      ret.aprAfterPromo_ = aprAfterPromo;
      ret.duration_ = duration;
      ret.promotionDescription_ = promotionDescription;
      // Any nonzero byte counts as true, so a value of 2 at offset 0 still makes VariableApr true.
      ret.variableApr_ = *(byte*)value != 0;
      ret.variableAprAfterPromo_ = *((byte*)value + 1) != 0;
      return ret;
    }
    private Decimal apr_;
    private Decimal aprAfterPromo_;
    private string duration_;
    private string promotionDescription_;
    private bool variableApr_;
    private bool variableAprAfterPromo_;
  }
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalPromotionInfo : IOptionalPromotionInfo {
    public static implicit operator OptionalPromotionInfo(PromotionInfo value) {
      OptionalPromotionInfo tmp_pass = new OptionalPromotionInfo();
      tmp_pass.set_value(value);
      return new OptionalPromotionInfo(tmp_pass);
    }
    public static implicit operator OptionalPromotionInfo(System.Nullable<PromotionInfo> value) {
      OptionalPromotionInfo tmp_pass = new OptionalPromotionInfo();
      if (value.HasValue) {
        PromotionInfo tmp = value.GetValueOrDefault();
        tmp_pass.set_value(tmp);
      }
      return new OptionalPromotionInfo(tmp_pass);
    }
    /// <summary>
    /// An empty holder converts to null; otherwise the stored box is unboxed into the nullable
    /// result.
    /// </summary>
    public static implicit operator System.Nullable<PromotionInfo>(OptionalPromotionInfo value) {
      if (value.has_value()) {
        return (PromotionInfo)((PromotionInfo)value.get_value());
      }
      else {
        System.Nullable<PromotionInfo> ret = null; return ret;
      }
    }
    public OptionalPromotionInfo(OptionalPromotionInfo orig) {
      // The boxed value is copied as is, so an empty optional stays empty.
      this.value_ = orig.value_;
      this.has_value_ = orig.has_value();
    }
    public OptionalPromotionInfo() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    public PromotionInfo get_value() {
      // Precondition: has_value() is true, since unboxing the null an empty holder stores throws
      // NullReferenceException.
      return (PromotionInfo)this.value_;
    }
    internal static unsafe void op_Implicit(ref OptionalPromotionInfo a,NativeStd.NativePromotionInfo* value) {
      a = new OptionalPromotionInfo(value);
    }
    private System.ValueType value_;
    private bool has_value_;
  }
}
