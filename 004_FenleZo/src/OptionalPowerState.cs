/*
 * COM-visible optional PowerState with a boxed enum and a presence flag, which BatteryStatus
 * builds for its power-state field. Managed callers convert through PowerState and PowerState?,
 * while internal code reads a native optional by pointer and writes one back. The write-back puts
 * the enum as an int at offset 0 and a presence byte at offset 4, the same layout BatteryStatus
 * reads at offsets 8 and 12.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
public sealed partial class OptionalPowerState : IOptionalPowerState
{
    private Enum value_;

    private Boolean has_value_;

    public static implicit operator OptionalPowerState(PowerState value)
    {
        OptionalPowerState optional;
        optional = new OptionalPowerState();
        optional.set_value(value);
        return new OptionalPowerState(optional);
    }

    public static unsafe implicit operator OptionalPowerState(PowerState? value)
    {
        OptionalPowerState optional;
        optional = new OptionalPowerState();
        if (value.HasValue)
        {
            optional.set_value(value.Value);
        }

        return new OptionalPowerState(optional);
    }

    /// <summary>
    /// Throws on a null reference instead of producing null.
    /// </summary>
    public static implicit operator PowerState?(OptionalPowerState value)
    {
        if (value.has_value())
        {
            return (PowerState)value.get_value();
        }

        PowerState? empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// Copies the boxed value and has_value of the source, empty or not.
    /// </summary>
    unsafe public OptionalPowerState(OptionalPowerState orig)
    {
        // set_value replaces value_ rather than altering the box, so sharing the boxed reference
        // with orig leaves the copy unaffected by later changes to orig.
        value_ = orig.value_;
        has_value_ = orig.has_value();
    }

    public OptionalPowerState()
    {
        value_ = null;
        has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean has_value()
    {
        return has_value_;
    }

    public PowerState get_value()
    {
        return (PowerState)value_;
    }

    public void set_value(PowerState value)
    {
        value_ = (System.Enum)value;
        has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalPowerState result, NativeStd.NativePowerState* value)
    {
        result = new OptionalPowerState(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static NativeStd.NativePowerState* op_Implicit(NativeStd.NativePowerState* native, OptionalPowerState value)
    {
        // An empty optional writes 0 to byte 4 and leaves bytes 0 to 3 as they were.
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
