/*
 * Gives typed access to optional-style blocks in unmanaged memory. Each block keeps its payload at
 * offset 0 and a one-byte presence flag at a fixed byte offset that depends on the type. The
 * Is*Set methods read that flag, the As* methods cast the block pointer to its payload type, and
 * the EmplaceEmpty* and Reset* methods write zero to the flag and return the same pointer so calls
 * can be chained. The Dispose* and ReleaseBufferWithFlag* methods check a flag before handing the
 * payload to a Destroy method, while the ReleaseNativeHandle* methods pass a nonzero 32-bit value
 * stored at offset 4 to ReleaseHandle. TransferHostStatusBuffer moves three 32-bit words from one
 * block into another and zeroes the source.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Reinterprets the block as a ContentType by casting the pointer itself, so the payload is
    /// read from offset 0. The flag at offset 4 is not consulted, so the returned pointer addresses
    /// whatever bytes are there whether or not a value is present.
    /// </summary>
    internal static unsafe fenlezo.ContentType* AsContentType(NativeStd.ConnectionHandshakeOptional* self)
    {
        return ((fenlezo.ContentType*)self);
    }

    /// <summary>
    /// Marks the block empty by writing 0 to the flag byte at offset 4. The nullopt_t argument only
    /// selects this overload and is never read. The payload bytes at offset 0 are left untouched,
    /// so a later Is check, not the payload contents, decides presence.
    /// </summary>
    internal static unsafe NativeStd.ConnectionHandshakeOptional* EmplaceEmptyContentType(NativeStd.ConnectionHandshakeOptional* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Clears the same offset-4 flag through the handle view of the block. A handle that shares
    /// this layout with the storage type becomes empty in the same way, and the pointer is returned
    /// unchanged for chaining.
    /// </summary>
    internal static unsafe NativeStd.ContentTypeHandle* ResetContentTypeHandle(NativeStd.ContentTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// The result is marshalled as one byte. Because the flag is compared with 0 rather than with
    /// 1, any nonzero byte, for example 1 or 255, reads as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCharacterMaskTypeSet(NativeStd.CharacterMaskTypeStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// A plain pointer cast with no flag check. Callers pair it with IsCharacterMaskTypeSet so they
    /// do not read a payload that was never written.
    /// </summary>
    internal static unsafe fenlezo.CharacterMaskType* AsCharacterMaskType(NativeStd.CharacterMaskTypeStorage* self)
    {
        return ((fenlezo.CharacterMaskType*)self);
    }

    /// <summary>
    /// Writes 0 at offset 4, the same byte that IsCharacterMaskTypeSet reads. After this call that
    /// method returns false until something writes a nonzero byte there again.
    /// </summary>
    internal static unsafe NativeStd.CharacterMaskTypeStorage* EmplaceEmptyCharacterMaskType(NativeStd.CharacterMaskTypeStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed twin of EmplaceEmptyCharacterMaskType. It clears the identical offset-4 byte
    /// and returns self.
    /// </summary>
    internal static unsafe NativeStd.CharacterMaskTypeHandle* ResetCharacterMaskTypeHandle(NativeStd.CharacterMaskTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// For this type the flag lives at offset 16, not 4. The payload cast by AsAvsCscResult starts
    /// at 0, and byte 16 decides presence, so a payload written without setting byte 16 still reads
    /// as empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAvsCscResultSet(NativeStd.AvsCscResultStorage* self)
    {
        return *(byte*)((nint)self + 16) != (byte)0;
    }

    /// <summary>
    /// Returns self recast as AvsCscResult. This is valid only after IsAvsCscResultSet has returned
    /// true, because the cast itself performs no check.
    /// </summary>
    internal static unsafe fenlezo.AvsCscResult* AsAvsCscResult(NativeStd.AvsCscResultStorage* self)
    {
        return ((fenlezo.AvsCscResult*)self);
    }

    /// <summary>
    /// Clears the byte at offset 16. The argument of type nullopt_t carries no data and is ignored,
    /// and no Destroy call is made on the payload here.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultStorage* EmplaceEmptyAvsCscResult(NativeStd.AvsCscResultStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Resets the offset-16 flag through the handle view. It is interchangeable with
    /// EmplaceEmptyAvsCscResult at the byte level.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultHandle* ResetAvsCscResultHandle(NativeStd.AvsCscResultHandle* self)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// SlotA through SlotD are distinct pointer types over the same layout. Each Reset method
    /// clears byte 16, so a block viewed through any of them ends up with the same empty flag.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultSlotA* ResetAvsCscResultSlotA(NativeStd.AvsCscResultSlotA* self)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same effect as ResetAvsCscResultSlotA: byte 16 becomes 0 and self is returned.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultSlotB* ResetAvsCscResultSlotB(NativeStd.AvsCscResultSlotB* self)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same offset-16 clear for the SlotC view of the AvsCscResult block.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultSlotC* ResetAvsCscResultSlotC(NativeStd.AvsCscResultSlotC* self)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same offset-16 clear for the SlotD view. If the layout changes, all six AvsCscResult flag
    /// accessors must move together.
    /// </summary>
    internal static unsafe NativeStd.AvsCscResultSlotD* ResetAvsCscResultSlotD(NativeStd.AvsCscResultSlotD* self)
    {
        *(sbyte*)((nint)self + 16) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// AvsCscValue uses the short layout with its flag at offset 4, unlike AvsCscResult at 16.
    /// Mixing up the two storage types would read the wrong byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAvsCscValueSet(NativeStd.AvsCscValueStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Direct cast to the payload at offset 0. Check the flag with IsAvsCscValueSet first.
    /// </summary>
    internal static unsafe fenlezo.AvsCscValue* AsAvsCscValue(NativeStd.AvsCscValueStorage* self)
    {
        return ((fenlezo.AvsCscValue*)self);
    }

    /// <summary>
    /// Writes 0 to byte 4 and leaves the payload as it was.
    /// </summary>
    internal static unsafe NativeStd.AvsCscValueStorage* EmplaceEmptyAvsCscValue(NativeStd.AvsCscValueStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle view of the same offset-4 clear.
    /// </summary>
    internal static unsafe NativeStd.AvsCscValueHandle* ResetAvsCscValueHandle(NativeStd.AvsCscValueHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// The InputType flag is the byte at offset 4. A nonzero value there means an InputType is
    /// stored at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInputTypeSet(NativeStd.InputTypeStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Casts self to the InputType payload without any check.
    /// </summary>
    internal static unsafe fenlezo.InputType* AsInputType(NativeStd.InputTypeStorage* self)
    {
        return ((fenlezo.InputType*)self);
    }

    /// <summary>
    /// Empties the block by zeroing byte 4. The nullopt_t value is not read.
    /// </summary>
    internal static unsafe NativeStd.InputTypeStorage* EmplaceEmptyInputType(NativeStd.InputTypeStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of the same byte 4.
    /// </summary>
    internal static unsafe NativeStd.InputTypeHandle* ResetInputTypeHandle(NativeStd.InputTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Reads the presence byte at offset 4 for an InputSubcommand block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInputSubcommandSet(NativeStd.InputSubcommandStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Casts self to the InputSubcommand payload at offset 0.
    /// </summary>
    internal static unsafe fenlezo.InputSubcommand* AsInputSubcommand(NativeStd.InputSubcommandStorage* self)
    {
        return ((fenlezo.InputSubcommand*)self);
    }

    /// <summary>
    /// Zeroes the offset-4 flag. The payload memory is not cleared or destroyed.
    /// </summary>
    internal static unsafe NativeStd.InputSubcommandStorage* EmplaceEmptyInputSubcommand(NativeStd.InputSubcommandStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed counterpart that clears byte 4 and returns self.
    /// </summary>
    internal static unsafe NativeStd.InputSubcommandHandle* ResetInputSubcommandHandle(NativeStd.InputSubcommandHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Reads the signed 32-bit value at offset 4 and reinterprets it as uint. A zero value means
    /// there is nothing to release, so ReleaseHandle is called only for nonzero values such as 7 or
    /// 0xFFFFFFFF.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleA(NativeStd.FlagBox19* self)
    {
        // The read is a signed int that is then cast to uint, so a stored -1 reaches ReleaseHandle
        // as 4294967295.
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// Identical logic to ReleaseNativeHandleA, applied to a FlagBox22 block: the value at offset 4
    /// is released only when nonzero.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleB(NativeStd.FlagBox22* self)
    {
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// The presence byte for the scanner barcode format is at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsScannerBarcodeFormatSet(NativeStd.NativeOptionalScannerBarcodeFormat* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Casts self to ScannerBarcodeFormatEnum. The enum value occupies the start of the block and
    /// is meaningful only while the flag is set.
    /// </summary>
    internal static unsafe fenlezo.ScannerBarcodeFormatEnum* AsScannerBarcodeFormat(NativeStd.NativeOptionalScannerBarcodeFormat* self)
    {
        return (fenlezo.ScannerBarcodeFormatEnum*)self;
    }

    /// <summary>
    /// Clears byte 4. The nullopt_t parameter exists only to select this overload.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalScannerBarcodeFormat* EmplaceEmptyScannerBarcodeFormat(NativeStd.NativeOptionalScannerBarcodeFormat* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle view of the same flag clear.
    /// </summary>
    internal static unsafe NativeStd.ScannerBarcodeFormatHandle* ResetScannerBarcodeFormatHandle(NativeStd.ScannerBarcodeFormatHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Forwards the buffer to DestroyInputBuffer with no flag check. The block is passed whole, not
    /// offset.
    /// </summary>
    internal static unsafe void DisposeInputBuffer(NativeStd.InputBuffer* self)
    {
        DestroyInputBuffer(self);
    }

    /// <summary>
    /// The flag for these buffers is at offset 12. When it is 0 the method returns without touching
    /// the buffer, so an empty block passes through safely as a no-op.
    /// </summary>
    internal static unsafe void ReleaseBufferWithFlagA(NativeStd.BufferWithFlagA* self)
    {
        if (*(byte*)((nint)self + 12) == (byte)0)
            return;
        // Only when byte 12 is nonzero is the same address, recast as BufferCoreA, handed to
        // DestroyBufferCoreA, because the core starts at offset 0.
        DestroyBufferCoreA((NativeStd.BufferCoreA*)self);
    }

    /// <summary>
    /// Same pattern as ReleaseBufferWithFlagA, with the flag at offset 12 and the core at offset 0
    /// destroyed by DestroyBufferCoreB.
    /// </summary>
    internal static unsafe void ReleaseBufferWithFlagB(NativeStd.BufferWithFlagB* self)
    {
        if (*(byte*)((nint)self + 12) == (byte)0)
            return;
        // Reached only when byte 12 is nonzero.
        DestroyBufferCoreB((NativeStd.BufferCoreB*)self);
    }

    /// <summary>
    /// ReconciliationSummary carries a large payload, and its flag sits far out at offset 272.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsReconciliationSummarySet(NativeStd.NativeOptionalReconciliationSummary* self)
    {
        return *(byte*)((nint)self + 272) != (byte)0;
    }

    /// <summary>
    /// Cast to ReconciliationSummary at offset 0. The 272-byte flag offset means the payload spans
    /// the bytes before it.
    /// </summary>
    internal static unsafe fenlezo.ReconciliationSummary* AsReconciliationSummary(NativeStd.NativeOptionalReconciliationSummary* self)
    {
        return (fenlezo.ReconciliationSummary*)self;
    }

    /// <summary>
    /// Zeroes byte 272 only. Any resources owned by the payload are not released here;
    /// DisposeReconciliationSummary is the method that calls DestroyReconciliationSummary.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalReconciliationSummary* EmplaceEmptyReconciliationSummary(NativeStd.NativeOptionalReconciliationSummary* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// SlotA through SlotE are five alternative views of the ReconciliationSummary layout. Each
    /// clears byte 272 and returns self.
    /// </summary>
    internal static unsafe NativeStd.ReconciliationSummarySlotA* ResetReconciliationSummarySlotA(NativeStd.ReconciliationSummarySlotA* self)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same byte-272 clear for the SlotB view.
    /// </summary>
    internal static unsafe NativeStd.ReconciliationSummarySlotB* ResetReconciliationSummarySlotB(NativeStd.ReconciliationSummarySlotB* self)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same byte-272 clear for the SlotC view.
    /// </summary>
    internal static unsafe NativeStd.ReconciliationSummarySlotC* ResetReconciliationSummarySlotC(NativeStd.ReconciliationSummarySlotC* self)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same byte-272 clear for the SlotD view.
    /// </summary>
    internal static unsafe NativeStd.ReconciliationSummarySlotD* ResetReconciliationSummarySlotD(NativeStd.ReconciliationSummarySlotD* self)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Same byte-272 clear for the SlotE view.
    /// </summary>
    internal static unsafe NativeStd.ReconciliationSummarySlotE* ResetReconciliationSummarySlotE(NativeStd.ReconciliationSummarySlotE* self)
    {
        *(sbyte*)((nint)self + 272) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Destroys the payload only when byte 272 is nonzero. On an empty block it returns at once, so
    /// calling it on a never-filled block is a no-op.
    /// </summary>
    internal static unsafe void DisposeReconciliationSummary(NativeStd.ReconciliationSummaryHandle* self)
    {
        if (*(byte*)((nint)self + 272) == (byte)0)
            return;
        // The handle address is passed as the payload pointer because the summary begins at offset
        // 0. The flag itself is not reset here.
        DestroyReconciliationSummary((fenlezo.ReconciliationSummary*)self);
    }

    /// <summary>
    /// The DeliveryMethod presence byte is at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeliveryMethodSet(NativeStd.DeliveryMethodStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Casts to DeliveryMethod at offset 0 with no check.
    /// </summary>
    internal static unsafe fenlezo.DeliveryMethod* AsDeliveryMethod(NativeStd.DeliveryMethodStorage* self)
    {
        return ((fenlezo.DeliveryMethod*)self);
    }

    /// <summary>
    /// Clears the offset-4 flag. The nullopt_t argument is ignored.
    /// </summary>
    internal static unsafe NativeStd.DeliveryMethodStorage* EmplaceEmptyDeliveryMethod(NativeStd.DeliveryMethodStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.DeliveryMethodHandle* ResetDeliveryMethodHandle(NativeStd.DeliveryMethodHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// CardholderPin keeps its flag at offset 88.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCardholderPinSet(NativeStd.CardholderPinStorage* self)
    {
        return *(byte*)((nint)self + 88) != (byte)0;
    }

    /// <summary>
    /// Cast to CardholderPin at offset 0. Pair it with IsCardholderPinSet.
    /// </summary>
    internal static unsafe fenlezo.CardholderPin* AsCardholderPin(NativeStd.CardholderPinStorage* self)
    {
        return ((fenlezo.CardholderPin*)self);
    }

    /// <summary>
    /// Writes 0 to byte 88. The payload bytes stay in memory; only DisposeCardholderPin passes them
    /// to DestroyCardholderPin.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinStorage* EmplaceEmptyCardholderPin(NativeStd.CardholderPinStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// First of five slot views that all clear the same byte 88.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinSlotA* ResetCardholderPinSlotA(NativeStd.CardholderPinSlotA* self)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Clears byte 88 through the SlotB view.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinSlotB* ResetCardholderPinSlotB(NativeStd.CardholderPinSlotB* self)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Clears byte 88 through the SlotC view.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinSlotC* ResetCardholderPinSlotC(NativeStd.CardholderPinSlotC* self)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Clears byte 88 through the SlotD view.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinSlotD* ResetCardholderPinSlotD(NativeStd.CardholderPinSlotD* self)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Clears byte 88 through the SlotE view.
    /// </summary>
    internal static unsafe NativeStd.CardholderPinSlotE* ResetCardholderPinSlotE(NativeStd.CardholderPinSlotE* self)
    {
        *(sbyte*)((nint)self + 88) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Returns early when byte 88 is 0. Otherwise it calls DestroyCardholderPin on offset 0,
    /// leaving the flag as it was.
    /// </summary>
    internal static unsafe void DisposeCardholderPin(NativeStd.CardholderPinHandle* self)
    {
        if (*(byte*)((nint)self + 88) == (byte)0)
            return;
        DestroyCardholderPin((fenlezo.CardholderPin*)self);
    }

    /// <summary>
    /// EncryptedData uses offset 36 for its flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEncryptedDataSet(NativeStd.EncryptedDataStorage* self)
    {
        return *(byte*)((nint)self + 36) != (byte)0;
    }

    /// <summary>
    /// Casts self to EncryptedData at offset 0.
    /// </summary>
    internal static unsafe fenlezo.EncryptedData* AsEncryptedData(NativeStd.EncryptedDataStorage* self)
    {
        return ((fenlezo.EncryptedData*)self);
    }

    /// <summary>
    /// Zeroes byte 36 without destroying the payload.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataStorage* EmplaceEmptyEncryptedData(NativeStd.EncryptedDataStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// SlotA to SlotE each clear byte 36. Changing the EncryptedData layout means updating all nine
    /// accessors that use 36.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataSlotA* ResetEncryptedDataSlotA(NativeStd.EncryptedDataSlotA* self)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-36 clear for the SlotB view.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataSlotB* ResetEncryptedDataSlotB(NativeStd.EncryptedDataSlotB* self)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-36 clear for the SlotC view.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataSlotC* ResetEncryptedDataSlotC(NativeStd.EncryptedDataSlotC* self)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-36 clear for the SlotD view.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataSlotD* ResetEncryptedDataSlotD(NativeStd.EncryptedDataSlotD* self)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-36 clear for the SlotE view.
    /// </summary>
    internal static unsafe NativeStd.EncryptedDataSlotE* ResetEncryptedDataSlotE(NativeStd.EncryptedDataSlotE* self)
    {
        *(sbyte*)((nint)self + 36) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// DestroyEncryptedData runs only when byte 36 is nonzero, so an empty block is left untouched.
    /// </summary>
    internal static unsafe void DisposeEncryptedData(NativeStd.EncryptedDataHandle* self)
    {
        if (*(byte*)((nint)self + 36) == (byte)0)
            return;
        DestroyEncryptedData((fenlezo.EncryptedData*)self);
    }

    /// <summary>
    /// Forwards to DestroyNativeBufferA with no flag check, unlike the flagged buffer releases.
    /// </summary>
    internal static unsafe void DisposeNativeBufferA(NativeStd.NativeBufferA* self)
    {
        DestroyNativeBufferA(self);
    }

    /// <summary>
    /// Uses the same offset-12 flag as the A and B variants, then destroys the core at offset 0
    /// through DestroyBufferCoreC.
    /// </summary>
    internal static unsafe void ReleaseBufferWithFlagC(NativeStd.BufferWithFlagC* self)
    {
        if (*(byte*)((nint)self + 12) == (byte)0)
            return;
        DestroyBufferCoreC((NativeStd.BufferCoreC*)self);
    }

    /// <summary>
    /// Offset-12 flag check followed by DestroyBufferCoreD.
    /// </summary>
    internal static unsafe void ReleaseBufferWithFlagD(NativeStd.BufferWithFlagD* self)
    {
        if (*(byte*)((nint)self + 12) == (byte)0)
            return;
        DestroyBufferCoreD((NativeStd.BufferCoreD*)self);
    }

    /// <summary>
    /// Releases the nonzero 32-bit value at offset 4 of a FlagBox32 block, exactly like the A and B
    /// variants.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleC(NativeStd.FlagBox32* self)
    {
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// SafUploadState presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSafUploadStateSet(NativeStd.NativeOptionalSafUploadState* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Casts self to SafUploadState at offset 0.
    /// </summary>
    internal static unsafe fenlezo.SafUploadState* AsSafUploadState(NativeStd.NativeOptionalSafUploadState* self)
    {
        return ((fenlezo.SafUploadState*)self);
    }

    /// <summary>
    /// Clears byte 4. The argument is unused.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalSafUploadState* EmplaceEmptySafUploadState(NativeStd.NativeOptionalSafUploadState* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle view of the offset-4 clear.
    /// </summary>
    internal static unsafe NativeStd.SafUploadStateHandle* ResetSafUploadStateHandle(NativeStd.SafUploadStateHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// SafTotals keeps its flag at offset 56, the same offset used by PendingReversalTotals and
    /// DeviceVitals below.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSafTotalsSet(NativeStd.NativeOptionalSafTotals* self)
    {
        return *(byte*)((nint)self + 56) != (byte)0;
    }

    /// <summary>
    /// Cast to SafTotals at offset 0. The flag is not checked here.
    /// </summary>
    internal static unsafe fenlezo.SafTotals* AsSafTotals(NativeStd.NativeOptionalSafTotals* self)
    {
        return ((fenlezo.SafTotals*)self);
    }

    /// <summary>
    /// Writes 0 at byte 56. No Dispose method for SafTotals appears here, so emptying touches only
    /// the flag.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalSafTotals* EmplaceEmptySafTotals(NativeStd.NativeOptionalSafTotals* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Five slot views of SafTotals; each zeroes byte 56.
    /// </summary>
    internal static unsafe NativeStd.SafTotalsSlotA* ResetSafTotalsSlotA(NativeStd.SafTotalsSlotA* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotB view.
    /// </summary>
    internal static unsafe NativeStd.SafTotalsSlotB* ResetSafTotalsSlotB(NativeStd.SafTotalsSlotB* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotC view.
    /// </summary>
    internal static unsafe NativeStd.SafTotalsSlotC* ResetSafTotalsSlotC(NativeStd.SafTotalsSlotC* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotD view.
    /// </summary>
    internal static unsafe NativeStd.SafTotalsSlotD* ResetSafTotalsSlotD(NativeStd.SafTotalsSlotD* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotE view.
    /// </summary>
    internal static unsafe NativeStd.SafTotalsSlotE* ResetSafTotalsSlotE(NativeStd.SafTotalsSlotE* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// PendingReversalTotals shares the offset-56 flag position with SafTotals but uses its own
    /// storage type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPendingReversalTotalsSet(NativeStd.NativeOptionalPendingReversal* self)
    {
        return *(byte*)((nint)self + 56) != (byte)0;
    }

    /// <summary>
    /// Cast to PendingReversalTotals at offset 0.
    /// </summary>
    internal static unsafe fenlezo.PendingReversalTotals* AsPendingReversalTotals(NativeStd.NativeOptionalPendingReversal* self)
    {
        return ((fenlezo.PendingReversalTotals*)self);
    }

    /// <summary>
    /// Clears byte 56 and returns self.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalPendingReversal* EmplaceEmptyPendingReversalTotals(NativeStd.NativeOptionalPendingReversal* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// SlotA to SlotE reset the same byte 56 through different pointer types.
    /// </summary>
    internal static unsafe NativeStd.PendingReversalTotalsSlotA* ResetPendingReversalTotalsSlotA(NativeStd.PendingReversalTotalsSlotA* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotB view.
    /// </summary>
    internal static unsafe NativeStd.PendingReversalTotalsSlotB* ResetPendingReversalTotalsSlotB(NativeStd.PendingReversalTotalsSlotB* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotC view.
    /// </summary>
    internal static unsafe NativeStd.PendingReversalTotalsSlotC* ResetPendingReversalTotalsSlotC(NativeStd.PendingReversalTotalsSlotC* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotD view.
    /// </summary>
    internal static unsafe NativeStd.PendingReversalTotalsSlotD* ResetPendingReversalTotalsSlotD(NativeStd.PendingReversalTotalsSlotD* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the SlotE view.
    /// </summary>
    internal static unsafe NativeStd.PendingReversalTotalsSlotE* ResetPendingReversalTotalsSlotE(NativeStd.PendingReversalTotalsSlotE* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// NotificationType presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotificationTypeSet(NativeStd.NativeOptionalNotificationType* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to NotificationType at offset 0.
    /// </summary>
    internal static unsafe fenlezo.NotificationType* AsNotificationType(NativeStd.NativeOptionalNotificationType* self)
    {
        return ((fenlezo.NotificationType*)self);
    }

    /// <summary>
    /// Zeroes byte 4. The nullopt_t value is never read.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalNotificationType* EmplaceEmptyNotificationType(NativeStd.NativeOptionalNotificationType* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.NotificationTypeHandle* ResetNotificationTypeHandle(NativeStd.NotificationTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// NavigatorSettings uses offset 60 for its flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNavigatorSettingsSet(NativeStd.NativeOptionalNavigatorSettings* self)
    {
        return *(byte*)((nint)self + 60) != (byte)0;
    }

    /// <summary>
    /// Cast to NavigatorSettings at offset 0.
    /// </summary>
    internal static unsafe fenlezo.NavigatorSettings* AsNavigatorSettings(NativeStd.NativeOptionalNavigatorSettings* self)
    {
        return ((fenlezo.NavigatorSettings*)self);
    }

    /// <summary>
    /// Clears byte 60 without calling DestroyNavigatorSettings.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalNavigatorSettings* EmplaceEmptyNavigatorSettings(NativeStd.NativeOptionalNavigatorSettings* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// The slot reset names run A to E while the types run NativeB to NativeF. Each one clears byte
    /// 60.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsNativeB* ResetNavigatorSettingsSlotA(NativeStd.NavigatorSettingsNativeB* self)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-60 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsNativeC* ResetNavigatorSettingsSlotB(NativeStd.NavigatorSettingsNativeC* self)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-60 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsNativeD* ResetNavigatorSettingsSlotC(NativeStd.NavigatorSettingsNativeD* self)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-60 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsNativeE* ResetNavigatorSettingsSlotD(NativeStd.NavigatorSettingsNativeE* self)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-60 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsNativeF* ResetNavigatorSettingsSlotE(NativeStd.NavigatorSettingsNativeF* self)
    {
        *(sbyte*)((nint)self + 60) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Calls DestroyNavigatorSettings on offset 0 only when byte 60 is nonzero.
    /// </summary>
    internal static unsafe void DisposeNavigatorSettings(NativeStd.NavigatorSettingsHandle* self)
    {
        if (*(byte*)((nint)self + 60) == (byte)0)
            return;
        DestroyNavigatorSettings((fenlezo.NavigatorSettings*)self);
    }

    /// <summary>
    /// Accessibility mode presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNavigatorAccessibilityModeSet(NativeStd.NativeOptionalAccessibilityMode* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to NavigatorAccessibilityMode at offset 0.
    /// </summary>
    internal static unsafe fenlezo.NavigatorAccessibilityMode* AsNavigatorAccessibilityMode(NativeStd.NativeOptionalAccessibilityMode* self)
    {
        return ((fenlezo.NavigatorAccessibilityMode*)self);
    }

    /// <summary>
    /// Clears byte 4 and returns self.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalAccessibilityMode* EmplaceEmptyNavigatorAccessibilityMode(NativeStd.NativeOptionalAccessibilityMode* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle view of the same clear.
    /// </summary>
    internal static unsafe NativeStd.NavigatorAccessibilityModeHandle* ResetNavigatorAccessibilityModeHandle(NativeStd.NavigatorAccessibilityModeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Hands the BlockList to DestroyBlockList with no flag check.
    /// </summary>
    internal static unsafe void DisposeNativeBufferB(NativeStd.BlockList* self)
    {
        DestroyBlockList(self);
    }

    /// <summary>
    /// Releases the nonzero value at offset 4. A zero value skips the ReleaseHandle call.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleD(NativeStd.NativeHandleD* self)
    {
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// Forwards to DestroyNativeBufferC with no presence check.
    /// </summary>
    internal static unsafe void DisposeNativeBufferC(NativeStd.NativeBufferC* self)
    {
        DestroyNativeBufferC(self);
    }

    /// <summary>
    /// Although its type is Block, this reads offset 4 as a handle like the other
    /// ReleaseNativeHandle methods and skips zero.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleE(NativeStd.Block* self)
    {
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// Same nonzero-at-offset-4 release for a NativeHandleF block.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleF(NativeStd.NativeHandleF* self)
    {
        uint handle = (uint)*(int*)((nint)self + 4);
        if (handle != 0U)
            ReleaseHandle(handle);
    }

    /// <summary>
    /// HostTransaction has the largest flag offset but one, at byte 400.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHostTransactionSet(NativeStd.HostTransactionNativeA* self)
    {
        return *(byte*)((nint)self + 400) != (byte)0;
    }

    /// <summary>
    /// Cast to HostTransaction at offset 0.
    /// </summary>
    internal static unsafe fenlezo.HostTransaction* AsHostTransaction(NativeStd.HostTransactionNativeA* self)
    {
        return ((fenlezo.HostTransaction*)self);
    }

    /// <summary>
    /// Zeroes byte 400. The transaction payload is not destroyed here.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeA* EmplaceEmptyHostTransaction(NativeStd.HostTransactionNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// NativeB to NativeF views, reset as SlotA to SlotE, each clear byte 400.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeB* ResetHostTransactionSlotA(NativeStd.HostTransactionNativeB* self)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-400 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeC* ResetHostTransactionSlotB(NativeStd.HostTransactionNativeC* self)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-400 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeD* ResetHostTransactionSlotC(NativeStd.HostTransactionNativeD* self)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-400 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeE* ResetHostTransactionSlotD(NativeStd.HostTransactionNativeE* self)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-400 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionNativeF* ResetHostTransactionSlotE(NativeStd.HostTransactionNativeF* self)
    {
        *(sbyte*)((nint)self + 400) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// DestroyHostTransaction runs only if byte 400 is nonzero, so an empty block returns
    /// immediately.
    /// </summary>
    internal static unsafe void DisposeHostTransaction(NativeStd.HostTransactionHandle* self)
    {
        if (*(byte*)((nint)self + 400) == (byte)0)
            return;
        DestroyHostTransaction((fenlezo.HostTransaction*)self);
    }

    /// <summary>
    /// HostSalesData flag at offset 204.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHostSalesDataSet(NativeStd.HostSalesDataNativeA* self)
    {
        return *(byte*)((nint)self + 204) != (byte)0;
    }

    /// <summary>
    /// Cast to HostSalesData at offset 0.
    /// </summary>
    internal static unsafe fenlezo.HostSalesData* AsHostSalesData(NativeStd.HostSalesDataNativeA* self)
    {
        return ((fenlezo.HostSalesData*)self);
    }

    /// <summary>
    /// Clears byte 204 without destroying the payload.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeA* EmplaceEmptyHostSalesData(NativeStd.HostSalesDataNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Each of the five views clears byte 204.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeB* ResetHostSalesDataSlotA(NativeStd.HostSalesDataNativeB* self)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-204 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeC* ResetHostSalesDataSlotB(NativeStd.HostSalesDataNativeC* self)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-204 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeD* ResetHostSalesDataSlotC(NativeStd.HostSalesDataNativeD* self)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-204 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeE* ResetHostSalesDataSlotD(NativeStd.HostSalesDataNativeE* self)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-204 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.HostSalesDataNativeF* ResetHostSalesDataSlotE(NativeStd.HostSalesDataNativeF* self)
    {
        *(sbyte*)((nint)self + 204) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Takes a BoundTuple pointer but applies the HostSalesData layout: it checks byte 204, then
    /// destroys the payload at offset 0.
    /// </summary>
    internal static unsafe void DisposeHostSalesData(NativeStd.BoundTuple* self)
    {
        if (*(byte*)((nint)self + 204) == (byte)0)
            return;
        DestroyHostSalesData((fenlezo.HostSalesData*)self);
    }

    /// <summary>
    /// HostPaymentData has the largest flag offset here, byte 592.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHostPaymentDataSet(NativeStd.HostPaymentDataNativeA* self)
    {
        return *(byte*)((nint)self + 592) != (byte)0;
    }

    /// <summary>
    /// Cast to HostPaymentData at offset 0.
    /// </summary>
    internal static unsafe fenlezo.HostPaymentData* AsHostPaymentData(NativeStd.HostPaymentDataNativeA* self)
    {
        return ((fenlezo.HostPaymentData*)self);
    }

    /// <summary>
    /// Zeroes byte 592. The argument is unused.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeA* EmplaceEmptyHostPaymentData(NativeStd.HostPaymentDataNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Five views that each clear byte 592.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeB* ResetHostPaymentDataSlotA(NativeStd.HostPaymentDataNativeB* self)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-592 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeC* ResetHostPaymentDataSlotB(NativeStd.HostPaymentDataNativeC* self)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-592 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeD* ResetHostPaymentDataSlotC(NativeStd.HostPaymentDataNativeD* self)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-592 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeE* ResetHostPaymentDataSlotD(NativeStd.HostPaymentDataNativeE* self)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-592 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataNativeF* ResetHostPaymentDataSlotE(NativeStd.HostPaymentDataNativeF* self)
    {
        *(sbyte*)((nint)self + 592) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Skips the destroy call when byte 592 is 0; otherwise it passes offset 0 to
    /// DestroyHostPaymentData.
    /// </summary>
    internal static unsafe void DisposeHostPaymentData(NativeStd.HostPaymentDataHandle* self)
    {
        if (*(byte*)((nint)self + 592) == (byte)0)
            return;
        DestroyHostPaymentData((fenlezo.HostPaymentData*)self);
    }

    /// <summary>
    /// CardEncryptionType presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCardEncryptionTypeSet(NativeStd.CardEncryptionTypeStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to CardEncryptionType at offset 0.
    /// </summary>
    internal static unsafe fenlezo.CardEncryptionType* AsCardEncryptionType(NativeStd.CardEncryptionTypeStorage* self)
    {
        return ((fenlezo.CardEncryptionType*)self);
    }

    /// <summary>
    /// Clears byte 4.
    /// </summary>
    internal static unsafe NativeStd.CardEncryptionTypeStorage* EmplaceEmptyCardEncryptionType(NativeStd.CardEncryptionTypeStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.CardEncryptionTypeHandle* ResetCardEncryptionTypeHandle(NativeStd.CardEncryptionTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// InstrumentType presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInstrumentTypeSet(NativeStd.InstrumentTypeStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to InstrumentType at offset 0.
    /// </summary>
    internal static unsafe fenlezo.InstrumentType* AsInstrumentType(NativeStd.InstrumentTypeStorage* self)
    {
        return ((fenlezo.InstrumentType*)self);
    }

    /// <summary>
    /// Clears byte 4. The nullopt_t argument is not read.
    /// </summary>
    internal static unsafe NativeStd.InstrumentTypeStorage* EmplaceEmptyInstrumentType(NativeStd.InstrumentTypeStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.InstrumentTypeHandle* ResetInstrumentTypeHandle(NativeStd.InstrumentTypeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// HostPaymentContext flag at offset 84.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHostPaymentContextSet(NativeStd.HostPaymentContextNativeA* self)
    {
        return *(byte*)((nint)self + 84) != (byte)0;
    }

    /// <summary>
    /// Cast to HostPaymentContext at offset 0.
    /// </summary>
    internal static unsafe fenlezo.HostPaymentContext* AsHostPaymentContext(NativeStd.HostPaymentContextNativeA* self)
    {
        return ((fenlezo.HostPaymentContext*)self);
    }

    /// <summary>
    /// Zeroes byte 84 and leaves the payload intact.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeA* EmplaceEmptyHostPaymentContext(NativeStd.HostPaymentContextNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Five views that each clear byte 84.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeB* ResetHostPaymentContextSlotA(NativeStd.HostPaymentContextNativeB* self)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-84 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeC* ResetHostPaymentContextSlotB(NativeStd.HostPaymentContextNativeC* self)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-84 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeD* ResetHostPaymentContextSlotC(NativeStd.HostPaymentContextNativeD* self)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-84 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeE* ResetHostPaymentContextSlotD(NativeStd.HostPaymentContextNativeE* self)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-84 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentContextNativeF* ResetHostPaymentContextSlotE(NativeStd.HostPaymentContextNativeF* self)
    {
        *(sbyte*)((nint)self + 84) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Takes a BoxedVector pointer but applies the HostPaymentContext layout: it checks byte 84,
    /// then destroys the payload at offset 0.
    /// </summary>
    internal static unsafe void DisposeHostPaymentContext(NativeStd.BoxedVector* self)
    {
        if (*(byte*)((nint)self + 84) == (byte)0)
            return;
        DestroyHostPaymentContext((fenlezo.HostPaymentContext*)self);
    }

    /// <summary>
    /// FallbackReason presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFallbackReasonSet(NativeStd.FallbackReasonStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to FallbackReason at offset 0.
    /// </summary>
    internal static unsafe fenlezo.FallbackReason* AsFallbackReason(NativeStd.FallbackReasonStorage* self)
    {
        return ((fenlezo.FallbackReason*)self);
    }

    /// <summary>
    /// Clears byte 4.
    /// </summary>
    internal static unsafe NativeStd.FallbackReasonStorage* EmplaceEmptyFallbackReason(NativeStd.FallbackReasonStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.FallbackReasonHandle* ResetFallbackReasonHandle(NativeStd.FallbackReasonHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// FallbackCode presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFallbackCodeSet(NativeStd.FallbackCodeStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to FallbackCode at offset 0.
    /// </summary>
    internal static unsafe fenlezo.FallbackCode* AsFallbackCode(NativeStd.FallbackCodeStorage* self)
    {
        return ((fenlezo.FallbackCode*)self);
    }

    /// <summary>
    /// Clears byte 4. The argument is ignored.
    /// </summary>
    internal static unsafe NativeStd.FallbackCodeStorage* EmplaceEmptyFallbackCode(NativeStd.FallbackCodeStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.FallbackCodeHandle* ResetFallbackCodeHandle(NativeStd.FallbackCodeHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// CmvAuthenticationMethod presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCmvAuthenticationMethodSet(NativeStd.CmvAuthenticationMethodStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to CmvAuthenticationMethod at offset 0.
    /// </summary>
    internal static unsafe fenlezo.CmvAuthenticationMethod* AsCmvAuthenticationMethod(NativeStd.CmvAuthenticationMethodStorage* self)
    {
        return ((fenlezo.CmvAuthenticationMethod*)self);
    }

    /// <summary>
    /// Clears byte 4.
    /// </summary>
    internal static unsafe NativeStd.CmvAuthenticationMethodStorage* EmplaceEmptyCmvAuthenticationMethod(NativeStd.CmvAuthenticationMethodStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.CmvAuthenticationMethodHandle* ResetCmvAuthenticationMethodHandle(NativeStd.CmvAuthenticationMethodHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// MerchantPresent presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMerchantPresentSet(NativeStd.MerchantPresentStorage* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to MerchantPresent at offset 0.
    /// </summary>
    internal static unsafe fenlezo.MerchantPresent* AsMerchantPresent(NativeStd.MerchantPresentStorage* self)
    {
        return ((fenlezo.MerchantPresent*)self);
    }

    /// <summary>
    /// Clears byte 4.
    /// </summary>
    internal static unsafe NativeStd.MerchantPresentStorage* EmplaceEmptyMerchantPresent(NativeStd.MerchantPresentStorage* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Handle-typed reset of byte 4.
    /// </summary>
    internal static unsafe NativeStd.MerchantPresentHandle* ResetMerchantPresentHandle(NativeStd.MerchantPresentHandle* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// DeviceVitals flag at offset 56.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceVitalsSet(NativeStd.DeviceVitalsNativeA* self)
    {
        return *(byte*)((nint)self + 56) != (byte)0;
    }

    /// <summary>
    /// Cast to DeviceVitals at offset 0.
    /// </summary>
    internal static unsafe fenlezo.DeviceVitals* AsDeviceVitals(NativeStd.DeviceVitalsNativeA* self)
    {
        return ((fenlezo.DeviceVitals*)self);
    }

    /// <summary>
    /// Zeroes byte 56 only.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeA* EmplaceEmptyDeviceVitals(NativeStd.DeviceVitalsNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Five views that each clear byte 56.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeB* ResetDeviceVitalsSlotA(NativeStd.DeviceVitalsNativeB* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeC* ResetDeviceVitalsSlotB(NativeStd.DeviceVitalsNativeC* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeD* ResetDeviceVitalsSlotC(NativeStd.DeviceVitalsNativeD* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeE* ResetDeviceVitalsSlotD(NativeStd.DeviceVitalsNativeE* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-56 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsNativeF* ResetDeviceVitalsSlotE(NativeStd.DeviceVitalsNativeF* self)
    {
        *(sbyte*)((nint)self + 56) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Unlike the other Dispose methods, this one does not destroy the whole payload. When byte 56
    /// is set, it passes only the member starting at offset 44 to DestroyStatusBuffer.
    /// </summary>
    internal static unsafe void DisposeDeviceVitals(NativeStd.DeviceVitalsHandle* self)
    {
        if (*(byte*)((nint)self + 56) == (byte)0)
            return;
        // The address is self plus 44, recast as DeviceVitalsFieldsTarget, which is the same type
        // TransferHostStatusBuffer moves.
        DestroyStatusBuffer((NativeStd.DeviceVitalsFieldsTarget*)((nint)self + 44));
    }

    /// <summary>
    /// HostStatus flag at offset 32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsHostStatusSet(NativeStd.HostStatusNativeA* self)
    {
        return *(byte*)((nint)self + 32) != (byte)0;
    }

    /// <summary>
    /// Cast to HostStatus at offset 0.
    /// </summary>
    internal static unsafe fenlezo.HostStatus* AsHostStatus(NativeStd.HostStatusNativeA* self)
    {
        return ((fenlezo.HostStatus*)self);
    }

    /// <summary>
    /// Clears byte 32 without destroying the payload.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeA* EmplaceEmptyHostStatus(NativeStd.HostStatusNativeA* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Five views that each clear byte 32.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeB* ResetHostStatusSlotA(NativeStd.HostStatusNativeB* self)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-32 clear for the NativeC view.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeC* ResetHostStatusSlotB(NativeStd.HostStatusNativeC* self)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-32 clear for the NativeD view.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeD* ResetHostStatusSlotC(NativeStd.HostStatusNativeD* self)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-32 clear for the NativeE view.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeE* ResetHostStatusSlotD(NativeStd.HostStatusNativeE* self)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Byte-32 clear for the NativeF view.
    /// </summary>
    internal static unsafe NativeStd.HostStatusNativeF* ResetHostStatusSlotE(NativeStd.HostStatusNativeF* self)
    {
        *(sbyte*)((nint)self + 32) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// When byte 32 is nonzero, it calls DestroyHostStatus with the payload at offset 0 and a
    /// second argument of 0U.
    /// </summary>
    internal static unsafe void DisposeHostStatus(NativeStd.HostStatusHandle* self)
    {
        if (*(byte*)((nint)self + 32) == (byte)0)
            return;
        DestroyHostStatus((fenlezo.HostStatus*)self, 0U);
    }

    /// <summary>
    /// Unconditionally forwards the block to DestroyStatusBuffer. There is no flag for this type.
    /// </summary>
    internal static unsafe void DisposeHostStatusBuffer(NativeStd.DeviceVitalsFieldsTarget* self)
    {
        DestroyStatusBuffer(self);
    }

    /// <summary>
    /// Moves three 32-bit words, at offsets 0, 4 and 8, from _Right into self, and sets each source
    /// word to 0 so _Right is left empty. The old contents of self are overwritten without being
    /// passed to DestroyStatusBuffer.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsFieldsTarget* TransferHostStatusBuffer(NativeStd.DeviceVitalsFieldsTarget* self, NativeStd.DeviceVitalsFieldsTarget* _Right)
    {
        // Each source word is read before it is zeroed, and all three are read before self is
        // written. If self and _Right are the same block holding 100, 140 and 160, the zeroing
        // runs first and then 100, 140 and 160 are written back, so the block is unchanged.
        fenlezo.HostStatus* storageEnd = (fenlezo.HostStatus*)*(int*)((nint)_Right + 8);
        *(int*)((nint)_Right + 8) = 0;
        // The middle word is held in last and moves to offset 4 of self.
        fenlezo.HostStatus* last = (fenlezo.HostStatus*)*(int*)((nint)_Right + 4);
        *(int*)((nint)_Right + 4) = 0;
        // The word at offset 0 is held in first and becomes offset 0 of self. The pointers are
        // carried as int, so each occupies 4 bytes in this layout.
        fenlezo.HostStatus* first = (fenlezo.HostStatus*)*(int*)_Right;
        *(int*)_Right = 0;
        *(int*)self = (int)first;
        *(int*)((nint)self + 4) = (int)last;
        *(int*)((nint)self + 8) = (int)storageEnd;
        return self;
    }

    /// <summary>
    /// PrinterStatus presence byte at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPrinterStatusSet(NativeStd.NativeOptionalPrinterStatus* self)
    {
        return *(byte*)((nint)self + 4) != (byte)0;
    }

    /// <summary>
    /// Cast to PrinterStatus at offset 0.
    /// </summary>
    internal static unsafe fenlezo.PrinterStatus* AsPrinterStatus(NativeStd.NativeOptionalPrinterStatus* self)
    {
        return ((fenlezo.PrinterStatus*)self);
    }

    /// <summary>
    /// Clears byte 4. The nullopt_t value is not read.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalPrinterStatus* EmplaceEmptyPrinterStatus(NativeStd.NativeOptionalPrinterStatus* self, NativeStd.nullopt_t none)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }

    /// <summary>
    /// Resets the offset-4 flag through the OptionalPrinterStatus2 view and returns self.
    /// </summary>
    internal static unsafe NativeStd.OptionalPrinterStatus2* ResetPrinterStatusHandle(NativeStd.OptionalPrinterStatus2* self)
    {
        *(sbyte*)((nint)self + 4) = (sbyte)0;
        return self;
    }
}
