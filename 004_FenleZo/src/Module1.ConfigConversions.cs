internal partial class Module1
{
    /// <summary>
    /// Runs the BufferCoreC teardown only when the holder is engaged. The byte 12 bytes into the
    /// block is the engaged flag, and the payload starts at offset 0, so the same pointer is cast
    /// and handed to ilu. A zero flag makes the call a no-op, and the flag byte itself is left
    /// unchanged either way.
    /// </summary>
    internal static unsafe void DestroyBufferCoreCHolder1(NativeStd.acz* native)
    {
        // Any nonzero byte counts as engaged, not just 1: a flag byte of 2 still triggers the
        // teardown.
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilu((NativeStd.BufferCoreC*)native);
        }
    }
    /// <summary>
    /// Same shape as DestroyBufferCoreCHolder1, but the payload is a BufferCoreD and goes to ilv.
    /// The flag is again at offset 12, so this payload also starts at the block's first byte, with
    /// the flag after it.
    /// </summary>
    internal static unsafe void DestroyBufferCoreDHolder1(NativeStd.ada* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilv((NativeStd.BufferCoreD*)native);
        }
    }
    /// <summary>
    /// Second holder type with a BufferCoreC payload. Its layout matches holder 1 (payload at 0,
    /// flag at 12), which is what makes the cast to BufferCoreC and the reuse of ilu valid.
    /// </summary>
    internal static unsafe void DestroyBufferCoreCHolder2(NativeStd.adb* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilu((NativeStd.BufferCoreC*)native);
        }
    }
    /// <summary>
    /// BufferCoreD counterpart of holder 2. Teardown through ilv happens only when byte 12 is
    /// nonzero.
    /// </summary>
    internal static unsafe void DestroyBufferCoreDHolder2(NativeStd.adc* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilv((NativeStd.BufferCoreD*)native);
        }
    }
    /// <summary>
    /// Third BufferCoreC holder, with the same check and call. If the BufferCoreC layout changes,
    /// the 12 here must move together with the other BufferCoreC holders.
    /// </summary>
    internal static unsafe void DestroyBufferCoreCHolder3(NativeStd.ade* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilu((NativeStd.BufferCoreC*)native);
        }
    }
    /// <summary>
    /// Third BufferCoreD holder. A cleared flag skips ilv entirely, so an empty holder needs no
    /// other preparation before this call.
    /// </summary>
    internal static unsafe void DestroyBufferCoreDHolder3(NativeStd.adf* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilv((NativeStd.BufferCoreD*)native);
        }
    }
    /// <summary>
    /// Fourth BufferCoreC holder. It reads the flag at offset 12 and passes the block start to ilu
    /// when the flag is set.
    /// </summary>
    internal static unsafe void DestroyBufferCoreCHolder4(NativeStd.adg* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilu((NativeStd.BufferCoreC*)native);
        }
    }
    /// <summary>
    /// Fourth BufferCoreD holder. It uses the same offset-12 test, then ilv.
    /// </summary>
    internal static unsafe void DestroyBufferCoreDHolder4(NativeStd.adh* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilv((NativeStd.BufferCoreD*)native);
        }
    }
    /// <summary>
    /// Fifth BufferCoreC holder, identical to the others in its family.
    /// </summary>
    internal static unsafe void DestroyBufferCoreCHolder5(NativeStd.adi* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilu((NativeStd.BufferCoreC*)native);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.EncryptedData. This method adds no
    /// null check and no engaged-flag test, so the pointer given must already address an
    /// EncryptedData.
    /// </summary>
    internal static unsafe FenleZo.EncryptedData ToManagedEncryptedData(fenlezo.EncryptedData* value)
    {
        return (FenleZo.EncryptedData)value;
    }
    /// <summary>
    /// EncryptedData payloads are larger than the buffer holders above: the engaged flag sits 36
    /// bytes in, after the payload at offset 0. When the flag is set, the block start is passed to
    /// hgo viewed as an EncryptedData.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataStorage(NativeStd.EncryptedDataStorage* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Slot A shares the 36-byte flag offset with the storage type, so hgo receives the same
    /// payload view.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataSlotA(NativeStd.EncryptedDataSlotA* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Slot B uses the same layout. A flag byte of 0 leaves the payload untouched.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataSlotB(NativeStd.EncryptedDataSlotB* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Slot C releases its EncryptedData through hgo under the same offset-36 test.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataSlotC(NativeStd.EncryptedDataSlotC* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Slot D follows the identical check and call.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataSlotD(NativeStd.EncryptedDataSlotD* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Slot E is the last EncryptedData slot variant, with the same offset-36 flag.
    /// </summary>
    internal static unsafe void DestroyEncryptedDataSlotE(NativeStd.EncryptedDataSlotE* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hgo((fenlezo.EncryptedData*)native);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.CardholderPin. No flag is consulted,
    /// so the pointer must refer to a pin payload rather than to an empty slot.
    /// </summary>
    internal static unsafe FenleZo.CardholderPin ToManagedCardholderPin(fenlezo.CardholderPin* value)
    {
        return (FenleZo.CardholderPin)value;
    }
    /// <summary>
    /// A CardholderPin payload puts the engaged flag at offset 88. Only a nonzero byte there sends
    /// the block to dqg.
    /// </summary>
    internal static unsafe void DestroyCardholderPinStorage(NativeStd.CardholderPinStorage* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Slot A has the same 88-byte flag position as the storage type.
    /// </summary>
    internal static unsafe void DestroyCardholderPinSlotA(NativeStd.CardholderPinSlotA* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Slot B releases through dqg only when engaged.
    /// </summary>
    internal static unsafe void DestroyCardholderPinSlotB(NativeStd.CardholderPinSlotB* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Slot C uses the identical offset-88 test.
    /// </summary>
    internal static unsafe void DestroyCardholderPinSlotC(NativeStd.CardholderPinSlotC* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Slot D uses the identical offset-88 test.
    /// </summary>
    internal static unsafe void DestroyCardholderPinSlotD(NativeStd.CardholderPinSlotD* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Slot E uses the identical offset-88 test.
    /// </summary>
    internal static unsafe void DestroyCardholderPinSlotE(NativeStd.CardholderPinSlotE* native)
    {
        if (*(byte*)((nint)(native) + 88) != 0)
        {
            dqg((fenlezo.CardholderPin*)native);
        }
    }
    /// <summary>
    /// Reads the same flag at offset 88 that the pin destroy methods test. For example, a flag byte
    /// of 1 yields a new OptionalCardholderPin built over the same pointer, while 0 yields null.
    /// Callers therefore see an empty slot as null, not as an empty wrapper.
    /// </summary>
    internal static unsafe FenleZo.OptionalCardholderPin ToOptionalCardholderPin(NativeStd.CardholderPinStorage* value)
    {
        if (*(byte*)((nint)(value) + 88) != 0)
        {
            return new FenleZo.OptionalCardholderPin((NativeStd.CardholderPinStorage*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.ReconciliationSummary, with no check
    /// of its own.
    /// </summary>
    internal static unsafe FenleZo.ReconciliationSummary ToManagedReconciliationSummary(fenlezo.ReconciliationSummary* value)
    {
        return (FenleZo.ReconciliationSummary)value;
    }
    /// <summary>
    /// The summary occupies the start of the block and its engaged flag follows at offset 272. dqq
    /// runs only for an engaged summary.
    /// </summary>
    internal static unsafe void DestroyOptionalReconciliationSummary(NativeStd.NativeOptionalReconciliationSummary* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// Slot A has the same offset-272 layout, released through dqq.
    /// </summary>
    internal static unsafe void DestroyReconciliationSummarySlotA(NativeStd.ReconciliationSummarySlotA* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// Slot B has the same test and the same teardown.
    /// </summary>
    internal static unsafe void DestroyReconciliationSummarySlotB(NativeStd.ReconciliationSummarySlotB* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// Slot C has the same test and the same teardown.
    /// </summary>
    internal static unsafe void DestroyReconciliationSummarySlotC(NativeStd.ReconciliationSummarySlotC* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// Slot D has the same test and the same teardown.
    /// </summary>
    internal static unsafe void DestroyReconciliationSummarySlotD(NativeStd.ReconciliationSummarySlotD* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// Slot E has the same test and the same teardown.
    /// </summary>
    internal static unsafe void DestroyReconciliationSummarySlotE(NativeStd.ReconciliationSummarySlotE* native)
    {
        if (*(byte*)((nint)(native) + 272) != 0)
        {
            dqq((fenlezo.ReconciliationSummary*)native);
        }
    }
    /// <summary>
    /// OptionalHolder26 carries a BufferCoreB at offset 0, with its flag at 12. When engaged, the
    /// payload goes to ilt.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder26(NativeStd.OptionalHolder26* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// OptionalHolder25 carries a BufferCoreA with the same flag offset. When engaged, the payload
    /// goes to ils.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder25(NativeStd.OptionalHolder25* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// First BufferCoreB holder. It tests the offset-12 flag, then calls ilt.
    /// </summary>
    internal static unsafe void DestroyBufferCoreBHolder1(NativeStd.aea* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// First BufferCoreA holder. It tests the offset-12 flag, then calls ils.
    /// </summary>
    internal static unsafe void DestroyBufferCoreAHolder1(NativeStd.aeb* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// Second BufferCoreB holder, identical to the first.
    /// </summary>
    internal static unsafe void DestroyBufferCoreBHolder2(NativeStd.aec* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// Second BufferCoreA holder, identical to the first.
    /// </summary>
    internal static unsafe void DestroyBufferCoreAHolder2(NativeStd.aee* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// Third BufferCoreB holder. It skips ilt when the flag is zero.
    /// </summary>
    internal static unsafe void DestroyBufferCoreBHolder3(NativeStd.aef* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// Third BufferCoreA holder. It skips ils when the flag is zero.
    /// </summary>
    internal static unsafe void DestroyBufferCoreAHolder3(NativeStd.aeg* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// Fourth BufferCoreB holder, using the same offset and call.
    /// </summary>
    internal static unsafe void DestroyBufferCoreBHolder4(NativeStd.aeh* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// Fourth BufferCoreA holder, using the same offset and call.
    /// </summary>
    internal static unsafe void DestroyBufferCoreAHolder4(NativeStd.aei* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// Fifth BufferCoreB holder, using the same offset and call.
    /// </summary>
    internal static unsafe void DestroyBufferCoreBHolder5(NativeStd.aej* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilt((NativeStd.BufferCoreB*)native);
        }
    }
    /// <summary>
    /// Fifth BufferCoreA holder, using the same offset and call.
    /// </summary>
    internal static unsafe void DestroyBufferCoreAHolder5(NativeStd.aek* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ils((NativeStd.BufferCoreA*)native);
        }
    }
    /// <summary>
    /// An input-subcommand slot is a 4-byte int value followed by an engaged byte at offset 4. A
    /// zero byte returns null; otherwise the same pointer is wrapped in an OptionalInputSubcommand.
    /// </summary>
    internal static unsafe FenleZo.OptionalInputSubcommand ToOptionalInputSubcommand(NativeStd.InputSubcommandStorage* value)
    {
        if (*(byte*)((nint)(value) + 4) != 0)
        {
            return new FenleZo.OptionalInputSubcommand((NativeStd.InputSubcommandStorage*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Writes a managed optional into native storage and returns native so the call can be chained.
    /// For example, a non-null value whose get_value casts to int 2 leaves the first four bytes
    /// holding 2 and sets byte 4 to 1. A null value, or one without a value, only zeroes byte 4,
    /// and the old int stays in place but is ignored by every reader that tests the flag.
    /// </summary>
    internal static unsafe NativeStd.InputSubcommandStorage* AssignOptionalInputSubcommand(NativeStd.InputSubcommandStorage* native, FenleZo.OptionalInputSubcommand value)
    {
        // The null test comes first so that has_value is never called on a null reference.
        if ((value != null) && value.has_value())
        {
            *((int*)native) = ((int)value.get_value());
            *((byte*)((nint)(native) + 4)) = 1;
            return native;
        }
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// Same layout as the subcommand slot: an int at offset 0 and a flag at 4. A zero flag gives
    /// null.
    /// </summary>
    internal static unsafe FenleZo.OptionalInputType ToOptionalInputType(NativeStd.InputTypeStorage* value)
    {
        if (*(byte*)((nint)(value) + 4) != 0)
        {
            return new FenleZo.OptionalInputType((NativeStd.InputTypeStorage*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Mirror of AssignOptionalInputSubcommand for the input-type enum: it writes the int and then
    /// flag 1, or clears only the flag.
    /// </summary>
    internal static unsafe NativeStd.InputTypeStorage* AssignOptionalInputType(NativeStd.InputTypeStorage* native, FenleZo.OptionalInputType value)
    {
        if ((value != null) && value.has_value())
        {
            *((int*)native) = ((int)value.get_value());
            *((byte*)((nint)(native) + 4)) = 1;
            return native;
        }
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// The body is empty, so calling it releases nothing for the base part of the result.
    /// </summary>
    internal static unsafe void DestroyAvsCscResultBase(fenlezo.AvsCscResultBase* native)
    {
    }
    /// <summary>
    /// Also an empty body; the destroy step for this result type does no work.
    /// </summary>
    internal static unsafe void DestroyAvsCscResult(fenlezo.AvsCscResult* native)
    {
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.AvsCscResult, with no flag check.
    /// </summary>
    internal static unsafe FenleZo.AvsCscResult ToManagedAvsCscResult(fenlezo.AvsCscResult* value)
    {
        return (FenleZo.AvsCscResult)value;
    }
    /// <summary>
    /// The AVS/CSC result storage keeps its engaged flag at offset 16. Zero gives null; otherwise
    /// the same pointer is wrapped.
    /// </summary>
    internal static unsafe FenleZo.OptionalAvsCscResult ToOptionalAvsCscResult(NativeStd.AvsCscResultStorage* value)
    {
        if (*(byte*)((nint)(value) + 16) != 0)
        {
            return new FenleZo.OptionalAvsCscResult((NativeStd.AvsCscResultStorage*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Teardown for a handle holder that may also free itself. It reads the int at offset 4 as a
    /// uint, passes any nonzero value to dbt, then calls delete(native, 8) when bit 0 of flags is
    /// set. For example, flags 1 gives dbt then delete, flags 0 gives only dbt, and flags 2 has bit
    /// 0 clear and gives no delete.
    /// </summary>
    internal static unsafe void* DestroyPaymentStateHandleHolder(NativeStd.PaymentStateHandleHolder* native, uint flags)
    {
        // The int is reinterpreted as a uint without changing its bits, so a stored -1 arrives as
        // 4294967295 and still counts as nonzero.
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        // A zero handle value means there is nothing to pass to dbt.
        if (num != 0)
        {
            dbt(num);
        }
        // Only bit 0 of flags is inspected; all higher bits are ignored.
        if ((flags & 1) != 0)
        {
            delete(native, 8);
        }
        // The pointer it was given is returned whatever the flags were.
        return (void*)native;
    }
    /// <summary>
    /// OptionalHolder17 holds a NativeByteBuffer at offset 0 with its flag at 12. When engaged, the
    /// buffer goes to fur.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder17(NativeStd.OptionalHolder17* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder18 has the same layout and releases through fur.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder18(NativeStd.OptionalHolder18* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder19 has the same layout and the same call.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder19(NativeStd.OptionalHolder19* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder20 has the same layout and the same call.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder20(NativeStd.OptionalHolder20* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder21 has the same layout and the same call.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder21(NativeStd.OptionalHolder21* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder22 is the last NativeByteBuffer holder, with the same offset-12 test.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder22(NativeStd.OptionalHolder22* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fur((NativeStd.NativeByteBuffer*)native);
        }
    }
    /// <summary>
    /// Same sequence as DestroyPaymentStateHandleHolder: the handle at offset 4 goes to dbt when
    /// nonzero, and delete(native, 8) is called only when flags has bit 0 set.
    /// </summary>
    internal static unsafe void* DestroyDeviceInfoHandleHolder(NativeStd.DeviceInfoHandleHolder* native, uint flags)
    {
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        if (num != 0)
        {
            dbt(num);
        }
        if ((flags & 1) != 0)
        {
            delete(native, 8);
        }
        return (void*)native;
    }
    /// <summary>
    /// Unlike the optional holders, there is no engaged flag here. The method always passes the
    /// block to duc, viewed as its base type.
    /// </summary>
    internal static unsafe void DestroyAlternativePaymentMethod(fenlezo.AlternativePaymentMethod* native)
    {
        duc((fenlezo.AlternativePaymentMethodBase*)native);
    }
    /// <summary>
    /// The payload at offset 0 is viewed as an AllowedPendingSafAmountHelper and released by ilm
    /// when byte 12 is nonzero.
    /// </summary>
    internal static unsafe void DestroyNativeAexHandle(NativeStd.NativeAexHandle* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// An EmvContactless payload puts its flag at offset 36. When the flag is set, the block goes
    /// to hfg.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessOptional(NativeStd.EmvContactlessOptional* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// An EmvContact payload is larger, with its flag at offset 48. When the flag is set, the block
    /// goes to hfh.
    /// </summary>
    internal static unsafe void DestroyEmvContactOptional(NativeStd.EmvContactOptional* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// OptionalHolder14 uses the same helper layout, released through ilm when its offset-12 flag
    /// is set.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder14(NativeStd.OptionalHolder14* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// First contactless storage, tested at offset 36 before hfg runs.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessStorageFirst(NativeStd.EmvContactlessStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// First contact storage, tested at offset 48 before hfh runs.
    /// </summary>
    internal static unsafe void DestroyEmvContactStorageFirst(NativeStd.EmvContactStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// Second contact storage, with the same offset and teardown.
    /// </summary>
    internal static unsafe void DestroyEmvContactStorageSecond(NativeStd.EmvContactStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// Third contact storage, with the same offset and teardown.
    /// </summary>
    internal static unsafe void DestroyEmvContactStorageThird(NativeStd.EmvContactStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// Second contactless storage, with the same offset-36 test.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessStorageSecond(NativeStd.EmvContactlessStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// Third contactless storage, with the same offset-36 test.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessStorageThird(NativeStd.EmvContactlessStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// OptionalHolder15 releases its helper payload through ilm when byte 12 is nonzero.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder15(NativeStd.OptionalHolder15* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// OptionalHolder16 uses the identical helper layout and call.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder16(NativeStd.OptionalHolder16* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// Fourth contact storage, using the offset-48 flag and hfh.
    /// </summary>
    internal static unsafe void DestroyEmvContactStorageFourth(NativeStd.EmvContactStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// Fourth contactless storage, using the offset-36 flag and hfg.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessStorageFourth(NativeStd.EmvContactlessStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// Holder for the allowed-pending-SAF helper. It uses the same offset-12 flag and ilm call as
    /// the other helper holders.
    /// </summary>
    internal static unsafe void DestroyAllowedPendingSafAmountHolder(NativeStd.afk* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// Fifth contact storage, using the offset-48 flag and hfh.
    /// </summary>
    internal static unsafe void DestroyEmvContactStorageFifth(NativeStd.EmvContactStorageFifth* native)
    {
        if (*(byte*)((nint)(native) + 48) != 0)
        {
            hfh((fenlezo.EmvContact*)native);
        }
    }
    /// <summary>
    /// Fifth contactless storage, using the offset-36 flag and hfg.
    /// </summary>
    internal static unsafe void DestroyEmvContactlessStorageFifth(NativeStd.EmvContactlessStorageFifth* native)
    {
        if (*(byte*)((nint)(native) + 36) != 0)
        {
            hfg((fenlezo.EmvContactless*)native);
        }
    }
    /// <summary>
    /// ForwardAfn shares the helper layout and is released through ilm under the same flag test.
    /// </summary>
    internal static unsafe void DestroyForwardAfn(NativeStd.ForwardAfn* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilm((NativeStd.AllowedPendingSafAmountHelper*)native);
        }
    }
    /// <summary>
    /// A TerminalPaymentConfig payload keeps its engaged flag at offset 128. dxk runs only when
    /// that byte is nonzero.
    /// </summary>
    internal static unsafe void DestroyOptionalTerminalPaymentConfig(NativeStd.NativeOptionalTerminalPaymentConfig* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// First config storage, with the same offset-128 layout.
    /// </summary>
    internal static unsafe void DestroyTerminalPaymentConfigStorageFirst(NativeStd.TerminalPaymentConfigStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// Second config storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyTerminalPaymentConfigStorageSecond(NativeStd.TerminalPaymentConfigStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// Third config storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyTerminalPaymentConfigStorageThird(NativeStd.TerminalPaymentConfigStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// Fourth config storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyTerminalPaymentConfigStorageFourth(NativeStd.TerminalPaymentConfigStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// ForwardAfs has the TerminalPaymentConfig layout, so it uses the offset-128 flag and dxk.
    /// </summary>
    internal static unsafe void DestroyForwardAfs(NativeStd.ForwardAfs* native)
    {
        if (*(byte*)((nint)(native) + 128) != 0)
        {
            dxk((fenlezo.TerminalPaymentConfig*)native);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.AllowedPendingSAFAmount, with no flag
    /// check.
    /// </summary>
    internal static unsafe FenleZo.AllowedPendingSAFAmount ToManagedAllowedPendingSafAmount(fenlezo.AllowedPendingSAFAmount* value)
    {
        return (FenleZo.AllowedPendingSAFAmount)value;
    }
    /// <summary>
    /// Always passes the block to dtz as its base type; there is no engaged flag to test.
    /// </summary>
    internal static unsafe void DestroyAcquirer(fenlezo.Acquirer* native)
    {
        dtz((fenlezo.AcquirerBase*)native);
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.Acquirer.
    /// </summary>
    internal static unsafe FenleZo.Acquirer ToManagedAcquirer(fenlezo.Acquirer* value)
    {
        return (FenleZo.Acquirer)value;
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.AlternativePaymentMethod.
    /// </summary>
    internal static unsafe FenleZo.AlternativePaymentMethod ToManagedAlternativePaymentMethod(fenlezo.AlternativePaymentMethod* value)
    {
        return (FenleZo.AlternativePaymentMethod)value;
    }
    /// <summary>
    /// Always passes the block to dui as its base type, with no flag test.
    /// </summary>
    internal static unsafe void DestroyMerchant(fenlezo.Merchant* native)
    {
        dui((fenlezo.MerchantBase*)native);
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.Merchant.
    /// </summary>
    internal static unsafe FenleZo.Merchant ToManagedMerchant(fenlezo.Merchant* value)
    {
        return (FenleZo.Merchant)value;
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.EmvContact, without consulting the
    /// offset-48 flag.
    /// </summary>
    internal static unsafe FenleZo.EmvContact ToManagedEmvContact(fenlezo.EmvContact* value)
    {
        return (FenleZo.EmvContact)value;
    }
    /// <summary>
    /// Reads the same offset-48 flag that the contact destroy methods use. Nonzero wraps the
    /// pointer in an OptionalEmvContact; zero returns null.
    /// </summary>
    internal static unsafe FenleZo.OptionalEmvContact ToOptionalEmvContact(NativeStd.EmvContactOptional* value)
    {
        if (*(byte*)((nint)(value) + 48) != 0)
        {
            return new FenleZo.OptionalEmvContact((NativeStd.EmvContactOptional*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.EmvContactless.
    /// </summary>
    internal static unsafe FenleZo.EmvContactless ToManagedEmvContactless(fenlezo.EmvContactless* value)
    {
        return (FenleZo.EmvContactless)value;
    }
    /// <summary>
    /// Contactless counterpart of ToOptionalEmvContact, keyed on the offset-36 flag.
    /// </summary>
    internal static unsafe FenleZo.OptionalEmvContactless ToOptionalEmvContactless(NativeStd.EmvContactlessOptional* value)
    {
        if (*(byte*)((nint)(value) + 36) != 0)
        {
            return new FenleZo.OptionalEmvContactless((NativeStd.EmvContactlessOptional*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.TerminalPaymentConfig.
    /// </summary>
    internal static unsafe FenleZo.TerminalPaymentConfig ToManagedTerminalPaymentConfig(fenlezo.TerminalPaymentConfig* value)
    {
        return (FenleZo.TerminalPaymentConfig)value;
    }
    /// <summary>
    /// Tests the offset-128 flag shared with the config destroy methods, then wraps the pointer or
    /// returns null.
    /// </summary>
    internal static unsafe FenleZo.OptionalTerminalPaymentConfig ToOptionalTerminalPaymentConfig(NativeStd.NativeOptionalTerminalPaymentConfig* value)
    {
        if (*(byte*)((nint)(value) + 128) != 0)
        {
            return new FenleZo.OptionalTerminalPaymentConfig((NativeStd.NativeOptionalTerminalPaymentConfig*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.PsdkDeviceInformation.
    /// </summary>
    internal static unsafe FenleZo.PsdkDeviceInformation ToManagedPsdkDeviceInformation(fenlezo.PsdkDeviceInformation* value)
    {
        return (FenleZo.PsdkDeviceInformation)value;
    }
    /// <summary>
    /// Device information is the largest payload in this file: its engaged flag sits at offset 508.
    /// When the flag is set, the block goes to dxo.
    /// </summary>
    internal static unsafe void DestroyNativePsdkDeviceInformation(NativeStd.NativePsdkDeviceInformation* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// First device-information storage, with the same offset-508 test.
    /// </summary>
    internal static unsafe void DestroyPsdkDeviceInformationStorageFirst(NativeStd.PsdkDeviceInformationStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// Second device-information storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyPsdkDeviceInformationStorageSecond(NativeStd.PsdkDeviceInformationStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// Third device-information storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyPsdkDeviceInformationStorageThird(NativeStd.PsdkDeviceInformationStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// Fourth device-information storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyPsdkDeviceInformationStorageFourth(NativeStd.PsdkDeviceInformationStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// Fifth device-information storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyPsdkDeviceInformationStorageFifth(NativeStd.PsdkDeviceInformationStorageFifth* native)
    {
        if (*(byte*)((nint)(native) + 508) != 0)
        {
            dxo((fenlezo.PsdkDeviceInformation*)native);
        }
    }
    /// <summary>
    /// Cleans up only an inner block that starts 4 bytes into the command. That block has its own
    /// engaged flag 32 bytes further in, at offset 36 from the command start. For example, when
    /// byte 36 is 1, the inner block is passed to hjm viewed as a NativeStringMap; when it is 0,
    /// nothing else in the command is touched.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommand(fenlezo.DeviceManagementCommand* native)
    {
        // The inner block's offset is taken from the command pointer, so the flag test below is
        // relative to the inner block, not to the command.
        NativeStd.NativeCommandBlock* ptr = (NativeStd.NativeCommandBlock*)((nint)(native) + 4);
        if (*(byte*)((nint)(ptr) + 32) != 0)
        {
            hjm((NativeStd.NativeStringMap*)ptr);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.DeviceManagementCommand.
    /// </summary>
    internal static unsafe FenleZo.DeviceManagementCommand ToManagedDeviceManagementCommand(fenlezo.DeviceManagementCommand* value)
    {
        return (FenleZo.DeviceManagementCommand)value;
    }
    /// <summary>
    /// The optional command keeps its engaged flag at offset 40, past the inner block's flag at 36.
    /// When the outer flag is set, the block goes to ReleaseDeviceCommand.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandOptional(NativeStd.DeviceManagementCommandOptional* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// First command storage, with the same offset-40 test and ReleaseDeviceCommand call.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandStorageFirst(NativeStd.DeviceManagementCommandStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// Second command storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandStorageSecond(NativeStd.DeviceManagementCommandStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// Third command storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandStorageThird(NativeStd.DeviceManagementCommandStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// Fourth command storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandStorageFourth(NativeStd.DeviceManagementCommandStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// Fifth command storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyDeviceManagementCommandStorageFifth(NativeStd.DeviceManagementCommandStorageFifth* native)
    {
        if (*(byte*)((nint)(native) + 40) != 0)
        {
            ReleaseDeviceCommand((fenlezo.DeviceManagementCommand*)native);
        }
    }
    /// <summary>
    /// The presentation-method list holds a DeferredReaderState at offset 0 with its flag at 12.
    /// When engaged, the state goes to fqt.
    /// </summary>
    internal static unsafe void DestroyNativePresentationMethodList(NativeStd.NativePresentationMethodList* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// OptionalHolder10 uses the same layout and releases through fqt.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder10(NativeStd.OptionalHolder10* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// OptionalHolder11 uses the same layout and releases through fqt.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder11(NativeStd.OptionalHolder11* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// OptionalHolder12 uses the same layout and releases through fqt.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder12(NativeStd.OptionalHolder12* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// Holder for the deferred reader state. It uses the offset-12 flag, then fqt.
    /// </summary>
    internal static unsafe void DestroyDeferredReaderStateHolder(NativeStd.ahd* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// ForwardAhe shares the deferred-reader layout and teardown.
    /// </summary>
    internal static unsafe void DestroyForwardAhe(NativeStd.ForwardAhe* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fqt((NativeStd.DeferredReaderState*)native);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.ReaderParameters.
    /// </summary>
    internal static unsafe FenleZo.ReaderParameters ToManagedReaderParameters(fenlezo.ReaderParameters* value)
    {
        return (FenleZo.ReaderParameters)value;
    }
    /// <summary>
    /// ReaderParameters keeps its engaged flag at offset 80. When that byte is nonzero, the block
    /// goes to dyv.
    /// </summary>
    internal static unsafe void DestroyOptionalReaderParameters(NativeStd.NativeOptionalReaderParameters* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// First reader-parameters storage, with the same offset-80 test.
    /// </summary>
    internal static unsafe void DestroyReaderParametersStorageFirst(NativeStd.ReaderParametersStorageFirst* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// Second reader-parameters storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyReaderParametersStorageSecond(NativeStd.ReaderParametersStorageSecond* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// Third reader-parameters storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyReaderParametersStorageThird(NativeStd.ReaderParametersStorageThird* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// Fourth reader-parameters storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyReaderParametersStorageFourth(NativeStd.ReaderParametersStorageFourth* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// Fifth reader-parameters storage, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyReaderParametersStorageFifth(NativeStd.ReaderParametersStorageFifth* native)
    {
        if (*(byte*)((nint)(native) + 80) != 0)
        {
            dyv((fenlezo.ReaderParameters*)native);
        }
    }
    /// <summary>
    /// OptionalHolder03 holds a DeferredStateBuffer at offset 0 with its flag at 12. When engaged,
    /// the buffer goes to fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder03(NativeStd.OptionalHolder03* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder04 has the same layout and uses fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder04(NativeStd.OptionalHolder04* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder05 has the same layout and uses fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder05(NativeStd.OptionalHolder05* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder06 has the same layout and uses fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder06(NativeStd.OptionalHolder06* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder07 has the same layout and uses fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder07(NativeStd.OptionalHolder07* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// OptionalHolder08 has the same layout and uses fky.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder08(NativeStd.OptionalHolder08* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            fky((NativeStd.DeferredStateBuffer*)native);
        }
    }
    /// <summary>
    /// Same handle-then-optional-delete sequence as the other 8-byte holders: dbt for a nonzero
    /// value at offset 4, then delete only when flags bit 0 is set.
    /// </summary>
    internal static unsafe void* DestroyDeviceScanListener(NativeStd.NativeDeviceScanListener* native, uint flags)
    {
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        if (num != 0)
        {
            dbt(num);
        }
        if ((flags & 1) != 0)
        {
            delete(native, 8);
        }

        return (void*)native;
    }
    /// <summary>
    /// Identical sequence for the vu holder. ReleaseNativeHandleHolder below performs only its
    /// first half.
    /// </summary>
    internal static unsafe void* DestroyNativeHandleHolder(NativeStd.vu* native, uint flags)
    {
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        if (num != 0)
        {
            dbt(num);
        }
        if ((flags & 1) != 0)
        {
            delete(native, 8);
        }
        return (void*)native;

    }
    /// <summary>
    /// The auto-beep slot is an int enum value with its engaged byte at offset 4. Zero gives null;
    /// otherwise the same pointer is wrapped.
    /// </summary>
    internal static unsafe FenleZo.OptionalBarcodeAutoBeepEnum ToOptionalBarcodeAutoBeep(NativeStd.NativeBarcodeAutoBeep* value)
    {
        if (*(byte*)((nint)(value) + 4) != 0)
        {
            return new FenleZo.OptionalBarcodeAutoBeepEnum((NativeStd.NativeBarcodeAutoBeep*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Writes the enum and then flag 1 when the managed optional holds a value. Otherwise it zeroes
    /// only byte 4, leaving the previous int unread by flag-testing readers.
    /// </summary>
    internal static unsafe NativeStd.NativeBarcodeAutoBeep* AssignOptionalBarcodeAutoBeep(NativeStd.NativeBarcodeAutoBeep* native, FenleZo.OptionalBarcodeAutoBeepEnum value)
    {
        if ((value != null) && value.has_value())
        {
            *((int*)native) = ((int)value.get_value());
            *((byte*)((nint)(native) + 4)) = 1;
            return native;
        }
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// The barcode-format range sits at offset 0 with its flag at 12. When engaged, the range goes
    /// to ilj viewed as an EnumRangeHelper.
    /// </summary>
    internal static unsafe void DestroyNativeScannerBarcodeFormats(NativeStd.NativeScannerBarcodeFormats* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// First barcode-format holder, with the same offset-12 test and ilj call.
    /// </summary>
    internal static unsafe void DestroyBarcodeFormatsHolderFirst(NativeStd.ahr* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// OptionalHolder01 uses the same enum-range layout and ilj.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder01(NativeStd.OptionalHolder01* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// OptionalHolder02 uses the same enum-range layout and ilj.
    /// </summary>
    internal static unsafe void DestroyOptionalHolder02(NativeStd.OptionalHolder02* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// Second barcode-format holder, with the same test and call.
    /// </summary>
    internal static unsafe void DestroyBarcodeFormatsHolderSecond(NativeStd.ahu* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// ForwardAhv shares the enum-range layout and teardown.
    /// </summary>
    internal static unsafe void DestroyForwardAhv(NativeStd.ForwardAhv* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// Trigger-mode counterpart of ToOptionalBarcodeAutoBeep, using the flag at offset 4.
    /// </summary>
    internal static unsafe FenleZo.OptionalBarcodeTriggerModeEnum ToOptionalBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* value)
    {
        if (*(byte*)((nint)(value) + 4) != 0)
        {
            return new FenleZo.OptionalBarcodeTriggerModeEnum((NativeStd.NativeBarcodeTriggerMode*)value);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Writes the trigger-mode int and then flag 1, or clears only the flag when the managed value
    /// is null or empty.
    /// </summary>
    internal static unsafe NativeStd.NativeBarcodeTriggerMode* AssignOptionalBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* native, FenleZo.OptionalBarcodeTriggerModeEnum value)
    {
        if ((value != null) && value.has_value())
        {
            *((int*)native) = ((int)value.get_value());
            *((byte*)((nint)(native) + 4)) = 1;
            return native;
        }
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// A BarcodeConfig contains its own optional format range 16 bytes in, and that range's flag is
    /// 12 bytes further, at offset 28 of the config. Only that range is torn down here, and only
    /// when it is engaged.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfig(fenlezo.BarcodeConfig* native)
    {
        // The offset is taken from the config start, so the flag test below reads config byte 28,
        // not byte 12.
        NativeStd.NativeScannerBarcodeFormats* formats = (NativeStd.NativeScannerBarcodeFormats*)((nint)(native) + 16);
        if (*(byte*)((nint)(formats) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)formats);
        }
    }
    /// <summary>
    /// Converts through the explicit cast operator on FenleZo.BarcodeConfig.
    /// </summary>
    internal static unsafe FenleZo.BarcodeConfig ToManagedBarcodeConfig(fenlezo.BarcodeConfig* value)
    {
        return (FenleZo.BarcodeConfig)value;
    }
    /// <summary>
    /// The optional config's own flag is at offset 32, just past the inner range flag at 28. For
    /// example, byte 32 set to 1 and byte 28 set to 0 runs DestroyBarcodeConfig, but ilj is not
    /// reached. Byte 32 set to 0 skips both.
    /// </summary>
    internal static unsafe void DestroyOptionalBarcodeConfig(NativeStd.vy* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// First config storage, with the same offset-32 test feeding DestroyBarcodeConfig.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageFirst(NativeStd.ahw* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Second config storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageSecond(NativeStd.ahx* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Third config storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageThird(NativeStd.ahy* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Fourth config storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageFourth(NativeStd.ahz* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Fifth config storage, identical in layout and call.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageFifth(NativeStd.aia* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Releases the handle value at offset 4 through dbt when it is nonzero. There is no flags
    /// argument and no delete call, so the holder's own memory is left to the caller.
    /// </summary>
    internal static unsafe void ReleaseNativeDeviceScannerHandle(NativeStd.NativeDeviceScannerHandle* native)
    {
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        if (num != 0)
        {
            dbt(num);
        }
    }
    /// <summary>
    /// The U1 marshalling makes the result cross as a single byte. The byte at offset 32 is the
    /// same flag the barcode-config destroy methods test.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasBarcodeConfig(NativeStd.vy* native)
    {
        return *(byte*)((nint)(native) + 32) != 0;
    }
    /// <summary>
    /// Returns the same pointer, viewed as the config, without checking the flag. Callers check
    /// HasBarcodeConfig first when the slot may be empty.
    /// </summary>
    internal static unsafe fenlezo.BarcodeConfig* GetBarcodeConfig(NativeStd.vy* native)
    {
        return (fenlezo.BarcodeConfig*)native;
    }
    /// <summary>
    /// Only the engaged byte at offset 32 is cleared. No destroy routine runs, and the payload
    /// bytes stay as they were.
    /// </summary>
    internal static unsafe NativeStd.vy* ResetOptionalBarcodeConfig(NativeStd.vy* native, NativeStd.nullopt_t none)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Marks fresh first storage as empty, so a later destroy call skips DestroyBarcodeConfig.
    /// </summary>
    internal static unsafe NativeStd.ahw* InitBarcodeConfigStorageFirst(NativeStd.ahw* native)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Marks second storage as empty by zeroing byte 32.
    /// </summary>
    internal static unsafe NativeStd.ahx* InitBarcodeConfigStorageSecond(NativeStd.ahx* native)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Marks third storage as empty by zeroing byte 32.
    /// </summary>
    internal static unsafe NativeStd.ahy* InitBarcodeConfigStorageThird(NativeStd.ahy* native)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Marks fourth storage as empty by zeroing byte 32.
    /// </summary>
    internal static unsafe NativeStd.ahz* InitBarcodeConfigStorageFourth(NativeStd.ahz* native)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Marks fifth storage as empty by zeroing byte 32.
    /// </summary>
    internal static unsafe NativeStd.aia* InitBarcodeConfigStorageFifth(NativeStd.aia* native)
    {
        *((byte*)((nint)(native) + 32)) = 0;
        return native;
    }
    /// <summary>
    /// Sixth config storage, with the same offset-32 test and DestroyBarcodeConfig call.
    /// </summary>
    internal static unsafe void DestroyBarcodeConfigStorageSixth(NativeStd.aib* native)
    {
        if (*(byte*)((nint)(native) + 32) != 0)
        {
            DestroyBarcodeConfig((fenlezo.BarcodeConfig*)native);
        }
    }
    /// <summary>
    /// Third barcode-format holder, with the offset-12 flag and ilj.
    /// </summary>
    internal static unsafe void DestroyBarcodeFormatsHolderThird(NativeStd.aie* native)
    {
        if (*(byte*)((nint)(native) + 12) != 0)
        {
            ilj((NativeStd.EnumRangeHelper*)native);
        }
    }
    /// <summary>
    /// Reads the trigger-mode engaged byte at offset 4, returned as a one-byte bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* native)
    {
        return *(byte*)((nint)(native) + 4) != 0;
    }
    /// <summary>
    /// Returns the int slot at offset 0 viewed as the enum. The flag is not checked here.
    /// </summary>
    internal static unsafe fenlezo.BarcodeTriggerModeEnum* GetBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* native)
    {
        return (fenlezo.BarcodeTriggerModeEnum*)native;
    }
    /// <summary>
    /// Clears only the offset-4 flag; the stored int remains but is no longer treated as present.
    /// </summary>
    internal static unsafe NativeStd.NativeBarcodeTriggerMode* ResetBarcodeTriggerMode(NativeStd.NativeBarcodeTriggerMode* native, NativeStd.nullopt_t none)
    {
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// Starts a fresh trigger-mode storage in the empty state.
    /// </summary>
    internal static unsafe NativeStd.aig* InitBarcodeTriggerModeStorage(NativeStd.aig* native)
    {
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// Reads the auto-beep engaged byte at offset 4, marshalled as one byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasBarcodeAutoBeep(NativeStd.NativeBarcodeAutoBeep* native)
    {
        return *(byte*)((nint)(native) + 4) != 0;
    }
    /// <summary>
    /// Returns the enum slot at offset 0 without consulting the flag.
    /// </summary>
    internal static unsafe fenlezo.BarcodeAutoBeepEnum* GetBarcodeAutoBeep(NativeStd.NativeBarcodeAutoBeep* native)
    {
        return (fenlezo.BarcodeAutoBeepEnum*)native;
    }
    /// <summary>
    /// Clears only the auto-beep flag; the int slot is left untouched.
    /// </summary>
    internal static unsafe NativeStd.NativeBarcodeAutoBeep* ResetBarcodeAutoBeep(NativeStd.NativeBarcodeAutoBeep* native, NativeStd.nullopt_t none)
    {
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// Starts a fresh auto-beep storage in the empty state.
    /// </summary>
    internal static unsafe NativeStd.aih* InitBarcodeAutoBeepStorage(NativeStd.aih* native)
    {
        *((byte*)((nint)(native) + 4)) = 0;
        return native;
    }
    /// <summary>
    /// First half of DestroyNativeHandleHolder: the value at offset 4 goes to dbt when nonzero, and
    /// no delete call follows.
    /// </summary>
    internal static unsafe void ReleaseNativeHandleHolder(NativeStd.vu* native)
    {
        uint num = ((uint)(*((int*)((nint)(native) + 4))));
        if (num != 0)
        {
            dbt(num);
        }
    }
    /// <summary>
    /// Reads the EBT-type engaged byte at offset 4, returned as a one-byte bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasEbtType(NativeStd.EbtTypeOptional* native)
    {
        return *(byte*)((nint)(native) + 4) != 0;
    }
}
