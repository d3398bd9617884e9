/*
 * Sealed COM-visible device-management event that defines static string keys, for values such as
 * track data, KSN, encryption state and firmware version, plus an EVENT_TYPE name. The native
 * pointer it is built from is held and released by DeviceManagementEventBase.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
public sealed class DeviceManagementEvent : DeviceManagementEventBase, IDeviceManagementEvent
{
    /// <summary>
    /// The keys are mutable statics with no initializer here, so they stay null unless some code
    /// assigns them.
    /// </summary>
    public static String BIN_TABLE_ID_KEY;

    public static String CONFIG_ID_KEY;

    public static String ENCRYPTED_MESSAGE_KEY;

    public static String ENCRYPTION_ALGORITHM_KEY;

    public static String ENCRYPTION_STATE_KEY;

    public static String EPARMS_KEY;

    public static String EVENT_TYPE;

    public static String INITIALIZATION_VECTOR_KEY;

    public static String INITIAL_KEY_ID_KEY;

    public static String KSN_KEY;

    public static String MDK_LABEL_KEY;

    public static String OPERATION_MODE_KEY;

    public static String TRACK1_KEY;

    public static String TRACK2_KEY;

    public static String VSP_FIRMWARE_VERSION_KEY;

    public static String VSP_MODE_KEY;

    public static String VSP_STATE_KEY;

    internal DeviceManagementEvent(DeviceManagementEvent windows_value) : base((DeviceManagementEventBase)windows_value)
    {
    }

    unsafe internal DeviceManagementEvent(NativeStd.NativeDeviceManagementEvent* psdk_value) : base(psdk_value)
    {
    }
}
