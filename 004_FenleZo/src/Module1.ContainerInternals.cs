/*
 * Reads and writes native container and optional-value structures through fixed byte offsets, so
 * every helper depends on the exact memory layout of the struct it receives. Optional-style blocks
 * keep their payload at offset 0 and a presence flag byte further in (offset 12, 24 or 32), while
 * handle-style blocks count as present when the 32-bit word at offset 0 is non-zero. Vector-style
 * buffers hold first, last and end pointers at offsets 0, 4 and 8. Hash tables keep the maximum
 * load factor at 0, the element count at 8, the bucket array at 12, the bucket mask at 24 and the
 * bucket count at 28. CheckRehashRequired asks whether one more element would exceed the load
 * factor, RehashForInsert resizes for one more element, and InsertNewNodeBefore links a node and
 * fixes its bucket bounds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

internal partial class Module1
{
	/// <summary>
	/// Clears only the flag byte at offset 12, which marks the block as holding no value; the
	/// payload bytes before it are left as they are and must not be read while the flag is zero.
	/// </summary>
	internal static unsafe NativeStd.BdbBlockNativeTwo* InitEmptyBdbBlockNativeTwo(NativeStd.BdbBlockNativeTwo* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		// Returning the same pointer lets a caller initialise a block and use it in one
		// expression; every Init helper in this file does the same.
		return self;
	}

	internal static unsafe NativeStd.BdbBlockNativeThree* InitEmptyBdbBlockNativeThree(NativeStd.BdbBlockNativeThree* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.BdbBlockNativeFour* InitEmptyBdbBlockNativeFour(NativeStd.BdbBlockNativeFour* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.BdbBlockNativeFive* InitEmptyBdbBlockNativeFive(NativeStd.BdbBlockNativeFive* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.BdbBlockNativeSix* InitEmptyBdbBlockNativeSix(NativeStd.BdbBlockNativeSix* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe void DestroyBdbBlock(NativeStd.BdbBlockTarget* self)
	{
		// Forwards to TidyBdbBlock, which does the real release; this wrapper adds no checks of
		// its own.
		TidyBdbBlock(self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueBdcBlockOne(NativeStd.BdcBlockNativeOne* self)
	{
		// Any non-zero byte at offset 12 counts as holding a value, not just 1.
		return *(byte*)((long)self + 12L) != 0;
	}

	internal static unsafe NativeStd.BdcBlockTarget* GetBdcBlockOneValue(NativeStd.BdcBlockNativeOne* self)
	{
		// The payload starts at offset 0, so the value pointer is the block pointer itself; only
		// call this after HasValueBdcBlockOne returns true.
		return (NativeStd.BdcBlockTarget*)self;
	}

	internal static unsafe void DestroyBdcBlock(NativeStd.BdcBlockTarget* self)
	{
		TidyBdcBlock(self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNativePayment(NativeStd.NativePayment* self)
	{
		// The object pointer lives in the first 32-bit word, so a zero there means no object is
		// attached.
		return *(int*)((long)self + 0L) != 0;
	}

	/// <summary>
	/// The nullValue argument is ignored; the block becomes empty because both 32-bit words at
	/// offsets 0 and 4 are zeroed, after which HasNativePayment returns false.
	/// </summary>
	internal static unsafe NativeStd.NativePayment* InitNullNativePayment(NativeStd.NativePayment* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.Payment* GetPaymentPointer(NativeStd.NativeAvuPair* self)
	{
		// Returns the stored pointer unchanged, so the result is null when the holder is empty;
		// check with the matching Has helper first.
		return *(fenlezo.Payment**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueFrdBlockOne(NativeStd.FrdBlockNativeOne* self)
	{
		// Same flag convention as the other blocks: the byte at offset 12 separates an engaged
		// block from an empty one.
		return *(byte*)((long)self + 12L) != 0;
	}

	internal static unsafe NativeStd.ElementBuffer* GetFrdBlockOneValue(NativeStd.FrdBlockNativeOne* self)
	{
		// The element buffer sits at offset 0 of the block, so the cast gives direct access to its
		// first, last and end pointers.
		return (NativeStd.ElementBuffer*)self;
	}

	/// <summary>
	/// The nullopt_t argument only picks this overload; the function clears the flag byte at offset
	/// 12 and nothing else.
	/// </summary>
	internal static unsafe NativeStd.FrdBlockNativeOne* InitNulloptFrdBlockOne(NativeStd.FrdBlockNativeOne* self, NativeStd.nullopt_t none)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.FrdBlockNativeTwo* InitEmptyFrdBlockNativeTwo(NativeStd.FrdBlockNativeTwo* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.FrdBlockNativeThree* InitEmptyFrdBlockNativeThree(NativeStd.FrdBlockNativeThree* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.FrdBlockNativeFour* InitEmptyFrdBlockNativeFour(NativeStd.FrdBlockNativeFour* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	/// <summary>
	/// Stores the three range pointers at offsets 0, 4 and 8 in the same order that
	/// ElementBufferBegin, ElementBufferEnd and the capacity check in EmplaceBackElement read them
	/// back.
	/// </summary>
	internal static unsafe NativeStd.TripleBlock* InitTriple(NativeStd.TripleBlock* self, NativeStd.NativeString* _First, NativeStd.NativeString* _Last, NativeStd.NativeString* _End)
	{
		*(NativeStd.NativeString**)((long)self + 0L) = _First;
		*(NativeStd.NativeString**)((long)self + 4L) = _Last;
		*(NativeStd.NativeString**)((long)self + 8L) = _End;
		return self;
	}

	internal static unsafe uint ElementBufferSize(NativeStd.ElementBuffer* self)
	{
		// Element count is the byte distance from first (offset 0) to last (offset 4) divided by
		// the 24-byte element size; for example first 0x1000 and last 0x1048 give 72 / 24 = 3
		// elements.
		return (uint)((*(int*)((long)self + 4L) - *(int*)((long)self + 0L)) / 24);
	}

	internal static unsafe NativeStd.NativeString* ElementBufferEnd(NativeStd.ElementBuffer* self)
	{
		// Returns the last pointer, one past the final constructed element, not the end of the
		// allocated capacity stored at offset 8.
		return *(NativeStd.NativeString**)((long)self + 4L);
	}

	internal static unsafe NativeStd.NativeString* ElementBufferBegin(NativeStd.ElementBuffer* self)
	{
		// For a buffer set up by InitEmptyElementBuffer this is null, and so is ElementBufferEnd,
		// which gives a size of zero.
		return *(NativeStd.NativeString**)((long)self + 0L);
	}

	internal static unsafe void PushBackElement(NativeStd.ElementBuffer* self, NativeStd.NativeString* _Val)
	{
		// Appending goes through EmplaceBackElement, so growth and in-place construction follow
		// the same path either way.
		EmplaceBackElement(self, _Val);
	}

	internal static unsafe NativeStd.NativeString* EmplaceBackElement(NativeStd.ElementBuffer* self, NativeStd.NativeString* _Val)
	{
		// Reads the current last pointer; it is the position the new element goes into.
		uint num = (uint)(*(int*)((long)self + 4L));
		// Free capacity exists while last (offset 4) differs from the capacity end (offset 8);
		// when they match, the buffer is full and must grow.
		if ((int)num != *(int*)((long)self + 8L))
		{
			// With room left, the element is built at the last position without moving existing
			// elements.
			return EmplaceBackInPlace(self, _Val);
		}
		int insert_before = (int)num;
		// When full, EmplaceReallocate gets the current last as the insert position, so the new
		// element still goes after all existing ones once storage is replaced.
		return EmplaceReallocate(self, insert_before, _Val);
	}

	/// <summary>
	/// Zeroing first, last and capacity end gives an empty buffer with no storage, so the first
	/// append always takes the reallocation branch.
	/// </summary>
	internal static unsafe NativeStd.ElementBuffer* InitEmptyElementBuffer(NativeStd.ElementBuffer* self)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		*(int*)((long)self + 8L) = 0;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueImmBlockOne(NativeStd.ImmBlockNativeOne* self)
	{
		// Offset 12 again holds the presence flag for this block kind.
		return *(byte*)((long)self + 12L) != 0;
	}

	internal static unsafe NativeStd.ImmBlockTarget* GetImmBlockOneValue(NativeStd.ImmBlockNativeOne* self)
	{
		// The payload begins at offset 0, so this reinterprets the block directly; it is only
		// meaningful when the flag is set.
		return (NativeStd.ImmBlockTarget*)self;
	}

	internal static unsafe NativeStd.ImmBlockNativeOne* InitNulloptImmBlockOne(NativeStd.ImmBlockNativeOne* self, NativeStd.nullopt_t none)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ImmBlockNativeTwo* InitEmptyImmBlockNativeTwo(NativeStd.ImmBlockNativeTwo* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ImmBlockNativeThree* InitEmptyImmBlockNativeThree(NativeStd.ImmBlockNativeThree* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ImmBlockNativeFour* InitEmptyImmBlockNativeFour(NativeStd.ImmBlockNativeFour* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ImmBlockNativeFive* InitEmptyImmBlockNativeFive(NativeStd.ImmBlockNativeFive* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ImmBlockNativeSix* InitEmptyImmBlockNativeSix(NativeStd.ImmBlockNativeSix* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe void DestroyImmBlock(NativeStd.ImmBlockTarget* self)
	{
		// Forwards to TidyImmBlock for the actual cleanup.
		TidyImmBlock(self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNativeHandle15(NativeStd.NativeHandle15* self)
	{
		// A non-zero first word means a VasCommands object is attached; GetVasCommandsPointer
		// reads the same word.
		return *(int*)((long)self + 0L) != 0;
	}

	/// <summary>
	/// Zeroing both words leaves no pointer behind, so later checks and pointer reads see an empty
	/// holder.
	/// </summary>
	internal static unsafe NativeStd.NativeHandle15* InitNullNativeHandle15(NativeStd.NativeHandle15* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.VasCommands* GetVasCommandsPointer(NativeStd.ScopedPacket* self)
	{
		// Reads the raw pointer at offset 0; this does not check it for null.
		return *(fenlezo.VasCommands**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNativeHandle16(NativeStd.NativeHandle16* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.NativeHandle16* InitNullNativeHandle16(NativeStd.NativeHandle16* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.StoredValueCardInformation* GetStoredValueCardInformationPointer(NativeStd.SealedSpan* self)
	{
		return *(fenlezo.StoredValueCardInformation**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNativeHandle17(NativeStd.NativeHandle17* self)
	{
		// Presence is decided by the first 32-bit word alone; the second word is zeroed on reset
		// but not checked here.
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.NativeHandle17* InitNullNativeHandle17(NativeStd.NativeHandle17* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.Receipt* GetReceiptPointer(NativeStd.LinkedTuple* self)
	{
		// Gives the Receipt pointer stored at offset 0 of the holder.
		return *(fenlezo.Receipt**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasMerchantAccountBuffer(NativeStd.MerchantAccountBuffer* self)
	{
		// Present when the 32-bit word at offset 0 is non-zero.
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.MerchantAccountBuffer* InitNullMerchantAccountBuffer(NativeStd.MerchantAccountBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.MerchantAccount* GetMerchantAccountPointer(NativeStd.MappedSpool* self)
	{
		return *(fenlezo.MerchantAccount**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasMedicalAmountsBuffer(NativeStd.MedicalAmountsBuffer* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.MedicalAmountsBuffer* InitNullMedicalAmountsBuffer(NativeStd.MedicalAmountsBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.MedicalAmounts* GetMedicalAmountsPointer(NativeStd.SharedRelay* self)
	{
		// Reads the MedicalAmounts pointer from offset 0, so it is null for a holder reset by
		// InitNullMedicalAmountsBuffer.
		return *(fenlezo.MedicalAmounts**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasLoyaltyDataBuffer(NativeStd.LoyaltyDataBuffer* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.LoyaltyDataBuffer* InitNullLoyaltyDataBuffer(NativeStd.LoyaltyDataBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.LoyaltyData* GetLoyaltyDataPointer(NativeStd.ScopedAnchor* self)
	{
		return *(fenlezo.LoyaltyData**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNativeHandle21(NativeStd.NativeHandle21* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.NativeHandle21* InitNullNativeHandle21(NativeStd.NativeHandle21* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.Promotion* GetPromotionPointer(NativeStd.TimedDocket* self)
	{
		// Gives the Promotion pointer kept at offset 0.
		return *(fenlezo.Promotion**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasInstallmentBuffer(NativeStd.InstallmentBuffer* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.InstallmentBuffer* InitNullInstallmentBuffer(NativeStd.InstallmentBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.Installment* GetInstallmentPointer(NativeStd.QueuedPivot* self)
	{
		// Gives the Installment pointer kept at offset 0.
		return *(fenlezo.Installment**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasImageBuffer(NativeStd.ImageBuffer* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.ImageBuffer* InitNullImageBuffer(NativeStd.ImageBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.Image* GetImagePointer(NativeStd.TrackedBuffer* self)
	{
		return *(fenlezo.Image**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueTokenArrayBuffer(NativeStd.TokenArrayBuffer* self)
	{
		// The flag for token array blocks sits at offset 12, like the other small optional blocks.
		return *(byte*)((long)self + 12L) != 0;
	}

	internal static unsafe NativeStd.NativeBdeIterator* GetTokenArrayBufferValue(NativeStd.TokenArrayBuffer* self)
	{
		// The token payload sits at offset 0, so the block address doubles as the iterator address
		// that DestroyTokenBlock and GetBfcDeleter take.
		return (NativeStd.NativeBdeIterator*)self;
	}

	internal static unsafe NativeStd.TokenArrayBuffer* InitNulloptTokenArrayBuffer(NativeStd.TokenArrayBuffer* self, NativeStd.nullopt_t none)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.TreeNodeIterator* InitEmptyTreeNodeIterator(NativeStd.TreeNodeIterator* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.TreeIteratorBase* InitEmptyTreeIteratorBase(NativeStd.TreeIteratorBase* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.TreeIteratorHandle* InitEmptyTreeIteratorHandle(NativeStd.TreeIteratorHandle* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.TreeStorageHandle* InitEmptyTreeStorageHandle(NativeStd.TreeStorageHandle* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.TreeStorageBase* InitEmptyTreeStorageBase(NativeStd.TreeStorageBase* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe void DestroyTokenBlock(NativeStd.NativeBdeIterator* self)
	{
		// Forwards to TidyTokenBlock for release of the token storage.
		TidyTokenBlock(self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasCardInformationBuffer(NativeStd.CardInformationBuffer* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.CardInformationBuffer* InitNullCardInformationBuffer(NativeStd.CardInformationBuffer* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.CardInformation* GetCardInformationPointer(NativeStd.PinnedFrame* self)
	{
		// Gives the CardInformation pointer kept at offset 0.
		return *(fenlezo.CardInformation**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueCommandBlock(NativeStd.NativeCommandBlock* self)
	{
		// This block holds a larger payload, so its presence flag is further in, at offset 32
		// instead of 12.
		return *(byte*)((long)self + 32L) != 0;
	}

	internal static unsafe NativeStd.NativeStringMap* GetCommandBlockValue(NativeStd.NativeCommandBlock* self)
	{
		// The string map payload starts at offset 0, so the cast exposes it in place.
		return (NativeStd.NativeStringMap*)self;
	}

	/// <summary>
	/// Clears only the flag at offset 32, which leaves the map bytes in place but marks them
	/// unusable.
	/// </summary>
	internal static unsafe NativeStd.NativeCommandBlock* InitNulloptCommandBlock(NativeStd.NativeCommandBlock* self, NativeStd.nullopt_t none)
	{
		*(sbyte*)((long)self + 32L) = 0;
		return self;
	}

	internal static unsafe NativeStd.HashNodeIterator* InitEmptyHashNodeIterator(NativeStd.HashNodeIterator* self)
	{
		*(sbyte*)((long)self + 32L) = 0;
		return self;
	}

	internal static unsafe NativeStd.HashIteratorBase* InitEmptyHashIteratorBase(NativeStd.HashIteratorBase* self)
	{
		*(sbyte*)((long)self + 32L) = 0;
		return self;
	}

	internal static unsafe NativeStd.HashStorageHandle* InitEmptyHashStorageHandle(NativeStd.HashStorageHandle* self)
	{
		*(sbyte*)((long)self + 32L) = 0;
		return self;
	}

	internal static unsafe void RehashForInsert(NativeStd.HashTableHeader* self)
	{
		// Sizes the table for one element more than the current count at offset 8, so the resize
		// covers the insert that is about to happen.
		uint num = (uint)(*(int*)((long)self + 8L) + 1);
		// DesiredBucketCount picks a bucket count for that target size and ForceRehash
		// redistributes the nodes into it.
		ForceRehash(self, DesiredBucketCount(self, num));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckRehashRequired(NativeStd.HashTableHeader* self)
	{
		float num = *(float*)((long)self + 0L);
		// True when the load factor after one more element would exceed the maximum stored at
		// offset 0; for example max 1.0, count 8 and 8 buckets give 9 / 8 = 1.125, so a rehash is
		// needed. With zero buckets the division yields infinity, which also returns true.
		return num < (double)(float)(double)(uint)(*(int*)((long)self + 8L) + 1) / (double)(float)(double)(uint)(*(int*)((long)self + 28L));
	}

	internal static unsafe NativeStd.ListNodeLink* InsertNewNodeBefore(NativeStd.HashTableHeader* self, uint _Hashval, NativeStd.ListNodeLink* _Insert_before, NativeStd.ListNodeLink* _Newnode)
	{
		// Bucket array base; each bucket is 8 bytes with a first-node pointer at +0 and a
		// last-node pointer at +4.
		NativeStd.ListNodeBase* result = *(NativeStd.ListNodeBase**)((long)self + 12L);
		// Each list node keeps its next pointer at +0 and its previous pointer at +4, so this is
		// the node that will end up before the new one.
		NativeStd.ListNodeLink* ptr = *(NativeStd.ListNodeLink**)((long)_Insert_before + 4L);
		*(int*)((long)self + 8L) = *(int*)((long)self + 8L) + 1;
		*(NativeStd.ListNodeLink**)((long)_Newnode + 0L) = _Insert_before;
		*(NativeStd.ListNodeLink**)((long)_Newnode + 4L) = ptr;
		*(NativeStd.ListNodeLink**)((long)ptr + 0L) = _Newnode;
		*(NativeStd.ListNodeLink**)((long)_Insert_before + 4L) = _Newnode;
		// Picks the bucket by masking the hash with the value at offset 24 and scaling by the
		// 8-byte bucket size; for example mask 7 and hash 0x2B give bucket 3 at base plus 24.
		NativeStd.ListNodeBase* ptr2 = (NativeStd.ListNodeBase*)((long)(*(int*)((long)self + 24L) & (int)_Hashval) * 8L + (long)result);
		NativeStd.ListNodeBase* ptr3 = ptr2;
		uint num = (uint)(*(NativeStd.ListNodeLink**)((long)ptr3 + 0L));
		// A bucket whose first pointer equals the value at offset 4 of the table holds no nodes
		// yet, so the new node becomes both its first and last node.
		if (num == *(uint*)((long)self + 4L))
		{
			*(NativeStd.ListNodeLink**)((long)ptr3 + 0L) = _Newnode;
			*(NativeStd.ListNodeLink**)((long)ptr2 + 4L) = _Newnode;
		}
		else if (num != (ulong)_Insert_before)
		{
			// When the new node is inserted right after the bucket's current last node, it becomes
			// the bucket's new last node.
			if ((uint)(*(NativeStd.ListNodeLink**)((long)ptr2 + 4L)) == (ulong)ptr)
				*(NativeStd.ListNodeLink**)((long)ptr2 + 4L) = _Newnode;
		}
		else
			*(NativeStd.ListNodeLink**)((long)ptr3 + 0L) = _Newnode;
		// The new node is now linked in both directions and counted in the table size; callers can
		// treat it as part of the table.
		return _Newnode;
	}

	internal static unsafe NativeStd.ReleasableA* InitEmptyReleasableA(NativeStd.ReleasableA* self)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		// Zeroes both 32-bit words, leaving the holder with no stored value.
		return self;
	}

	/// <summary>
	/// Only writes the node pointer into the iterator's first field; the self argument is not read.
	/// </summary>
	internal static unsafe NativeStd.NativeBekIterator* MakeNodeIterator(NativeStd.NodeBase* self, NativeStd.NativeBekIterator* _Val, NativeStd.ListNodeLink* _Where)
	{
		*(NativeStd.ListNodeLink**)((long)_Val + 0L) = _Where;
		return _Val;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasNotGroup(NativeStd.NotGroup* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.NotGroup* InitNullNotGroup(NativeStd.NotGroup* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.AmountTotals* GetAmountTotalsPointer(NativeStd.PinnedDocket* self)
	{
		return *(fenlezo.AmountTotals**)((long)self + 0L);
	}

	internal static unsafe void RehashViewForInsert(NativeStd.HashTableView* self)
	{
		uint num = (uint)(*(int*)((long)self + 8L) + 1);
		// Same growth step as RehashForInsert, but for the view table layout and its own
		// DesiredBucketCountView and ForceRehashView.
		ForceRehashView(self, DesiredBucketCountView(self, num));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckViewRehashRequired(NativeStd.HashTableView* self)
	{
		float num = *(float*)((long)self + 0L);
		// Uses the same formula as CheckRehashRequired: the maximum load factor at offset 0
		// against (count + 1) / bucket count.
		return num < (double)(float)(double)(uint)(*(int*)((long)self + 8L) + 1) / (double)(float)(double)(uint)(*(int*)((long)self + 28L));
	}

	internal static unsafe NativeStd.ListNodeRef* InsertViewNodeBefore(NativeStd.HashTableView* self, uint _Hashval, NativeStd.ListNodeRef* _Insert_before, NativeStd.ListNodeRef* _Newnode)
	{
		// Bucket array of the view table; buckets keep first and last node pointers at +0 and +4,
		// as in the main table.
		NativeStd.ListNodePtr* result = *(NativeStd.ListNodePtr**)((long)self + 12L);
		NativeStd.ListNodeRef* ptr = *(NativeStd.ListNodeRef**)((long)_Insert_before + 4L);
		*(int*)((long)self + 8L) = *(int*)((long)self + 8L) + 1;
		*(NativeStd.ListNodeRef**)((long)_Newnode + 0L) = _Insert_before;
		*(NativeStd.ListNodeRef**)((long)_Newnode + 4L) = ptr;
		*(NativeStd.ListNodeRef**)((long)ptr + 0L) = _Newnode;
		*(NativeStd.ListNodeRef**)((long)_Insert_before + 4L) = _Newnode;
		// Bucket index is the hash masked by the value at offset 24, scaled by 8 bytes per bucket.
		NativeStd.ListNodePtr* ptr2 = (NativeStd.ListNodePtr*)((long)(*(int*)((long)self + 24L) & (int)_Hashval) * 8L + (long)result);
		NativeStd.ListNodePtr* ptr3 = ptr2;
		uint num = (uint)(*(NativeStd.ListNodeRef**)((long)ptr3 + 0L));
		// An empty bucket is marked by the value at offset 4 of the table; the new node then
		// becomes both bounds of the bucket.
		if (num == *(uint*)((long)self + 4L))
		{
			*(NativeStd.ListNodeRef**)((long)ptr3 + 0L) = _Newnode;
			*(NativeStd.ListNodeRef**)((long)ptr2 + 4L) = _Newnode;
		}
		else if (num != (ulong)_Insert_before)
		{
			// The bucket's last bound moves to the new node only when the new node lands right
			// after the old last node.
			if ((uint)(*(NativeStd.ListNodeRef**)((long)ptr2 + 4L)) == (ulong)ptr)
				*(NativeStd.ListNodeRef**)((long)ptr2 + 4L) = _Newnode;
		}
		else
			*(NativeStd.ListNodeRef**)((long)ptr3 + 0L) = _Newnode;
		return _Newnode;
	}

	internal static unsafe NativeStd.ReleasableB* InitEmptyReleasableB(NativeStd.ReleasableB* self)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe NativeStd.NativeBemIterator* MakeViewNodeIterator(NativeStd.ListHeader* self, NativeStd.NativeBemIterator* _Val, NativeStd.ListNodeRef* _Where)
	{
		*(NativeStd.ListNodeRef**)((long)_Val + 0L) = _Where;
		return _Val;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasCommerceResponse(NativeStd.NativeCommerceResponse* self)
	{
		// Present when the first 32-bit word is non-zero.
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe NativeStd.NativeCommerceResponse* InitNullCommerceResponse(NativeStd.NativeCommerceResponse* self, void* nullValue)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		return self;
	}

	internal static unsafe fenlezo.CommerceResponse* GetCommerceResponsePointer(NativeStd.CachedEntry* self)
	{
		// Gives the CommerceResponse pointer kept at offset 0.
		return *(fenlezo.CommerceResponse**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasMxItem(NativeStd.MxItem* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe fenlezo.AmountAdjustment* GetAmountAdjustmentPointer(NativeStd.ScopedChunk* self)
	{
		return *(fenlezo.AmountAdjustment**)((long)self + 0L);
	}

	internal static unsafe fenlezo.AccessibilityManager* GetAccessibilityManagerPointer(NativeStd.AccessibilitySlot* self)
	{
		return *(fenlezo.AccessibilityManager**)((long)self + 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValueOptionalString(NativeStd.NativeOptionalString* self)
	{
		// For optional strings the flag byte sits at offset 24, right after the string payload.
		return *(byte*)((long)self + 24L) != 0;
	}

	internal static unsafe NativeStd.NativeString* GetOptionalStringValue(NativeStd.NativeOptionalString* self)
	{
		// The string payload starts at offset 0, so the holder address is the string address.
		return (NativeStd.NativeString*)self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasSealedVector(NativeStd.SealedVector* self)
	{
		return *(int*)((long)self + 0L) != 0;
	}

	internal static unsafe fenlezo.AccessibilityModeStatus* GetAccessibilityModeStatusPointer(NativeStd.AccessibilityStatusSlot* self)
	{
		return *(fenlezo.AccessibilityModeStatus**)((long)self + 0L);
	}

	/// <summary>
	/// Fills the byte range with first, last and end in that order at offsets 0, 4 and 8.
	/// </summary>
	internal static unsafe NativeStd.StringRange* InitStringRange(NativeStd.StringRange* self, byte* _First, byte* _Last, byte* _End)
	{
		*(byte**)((long)self + 0L) = _First;
		*(byte**)((long)self + 4L) = _Last;
		*(byte**)((long)self + 8L) = _End;
		return self;
	}

	/// <summary>
	/// Zeroing all three pointers gives a range with no storage and zero length.
	/// </summary>
	internal static unsafe NativeStd.StringRange* InitEmptyStringRange(NativeStd.StringRange* self)
	{
		*(int*)((long)self + 0L) = 0;
		*(int*)((long)self + 4L) = 0;
		*(int*)((long)self + 8L) = 0;
		return self;
	}

	internal static unsafe void AllocateBuffer(NativeStd.NativeByteBuffer* self, uint _Newcapacity)
	{
		// Requests above 2147483647 bytes go to ThrowLengthError before any allocation;
		// GetBufferMaxSize reports the same limit.
		if (_Newcapacity > 2147483647u)
			ThrowLengthError();
		AllocateBufferStorage(self, _Newcapacity);
	}

	internal static unsafe byte* ValueConstructBytes(NativeStd.NativeByteBuffer* self, byte* _Dest, uint _Count, NativeStd._Value_init_tag tag)
	{
		// The tag argument only picks this overload; the buffer is reinterpreted as the allocator
		// passed on to UninitializedValueConstruct.
		return UninitializedValueConstruct(_Dest, _Count, (NativeStd.RawAllocator*)self);
	}

	/// <summary>
	/// Compares _Count bytes as unsigned values and returns -1, 0 or 1; a zero count returns 0
	/// without reading memory.
	/// </summary>
	internal static unsafe int CompareBytes(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		uint num = _Count;
		sbyte* ptr = _First2;
		int result = 0;
		if (_Count != 0)
		{
			byte b = *(byte*)_First1;
			byte b2 = *(byte*)_First2;
			result = -1;
			// Keeps the distance between the two inputs so that only ptr moves while the byte from
			// the first input is read at ptr plus that distance.
			int num2 = (int)((long)_First1 - (long)_First2);
			// Leaving the loop because the first byte is smaller keeps result at -1; for example
			// comparing "abc" with "abd" matches two bytes and then stops with -1.
			while (b >= b2)
			{
				if (b > b2)
				{
					result = 1;
					break;
				}
				// When the last byte to compare is also equal, the ranges match and the result is
				// 0.
				if (num == 1)
				{
					result = 0;
					break;
				}
				num--;
				ptr = (sbyte*)((long)ptr + 1);
				b = *(byte*)((long)num2 + (long)ptr);
				b2 = *(byte*)ptr;
			}
		}

		return result;
	}

	/// <summary>
	/// Does nothing; these iterator bases hold nothing that needs releasing.
	/// </summary>
	internal static unsafe void DestroyMapIteratorBase(NativeStd.MapIteratorBase* self)
	{
	}

	internal static unsafe void DestroySetIteratorBase(NativeStd.SetIteratorBase* self)
	{
	}

	internal static unsafe void DestroyVectorIteratorBase(NativeStd.VectorIteratorBase* self)
	{
	}

	internal static unsafe void DestroyDequeIteratorBase(NativeStd.DequeIteratorBase* self)
	{
	}

	internal static unsafe void DestroyStringIteratorBase(NativeStd.StringIteratorBase* self)
	{
	}

	/// <summary>
	/// Stores the node pointer in the iterator's first field; the unused argument is not read.
	/// </summary>
	internal static unsafe NativeStd.NativeBekIterator* InitNativeBekIterator(NativeStd.NativeBekIterator* _Val, NativeStd.ListNodeLink* node, NativeStd.ReleasableA* unused)
	{
		*(NativeStd.ListNodeLink**)((long)_Val + 0L) = node;
		return _Val;
	}

	internal static unsafe NativeStd.NativeBemIterator* InitNativeBemIterator(NativeStd.NativeBemIterator* _Val, NativeStd.ListNodeRef* node, NativeStd.ReleasableB* unused)
	{
		*(NativeStd.ListNodeRef**)((long)_Val + 0L) = node;
		return _Val;
	}

	internal static unsafe NativeStd.HashBucketRangeA* InitHashBucketRangeA(NativeStd.HashBucketRangeA* _Val, NativeStd.ListNodeLink* node, NativeStd.ReleasableA* unused)
	{
		*(NativeStd.ListNodeLink**)((long)_Val + 0L) = node;
		return _Val;
	}

	internal static unsafe NativeStd.HashBucketRangeB* InitHashBucketRangeB(NativeStd.HashBucketRangeB* _Val, NativeStd.ListNodeRef* node, NativeStd.ReleasableB* unused)
	{
		*(NativeStd.ListNodeRef**)((long)_Val + 0L) = node;
		return _Val;
	}

	internal static unsafe void FreeVectorBuffer(NativeStd.VectorBuffer* self)
	{
		// The storage pointer is at offset 4; a zero means nothing was allocated, so nothing is
		// freed.
		uint num = (uint)(*(int*)((long)self + 4L));
		if (num != 0)
		{
			// Frees the block with a size of 56 bytes passed to delete.
			delete((void*)num, 56u);
		}
	}

	internal static unsafe void FreeDequeBuffer(NativeStd.DequeBuffer* self)
	{
		uint num = (uint)(*(int*)((long)self + 4L));
		if (num != 0)
		{
			delete((void*)num, 56u);
		}
	}

	internal static unsafe NativeStd.ResultStateHolder* InitEmptyResultStateHolder(NativeStd.ResultStateHolder* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	/// <summary>
	/// Does nothing for the given range; Merchant elements get no per-element cleanup here.
	/// </summary>
	internal static unsafe void DestroyMerchantRange(NativeStd.NativeMerchantArray* self, fenlezo.Merchant* first, fenlezo.Merchant* last)
	{
	}

	internal static unsafe void DestroyAlternativePaymentMethodRange(NativeStd.NativeAlternativePaymentMethodArray* self, fenlezo.AlternativePaymentMethod* first, fenlezo.AlternativePaymentMethod* last)
	{
	}

	internal static unsafe void DestroyAcquirerRange(NativeStd.NativeAcquirerArray* self, fenlezo.Acquirer* first, fenlezo.Acquirer* last)
	{
	}

	internal static unsafe NativeStd.DeferredDeviceState* InitEmptyDeferredDeviceState(NativeStd.DeferredDeviceState* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	/// <summary>
	/// Does nothing; the int elements in the range need no cleanup.
	/// </summary>
	internal static unsafe void DestroyDeferredStateRange(NativeStd.DeferredStateBuffer* self, int* first, int* last)
	{
	}

	internal static unsafe void DestroyContactHandleRange(NativeStd.DeferredConnectionState* self, NativeStd.ContactHandleHolder* first, NativeStd.ContactHandleHolder* last)
	{
	}

	internal static unsafe void DestroyNativeHandleFRange(NativeStd.NativeBufferC* self, NativeStd.NativeHandleF* first, NativeStd.NativeHandleF* last)
	{
	}

	internal static unsafe void DestroyHostStatusRange(NativeStd.DeviceVitalsFieldsTarget* self, fenlezo.HostStatus* first, fenlezo.HostStatus* last)
	{
	}

	internal static unsafe NativeStd.FlaggedNativeBuffer* InitEmptyFlaggedNativeBuffer(NativeStd.FlaggedNativeBuffer* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe void DestroyPaymentRange(NativeStd.NativePaymentVector* self, NativeStd.NativePayment* first, NativeStd.NativePayment* last)
	{
	}

	internal static unsafe void DestroyKeyedEntryPromptOptionRange(NativeStd.KeyedEntryPromptOptionVector* self, fenlezo.KeyedEntryPromptOption* first, fenlezo.KeyedEntryPromptOption* last)
	{
	}

	internal static unsafe void DestroyOfferRange(NativeStd.NativeOfferVector* self, NativeStd.NativeBlockOne* first, NativeStd.NativeBlockOne* last)
	{
	}

	internal static unsafe void DestroyMerchandiseRange(NativeStd.NativeMerchandiseVector* self, NativeStd.NativeMerchandise* first, NativeStd.NativeMerchandise* last)
	{
	}

	internal static unsafe void DestroyDonationRange(NativeStd.NativeDonationVector* self, NativeStd.NativeDonation* first, NativeStd.NativeDonation* last)
	{
	}

	internal static unsafe void DestroyPresentationMethodRange(NativeStd.DeferredReaderState* self, fenlezo.PresentationMethod* first, fenlezo.PresentationMethod* last)
	{
	}

	internal static unsafe NativeStd.FlaggedNativeBlock3* InitEmptyFlaggedNativeBlock3(NativeStd.FlaggedNativeBlock3* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	/// <summary>
	/// Does nothing for the range; the buffer's strings are not released element by element here.
	/// </summary>
	internal static unsafe void DestroyElementRange(NativeStd.ElementBuffer* self, NativeStd.NativeString* first, NativeStd.NativeString* last)
	{
	}

	internal static unsafe NativeStd.FlaggedNativeBlock5* InitEmptyFlaggedNativeBlock5(NativeStd.FlaggedNativeBlock5* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe NativeStd.ClearableFlagF* InitEmptyClearableFlagF(NativeStd.ClearableFlagF* self)
	{
		*(sbyte*)((long)self + 12L) = 0;
		return self;
	}

	internal static unsafe float GetMaxLoadFactor(NativeStd.HashTableHeader* self)
	{
		// Returns the maximum load factor that CheckRehashRequired compares against.
		return *(float*)((long)self + 0L);
	}

	internal static unsafe uint GetBucketCount(NativeStd.HashTableHeader* self)
	{
		// Returns the bucket count that the load factor check divides by.
		return (uint)(*(int*)((long)self + 28L));
	}

	internal static unsafe uint GetNodeMaxSize(NativeStd.NodeBase* unused)
	{
		// Returns a fixed limit that does not depend on the argument.
		return 76695844u;
	}

	internal static unsafe float GetViewMaxLoadFactor(NativeStd.HashTableView* self)
	{
		return *(float*)((long)self + 0L);
	}

	internal static unsafe uint GetViewBucketCount(NativeStd.HashTableView* self)
	{
		return (uint)(*(int*)((long)self + 28L));
	}

	internal static unsafe uint GetListMaxSize(NativeStd.ListHeader* unused)
	{
		return 76695844u;
	}

	internal static unsafe void AllocateBufferStorage(NativeStd.NativeByteBuffer* self, uint _Newcapacity)
	{
		void* ptr;
		byte* ptr2 = (byte*)((long)self + 4L);
		byte* ptr3 = (byte*)((long)self + 8L);
		// Requests of 4096 bytes or more go through AllocateAligned; smaller non-zero sizes use
		// @new and a zero size leaves the pointer null.
		if (_Newcapacity >= 4096u)
			ptr = AllocateAligned(_Newcapacity);
		else
			ptr = ((_Newcapacity != 0) ? @new(_Newcapacity) : null);
		*(byte**)((long)self + 0L) = (byte*)ptr;
		*(byte**)ptr2 = (byte*)ptr;
		*(byte**)ptr3 = (byte*)ptr + _Newcapacity;
	}

	internal static unsafe uint GetBufferMaxSize(NativeStd.NativeByteBuffer* self)
	{
		return 2147483647u;
	}

	internal static unsafe void ReleaseViewClearGuard(NativeStd.HashTableView._Clear_guard* self)
	{
		// The guard holds a table pointer; a zero value means it was disarmed, so the table is
		// left untouched.
		uint num = (uint)(*(NativeStd.HashTableView**)((long)self + 0L));
		if (num != 0)
			ClearView(num);
	}

	/// <summary>
	/// Arms the guard by storing the target view; ReleaseViewClearGuard clears that view unless the
	/// stored pointer is zeroed first.
	/// </summary>
	internal static unsafe NativeStd.HashTableView._Clear_guard* InitViewClearGuard(NativeStd.HashTableView._Clear_guard* _Val, NativeStd.HashTableView* _Target_)
	{
		*(NativeStd.HashTableView**)((long)_Val + 0L) = _Target_;
		return _Val;
	}

	internal static unsafe void ReleaseClearGuard(NativeStd.HashTableHeader._Clear_guard* self)
	{
		// The table is cleared only when the guard still holds a non-zero pointer.
		uint num = (uint)(*(NativeStd.HashTableHeader**)((long)self + 0L));
		if (num != 0)
			ClearTable(num);
	}

	/// <summary>
	/// Arms the guard with the target table, which ReleaseClearGuard clears unless the pointer is
	/// reset to zero before release.
	/// </summary>
	internal static unsafe NativeStd.HashTableHeader._Clear_guard* InitClearGuard(NativeStd.HashTableHeader._Clear_guard* _Val, NativeStd.HashTableHeader* _Target_)
	{
		*(NativeStd.HashTableHeader**)((long)_Val + 0L) = _Target_;
		return _Val;
	}

	internal static unsafe NativeStd.HashKeyView* GetHashKeyView(NativeStd.ListNodePtr* self)
	{
		// Follows the node pointer stored at offset 0 and steps 8 bytes past the node's next and
		// previous links to reach the stored key.
		return (NativeStd.HashKeyView*)((long)*(NativeStd.HashKeyView**)((long)self + 0L) + 8L);
	}

	internal static unsafe NativeStd.HashKeyHolder* GetHashKey(NativeStd.ListNodeBase* self)
	{
		// Same layout as GetHashKeyView: the key sits 8 bytes into the node, after its two link
		// pointers.
		return (NativeStd.HashKeyHolder*)((long)*(NativeStd.HashKeyHolder**)((long)self + 0L) + 8L);
	}

	internal static unsafe NativeStd.NativeBerIterator* GetEnumRangeIterator(NativeStd.EnumRangeHelper* self)
	{
		// The iterator sits at offset 0 of the helper, so the address is reused directly.
		return (NativeStd.NativeBerIterator*)self;
	}

	internal static unsafe void DestroyScannerBarcodeFormatRange(NativeStd.EnumRangeHelper* unused, fenlezo.ScannerBarcodeFormatEnum* _First, fenlezo.ScannerBarcodeFormatEnum* _Last)
	{
	}

	internal static unsafe NativeStd.NativeBesIterator* GetAllowedPendingSafAmountIterator(NativeStd.AllowedPendingSafAmountHelper* self)
	{
		return (NativeStd.NativeBesIterator*)self;
	}

	internal static unsafe NativeStd.NativeBetDeleter* GetBufferCoreADeleter(NativeStd.BufferCoreA* self)
	{
		return (NativeStd.NativeBetDeleter*)self;
	}

	internal static unsafe void DestroyHandleRange(NativeStd.BufferCoreA* unused, NativeStd.NativeHandleSm* _First, NativeStd.NativeHandleSm* _Last)
	{
		// An empty range returns at once, so the do-while below runs only when there is at least
		// one element.
		if ((nint)_First == (nint)_Last)
			return;
		// Elements are 8 bytes apart and the handle is read from offset 4 of each one, so the walk
		// starts 4 bytes in.
		NativeStd.NativeHandleSm* ptr = (NativeStd.NativeHandleSm*)((long)_First + 4L);
		do
		{
			uint num = (uint)(*(NativeStd.NativeHandleSm**)((long)ptr + 0L));
			// Null handles are skipped; only non-zero values go to ReleaseHandle.
			if (num != 0)
				ReleaseHandle(num);
			ptr = (NativeStd.NativeHandleSm*)((long)ptr + 8L);
		}
		while ((long)ptr - 4L != (long)_Last);
	}

	internal static unsafe NativeStd.NativeBeuDeleter* GetBufferCoreBDeleter(NativeStd.BufferCoreB* self)
	{
		return (NativeStd.NativeBeuDeleter*)self;
	}

	internal static unsafe void DestroyReconciliationSummaryRange(NativeStd.BufferCoreB* unused, fenlezo.ReconciliationSummary* _First, fenlezo.ReconciliationSummary* _Last)
	{
		fenlezo.ReconciliationSummary* ptr = _First;
		if ((nint)_First != (nint)_Last)
		{
			do
			{
				// Each ReconciliationSummary is destroyed in place from first to last; the storage
				// itself is not freed here.
				DestroyReconciliationSummary(ptr);
				// Steps by the 272-byte element size, so _Last must be exactly a whole number of
				// elements past _First or the loop never ends.
				ptr = (fenlezo.ReconciliationSummary*)((long)ptr + 272L);
			}
			while ((nint)ptr != (nint)_Last);
		}
	}

	internal static unsafe NativeStd.ViewBev* GetViewBev(NativeStd.BufferCoreC* self)
	{
		return (NativeStd.ViewBev*)self;
	}

	internal static unsafe NativeStd.ViewBew* GetViewBew(NativeStd.BufferCoreD* self)
	{
		return (NativeStd.ViewBew*)self;
	}

	internal static unsafe NativeStd.NativeBexIterator* GetBexIterator(NativeStd.BczBlockTarget* self)
	{
		return (NativeStd.NativeBexIterator*)self;
	}

	internal static unsafe NativeStd.NativeBeyDeleter* GetBeyDeleter(NativeStd.BdaBlockTarget* self)
	{
		return (NativeStd.NativeBeyDeleter*)self;
	}

	internal static unsafe void DestroyPaymentOperationHistoryRange(NativeStd.BdaBlockTarget* unused, fenlezo.PaymentOperationHistory* _First, fenlezo.PaymentOperationHistory* _Last)
	{
		fenlezo.PaymentOperationHistory* ptr = _First;
		if ((nint)_First != (nint)_Last)
		{
			do
			{
				// Destroys each PaymentOperationHistory in order from first to last.
				DestroyPaymentOperationHistory(ptr);
				// Advances by the 64-byte element size until the pointer reaches _Last.
				ptr = (fenlezo.PaymentOperationHistory*)((long)ptr + 64L);
			}
			while ((nint)ptr != (nint)_Last);
		}
	}

	internal static unsafe NativeStd.NativeBezDeleter* GetBezDeleter(NativeStd.BdbBlockTarget* self)
	{
		return (NativeStd.NativeBezDeleter*)self;
	}

	internal static unsafe void DestroyDynamicCurrencyConversionRange(NativeStd.BdbBlockTarget* unused, fenlezo.DynamicCurrencyConversion* _First, fenlezo.DynamicCurrencyConversion* _Last)
	{
		fenlezo.DynamicCurrencyConversion* ptr = _First;
		if ((nint)_First != (nint)_Last)
		{
			do
			{
				// Destroys each DynamicCurrencyConversion element in place.
				DestroyDynamicCurrencyConversion(ptr);
				// Moves forward by the 192-byte element size, so the range length must be a
				// multiple of 192 bytes.
				ptr = (fenlezo.DynamicCurrencyConversion*)((long)ptr + 192L);
			}
			while ((nint)ptr != (nint)_Last);
		}
	}

	internal static unsafe NativeStd.ViewBfa* GetViewBfa(NativeStd.BdcBlockTarget* self)
	{
		return (NativeStd.ViewBfa*)self;
	}

	/// <summary>
	/// Does nothing; PaymentOperation elements are not destroyed one by one here.
	/// </summary>
	internal static unsafe void DestroyPaymentOperationRange(NativeStd.BdcBlockTarget* unused, fenlezo.PaymentOperation* _First, fenlezo.PaymentOperation* _Last)
	{
	}

	internal static unsafe NativeStd.NativeBfbIterator* GetBfbIterator(NativeStd.ImmBlockTarget* self)
	{
		return (NativeStd.NativeBfbIterator*)self;
	}

	internal static unsafe void DestroyTypeValueRange(NativeStd.ImmBlockTarget* unused, fenlezo.TypeValue* _First, fenlezo.TypeValue* _Last)
	{
		fenlezo.TypeValue* ptr = _First;
		if ((nint)_First != (nint)_Last)
		{
			do
			{
				// Each TypeValue in the range is destroyed in turn.
				DestroyTypeValue(ptr);
				// Moves forward by the 56-byte element size until the pointer reaches _Last.
				ptr = (fenlezo.TypeValue*)((long)ptr + 56L);
			}
			while ((nint)ptr != (nint)_Last);
		}
	}

	internal static unsafe NativeStd.NativeBfcDeleter* GetBfcDeleter(NativeStd.NativeBdeIterator* self)
	{
		return (NativeStd.NativeBfcDeleter*)self;
	}

	internal static unsafe void DestroyTokenRange(NativeStd.NativeBdeIterator* unused, fenlezo.Token* _First, fenlezo.Token* _Last)
	{
		fenlezo.Token* ptr = _First;
		if ((nint)_First != (nint)_Last)
		{
			do
			{
				// Each Token element is destroyed in place.
				DestroyToken(ptr);
				// Tokens are 148 bytes apart, so a range of three tokens spans 444 bytes and the
				// loop runs exactly three times.
				ptr = (fenlezo.Token*)((long)ptr + 148L);
			}
			while ((nint)ptr != (nint)_Last);
		}
	}
}
