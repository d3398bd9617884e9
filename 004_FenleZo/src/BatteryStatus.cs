/*
 * Immutable pair of an optional battery percentage and an optional power state, built either from
 * managed optionals or, internally, by reading a native fenlezo.BatteryStatus. The conversion
 * turns each native optional whose flag byte is zero into a null wrapper rather than an empty one.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
public struct BatteryStatus
{
    private OptionalInt32 batteryPercentage_;

    private OptionalPowerState powerState_;

    public BatteryStatus(OptionalInt32 batteryPercentage, OptionalPowerState powerState)
    {
        batteryPercentage_ = batteryPercentage;
        powerState_ = powerState;
    }

    public OptionalInt32 BatteryPercentage
    {
        get
        {
            return batteryPercentage_;
        }
    }

    public OptionalPowerState PowerState
    {
        get
        {
            return powerState_;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static BatteryStatus op_Implicit(fenlezo.BatteryStatus* value)
    {
        OptionalInt32 batteryPercentage;
        OptionalPowerState powerState;
        NativeStd.NativePowerState* powerStateField;
        powerStateField = (NativeStd.NativePowerState*)((nint)value + 8);
        // The power-state optional starts at offset 8, and its flag byte is 4 further on, at
        // offset 12; a zero flag yields null.
        if (*(byte*)((nint)powerStateField + 4) != 0)
        {
            powerState = new OptionalPowerState(powerStateField);
        }
        else
        {
            powerState = null;
        }

        // The percentage optional sits at the start of the struct, with its flag at offset 4.
        if (*(byte*)((nint)value + 4) != 0)
        {
            batteryPercentage = new OptionalInt32((NativeStd.NativeOptionalInt32*)value);
        }
        else
        {
            batteryPercentage = null;
        }

        BatteryStatus status;
        status.batteryPercentage_ = batteryPercentage;
        status.powerState_ = powerState;
        return status;
    }
}
