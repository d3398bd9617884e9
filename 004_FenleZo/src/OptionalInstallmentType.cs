/*
 * Holds an InstallmentType that may be absent, boxed as an Enum beside a presence flag. The public
 * implicit conversions fill a temporary holder and copy it, so each returns a new object.
 * Converting back to InstallmentType? gives null when the flag is clear. The internal conversions
 * move the value to and from a native buffer with an int at offset 0 and a presence bool at offset
 * 4.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Generic;

namespace FenleZo
{
  [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
  public sealed partial class OptionalInstallmentType : IOptionalInstallmentType {
    public static implicit operator OptionalInstallmentType(InstallmentType value) {
      OptionalInstallmentType tmp_pass = new OptionalInstallmentType();
      tmp_pass.set_value(value);
      return new OptionalInstallmentType(tmp_pass);
    }
    public static implicit operator OptionalInstallmentType(System.Nullable<InstallmentType> value) {
      OptionalInstallmentType tmp_pass = new OptionalInstallmentType();
      if (value.HasValue) {
        tmp_pass.set_value(value.GetValueOrDefault());
      }
      return new OptionalInstallmentType(tmp_pass);
    }
    public static implicit operator System.Nullable<InstallmentType>(OptionalInstallmentType value) {
      if (value.has_value()) {
        return (InstallmentType)((InstallmentType)(int)value.get_value());
      }
      else {
        System.Nullable<InstallmentType> ret = null; return ret;
      }
    }
    public OptionalInstallmentType(OptionalInstallmentType orig) {
      this.value_ = orig.has_value() ? (System.Enum)(InstallmentType)orig.get_value() : null;
      this.has_value_ = orig.has_value();
    }
    public OptionalInstallmentType() {
      this.value_ = null;
      this.has_value_ = false;
    }
    public bool has_value() {
      return this.has_value_;
    }
    /// <summary>
    /// Call only after has_value() returns true: an empty holder has null in value_, and unboxing
    /// null throws NullReferenceException.
    /// </summary>
    public InstallmentType get_value() {
      return (InstallmentType)this.value_;
    }
    public void set_value(InstallmentType value) {
      this.value_ = (InstallmentType)value;
      this.has_value_ = true;
    }
    internal static unsafe void op_Implicit(ref OptionalInstallmentType a,NativeStd.InstallmentTypeBuffer* value) {
      a = new OptionalInstallmentType(value);
    }
    internal static unsafe NativeStd.InstallmentTypeBuffer* op_Implicit(NativeStd.InstallmentTypeBuffer* a,OptionalInstallmentType value) {
      // Writes into a and returns the same pointer. An enum whose int is 3 puts 3 in bytes 0 to 3
      // and true in byte 4, while an empty holder only clears byte 4 and leaves the int slot
      // unchanged.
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
