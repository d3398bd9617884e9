/*
 * Represents an OfferStatus that may be missing, stored as a boxed enum plus a flag. It bridges
 * that value to OfferStatus?, to COM through IOptionalOfferStatus, and to the native
 * NativeNullableOfferStatus layout of a 4-byte value and a 1-byte flag.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalOfferStatus : IOptionalOfferStatus
{
    private Enum value_;
    private bool has_value_;

    public OptionalOfferStatus()
    {
    }

    /// <summary>
    /// The copy takes the same boxed enum and flag. A later set_value on either object replaces
    /// only that object's own field, so the two stay independent.
    /// </summary>
    public OptionalOfferStatus(OptionalOfferStatus orig)
    {
      Enum value1 = orig.value_;
      this.value_ = value1;
      int num = orig.has_value_ ? 1 : 0;
      this.has_value_ = num != 0;
    }

    public static implicit operator OptionalOfferStatus(OfferStatus value)
    {
      OptionalOfferStatus optionalOfferStatus = new OptionalOfferStatus();
      optionalOfferStatus.set_value(value);
      return optionalOfferStatus;
    }

    public static implicit operator OptionalOfferStatus(OfferStatus? value)
    {
      OptionalOfferStatus optionalOfferStatus = new OptionalOfferStatus();
      if (value.HasValue)
        optionalOfferStatus.set_value((OfferStatus) value);
      return optionalOfferStatus;
    }

    public static implicit operator OfferStatus?(OptionalOfferStatus value)
    {
      return value.has_value() ? new OfferStatus?(value.get_value()) : new OfferStatus?();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public OfferStatus get_value()
    {
      return (OfferStatus) this.value_;
    }

    public void set_value(OfferStatus value)
    {
      // get_value unboxes this field, and it throws while value_ is still null.
      this.value_ = (Enum) value;
      this.has_value_ = true;
    }

    internal static unsafe void op_Implicit(ref OptionalOfferStatus a, NativeStd.NativeNullableOfferStatus* value) => a = new OptionalOfferStatus(value);

    internal static unsafe NativeStd.NativeNullableOfferStatus* op_Implicit(NativeStd.NativeNullableOfferStatus* a, OptionalOfferStatus value)
    {
      // Writes the status as its int at offset 0 and a 1 at offset 4, or only a 0 at offset 4 when
      // empty, then returns the same pointer.
      if (value.has_value())
      {
        *(int*) a = (int) value.get_value();
        *(sbyte*) ((nint) a + 4) = (sbyte) 1;
      }
      else
        *(sbyte*) ((nint) a + 4) = (sbyte) 0;
      return a;
    }
}
}
