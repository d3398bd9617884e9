/*
 * COM-visible optional HostStatus that stores the struct boxed in a ValueType field next to a
 * has_value_ flag. The implicit conversions from HostStatus and HostStatus? both fill a temporary
 * with set_value and return a copy, so an absent nullable produces an empty instance; the
 * conversion back returns null when the flag is false.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed partial class OptionalHostStatus : IOptionalHostStatus
{
    private ValueType value_;

    private Boolean has_value_;

    public static implicit operator OptionalHostStatus(HostStatus value)
    {
        OptionalHostStatus optional;
        optional = new OptionalHostStatus();
        optional.set_value(value);
        return new OptionalHostStatus(optional);
    }

    unsafe public static implicit operator OptionalHostStatus(System.Nullable<HostStatus> value)
    {
        OptionalHostStatus optional;
        HostStatus status;
        optional = new OptionalHostStatus();
        if (value.HasValue)
        {
            status = value.Value;
            optional.set_value(status);
        }

        return new OptionalHostStatus(optional);
    }

    /// <summary>
    /// A null OptionalHostStatus reference throws here instead of mapping to null.
    /// </summary>
    public static implicit operator System.Nullable<HostStatus>(OptionalHostStatus value)
    {
        if (value.has_value())
        {
            return (HostStatus)value.get_value();
        }

        System.Nullable<HostStatus> empty;
        empty = null;
        return empty;
    }

    /// <summary>
    /// Reads orig's flag before unboxing its value, so an empty source leaves value_ null.
    /// </summary>
    unsafe public OptionalHostStatus(OptionalHostStatus orig)
    {
        HostStatus status;
        has_value_ = orig.has_value();
        if (has_value_)
        {
            status = orig.get_value();
            value_ = (System.ValueType)status;
        }
    }

    unsafe public OptionalHostStatus()
    {
        value_ = null;
        has_value_ = false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public Boolean has_value()
    {
        return has_value_;
    }

    public HostStatus get_value()
    {
        // Unboxes value_; on an empty instance value_ is null, so the cast throws.
        return (HostStatus)value_;
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static void op_Implicit(ref OptionalHostStatus result, NativeStd.HostStatusNativeA* value)
    {
        // The native pointer goes to a constructor overload that takes HostStatusNativeA*, and the
        // new object replaces whatever result held.
        result = new OptionalHostStatus(value);
    }
}
