/*
 * Immutable pair of an acquirer id and an optional reachability flag, filled from managed values
 * or, by the internal conversion, from a native fenlezo.HostStatus. Native fields whose presence
 * byte is zero become null in the managed struct.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
public struct HostStatus
{
    private String acquirerId_;

    private Optionalbool isReachable_;

    public HostStatus(String acquirerId, Optionalbool isReachable)
    {
        acquirerId_ = acquirerId;
        isReachable_ = isReachable;
    }

    public String AcquirerId
    {
        get
        {
            return acquirerId_;
        }
    }

    public Optionalbool IsReachable
    {
        get
        {
            return isReachable_;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    unsafe internal static HostStatus op_Implicit(fenlezo.HostStatus* value)
    {
        String acquirerId;
        Optionalbool isReachable;
        NativeStd.NativeOptionalBool* reachableField;
        // The optional bool begins at offset 28, and its presence byte is the next byte, offset
        // 29; zero gives null.
        reachableField = (NativeStd.NativeOptionalBool*)((nint)value + 28);
        if (*(byte*)((nint)reachableField + 1) != 0)
        {
            isReachable = new Optionalbool(reachableField);
        }
        else
        {
            isReachable = null;
        }

        // The string occupies the bytes before offset 24, where its presence byte sits; a nonzero
        // byte sends value to ReadUtf8String.
        if (*(byte*)((nint)value + 24) == 0)
        {
            acquirerId = null;
        }
        else
        {
            acquirerId = Module1.ReadUtf8String((NativeStd.NativeString*)value);
        }

        HostStatus status;
        status.acquirerId_ = acquirerId;
        status.isReachable_ = isReachable;
        return status;
    }
}
