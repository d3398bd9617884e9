/*
 * Wraps an optional KeyedEntryPromptOption: value_ stores the enum boxed, and has_value_ records
 * whether set_value has ever run. Implicit operators turn plain and nullable enums into instances
 * and back. The internal op_Implicit overloads move the value to and from a native
 * NativeKeyedEntryPromptOption, laid out as an int followed by a flag byte at offset 4.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo {

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalKeyedEntryPromptOption : IOptionalKeyedEntryPromptOption
{
    private Enum value_;
    private bool has_value_;

    public OptionalKeyedEntryPromptOption()
    {
    }

    public OptionalKeyedEntryPromptOption(OptionalKeyedEntryPromptOption orig)
    {
      Enum value1 = orig.value_;
      this.value_ = value1;
      int num = orig.has_value_ ? 1 : 0;
      this.has_value_ = num != 0;
    }

    public static implicit operator OptionalKeyedEntryPromptOption(KeyedEntryPromptOption value)
    {
      OptionalKeyedEntryPromptOption keyedEntryPromptOption = new OptionalKeyedEntryPromptOption();
      keyedEntryPromptOption.set_value(value);
      return keyedEntryPromptOption;
    }

    /// <summary>
    /// A null KeyedEntryPromptOption? produces an empty instance rather than a null reference.
    /// </summary>
    public static implicit operator OptionalKeyedEntryPromptOption(KeyedEntryPromptOption? value)
    {
      OptionalKeyedEntryPromptOption keyedEntryPromptOption = new OptionalKeyedEntryPromptOption();
      if (value.HasValue)
        keyedEntryPromptOption.set_value((KeyedEntryPromptOption) value);
      return keyedEntryPromptOption;
    }

    public static implicit operator KeyedEntryPromptOption?(OptionalKeyedEntryPromptOption value)
    {
      // Empty instances become null, so get_value is never reached for them.
      return value.has_value() ? new KeyedEntryPromptOption?(value.get_value()) : new KeyedEntryPromptOption?();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool has_value()
    {
      return this.has_value_;
    }

    public KeyedEntryPromptOption get_value()
    {
      return (KeyedEntryPromptOption) this.value_;
    }

    public void set_value(KeyedEntryPromptOption value)
    {
      this.value_ = (Enum) value;
      this.has_value_ = true;
    }

    /// <summary>
    /// Replaces the caller's variable with a new instance built from the native pointer.
    /// </summary>
    internal static unsafe void op_Implicit(ref OptionalKeyedEntryPromptOption a, NativeStd.NativeKeyedEntryPromptOption* value) => a = new OptionalKeyedEntryPromptOption(value);

    internal static unsafe NativeStd.NativeKeyedEntryPromptOption* op_Implicit(NativeStd.NativeKeyedEntryPromptOption* a, OptionalKeyedEntryPromptOption value)
    {
      // A 1 in the flag byte marks the int as valid, and a 0 marks it as empty.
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
