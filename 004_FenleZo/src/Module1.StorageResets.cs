/*
 * Provides pointer-level helpers over structs from NativeStd that work on raw byte offsets instead
 * of named fields. The Clear methods write one zero byte at a type-specific offset and return the
 * pointer they were given. The Reset methods zero the two 32-bit words at offsets 0 and 4. The
 * Release methods read the word at offset 4 and pass it to dbt only when it is nonzero. Several
 * types have both a Release and a Reset method, and Release has to run first, because after Reset
 * the word at offset 4 is zero and dbt is skipped. Small Equals, Copy, Cast and Pass helpers
 * compare or move the first 32-bit word, or hand back a pointer unchanged or under another type.
 */
using System;
internal partial class Module1
{
    /// <summary>
    /// Writes a single zero byte 4 bytes past the start of the record and leaves every other byte
    /// as it was. There is no null check, so a null target is dereferenced directly.
    /// </summary>
    internal static unsafe NativeStd.OptionalSafUploadState2* ClearRawRecord(NativeStd.OptionalSafUploadState2* target)
    {
        *(sbyte*)((nint)target + 4) = 0;
        // The same pointer comes back and no struct copy is made, so later writes through the
        // result land in the caller's memory.
        return target;
    }
    /// <summary>
    /// Zeroes only the byte at start + 56. The buffer must span at least 57 writable bytes, or the
    /// write lands past its end.
    /// </summary>
    internal static unsafe NativeStd.PooledBuffer* ClearPooledBuffer(NativeStd.PooledBuffer* target)
    {
        *(sbyte*)((nint)target + 56) = 0;
        // Returning the pointer lets the call sit inside a larger expression.
        return target;
    }
    /// <summary>
    /// Uses the same offset, 56, as ClearPooledBuffer, but writes through a CachedHandle pointer.
    /// Only that one byte changes.
    /// </summary>
    internal static unsafe NativeStd.CachedHandle* ClearCachedHandle(NativeStd.CachedHandle* target)
    {
        {
            *(sbyte*)((nint)target + 56) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the byte at offset 4 and leaves the 32-bit word at offset 0 intact.
    /// </summary>
    internal static unsafe NativeStd.MappedCursor* ClearMappedCursor(NativeStd.MappedCursor* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 60 of the NavigatorSettingsHandle. The struct must span at least 61
    /// bytes.
    /// </summary>
    internal static unsafe NativeStd.NavigatorSettingsHandle* ClearSharedPacket(NativeStd.NavigatorSettingsHandle* target)
    {
        {
            *(sbyte*)((nint)target + 60) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears one byte at offset 4. Bytes 0 to 3 are not touched.
    /// </summary>
    internal static unsafe NativeStd.OptionalNavigatorAccessibilityMode2* ClearScopedFrame(NativeStd.OptionalNavigatorAccessibilityMode2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Reads the 32-bit word at offset 4 and hands it to dbt unless it is zero. Nothing in the
    /// owner is written.
    /// </summary>
    internal static unsafe void ReleaseTimedRegion(NativeStd.NativeHandleRu* owner)
    {
        // The int is reinterpreted as unsigned. In an unchecked context a stored -1 becomes
        // 4294967295, which is nonzero and so still reaches dbt.
        var handle = (uint)(*(int*)((nint)owner + 4));
        // A zero word means there is nothing to pass on. The word is not cleared afterwards, so
        // calling this twice on the same owner calls dbt twice with the same value.
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetIndexedToken, which zeroes this same word. If Reset runs first, the word
    /// reads 0 here and dbt is skipped.
    /// </summary>
    internal static unsafe void ReleaseIndexedToken(NativeStd.IndexedToken* owner) {
        // The handle lives at offset 4, which is the second of the two words that
        // ResetIndexedToken zeroes.
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetKeyedEntry. Call this first, while offset 4 still holds the value to pass to
    /// dbt.
    /// </summary>
    internal static unsafe void ReleaseKeyedEntry(NativeStd.KeyedEntry* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Takes a NativeAtzPair, the same type that ResetPendingCell zeroes. The order has to be
    /// release, then reset.
    /// </summary>
    internal static unsafe void ReleasePendingCell(NativeStd.NativeAtzPair* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// No Reset helper for NativeFinalizeHandle appears here, so offset 4 keeps its value after
    /// this call.
    /// </summary>
    internal static unsafe void ReleaseQueuedSpan(NativeStd.NativeFinalizeHandle* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Same read-and-test at offset 4 as the other Release methods, applied to a
    /// NativeAuthorizationHandle.
    /// </summary>
    internal static unsafe void ReleaseSealedChunk(NativeStd.NativeAuthorizationHandle* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 400, so target must reach at least 401 bytes. Only that byte changes.
    /// </summary>
    internal static unsafe NativeStd.HostTransactionHandle* ClearTrackedSegment(NativeStd.HostTransactionHandle* target)
    {
        *(sbyte*)((nint)target + 400) = 0;
        return target;
    }
    /// <summary>
    /// Clears the byte at offset 204 of the tuple. Neighbouring bytes 203 and 205 are left alone.
    /// </summary>
    internal static unsafe NativeStd.BoundTuple* ClearBoundTuple(NativeStd.BoundTuple* target)
    {
        *(sbyte*)((nint)target + 204) = 0;
        return target;
    }
    /// <summary>
    /// Writes zero at offset 592. The struct must span at least 593 bytes.
    /// </summary>
    internal static unsafe NativeStd.HostPaymentDataHandle* ClearLinkedMarker(NativeStd.HostPaymentDataHandle* target)
    {
        *(sbyte*)((nint)target + 592) = 0;
        return target;
    }
    /// <summary>
    /// Clears offset 4, the same position that most Optional-named types in this group use.
    /// </summary>
    internal static unsafe NativeStd.OptionalCardEncryptionType2* ClearStagedTicket(NativeStd.OptionalCardEncryptionType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the single byte at offset 4 and returns target unchanged.
    /// </summary>
    internal static unsafe NativeStd.OptionalInstrumentType2* ClearPinnedSample(NativeStd.OptionalInstrumentType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 84. Bytes 0 to 83 keep their values.
    /// </summary>
    internal static unsafe NativeStd.BoxedVector* ClearBoxedVector(NativeStd.BoxedVector* target)
    {
        {
            *(sbyte*)((nint)target + 84) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4. No other field of the stamp is reset.
    /// </summary>
    internal static unsafe NativeStd.OptionalFallbackReason2* ClearTypedStamp(NativeStd.OptionalFallbackReason2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the byte at offset 4 of the probe.
    /// </summary>
    internal static unsafe NativeStd.CursoredProbe* ClearCursoredProbe(NativeStd.CursoredProbe* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 of the OptionalCmvAuthenticationMethod2. The 32-bit value at offset 0 stays.
    /// </summary>
    internal static unsafe NativeStd.OptionalCmvAuthenticationMethod2* ClearRawGrain(NativeStd.OptionalCmvAuthenticationMethod2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes a zero byte at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalMerchantPresent2* ClearPooledLedger(NativeStd.OptionalMerchantPresent2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Passes the word at offset 4 to dbt when it is nonzero. The event struct itself is left
    /// unmodified.
    /// </summary>
    internal static unsafe void ReleaseCachedSpool(NativeStd.NativeDeviceVitalsInformationEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears the byte at offset 56 of the DeviceVitalsHandle, the same offset ClearPooledBuffer
    /// uses.
    /// </summary>
    internal static unsafe NativeStd.DeviceVitalsHandle* ClearMappedRelay(NativeStd.DeviceVitalsHandle* target)
    {
        {
            *(sbyte*)((nint)target + 56) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 32. The struct must span at least 33 bytes.
    /// </summary>
    internal static unsafe NativeStd.HostStatusHandle* ClearSharedAnchor(NativeStd.HostStatusHandle* target)
    {
        {
            *(sbyte*)((nint)target + 32) = 0;
            return target;
        }
    }
    /// <summary>
    /// Reinterprets the pointer only: the address is unchanged, no bytes are read or copied, and
    /// the caller is responsible for the two layouts matching.
    /// </summary>
    internal static unsafe NativeStd.HostStatusAllocator* CastTimedSlab(NativeStd.DeviceVitalsFieldsTarget* source)
    {
        {
            return (NativeStd.HostStatusAllocator*)source;
        }
    }
    /// <summary>
    /// Clears one byte at offset 4 of the lease.
    /// </summary>
    internal static unsafe NativeStd.IndexedLease* ClearIndexedLease(NativeStd.IndexedLease* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the byte at offset 16. Bytes 0 to 15 are untouched.
    /// </summary>
    internal static unsafe NativeStd.KeyedBrace* ClearKeyedBrace(NativeStd.KeyedBrace* target)
    {
        {
            *(sbyte*)((nint)target + 16) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4 of the OptionalPowerState3.
    /// </summary>
    internal static unsafe NativeStd.OptionalPowerState3* ClearPendingPivot(NativeStd.OptionalPowerState3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Calls dbt with the value at offset 4 when it is nonzero. No Reset for this event type is
    /// defined alongside.
    /// </summary>
    internal static unsafe void ReleaseQueuedRecord(NativeStd.NativeDeviceManagementEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears offset 4 and returns the same pointer.
    /// </summary>
    internal static unsafe NativeStd.OptionalDeviceManagementAction2* ClearSealedBuffer(NativeStd.OptionalDeviceManagementAction2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Same nonzero test at offset 4. A stored 0 means dbt is not called at all.
    /// </summary>
    internal static unsafe void ReleaseTrackedHandle(NativeStd.NativeConfigurationRequestEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetBoundCursor. Call this before the reset, or the value at offset 4 is already
    /// gone.
    /// </summary>
    internal static unsafe void ReleaseBoundCursor(NativeStd.BoundCursor* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Reads offset 4 of the NativeCommerceEvent and forwards it only when nonzero.
    /// </summary>
    internal static unsafe void ReleaseLinkedPacket(NativeStd.NativeCommerceEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Forwards the word at offset 4 to dbt when it is set. The event is only read.
    /// </summary>
    internal static unsafe void ReleaseStagedFrame(NativeStd.NativeCardInformationReceivedEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 168. The holder must span at least 169 bytes.
    /// </summary>
    internal static unsafe NativeStd.LoyaltyAccountHolder* ClearPinnedRegion(NativeStd.LoyaltyAccountHolder* target)
    {
        *(sbyte*)((nint)target + 168) = 0;
        return target;
    }
    /// <summary>
    /// Pairs with ResetBoxedToken, which zeroes offsets 0 and 4. Release comes first.
    /// </summary>
    internal static unsafe void ReleaseBoxedToken(NativeStd.BoxedToken* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears the byte at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalItemType2* ClearTypedEntry(NativeStd.OptionalItemType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetCursoredCell. After that reset a second call here would find 0 and skip dbt.
    /// </summary>
    internal static unsafe void ReleaseCursoredCell(NativeStd.CursoredCell* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Zeroes offset 4 of the OptionalBasketAction2.
    /// </summary>
    internal static unsafe NativeStd.OptionalBasketAction2* ClearRawSpan(NativeStd.OptionalBasketAction2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Forwards offset 4 to dbt when nonzero. The basket event's bytes are not changed.
    /// </summary>
    internal static unsafe void ReleasePooledChunk(NativeStd.NativeBasketAdjustedEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetCachedSegment. Calling this after the reset passes nothing to dbt.
    /// </summary>
    internal static unsafe void ReleaseCachedSegment(NativeStd.CachedSegment* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetMappedTuple, same release-then-reset order.
    /// </summary>
    internal static unsafe void ReleaseMappedTuple(NativeStd.MappedTuple* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Reads the 32-bit word at offset 4 of the NativeAmountAdjustedEvent and calls dbt only if it
    /// is nonzero.
    /// </summary>
    internal static unsafe void ReleaseSharedMarker(NativeStd.NativeAmountAdjustedEvent* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetScopedTicket. The word at offset 4 must still be intact when this runs.
    /// </summary>
    internal static unsafe void ReleaseScopedTicket(NativeStd.ScopedTicket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetTimedSample. The reset zeroes the word that this method reads.
    /// </summary>
    internal static unsafe void ReleaseTimedSample(NativeStd.TimedSample* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetIndexedVector. The order is release, then reset.
    /// </summary>
    internal static unsafe void ReleaseIndexedVector(NativeStd.IndexedVector* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears the byte at offset 4 of the KeyedStamp.
    /// </summary>
    internal static unsafe NativeStd.KeyedStamp* ClearKeyedStamp(NativeStd.KeyedStamp* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 and returns target.
    /// </summary>
    internal static unsafe NativeStd.OptionalKeyedEntryPromptOption2* ClearPendingProbe(NativeStd.OptionalKeyedEntryPromptOption2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetQueuedGrain. Reset first would leave 0 here and skip dbt.
    /// </summary>
    internal static unsafe void ReleaseQueuedGrain(NativeStd.QueuedGrain* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Takes a NativeAvmPair, which ResetSealedLedger zeroes. Call this before that reset.
    /// </summary>
    internal static unsafe void ReleaseSealedLedger(NativeStd.NativeAvmPair* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalOfferType2* ClearTrackedSpool(NativeStd.OptionalOfferType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 of the relay. The word at offset 0 is kept.
    /// </summary>
    internal static unsafe NativeStd.BoundRelay* ClearBoundRelay(NativeStd.BoundRelay* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetLinkedAnchor and must come before it.
    /// </summary>
    internal static unsafe void ReleaseLinkedAnchor(NativeStd.LinkedAnchor* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetStagedDocket. The value at offset 4 is read before any reset can clear it.
    /// </summary>
    internal static unsafe void ReleaseStagedDocket(NativeStd.StagedDocket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Works on the NativeAvtPair that ResetPinnedSlab zeroes, so the same ordering applies.
    /// </summary>
    internal static unsafe void ReleasePinnedSlab(NativeStd.NativeAvtPair* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 12. Bytes 0 to 11 keep their values.
    /// </summary>
    internal static unsafe NativeStd.BoxedLease* ClearBoxedLease(NativeStd.BoxedLease* target)
    {
        *(sbyte*)((nint)target + 12) = 0;
        return target;
    }
    /// <summary>
    /// Pairs with ResetTypedBrace on the NativeAvuPair. Release first.
    /// </summary>
    internal static unsafe void ReleaseTypedBrace(NativeStd.NativeAvuPair* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Compares only the first 32-bit word of each pivot. The bool is marshalled as a one-byte
    /// value for native callers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualsCursoredPivot(NativeStd.CursoredPivot* _Left, NativeStd.CursoredPivot* _Right)
    {
        // Example: two pivots that both start with the int 7 compare equal even if later bytes
        // differ. Both pointers must be non-null.
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Copies only the first 4 bytes of source into result. After this, EqualsCursoredPivot on
    /// result compares against the source's first word.
    /// </summary>
    internal static unsafe NativeStd.CursoredPivot* CopyPooledRecordTo(NativeStd.PendingWork7* source, NativeStd.CursoredPivot* result)
    {
        *(int*)result = *(int*)source;
        // The rest of result is not written, so any bytes past offset 3 keep whatever they held
        // before.
        return result;
    }
    /// <summary>
    /// Clears the byte at offset 12 of the CachedBuffer.
    /// </summary>
    internal static unsafe NativeStd.CachedBuffer* ClearCachedBuffer(NativeStd.CachedBuffer* target)
    {
        *(sbyte*)((nint)target + 12) = 0;
        return target;
    }
    /// <summary>
    /// Changes only the pointer's static type. The ElementBuffer's address is returned as is, and
    /// nothing is read.
    /// </summary>
    internal static unsafe NativeStd.ElementAllocator* CastSharedCursor(NativeStd.ElementBuffer* source)
    {
        {
            return (NativeStd.ElementAllocator*)source;
        }
    }
    /// <summary>
    /// Pairs with ResetScopedPacket. Run this first so dbt receives the stored value.
    /// </summary>
    internal static unsafe void ReleaseScopedPacket(NativeStd.ScopedPacket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 56, the same position used by ClearPooledBuffer and ClearBoundSpool.
    /// </summary>
    internal static unsafe NativeStd.TimedFrame* ClearTimedFrame(NativeStd.TimedFrame* target)
    {
        {
            *(sbyte*)((nint)target + 56) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the byte at offset 4 of the region.
    /// </summary>
    internal static unsafe NativeStd.IndexedRegion* ClearIndexedRegion(NativeStd.IndexedRegion* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 of the KeyedToken.
    /// </summary>
    internal static unsafe NativeStd.KeyedToken* ClearKeyedToken(NativeStd.KeyedToken* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 32 of the EvcTarget. The struct must span at least 33 bytes.
    /// </summary>
    internal static unsafe NativeStd.EvcTarget* ClearPendingEntry(NativeStd.EvcTarget* target)
    {
        {
            *(sbyte*)((nint)target + 32) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalTokenCreationMethod3* ClearQueuedCell(NativeStd.OptionalTokenCreationMethod3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetSealedSpan. The reset zeroes the handle word read here.
    /// </summary>
    internal static unsafe void ReleaseSealedSpan(NativeStd.SealedSpan* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears offset 4 of the OptionalCardType2.
    /// </summary>
    internal static unsafe NativeStd.OptionalCardType2* ClearTrackedChunk(NativeStd.OptionalCardType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the byte at offset 4 of the segment.
    /// </summary>
    internal static unsafe NativeStd.BoundSegment* ClearBoundSegment(NativeStd.BoundSegment* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetLinkedTuple. Release comes before reset.
    /// </summary>
    internal static unsafe void ReleaseLinkedTuple(NativeStd.LinkedTuple* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears the byte at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalReceiptType3* ClearStagedMarker(NativeStd.OptionalReceiptType3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 and returns target.
    /// </summary>
    internal static unsafe NativeStd.OptionalReceiptSection3* ClearPinnedTicket(NativeStd.OptionalReceiptSection3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 8. Both 32-bit words at offsets 0 and 4 stay as they were.
    /// </summary>
    internal static unsafe NativeStd.BoxedSample* ClearBoxedSample(NativeStd.BoxedSample* target)
    {
        {
            *(sbyte*)((nint)target + 8) = 0;
            return target;
        }
    }
    /// <summary>
    /// Uses the largest offset here, 1316, so the holder must span at least 1317 bytes. Only that
    /// byte changes.
    /// </summary>
    internal static unsafe NativeStd.ReceiptDataHolder* ClearTypedVector(NativeStd.ReceiptDataHolder* target)
    {
        *(sbyte*)((nint)target + 1316) = 0;
        return target;
    }
    /// <summary>
    /// Clears offset 4 of the stamp.
    /// </summary>
    internal static unsafe NativeStd.CursoredStamp* ClearCursoredStamp(NativeStd.CursoredStamp* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 64 of the history holder.
    /// </summary>
    internal static unsafe NativeStd.PaymentOperationHistoryHolder* ClearRawProbe(NativeStd.PaymentOperationHistoryHolder* target)
    {
        *(sbyte*)((nint)target + 64) = 0;
        return target;
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalPaymentOperation3* ClearPooledGrain(NativeStd.OptionalPaymentOperation3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 of the ledger.
    /// </summary>
    internal static unsafe NativeStd.CachedLedger* ClearCachedLedger(NativeStd.CachedLedger* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetMappedSpool. Call this first.
    /// </summary>
    internal static unsafe void ReleaseMappedSpool(NativeStd.MappedSpool* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetSharedRelay. Once reset, offset 4 reads 0 and this skips dbt.
    /// </summary>
    internal static unsafe void ReleaseSharedRelay(NativeStd.SharedRelay* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetScopedAnchor, in release-then-reset order.
    /// </summary>
    internal static unsafe void ReleaseScopedAnchor(NativeStd.ScopedAnchor* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Pairs with ResetTimedDocket. The value at offset 4 is read, not cleared.
    /// </summary>
    internal static unsafe void ReleaseTimedDocket(NativeStd.TimedDocket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 104. The slab must span at least 105 bytes.
    /// </summary>
    internal static unsafe NativeStd.IndexedSlab* ClearIndexedSlab(NativeStd.IndexedSlab* target)
    {
        *(sbyte*)((nint)target + 104) = 0;
        return target;
    }
    /// <summary>
    /// Clears the byte at offset 4.
    /// </summary>
    internal static unsafe NativeStd.KeyedLease* ClearKeyedLease(NativeStd.KeyedLease* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the byte at offset 24. Bytes 0 to 23 are untouched.
    /// </summary>
    internal static unsafe NativeStd.PendingBrace* ClearPendingBrace(NativeStd.PendingBrace* target)
    {
        {
            *(sbyte*)((nint)target + 24) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetQueuedPivot. Release comes first.
    /// </summary>
    internal static unsafe void ReleaseQueuedPivot(NativeStd.QueuedPivot* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Clears offset 4 of the OptionalInstallmentType2.
    /// </summary>
    internal static unsafe NativeStd.OptionalInstallmentType2* ClearSealedRecord(NativeStd.OptionalInstallmentType2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetTrackedBuffer. The reset must follow this call.
    /// </summary>
    internal static unsafe void ReleaseTrackedBuffer(NativeStd.TrackedBuffer* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 192 of the BoundHandle.
    /// </summary>
    internal static unsafe NativeStd.BoundHandle* ClearBoundHandle(NativeStd.BoundHandle* target)
    {
        {
            *(sbyte*)((nint)target + 192) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offset 148, the same offset ClearScopedMarker uses.
    /// </summary>
    internal static unsafe NativeStd.LinkedCursor* ClearLinkedCursor(NativeStd.LinkedCursor* target)
    {
        {
            *(sbyte*)((nint)target + 148) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalCheckType3* ClearStagedPacket(NativeStd.OptionalCheckType3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetPinnedFrame. Release before reset.
    /// </summary>
    internal static unsafe void ReleasePinnedFrame(NativeStd.PinnedFrame* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 1, the second byte. Byte 0 keeps its value.
    /// </summary>
    internal static unsafe NativeStd.BoxedRegion* ClearBoxedRegion(NativeStd.BoxedRegion* target)
    {
        {
            *(sbyte*)((nint)target + 1) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offset 8 rather than 4 in this OptionalDouble2, after the 8 bytes at offsets 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.OptionalDouble2* ClearTypedToken(NativeStd.OptionalDouble2* target)
    {
        {
            *(sbyte*)((nint)target + 8) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the byte at offset 4 of the entry.
    /// </summary>
    internal static unsafe NativeStd.CursoredEntry* ClearCursoredEntry(NativeStd.CursoredEntry* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Like the double variant, clears offset 8, after the 8 bytes at offsets 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.OptionalLong2* ClearRawCell(NativeStd.OptionalLong2* target)
    {
        {
            *(sbyte*)((nint)target + 8) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offset 4, after the 4 bytes at offsets 0 to 3.
    /// </summary>
    internal static unsafe NativeStd.OptionalInt2* ClearPooledSpan(NativeStd.OptionalInt2* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 2. Bytes 0 and 1 are left as they were.
    /// </summary>
    internal static unsafe NativeStd.CachedChunk* ClearCachedChunk(NativeStd.CachedChunk* target)
    {
        {
            *(sbyte*)((nint)target + 2) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears byte 1 of the segment.
    /// </summary>
    internal static unsafe NativeStd.MappedSegment* ClearMappedSegment(NativeStd.MappedSegment* target)
    {
        {
            *(sbyte*)((nint)target + 1) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalTokenizationMethod3* ClearSharedTuple(NativeStd.OptionalTokenizationMethod3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 148. The marker must span at least 149 bytes.
    /// </summary>
    internal static unsafe NativeStd.ScopedMarker* ClearScopedMarker(NativeStd.ScopedMarker* target)
    {
        *(sbyte*)((nint)target + 148) = 0;
        return target;
    }
    /// <summary>
    /// Compares the first 32-bit word of two tickets only. The result is marshalled as one byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualsTimedTicket(NativeStd.TimedTicket* _Left, NativeStd.TimedTicket* _Right)
    {
        // Equal first words give true whatever follows them. A null pointer is dereferenced
        // without a check.
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Clears offset 4 of the sample.
    /// </summary>
    internal static unsafe NativeStd.IndexedSample* ClearIndexedSample(NativeStd.IndexedSample* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the byte at offset 32 of the KeyedVector.
    /// </summary>
    internal static unsafe NativeStd.KeyedVector* ClearKeyedVector(NativeStd.KeyedVector* target)
    {
        {
            *(sbyte*)((nint)target + 32) = 0;
            return target;
        }
    }
    /// <summary>
    /// Copies the NodeBase's first 4 bytes into the ticket. EqualsTimedTicket can then compare that
    /// word against other tickets.
    /// </summary>
    internal static unsafe NativeStd.TimedTicket* CopyPendingStampTo(NativeStd.NodeBase* source, NativeStd.TimedTicket* result)
    {
        *(int*)result = *(int*)source;
        // Bytes of result after offset 3 are not written.
        return result;
    }
    /// <summary>
    /// Returns the given pointer with no read or write, so null passes straight through.
    /// </summary>
    internal static unsafe NativeStd.NativeAydCounter* PassQueuedProbe(NativeStd.NativeAydCounter* value)
    {
        {
            return value;
        }
    }
    /// <summary>
    /// Clears offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalPresentationMethod3* ClearSealedGrain(NativeStd.OptionalPresentationMethod3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 of the OptionalCvv2Result3.
    /// </summary>
    internal static unsafe NativeStd.OptionalCvv2Result3* ClearTrackedLedger(NativeStd.OptionalCvv2Result3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offset 56 of the spool.
    /// </summary>
    internal static unsafe NativeStd.BoundSpool* ClearBoundSpool(NativeStd.BoundSpool* target)
    {
        *(sbyte*)((nint)target + 56) = 0;
        return target;
    }
    /// <summary>
    /// Clears the byte at offset 4 of the relay.
    /// </summary>
    internal static unsafe NativeStd.LinkedRelay* ClearLinkedRelay(NativeStd.LinkedRelay* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalAuthorizationMethod3* ClearStagedAnchor(NativeStd.OptionalAuthorizationMethod3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ResetPinnedDocket. This has to run before the reset zeroes offset 4.
    /// </summary>
    internal static unsafe void ReleasePinnedDocket(NativeStd.PinnedDocket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Compares only the first int of two slabs. CopyTypedLeaseTo fills exactly that word.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualsBoxedSlab(NativeStd.BoxedSlab* _Left, NativeStd.BoxedSlab* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Copies the ListHeader's first 32-bit word into the slab and leaves the rest of the slab
    /// alone.
    /// </summary>
    internal static unsafe NativeStd.BoxedSlab* CopyTypedLeaseTo(NativeStd.ListHeader* source, NativeStd.BoxedSlab* result)
    {
        *(int*)result = *(int*)source;
        return result;
    }
    /// <summary>
    /// Identity helper: the pointer comes back unchanged and nothing is dereferenced.
    /// </summary>
    internal static unsafe NativeStd.CursoredBrace* PassCursoredBrace(NativeStd.CursoredBrace* value)
    {
        {
            return value;
        }
    }
    /// <summary>
    /// Stores float 0.0 in the first 4 bytes. Any bytes after offset 3 keep their values.
    /// </summary>
    internal static unsafe NativeStd.FloatHashView* ResetRawPivot(NativeStd.FloatHashView* target)
    {
        *((float*)target) = 0.0F;
        return target;
    }
    /// <summary>
    /// Clears offset 4 of the OptionalAccountType3.
    /// </summary>
    internal static unsafe NativeStd.OptionalAccountType3* ClearPooledToken(NativeStd.OptionalAccountType3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Forwards offset 4 to dbt when nonzero. The CachedEntry is not modified.
    /// </summary>
    internal static unsafe void ReleaseCachedEntry(NativeStd.CachedEntry* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 8 of the cell.
    /// </summary>
    internal static unsafe NativeStd.MappedCell* ClearMappedCell(NativeStd.MappedCell* target)
    {
        {
            *(sbyte*)((nint)target + 8) = 0;
            return target;
        }
    }
    /// <summary>
    /// One-byte clear at offset 4.
    /// </summary>
    internal static unsafe NativeStd.OptionalStatusType3* ClearSharedSpan(NativeStd.OptionalStatusType3* target)
    {
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Reads offset 4 and calls dbt only for a nonzero value.
    /// </summary>
    internal static unsafe void ReleaseScopedChunk(NativeStd.ScopedChunk* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Zeroes the byte at offset 24 of the segment.
    /// </summary>
    internal static unsafe NativeStd.TimedSegment* ClearTimedSegment(NativeStd.TimedSegment* target)
    {
        {
            *(sbyte*)((nint)target + 24) = 0;
            return target;
        }
    }
    /// <summary>
    /// Same nonzero guard at offset 4. A stored 0 skips dbt.
    /// </summary>
    internal static unsafe void ReleaseIndexedTuple(NativeStd.IndexedTuple* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Forwards the word at offset 4 to dbt when it is set.
    /// </summary>
    internal static unsafe void ReleaseKeyedMarker(NativeStd.KeyedMarker* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Calls dbt with offset 4's value if that value is nonzero.
    /// </summary>
    internal static unsafe void ReleasePendingTicket(NativeStd.PendingTicket* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Writes zero at offset 24, the same offset as ClearTimedSegment.
    /// </summary>
    internal static unsafe NativeStd.QueuedSample* ClearQueuedSample(NativeStd.QueuedSample* target)
    {
        {
            *(sbyte*)((nint)target + 24) = 0;
            return target;
        }
    }
    /// <summary>
    /// Reads offset 4 and forwards it when nonzero. The vector is left unchanged.
    /// </summary>
    internal static unsafe void ReleaseSealedVector(NativeStd.SealedVector* owner) {
        var handle = (uint)(*(int*)((nint)owner + 4));
        if (handle != 0U)
            dbt(handle);
    }
    /// <summary>
    /// Reinterprets a NativeByteBuffer pointer as a RawAllocator pointer at the same address.
    /// </summary>
    internal static unsafe NativeStd.RawAllocator* CastBoundProbe(NativeStd.NativeByteBuffer* source)
    {
        {
            return (NativeStd.RawAllocator*)source;
        }
    }
    /// <summary>
    /// Zeroes the two 32-bit words at offsets 0 and 4, covering bytes 0 to 7. Later bytes are not
    /// touched.
    /// </summary>
    internal static unsafe NativeStd.LinkedGrain* ResetLinkedGrain(NativeStd.LinkedGrain* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            // Returns target so the cleared struct can be used straight away.
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 with two int writes. The struct must span at least 8 bytes.
    /// </summary>
    internal static unsafe NativeStd.StagedLedger* ResetStagedLedger(NativeStd.StagedLedger* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the first 8 bytes of the ObjectHandle01.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle01* ResetPinnedSpool(NativeStd.ObjectHandle01* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero to the words at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.BoxedRelay* ResetBoxedRelay(NativeStd.BoxedRelay* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the ObjectHandle03.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle03* ResetTypedAnchor(NativeStd.ObjectHandle03* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes both leading 32-bit words.
    /// </summary>
    internal static unsafe NativeStd.CursoredDocket* ResetCursoredDocket(NativeStd.CursoredDocket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int writes clear bytes 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle05* ResetRawSlab(NativeStd.ObjectHandle05* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4 of the ObjectHandle06.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle06* ResetPooledLease(NativeStd.ObjectHandle06* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the first two int words of the brace.
    /// </summary>
    internal static unsafe NativeStd.CachedBrace* ResetCachedBrace(NativeStd.CachedBrace* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.MappedPivot* ResetMappedPivot(NativeStd.MappedPivot* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7 of the ObjectHandle09.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle09* ResetSharedRecord(NativeStd.ObjectHandle09* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears both leading words.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle10* ResetScopedBuffer(NativeStd.ObjectHandle10* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two zero writes at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle11* ResetTimedHandle(NativeStd.ObjectHandle11* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the first 8 bytes of the cursor.
    /// </summary>
    internal static unsafe NativeStd.IndexedCursor* ResetIndexedCursor(NativeStd.IndexedCursor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the words at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.KeyedPacket* ResetKeyedPacket(NativeStd.KeyedPacket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle14* ResetPendingFrame(NativeStd.ObjectHandle14* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int writes clear offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle15* ResetQueuedRegion(NativeStd.ObjectHandle15* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the first two words of the ObjectHandle16.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle16* ResetSealedToken(NativeStd.ObjectHandle16* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle17* ResetTrackedEntry(NativeStd.ObjectHandle17* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4 of the cell.
    /// </summary>
    internal static unsafe NativeStd.BoundCell* ResetBoundCell(NativeStd.BoundCell* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two zero words at the start of the span.
    /// </summary>
    internal static unsafe NativeStd.LinkedSpan* ResetLinkedSpan(NativeStd.LinkedSpan* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the ObjectHandle20.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle20* ResetStagedChunk(NativeStd.ObjectHandle20* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4 of the NativeAsyPair.
    /// </summary>
    internal static unsafe NativeStd.NativeAsyPair* ResetPinnedSegment(NativeStd.NativeAsyPair* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the first 8 bytes of the tuple.
    /// </summary>
    internal static unsafe NativeStd.BoxedTuple* ResetBoxedTuple(NativeStd.BoxedTuple* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int writes of zero.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle23* ResetTypedMarker(NativeStd.ObjectHandle23* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7 of the ticket.
    /// </summary>
    internal static unsafe NativeStd.CursoredTicket* ResetCursoredTicket(NativeStd.CursoredTicket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle25* ResetRawSample(NativeStd.ObjectHandle25* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes both leading words.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle26* ResetPooledVector(NativeStd.ObjectHandle26* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two zero writes at offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.CachedStamp* ResetCachedStamp(NativeStd.CachedStamp* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the probe.
    /// </summary>
    internal static unsafe NativeStd.MappedProbe* ResetMappedProbe(NativeStd.MappedProbe* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the first two int words.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle29* ResetSharedGrain(NativeStd.ObjectHandle29* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle30* ResetScopedLedger(NativeStd.ObjectHandle30* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Writes zero to bytes 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle31* ResetTimedSpool(NativeStd.ObjectHandle31* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes both leading words of the relay.
    /// </summary>
    internal static unsafe NativeStd.IndexedRelay* ResetIndexedRelay(NativeStd.IndexedRelay* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4 of the anchor.
    /// </summary>
    internal static unsafe NativeStd.KeyedAnchor* ResetKeyedAnchor(NativeStd.KeyedAnchor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int zero writes.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle34* ResetPendingDocket(NativeStd.ObjectHandle34* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle35* ResetQueuedSlab(NativeStd.ObjectHandle35* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the first 8 bytes.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle36* ResetSealedLease(NativeStd.ObjectHandle36* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.ObjectHandle37* ResetTrackedBrace(NativeStd.ObjectHandle37* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int writes clear the pivot's first 8 bytes.
    /// </summary>
    internal static unsafe NativeStd.BoundPivot* ResetBoundPivot(NativeStd.BoundPivot* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7 of the record.
    /// </summary>
    internal static unsafe NativeStd.LinkedRecord* ResetLinkedRecord(NativeStd.LinkedRecord* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the word ReleaseIndexedToken reads, so that method must run before this one if dbt is
    /// to see the value.
    /// </summary>
    internal static unsafe NativeStd.IndexedToken* ResetIndexedToken(NativeStd.IndexedToken* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            // After return, a ReleaseIndexedToken call on target finds 0 and does not call dbt.
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4. Run ReleaseKeyedEntry beforehand.
    /// </summary>
    internal static unsafe NativeStd.KeyedEntry* ResetKeyedEntry(NativeStd.KeyedEntry* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the NativeAtzPair that ReleasePendingCell reads. Release first.
    /// </summary>
    internal static unsafe NativeStd.NativeAtzPair* ResetPendingCell(NativeStd.NativeAtzPair* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the StagedBuffer.
    /// </summary>
    internal static unsafe NativeStd.StagedBuffer* ResetStagedBuffer(NativeStd.StagedBuffer* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.PinnedHandle* ResetPinnedHandle(NativeStd.PinnedHandle* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Two int writes at the cursor's start.
    /// </summary>
    internal static unsafe NativeStd.BoxedCursor* ResetBoxedCursor(NativeStd.BoxedCursor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the packet.
    /// </summary>
    internal static unsafe NativeStd.TypedPacket* ResetTypedPacket(NativeStd.TypedPacket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes both leading words.
    /// </summary>
    internal static unsafe NativeStd.CursoredFrame* ResetCursoredFrame(NativeStd.CursoredFrame* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the handle word that ReleaseBoundCursor reads, so the release must come first.
    /// </summary>
    internal static unsafe NativeStd.BoundCursor* ResetBoundCursor(NativeStd.BoundCursor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7 of the region.
    /// </summary>
    internal static unsafe NativeStd.RawRegion* ResetRawRegion(NativeStd.RawRegion* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4.
    /// </summary>
    internal static unsafe NativeStd.CachedToken* ResetCachedToken(NativeStd.CachedToken* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the word ReleaseBoxedToken forwards to dbt. Call that release first.
    /// </summary>
    internal static unsafe NativeStd.BoxedToken* ResetBoxedToken(NativeStd.BoxedToken* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// After this, ReleaseCursoredCell sees 0 and skips dbt.
    /// </summary>
    internal static unsafe NativeStd.CursoredCell* ResetCursoredCell(NativeStd.CursoredCell* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7 of the entry.
    /// </summary>
    internal static unsafe NativeStd.MappedEntry* ResetMappedEntry(NativeStd.MappedEntry* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4, which ReleaseCachedSegment reads. Release comes first.
    /// </summary>
    internal static unsafe NativeStd.CachedSegment* ResetCachedSegment(NativeStd.CachedSegment* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Pairs with ReleaseMappedTuple, which should run before this.
    /// </summary>
    internal static unsafe NativeStd.MappedTuple* ResetMappedTuple(NativeStd.MappedTuple* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the first 8 bytes of the cell.
    /// </summary>
    internal static unsafe NativeStd.SharedCell* ResetSharedCell(NativeStd.SharedCell* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the word that ReleaseScopedTicket reads at offset 4.
    /// </summary>
    internal static unsafe NativeStd.ScopedTicket* ResetScopedTicket(NativeStd.ScopedTicket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4. ReleaseTimedSample should come first.
    /// </summary>
    internal static unsafe NativeStd.TimedSample* ResetTimedSample(NativeStd.TimedSample* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the handle word used by ReleaseIndexedVector.
    /// </summary>
    internal static unsafe NativeStd.IndexedVector* ResetIndexedVector(NativeStd.IndexedVector* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7. ReleaseQueuedGrain must run earlier to pass the value on.
    /// </summary>
    internal static unsafe NativeStd.QueuedGrain* ResetQueuedGrain(NativeStd.QueuedGrain* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the NativeAvmPair that ReleaseSealedLedger reads.
    /// </summary>
    internal static unsafe NativeStd.NativeAvmPair* ResetSealedLedger(NativeStd.NativeAvmPair* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4 after ReleaseLinkedAnchor has used it.
    /// </summary>
    internal static unsafe NativeStd.LinkedAnchor* ResetLinkedAnchor(NativeStd.LinkedAnchor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the word ReleaseStagedDocket forwards.
    /// </summary>
    internal static unsafe NativeStd.StagedDocket* ResetStagedDocket(NativeStd.StagedDocket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the NativeAvtPair that ReleasePinnedSlab reads.
    /// </summary>
    internal static unsafe NativeStd.NativeAvtPair* ResetPinnedSlab(NativeStd.NativeAvtPair* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the NativeAvuPair handle read by ReleaseTypedBrace.
    /// </summary>
    internal static unsafe NativeStd.NativeAvuPair* ResetTypedBrace(NativeStd.NativeAvuPair* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4, so ReleaseScopedPacket must precede it.
    /// </summary>
    internal static unsafe NativeStd.ScopedPacket* ResetScopedPacket(NativeStd.ScopedPacket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the word ReleaseSealedSpan reads.
    /// </summary>
    internal static unsafe NativeStd.SealedSpan* ResetSealedSpan(NativeStd.SealedSpan* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offsets 0 and 4. ReleaseLinkedTuple comes first.
    /// </summary>
    internal static unsafe NativeStd.LinkedTuple* ResetLinkedTuple(NativeStd.LinkedTuple* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears the handle word used by ReleaseMappedSpool.
    /// </summary>
    internal static unsafe NativeStd.MappedSpool* ResetMappedSpool(NativeStd.MappedSpool* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes bytes 0 to 7. ReleaseSharedRelay must run beforehand.
    /// </summary>
    internal static unsafe NativeStd.SharedRelay* ResetSharedRelay(NativeStd.SharedRelay* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offset 4, which ReleaseScopedAnchor reads.
    /// </summary>
    internal static unsafe NativeStd.ScopedAnchor* ResetScopedAnchor(NativeStd.ScopedAnchor* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the word ReleaseTimedDocket forwards to dbt.
    /// </summary>
    internal static unsafe NativeStd.TimedDocket* ResetTimedDocket(NativeStd.TimedDocket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears offsets 0 and 4 after ReleaseQueuedPivot.
    /// </summary>
    internal static unsafe NativeStd.QueuedPivot* ResetQueuedPivot(NativeStd.QueuedPivot* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes the handle word ReleaseTrackedBuffer reads.
    /// </summary>
    internal static unsafe NativeStd.TrackedBuffer* ResetTrackedBuffer(NativeStd.TrackedBuffer* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Clears bytes 0 to 7. ReleasePinnedFrame comes first.
    /// </summary>
    internal static unsafe NativeStd.PinnedFrame* ResetPinnedFrame(NativeStd.PinnedFrame* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            return target;
        }
    }
    /// <summary>
    /// Zeroes offset 4, so a later ReleasePinnedDocket call finds 0 and skips dbt.
    /// </summary>
    internal static unsafe NativeStd.PinnedDocket* ResetPinnedDocket(NativeStd.PinnedDocket* target)
    {
        {
            *(int*)target = 0;
            *(int*)((nint)target + 4) = 0;
            // Returns the same pointer as the other Reset helpers do.
            return target;
        }
    }
}
