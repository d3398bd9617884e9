/*
 * COM-visible optional ItemType that holds the enum boxed as System.Enum with a separate
 * has_value_ flag. Managed code converts in from ItemType or ItemType? and out to ItemType?, while
 * internal code converts from a native ItemType pointer and writes back into one. The write-back
 * stores the enum as an int at offset 0 and a presence byte at offset 4, then returns the pointer
 * it was given.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalItemType : IOptionalItemType
{
    private Enum value_;

    private Boolean has_value_;

    public static implicit operator OptionalItemType(ItemType value)
    {
        OptionalItemType optional;
        optional = new OptionalItemType();
        optional.set_value(value);
        return new OptionalItemType(optional);
    }

    /// <summary>
    /// A null nullable skips set_value, so the returned copy is empty rather than holding a default
    /// ItemType.
    /// </summary>
    public static unsafe implicit operator OptionalItemType(ItemType? value)
    {
        OptionalItemType optional;
        optional = new OptionalItemType();
        if (value.HasValue)
        {
            optional.set_value(value.Value);
        }

        return new OptionalItemType(optional);
    }

    public static implicit operator ItemType?(OptionalItemType value)
    {
        if (value.has_value())
        {
            return (ItemType)value.get_value();
        }

        ItemType? empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// The copy constructor reads get_value only when orig has a value, so copying an empty optional
    /// leaves value_ null.
    /// </summary>
    unsafe public OptionalItemType(OptionalItemType orig)
    {
        value_ = orig.has_value() ? (System.Enum)orig.get_value() : null;
        has_value_ = orig.has_value();
    }

    public OptionalItemType()
    {
        value_ = null;
        has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean has_value()
    {
        return has_value_;
    }

    /// <summary>
    /// Unboxing a null value_ throws, so read has_value first.
    /// </summary>
    public ItemType get_value()
    {
        return (ItemType)value_;
    }

    public void set_value(ItemType value)
    {
        value_ = (System.Enum)value;
        has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalItemType result, NativeStd.NativeItemType* value)
    {
        result = new OptionalItemType(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static NativeStd.NativeItemType* op_Implicit(NativeStd.NativeItemType* native, OptionalItemType value)
    {
        // When the optional is empty, only the flag byte is written, as 0; the int slot keeps
        // whatever it held before.
        if (value.has_value())
        {
            *(int*)native = (int)value.get_value();
            *(sbyte*)((nint)native + 4) = 1;
            return native;
        }

        *(sbyte*)((nint)native + 4) = 0;
        return native;
    }
}
