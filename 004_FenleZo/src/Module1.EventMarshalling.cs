internal unsafe partial class Module1
{
    /// <summary>
    /// Converts a native enum value to its managed counterpart by a plain numeric cast. Both enums
    /// must therefore share the same underlying numbers. A number with no matching managed member
    /// passes through unchanged rather than being rejected.
    /// </summary>
    internal static FenleZo.CmvAuthenticationMethod ToManagedCmvAuthenticationMethod(fenlezo.CmvAuthenticationMethod @managed)
    {
        return (FenleZo.CmvAuthenticationMethod) @managed;
    }

    /// <summary>
    /// Fills an optional enum slot. The value is copied to the start of the storage, then the byte
    /// at offset 4 is set to 1 to mark it present. The same pointer is returned so the caller can
    /// use the filled storage as an expression. This method only ever marks the slot present;
    /// writing an absent slot takes a separate path, as FromNullableInputSubcommand shows.
    /// </summary>
    internal static NativeStd.CmvAuthenticationMethodStorage* AssignCmvAuthenticationMethod(NativeStd.CmvAuthenticationMethodStorage* __return_storage_ptr__, fenlezo.CmvAuthenticationMethod* _Right)
    {
        *(fenlezo.CmvAuthenticationMethod*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Reverse of ToManagedCmvAuthenticationMethod. A managed value outside the native enum's
    /// members is still cast through as its raw number.
    /// </summary>
    internal static fenlezo.CmvAuthenticationMethod ToNativeCmvAuthenticationMethod(FenleZo.CmvAuthenticationMethod @managed)
    {
        return (fenlezo.CmvAuthenticationMethod) @managed;
    }

    /// <summary>
    /// Same numeric cast as ToManagedCmvAuthenticationMethod, applied to fallback codes.
    /// </summary>
    internal static FenleZo.FallbackCode ToManagedFallbackCode(fenlezo.FallbackCode @managed)
    {
        return (FenleZo.FallbackCode) @managed;
    }

    /// <summary>
    /// Same value-then-flag layout as AssignCmvAuthenticationMethod: the value sits at offset 0 and
    /// the presence byte, set to 1, at offset 4.
    /// </summary>
    internal static NativeStd.FallbackCodeStorage* AssignFallbackCode(NativeStd.FallbackCodeStorage* __return_storage_ptr__, fenlezo.FallbackCode* _Right)
    {
        *(fenlezo.FallbackCode*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native cast for fallback codes. No range check is made, so any underlying number
    /// crosses over.
    /// </summary>
    internal static fenlezo.FallbackCode ToNativeFallbackCode(FenleZo.FallbackCode @managed)
    {
        return (fenlezo.FallbackCode) @managed;
    }

    /// <summary>
    /// Numeric cast from the native fallback reason to the managed one.
    /// </summary>
    internal static FenleZo.FallbackReason ToManagedFallbackReason(fenlezo.FallbackReason @managed)
    {
        return (FenleZo.FallbackReason) @managed;
    }

    /// <summary>
    /// Marks a fallback reason slot present after copying the value in, using the offset-4 flag
    /// layout of the other Assign methods.
    /// </summary>
    internal static NativeStd.FallbackReasonStorage* AssignFallbackReason(NativeStd.FallbackReasonStorage* __return_storage_ptr__, fenlezo.FallbackReason* _Right)
    {
        *(fenlezo.FallbackReason*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for fallback reasons.
    /// </summary>
    internal static fenlezo.FallbackReason ToNativeFallbackReason(FenleZo.FallbackReason @managed)
    {
        return (fenlezo.FallbackReason) @managed;
    }

    /// <summary>
    /// Numeric cast of the merchant-present value from native to managed.
    /// </summary>
    internal static FenleZo.MerchantPresent ToManagedMerchantPresent(fenlezo.MerchantPresent @managed)
    {
        return (FenleZo.MerchantPresent) @managed;
    }

    /// <summary>
    /// Stores the value and sets the presence byte at offset 4 to 1, returning the storage pointer.
    /// </summary>
    internal static NativeStd.MerchantPresentStorage* AssignMerchantPresent(NativeStd.MerchantPresentStorage* __return_storage_ptr__, fenlezo.MerchantPresent* _Right)
    {
        *(fenlezo.MerchantPresent*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for merchant-present values.
    /// </summary>
    internal static fenlezo.MerchantPresent ToNativeMerchantPresent(FenleZo.MerchantPresent @managed)
    {
        return (fenlezo.MerchantPresent) @managed;
    }

    /// <summary>
    /// Returns its argument untouched. It only passes the storage pointer through under its
    /// declared type, with no copy or check, so a null pointer comes back as null.
    /// </summary>
    internal static NativeStd.InstrumentTypeStorage* ForwardInstrumentTypeStorage(NativeStd.InstrumentTypeStorage* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Pass-through like ForwardInstrumentTypeStorage.
    /// </summary>
    internal static NativeStd.CardEncryptionTypeStorage* ForwardCardEncryptionTypeStorage(NativeStd.CardEncryptionTypeStorage* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Pass-through like ForwardInstrumentTypeStorage, for the order-type block.
    /// </summary>
    internal static NativeStd.NativeOrderType* ForwardOrderType(NativeStd.NativeOrderType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Numeric cast of the card encryption type from native to managed.
    /// </summary>
    internal static FenleZo.CardEncryptionType ToManagedCardEncryptionType(fenlezo.CardEncryptionType @managed)
    {
        return (FenleZo.CardEncryptionType) @managed;
    }

    /// <summary>
    /// Writes the encryption type at offset 0 and the presence byte 1 at offset 4.
    /// </summary>
    internal static NativeStd.CardEncryptionTypeStorage* AssignCardEncryptionType(NativeStd.CardEncryptionTypeStorage* __return_storage_ptr__, fenlezo.CardEncryptionType* _Right)
    {
        *(fenlezo.CardEncryptionType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for card encryption types.
    /// </summary>
    internal static fenlezo.CardEncryptionType ToNativeCardEncryptionType(FenleZo.CardEncryptionType @managed)
    {
        return (fenlezo.CardEncryptionType) @managed;
    }

    /// <summary>
    /// Numeric cast of the instrument type from native to managed.
    /// </summary>
    internal static FenleZo.InstrumentType ToManagedInstrumentType(fenlezo.InstrumentType @managed)
    {
        return (FenleZo.InstrumentType) @managed;
    }

    /// <summary>
    /// Fills an instrument-type slot in the InstrumentTypeStorage layout: value first, then the
    /// flag at offset 4.
    /// </summary>
    internal static NativeStd.InstrumentTypeStorage* AssignInstrumentType(NativeStd.InstrumentTypeStorage* __return_storage_ptr__, fenlezo.InstrumentType* _Right)
    {
        *(fenlezo.InstrumentType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for instrument types.
    /// </summary>
    internal static fenlezo.InstrumentType ToNativeInstrumentType(FenleZo.InstrumentType @managed)
    {
        return (fenlezo.InstrumentType) @managed;
    }

    /// <summary>
    /// Pass-through that returns the transaction-type pointer unchanged.
    /// </summary>
    internal static NativeStd.NativeTransactionType* ForwardTransactionType(NativeStd.NativeTransactionType* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the first pointer-sized field of the handle and returns it as the event pointer.
    /// Neither the handle nor the field is checked. If the field holds zero, the result is a null
    /// pointer that callers must handle.
    /// </summary>
    internal static fenlezo.HostAuthorizationEvent* GetHostAuthorizationEventPointer(NativeStd.NativeAuthorizationHandle* a)
    {
        return *(fenlezo.HostAuthorizationEvent**) a;
    }

    /// <summary>
    /// Treats the native block as an optional value whose presence byte sits at offset 84. A zero
    /// there yields null. Otherwise the same address is reinterpreted as the native struct pointer
    /// and turned into the managed struct through a user-defined explicit conversion from that
    /// pointer type.
    /// </summary>
    internal static FenleZo.HostPaymentContext? ToNullableHostPaymentContext(NativeStd.HostPaymentContextNativeA* native)
    {
        // The payload bytes are not read at all when this flag is zero, so their content in that
        // case has no effect.
        if (*((byte*) native + 84) == 0)
            return null;
        return (FenleZo.HostPaymentContext) (fenlezo.HostPaymentContext*) native;
    }

    /// <summary>
    /// Same optional pattern as ToNullableHostPaymentContext, with the presence byte at offset 592.
    /// </summary>
    internal static FenleZo.HostPaymentData? ToNullableHostPaymentData(NativeStd.HostPaymentDataNativeA* native)
    {
        if (*((byte*) native + 592) == 0)
            return null;
        return (FenleZo.HostPaymentData) (fenlezo.HostPaymentData*) native;
    }

    /// <summary>
    /// Same optional pattern, with the presence byte at offset 204.
    /// </summary>
    internal static FenleZo.HostSalesData? ToNullableHostSalesData(NativeStd.HostSalesDataNativeA* native)
    {
        if (*((byte*) native + 204) == 0)
            return null;
        return (FenleZo.HostSalesData) (fenlezo.HostSalesData*) native;
    }

    /// <summary>
    /// Same optional pattern, with the presence byte at offset 400.
    /// </summary>
    internal static FenleZo.HostTransaction? ToNullableHostTransaction(NativeStd.HostTransactionNativeA* native)
    {
        if (*((byte*) native + 400) == 0)
            return null;
        return (FenleZo.HostTransaction) (fenlezo.HostTransaction*) native;
    }

    /// <summary>
    /// Returns the pointer stored in the first field of the finalize handle, unchecked.
    /// </summary>
    internal static fenlezo.HostFinalizeTransactionEvent* GetHostFinalizeTransactionEventPointer(NativeStd.NativeFinalizeHandle* a)
    {
        return *(fenlezo.HostFinalizeTransactionEvent**) a;
    }

    /// <summary>
    /// Reads the first 4 bytes of the holder as an integer and returns null when they are zero.
    /// Otherwise the managed object is built over the holder's own address, not over the pointer
    /// stored inside it. The holder must therefore stay valid while the object is used.
    /// GetLoyaltyIdentifierPointer is the method that reads the inner pointer.
    /// </summary>
    internal static FenleZo.LoyaltyIdentifier ToManagedLoyaltyIdentifier(NativeStd.NativeHandleF* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.LoyaltyIdentifier(native);
    }

    /// <summary>
    /// Dereferences the holder's first field to get the native loyalty identifier pointer. There is
    /// no zero check, unlike ToManagedLoyaltyIdentifier.
    /// </summary>
    internal static fenlezo.LoyaltyIdentifier* GetLoyaltyIdentifierPointer(NativeStd.NativeHandleF* a)
    {
        return *(fenlezo.LoyaltyIdentifier**) a;
    }

    /// <summary>
    /// Walks a native range given by a begin pointer at offset 0 and an end pointer at offset 4.
    /// Each element is decoded with ReadUtf8String. The list grows as it goes, and begin equal to
    /// end gives an empty list, not null.
    /// </summary>
    internal static System.Collections.Generic.IList<string> ToStringList(NativeStd.ElementBuffer* list)
    {
        var first = *(NativeStd.NativeString**) list;
        var last = *(NativeStd.NativeString**) ((byte*) list + 4);
        System.Collections.Generic.IList<string> arr = new System.Collections.Generic.List<string>();
        while (first != last)
        {
            var elem = ReadUtf8String(first);
            arr.Add(elem);
            // The step is a fixed 24 bytes per element. The loop stops only when the cursor lands
            // exactly on end, so the span must be a whole number of 24-byte elements.
            first = (NativeStd.NativeString*) ((byte*) first + 24);
        }
        return arr;
    }

    /// <summary>
    /// Array form of ToStringList. The end pointer is read first and the length is fixed before the
    /// loop. Example: if end lies 72 bytes after begin, the array gets 72 / 24 = 3 slots, filled at
    /// indexes 0 to 2.
    /// </summary>
    internal static string[] ToStringArray(NativeStd.ElementBuffer* array)
    {
        var __end = *(NativeStd.NativeString**) ((byte*) array + 4);
        var __begin = *(NativeStd.NativeString**) array;
        // The int cast applies to the byte difference, and the division by 24 follows in integer
        // arithmetic.
        var arr = new string[(int) ((byte*) __end - (byte*) __begin) / 24];
        var i = 0;
        for (var __p = __begin; __p != __end; __p = (NativeStd.NativeString*) ((byte*) __p + 24))
        {
            arr[i] = ReadUtf8String(__p);
            i++;
        }
        return arr;
    }

    /// <summary>
    /// Same rule as ToManagedLoyaltyIdentifier: zero in the first 4 bytes gives null; otherwise the
    /// wrapper is built over the holder address.
    /// </summary>
    internal static FenleZo.LoyaltyAdjustment ToManagedLoyaltyAdjustment(NativeStd.Block* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.LoyaltyAdjustment(native);
    }

    /// <summary>
    /// Returns the inner loyalty adjustment pointer from the holder's first field, without a zero
    /// check.
    /// </summary>
    internal static fenlezo.LoyaltyAdjustment* GetLoyaltyAdjustmentPointer(NativeStd.Block* a)
    {
        return *(fenlezo.LoyaltyAdjustment**) a;
    }

    /// <summary>
    /// Like ToStringList, but over 8-byte handle elements. An element whose first 4 bytes are zero
    /// becomes a null entry instead of being skipped, so the list length equals the number of
    /// elements in the range.
    /// </summary>
    internal static System.Collections.Generic.IList<FenleZo.LoyaltyIdentifier> ToLoyaltyIdentifierList(NativeStd.NativeBufferC* list)
    {
        var first = *(NativeStd.NativeHandleF**) list;
        var last = *(NativeStd.NativeHandleF**) ((byte*) list + 4);
        System.Collections.Generic.IList<FenleZo.LoyaltyIdentifier> arr = new System.Collections.Generic.List<FenleZo.LoyaltyIdentifier>();
        while (first != last)
        {
            var __ptr = *(int*) first;
            // The wrapper receives the element's address inside the native buffer, so it is only
            // usable while that buffer is alive.
            var elem = __ptr == 0 ? null : new FenleZo.LoyaltyIdentifier(first);
            arr.Add(elem);
            first = (NativeStd.NativeHandleF*) ((byte*) first + 8);
        }
        return arr;
    }

    /// <summary>
    /// The element count is the byte span shifted right by 3, which is a division by 8. Example: a
    /// 40-byte span gives 5 slots, and zero-headed elements leave null in their slot.
    /// </summary>
    internal static FenleZo.LoyaltyIdentifier[] ToLoyaltyIdentifierArray(NativeStd.NativeBufferC* array)
    {
        var __end = *(NativeStd.NativeHandleF**) ((byte*) array + 4);
        var __begin = *(NativeStd.NativeHandleF**) array;
        var arr = new FenleZo.LoyaltyIdentifier[(int) ((byte*) __end - (byte*) __begin) >> 3];
        var i = 0;
        for (var __p = __begin; __p != __end; __p = (NativeStd.NativeHandleF*) ((byte*) __p + 8))
        {
            var __ptr = *(int*) __p;
            arr[i] = __ptr == 0 ? null : new FenleZo.LoyaltyIdentifier(__p);
            i++;
        }
        return arr;
    }

    /// <summary>
    /// Reads the response pointer out of the handle's first field.
    /// </summary>
    internal static fenlezo.LoyaltyReceivedEventResponse* GetLoyaltyReceivedEventResponsePointer(NativeStd.NativeHandleD* a)
    {
        return *(fenlezo.LoyaltyReceivedEventResponse**) a;
    }

    /// <summary>
    /// Reads the loyalty event pointer out of the handle's first field.
    /// </summary>
    internal static fenlezo.LoyaltyReceivedEvent* GetLoyaltyReceivedEventPointer(NativeStd.NativeHandleRu* a)
    {
        return *(fenlezo.LoyaltyReceivedEvent**) a;
    }

    /// <summary>
    /// Null when the first 4 bytes are zero; otherwise a response wrapper over the handle address.
    /// </summary>
    internal static FenleZo.LoyaltyReceivedEventResponse ToManagedLoyaltyReceivedEventResponse(NativeStd.NativeHandleD* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.LoyaltyReceivedEventResponse(native);
    }

    /// <summary>
    /// Same walk as ToLoyaltyIdentifierList over 8-byte adjustment blocks, keeping nulls for
    /// zero-headed blocks.
    /// </summary>
    internal static System.Collections.Generic.IList<FenleZo.LoyaltyAdjustment> ToLoyaltyAdjustmentList(NativeStd.BlockList* list)
    {
        var first = *(NativeStd.Block**) list;
        var last = *(NativeStd.Block**) ((byte*) list + 4);
        System.Collections.Generic.IList<FenleZo.LoyaltyAdjustment> arr = new System.Collections.Generic.List<FenleZo.LoyaltyAdjustment>();
        while (first != last)
        {
            var __ptr = *(int*) first;
            var elem = __ptr == 0 ? null : new FenleZo.LoyaltyAdjustment(first);
            arr.Add(elem);
            first = (NativeStd.Block*) ((byte*) first + 8);
        }
        return arr;
    }

    /// <summary>
    /// Array variant: a byte span of 16 yields 2 entries, and each zero-headed block becomes null.
    /// </summary>
    internal static FenleZo.LoyaltyAdjustment[] ToLoyaltyAdjustmentArray(NativeStd.BlockList* array)
    {
        var __end = *(NativeStd.Block**) ((byte*) array + 4);
        var __begin = *(NativeStd.Block**) array;
        var arr = new FenleZo.LoyaltyAdjustment[(int) ((byte*) __end - (byte*) __begin) >> 3];
        var i = 0;
        for (var __p = __begin; __p != __end; __p = (NativeStd.Block*) ((byte*) __p + 8))
        {
            var __ptr = *(int*) __p;
            arr[i] = __ptr == 0 ? null : new FenleZo.LoyaltyAdjustment(__p);
            i++;
        }
        return arr;
    }

    /// <summary>
    /// Returns the accessibility mode pointer unchanged.
    /// </summary>
    internal static fenlezo.NavigatorAccessibilityMode* ForwardNavigatorAccessibilityMode(fenlezo.NavigatorAccessibilityMode* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Numeric cast of the accessibility mode from native to managed.
    /// </summary>
    internal static FenleZo.NavigatorAccessibilityMode ToManagedNavigatorAccessibilityMode(fenlezo.NavigatorAccessibilityMode @managed)
    {
        return (FenleZo.NavigatorAccessibilityMode) @managed;
    }

    /// <summary>
    /// Stores the mode at offset 0 and marks the optional present with 1 at offset 4.
    /// </summary>
    internal static NativeStd.NativeOptionalAccessibilityMode* AssignNavigatorAccessibilityMode(NativeStd.NativeOptionalAccessibilityMode* __return_storage_ptr__, fenlezo.NavigatorAccessibilityMode* _Right)
    {
        *(fenlezo.NavigatorAccessibilityMode*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for accessibility modes.
    /// </summary>
    internal static fenlezo.NavigatorAccessibilityMode ToNativeNavigatorAccessibilityMode(FenleZo.NavigatorAccessibilityMode @managed)
    {
        return (fenlezo.NavigatorAccessibilityMode) @managed;
    }

    /// <summary>
    /// Numeric cast of the notification type from native to managed.
    /// </summary>
    internal static FenleZo.NotificationType ToManagedNotificationType(fenlezo.NotificationType @managed)
    {
        return (FenleZo.NotificationType) @managed;
    }

    /// <summary>
    /// Fills the optional notification type with the value and the offset-4 presence byte.
    /// </summary>
    internal static NativeStd.NativeOptionalNotificationType* AssignNotificationType(NativeStd.NativeOptionalNotificationType* __return_storage_ptr__, fenlezo.NotificationType* _Right)
    {
        *(fenlezo.NotificationType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Numeric cast of the upload state from native to managed.
    /// </summary>
    internal static FenleZo.SafUploadState ToManagedSafUploadState(fenlezo.SafUploadState @managed)
    {
        return (FenleZo.SafUploadState) @managed;
    }

    /// <summary>
    /// Fills the optional upload state in the layout that ToNullableSafUploadState reads back.
    /// </summary>
    internal static NativeStd.NativeOptionalSafUploadState* AssignSafUploadState(NativeStd.NativeOptionalSafUploadState* __return_storage_ptr__, fenlezo.SafUploadState* _Right)
    {
        *(fenlezo.SafUploadState*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Returns the pointer held in the first field of the box, unchecked.
    /// </summary>
    internal static fenlezo.SafData* GetSafDataPointer(NativeStd.FlagBox32* a)
    {
        return *(fenlezo.SafData**) a;
    }

    /// <summary>
    /// Returns null when the presence byte at offset 12 is zero. Otherwise the same address is read
    /// as the buffer core and handed to ConvertSafTotalsArray. This keeps an absent buffer (null)
    /// distinct from a present but empty one.
    /// </summary>
    internal static FenleZo.SafTotals[] ToSafTotalsArray(NativeStd.OptionalHolder24* native)
    {
        if (*((byte*) native + 12) == 0) return null;
        return ConvertSafTotalsArray((NativeStd.BufferCoreD*) native);
    }

    /// <summary>
    /// Same absent-versus-present rule as ToSafTotalsArray, with the flag at offset 12 and
    /// conversion by ConvertPendingReversalTotalsArray.
    /// </summary>
    internal static FenleZo.PendingReversalTotals[] ToPendingReversalTotalsArray(NativeStd.OptionalHolder23* native)
    {
        if (*((byte*) native + 12) == 0) return null;
        return ConvertPendingReversalTotalsArray((NativeStd.BufferCoreC*) native);
    }

    /// <summary>
    /// Reads an optional enum in the Assign layout: presence byte at offset 4, value as a 4-byte
    /// integer at offset 0. Example: value 2 with flag 1 gives (SafUploadState)2, while flag 0
    /// gives null whatever the value bytes hold.
    /// </summary>
    internal static FenleZo.SafUploadState? ToNullableSafUploadState(NativeStd.NativeOptionalSafUploadState* native)
    {
        if (*((byte*) native + 4) == 0)
            return null;
        return (FenleZo.SafUploadState) (*(int*) native);
    }

    /// <summary>
    /// Reads the notification event pointer from the first field.
    /// </summary>
    internal static fenlezo.NotificationEvent* GetNotificationEventPointer(NativeStd.NativeNotificationEvent* a)
    {
        return *(fenlezo.NotificationEvent**) a;
    }

    /// <summary>
    /// Optional struct with its presence byte at offset 60. When set, the address is converted
    /// through the native settings pointer type.
    /// </summary>
    internal static FenleZo.NavigatorSettings? ToNullableNavigatorSettings(NativeStd.NativeOptionalNavigatorSettings* native)
    {
        if (*((byte*) native + 60) == 0)
            return null;
        return (FenleZo.NavigatorSettings) (fenlezo.NavigatorSettings*) native;
    }

    /// <summary>
    /// Null when the first 4 bytes are zero; otherwise a wrapper over the box address.
    /// </summary>
    internal static FenleZo.SafData ToManagedSafData(NativeStd.FlagBox32* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.SafData(native);
    }

    /// <summary>
    /// Reads the payment completed event pointer from the box's first field.
    /// </summary>
    internal static fenlezo.PaymentCompletedEvent* GetPaymentCompletedEventPointer(NativeStd.FlagBox30* a)
    {
        return *(fenlezo.PaymentCompletedEvent**) a;
    }

    /// <summary>
    /// Walks 8-byte loyalty data elements between the begin and end pointers, adding null for
    /// zero-headed ones.
    /// </summary>
    internal static System.Collections.Generic.IList<FenleZo.LoyaltyData> ToLoyaltyDataList(NativeStd.NativeBufferA* list)
    {
        var first = *(NativeStd.LoyaltyDataBuffer**) list;
        var last = *(NativeStd.LoyaltyDataBuffer**) ((byte*) list + 4);
        System.Collections.Generic.IList<FenleZo.LoyaltyData> arr = new System.Collections.Generic.List<FenleZo.LoyaltyData>();
        while (first != last)
        {
            var __ptr = *(int*) first;
            var elem = __ptr == 0 ? null : new FenleZo.LoyaltyData(first);
            arr.Add(elem);
            first = (NativeStd.LoyaltyDataBuffer*) ((byte*) first + 8);
        }
        return arr;
    }

    /// <summary>
    /// Array variant: the span shifted right by 3 sizes the array before filling it in order.
    /// </summary>
    internal static FenleZo.LoyaltyData[] ToLoyaltyDataArray(NativeStd.NativeBufferA* array)
    {
        var __end = *(NativeStd.LoyaltyDataBuffer**) ((byte*) array + 4);
        var __begin = *(NativeStd.LoyaltyDataBuffer**) array;
        var arr = new FenleZo.LoyaltyData[(int) ((byte*) __end - (byte*) __begin) >> 3];
        var i = 0;
        for (var __p = __begin; __p != __end; __p = (NativeStd.LoyaltyDataBuffer*) ((byte*) __p + 8))
        {
            var __ptr = *(int*) __p;
            arr[i] = __ptr == 0 ? null : new FenleZo.LoyaltyData(__p);
            i++;
        }
        return arr;
    }

    /// <summary>
    /// Returns the byte buffer pointer unchanged.
    /// </summary>
    internal static NativeStd.NativeByteBuffer* ForwardByteBuffer(NativeStd.NativeByteBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the encrypted data pointer unchanged.
    /// </summary>
    internal static fenlezo.EncryptedData* ForwardEncryptedData(fenlezo.EncryptedData* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads the PIN event pointer from the first field.
    /// </summary>
    internal static fenlezo.PinEvent* GetPinEventPointer(NativeStd.NativePinEvent* a)
    {
        return *(fenlezo.PinEvent**) a;
    }

    /// <summary>
    /// Optional PIN struct whose presence byte is at offset 88. A zero there gives null; otherwise
    /// the block is converted through its native pointer type.
    /// </summary>
    internal static FenleZo.CardholderPin? ToNullableCardholderPin(NativeStd.CardholderPinStorage* native)
    {
        if (*((byte*) native + 88) == 0)
            return null;
        return (FenleZo.CardholderPin) (fenlezo.CardholderPin*) native;
    }

    /// <summary>
    /// Reads the print event pointer from the first field.
    /// </summary>
    internal static fenlezo.PrintEvent* GetPrintEventPointer(NativeStd.NativePrintEvent* a)
    {
        return *(fenlezo.PrintEvent**) a;
    }

    /// <summary>
    /// Numeric cast of the delivery method from native to managed.
    /// </summary>
    internal static FenleZo.DeliveryMethod ToManagedDeliveryMethod(fenlezo.DeliveryMethod @managed)
    {
        return (FenleZo.DeliveryMethod) @managed;
    }

    /// <summary>
    /// Writes the delivery method at offset 0 and the presence byte 1 at offset 4.
    /// </summary>
    internal static NativeStd.DeliveryMethodStorage* AssignDeliveryMethod(NativeStd.DeliveryMethodStorage* __return_storage_ptr__, fenlezo.DeliveryMethod* _Right)
    {
        *(fenlezo.DeliveryMethod*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for delivery methods.
    /// </summary>
    internal static fenlezo.DeliveryMethod ToNativeDeliveryMethod(FenleZo.DeliveryMethod @managed)
    {
        return (fenlezo.DeliveryMethod) @managed;
    }

    /// <summary>
    /// Reads the receipt delivery event pointer from the first field.
    /// </summary>
    internal static fenlezo.ReceiptDeliveryMethodEvent* GetReceiptDeliveryMethodEventPointer(NativeStd.NativeReceiptDeliveryMethodEvent* a)
    {
        return *(fenlezo.ReceiptDeliveryMethodEvent**) a;
    }

    /// <summary>
    /// Reads the reconciliation total pointer from the handle's first field.
    /// </summary>
    internal static fenlezo.ReconciliationTotal* GetReconciliationTotalPointer(NativeStd.NativeHandleSm* a)
    {
        return *(fenlezo.ReconciliationTotal**) a;
    }

    /// <summary>
    /// Reads the reconciliation event pointer from the first field.
    /// </summary>
    internal static fenlezo.ReconciliationEvent* GetReconciliationEventPointer(NativeStd.NativeReconciliationEvent* a)
    {
        return *(fenlezo.ReconciliationEvent**) a;
    }

    /// <summary>
    /// Null if the flag at offset 12 is zero; otherwise converted by
    /// ConvertReconciliationSummaryArray.
    /// </summary>
    internal static FenleZo.ReconciliationSummary[] ToReconciliationSummaryArray(NativeStd.OptionalHolder26* native)
    {
        if (*((byte*) native + 12) == 0) return null;
        return ConvertReconciliationSummaryArray((NativeStd.BufferCoreB*) native);
    }

    /// <summary>
    /// Null if the flag at offset 12 is zero; otherwise converted by
    /// ConvertReconciliationTotalArray.
    /// </summary>
    internal static FenleZo.ReconciliationTotal[] ToReconciliationTotalArray(NativeStd.OptionalHolder25* native)
    {
        if (*((byte*) native + 12) == 0) return null;
        return ConvertReconciliationTotalArray((NativeStd.BufferCoreA*) native);
    }

    /// <summary>
    /// Reads the reconciliation pointer from an item's first field.
    /// </summary>
    internal static fenlezo.Reconciliation* GetReconciliationPointer(NativeStd.Item* a)
    {
        return *(fenlezo.Reconciliation**) a;
    }

    /// <summary>
    /// Reads the reconciliations list event pointer from the first field.
    /// </summary>
    internal static fenlezo.ReconciliationsListEvent* GetReconciliationsListEventPointer(NativeStd.NativeReconciliationsListEvent* a)
    {
        return *(fenlezo.ReconciliationsListEvent**) a;
    }

    /// <summary>
    /// Walks 8-byte items between the begin and end pointers, wrapping each item address and
    /// keeping null for zero-headed items.
    /// </summary>
    internal static System.Collections.Generic.IList<FenleZo.Reconciliation> ToReconciliationList(NativeStd.InputBuffer* list)
    {
        var first = *(NativeStd.Item**) list;
        var last = *(NativeStd.Item**) ((byte*) list + 4);
        System.Collections.Generic.IList<FenleZo.Reconciliation> arr = new System.Collections.Generic.List<FenleZo.Reconciliation>();
        while (first != last)
        {
            var __ptr = *(int*) first;
            var elem = __ptr == 0 ? null : new FenleZo.Reconciliation(first);
            arr.Add(elem);
            first = (NativeStd.Item*) ((byte*) first + 8);
        }
        return arr;
    }

    /// <summary>
    /// Array variant: for example, a 24-byte span gives 3 reconciliation entries.
    /// </summary>
    internal static FenleZo.Reconciliation[] ToReconciliationArray(NativeStd.InputBuffer* array)
    {
        var __end = *(NativeStd.Item**) ((byte*) array + 4);
        var __begin = *(NativeStd.Item**) array;
        var arr = new FenleZo.Reconciliation[(int) ((byte*) __end - (byte*) __begin) >> 3];
        var i = 0;
        for (var __p = __begin; __p != __end; __p = (NativeStd.Item*) ((byte*) __p + 8))
        {
            var __ptr = *(int*) __p;
            arr[i] = __ptr == 0 ? null : new FenleZo.Reconciliation(__p);
            i++;
        }
        return arr;
    }

    /// <summary>
    /// Numeric cast of the barcode format from native to managed.
    /// </summary>
    internal static FenleZo.ScannerBarcodeFormatEnum ToManagedScannerBarcodeFormat(fenlezo.ScannerBarcodeFormatEnum @managed)
    {
        return (FenleZo.ScannerBarcodeFormatEnum) @managed;
    }

    /// <summary>
    /// Stores the barcode format and sets the presence byte at offset 4.
    /// </summary>
    internal static NativeStd.NativeOptionalScannerBarcodeFormat* AssignScannerBarcodeFormat(NativeStd.NativeOptionalScannerBarcodeFormat* __return_storage_ptr__, fenlezo.ScannerBarcodeFormatEnum* _Right)
    {
        *(fenlezo.ScannerBarcodeFormatEnum*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for barcode formats.
    /// </summary>
    internal static fenlezo.ScannerBarcodeFormatEnum ToNativeScannerBarcodeFormat(FenleZo.ScannerBarcodeFormatEnum @managed)
    {
        return (fenlezo.ScannerBarcodeFormatEnum) @managed;
    }

    /// <summary>
    /// Reads the scanner data event pointer from the first field.
    /// </summary>
    internal static fenlezo.ScannerDataEvent* GetScannerDataEventPointer(NativeStd.FlagBox24* a)
    {
        return *(fenlezo.ScannerDataEvent**) a;
    }

    /// <summary>
    /// Reads the scanner state event pointer from the first field.
    /// </summary>
    internal static fenlezo.ScannerStateEvent* GetScannerStateEventPointer(NativeStd.FlagBox23* a)
    {
        return *(fenlezo.ScannerStateEvent**) a;
    }

    /// <summary>
    /// Reads the status pointer from the first field.
    /// </summary>
    internal static fenlezo.Status* GetStatusPointer(NativeStd.FlagBox22* a)
    {
        return *(fenlezo.Status**) a;
    }

    /// <summary>
    /// Reads the stored value card event pointer from the first field.
    /// </summary>
    internal static fenlezo.StoredValueCardEvent* GetStoredValueCardEventPointer(NativeStd.FlagBox21* a)
    {
        return *(fenlezo.StoredValueCardEvent**) a;
    }

    /// <summary>
    /// Reads the transaction event pointer from the first field.
    /// </summary>
    internal static fenlezo.TransactionEvent* GetTransactionEventPointer(NativeStd.FlagBox20* a)
    {
        return *(fenlezo.TransactionEvent**) a;
    }

    /// <summary>
    /// Null when the first 4 bytes are zero; otherwise a query wrapper over the box address.
    /// </summary>
    internal static FenleZo.TransactionQuery ToManagedTransactionQuery(NativeStd.FlagBox19* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.TransactionQuery(native);
    }

    /// <summary>
    /// Returns the inner query pointer without the zero check done by ToManagedTransactionQuery.
    /// </summary>
    internal static fenlezo.TransactionQuery* GetTransactionQueryPointer(NativeStd.FlagBox19* a)
    {
        return *(fenlezo.TransactionQuery**) a;
    }

    /// <summary>
    /// Optional 64-bit value: the number fills the first 8 bytes and the presence byte follows at
    /// offset 8.
    /// </summary>
    internal static long? ToNullableInt64(NativeStd.Int64Buffer* native)
    {
        if (*((byte*) native + 8) == 0)
            return null;
        return *(long*) native;
    }

    /// <summary>
    /// Writes a nullable long into the layout that ToNullableInt64 reads. With no value, only the
    /// flag byte is cleared and the 8 value bytes keep what they held. With a value such as 42, the
    /// number is stored first and the flag is then set to 1.
    /// </summary>
    internal static NativeStd.Int64Buffer* FromNullableInt64(NativeStd.Int64Buffer* __return_storage_ptr__, long? @managed)
    {
        if (!@managed.HasValue)
        {
            *((byte*) __return_storage_ptr__ + 8) = 0;
            return __return_storage_ptr__;
        }

        *(long*) __return_storage_ptr__ = @managed.Value;
        *((byte*) __return_storage_ptr__ + 8) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Reads the transaction query event pointer from the first field.
    /// </summary>
    internal static fenlezo.TransactionQueryEvent* GetTransactionQueryEventPointer(NativeStd.FlagBox18* a)
    {
        return *(fenlezo.TransactionQueryEvent**) a;
    }

    /// <summary>
    /// Numeric cast of the input subcommand from native to managed.
    /// </summary>
    internal static FenleZo.InputSubcommand ToManagedInputSubcommand(fenlezo.InputSubcommand @managed)
    {
        return (FenleZo.InputSubcommand) @managed;
    }

    /// <summary>
    /// Marks the subcommand slot present after storing the value.
    /// </summary>
    internal static NativeStd.InputSubcommandStorage* AssignInputSubcommand(NativeStd.InputSubcommandStorage* __return_storage_ptr__, fenlezo.InputSubcommand* _Right)
    {
        *(fenlezo.InputSubcommand*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for input subcommands.
    /// </summary>
    internal static fenlezo.InputSubcommand ToNativeInputSubcommand(FenleZo.InputSubcommand @managed)
    {
        return (fenlezo.InputSubcommand) @managed;
    }

    /// <summary>
    /// Numeric cast of the input type from native to managed.
    /// </summary>
    internal static FenleZo.InputType ToManagedInputType(fenlezo.InputType @managed)
    {
        return (FenleZo.InputType) @managed;
    }

    /// <summary>
    /// Stores the input type and sets the offset-4 presence byte, matching the layout
    /// ToNullableInputType reads.
    /// </summary>
    internal static NativeStd.InputTypeStorage* AssignInputType(NativeStd.InputTypeStorage* __return_storage_ptr__, fenlezo.InputType* _Right)
    {
        *(fenlezo.InputType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for input types.
    /// </summary>
    internal static fenlezo.InputType ToNativeInputType(FenleZo.InputType @managed)
    {
        return (fenlezo.InputType) @managed;
    }

    /// <summary>
    /// Numeric cast of the AVS/CSC value from native to managed.
    /// </summary>
    internal static FenleZo.AvsCscValue ToManagedAvsCscValue(fenlezo.AvsCscValue @managed)
    {
        return (FenleZo.AvsCscValue) @managed;
    }

    /// <summary>
    /// Stores the AVS/CSC value and sets the presence byte at offset 4.
    /// </summary>
    internal static NativeStd.AvsCscValueStorage* AssignAvsCscValue(NativeStd.AvsCscValueStorage* __return_storage_ptr__, fenlezo.AvsCscValue* _Right)
    {
        *(fenlezo.AvsCscValue*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for AVS/CSC values.
    /// </summary>
    internal static fenlezo.AvsCscValue ToNativeAvsCscValue(FenleZo.AvsCscValue @managed)
    {
        return (fenlezo.AvsCscValue) @managed;
    }

    /// <summary>
    /// Numeric cast of the mask type from native to managed.
    /// </summary>
    internal static FenleZo.CharacterMaskType ToManagedCharacterMaskType(fenlezo.CharacterMaskType @managed)
    {
        return (FenleZo.CharacterMaskType) @managed;
    }

    /// <summary>
    /// Stores the mask type and marks it present, the layout FromBoxedCharacterMaskType also
    /// writes.
    /// </summary>
    internal static NativeStd.CharacterMaskTypeStorage* AssignCharacterMaskType(NativeStd.CharacterMaskTypeStorage* __return_storage_ptr__, fenlezo.CharacterMaskType* _Right)
    {
        *(fenlezo.CharacterMaskType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for mask types.
    /// </summary>
    internal static fenlezo.CharacterMaskType ToNativeCharacterMaskType(FenleZo.CharacterMaskType @managed)
    {
        return (fenlezo.CharacterMaskType) @managed;
    }

    /// <summary>
    /// Numeric cast of the content type from native to managed.
    /// </summary>
    internal static FenleZo.ContentType ToManagedContentType(fenlezo.ContentType @managed)
    {
        return (FenleZo.ContentType) @managed;
    }

    /// <summary>
    /// Writes the content type into ConnectionHandshakeOptional using the same value-at-0,
    /// flag-at-4 layout.
    /// </summary>
    internal static NativeStd.ConnectionHandshakeOptional* AssignContentType(NativeStd.ConnectionHandshakeOptional* __return_storage_ptr__, fenlezo.ContentType* _Right)
    {
        *(fenlezo.ContentType*) __return_storage_ptr__ = *_Right;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Managed-to-native numeric cast for content types.
    /// </summary>
    internal static fenlezo.ContentType ToNativeContentType(FenleZo.ContentType @managed)
    {
        return (fenlezo.ContentType) @managed;
    }

    /// <summary>
    /// Null when the first 4 bytes are zero; otherwise a menu entry over the holder address.
    /// </summary>
    internal static FenleZo.MenuEntry ToManagedMenuEntry(NativeStd.ContactHandleHolder* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.MenuEntry(native);
    }

    /// <summary>
    /// Returns the inner menu entry pointer from the holder's first field.
    /// </summary>
    internal static fenlezo.MenuEntry* GetMenuEntryPointer(NativeStd.ContactHandleHolder* a)
    {
        return *(fenlezo.MenuEntry**) a;
    }

    /// <summary>
    /// Null when the first 4 bytes are zero; otherwise request parameters over the holder address.
    /// </summary>
    internal static FenleZo.RequestParameters ToManagedRequestParameters(NativeStd.ContactlessHandleHolder* native)
    {
        var __ptr = *(int*) native;
        return __ptr == 0 ? null : new FenleZo.RequestParameters(native);
    }

    /// <summary>
    /// Takes an enum as a boxed System.Enum. A null reference clears only the presence byte at
    /// offset 4. Otherwise the box is unboxed as CharacterMaskType and stored as a 4-byte integer
    /// before the flag is set to 1.
    /// </summary>
    internal static NativeStd.CharacterMaskTypeStorage* FromBoxedCharacterMaskType(NativeStd.CharacterMaskTypeStorage* __return_storage_ptr__, System.Enum @managed)
    {
        if (@managed == null)
        {
            *((byte*) __return_storage_ptr__ + 4) = 0;
            return __return_storage_ptr__;
        }

        *(int*) __return_storage_ptr__ = (int) (FenleZo.CharacterMaskType) @managed;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Same as FromBoxedCharacterMaskType, unboxing as InputType into the input type storage.
    /// </summary>
    internal static NativeStd.InputTypeStorage* FromBoxedInputType(NativeStd.InputTypeStorage* __return_storage_ptr__, System.Enum @managed)
    {
        if (@managed == null)
        {
            *((byte*) __return_storage_ptr__ + 4) = 0;
            return __return_storage_ptr__;
        }

        *(int*) __return_storage_ptr__ = (int) (FenleZo.InputType) @managed;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Returns the inner request parameters pointer, without the zero check done by
    /// ToManagedRequestParameters.
    /// </summary>
    internal static fenlezo.RequestParameters* GetRequestParametersPointer(NativeStd.ContactlessHandleHolder* a)
    {
        return *(fenlezo.RequestParameters**) a;
    }

    /// <summary>
    /// Optional result struct whose presence byte is at offset 16. When set, the address is
    /// converted through its native pointer type.
    /// </summary>
    internal static FenleZo.AvsCscResult? ToNullableAvsCscResult(NativeStd.AvsCscResultStorage* native)
    {
        if (*((byte*) native + 16) == 0)
            return null;
        return (FenleZo.AvsCscResult) (fenlezo.AvsCscResult*) native;
    }

    /// <summary>
    /// Reads the subcommand as a 4-byte integer at offset 0 when the byte at offset 4 is non-zero.
    /// </summary>
    internal static FenleZo.InputSubcommand? ToNullableInputSubcommand(NativeStd.InputSubcommandStorage* native)
    {
        if (*((byte*) native + 4) == 0)
            return null;
        return (FenleZo.InputSubcommand) (*(int*) native);
    }

    /// <summary>
    /// Inverse of ToNullableInputSubcommand. Null clears the flag and leaves the value bytes as
    /// they were; a value is written as an integer, then the flag is set to 1.
    /// </summary>
    internal static NativeStd.InputSubcommandStorage* FromNullableInputSubcommand(NativeStd.InputSubcommandStorage* __return_storage_ptr__, FenleZo.InputSubcommand? @managed)
    {
        if (!@managed.HasValue)
        {
            *((byte*) __return_storage_ptr__ + 4) = 0;
            return __return_storage_ptr__;
        }

        *(int*) __return_storage_ptr__ = (int) @managed.Value;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }

    /// <summary>
    /// Null when the offset-4 flag is zero; otherwise the integer at offset 0 is cast to InputType.
    /// </summary>
    internal static FenleZo.InputType? ToNullableInputType(NativeStd.InputTypeStorage* native)
    {
        if (*((byte*) native + 4) == 0)
            return null;
        return (FenleZo.InputType) (*(int*) native);
    }

    /// <summary>
    /// Inverse of ToNullableInputType. For example, (InputType)3 stores 3 and sets the flag, while
    /// null only clears the flag.
    /// </summary>
    internal static NativeStd.InputTypeStorage* FromNullableInputType(NativeStd.InputTypeStorage* __return_storage_ptr__, FenleZo.InputType? @managed)
    {
        if (!@managed.HasValue)
        {
            *((byte*) __return_storage_ptr__ + 4) = 0;
            return __return_storage_ptr__;
        }

        *(int*) __return_storage_ptr__ = (int) @managed.Value;
        *((byte*) __return_storage_ptr__ + 4) = 1;
        return __return_storage_ptr__;
    }
}
