/*
 * Bridges the managed FenleZo types and the native fenlezo/NativeStd memory layouts by reading and
 * writing raw bytes at fixed offsets. Enum values cross as plain integer casts. Optional values
 * use a 4-byte value at offset 0 followed by a one-byte has-value flag at offset 4; buffer-backed
 * optionals keep their flag at offset 12. Handle pairs are compared by their leading 32-bit
 * integer only, release helpers forward to matching destroy routines, and the pointer helpers
 * exchange a stored pointer or fill a three-pointer block at offsets 0, 4 and 8.
 */
#pragma warning disable CS1591
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Writes a managed delivery method into a native optional slot and returns the same target
    /// pointer, so the call can be nested inside another marshalling expression.
    /// </summary>
    internal static NativeStd.DeliveryMethodStorage* ToNativeDeliveryMethod(NativeStd.DeliveryMethodStorage* target, System.Enum @managed)
    {
        // System.Enum is a reference type, so default here is null. A null input clears only the
        // has-value byte at offset 4 and leaves the four value bytes at offset 0 as they were.
        if (@managed == default)
        {
            *(sbyte*)((byte*)((byte*)target + 4)) = default(sbyte);
            return target;
        }
        *(int*)((byte*)target) = ((int)(FenleZo.DeliveryMethod)@managed);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Wraps a native basket handle only when its first 32-bit field is non-zero. A zero field
    /// yields the type's default value, so callers get no wrapper around an empty handle.
    /// </summary>
    internal static FenleZo.BasketManager FromNativeBasketManager(NativeStd.EarlyCaptureHandleHolder* @native)
    {
        return *(int*)@native != 0 ? new FenleZo.BasketManager(@native) : default(FenleZo.BasketManager);
    }
    /// <summary>
    /// Follows the same rule as the basket handle: a zero leading int gives the default
    /// ReportManager, and any other value is wrapped.
    /// </summary>
    internal static FenleZo.ReportManager FromNativeReportManager(NativeStd.FlagBox02* @native)
    {
        return *(int*)@native != 0 ? new FenleZo.ReportManager(@native) : default(FenleZo.ReportManager);
    }
    /// <summary>
    /// Direct numeric cast from the native enum to the managed one. No range check is made, so a
    /// native value with no managed member keeps its number.
    /// </summary>
    internal static FenleZo.TransactionResult ToManagedTransactionResult(fenlezo.TransactionResult @managed)
    {
        return (FenleZo.TransactionResult)@managed;
    }
    /// <summary>
    /// Copies the 4-byte enum value from _Right into offset 0 and sets the has-value flag at offset
    /// 4 to 1. Unlike ToNativeDeliveryMethod, there is no empty branch: the result is always marked
    /// present. For example, a source value of 3 gives bytes 0 to 3 holding 3 and byte 4 holding 1.
    /// </summary>
    internal static NativeStd.NativeOptionalTransactionResult* ToNativeTransactionResult(NativeStd.NativeOptionalTransactionResult* target, fenlezo.TransactionResult* _Right)
    {
        *(int*)((byte*)target) = *(int*)((byte*)_Right);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Numeric cast with no validation; the value passes through unchanged.
    /// </summary>
    internal static FenleZo.LocalizedStringEnum ToManagedLocalizedStringEnum(fenlezo.LocalizedStringEnum @managed)
    {
        return (FenleZo.LocalizedStringEnum)@managed;
    }
    /// <summary>
    /// Fills the optional slot with the 4-byte value and sets the present flag, using the same
    /// layout as ToNativeTransactionResult.
    /// </summary>
    internal static NativeStd.LocalizedStringOptional* ToNativeLocalizedStringEnum(NativeStd.LocalizedStringOptional* target, fenlezo.LocalizedStringEnum* _Right)
    {
        *(int*)((byte*)target) = *(int*)((byte*)_Right);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Numeric cast from the native EBT type to the managed enum.
    /// </summary>
    internal static FenleZo.EbtType ToManagedEbtType(fenlezo.EbtType @managed)
    {
        return (FenleZo.EbtType)@managed;
    }
    /// <summary>
    /// Copies the value into offset 0 and always marks offset 4 as present.
    /// </summary>
    internal static NativeStd.EbtTypeOptional* ToNativeEbtType(NativeStd.EbtTypeOptional* target, fenlezo.EbtType* _Right)
    {
        *(int*)((byte*)target) = *(int*)((byte*)_Right);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Numeric cast from the native auto-beep value to the managed enum.
    /// </summary>
    internal static FenleZo.BarcodeAutoBeepEnum ToManagedBarcodeAutoBeepEnum(fenlezo.BarcodeAutoBeepEnum @managed)
    {
        return (FenleZo.BarcodeAutoBeepEnum)@managed;
    }
    /// <summary>
    /// Writes the auto-beep value and the present flag into the native optional. The returned
    /// pointer is the target itself, and IdentityBarcodeAutoBeepHandle can pass it along unchanged.
    /// </summary>
    internal static NativeStd.NativeBarcodeAutoBeep* ToNativeBarcodeAutoBeepEnum(NativeStd.NativeBarcodeAutoBeep* target, fenlezo.BarcodeAutoBeepEnum* _Right)
    {
        *(int*)((byte*)target) = *(int*)((byte*)_Right);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Reverse cast, from managed back to native, with the numeric value kept as is.
    /// </summary>
    internal static fenlezo.BarcodeAutoBeepEnum ToUnmanagedBarcodeAutoBeepEnum(FenleZo.BarcodeAutoBeepEnum @managed)
    {
        return (fenlezo.BarcodeAutoBeepEnum)@managed;
    }
    /// <summary>
    /// Returns its argument untouched. The trigger-mode, auto-beep and scanner-format identity
    /// helpers below follow the same pattern for their own pointer types.
    /// </summary>
    internal static NativeStd.NativeBarcodeTriggerMode* IdentityScannerTriggerHandle(NativeStd.NativeBarcodeTriggerMode* _Arg)
    {
        return _Arg;
    }
    internal static NativeStd.NativeBarcodeAutoBeep* IdentityBarcodeAutoBeepHandle(NativeStd.NativeBarcodeAutoBeep* _Arg)
    {
        return _Arg;
    }
    internal static NativeStd.NativeScannerBarcodeFormats* IdentityScannerFormatsHandle(NativeStd.NativeScannerBarcodeFormats* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Copies a buffer-backed optional from _Right into target only when the source has-value byte
    /// at offset 12 is set.
    /// </summary>
    internal static void CopyOptionalBuffer(NativeStd.ForwardAhv* target, NativeStd.ForwardAhv* _Right)
    {
        // If the source flag is zero, nothing is written, so the target keeps both its previous
        // contents and its previous flag.
        if ((*(sbyte*)((byte*)((byte*)_Right + 12))) != default(sbyte))
        {
            // The range is copied before the target flag is set, so the target reports a value
            // only after its contents are in place.
            CopyEnumRange((NativeStd.EnumRangeHelper*)target, (NativeStd.EnumRangeHelper*)_Right);
            *(sbyte*)((byte*)((byte*)target + 12)) = 1;
        }
    }
    /// <summary>
    /// Numeric cast from the native trigger mode to the managed enum.
    /// </summary>
    internal static FenleZo.BarcodeTriggerModeEnum ToManagedBarcodeTriggerMode(fenlezo.BarcodeTriggerModeEnum @managed)
    {
        return (FenleZo.BarcodeTriggerModeEnum)@managed;
    }
    /// <summary>
    /// Stores the trigger mode in the value slot and sets the has-value byte to 1, in the same
    /// layout as the other enum optionals.
    /// </summary>
    internal static NativeStd.NativeBarcodeTriggerMode* ToNativeBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* target, fenlezo.BarcodeTriggerModeEnum* _Right)
    {
        *(int*)((byte*)target) = *(int*)((byte*)_Right);
        *(sbyte*)((byte*)((byte*)target + 4)) = 1;
        return target;
    }
    /// <summary>
    /// Managed-to-native cast that keeps the number.
    /// </summary>
    internal static fenlezo.BarcodeTriggerModeEnum ToUnmanagedBarcodeTriggerMode(FenleZo.BarcodeTriggerModeEnum @managed)
    {
        return (fenlezo.BarcodeTriggerModeEnum)@managed;
    }
    /// <summary>
    /// Converts a native optional list of barcode formats into a managed array. The has-value byte
    /// at offset 12 chooses the path: when it is set, the range starting at offset 0 is converted;
    /// when it is clear, the result is a null array rather than an empty one.
    /// </summary>
    internal static FenleZo.ScannerBarcodeFormatEnum[] FromNativeScannerBarcodeFormats(NativeStd.NativeScannerBarcodeFormats* @native)
    {
        return (*(sbyte*)((byte*)((byte*)@native + 12))) != default(sbyte) ? ConvertScannerBarcodeFormatArray((NativeStd.EnumRangeHelper*)@native) : default(FenleZo.ScannerBarcodeFormatEnum[]);
    }
    /// <summary>
    /// The handle's first field holds the scanner manager pointer, and this reads it out without
    /// checking it.
    /// </summary>
    internal static fenlezo.ScannerManager* GetScannerManager(NativeStd.NativeScannerManagerHandle* handle)
    {
        return *(fenlezo.ScannerManager**)handle;
    }
    /// <summary>
    /// Reads the device scanner interface pointer stored at the start of the handle.
    /// </summary>
    internal static fenlezo.DeviceScannerInterface* GetDeviceScanner(NativeStd.NativeDeviceScannerHandle* handle)
    {
        return *(fenlezo.DeviceScannerInterface**)handle;
    }
    /// <summary>
    /// MarshalAs U1 makes the bool cross to native callers as a single byte. Only the first 32-bit
    /// integer of each handle is compared, so two handles whose leading ints are both 7 count as
    /// equal even if their later bytes differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BasketHandlesEqual(NativeStd.NativeDeviceScannerHandle* _Left, NativeStd.NativeDeviceScannerHandle* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Compares the leading int of each handle, under the same single-byte bool rule.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ScannerHandlesEqual(NativeStd.NativeHandleWa* _Left, NativeStd.NativeHandleWa* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ScannerManagerHandlesEqual(NativeStd.NativeScannerManagerHandle* _Left, NativeStd.NativeScannerManagerHandle* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Forwards to the destroy routine for the barcode configuration. The other one-line Release
    /// helpers in this file forward to their own destroy routines in the same way.
    /// </summary>
    internal static void ReleaseBarcodeConfig(fenlezo.BarcodeConfig* _Obj)
    {
        DestroyBarcodeConfig(_Obj);
    }
    /// <summary>
    /// Hands the enum range buffer to its destroy routine.
    /// </summary>
    internal static void ReleaseBuffer(NativeStd.EnumRangeHelper* _Obj)
    {
        DestroyEnumRange(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReaderHandlesEqual(NativeStd.NativeHandleVv* _Left, NativeStd.NativeHandleVv* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualVe(NativeStd.NativeHandleVe* _Left, NativeStd.NativeHandleVe* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualVd(NativeStd.FlagBox01* _Left, NativeStd.FlagBox01* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Releases the deferred state buffer through its destroy routine.
    /// </summary>
    internal static void ReleaseBarcodeConfigHandle(NativeStd.DeferredStateBuffer* _Obj)
    {
        DestroyDeferredStateBuffer(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReportHandlesEqual(NativeStd.FlagBox02* _Left, NativeStd.FlagBox02* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    internal static void ReleaseReaderParameters(fenlezo.ReaderParameters* _Obj)
    {
        DestroyReaderParameters(_Obj);
    }
    internal static void ReleaseCommandHandle(NativeStd.DeferredReaderState* _Obj)
    {
        DestroyDeferredReaderState(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUy(NativeStd.FlagBox03* _Left, NativeStd.FlagBox03* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Releases only the optional string map inside a device management command. That map lives in
    /// a block at offset 4 of the command.
    /// </summary>
    internal static void ReleaseDeviceCommand(fenlezo.DeviceManagementCommand* _Obj)
    {
        NativeStd.NativeCommandBlock* _Val1 = ((NativeStd.NativeCommandBlock*)((byte*)_Obj + 4));
        // The byte at offset 32 of the inner block, which is 36 bytes into the command, marks
        // whether the map holds a value. When that byte is zero, nothing is destroyed.
        if ((*(sbyte*)((byte*)_Val1 + 32)) != default(sbyte))
        {
            DestroyStringMap((NativeStd.NativeStringMap*)_Val1);
        }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUr(NativeStd.FlagBox04* _Left, NativeStd.FlagBox04* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUq(NativeStd.FlagBox05* _Left, NativeStd.FlagBox05* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUo(NativeStd.NativeDisplayOutput* _Left, NativeStd.NativeDisplayOutput* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUn(NativeStd.DisplayStateHandleHolder* _Left, NativeStd.DisplayStateHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Compares early-capture handles by their first 32-bit value; this is the same layout that
    /// FromNativeBasketManager tests against zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BasketHandlesEqualUj(NativeStd.EarlyCaptureHandleHolder* _Left, NativeStd.EarlyCaptureHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUi(NativeStd.FlagBox09* _Left, NativeStd.FlagBox09* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUd(NativeStd.BluetoothHandleHolder* _Left, NativeStd.BluetoothHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUb(NativeStd.FlagBox11* _Left, NativeStd.FlagBox11* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualUa(NativeStd.NativeHandleUa* _Left, NativeStd.NativeHandleUa* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTz(NativeStd.FlagBox12* _Left, NativeStd.FlagBox12* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    internal static void ReleaseDeviceInformation(fenlezo.PsdkDeviceInformation* _Obj)
    {
        DestroyDeviceInformation(_Obj);
    }
    internal static void ReleaseTerminalPaymentConfig(fenlezo.TerminalPaymentConfig* _Obj)
    {
        DestroyTerminalPaymentConfig(_Obj);
    }
    internal static NativeStd.MerchantAllocator* IdentityAso(NativeStd.MerchantAllocator* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Exchanges a stored merchant pointer: the pointer read from _New_val is written into _Val,
    /// and the old one is returned. For example, with A in _Val and B in _New_val, afterwards _Val
    /// holds B, the return value is A and _New_val still holds B.
    /// </summary>
    internal static fenlezo.Merchant* SwapMerchantPointer(fenlezo.Merchant** _Val, void** _New_val)
    {
        fenlezo.Merchant* _Tmp = *(fenlezo.Merchant**)_Val;
        *(fenlezo.Merchant**)((byte*)_Val) = *(fenlezo.Merchant**)(((byte*)_New_val));
        return _Tmp;
    }
    /// <summary>
    /// Fills a three-pointer block from the three source slots. The value from first goes to offset
    /// 0, last to offset 4 and end to offset 8. The target pointer is returned.
    /// </summary>
    internal static NativeStd.AsoCast* MakeMerchantPair(NativeStd.AsoCast* target, NativeStd._One_then_variadic_args_t tag, NativeStd.MerchantAllocator* _Val1, fenlezo.Merchant** first, fenlezo.Merchant** last, fenlezo.Merchant** end)
    {
        *(fenlezo.Merchant**)((byte*)target) = *(fenlezo.Merchant**)(first);
        *(fenlezo.Merchant**)((byte*)target + 4) = *(fenlezo.Merchant**)(last);
        *(fenlezo.Merchant**)((byte*)target + 8) = *(fenlezo.Merchant**)(end);
        return target;
    }
    internal static void ReleaseMerchantConfig(NativeStd.AllowedPendingSafAmountHelper* _Obj)
    {
        DestroyAllowedPendingSafAmountHelper(_Obj);
    }
    internal static NativeStd.AlternativePaymentMethodAllocator* IdentityAsp(NativeStd.AlternativePaymentMethodAllocator* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same exchange as SwapMerchantPointer, applied to alternative payment method pointers: it
    /// stores the new pointer and returns the old one.
    /// </summary>
    internal static fenlezo.AlternativePaymentMethod* SwapAlternativePaymentMethodPointer(fenlezo.AlternativePaymentMethod** _Val, void** _New_val)
    {
        fenlezo.AlternativePaymentMethod* _Tmp = *(fenlezo.AlternativePaymentMethod**)_Val;
        *(fenlezo.AlternativePaymentMethod**)((byte*)_Val) = *(fenlezo.AlternativePaymentMethod**)(((byte*)_New_val));
        return _Tmp;
    }
    /// <summary>
    /// Writes first, last and end into consecutive 4-byte slots at offsets 0, 4 and 8 of the
    /// target.
    /// </summary>
    internal static NativeStd.AspCast* MakeAlternativePaymentMethodPair(NativeStd.AspCast* target, NativeStd._One_then_variadic_args_t tag, NativeStd.AlternativePaymentMethodAllocator* _Val1, fenlezo.AlternativePaymentMethod** first, fenlezo.AlternativePaymentMethod** last, fenlezo.AlternativePaymentMethod** end)
    {
        *(fenlezo.AlternativePaymentMethod**)((byte*)target) = *(fenlezo.AlternativePaymentMethod**)(first);
        *(fenlezo.AlternativePaymentMethod**)((byte*)target + 4) = *(fenlezo.AlternativePaymentMethod**)(last);
        *(fenlezo.AlternativePaymentMethod**)((byte*)target + 8) = *(fenlezo.AlternativePaymentMethod**)(end);
        return target;
    }
    internal static NativeStd.AcquirerAllocator* IdentityAsq(NativeStd.AcquirerAllocator* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Exchanges the stored acquirer pointer for the one read from _New_val and returns the
    /// previous pointer.
    /// </summary>
    internal static fenlezo.Acquirer* SwapAcquirerPointer(fenlezo.Acquirer** _Val, void** _New_val)
    {
        fenlezo.Acquirer* _Tmp = *(fenlezo.Acquirer**)_Val;
        *(fenlezo.Acquirer**)((byte*)_Val) = *(fenlezo.Acquirer**)(((byte*)_New_val));
        return _Tmp;
    }
    /// <summary>
    /// Builds the acquirer three-pointer block using the same 0, 4 and 8 offsets as the merchant
    /// and payment method versions.
    /// </summary>
    internal static NativeStd.AsqCast* MakeAcquirerPair(NativeStd.AsqCast* target, NativeStd._One_then_variadic_args_t tag, NativeStd.AcquirerAllocator* _Val1, fenlezo.Acquirer** first, fenlezo.Acquirer** last, fenlezo.Acquirer** end)
    {
        *(fenlezo.Acquirer**)((byte*)target) = *(fenlezo.Acquirer**)(first);
        *(fenlezo.Acquirer**)((byte*)target + 4) = *(fenlezo.Acquirer**)(last);
        *(fenlezo.Acquirer**)((byte*)target + 8) = *(fenlezo.Acquirer**)(end);
        return target;
    }
    /// <summary>
    /// Releases reconciliation data by destroying the underlying native byte buffer.
    /// </summary>
    internal static void ReleaseReconciliation(NativeStd.NativeByteBuffer* _Obj)
    {
        DestroyNativeByteBuffer(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTn(NativeStd.FlagBox15* _Left, NativeStd.FlagBox15* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTj(NativeStd.FlagBox13* _Left, NativeStd.FlagBox13* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTi(NativeStd.FlagBox14* _Left, NativeStd.FlagBox14* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTh(NativeStd.AcquirerHandleHolder* _Left, NativeStd.AcquirerHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTg(NativeStd.ContactlessHandleHolder* _Left, NativeStd.ContactlessHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualTf(NativeStd.ContactHandleHolder* _Left, NativeStd.ContactHandleHolder* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSy(NativeStd.FlagBox18* _Left, NativeStd.FlagBox18* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSx(NativeStd.FlagBox19* _Left, NativeStd.FlagBox19* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSw(NativeStd.FlagBox20* _Left, NativeStd.FlagBox20* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSv(NativeStd.FlagBox21* _Left, NativeStd.FlagBox21* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSu(NativeStd.FlagBox22* _Left, NativeStd.FlagBox22* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSt(NativeStd.FlagBox23* _Left, NativeStd.FlagBox23* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSs(NativeStd.FlagBox24* _Left, NativeStd.FlagBox24* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Reconciliation list event handles are equal when their leading ints match; no other fields
    /// are compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSp(NativeStd.NativeReconciliationsListEvent* _Left, NativeStd.NativeReconciliationsListEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSo(NativeStd.Item* _Left, NativeStd.Item* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Passes the buffer to DestroyBufferCoreA, the routine that matches its type.
    /// </summary>
    internal static void ReleaseCardholderPinConfig(NativeStd.BufferCoreA* _Obj)
    {
        DestroyBufferCoreA(_Obj);
    }
    internal static void ReleaseTerminalConfig(NativeStd.BufferCoreB* _Obj)
    {
        DestroyBufferCoreB(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSn(NativeStd.NativeReconciliationEvent* _Left, NativeStd.NativeReconciliationEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSm(NativeStd.NativeHandleSm* _Left, NativeStd.NativeHandleSm* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Destroys the native reconciliation summary in place.
    /// </summary>
    internal static void ReleaseReconciliationSummary(fenlezo.ReconciliationSummary* _Obj)
    {
        DestroyReconciliationSummary(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSk(NativeStd.NativeReceiptDeliveryMethodEvent* _Left, NativeStd.NativeReceiptDeliveryMethodEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSi(NativeStd.NativePrintEvent* _Left, NativeStd.NativePrintEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSh(NativeStd.NativePinEvent* _Left, NativeStd.NativePinEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Destroys the cardholder PIN object through its native routine.
    /// </summary>
    internal static void ReleaseCardholderPin(fenlezo.CardholderPin* _Obj)
    {
        DestroyCardholderPin(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSe(NativeStd.FlagBox30* _Left, NativeStd.FlagBox30* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSd(NativeStd.NativeNotificationEvent* _Left, NativeStd.NativeNotificationEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    internal static void ReleaseNavigatorConfig(NativeStd.BufferCoreC* _Obj)
    {
        DestroyBufferCoreC(_Obj);
    }
    internal static void ReleaseHostConfig(NativeStd.BufferCoreD* _Obj)
    {
        DestroyBufferCoreD(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualSc(NativeStd.FlagBox32* _Left, NativeStd.FlagBox32* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    internal static void ReleaseNavigatorSettings(fenlezo.NavigatorSettings* _Obj)
    {
        DestroyNavigatorSettings(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRu(NativeStd.NativeHandleRu* _Left, NativeStd.NativeHandleRu* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRt(NativeStd.NativeHandleD* _Left, NativeStd.NativeHandleD* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Compares blocks by their first 32-bit field alone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRs(NativeStd.Block* _Left, NativeStd.Block* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRr(NativeStd.NativeHandleF* _Left, NativeStd.NativeHandleF* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRq(NativeStd.NativeFinalizeHandle* _Left, NativeStd.NativeFinalizeHandle* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRp(NativeStd.NativeAuthorizationHandle* _Left, NativeStd.NativeAuthorizationHandle* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Destroys the host transaction. The host sales, payment and payment context helpers that
    /// follow do the same for their own types.
    /// </summary>
    internal static void ReleaseHostTransaction(fenlezo.HostTransaction* _Obj)
    {
        DestroyHostTransaction(_Obj);
    }
    internal static void ReleaseHostSalesData(fenlezo.HostSalesData* _Obj)
    {
        DestroyHostSalesData(_Obj);
    }
    internal static void ReleaseHostPaymentData(fenlezo.HostPaymentData* _Obj)
    {
        DestroyHostPaymentData(_Obj);
    }
    internal static void ReleaseHostPaymentContext(fenlezo.HostPaymentContext* _Obj)
    {
        DestroyHostPaymentContext(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualRd(NativeStd.NativeDeviceVitalsInformationEvent* _Left, NativeStd.NativeDeviceVitalsInformationEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Only the field group that starts 44 bytes into the vitals object is destroyed. Data before
    /// that offset is not touched here.
    /// </summary>
    internal static void ReleaseDeviceVitals(fenlezo.DeviceVitals* _Obj)
    {
        DestroyDeviceVitalsFields((NativeStd.DeviceVitalsFieldsTarget*)((byte*)_Obj + 44));
    }
    /// <summary>
    /// Destroys the host status with a second argument of 0. That argument is fixed here, so
    /// callers cannot pass another value through this helper.
    /// </summary>
    internal static void ReleaseHostStatus(fenlezo.HostStatus* _Obj)
    {
        DestroyHostStatus(_Obj, 0U);
    }
    /// <summary>
    /// Returns the host status allocator pointer unchanged.
    /// </summary>
    internal static NativeStd.HostStatusAllocator* IdentityAum(NativeStd.HostStatusAllocator* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Stores the host status pointer read from _New_val into _Val and returns the pointer that was
    /// there before.
    /// </summary>
    internal static fenlezo.HostStatus* SwapHostStatusPointer(fenlezo.HostStatus** _Val, void** _New_val)
    {
        fenlezo.HostStatus* _Tmp = *(fenlezo.HostStatus**)_Val;
        *(fenlezo.HostStatus**)((byte*)_Val) = *(fenlezo.HostStatus**)(((byte*)_New_val));
        return _Tmp;
    }
    /// <summary>
    /// Fills the host status three-pointer block at offsets 0, 4 and 8 from first, last and end,
    /// then returns target.
    /// </summary>
    internal static NativeStd.AumCast* MakeHostStatusPair(NativeStd.AumCast* target, NativeStd._One_then_variadic_args_t tag, NativeStd.HostStatusAllocator* _Val1, fenlezo.HostStatus** first, fenlezo.HostStatus** last, fenlezo.HostStatus** end)
    {
        *(fenlezo.HostStatus**)((byte*)target) = *(fenlezo.HostStatus**)(first);
        *(fenlezo.HostStatus**)((byte*)target + 4) = *(fenlezo.HostStatus**)(last);
        *(fenlezo.HostStatus**)((byte*)target + 8) = *(fenlezo.HostStatus**)(end);
        return target;
    }
    /// <summary>
    /// Device management event handles compare by their leading 32-bit value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQx(NativeStd.NativeDeviceManagementEvent* _Left, NativeStd.NativeDeviceManagementEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQv(NativeStd.NativeConfigurationRequestEvent* _Left, NativeStd.NativeConfigurationRequestEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQu(NativeStd.NativeConfigurationEventResponse* _Left, NativeStd.NativeConfigurationEventResponse* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQt(NativeStd.NativeCommerceEvent* _Left, NativeStd.NativeCommerceEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQs(NativeStd.NativeCardInformationReceivedEvent* _Left, NativeStd.NativeCardInformationReceivedEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Destroys the native loyalty account object.
    /// </summary>
    internal static void ReleaseLoyaltyAccount(fenlezo.LoyaltyAccount* _Obj)
    {
        DestroyLoyaltyAccount(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQq(NativeStd.NativeBasketEvent* _Left, NativeStd.NativeBasketEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQo(NativeStd.NativeBasketItem* _Left, NativeStd.NativeBasketItem* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQl(NativeStd.NativeBasketAdjustedEvent* _Left, NativeStd.NativeBasketAdjustedEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQk(NativeStd.NativeBasketAdjustedEventResponse* _Left, NativeStd.NativeBasketAdjustedEventResponse* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQj(NativeStd.NativeBasketAdjustment* _Left, NativeStd.NativeBasketAdjustment* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQi(NativeStd.NativeAmountAdjustedEvent* _Left, NativeStd.NativeAmountAdjustedEvent* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Forwards the loyalty block to DestroyAmuBlock.
    /// </summary>
    internal static void ReleaseLoyalty(NativeStd.AmuBlockTarget* _Obj)
    {
        DestroyAmuBlock(_Obj);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQh(NativeStd.NativeAmountAdjustedEventResponse* _Left, NativeStd.NativeAmountAdjustedEventResponse* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQg(NativeStd.NativeBlockFour* _Left, NativeStd.NativeBlockFour* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQf(NativeStd.NativeBlockThree* _Left, NativeStd.NativeBlockThree* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Baskets count as equal when their first ints match, regardless of their contents.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQb(NativeStd.NativeBasket* _Left, NativeStd.NativeBasket* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualQa(NativeStd.NativeBlockOne* _Left, NativeStd.NativeBlockOne* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualPv(NativeStd.NativeMerchandise* _Left, NativeStd.NativeMerchandise* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualPu(NativeStd.NativeModifier* _Left, NativeStd.NativeModifier* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualPt(NativeStd.NativeDonation* _Left, NativeStd.NativeDonation* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Destroys the block used for host transaction configuration. The sales, payment and payment
    /// context config helpers below do the same for their own block types.
    /// </summary>
    internal static void ReleaseHostTransactionConfig(NativeStd.BczBlockTarget* _Obj)
    {
        DestroyBczBlock(_Obj);
    }
    internal static void ReleaseHostSalesConfig(NativeStd.BdaBlockTarget* _Obj)
    {
        DestroyBdaBlock(_Obj);
    }
    internal static void ReleaseHostPaymentConfig(NativeStd.BdbBlockTarget* _Obj)
    {
        DestroyBdbBlock(_Obj);
    }
    internal static void ReleaseHostPaymentContextConfig(NativeStd.BdcBlockTarget* _Obj)
    {
        DestroyBdcBlock(_Obj);
    }
    /// <summary>
    /// Payment handles are compared only by their leading 32-bit integer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HandlesEqualPs(NativeStd.NativePayment* _Left, NativeStd.NativePayment* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Releases the customer configuration by destroying its element buffer.
    /// </summary>
    internal static void ReleaseCustomerConfig(NativeStd.ElementBuffer* _Obj)
    {
        DestroyElementBuffer(_Obj);
    }
    /// <summary>
    /// Returns the element allocator pointer as given.
    /// </summary>
    internal static NativeStd.ElementAllocator* IdentityAvx(NativeStd.ElementAllocator* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Exchanges a stored NativeString pointer: it writes the pointer read from _New_val into _Val
    /// and returns the previous pointer, leaving _New_val unchanged.
    /// </summary>
    internal static NativeStd.NativeString* SwapCyPointer(NativeStd.NativeString** _Val, void** _New_val)
    {
        NativeStd.NativeString* _Tmp = *(NativeStd.NativeString**)_Val;
        *(NativeStd.NativeString**)((byte*)_Val) = *(NativeStd.NativeString**)(((byte*)_New_val));
        return _Tmp;
    }
}
