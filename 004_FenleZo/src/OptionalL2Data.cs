/*
 * Optional holder for an L2Data struct, kept boxed as a ValueType next to a separate presence
 * flag. Conversions from L2Data or L2Data? fill a temporary holder and return a copy of it.
 * Conversion back to L2Data? returns null when nothing is held. The internal op_Implicit replaces
 * the referenced holder with one read from a native L2Data record.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalL2Data : IOptionalL2Data {
    public static implicit operator OptionalL2Data(L2Data value) {
      OptionalL2Data tmp_pass = new OptionalL2Data();
      tmp_pass.set_value(value);
      return new OptionalL2Data(tmp_pass);
    }
    /// <summary>
    /// A null input leaves the temporary holder empty, so the result is a non-null object whose
    /// has_value() is false.
    /// </summary>
    public static implicit operator OptionalL2Data(System.Nullable<L2Data> value) {
      OptionalL2Data tmp_pass = new OptionalL2Data();
      if (value.HasValue) {
        L2Data tmp = value.GetValueOrDefault();
        tmp_pass.set_value(tmp);
      }
      return new OptionalL2Data(tmp_pass);
    }
    public static implicit operator System.Nullable<L2Data>(OptionalL2Data value) {
      if (value.has_value()) {
        return (L2Data)((L2Data)value.get_value());
      }
      else {
        System.Nullable<L2Data> ret = null; return ret;
      }
    }
    public OptionalL2Data(OptionalL2Data orig) {
      // Reads orig's value only after checking the presence flag, so copying an empty optional
      // yields an empty optional.
      this.has_value_ = orig.has_value();
      if (this.has_value_) {
        L2Data out_p = orig.get_value();
        this.value_ = out_p;
      }
      else {
        this.value_ = null;
      }
    }
    public OptionalL2Data() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Valid only after has_value() returns true, because an empty holder stores null and the
    /// unboxing cast would throw.
    /// </summary>
    public L2Data get_value() {
      return (L2Data)this.value_;
    }
    internal static unsafe void op_Implicit(ref OptionalL2Data a,NativeStd.NativeL2Data* value) {
      a = new OptionalL2Data(value);
    }
    private System.ValueType value_;
    private bool has_value_;
  }
}
