/*
 * Stores an optional OriginatorType for managed, COM and native callers. set_value boxes the enum
 * and sets has_value_. Implicit operators translate to and from OriginatorType and
 * OriginatorType?, and the internal op_Implicit overloads read from or write into a
 * NativeNullableOriginatorType, whose int value comes before a presence byte at offset 4.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalOriginatorType : IOptionalOriginatorType
{
    private Enum value_;
    private bool has_value_;

    public OptionalOriginatorType()
    {
    }

    /// <summary>
    /// Copies both fields of orig, so the new instance reports the same value and presence.
    /// </summary>
    public OptionalOriginatorType(OptionalOriginatorType orig)
    {
      Enum value1 = orig.value_;
      this.value_ = value1;
      int num = orig.has_value_ ? 1 : 0;
      this.has_value_ = num != 0;
    }

    public static implicit operator OptionalOriginatorType(OriginatorType value)
    {
      OptionalOriginatorType optionalOriginatorType = new OptionalOriginatorType();
      optionalOriginatorType.set_value(value);
      return optionalOriginatorType;
    }

    public static implicit operator OptionalOriginatorType(OriginatorType? value)
    {
      OptionalOriginatorType optionalOriginatorType = new OptionalOriginatorType();
      if (value.HasValue)
        optionalOriginatorType.set_value((OriginatorType) value);
      return optionalOriginatorType;
    }

    public static implicit operator OriginatorType?(OptionalOriginatorType value)
    {
      return value.has_value() ? new OriginatorType?(value.get_value()) : new OriginatorType?();
    }

    /// <summary>
    /// The U1 return attribute marshals this result to COM as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public OriginatorType get_value()
    {
      return (OriginatorType) this.value_;
    }

    public void set_value(OriginatorType value)
    {
      this.value_ = (Enum) value;
      this.has_value_ = true;
    }

    internal static unsafe void op_Implicit(ref OptionalOriginatorType a, NativeStd.NativeNullableOriginatorType* value) => a = new OptionalOriginatorType(value);

    internal static unsafe NativeStd.NativeNullableOriginatorType* op_Implicit(NativeStd.NativeNullableOriginatorType* a, OptionalOriginatorType value)
    {
      // Only a set value writes the int at offset 0, and an empty one writes just 0 to the flag
      // byte. Either way, the same pointer is returned.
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
