/*
 * Bridges native data into managed code through raw pointer arithmetic, with pointer-sized fields
 * read and written as 32-bit ints. Optional enum values are written as an int at offset 0 plus a
 * one-byte flag at offset 4 set to 1. Larger optional payloads are filled by a move helper, and
 * their flag is set at a fixed offset after the payload. Native ranges, held as a begin pointer at
 * offset 0 and an end pointer at offset 4, are walked at a fixed stride into new managed arrays.
 * Other methods fill two-slot holders, release a reference count found at a fixed offset, zero the
 * slots of an empty container, or return their argument unchanged.
 */
using FenleZo;

internal partial class Module1
{
    /// <summary>
    /// Fills an optional enum slot in place: the enum's integer value goes in bytes 0 to 3 and byte
    /// 4 becomes 1, which marks the slot as holding a value. For example, a value of 2 leaves 2 in
    /// the first int and 1 in the flag byte. The inPlace argument is never read and only picks this
    /// overload. The same target pointer is returned so the call can be used as an expression.
    /// </summary>
    internal static unsafe NativeStd.FallbackCodeHandle* CreateOptionalFallbackCode (NativeStd.FallbackCodeHandle* target, NativeStd.in_place_t inPlace, fenlezo.FallbackCode * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns the pointer exactly as given, with no copy, dereference or null check, so a null
    /// argument comes back as null.
    /// </summary>
    internal static unsafe fenlezo.FallbackReason* PassThroughFallbackReasonPointer (fenlezo.FallbackReason* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Uses the same five-byte layout as CreateOptionalFallbackCode: the reason's int value at
    /// offset 0, then the flag byte at offset 4 set to 1. The value is read through the pointer, so
    /// value must point to a readable enum.
    /// </summary>
    internal static unsafe NativeStd.FallbackReasonHandle* CreateOptionalFallbackReason (NativeStd.FallbackReasonHandle* target, NativeStd.in_place_t inPlace, fenlezo.FallbackReason * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Identity helper; the result is the same address the caller passed.
    /// </summary>
    internal static unsafe fenlezo.MerchantPresent* PassThroughMerchantPresentPointer (fenlezo.MerchantPresent* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the merchant-present value as a 32-bit int, then sets the flag byte at offset 4. The
    /// flag is written after the value, so once this returns the slot reads as engaged with a valid
    /// payload.
    /// </summary>
    internal static unsafe NativeStd.MerchantPresentHandle* CreateOptionalMerchantPresent (NativeStd.MerchantPresentHandle* target, NativeStd.in_place_t inPlace, fenlezo.MerchantPresent * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument; the pointed-to context is neither read nor changed.
    /// </summary>
    internal static unsafe fenlezo.HostPaymentContext* PassThroughHostPaymentContextPointer (fenlezo.HostPaymentContext* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Identity helper for the card encryption type pointer.
    /// </summary>
    internal static unsafe fenlezo.CardEncryptionType* PassThroughCardEncryptionTypePointer (fenlezo.CardEncryptionType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Builds an engaged optional card encryption type in the caller's storage; target must have at
    /// least five writable bytes, covering the int at offset 0 and the flag at offset 4.
    /// </summary>
    internal static unsafe NativeStd.CardEncryptionTypeHandle* CreateOptionalCardEncryptionType (NativeStd.CardEncryptionTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.CardEncryptionType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns the instrument type pointer unchanged.
    /// </summary>
    internal static unsafe fenlezo.InstrumentType* PassThroughInstrumentTypePointer (fenlezo.InstrumentType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the instrument type as an int at offset 0 and the engaged flag at offset 4. No bytes
    /// past offset 4 are touched, so any padding in target keeps its previous contents.
    /// </summary>
    internal static unsafe NativeStd.InstrumentTypeHandle* CreateOptionalInstrumentType (NativeStd.InstrumentTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.InstrumentType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.HostPaymentData* PassThroughHostPaymentDataPointer (fenlezo.HostPaymentData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.HostSalesData* PassThroughHostSalesDataPointer (fenlezo.HostSalesData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.HostTransaction* PassThroughHostTransactionPointer (fenlezo.HostTransaction* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.NavigatorAccessibilityMode* PassThroughNavigatorAccessibilityModePointer (fenlezo.NavigatorAccessibilityMode* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same in-place optional layout: the accessibility mode's int value, then the flag byte set to
    /// 1. Calling it twice on the same target overwrites both fields and leaves the slot engaged.
    /// </summary>
    internal static unsafe NativeStd.NavigatorAccessibilityModeHandle* CreateOptionalNavigatorAccessibilityMode (NativeStd.NavigatorAccessibilityModeHandle* target, NativeStd.in_place_t inPlace, fenlezo.NavigatorAccessibilityMode * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.NavigatorSettings* PassThroughNavigatorSettingsPointer (fenlezo.NavigatorSettings* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.NotificationType* PassThroughNotificationTypePointer (fenlezo.NotificationType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Marks the notification type optional as present after copying the enum value into its first
    /// four bytes; target is returned.
    /// </summary>
    internal static unsafe NativeStd.NotificationTypeHandle* CreateOptionalNotificationType (NativeStd.NotificationTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.NotificationType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.PendingReversalTotals* PassThroughPendingReversalTotalsPointer (fenlezo.PendingReversalTotals* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.SafTotals* PassThroughSafTotalsPointer (fenlezo.SafTotals* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.SafUploadState* PassThroughSafUploadStatePointer (fenlezo.SafUploadState* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the upload state as an int and sets the flag byte at offset 4 to 1, the same layout
    /// the other CreateOptional helpers use.
    /// </summary>
    internal static unsafe NativeStd.SafUploadStateHandle* CreateOptionalSafUploadState (NativeStd.SafUploadStateHandle* target, NativeStd.in_place_t inPlace, fenlezo.SafUploadState * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Reads the range bounds from array: begin is the int at offset 0 and end is the int at offset
    /// 4, both used as addresses. The element count is the byte span divided by the 56-byte stride.
    /// For example, begin 1000 and end 1168 span 168 bytes and give 3 elements. When begin equals
    /// end, the array is empty and the loop never runs. The loop stops only when item equals end
    /// exactly, so the span must be a multiple of 56.
    /// </summary>
    internal static unsafe FenleZo.SafTotals[] ConvertSafTotalsArray (NativeStd.BufferCoreD* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.SafTotals[] result = new FenleZo.SafTotals[(end - begin) / 56];
        int index = 0;
        // Each native element is turned into a managed SafTotals through the explicit conversion
        // from the native pointer, written at the next index in order.
        for (fenlezo.SafTotals* item = (fenlezo.SafTotals*) begin; item != (fenlezo.SafTotals*) end; item = (fenlezo.SafTotals*) ((byte*) item + 56))
            result[index++] = (FenleZo.SafTotals) item;

        return result;
    }

    /// <summary>
    /// Same range walk as ConvertSafTotalsArray, also at a 56-byte stride. A 112-byte span, for
    /// example, yields two PendingReversalTotals, converted in native order.
    /// </summary>
    internal static unsafe FenleZo.PendingReversalTotals[] ConvertPendingReversalTotalsArray (NativeStd.BufferCoreC* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.PendingReversalTotals[] result = new FenleZo.PendingReversalTotals[(end - begin) / 56];
        int index = 0;
        for (fenlezo.PendingReversalTotals* item = (fenlezo.PendingReversalTotals*) begin; item != (fenlezo.PendingReversalTotals*) end; item = (fenlezo.PendingReversalTotals*) ((byte*) item + 56))
            result[index++] = (FenleZo.PendingReversalTotals) item;

        return result;
    }

    internal static unsafe fenlezo.EncryptedData* PassThroughEncryptedDataPointer (fenlezo.EncryptedData* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.CardholderPin* PassThroughCardholderPinPointer (fenlezo.CardholderPin* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.DeliveryMethod* PassThroughDeliveryMethodPointer (fenlezo.DeliveryMethod* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.DeliveryMethodHandle* CreateOptionalDeliveryMethod (NativeStd.DeliveryMethodHandle* target, NativeStd.in_place_t inPlace, fenlezo.DeliveryMethod * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.ReconciliationSummary* PassThroughReconciliationSummaryPointer (fenlezo.ReconciliationSummary* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Walks the begin/end range at a 272-byte stride. For example, a 544-byte span gives two
    /// managed ReconciliationSummary entries. Each entry is produced by the explicit conversion
    /// from the native element pointer.
    /// </summary>
    internal static unsafe FenleZo.ReconciliationSummary[] ConvertReconciliationSummaryArray (NativeStd.BufferCoreB* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.ReconciliationSummary[] result = new FenleZo.ReconciliationSummary[(end - begin) / 272];
        int index = 0;
        for (fenlezo.ReconciliationSummary* item = (fenlezo.ReconciliationSummary*) begin; item != (fenlezo.ReconciliationSummary*) end; item = (fenlezo.ReconciliationSummary*) ((byte*) item + 272))
            result[index++] = (FenleZo.ReconciliationSummary) item;

        return result;
    }

    /// <summary>
    /// Each element is an 8-byte slot, so the count is the byte span shifted right by 3. For
    /// example, 24 bytes gives 3 slots. A slot whose first int is zero becomes null in the result.
    /// Any other slot is wrapped in a new ReconciliationTotal built from the slot's address, so the
    /// array can mix objects and nulls.
    /// </summary>
    internal static unsafe FenleZo.ReconciliationTotal[] ConvertReconciliationTotalArray (NativeStd.BufferCoreA* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.ReconciliationTotal[] result = new FenleZo.ReconciliationTotal[(end - begin) >> 3];
        int index = 0;
        for (NativeStd.NativeHandleSm* item = (NativeStd.NativeHandleSm*) begin; item != (NativeStd.NativeHandleSm*) end; item = (NativeStd.NativeHandleSm*) ((byte*) item + 8))
            result[index++] = (*(int*) item != 0 ? new FenleZo.ReconciliationTotal (item) : null);

        return result;
    }

    /// <summary>
    /// A zero first int in the native item yields null. Otherwise a new Reconciliation is created
    /// from the item's address.
    /// </summary>
    internal static unsafe FenleZo.Reconciliation ConvertReconciliation (NativeStd.Item* native)
    {
        return (*(int*) native != 0 ? new FenleZo.Reconciliation (native) : null);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.ScannerBarcodeFormatEnum* PassThroughScannerBarcodeFormatPointer (fenlezo.ScannerBarcodeFormatEnum* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Engaged optional for a barcode format: the int value at offset 0 and the flag at offset 4.
    /// </summary>
    internal static unsafe NativeStd.ScannerBarcodeFormatHandle* CreateOptionalScannerBarcodeFormat (NativeStd.ScannerBarcodeFormatHandle* target, NativeStd.in_place_t inPlace, fenlezo.ScannerBarcodeFormatEnum * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.InputSubcommand* PassThroughInputSubcommandPointer (fenlezo.InputSubcommand* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the subcommand value and sets the present flag; the return value is target itself.
    /// </summary>
    internal static unsafe NativeStd.InputSubcommandHandle* CreateOptionalInputSubcommand (NativeStd.InputSubcommandHandle* target, NativeStd.in_place_t inPlace, fenlezo.InputSubcommand * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.InputType* PassThroughInputTypePointer (fenlezo.InputType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same int-plus-flag layout for the input type optional.
    /// </summary>
    internal static unsafe NativeStd.InputTypeHandle* CreateOptionalInputType (NativeStd.InputTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.InputType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.AvsCscValue* PassThroughAvsCscValuePointer (fenlezo.AvsCscValue* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the value as an int at offset 0 and sets byte 4 to 1 in the caller's storage.
    /// </summary>
    internal static unsafe NativeStd.AvsCscValueHandle* CreateOptionalAvsCscValue (NativeStd.AvsCscValueHandle* target, NativeStd.in_place_t inPlace, fenlezo.AvsCscValue * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.AvsCscResult* PassThroughAvsCscResultPointer (fenlezo.AvsCscResult* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.CharacterMaskType* PassThroughCharacterMaskTypePointer (fenlezo.CharacterMaskType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies the mask type into the first four bytes, then marks the optional engaged at offset 4.
    /// </summary>
    internal static unsafe NativeStd.CharacterMaskTypeHandle* CreateOptionalCharacterMaskType (NativeStd.CharacterMaskTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.CharacterMaskType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.ContentType* PassThroughContentTypePointer (fenlezo.ContentType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same in-place optional layout for the content type.
    /// </summary>
    internal static unsafe NativeStd.ContentTypeHandle* CreateOptionalContentType (NativeStd.ContentTypeHandle* target, NativeStd.in_place_t inPlace, fenlezo.ContentType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Fills a two-slot holder: the adapter address goes in the int at offset 0 and the
    /// reference-count block address in the int at offset 4. Nothing here touches the count itself,
    /// so the caller must already account for the reference this holder keeps.
    /// </summary>
    internal static unsafe void InitCommerceListener2Holder (NativeStd.PaymentStateHandleHolder* a, FenleZo.CommerceListener2Adapter* _Px, NativeStd._Ref_count_base* _Rx)
    {
        *(int*) a = (int) _Px;
        *(int*) ((byte*) a + 4) = (int) _Rx;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.ConnectionStatus* PassThroughConnectionStatusPointer (fenlezo.ConnectionStatus* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the connection status value and the engaged flag byte at offset 4.
    /// </summary>
    internal static unsafe NativeStd.ConnectionStatusStorage* CreateOptionalConnectionStatus (NativeStd.ConnectionStatusStorage* target, NativeStd.in_place_t inPlace, fenlezo.ConnectionStatus * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Same two-slot fill as InitCommerceListener2Holder: the adapter pointer first, then the
    /// reference-count pointer at offset 4. No count is changed.
    /// </summary>
    internal static unsafe void InitConnectionInterfaceHolder (NativeStd.DeviceInfoHandleHolder* a, FenleZo.ConnectionInterfaceAdapter* _Px, NativeStd._Ref_count_base* _Rx)
    {
        *(int*) a = (int) _Px;
        *(int*) ((byte*) a + 4) = (int) _Rx;
    }

    /// <summary>
    /// MoveConstructEmvContact is given the storage cast to the payload type, together with the
    /// source e. Only after that call returns is byte 48, just past the payload, set to 1 to mark
    /// the storage as holding a value. The storage address is returned as an EmvContact pointer.
    /// </summary>
    internal static unsafe fenlezo.EmvContact* ConstructEmvContact (NativeStd.EmvContactStorageFifth* a, fenlezo.EmvContact* e)
    {
        MoveConstructEmvContact ((fenlezo.EmvContact*) a, e);
        *(sbyte*) ((byte*) a + 48) = 1;
        return (fenlezo.EmvContact*) a;
    }

    /// <summary>
    /// Same move-then-flag sequence as ConstructEmvContact, but here the flag byte sits at offset
    /// 36.
    /// </summary>
    internal static unsafe fenlezo.EmvContactless* ConstructEmvContactless (NativeStd.EmvContactlessStorageFifth* a, fenlezo.EmvContactless* e)
    {
        MoveConstructEmvContactless ((fenlezo.EmvContactless*) a, e);
        *(sbyte*) ((byte*) a + 36) = 1;
        return (fenlezo.EmvContactless*) a;
    }

    /// <summary>
    /// MoveConstructAllowedPendingSafAmounts receives the storage and source e; the flag byte at
    /// offset 12 is then set. The storage is returned as the helper type, which
    /// ConvertAllowedPendingSafAmountArray can read as a begin/end range.
    /// </summary>
    internal static unsafe NativeStd.AllowedPendingSafAmountHelper* ConstructPendingSafAmountWrapper (NativeStd.ForwardAfn* a, NativeStd.AllowedPendingSafAmountHelper* e)
    {
        MoveConstructAllowedPendingSafAmounts ((NativeStd.AllowedPendingSafAmountHelper*) a, e);
        *(sbyte*) ((byte*) a + 12) = 1;
        return (NativeStd.AllowedPendingSafAmountHelper*) a;
    }

    /// <summary>
    /// The configuration is moved in by MoveConstructTerminalPaymentConfig, and the flag is then
    /// set at offset 128, just after the payload.
    /// </summary>
    internal static unsafe fenlezo.TerminalPaymentConfig* ConstructTerminalPaymentConfig (NativeStd.ForwardAfs* a, fenlezo.TerminalPaymentConfig* e)
    {
        MoveConstructTerminalPaymentConfig ((fenlezo.TerminalPaymentConfig*) a, e);
        *(sbyte*) ((byte*) a + 128) = 1;
        return (fenlezo.TerminalPaymentConfig*) a;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe fenlezo.AllowedPendingSAFAmount* PassThroughAllowedPendingSafAmountPointer (fenlezo.AllowedPendingSAFAmount* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.Acquirer* PassThroughAcquirerPointer (fenlezo.Acquirer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.AlternativePaymentMethod* PassThroughAlternativePaymentMethodPointer (fenlezo.AlternativePaymentMethod* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.Merchant* PassThroughMerchantPointer (fenlezo.Merchant* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.PaymentDeviceState* PassThroughPaymentDeviceStatePointer (fenlezo.PaymentDeviceState* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the device state value as an int and sets the present flag at offset 4.
    /// </summary>
    internal static unsafe NativeStd.PaymentDeviceStateStorage* CreateOptionalPaymentDeviceState (NativeStd.PaymentDeviceStateStorage* target, NativeStd.in_place_t inPlace, fenlezo.PaymentDeviceState * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.EmvContact* PassThroughEmvContactPointer (fenlezo.EmvContact* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.EmvContactless* PassThroughEmvContactlessPointer (fenlezo.EmvContactless* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The range is walked at a 48-byte stride. For example, a 96-byte span gives two managed
    /// AllowedPendingSAFAmount entries, each made by the explicit conversion from its native
    /// pointer.
    /// </summary>
    internal static unsafe FenleZo.AllowedPendingSAFAmount[] ConvertAllowedPendingSafAmountArray (NativeStd.AllowedPendingSafAmountHelper* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.AllowedPendingSAFAmount[] result = new FenleZo.AllowedPendingSAFAmount[(end - begin) / 48];
        int index = 0;
        for (fenlezo.AllowedPendingSAFAmount* item = (fenlezo.AllowedPendingSAFAmount*) begin; item != (fenlezo.AllowedPendingSAFAmount*) end; item = (fenlezo.AllowedPendingSAFAmount*) ((byte*) item + 48))
            result[index++] = (FenleZo.AllowedPendingSAFAmount) item;

        return result;
    }

    internal static unsafe fenlezo.TerminalPaymentConfig* PassThroughTerminalPaymentConfigPointer (fenlezo.TerminalPaymentConfig* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.PsdkDeviceInformation* PassThroughPsdkDeviceInformationPointer (fenlezo.PsdkDeviceInformation* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.PsdkLogLevel* PassThroughPsdkLogLevelPointer (fenlezo.PsdkLogLevel* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same int-plus-flag layout for the log level optional.
    /// </summary>
    internal static unsafe NativeStd.PsdkLogLevelStorage* CreateOptionalPsdkLogLevel (NativeStd.PsdkLogLevelStorage* target, NativeStd.in_place_t inPlace, fenlezo.PsdkLogLevel * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.Roles* PassThroughRolesPointer (fenlezo.Roles* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Stores the roles value in the first int and marks the slot engaged.
    /// </summary>
    internal static unsafe NativeStd.RolesStorage* CreateOptionalRoles (NativeStd.RolesStorage* target, NativeStd.in_place_t inPlace, fenlezo.Roles * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.BluetoothSetupStatus* PassThroughBluetoothSetupStatusPointer (fenlezo.BluetoothSetupStatus* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same in-place optional layout for the setup status.
    /// </summary>
    internal static unsafe NativeStd.BluetoothSetupStatusStorage* CreateOptionalBluetoothSetupStatus (NativeStd.BluetoothSetupStatusStorage* target, NativeStd.in_place_t inPlace, fenlezo.BluetoothSetupStatus * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.HostDecisionType* PassThroughHostDecisionTypePointer (fenlezo.HostDecisionType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the decision type and sets byte 4 to 1.
    /// </summary>
    internal static unsafe NativeStd.HostDecisionTypeStorage* CreateOptionalHostDecisionType (NativeStd.HostDecisionTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.HostDecisionType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.HostResponseType* PassThroughHostResponseTypePointer (fenlezo.HostResponseType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the response type and sets byte 4 to 1.
    /// </summary>
    internal static unsafe NativeStd.HostResponseTypeStorage* CreateOptionalHostResponseType (NativeStd.HostResponseTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.HostResponseType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.EarlyCaptureOperationType* PassThroughEarlyCaptureOperationTypePointer (fenlezo.EarlyCaptureOperationType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the early capture operation type.
    /// </summary>
    internal static unsafe NativeStd.EarlyCaptureOperationTypeStorage* CreateOptionalEarlyCaptureOperationType (NativeStd.EarlyCaptureOperationTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.EarlyCaptureOperationType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.LoyaltyHandlingType* PassThroughLoyaltyHandlingTypePointer (fenlezo.LoyaltyHandlingType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the loyalty handling type.
    /// </summary>
    internal static unsafe NativeStd.LoyaltyHandlingTypeStorage* CreateOptionalLoyaltyHandlingType (NativeStd.LoyaltyHandlingTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.LoyaltyHandlingType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.DisplayType* PassThroughDisplayTypePointer (fenlezo.DisplayType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the display type.
    /// </summary>
    internal static unsafe NativeStd.DisplayTypeStorage* CreateOptionalDisplayType (NativeStd.DisplayTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.DisplayType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.PinRequestType* PassThroughPinRequestTypePointer (fenlezo.PinRequestType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the PIN request type.
    /// </summary>
    internal static unsafe NativeStd.PinRequestTypeStorage* CreateOptionalPinRequestType (NativeStd.PinRequestTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.PinRequestType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.DeviceManagementCommand* PassThroughDeviceManagementCommandPointer (fenlezo.DeviceManagementCommand* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.EncryptionOptions* PassThroughEncryptionOptionsPointer (fenlezo.EncryptionOptions* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the encryption options value as an int and sets byte 4 to 1; a flags-style value is
    /// stored whole, without any masking.
    /// </summary>
    internal static unsafe NativeStd.EncryptionOptionsStorage* CreateOptionalEncryptionOptions (NativeStd.EncryptionOptionsStorage* target, NativeStd.in_place_t inPlace, fenlezo.EncryptionOptions * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.EncryptionType* PassThroughEncryptionTypePointer (fenlezo.EncryptionType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the encryption type.
    /// </summary>
    internal static unsafe NativeStd.EncryptionTypeStorage* CreateOptionalEncryptionType (NativeStd.EncryptionTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.EncryptionType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.PinType* PassThroughPinTypePointer (fenlezo.PinType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same layout for the PIN type.
    /// </summary>
    internal static unsafe NativeStd.PinTypeStorage* CreateOptionalPinType (NativeStd.PinTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.PinType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// MoveAssignFrom fills the storage from e, and the engaged flag is then set at offset 12.
    /// </summary>
    internal static unsafe NativeStd.DeferredReaderState* ConstructFromSourceAni (NativeStd.ForwardAhe* a, NativeStd.DeferredReaderState* e)
    {
        MoveAssignFrom ((NativeStd.DeferredReaderState*) a, e);
        *(sbyte*) ((byte*) a + 12) = 1;
        return (NativeStd.DeferredReaderState*) a;
    }

    /// <summary>
    /// MoveAssignNativeTree fills the storage from e, and the flag at offset 12 is then set to 1.
    /// </summary>
    internal static unsafe NativeStd.ElementBuffer* ConstructFromSourceAew (NativeStd.ForwardZq* a, NativeStd.ElementBuffer* e)
    {
        MoveAssignNativeTree ((NativeStd.ElementBuffer*) a, e);
        *(sbyte*) ((byte*) a + 12) = 1;
        return (NativeStd.ElementBuffer*) a;
    }

    /// <summary>
    /// MoveTokenParametersVector moves e into the storage, and byte 12 is then marked so the
    /// optional reads as present.
    /// </summary>
    internal static unsafe NativeStd.BczBlockTarget* ConstructFromSourceBcz (NativeStd.BczBlockNativeSix* a, NativeStd.BczBlockTarget* e)
    {
        MoveTokenParametersVector ((NativeStd.BczBlockTarget*) a, e);
        *(sbyte*) ((byte*) a + 12) = 1;
        return (NativeStd.BczBlockTarget*) a;
    }

    internal static unsafe fenlezo.ReaderParameters* PassThroughReaderParametersPointer (fenlezo.ReaderParameters* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.TransactionManagerState* PassThroughTransactionManagerStatePointer (fenlezo.TransactionManagerState* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same int-plus-flag layout for the transaction manager state.
    /// </summary>
    internal static unsafe NativeStd.TransactionManagerStateStorage* CreateOptionalTransactionManagerState (NativeStd.TransactionManagerStateStorage* target, NativeStd.in_place_t inPlace, fenlezo.TransactionManagerState * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.TransactionResult* PassThroughTransactionResultPointer (fenlezo.TransactionResult* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same int-plus-flag layout for the transaction result.
    /// </summary>
    internal static unsafe NativeStd.TransactionResultStorage* CreateOptionalTransactionResult (NativeStd.TransactionResultStorage* target, NativeStd.in_place_t inPlace, fenlezo.TransactionResult * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Stores the scan listener adapter pointer at offset 0 and its reference-count pointer at
    /// offset 4; no count is changed here.
    /// </summary>
    internal static unsafe void InitDeviceScanListenerHolder (NativeStd.NativeDeviceScanListener* a, FenleZo.DeviceScanListenerInterfaceAdapter* _Px, NativeStd._Ref_count_base* _Rx)
    {
        *(int*) a = (int) _Px;
        *(int*) ((byte*) a + 4) = (int) _Rx;
    }

    internal static unsafe fenlezo.LocalizedStringEnum* PassThroughLocalizedStringPointer (fenlezo.LocalizedStringEnum* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same in-place optional layout for the localized string value.
    /// </summary>
    internal static unsafe NativeStd.LocalizedStringStorage* CreateOptionalLocalizedString (NativeStd.LocalizedStringStorage* target, NativeStd.in_place_t inPlace, fenlezo.LocalizedStringEnum * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    internal static unsafe fenlezo.EbtType* PassThroughEbtTypePointer (fenlezo.EbtType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same in-place optional layout for the EBT type.
    /// </summary>
    internal static unsafe NativeStd.EbtTypeStorage* CreateOptionalEbtType (NativeStd.EbtTypeStorage* target, NativeStd.in_place_t inPlace, fenlezo.EbtType * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Same two-slot fill as the other holder initializers: the adapter address, then the
    /// reference-count address.
    /// </summary>
    internal static unsafe void InitKeepaliveHandlerHolder (NativeStd.KeepaliveHandlerHolder* a, FenleZo.KeepaliveHandlerAdapter* _Px, NativeStd._Ref_count_base* _Rx)
    {
        *(int*) a = (int) _Px;
        *(int*) ((byte*) a + 4) = (int) _Rx;
    }

    internal static unsafe fenlezo.BarcodeAutoBeepEnum* PassThroughBarcodeAutoBeepPointer (fenlezo.BarcodeAutoBeepEnum* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Writes the auto-beep value and sets the present flag at offset 4.
    /// </summary>
    internal static unsafe NativeStd.BarcodeAutoBeepStorage* CreateOptionalBarcodeAutoBeep (NativeStd.BarcodeAutoBeepStorage* target, NativeStd.in_place_t inPlace, fenlezo.BarcodeAutoBeepEnum * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// MoveConstructScannerBarcodeFormats moves e into the storage, and the flag at offset 12 is
    /// then set.
    /// </summary>
    internal static unsafe NativeStd.EnumRangeHelper* ConstructFromSourceBct (NativeStd.ForwardAhv* a, NativeStd.EnumRangeHelper* e)
    {
        MoveConstructScannerBarcodeFormats ((NativeStd.EnumRangeHelper*) a, e);
        *(sbyte*) ((byte*) a + 12) = 1;
        return (NativeStd.EnumRangeHelper*) a;
    }

    internal static unsafe fenlezo.BarcodeTriggerModeEnum* PassThroughBarcodeTriggerModePointer (fenlezo.BarcodeTriggerModeEnum* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same int-plus-flag layout for the trigger mode.
    /// </summary>
    internal static unsafe NativeStd.BarcodeTriggerModeStorage* CreateOptionalBarcodeTriggerMode (NativeStd.BarcodeTriggerModeStorage* target, NativeStd.in_place_t inPlace, fenlezo.BarcodeTriggerModeEnum * value)
    {
        *(int*) target = (int) (*value);
        *(sbyte*) ((byte*) target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Elements are 4-byte enum values, so the count is the byte span shifted right by 2. For
    /// example, a 12-byte span gives 3 formats. Each int is cast straight to the managed enum, so
    /// the numbers must match between the native and managed definitions.
    /// </summary>
    internal static unsafe FenleZo.ScannerBarcodeFormatEnum[] ConvertScannerBarcodeFormatArray (NativeStd.EnumRangeHelper* array)
    {
        int end = *(int*) ((byte*) array + 4);
        int begin = *(int*) array;
        FenleZo.ScannerBarcodeFormatEnum[] result = new FenleZo.ScannerBarcodeFormatEnum[(end - begin) >> 2];
        int index = 0;
        for (fenlezo.ScannerBarcodeFormatEnum* item = (fenlezo.ScannerBarcodeFormatEnum*) begin; item != (fenlezo.ScannerBarcodeFormatEnum*) end; item = (fenlezo.ScannerBarcodeFormatEnum*) ((byte*) item + 4))
            result[index++] = (FenleZo.ScannerBarcodeFormatEnum) (*(int*) item);

        return result;
    }

    internal static unsafe fenlezo.BarcodeConfig* PassThroughBarcodeConfigPointer (fenlezo.BarcodeConfig* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe NativeStd.MerchantAllocator* PassThroughAsoPointer (NativeStd.MerchantAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.Merchant** PassThroughMerchantPointerPointer (fenlezo.Merchant** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.AlternativePaymentMethodAllocator* PassThroughAspPointer (NativeStd.AlternativePaymentMethodAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.AlternativePaymentMethod** PassThroughAlternativePaymentMethodPointerPointer (fenlezo.AlternativePaymentMethod** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.AcquirerAllocator* PassThroughAsqPointer (NativeStd.AcquirerAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.Acquirer** PassThroughAcquirerPointerPointer (fenlezo.Acquirer** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.HostStatusAllocator* PassThroughAumPointer (NativeStd.HostStatusAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe fenlezo.HostStatus** PassThroughHostStatusPointerPointer (fenlezo.HostStatus** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.ElementAllocator* PassThroughAvxPointer (NativeStd.ElementAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe NativeStd.NativeString** PassThroughCyPointerPointer (NativeStd.NativeString** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.RawAllocator* PassThroughDxPointer (NativeStd.RawAllocator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe byte** PassThroughBytePointerPointer (byte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.RawAllocator* PassThroughDxPointerAlternate (NativeStd.RawAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The node's value starts 8 bytes into the node, and its counter sits 8 bytes further in, 16
    /// bytes from the node's start. A nonzero counter is passed to ReleaseReference; a zero counter
    /// is skipped. The node is then freed with a size of 20 bytes, so the layout must match how the
    /// node was allocated. The _Al argument is not used.
    /// </summary>
    internal static unsafe void ReleaseSharedBlock (NativeStd.TreeNodeAllocator* _Al, NativeStd.TreeNode* _Ptr)
    {
        NativeStd.NativeKeyNode* value = (NativeStd.NativeKeyNode*) ((byte*) _Ptr + 8);
        uint counter = (uint) (*(int*) ((byte*) value + 8));

        if (counter != 0)
            ReleaseReference (counter);

        delete (_Ptr, 20u);
    }

    /// <summary>
    /// Empty body; the handle is left as it was.
    /// </summary>
    internal static unsafe void ClearBlockPointerHandle (NativeStd.TreeNode** _Obj)
    {
    }

    internal static unsafe NativeStd._Zero_then_variadic_args_t* PassThroughZeroThenVariadicArgsPointer (NativeStd._Zero_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeStd.ListAllocatorHolder* PassThroughBbnPointer (NativeStd.ListAllocatorHolder* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Makes an empty container by zeroing its two pointer slots. Neither _Val1 nor the tag
    /// argument is read.
    /// </summary>
    internal static unsafe NativeStd.NodeSource* InitEmptyContainerFromBbn (NativeStd.NodeSource* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.ListAllocatorHolder* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        return a;
    }

    internal static unsafe NativeStd.ListIteratorView* PassThroughBblPointer (NativeStd.ListIteratorView* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes all three pointer slots, at offsets 0, 4 and 8, leaving an empty container with no
    /// storage.
    /// </summary>
    internal static unsafe NativeStd.ListIteratorSource* InitEmptyContainerFromBbl (NativeStd.ListIteratorSource* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.ListIteratorView* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        *(int*) ((byte*) a + 8) = 0;
        return a;
    }

    internal static unsafe NativeStd.NativeAydCounter* PassThroughAydPointer (NativeStd.NativeAydCounter* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same three-slot zeroing as InitEmptyContainerFromBbl; _Val1 is ignored.
    /// </summary>
    internal static unsafe NativeStd.ListIteratorSource* InitEmptyContainerFromAyd (NativeStd.ListIteratorSource* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.NativeAydCounter* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        *(int*) ((byte*) a + 8) = 0;
        return a;
    }

    /// <summary>
    /// Does nothing; the handle is left untouched.
    /// </summary>
    internal static unsafe void ClearBbiPointerHandle (NativeStd.ListNodeLink** _Obj)
    {
    }

    internal static unsafe NativeStd.ListIteratorRef* PassThroughBbuPointer (NativeStd.ListIteratorRef* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes the two slots at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ListIteratorSource2* InitEmptyBcpFromBbu (NativeStd.ListIteratorSource2* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.ListIteratorRef* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        return a;
    }

    internal static unsafe NativeStd.ListNodeView* PassThroughBbsPointer (NativeStd.ListNodeView* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Zeroes the three slots at offsets 0, 4 and 8.
    /// </summary>
    internal static unsafe NativeStd.ListNodeSource* InitEmptyBbrFromBbs (NativeStd.ListNodeSource* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.ListNodeView* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        *(int*) ((byte*) a + 8) = 0;
        return a;
    }

    internal static unsafe NativeStd.CursoredBrace* PassThroughAynPointer (NativeStd.CursoredBrace* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same three-slot zeroing, ignoring _Val1.
    /// </summary>
    internal static unsafe NativeStd.ListNodeSource* InitEmptyBbrFromAyn (NativeStd.ListNodeSource* a, NativeStd._One_then_variadic_args_t __unnamed000, NativeStd.CursoredBrace* _Val1)
    {
        *(int*) a = 0;
        *(int*) ((byte*) a + 4) = 0;
        *(int*) ((byte*) a + 8) = 0;
        return a;
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    internal static unsafe void ClearBbpPointerHandle (NativeStd.ListNodeRef** _Obj)
    {
    }

    internal static unsafe fenlezo.Merchant* PassThroughMerchantPointerAlternate (fenlezo.Merchant* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe fenlezo.AlternativePaymentMethod* PassThroughAlternativePaymentMethodPointerAlternate (fenlezo.AlternativePaymentMethod* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe fenlezo.Acquirer* PassThroughAcquirerPointerAlternate (fenlezo.Acquirer* _Ptr)
    {
        return _Ptr;
    }

    internal static unsafe NativeStd.ContactHandleHolder* PassThroughTfPointer (NativeStd.ContactHandleHolder* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Reads the reference-count pointer from offset 4 of the holder and, when it is nonzero,
    /// passes it to ReleaseReference. The holder's own memory is not freed, and the allocator
    /// argument is not used.
    /// </summary>
    internal static unsafe void ReleaseTfBuffer (NativeStd.TfAllocator* _Unused, NativeStd.ContactHandleHolder* _Ptr)
    {
        uint v = (uint) (*(int*) ((byte*) _Ptr + 4));

        if (v != 0)
            ReleaseReference (v);
    }

    internal static unsafe NativeStd.Item* PassThroughSoPointer (NativeStd.Item* _Ptr)
    {
        return _Ptr;
    }

    /// <summary>
    /// Same release as ReleaseTfBuffer: a nonzero int at offset 4 goes to ReleaseReference, and a
    /// zero is skipped.
    /// </summary>
    internal static unsafe void ReleaseSoBuffer (NativeStd.ItemAllocator* _Unused, NativeStd.Item* _Ptr)
    {
        uint v = (uint) (*(int*) ((byte*) _Ptr + 4));

        if (v != 0)
            ReleaseReference (v);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe NativeStd.LoyaltyDataBuffer* PassThroughOtPointer (NativeStd.LoyaltyDataBuffer* _Ptr)
    {
        return _Ptr;
    }
}
