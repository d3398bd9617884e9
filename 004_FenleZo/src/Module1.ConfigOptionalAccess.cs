/*
 * Gives raw-pointer access to native optional-style blocks in which a payload starts at offset 0
 * and a one-byte engaged flag sits at a fixed offset per type: 4 for small values, and larger
 * offsets such as 80, 344 or 508 for bigger records. Has methods read that flag, View methods
 * reinterpret the same address as the payload type, and Reset methods write zero to the flag and
 * return the pointer unchanged. Most Release methods either pass a nonzero 32-bit handle found at
 * bytes 4 to 7 to ReleaseGcHandle, or call a type's Destroy routine when a flag byte is nonzero; a
 * few call their Destroy routine without any check. Move methods transfer a three-word pointer
 * triple from one array header to another and zero the source as they go.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Runtime.CompilerServices;
using NativeStd;
using double_t = System.Double;
using int8_t = System.SByte;
using uint16_t = System.UInt16;
using uint32_t = System.UInt32;
using uint64_t = System.UInt64;
using uint8_t = System.Byte;
using wchar_t = System.UInt16;

internal unsafe partial class Module1
{
    /// <summary>
    /// The payload begins at offset 0 of the optional, so the view is the same address seen as the
    /// payload type; nothing is copied and the flag at byte 4 is not checked, so reading through
    /// the result of an empty optional sees whatever bytes were left there.
    /// </summary>
    internal static fenlezo.EbtType* ViewAsEbtType(EbtTypeOptional* optional)
    {
        return (fenlezo.EbtType*)optional;
    }

    /// <summary>
    /// Writes zero to the flag byte at offset 4 and leaves the payload bytes as they were; the
    /// nullopt_t argument is never read and only selects this overload. Returning the same pointer
    /// lets the reset be used inline as an argument to another call.
    /// </summary>
    internal static EbtTypeOptional* ResetEbtTypeOptional(EbtTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    /// <summary>
    /// Storage blocks use the same flag position as the optional, byte 4, so after this call a flag
    /// read at byte 4 of the same memory gives false; the payload is not destroyed or zeroed here.
    /// </summary>
    internal static EbtTypeStorage* ResetEbtTypeStorage(EbtTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// MarshalAs U1 makes the result cross interop as a single byte rather than a four-byte BOOL.
    /// Any nonzero flag counts as engaged, so a flag of 1 or of 255 both give true; the pointer
    /// must cover at least five readable bytes because byte 4 is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLocalizedStringValue(LocalizedStringOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// No check of the flag at byte 4 is made here, so callers pair this with
    /// HasLocalizedStringValue before reading the payload at the returned address.
    /// </summary>
    internal static fenlezo.LocalizedStringEnum* ViewAsLocalizedString(LocalizedStringOptional* optional)
    {
        return (fenlezo.LocalizedStringEnum*)optional;
    }

    /// <summary>
    /// Clears only the flag at byte 4; the localized string payload in bytes before it stays in
    /// memory but is no longer reported as present by HasLocalizedStringValue.
    /// </summary>
    internal static LocalizedStringOptional* ResetLocalizedStringOptional(LocalizedStringOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static LocalizedStringStorage* ResetLocalizedStringStorage(LocalizedStringStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// The holder's second 32-bit word, bytes 4 to 7, carries the handle and zero means no handle.
    /// For example a word of 0 does nothing, while a word of 9 leads to ReleaseGcHandle(9).
    /// </summary>
    internal static void ReleaseNativeHandleHolder(NativeDeviceScanListener* holder)
    {
        uint handle = ((uint*)holder)[1];
        // Zero is the empty marker, so ReleaseGcHandle is never reached with a zero handle from
        // this method.
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same flag layout as the other four-byte-offset optionals: byte 4, with any nonzero value
    /// meaning a transaction result is present at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasTransactionResultValue(NativeOptionalTransactionResult* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast only; the returned pointer aliases the optional, so writes through it change the
    /// optional's own payload bytes.
    /// </summary>
    internal static fenlezo.TransactionResult* ViewAsTransactionResult(NativeOptionalTransactionResult* optional)
    {
        return (fenlezo.TransactionResult*)optional;
    }

    /// <summary>
    /// Marks the transaction result optional empty by zeroing byte 4; the argument of type
    /// nullopt_t is unused.
    /// </summary>
    internal static NativeOptionalTransactionResult* ResetTransactionResultOptional(NativeOptionalTransactionResult* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    /// <summary>
    /// Clears the same byte 4 flag on the storage form, leaving the transaction result bytes in
    /// place.
    /// </summary>
    internal static TransactionResultStorage* ResetTransactionResultStorage(TransactionResultStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Reads index 1 of a uint view, which is bytes 4 to 7 whatever fields FlagBox01 declares, and
    /// hands a nonzero value to ReleaseGcHandle.
    /// </summary>
    internal static void ReleaseResultHandleHolder(FlagBox01* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Returns true when byte 4 is nonzero, meaning a transaction manager state is present at
    /// offset 0 of the same block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasTransactionManagerStateValue(NativeOptionalTransactionManagerState* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// The transaction manager state is read in place at offset 0; the result is only meaningful
    /// when HasTransactionManagerStateValue returns true for the same pointer.
    /// </summary>
    internal static fenlezo.TransactionManagerState* ViewAsTransactionManagerState(NativeOptionalTransactionManagerState* optional)
    {
        return (fenlezo.TransactionManagerState*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 so HasTransactionManagerStateValue reports empty afterwards; the state payload
    /// itself is not released.
    /// </summary>
    internal static NativeOptionalTransactionManagerState* ResetTransactionManagerStateOptional(NativeOptionalTransactionManagerState* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    /// <summary>
    /// Storage counterpart of the reset above, clearing the same byte 4 flag.
    /// </summary>
    internal static TransactionManagerStateStorage* ResetTransactionManagerStateStorage(TransactionManagerStateStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Here the flag sits at byte 12 rather than 4. When it is nonzero the holder's address is
    /// passed on as a DeferredStateBuffer, so that buffer's data begins at offset 0 of the holder;
    /// with byte 12 equal to zero nothing is called.
    /// </summary>
    internal static void ReleaseResultState(ResultStateHolder* holder)
    {
        // Guard on the flag keeps DestroyDeferredStateBuffer from running on a holder that holds
        // no buffer.
        if (((byte*)holder)[12] != 0)
        {
            DestroyDeferredStateBuffer((DeferredStateBuffer*)holder);
        }
    }

    /// <summary>
    /// Same handle layout as the other holders: a nonzero word at bytes 4 to 7 goes to
    /// ReleaseGcHandle, zero is skipped.
    /// </summary>
    internal static void ReleaseManagerHandleHolder(FlagBox02* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Reader parameters are a larger payload, so the engaged flag sits at byte 80; the pointer
    /// must cover at least 81 readable bytes for this read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasReaderParametersValue(NativeOptionalReaderParameters* optional)
    {
        return ((byte*)optional)[80] != 0;
    }

    /// <summary>
    /// Reinterprets the block as ReaderParameters at offset 0 with no flag check at byte 80.
    /// </summary>
    internal static fenlezo.ReaderParameters* ViewAsReaderParameters(NativeOptionalReaderParameters* optional)
    {
        return (fenlezo.ReaderParameters*)optional;
    }

    /// <summary>
    /// Zeroes byte 80 only; the 80 bytes before it keep their contents, and nothing calls
    /// DestroyReaderParameters on them here.
    /// </summary>
    internal static NativeOptionalReaderParameters* ResetReaderParametersOptional(NativeOptionalReaderParameters* optional, nullopt_t none)
    {
        ((byte*)optional)[80] = 0;
        return optional;
    }

    /// <summary>
    /// The five storage variants, First to Fifth, each clear byte 80 in the same way. Clearing the
    /// flag of an engaged storage without destroying its payload first means
    /// ReleaseReaderParametersHolder will later see a zero flag and skip it.
    /// </summary>
    internal static ReaderParametersStorageFirst* ResetReaderParametersStorageFirst(ReaderParametersStorageFirst* storage)
    {
        ((byte*)storage)[80] = 0;
        return storage;
    }

    internal static ReaderParametersStorageSecond* ResetReaderParametersStorageSecond(ReaderParametersStorageSecond* storage)
    {
        ((byte*)storage)[80] = 0;
        return storage;
    }

    internal static ReaderParametersStorageThird* ResetReaderParametersStorageThird(ReaderParametersStorageThird* storage)
    {
        ((byte*)storage)[80] = 0;
        return storage;
    }

    internal static ReaderParametersStorageFourth* ResetReaderParametersStorageFourth(ReaderParametersStorageFourth* storage)
    {
        ((byte*)storage)[80] = 0;
        return storage;
    }

    internal static ReaderParametersStorageFifth* ResetReaderParametersStorageFifth(ReaderParametersStorageFifth* storage)
    {
        ((byte*)storage)[80] = 0;
        return storage;
    }

    /// <summary>
    /// Destroys the reader parameters at offset 0 only when the flag at byte 80, the same position
    /// the optional uses, is nonzero.
    /// </summary>
    internal static void ReleaseReaderParametersHolder(ReaderParametersHolder* holder)
    {
        if (((byte*)holder)[80] != 0)
        {
            DestroyReaderParameters((fenlezo.ReaderParameters*)holder);
        }
    }

    /// <summary>
    /// Uses a byte 12 flag like ReleaseResultState, but passes the holder on as a
    /// DeferredReaderState to DestroyDeferredReaderState.
    /// </summary>
    internal static void ReleaseReaderState(ReaderStateHolder* holder)
    {
        if (((byte*)holder)[12] != 0)
        {
            DestroyDeferredReaderState((DeferredReaderState*)holder);
        }
    }

    /// <summary>
    /// Passes a nonzero handle word from bytes 4 to 7 to ReleaseGcHandle and skips a zero word.
    /// </summary>
    internal static void ReleaseReaderParametersHandleHolder(FlagBox03* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// True when byte 4 is nonzero, so a PinType value is present at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPinTypeValue(NativeOptionalPin* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Alias of the optional's memory as PinType; nothing is copied or checked.
    /// </summary>
    internal static fenlezo.PinType* ViewAsPinType(NativeOptionalPin* optional)
    {
        return (fenlezo.PinType*)optional;
    }

    /// <summary>
    /// Clears byte 4; the unused nullopt_t argument only picks this overload.
    /// </summary>
    internal static NativeOptionalPin* ResetPinTypeOptional(NativeOptionalPin* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    /// <summary>
    /// Storage form of the PinType reset, zeroing the same byte 4.
    /// </summary>
    internal static PinTypeStorage* ResetPinTypeStorage(PinTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Reads the byte 4 flag; any nonzero value means an EncryptionType is stored at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEncryptionTypeValue(EncryptionTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast to the EncryptionType payload at offset 0 without consulting the flag.
    /// </summary>
    internal static fenlezo.EncryptionType* ViewAsEncryptionType(EncryptionTypeOptional* optional)
    {
        return (fenlezo.EncryptionType*)optional;
    }

    /// <summary>
    /// Marks the encryption type optional empty by writing zero to byte 4.
    /// </summary>
    internal static EncryptionTypeOptional* ResetEncryptionTypeOptional(EncryptionTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static EncryptionTypeStorage* ResetEncryptionTypeStorage(EncryptionTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Encryption options use the same byte 4 flag position as the encryption type optional.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEncryptionOptionsValue(EncryptionOptionsOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Returns the same address typed as EncryptionOptions; valid data there depends on
    /// HasEncryptionOptionsValue being true.
    /// </summary>
    internal static fenlezo.EncryptionOptions* ViewAsEncryptionOptions(EncryptionOptionsOptional* optional)
    {
        return (fenlezo.EncryptionOptions*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 and returns the pointer so the call can be chained.
    /// </summary>
    internal static EncryptionOptionsOptional* ResetEncryptionOptionsOptional(EncryptionOptionsOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static EncryptionOptionsStorage* ResetEncryptionOptionsStorage(EncryptionOptionsStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// The flag for a device management command sits at byte 40, so at least 41 bytes must be
    /// readable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDeviceManagementCommandValue(DeviceManagementCommandOptional* optional)
    {
        return ((byte*)optional)[40] != 0;
    }

    /// <summary>
    /// View at offset 0 of the command optional; no check of byte 40.
    /// </summary>
    internal static fenlezo.DeviceManagementCommand* ViewAsDeviceManagementCommand(DeviceManagementCommandOptional* optional)
    {
        return (fenlezo.DeviceManagementCommand*)optional;
    }

    /// <summary>
    /// Clears byte 40 only; any resources the command payload holds stay untouched.
    /// </summary>
    internal static DeviceManagementCommandOptional* ResetDeviceManagementCommandOptional(DeviceManagementCommandOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[40] = 0;
        return optional;
    }

    /// <summary>
    /// Each of the five command storage variants zeroes the same byte 40, so they share this flag
    /// position with DeviceManagementCommandOptional.
    /// </summary>
    internal static DeviceManagementCommandStorageFirst* ResetDeviceManagementCommandStorageFirst(DeviceManagementCommandStorageFirst* storage)
    {
        ((byte*)storage)[40] = 0;
        return storage;
    }

    internal static DeviceManagementCommandStorageSecond* ResetDeviceManagementCommandStorageSecond(DeviceManagementCommandStorageSecond* storage)
    {
        ((byte*)storage)[40] = 0;
        return storage;
    }

    internal static DeviceManagementCommandStorageThird* ResetDeviceManagementCommandStorageThird(DeviceManagementCommandStorageThird* storage)
    {
        ((byte*)storage)[40] = 0;
        return storage;
    }

    internal static DeviceManagementCommandStorageFourth* ResetDeviceManagementCommandStorageFourth(DeviceManagementCommandStorageFourth* storage)
    {
        ((byte*)storage)[40] = 0;
        return storage;
    }

    internal static DeviceManagementCommandStorageFifth* ResetDeviceManagementCommandStorageFifth(DeviceManagementCommandStorageFifth* storage)
    {
        ((byte*)storage)[40] = 0;
        return storage;
    }

    /// <summary>
    /// Hands the command at offset 0 to ReleaseDeviceCommand only when byte 40 is nonzero; an empty
    /// holder is left as it is.
    /// </summary>
    internal static void ReleaseDeviceManagementCommand(DeviceManagementCommandHolder* holder)
    {
        if (((byte*)holder)[40] != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)holder);
        }
    }

    /// <summary>
    /// True when byte 4 is nonzero, meaning a PinRequestType is present at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPinRequestTypeValue(NativeOptionalPinRequest* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Typed alias of the pin request optional; callers check HasPinRequestTypeValue first.
    /// </summary>
    internal static fenlezo.PinRequestType* ViewAsPinRequestType(NativeOptionalPinRequest* optional)
    {
        return (fenlezo.PinRequestType*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 of the pin request optional.
    /// </summary>
    internal static NativeOptionalPinRequest* ResetPinRequestTypeOptional(NativeOptionalPinRequest* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static PinRequestTypeStorage* ResetPinRequestTypeStorage(PinRequestTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Zero in bytes 4 to 7 means no handle; any other value goes to ReleaseGcHandle.
    /// </summary>
    internal static void ReleasePinRequestHandleHolder(FlagBox04* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same two-step pattern: read the word at index 1 and release it only when it is nonzero.
    /// </summary>
    internal static void ReleasePinHandleHolder(FlagBox05* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Flag byte 4 marks whether a DisplayType is stored at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDisplayTypeValue(DisplayTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast of the display type optional to its payload type without a flag check.
    /// </summary>
    internal static fenlezo.DisplayType* ViewAsDisplayType(DisplayTypeOptional* optional)
    {
        return (fenlezo.DisplayType*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 so the display type reads as absent.
    /// </summary>
    internal static DisplayTypeOptional* ResetDisplayTypeOptional(DisplayTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static DisplayTypeStorage* ResetDisplayTypeStorage(DisplayTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Although typed as NativeDisplayOutput, the holder is read only through its second 32-bit
    /// word, which is released when nonzero.
    /// </summary>
    internal static void ReleaseDisplayHandleHolder(NativeDisplayOutput* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Releases a nonzero handle word from bytes 4 to 7 of the display state holder.
    /// </summary>
    internal static void ReleaseDisplayStateHandleHolder(DisplayStateHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Any nonzero byte 4 means a LoyaltyHandlingType value is present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLoyaltyHandlingTypeValue(LoyaltyHandlingTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Typed alias over offset 0 of the loyalty optional.
    /// </summary>
    internal static fenlezo.LoyaltyHandlingType* ViewAsLoyaltyHandlingType(LoyaltyHandlingTypeOptional* optional)
    {
        return (fenlezo.LoyaltyHandlingType*)optional;
    }

    /// <summary>
    /// Clears the loyalty optional's byte 4 flag; the nullopt_t argument is not read.
    /// </summary>
    internal static LoyaltyHandlingTypeOptional* ResetLoyaltyHandlingTypeOptional(LoyaltyHandlingTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static LoyaltyHandlingTypeStorage* ResetLoyaltyHandlingTypeStorage(LoyaltyHandlingTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// The early capture operation type flag is byte 4, like the other small enumeration optionals.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEarlyCaptureOperationTypeValue(EarlyCaptureOperationTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast to EarlyCaptureOperationType at offset 0; pair with HasEarlyCaptureOperationTypeValue.
    /// </summary>
    internal static fenlezo.EarlyCaptureOperationType* ViewAsEarlyCaptureOperationType(EarlyCaptureOperationTypeOptional* optional)
    {
        return (fenlezo.EarlyCaptureOperationType*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 to mark no early capture operation type.
    /// </summary>
    internal static EarlyCaptureOperationTypeOptional* ResetEarlyCaptureOperationTypeOptional(EarlyCaptureOperationTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static EarlyCaptureOperationTypeStorage* ResetEarlyCaptureOperationTypeStorage(EarlyCaptureOperationTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Handle word at bytes 4 to 7; nonzero is passed to ReleaseGcHandle, zero is ignored.
    /// </summary>
    internal static void ReleaseEarlyCaptureHandleHolder(EarlyCaptureHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same handle check as the other holders, here for FlagBox09.
    /// </summary>
    internal static void ReleaseHostResponseHandleHolder(FlagBox09* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Reads byte 4; nonzero means a HostResponseType sits at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasHostResponseTypeValue(HostResponseTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Reinterprets the host response optional's start as the payload type.
    /// </summary>
    internal static fenlezo.HostResponseType* ViewAsHostResponseType(HostResponseTypeOptional* optional)
    {
        return (fenlezo.HostResponseType*)optional;
    }

    /// <summary>
    /// Writes zero to byte 4 and returns the same pointer.
    /// </summary>
    internal static HostResponseTypeOptional* ResetHostResponseTypeOptional(HostResponseTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static HostResponseTypeStorage* ResetHostResponseTypeStorage(HostResponseTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Byte 4 flag for the host decision type optional.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasHostDecisionTypeValue(HostDecisionTypeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Same address viewed as HostDecisionType; no copy is made.
    /// </summary>
    internal static fenlezo.HostDecisionType* ViewAsHostDecisionType(HostDecisionTypeOptional* optional)
    {
        return (fenlezo.HostDecisionType*)optional;
    }

    /// <summary>
    /// Marks the host decision optional empty via byte 4.
    /// </summary>
    internal static HostDecisionTypeOptional* ResetHostDecisionTypeOptional(HostDecisionTypeOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static HostDecisionTypeStorage* ResetHostDecisionTypeStorage(HostDecisionTypeStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Byte 4 nonzero means a BluetoothSetupStatus is present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasBluetoothSetupStatusValue(BluetoothSetupStatusOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Typed view of offset 0 of the Bluetooth status optional.
    /// </summary>
    internal static fenlezo.BluetoothSetupStatus* ViewAsBluetoothSetupStatus(BluetoothSetupStatusOptional* optional)
    {
        return (fenlezo.BluetoothSetupStatus*)optional;
    }

    /// <summary>
    /// Clears byte 4 of the Bluetooth status optional.
    /// </summary>
    internal static BluetoothSetupStatusOptional* ResetBluetoothSetupStatusOptional(BluetoothSetupStatusOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static BluetoothSetupStatusStorage* ResetBluetoothSetupStatusStorage(BluetoothSetupStatusStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Unlike the flag-guarded release methods, this calls DestroyBluetoothSetup with no check of
    /// any byte in the holder.
    /// </summary>
    internal static void ReleaseBluetoothSetup(BluetoothSetupHolder* holder)
    {
        DestroyBluetoothSetup(holder);
    }

    /// <summary>
    /// Releases a nonzero 32-bit handle stored at bytes 4 to 7 of the Bluetooth holder.
    /// </summary>
    internal static void ReleaseBluetoothHandleHolder(BluetoothHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// The NativeRoles block is read as an optional with its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasRolesValue(NativeRoles* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Views the NativeRoles block as Roles at offset 0 without checking byte 4.
    /// </summary>
    internal static fenlezo.Roles* ViewAsRoles(NativeRoles* optional)
    {
        return (fenlezo.Roles*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 of the roles block so HasRolesValue returns false.
    /// </summary>
    internal static NativeRoles* ResetRolesOptional(NativeRoles* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static RolesStorage* ResetRolesStorage(RolesStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Nonzero handle word at index 1 goes to ReleaseGcHandle; zero is skipped.
    /// </summary>
    internal static void ReleaseRolesHandleHolder(FlagBox11* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same handle release rule, applied to the log level holder.
    /// </summary>
    internal static void ReleaseLogLevelHandleHolder(FlagBox12* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Byte 4 flag of the log level block; nonzero means a PsdkLogLevel is present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPsdkLogLevelValue(NativeLogLevel* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Typed alias of the log level block at offset 0.
    /// </summary>
    internal static fenlezo.PsdkLogLevel* ViewAsPsdkLogLevel(NativeLogLevel* optional)
    {
        return (fenlezo.PsdkLogLevel*)optional;
    }

    /// <summary>
    /// Clears byte 4 of the log level block.
    /// </summary>
    internal static NativeLogLevel* ResetPsdkLogLevelOptional(NativeLogLevel* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static PsdkLogLevelStorage* ResetPsdkLogLevelStorage(PsdkLogLevelStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Device information is the largest payload here: its flag is byte 508, so the block must hold
    /// at least 509 readable bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPsdkDeviceInformationValue(NativePsdkDeviceInformation* optional)
    {
        return ((byte*)optional)[508] != 0;
    }

    /// <summary>
    /// View of the device information at offset 0; the flag at byte 508 is not consulted.
    /// </summary>
    internal static fenlezo.PsdkDeviceInformation* ViewAsPsdkDeviceInformation(NativePsdkDeviceInformation* optional)
    {
        return (fenlezo.PsdkDeviceInformation*)optional;
    }

    /// <summary>
    /// Zeroes byte 508 only; the device information bytes are not destroyed.
    /// </summary>
    internal static NativePsdkDeviceInformation* ResetPsdkDeviceInformationOptional(NativePsdkDeviceInformation* optional, nullopt_t none)
    {
        ((byte*)optional)[508] = 0;
        return optional;
    }

    /// <summary>
    /// Five storage variants, each clearing byte 508, sharing the flag position of
    /// NativePsdkDeviceInformation.
    /// </summary>
    internal static PsdkDeviceInformationStorageFirst* ResetPsdkDeviceInformationStorageFirst(PsdkDeviceInformationStorageFirst* storage)
    {
        ((byte*)storage)[508] = 0;
        return storage;
    }

    internal static PsdkDeviceInformationStorageSecond* ResetPsdkDeviceInformationStorageSecond(PsdkDeviceInformationStorageSecond* storage)
    {
        ((byte*)storage)[508] = 0;
        return storage;
    }

    internal static PsdkDeviceInformationStorageThird* ResetPsdkDeviceInformationStorageThird(PsdkDeviceInformationStorageThird* storage)
    {
        ((byte*)storage)[508] = 0;
        return storage;
    }

    internal static PsdkDeviceInformationStorageFourth* ResetPsdkDeviceInformationStorageFourth(PsdkDeviceInformationStorageFourth* storage)
    {
        ((byte*)storage)[508] = 0;
        return storage;
    }

    internal static PsdkDeviceInformationStorageFifth* ResetPsdkDeviceInformationStorageFifth(PsdkDeviceInformationStorageFifth* storage)
    {
        ((byte*)storage)[508] = 0;
        return storage;
    }

    /// <summary>
    /// Calls DestroyPsdkDeviceInformation on offset 0 only when byte 508 is nonzero, the same flag
    /// the Has method reads.
    /// </summary>
    internal static void ReleaseDeviceInformation(DeviceInformationHolder* holder)
    {
        if (((byte*)holder)[508] != 0)
        {
            DestroyPsdkDeviceInformation((fenlezo.PsdkDeviceInformation*)holder);
        }
    }

    /// <summary>
    /// Byte 4 flag for the payment device state optional.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPaymentDeviceStateValue(NativeOptionalDeviceState* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast to PaymentDeviceState at offset 0 with no flag check.
    /// </summary>
    internal static fenlezo.PaymentDeviceState* ViewAsPaymentDeviceState(NativeOptionalDeviceState* optional)
    {
        return (fenlezo.PaymentDeviceState*)optional;
    }

    /// <summary>
    /// Marks the payment device state absent by zeroing byte 4.
    /// </summary>
    internal static NativeOptionalDeviceState* ResetPaymentDeviceStateOptional(NativeOptionalDeviceState* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static PaymentDeviceStateStorage* ResetPaymentDeviceStateStorage(PaymentDeviceStateStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// The merchant flag is byte 344, so at least 345 bytes must be readable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasMerchantValue(MerchantOptional* optional)
    {
        return ((byte*)optional)[344] != 0;
    }

    /// <summary>
    /// Typed view of a merchant at offset 0; meaningful only when byte 344 is nonzero.
    /// </summary>
    internal static fenlezo.Merchant* ViewAsMerchant(MerchantOptional* optional)
    {
        return (fenlezo.Merchant*)optional;
    }

    /// <summary>
    /// Clears byte 344 and leaves the merchant bytes in place.
    /// </summary>
    internal static MerchantOptional* ResetMerchantOptional(MerchantOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[344] = 0;
        return optional;
    }

    /// <summary>
    /// All five merchant storage variants zero byte 344 in the same way.
    /// </summary>
    internal static MerchantStorageFirst* ResetMerchantStorageFirst(MerchantStorageFirst* storage)
    {
        ((byte*)storage)[344] = 0;
        return storage;
    }

    internal static MerchantStorageSecond* ResetMerchantStorageSecond(MerchantStorageSecond* storage)
    {
        ((byte*)storage)[344] = 0;
        return storage;
    }

    internal static MerchantStorageThird* ResetMerchantStorageThird(MerchantStorageThird* storage)
    {
        ((byte*)storage)[344] = 0;
        return storage;
    }

    internal static MerchantStorageFourth* ResetMerchantStorageFourth(MerchantStorageFourth* storage)
    {
        ((byte*)storage)[344] = 0;
        return storage;
    }

    internal static MerchantStorageFifth* ResetMerchantStorageFifth(MerchantStorageFifth* storage)
    {
        ((byte*)storage)[344] = 0;
        return storage;
    }

    /// <summary>
    /// Alternative payment method flag at byte 60; any nonzero value counts as present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasAlternativePaymentMethodValue(AlternativePaymentMethodOptional* optional)
    {
        return ((byte*)optional)[60] != 0;
    }

    /// <summary>
    /// Views offset 0 as AlternativePaymentMethod without checking byte 60.
    /// </summary>
    internal static fenlezo.AlternativePaymentMethod* ViewAsAlternativePaymentMethod(AlternativePaymentMethodOptional* optional)
    {
        return (fenlezo.AlternativePaymentMethod*)optional;
    }

    /// <summary>
    /// Zeroes byte 60 of the alternative payment method optional.
    /// </summary>
    internal static AlternativePaymentMethodOptional* ResetAlternativePaymentMethodOptional(AlternativePaymentMethodOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[60] = 0;
        return optional;
    }

    /// <summary>
    /// Storage variants First to Fifth clear the same byte 60.
    /// </summary>
    internal static AlternativePaymentMethodStorageFirst* ResetAlternativePaymentMethodStorageFirst(AlternativePaymentMethodStorageFirst* storage)
    {
        ((byte*)storage)[60] = 0;
        return storage;
    }

    internal static AlternativePaymentMethodStorageSecond* ResetAlternativePaymentMethodStorageSecond(AlternativePaymentMethodStorageSecond* storage)
    {
        ((byte*)storage)[60] = 0;
        return storage;
    }

    internal static AlternativePaymentMethodStorageThird* ResetAlternativePaymentMethodStorageThird(AlternativePaymentMethodStorageThird* storage)
    {
        ((byte*)storage)[60] = 0;
        return storage;
    }

    internal static AlternativePaymentMethodStorageFourth* ResetAlternativePaymentMethodStorageFourth(AlternativePaymentMethodStorageFourth* storage)
    {
        ((byte*)storage)[60] = 0;
        return storage;
    }

    internal static AlternativePaymentMethodStorageFifth* ResetAlternativePaymentMethodStorageFifth(AlternativePaymentMethodStorageFifth* storage)
    {
        ((byte*)storage)[60] = 0;
        return storage;
    }

    /// <summary>
    /// The acquirer flag is byte 116, so 117 bytes must be readable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasAcquirerValue(AcquirerOptional* optional)
    {
        return ((byte*)optional)[116] != 0;
    }

    /// <summary>
    /// Same address typed as Acquirer; no check of byte 116.
    /// </summary>
    internal static fenlezo.Acquirer* ViewAsAcquirer(AcquirerOptional* optional)
    {
        return (fenlezo.Acquirer*)optional;
    }

    /// <summary>
    /// Zeroes byte 116 only.
    /// </summary>
    internal static AcquirerOptional* ResetAcquirerOptional(AcquirerOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[116] = 0;
        return optional;
    }

    /// <summary>
    /// Each acquirer storage variant clears byte 116 like the optional.
    /// </summary>
    internal static AcquirerStorageFirst* ResetAcquirerStorageFirst(AcquirerStorageFirst* storage)
    {
        ((byte*)storage)[116] = 0;
        return storage;
    }

    internal static AcquirerStorageSecond* ResetAcquirerStorageSecond(AcquirerStorageSecond* storage)
    {
        ((byte*)storage)[116] = 0;
        return storage;
    }

    internal static AcquirerStorageThird* ResetAcquirerStorageThird(AcquirerStorageThird* storage)
    {
        ((byte*)storage)[116] = 0;
        return storage;
    }

    internal static AcquirerStorageFourth* ResetAcquirerStorageFourth(AcquirerStorageFourth* storage)
    {
        ((byte*)storage)[116] = 0;
        return storage;
    }

    internal static AcquirerStorageFifth* ResetAcquirerStorageFifth(AcquirerStorageFifth* storage)
    {
        ((byte*)storage)[116] = 0;
        return storage;
    }

    /// <summary>
    /// Flag at byte 48 for the allowed pending SAF amount optional.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasAllowedPendingSAFAmountValue(AllowedPendingSAFAmountOptional* optional)
    {
        return ((byte*)optional)[48] != 0;
    }

    /// <summary>
    /// Offset 0 reinterpreted as AllowedPendingSAFAmount; check byte 48 first.
    /// </summary>
    internal static fenlezo.AllowedPendingSAFAmount* ViewAsAllowedPendingSAFAmount(AllowedPendingSAFAmountOptional* optional)
    {
        return (fenlezo.AllowedPendingSAFAmount*)optional;
    }

    /// <summary>
    /// Writes zero to byte 48 of the pending amount optional.
    /// </summary>
    internal static AllowedPendingSAFAmountOptional* ResetAllowedPendingSAFAmountOptional(AllowedPendingSAFAmountOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[48] = 0;
        return optional;
    }

    /// <summary>
    /// The five pending amount storage variants all zero byte 48.
    /// </summary>
    internal static AllowedPendingSAFAmountStorageFirst* ResetAllowedPendingSAFAmountStorageFirst(AllowedPendingSAFAmountStorageFirst* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static AllowedPendingSAFAmountStorageSecond* ResetAllowedPendingSAFAmountStorageSecond(AllowedPendingSAFAmountStorageSecond* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static AllowedPendingSAFAmountStorageThird* ResetAllowedPendingSAFAmountStorageThird(AllowedPendingSAFAmountStorageThird* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static AllowedPendingSAFAmountStorageFourth* ResetAllowedPendingSAFAmountStorageFourth(AllowedPendingSAFAmountStorageFourth* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static AllowedPendingSAFAmountStorageFifth* ResetAllowedPendingSAFAmountStorageFifth(AllowedPendingSAFAmountStorageFifth* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    /// <summary>
    /// Terminal payment config flag at byte 128; 129 bytes must be readable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasTerminalPaymentConfigValue(NativeOptionalTerminalPaymentConfig* optional)
    {
        return ((byte*)optional)[128] != 0;
    }

    /// <summary>
    /// View of the terminal payment config at offset 0, with no flag check.
    /// </summary>
    internal static fenlezo.TerminalPaymentConfig* ViewAsTerminalPaymentConfig(NativeOptionalTerminalPaymentConfig* optional)
    {
        return (fenlezo.TerminalPaymentConfig*)optional;
    }

    /// <summary>
    /// Clears byte 128; the config payload is not released.
    /// </summary>
    internal static NativeOptionalTerminalPaymentConfig* ResetTerminalPaymentConfigOptional(NativeOptionalTerminalPaymentConfig* optional, nullopt_t none)
    {
        ((byte*)optional)[128] = 0;
        return optional;
    }

    /// <summary>
    /// Terminal config storage variants clear byte 128 in the same way.
    /// </summary>
    internal static TerminalPaymentConfigStorageFirst* ResetTerminalPaymentConfigStorageFirst(TerminalPaymentConfigStorageFirst* storage)
    {
        ((byte*)storage)[128] = 0;
        return storage;
    }

    internal static TerminalPaymentConfigStorageSecond* ResetTerminalPaymentConfigStorageSecond(TerminalPaymentConfigStorageSecond* storage)
    {
        ((byte*)storage)[128] = 0;
        return storage;
    }

    internal static TerminalPaymentConfigStorageThird* ResetTerminalPaymentConfigStorageThird(TerminalPaymentConfigStorageThird* storage)
    {
        ((byte*)storage)[128] = 0;
        return storage;
    }

    internal static TerminalPaymentConfigStorageFourth* ResetTerminalPaymentConfigStorageFourth(TerminalPaymentConfigStorageFourth* storage)
    {
        ((byte*)storage)[128] = 0;
        return storage;
    }

    /// <summary>
    /// Takes ForwardAfs rather than a TerminalPaymentConfigStorage type, but writes the same byte
    /// 128 flag as the other terminal config variants.
    /// </summary>
    internal static ForwardAfs* ResetTerminalPaymentConfigStorageFifth(ForwardAfs* storage)
    {
        ((byte*)storage)[128] = 0;
        return storage;
    }

    /// <summary>
    /// Destroys the config at offset 0 only when byte 128 is nonzero.
    /// </summary>
    internal static void ReleaseTerminalConfig(TerminalConfigHolder* holder)
    {
        if (((byte*)holder)[128] != 0)
        {
            DestroyTerminalPaymentConfig((fenlezo.TerminalPaymentConfig*)holder);
        }
    }

    /// <summary>
    /// Calls DestroyMerchantArray with no flag check; after MoveMerchantPointers the source array
    /// header holds three zero words.
    /// </summary>
    internal static void ReleaseMerchantPointers(NativeMerchantArray* array)
    {
        DestroyMerchantArray(array);
    }

    /// <summary>
    /// The header is three 32-bit words named first, last and capacityEnd. Example: source {200,
    /// 212, 224} gives destination {200, 212, 224} and source {0, 0, 0}. The destination's old
    /// words are overwritten without a Destroy call, so it must not still own a block. Passing the
    /// same pointer twice leaves the header unchanged, because all three words are saved before any
    /// write to the destination.
    /// </summary>
    internal static NativeMerchantArray* MoveMerchantPointers(NativeMerchantArray* destination, NativeMerchantArray* source)
    {
        int* from = (int*)source;
        int* to = (int*)destination;
        // Each source word is read and then zeroed before the destination is written, so the
        // source no longer refers to the moved block.
        int capacityEnd = from[2];
        from[2] = 0;
        int last = from[1];
        from[1] = 0;
        int first = from[0];
        from[0] = 0;
        // Destination words are written in index order from the saved values.
        to[0] = first;
        to[1] = last;
        to[2] = capacityEnd;
        return destination;
    }

    /// <summary>
    /// Byte 12 flag again; when set, the holder is passed on as an AllowedPendingSafAmountHelper to
    /// DestroyAllowedPendingSafAmountHelper.
    /// </summary>
    internal static void ReleaseMessageState(MessageStateHolder* holder)
    {
        if (((byte*)holder)[12] != 0)
        {
            DestroyAllowedPendingSafAmountHelper((AllowedPendingSafAmountHelper*)holder);
        }
    }

    /// <summary>
    /// EMV contactless flag at byte 36; nonzero means present.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEmvContactlessValue(EmvContactlessOptional* optional)
    {
        return ((byte*)optional)[36] != 0;
    }

    /// <summary>
    /// Typed view of offset 0 as EmvContactless, without checking byte 36.
    /// </summary>
    internal static fenlezo.EmvContactless* ViewAsEmvContactless(EmvContactlessOptional* optional)
    {
        return (fenlezo.EmvContactless*)optional;
    }

    /// <summary>
    /// Zeroes byte 36 of the contactless optional.
    /// </summary>
    internal static EmvContactlessOptional* ResetEmvContactlessOptional(EmvContactlessOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[36] = 0;
        return optional;
    }

    /// <summary>
    /// Storage variants First to Fifth clear byte 36 in the same way.
    /// </summary>
    internal static EmvContactlessStorageFirst* ResetEmvContactlessStorageFirst(EmvContactlessStorageFirst* storage)
    {
        ((byte*)storage)[36] = 0;
        return storage;
    }

    internal static EmvContactlessStorageSecond* ResetEmvContactlessStorageSecond(EmvContactlessStorageSecond* storage)
    {
        ((byte*)storage)[36] = 0;
        return storage;
    }

    internal static EmvContactlessStorageThird* ResetEmvContactlessStorageThird(EmvContactlessStorageThird* storage)
    {
        ((byte*)storage)[36] = 0;
        return storage;
    }

    internal static EmvContactlessStorageFourth* ResetEmvContactlessStorageFourth(EmvContactlessStorageFourth* storage)
    {
        ((byte*)storage)[36] = 0;
        return storage;
    }

    internal static EmvContactlessStorageFifth* ResetEmvContactlessStorageFifth(EmvContactlessStorageFifth* storage)
    {
        ((byte*)storage)[36] = 0;
        return storage;
    }

    /// <summary>
    /// Calls DestroyEmvContactless only when byte 36 is nonzero.
    /// </summary>
    internal static void ReleaseEmvContactless(EmvContactlessHolder* holder)
    {
        if (((byte*)holder)[36] != 0)
        {
            DestroyEmvContactless((fenlezo.EmvContactless*)holder);
        }
    }

    /// <summary>
    /// EMV contact flag at byte 48.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasEmvContactValue(EmvContactOptional* optional)
    {
        return ((byte*)optional)[48] != 0;
    }

    /// <summary>
    /// Offset 0 viewed as EmvContact; pair with HasEmvContactValue.
    /// </summary>
    internal static fenlezo.EmvContact* ViewAsEmvContact(EmvContactOptional* optional)
    {
        return (fenlezo.EmvContact*)optional;
    }

    /// <summary>
    /// Zeroes byte 48 of the contact optional.
    /// </summary>
    internal static EmvContactOptional* ResetEmvContactOptional(EmvContactOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[48] = 0;
        return optional;
    }

    /// <summary>
    /// Each contact storage variant clears byte 48.
    /// </summary>
    internal static EmvContactStorageFirst* ResetEmvContactStorageFirst(EmvContactStorageFirst* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static EmvContactStorageSecond* ResetEmvContactStorageSecond(EmvContactStorageSecond* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static EmvContactStorageThird* ResetEmvContactStorageThird(EmvContactStorageThird* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static EmvContactStorageFourth* ResetEmvContactStorageFourth(EmvContactStorageFourth* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    internal static EmvContactStorageFifth* ResetEmvContactStorageFifth(EmvContactStorageFifth* storage)
    {
        ((byte*)storage)[48] = 0;
        return storage;
    }

    /// <summary>
    /// Destroys the EMV contact at offset 0 when byte 48 is nonzero.
    /// </summary>
    internal static void ReleaseEmvContact(EmvContactHolder* holder)
    {
        if (((byte*)holder)[48] != 0)
        {
            DestroyEmvContact((fenlezo.EmvContact*)holder);
        }
    }

    /// <summary>
    /// Unconditional call to DestroyAlternativePaymentMethodArray on the array header.
    /// </summary>
    internal static void ReleaseAlternativePaymentPointers(NativeAlternativePaymentMethodArray* array)
    {
        DestroyAlternativePaymentMethodArray(array);
    }

    /// <summary>
    /// Same three-word transfer as MoveMerchantPointers: the source words are saved and zeroed,
    /// then written into the destination in index order, and the destination's old words are
    /// overwritten without being released.
    /// </summary>
    internal static NativeAlternativePaymentMethodArray* MoveAlternativePaymentPointers(NativeAlternativePaymentMethodArray* destination, NativeAlternativePaymentMethodArray* source)
    {
        int* from = (int*)source;
        int* to = (int*)destination;
        int capacityEnd = from[2];
        from[2] = 0;
        int last = from[1];
        from[1] = 0;
        int first = from[0];
        from[0] = 0;
        to[0] = first;
        to[1] = last;
        to[2] = capacityEnd;
        return destination;
    }

    /// <summary>
    /// Unconditional call to DestroyAcquirerArray.
    /// </summary>
    internal static void ReleaseAcquirerPointers(NativeAcquirerArray* array)
    {
        DestroyAcquirerArray(array);
    }

    /// <summary>
    /// Moves the acquirer array's first, last and capacityEnd words to the destination and leaves
    /// the source header all zero.
    /// </summary>
    internal static NativeAcquirerArray* MoveAcquirerPointers(NativeAcquirerArray* destination, NativeAcquirerArray* source)
    {
        int* from = (int*)source;
        int* to = (int*)destination;
        int capacityEnd = from[2];
        from[2] = 0;
        int last = from[1];
        from[1] = 0;
        int first = from[0];
        from[0] = 0;
        to[0] = first;
        to[1] = last;
        to[2] = capacityEnd;
        return destination;
    }

    /// <summary>
    /// Releases a nonzero handle word from bytes 4 to 7 of the device info holder.
    /// </summary>
    internal static void ReleaseDeviceInfoHandleHolder(DeviceInfoHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// When byte 12 is nonzero, the holder is passed on as a NativeByteBuffer to DestroyByteBuffer.
    /// </summary>
    internal static void ReleaseDeferredDeviceState(DeferredDeviceState* holder)
    {
        if (((byte*)holder)[12] != 0)
        {
            DestroyByteBuffer((NativeByteBuffer*)holder);
        }
    }

    /// <summary>
    /// Byte 4 flag of the connection status optional.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasConnectionStatusValue(ConnectionStatusOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }

    /// <summary>
    /// Cast to ConnectionStatus at offset 0 with no flag check.
    /// </summary>
    internal static fenlezo.ConnectionStatus* ViewAsConnectionStatus(ConnectionStatusOptional* optional)
    {
        return (fenlezo.ConnectionStatus*)optional;
    }

    /// <summary>
    /// Zeroes byte 4 so the connection status reads as absent.
    /// </summary>
    internal static ConnectionStatusOptional* ResetConnectionStatusOptional(ConnectionStatusOptional* optional, nullopt_t none)
    {
        ((byte*)optional)[4] = 0;
        return optional;
    }

    internal static ConnectionStatusStorage* ResetConnectionStatusStorage(ConnectionStatusStorage* storage)
    {
        ((byte*)storage)[4] = 0;
        return storage;
    }

    /// <summary>
    /// Nonzero handle at index 1 is released; zero is skipped.
    /// </summary>
    internal static void ReleasePaymentStateHandleHolder(PaymentStateHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same handle rule for the merchant holder.
    /// </summary>
    internal static void ReleaseMerchantHandleHolder(FlagBox14* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Unlike ReleaseResultState, this calls DestroyDeferredStateBuffer without first checking byte
    /// 12.
    /// </summary>
    internal static void ReleaseDeferredState(DeferredStateBuffer* buffer)
    {
        DestroyDeferredStateBuffer(buffer);
    }

    /// <summary>
    /// Releases a nonzero handle word stored at bytes 4 to 7 of the acquirer holder.
    /// </summary>
    internal static void ReleaseAcquirerHandleHolder(AcquirerHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Passes the state straight to DestroyDeferredConnectionState with no flag check.
    /// </summary>
    internal static void ReleaseDeferredConnectionState(DeferredConnectionState* state)
    {
        DestroyDeferredConnectionState(state);
    }

    /// <summary>
    /// Handle at bytes 4 to 7 is released when nonzero.
    /// </summary>
    internal static void ReleaseContactlessHandleHolder(ContactlessHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// Same handle release rule for the contact holder.
    /// </summary>
    internal static void ReleaseContactHandleHolder(ContactHandleHolder* holder)
    {
        uint handle = ((uint*)holder)[1];
        if (handle != 0u)
        {
            ReleaseGcHandle(handle);
        }
    }

    /// <summary>
    /// True when byte 4 of the connection handshake optional is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasConnectionHandshakeValue(ConnectionHandshakeOptional* optional)
    {
        return ((byte*)optional)[4] != 0;
    }
}
