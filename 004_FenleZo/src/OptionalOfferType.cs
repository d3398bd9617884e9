/*
 * Carries an OfferType that may be unset, as a boxed value_ and a has_value_ flag. Conversions
 * link it to OfferType and OfferType?. The internal op_Implicit pair reads or fills a native
 * NativeNullableOfferType, whose int sits at offset 0 and presence byte at offset 4.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalOfferType : IOptionalOfferType
{
    private Enum value_;
    private bool has_value_;

    public OptionalOfferType()
    {
    }

    public OptionalOfferType(OptionalOfferType orig)
    {
      Enum value1 = orig.value_;
      this.value_ = value1;
      int num = orig.has_value_ ? 1 : 0;
      this.has_value_ = num != 0;
    }

    public static implicit operator OptionalOfferType(OfferType value)
    {
      OptionalOfferType optionalOfferType = new OptionalOfferType();
      optionalOfferType.set_value(value);
      return optionalOfferType;
    }

    public static implicit operator OptionalOfferType(OfferType? value)
    {
      // Starts empty and calls set_value only when the nullable holds a value.
      OptionalOfferType optionalOfferType = new OptionalOfferType();
      if (value.HasValue)
        optionalOfferType.set_value((OfferType) value);
      return optionalOfferType;
    }

    public static implicit operator OfferType?(OptionalOfferType value)
    {
      // Maps an empty instance to null and a set instance to its OfferType.
      return value.has_value() ? new OfferType?(value.get_value()) : new OfferType?();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public OfferType get_value()
    {
      return (OfferType) this.value_;
    }

    public void set_value(OfferType value)
    {
      this.value_ = (Enum) value;
      this.has_value_ = true;
    }

    internal static unsafe void op_Implicit(ref OptionalOfferType a, NativeStd.NativeNullableOfferType* value) => a = new OptionalOfferType(value);

    internal static unsafe NativeStd.NativeNullableOfferType* op_Implicit(NativeStd.NativeNullableOfferType* a, OptionalOfferType value)
    {
      // For example, an OfferType with value 4 stores 4 and then flag 1, while an empty instance
      // clears only the flag byte.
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
