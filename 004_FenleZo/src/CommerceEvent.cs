/*
 * Sealed COM-visible commerce event exposing session-state and parameter-setup names as static
 * strings, while CommerceEventBase holds and releases the native pointer it is constructed with.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed class CommerceEvent : CommerceEventBase, ICommerceEvent
{
    public static String PARAMETER_SETUP;

    public static String SESSION_CLOSED;

    public static String SESSION_ENDED;

    public static String SESSION_ERROR;

    public static String SESSION_RESUMED;

    public static String SESSION_STARTED;

    internal CommerceEvent(CommerceEvent windows_value) : base((CommerceEventBase)windows_value)
    {
    }

    unsafe internal CommerceEvent(NativeStd.NativeCommerceEvent* psdk_value) : base(psdk_value)
    {
    }
}
