/*
 * COM-visible optional DeviceManagementAction that keeps the enum boxed as System.Enum next to a
 * has_value_ flag, with implicit conversions to and from DeviceManagementAction and its nullable
 * form. The internal pointer conversion writes the managed state into a native optional, as the
 * int value followed by a presence byte at offset 4, and returns the same pointer it received.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalDeviceManagementAction : IOptionalDeviceManagementAction
{
    private Enum value_;

    private Boolean has_value_;

    /// <summary>
    /// Builds an empty instance, fills it through set_value, then returns a copy of it, so the
    /// caller never receives the temporary itself.
    /// </summary>
    public static implicit operator OptionalDeviceManagementAction(DeviceManagementAction value)
    {
        OptionalDeviceManagementAction optional;
        optional = new OptionalDeviceManagementAction();
        optional.set_value(value);
        return new OptionalDeviceManagementAction(optional);
    }

    public static unsafe implicit operator OptionalDeviceManagementAction(DeviceManagementAction? value)
    {
        OptionalDeviceManagementAction optional;
        optional = new OptionalDeviceManagementAction();
        if (value.HasValue)
        {
            optional.set_value(value.Value);
        }

        return new OptionalDeviceManagementAction(optional);
    }

    public static implicit operator DeviceManagementAction?(OptionalDeviceManagementAction value)
    {
        if (value.has_value())
        {
            return (DeviceManagementAction)value.get_value();
        }

        DeviceManagementAction? empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// Copies orig's boxed value and its flag as they are, so an empty optional stays empty.
    /// </summary>
    unsafe public OptionalDeviceManagementAction(OptionalDeviceManagementAction orig)
    {
        value_ = orig.value_;
        has_value_ = orig.has_value();
    }

    public OptionalDeviceManagementAction()
    {
        value_ = null;
        has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean has_value()
    {
        return has_value_;
    }

    public DeviceManagementAction get_value()
    {
        return (DeviceManagementAction)value_;
    }

    /// <summary>
    /// Boxes the enum and marks the instance present; calling it again replaces the value.
    /// </summary>
    public void set_value(DeviceManagementAction value)
    {
        value_ = (System.Enum)value;
        has_value_ = true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalDeviceManagementAction result, NativeStd.NativeDeviceManagementAction* value)
    {
        result = new OptionalDeviceManagementAction(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static NativeStd.NativeDeviceManagementAction* op_Implicit(NativeStd.NativeDeviceManagementAction* native, OptionalDeviceManagementAction value)
    {
        // Example: a present value whose enum is 3 writes int 3 at offset 0 and 1 at offset 4; an
        // empty optional writes only the 0 flag and leaves the first four bytes unchanged.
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
