/*
 * COM-visible optional holder for BatteryStatus that stores the struct boxed in value_ beside a
 * has_value_ flag. Implicit conversions move between it, BatteryStatus and BatteryStatus?; each
 * builds a temporary through set_value and returns a copy made by the copy constructor. Converting
 * back to BatteryStatus? yields null when the flag is false.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalBatteryStatus : IOptionalBatteryStatus
{
    /// <summary>
    /// Holds a boxed BatteryStatus when has_value_ is true; both shown constructors leave it null
    /// when the instance is empty.
    /// </summary>
    private ValueType value_;

    private Boolean has_value_;

    public static implicit operator OptionalBatteryStatus(BatteryStatus value)
    {
        OptionalBatteryStatus optional;
        optional = new OptionalBatteryStatus();
        optional.set_value(value);
        return new OptionalBatteryStatus(optional);
    }

    unsafe public static implicit operator OptionalBatteryStatus(BatteryStatus? value)
    {
        OptionalBatteryStatus optional;
        BatteryStatus status;
        optional = new OptionalBatteryStatus();
        if (value.HasValue)
        {
            status = value.Value;
            optional.set_value(status);
        }

        return new OptionalBatteryStatus(optional);
    }

    /// <summary>
    /// Dereferences value directly, so a null OptionalBatteryStatus reference throws instead of
    /// converting to an empty nullable.
    /// </summary>
    public static implicit operator BatteryStatus?(OptionalBatteryStatus value)
    {
        if (value.has_value())
        {
            return (BatteryStatus)value.get_value();
        }

        BatteryStatus? empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// Unboxes orig's value only when it holds one, so an empty source stays empty.
    /// </summary>
    unsafe public OptionalBatteryStatus(OptionalBatteryStatus orig)
    {
        BatteryStatus status;
        has_value_ = orig.has_value();
        if (has_value_)
        {
            status = orig.get_value();
            value_ = (System.ValueType)status;
        }
    }

    unsafe public OptionalBatteryStatus()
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
    /// Unboxing null throws, so callers check has_value first, as the conversion operator does.
    /// </summary>
    public BatteryStatus get_value()
    {
        return (BatteryStatus)value_;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalBatteryStatus result, NativeStd.NativeOptionalBatteryStatus* value)
    {
        result = new OptionalBatteryStatus(value);
    }
}
