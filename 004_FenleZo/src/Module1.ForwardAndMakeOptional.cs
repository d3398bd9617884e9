/*
 * Provides low-level helpers over native memory laid out as 32-bit words: reinterpret casts
 * between view types, pass-through forwarders, fixed size limits, hash-table bucket math, circular
 * list splicing, pointer swaps, optional-value builders and copies of native arrays into managed
 * arrays. The hash helpers read a float load factor at offset 0 and a mask word at offset 24 of
 * the same table header, and hash keys through HashKeyFnv1a. Each MakeOptional builder writes its
 * payload and then sets a one-byte flag just after it to 1. The array converters walk a begin/end
 * pointer pair with a fixed stride and convert each native element to its managed type.
 */
using NativeStd;
using System;

internal partial class Module1
{
	/// <summary>
	/// Returns a fixed ceiling and never reads self. GetBucketMaxCount, GetBblMaxSize and
	/// GetBbsMaxSize return the same constant.
	/// </summary>
	internal static unsafe uint GetMaxAllocationSize(SizeLimitSource* self)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Reinterprets the header address as a float pointer, so the result addresses the header's
	/// first four bytes. ComputeBucketCount reads those bytes as the load factor.
	/// </summary>
	internal static unsafe float* AsFloatPointer(HashTableHeader* self)
	{
		return (float*)(void*)self;
	}

	/// <summary>
	/// Works out how many buckets hold _For_size elements at the header's load factor by dividing
	/// and rounding up. Size 10 at load factor 0.75 gives 13.33, which rounds up to 14. Size 8 at
	/// 1.0 gives exactly 8.
	/// </summary>
	internal static unsafe uint ComputeBucketCount(HashTableHeader* self, uint _For_size)
	{
		float loadFactor = *AsFloatPointer(self);
		// The division runs in double, and the quotient is narrowed to float before Math.Ceiling.
		// Rounding therefore follows the float value of the quotient.
		return (uint)Math.Ceiling((float)((double)(float)_For_size / (double)loadFactor));
	}

	/// <summary>
	/// Maps a key to a bucket by hashing it and ANDing the hash with the word at offset 24 of the
	/// header. When that word is one less than a power of two, the AND keeps the low bits, like a
	/// modulo: hash 45 with mask 7 gives bucket 5.
	/// </summary>
	internal static unsafe uint FindBucketIndex(HashTableHeader* self, NativeString* _Keyval)
	{
		uint hash = HashKeyFnv1a((HashTableCore*)self, _Keyval);
		return (uint)(*(int*)((nint)self + 24)) & hash;
	}

	/// <summary>
	/// Moves the nodes from _First up to, but not including, _Last so they sit just before _Before.
	/// The list is circular and doubly linked, and each node holds its next link at offset 0 and
	/// its previous link at offset 4 as 32-bit words. Example: in A B C D E, with _First B, _Last D
	/// and _Before E, the list becomes A D B C E. The gap is closed by linking A to D. _Last is
	/// returned.
	/// </summary>
	internal static unsafe ListNodeLink* SpliceListRange(ListNodeLink* _Before, ListNodeLink* _First, ListNodeLink* _Last)
	{
		// The range must be non-empty and _Before must lie outside it. If _First equals _Last, the
		// second next-link write would point _First's predecessor at _Before.
		ListNodeLink* firstPrev = (ListNodeLink*)*(int*)((nint)_First + 4);
		*(int*)firstPrev = (int)_Last;
		ListNodeLink* lastPrev = (ListNodeLink*)*(int*)((nint)_Last + 4);
		*(int*)lastPrev = (int)_Before;
		ListNodeLink* beforePrev = (ListNodeLink*)*(int*)((nint)_Before + 4);
		*(int*)beforePrev = (int)_First;
		*(int*)((nint)_Before + 4) = (int)lastPrev;
		*(int*)((nint)_Last + 4) = (int)firstPrev;
		*(int*)((nint)_First + 4) = (int)beforePrev;
		return _Last;
	}

	/// <summary>
	/// Reinterprets the node base as a list allocator holder at the same address. Nothing is copied
	/// or converted.
	/// </summary>
	internal static unsafe ListAllocatorHolder* CastToNodeBase(NodeBase* self)
	{
		return (ListAllocatorHolder*)(void*)self;
	}

	/// <summary>
	/// Returns a fixed maximum count and never reads source. GetListIteratorMaxSize returns the
	/// same constant.
	/// </summary>
	internal static unsafe uint GetIteratorMaxSize(ListAllocatorHolder* source)
	{
		return 76695844u;
	}

	/// <summary>
	/// Returns the same fixed limit as GetMaxAllocationSize and never reads self.
	/// </summary>
	internal static unsafe uint GetBucketMaxCount(BucketLimitSource* self)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Same reinterpretation as AsFloatPointer, applied to a HashTableView. The first four bytes
	/// are read as the load factor.
	/// </summary>
	internal static unsafe float* AsHashViewFloat(HashTableView* self)
	{
		return (float*)(void*)self;
	}

	/// <summary>
	/// Same rounding-up division as ComputeBucketCount, using the view's load factor at offset 0.
	/// Size 10 at 0.75 again gives 14.
	/// </summary>
	internal static unsafe uint ComputeViewBucketCount(HashTableView* self, uint _For_size)
	{
		float loadFactor = *AsHashViewFloat(self);
		return (uint)Math.Ceiling((float)((double)(float)_For_size / (double)loadFactor));
	}

	/// <summary>
	/// Same hash-and-mask step as FindBucketIndex. The mask word is read from offset 24 of the
	/// view.
	/// </summary>
	internal static unsafe uint FindViewBucketIndex(HashTableView* self, NativeString* _Keyval)
	{
		uint hash = HashKeyFnv1a((HashTableCore*)self, _Keyval);
		return (uint)(*(int*)((nint)self + 24)) & hash;
	}

	/// <summary>
	/// Same splice as SpliceListRange, over ListNodeRef nodes with the identical next-at-0,
	/// previous-at-4 layout. The same non-empty, outside-the-range preconditions apply.
	/// </summary>
	internal static unsafe ListNodeRef* SpliceNodeRange(ListNodeRef* _Before, ListNodeRef* _First, ListNodeRef* _Last)
	{
		ListNodeRef* firstPrev = (ListNodeRef*)*(int*)((nint)_First + 4);
		*(int*)firstPrev = (int)_Last;
		ListNodeRef* lastPrev = (ListNodeRef*)*(int*)((nint)_Last + 4);
		*(int*)lastPrev = (int)_Before;
		ListNodeRef* beforePrev = (ListNodeRef*)*(int*)((nint)_Before + 4);
		*(int*)beforePrev = (int)_First;
		*(int*)((nint)_Before + 4) = (int)lastPrev;
		*(int*)((nint)_Last + 4) = (int)firstPrev;
		*(int*)((nint)_First + 4) = (int)beforePrev;
		return _Last;
	}

	/// <summary>
	/// Reinterprets the list header as an iterator reference at the same address without copying.
	/// </summary>
	internal static unsafe ListIteratorRef* CastToListHeader(ListHeader* self)
	{
		return (ListIteratorRef*)(void*)self;
	}

	/// <summary>
	/// Returns the same constant as GetIteratorMaxSize and never reads source.
	/// </summary>
	internal static unsafe uint GetListIteratorMaxSize(ListIteratorRef* source)
	{
		return 76695844u;
	}

	/// <summary>
	/// Reinterprets the byte buffer as a raw allocator at the same address.
	/// </summary>
	internal static unsafe RawAllocator* CastToRawStorage(NativeByteBuffer* self)
	{
		return (RawAllocator*)(void*)self;
	}

	/// <summary>
	/// Returns uint.MaxValue, so the only limit is the full 32-bit range. Source is not read.
	/// </summary>
	internal static unsafe uint GetAllocatorMaxSize(RawAllocator* source)
	{
		return uint.MaxValue;
	}

	internal static unsafe byte* AllocateStorage(RawAllocator* self, uint _Count)
	{
		void* result = ((_Count < 4096) ? ((_Count == 0) ? ((void*)null) : @new(_Count)) : AllocateAligned(_Count));
		return (byte*)result;
	}

	/// <summary>
	/// This ViewAs method, like each one below it, reinterprets one native type as another at the
	/// same address. It neither reads nor writes memory.
	/// </summary>
	internal static unsafe NativeBerIterator* ViewAsBfd(NativeBfdTriple* self)
	{
		return (NativeBerIterator*)(void*)self;
	}

	internal static unsafe NativeBesIterator* ViewAsBfe(NativeBfeTriple* self)
	{
		return (NativeBesIterator*)(void*)self;
	}

	internal static unsafe NativeBetDeleter* ViewAsBff(ViewBff* self)
	{
		return (NativeBetDeleter*)(void*)self;
	}

	internal static unsafe NativeBeuDeleter* ViewAsBfg(ViewBfg* self)
	{
		return (NativeBeuDeleter*)(void*)self;
	}

	internal static unsafe ViewBev* ViewAsBfh(ViewBfh* self)
	{
		return (ViewBev*)(void*)self;
	}

	internal static unsafe ViewBew* ViewAsBfi(ViewBfi* self)
	{
		return (ViewBew*)(void*)self;
	}

	internal static unsafe NativeBexIterator* ViewAsBfj(NativeBfjTriple* self)
	{
		return (NativeBexIterator*)(void*)self;
	}

	internal static unsafe NativeBeyDeleter* ViewAsBfk(ViewBfk* self)
	{
		return (NativeBeyDeleter*)(void*)self;
	}

	internal static unsafe NativeBezDeleter* ViewAsBfl(NativeBflTriple* self)
	{
		return (NativeBezDeleter*)(void*)self;
	}

	internal static unsafe ViewBfa* ViewAsBfm(ViewBfm* self)
	{
		return (ViewBfa*)(void*)self;
	}

	internal static unsafe NativeBfbIterator* ViewAsBfo(ViewBfo* self)
	{
		return (NativeBfbIterator*)(void*)self;
	}

	internal static unsafe NativeBfcDeleter* ViewAsBfp(ViewBfp* self)
	{
		return (NativeBfcDeleter*)(void*)self;
	}

	/// <summary>
	/// Reinterprets the iterator source as a list iterator view at the same address.
	/// </summary>
	internal static unsafe ListIteratorView* CastToBblView(ListIteratorSource* self)
	{
		return (ListIteratorView*)(void*)self;
	}

	/// <summary>
	/// Fixed limit equal to GetMaxAllocationSize's. Source is not read.
	/// </summary>
	internal static unsafe uint GetBblMaxSize(ListIteratorView* source)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Reinterprets the node source as a list allocator holder, like CastToNodeBase does for
	/// NodeBase.
	/// </summary>
	internal static unsafe ListAllocatorHolder* CastBcoToNode(NodeSource* self)
	{
		return (ListAllocatorHolder*)(void*)self;
	}

	/// <summary>
	/// Reinterprets the node source as a list node view at the same address.
	/// </summary>
	internal static unsafe ListNodeView* CastBbrToView(ListNodeSource* self)
	{
		return (ListNodeView*)(void*)self;
	}

	/// <summary>
	/// Fixed limit. Source is not read.
	/// </summary>
	internal static unsafe uint GetBbsMaxSize(ListNodeView* source)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Reinterprets the second iterator source as the same iterator reference type CastToListHeader
	/// returns.
	/// </summary>
	internal static unsafe ListIteratorRef* CastBcpToListIter(ListIteratorSource2* self)
	{
		return (ListIteratorRef*)(void*)self;
	}

	/// <summary>
	/// Reinterprets the view as a float pointer to its first four bytes, the same load-factor slot
	/// the other hash helpers read.
	/// </summary>
	internal static unsafe float* AsAycFloat(FloatHashView* self)
	{
		return (float*)(void*)self;
	}

	/// <summary>
	/// Reinterprets the storage source as the allocator AllocateStorage takes.
	/// </summary>
	internal static unsafe RawAllocator* CastFtToStorage(StorageSource* self)
	{
		return (RawAllocator*)(void*)self;
	}

	/// <summary>
	/// Fills a range eraser for a HashTableView list with three 32-bit words. Offset 0 holds the
	/// list pointer. Offset 4 holds _First_'s predecessor, read from _First_'s previous link.
	/// Offset 8 holds _First_ itself. The eraser is returned.
	/// </summary>
	internal static unsafe HashTableView._Range_eraser* InitHashRangeEraser(HashTableView._Range_eraser* self, ListHeader* _List_, ListNodeRef* _First_)
	{
		*(int*)self = (int)_List_;
		*(int*)((nint)self + 4) = *(int*)((nint)_First_ + 4);
		*(int*)((nint)self + 8) = (int)_First_;
		return self;
	}

	/// <summary>
	/// Same three-word layout as InitHashRangeEraser, for a NodeBase list and ListNodeLink nodes.
	/// </summary>
	internal static unsafe HashTableHeader._Range_eraser* InitTableRangeEraser(HashTableHeader._Range_eraser* self, NodeBase* _List_, ListNodeLink* _First_)
	{
		*(int*)self = (int)_List_;
		*(int*)((nint)self + 4) = *(int*)((nint)_First_ + 4);
		*(int*)((nint)self + 8) = (int)_First_;
		return self;
	}

	/// <summary>
	/// Does nothing, and self is not touched.
	/// </summary>
	internal static unsafe void ReleaseA(ReleasableA* self)
	{
	}

	/// <summary>
	/// Does nothing, and self is not touched.
	/// </summary>
	internal static unsafe void ReleaseB(ReleasableB* self)
	{
	}

	/// <summary>
	/// Returns its argument unchanged. Like every Forward method, it passes the pointer through
	/// without copying the pointee.
	/// </summary>
	internal static unsafe NativeStd.ForwardWpA* ForwardWpA(NativeStd.ForwardWpA* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Pass-through of the table source pointer.
	/// </summary>
	internal static unsafe HashTableSource* ForwardXc(HashTableSource* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same pass-through as ForwardWpA, under another name.
	/// </summary>
	internal static unsafe NativeStd.ForwardWpA* ForwardWpB(NativeStd.ForwardWpA* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Pass-through of the decimal buffer pointer, which AssignOptionalDecimal later fills.
	/// </summary>
	internal static unsafe DecimalBuffer* ForwardDt(DecimalBuffer* _Arg)
	{
		return _Arg;
	}

	internal static unsafe EmvContactStorageFifth* ForwardAfl(EmvContactStorageFifth* _Arg)
	{
		return _Arg;
	}

	internal static unsafe EmvContactlessStorageFifth* ForwardAfm(EmvContactlessStorageFifth* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeStd.ForwardAfn* ForwardAfn(NativeStd.ForwardAfn* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeStd.ForwardAfs* ForwardAfs(NativeStd.ForwardAfs* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeStd.ForwardAhe* ForwardAhe(NativeStd.ForwardAhe* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeStd.ForwardZq* ForwardZq(NativeStd.ForwardZq* _Arg)
	{
		return _Arg;
	}

	internal static unsafe BczBlockNativeSix* ForwardAaq(BczBlockNativeSix* _Arg)
	{
		return _Arg;
	}

	internal static unsafe NativeStd.ForwardAhv* ForwardAhv(NativeStd.ForwardAhv* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the float that value points to into the first four bytes of self and returns self.
	/// The tag only selects this overload and is not read.
	/// </summary>
	internal static unsafe FloatConstructed* ConstructFloatPayload(FloatConstructed* self, _Zero_then_variadic_args_t tag, float* value)
	{
		*(float*)self = *value;
		return self;
	}

	/// <summary>
	/// Exchanges the two 32-bit pointer values through a temporary. If both arguments name the same
	/// slot, its value stays as it was.
	/// </summary>
	internal static unsafe void SwapWdPointers(ListNodeBase** _Left, ListNodeBase** _Right)
	{
		ListNodeBase* saved = (ListNodeBase*)(void*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)saved;
	}

	/// <summary>
	/// Same three-step swap as SwapWdPointers, for ListNodeLink pointers.
	/// </summary>
	internal static unsafe void SwapBbiPointers(ListNodeLink** _Left, ListNodeLink** _Right)
	{
		ListNodeLink* saved = (ListNodeLink*)(void*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)saved;
	}

	/// <summary>
	/// Returns self unchanged, and tag is not read.
	/// </summary>
	internal static unsafe ListAllocatorHolder* ForwardBbnWithTag(ListAllocatorHolder* self, NativeAydCounter* tag)
	{
		return self;
	}

	/// <summary>
	/// Same swap, for ListNodePtr pointers.
	/// </summary>
	internal static unsafe void SwapWePointers(ListNodePtr** _Left, ListNodePtr** _Right)
	{
		ListNodePtr* saved = (ListNodePtr*)(void*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)saved;
	}

	/// <summary>
	/// Same swap, for ListNodeRef pointers.
	/// </summary>
	internal static unsafe void SwapBbpPointers(ListNodeRef** _Left, ListNodeRef** _Right)
	{
		ListNodeRef* saved = (ListNodeRef*)(void*)(*(int*)_Left);
		*(int*)_Left = *(int*)_Right;
		*(int*)_Right = (int)saved;
	}

	/// <summary>
	/// Returns self unchanged, and tag is not read.
	/// </summary>
	internal static unsafe ListIteratorRef* ForwardBbuWithTag(ListIteratorRef* self, CursoredBrace* tag)
	{
		return self;
	}

	/// <summary>
	/// Stores the object pointer _Px at offset 0 and the count block _Rx at offset 4. No reference
	/// count is changed here.
	/// </summary>
	internal static unsafe void InitSharedPointerPair(SharedPointerPair* self, FenleZo.AccessibilityListenerAdapter* _Px, _Ref_count_base* _Rx)
	{
		*(int*)self = (int)_Px;
		*(int*)((nint)self + 4) = (int)_Rx;
	}

	internal static unsafe fenlezo.Decimal* ForwardDecimal(fenlezo.Decimal* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.StatusType* ForwardStatusType(fenlezo.StatusType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Builds an optional holding a value. The four-byte value is copied to offset 0 and the flag
	/// byte at offset 4 is set to 1 to mark it present. The tag is not read.
	/// </summary>
	internal static unsafe OptionalStatusType2* MakeOptionalStatusType(OptionalStatusType2* self, in_place_t tag, fenlezo.StatusType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.StatusInformation* ForwardStatusInformation(fenlezo.StatusInformation* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.AccountType* ForwardAccountType(fenlezo.AccountType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same four-byte payload and offset-4 flag layout as MakeOptionalStatusType.
	/// </summary>
	internal static unsafe OptionalAccountType2* MakeOptionalAccountType(OptionalAccountType2* self, in_place_t tag, fenlezo.AccountType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	/// <summary>
	/// Returns the hash from HashKeyFnv1a without masking it. The result is a raw hash, not a
	/// bucket index as in FindViewBucketIndex.
	/// </summary>
	internal static unsafe uint HashLookupFloatView(FloatHashView* self, NativeString* _Keyval)
	{
		return HashKeyFnv1a((HashTableCore*)self, _Keyval);
	}

	/// <summary>
	/// Passes the key pointer through unchanged.
	/// </summary>
	internal static unsafe NativeString* ForwardHashKey(NativeString* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Reinterprets the key view as a NativeString at the same address.
	/// </summary>
	internal static unsafe NativeString* CastToHashKey(HashKeyView* _Val)
	{
		return (NativeString*)(void*)_Val;
	}

	internal static unsafe fenlezo.AuthorizationMethod* ForwardAuthorizationMethod(fenlezo.AuthorizationMethod* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the four-byte value to offset 0, sets the presence flag at offset 4 to 1 and returns
	/// self.
	/// </summary>
	internal static unsafe OptionalAuthorizationMethod2* MakeOptionalAuthorizationMethod(OptionalAuthorizationMethod2* self, in_place_t tag, fenlezo.AuthorizationMethod* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.AuthorizationResult* ForwardAuthorizationResult(fenlezo.AuthorizationResult* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalAuthorizationResult2* MakeOptionalAuthorizationResult(OptionalAuthorizationResult2* self, in_place_t tag, fenlezo.AuthorizationResult* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.CardAcquisitionReference* ForwardCardAcquisitionReference(fenlezo.CardAcquisitionReference* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.Cvv2Result* ForwardCvv2Result(fenlezo.Cvv2Result* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalCvv2Result2* MakeOptionalCvv2Result(OptionalCvv2Result2* self, in_place_t tag, fenlezo.Cvv2Result* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.PresentationMethod* ForwardPresentationMethod(fenlezo.PresentationMethod* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalPresentationMethod2* MakeOptionalPresentationMethod(OptionalPresentationMethod2* self, in_place_t tag, fenlezo.PresentationMethod* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	/// <summary>
	/// Calls fth with both maps viewed as HashTableHeader. It then sets the byte at offset 32 of
	/// self to 1 and returns self viewed as a NativeStringMap. This matches the flag-after-payload
	/// pattern of the MakeOptional methods.
	/// </summary>
	internal static unsafe NativeStringMap* AssignHashTable(HashTableSource* self, NativeStringMap* other)
	{
		fth((HashTableHeader*)(void*)self, (HashTableHeader*)(void*)other);
		*(sbyte*)((nint)self + 32) = 1;
		return (NativeStringMap*)(void*)self;
	}

	internal static unsafe fenlezo.TokenType* ForwardTokenType(fenlezo.TokenType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalTokenType2* MakeOptionalTokenType(OptionalTokenType2* self, in_place_t tag, fenlezo.TokenType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	/// <summary>
	/// Reinterprets the key holder as a NativeString at the same address.
	/// </summary>
	internal static unsafe NativeString* CastToHashKeyHolder(HashKeyHolder* _Val)
	{
		return (NativeString*)(void*)_Val;
	}

	internal static unsafe fenlezo.Token* ForwardToken(fenlezo.Token* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.TokenizationMethod* ForwardTokenizationMethod(fenlezo.TokenizationMethod* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalTokenizationMethod2* MakeOptionalTokenizationMethod(OptionalTokenizationMethod2* self, in_place_t tag, fenlezo.TokenizationMethod* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe sbyte* ForwardSByte(sbyte* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The payload is a single byte, so the presence flag sits at offset 1.
	/// </summary>
	internal static unsafe OptionalSByte* MakeOptionalSByte(OptionalSByte* self, in_place_t tag, sbyte* value)
	{
		*(sbyte*)self = *value;
		*(sbyte*)((nint)self + 1) = 1;
		return self;
	}

	internal static unsafe short* ForwardShort(short* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The payload is two bytes, so the flag sits at offset 2.
	/// </summary>
	internal static unsafe OptionalShort* MakeOptionalShort(OptionalShort* self, in_place_t tag, short* value)
	{
		*(short*)self = *value;
		*(sbyte*)((nint)self + 2) = 1;
		return self;
	}

	internal static unsafe int* ForwardInt(int* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The payload is four bytes, with the flag at offset 4.
	/// </summary>
	internal static unsafe OptionalInt* MakeOptionalInt(OptionalInt* self, in_place_t tag, int* value)
	{
		*(int*)self = *value;
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe long* ForwardLong(long* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The payload is eight bytes, so the flag sits at offset 8.
	/// </summary>
	internal static unsafe OptionalLong* MakeOptionalLong(OptionalLong* self, in_place_t tag, long* value)
	{
		*(long*)self = *value;
		*(sbyte*)((nint)self + 8) = 1;
		return self;
	}

	internal static unsafe float* ForwardFloat(float* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// A four-byte float payload, with the flag at offset 4.
	/// </summary>
	internal static unsafe OptionalFloat* MakeOptionalFloat(OptionalFloat* self, in_place_t tag, float* value)
	{
		*(float*)self = *value;
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe double* ForwardDouble(double* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// An eight-byte double payload, with the flag at offset 8.
	/// </summary>
	internal static unsafe OptionalDouble* MakeOptionalDouble(OptionalDouble* self, in_place_t tag, double* value)
	{
		*(double*)self = *value;
		*(sbyte*)((nint)self + 8) = 1;
		return self;
	}

	internal static unsafe bool* ForwardBool(bool* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The bool is copied as a raw byte, so its exact bit pattern carries over. The flag sits at
	/// offset 1.
	/// </summary>
	internal static unsafe OptionalBool* MakeOptionalBool(OptionalBool* self, in_place_t tag, bool* value)
	{
		*(byte*)self = *(byte*)(void*)value;
		*(sbyte*)((nint)self + 1) = 1;
		return self;
	}

	/// <summary>
	/// Copies a native array into a managed Token array. The array is given by a begin pointer at
	/// offset 0 and an end pointer at offset 4. The length is the byte distance divided by the
	/// 148-byte stride: begin 0x1000 and end 0x1128 span 296 bytes, giving 2 tokens.
	/// </summary>
	internal static unsafe FenleZo.Token[] ToTokenArray(NativeBdeIterator* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.Token[] result = new FenleZo.Token[(end - *(int*)array) / 148];
		int index = 0;
		fenlezo.Token* current = (fenlezo.Token*)*(int*)array;
		// When begin equals end, the loop is skipped and an empty array is returned. The do-while
		// needs this guard because it runs its body once before testing.
		if (current != (fenlezo.Token*)end)
		{
			do
			{
				// Each element goes through the explicit conversion to FenleZo.Token. The cursor
				// then advances exactly one 148-byte stride, so it lands on end after the last
				// element.
				FenleZo.Token token = (FenleZo.Token)current;
				result[index++] = token;
				current = (fenlezo.Token*)((nint)current + 148);
			}
			while (current != (fenlezo.Token*)end);
		}
		return result;
	}

	internal static unsafe fenlezo.CheckType* ForwardCheckType(fenlezo.CheckType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalCheckType2* MakeOptionalCheckType(OptionalCheckType2* self, in_place_t tag, fenlezo.CheckType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.CheckData* ForwardCheckData(fenlezo.CheckData* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies the decimal into the start of self through CopyDecimalPointer, then sets the byte at
	/// offset 24 to 1 to mark it present. Self is returned viewed as a Decimal.
	/// </summary>
	internal static unsafe fenlezo.Decimal* AssignOptionalDecimal(DecimalBuffer* self, fenlezo.Decimal* value)
	{
		CopyDecimalPointer((fenlezo.Decimal*)(void*)self, value);
		*(sbyte*)((nint)self + 24) = 1;
		return (fenlezo.Decimal*)(void*)self;
	}

	internal static unsafe fenlezo.DynamicCurrencyConversion* ForwardDynamicCurrencyConversion(fenlezo.DynamicCurrencyConversion* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.InstallmentType* ForwardInstallmentType(fenlezo.InstallmentType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe InstallmentTypeStorage* MakeOptionalInstallmentType(InstallmentTypeStorage* self, in_place_t tag, fenlezo.InstallmentType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.L2Data* ForwardL2Data(fenlezo.L2Data* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.LoyaltyType* ForwardLoyaltyType(fenlezo.LoyaltyType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe LoyaltyTypeStorage* MakeOptionalLoyaltyType(LoyaltyTypeStorage* self, in_place_t tag, fenlezo.LoyaltyType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.PromotionInfo* ForwardPromotionInfo(fenlezo.PromotionInfo* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.OrderType* ForwardOrderType(fenlezo.OrderType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalOrderType2* MakeOptionalOrderType(OptionalOrderType2* self, in_place_t tag, fenlezo.OrderType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.PaymentOperation* ForwardPaymentOperation(fenlezo.PaymentOperation* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalPaymentOperation2* MakeOptionalPaymentOperation(OptionalPaymentOperation2* self, in_place_t tag, fenlezo.PaymentOperation* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.PaymentOperationHistory* ForwardPaymentOperationHistory(fenlezo.PaymentOperationHistory* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.PaymentType* ForwardPaymentType(fenlezo.PaymentType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalPaymentType2* MakeOptionalPaymentType(OptionalPaymentType2* self, in_place_t tag, fenlezo.PaymentType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.ReceiptData* ForwardReceiptData(fenlezo.ReceiptData* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.ReceiptDataTyped* ForwardReceiptDataTyped(fenlezo.ReceiptDataTyped* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.ReceiptSection* ForwardReceiptSection(fenlezo.ReceiptSection* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalReceiptSection2* MakeOptionalReceiptSection(OptionalReceiptSection2* self, in_place_t tag, fenlezo.ReceiptSection* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.ReceiptType* ForwardReceiptType(fenlezo.ReceiptType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalReceiptType2* MakeOptionalReceiptType(OptionalReceiptType2* self, in_place_t tag, fenlezo.ReceiptType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.StoredValueAction* ForwardStoredValueAction(fenlezo.StoredValueAction* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalStoredValueAction2* MakeOptionalStoredValueAction(OptionalStoredValueAction2* self, in_place_t tag, fenlezo.StoredValueAction* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.CardType* ForwardCardType(fenlezo.CardType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe CardTypeStorage* MakeOptionalCardType(CardTypeStorage* self, in_place_t tag, fenlezo.CardType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.TokenCreationMethod* ForwardTokenCreationMethod(fenlezo.TokenCreationMethod* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalTokenCreationMethod2* MakeOptionalTokenCreationMethod(OptionalTokenCreationMethod2* self, in_place_t tag, fenlezo.TokenCreationMethod* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.TokenParameters* ForwardTokenParameters(fenlezo.TokenParameters* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.TransactionType* ForwardTransactionType(fenlezo.TransactionType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalTransactionType2* MakeOptionalTransactionType(OptionalTransactionType2* self, in_place_t tag, fenlezo.TransactionType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.NfcVasMode* ForwardNfcVasMode(fenlezo.NfcVasMode* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe NfcVasModeStorage* MakeOptionalNfcVasMode(NfcVasModeStorage* self, in_place_t tag, fenlezo.NfcVasMode* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.TypeValue* ForwardTypeValue(fenlezo.TypeValue* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same begin/end walk as ToTokenArray with a 56-byte stride. For example, 112 bytes gives 2
	/// elements, and equal pointers give an empty array.
	/// </summary>
	internal static unsafe FenleZo.TypeValue[] ToTypeValueArray(ImmBlockTarget* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.TypeValue[] result = new FenleZo.TypeValue[(end - *(int*)array) / 56];
		int index = 0;
		fenlezo.TypeValue* current = (fenlezo.TypeValue*)*(int*)array;
		if (current != (fenlezo.TypeValue*)end)
		{
			do
			{
				FenleZo.TypeValue typeValue = (FenleZo.TypeValue)current;
				result[index++] = typeValue;
				current = (fenlezo.TypeValue*)((nint)current + 56);
			}
			while (current != (fenlezo.TypeValue*)end);
		}
		return result;
	}

	/// <summary>
	/// The shift by 2 divides the byte span by the 4-byte stride, so 12 bytes gives 3 elements.
	/// Each element is read as a 32-bit integer and cast to the managed PaymentOperation.
	/// </summary>
	internal static unsafe FenleZo.PaymentOperation[] ToPaymentOperationArray(BdcBlockTarget* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.PaymentOperation[] result = new FenleZo.PaymentOperation[end - *(int*)array >> 2];
		int index = 0;
		fenlezo.PaymentOperation* current = (fenlezo.PaymentOperation*)*(int*)array;
		if (current != (fenlezo.PaymentOperation*)end)
		{
			do
			{
				result[index++] = (FenleZo.PaymentOperation)(*(int*)current);
				current = (fenlezo.PaymentOperation*)((nint)current + 4);
			}
			while (current != (fenlezo.PaymentOperation*)end);
		}
		return result;
	}

	/// <summary>
	/// Same walk with a 192-byte stride. For example, 384 bytes gives 2 elements.
	/// </summary>
	internal static unsafe FenleZo.DynamicCurrencyConversion[] ToCurrencyConversionArray(BdbBlockTarget* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.DynamicCurrencyConversion[] result = new FenleZo.DynamicCurrencyConversion[(end - *(int*)array) / 192];
		int index = 0;
		fenlezo.DynamicCurrencyConversion* current = (fenlezo.DynamicCurrencyConversion*)*(int*)array;
		if (current != (fenlezo.DynamicCurrencyConversion*)end)
		{
			do
			{
				FenleZo.DynamicCurrencyConversion dynamicCurrencyConversion = (FenleZo.DynamicCurrencyConversion)current;
				result[index++] = dynamicCurrencyConversion;
				current = (fenlezo.DynamicCurrencyConversion*)((nint)current + 192);
			}
			while (current != (fenlezo.DynamicCurrencyConversion*)end);
		}
		return result;
	}

	/// <summary>
	/// The shift by 6 divides by the 64-byte stride, so 128 bytes gives 2 elements.
	/// </summary>
	internal static unsafe FenleZo.PaymentOperationHistory[] ToPaymentOperationHistoryArray(BdaBlockTarget* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.PaymentOperationHistory[] result = new FenleZo.PaymentOperationHistory[end - *(int*)array >> 6];
		int index = 0;
		fenlezo.PaymentOperationHistory* current = (fenlezo.PaymentOperationHistory*)*(int*)array;
		if (current != (fenlezo.PaymentOperationHistory*)end)
		{
			do
			{
				FenleZo.PaymentOperationHistory paymentOperationHistory = (FenleZo.PaymentOperationHistory)current;
				result[index++] = paymentOperationHistory;
				current = (fenlezo.PaymentOperationHistory*)((nint)current + 64);
			}
			while (current != (fenlezo.PaymentOperationHistory*)end);
		}
		return result;
	}

	/// <summary>
	/// The shift by 5 divides by the 32-byte stride, so 96 bytes gives 3 elements.
	/// </summary>
	internal static unsafe FenleZo.TokenParameters[] ToTokenParametersArray(BczBlockTarget* array)
	{
		int end = *(int*)((nint)array + 4);
		FenleZo.TokenParameters[] result = new FenleZo.TokenParameters[end - *(int*)array >> 5];
		int index = 0;
		fenlezo.TokenParameters* current = (fenlezo.TokenParameters*)*(int*)array;
		if (current != (fenlezo.TokenParameters*)end)
		{
			do
			{
				FenleZo.TokenParameters tokenParameters = (FenleZo.TokenParameters)current;
				result[index++] = tokenParameters;
				current = (fenlezo.TokenParameters*)((nint)current + 32);
			}
			while (current != (fenlezo.TokenParameters*)end);
		}
		return result;
	}

	internal static unsafe fenlezo.OfferStatus* ForwardOfferStatus(fenlezo.OfferStatus* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OfferStatusStorage* MakeOptionalOfferStatus(OfferStatusStorage* self, in_place_t tag, fenlezo.OfferStatus* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.OfferType* ForwardOfferType(fenlezo.OfferType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OfferTypeStorage* MakeOptionalOfferType(OfferTypeStorage* self, in_place_t tag, fenlezo.OfferType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.KeyedEntryPromptOption* ForwardKeyedEntryPromptOption(fenlezo.KeyedEntryPromptOption* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe KeyedEntryPromptOptionStorage* MakeOptionalKeyedEntryPromptOption(KeyedEntryPromptOptionStorage* self, in_place_t tag, fenlezo.KeyedEntryPromptOption* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.OriginatorType* ForwardOriginatorType(fenlezo.OriginatorType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalOriginatorType2* MakeOptionalOriginatorType(OptionalOriginatorType2* self, in_place_t tag, fenlezo.OriginatorType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.BasketAction* ForwardBasketAction(fenlezo.BasketAction* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe BasketActionStorage* MakeOptionalBasketAction(BasketActionStorage* self, in_place_t tag, fenlezo.BasketAction* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.ItemType* ForwardItemType(fenlezo.ItemType* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe ItemTypeStorage* MakeOptionalItemType(ItemTypeStorage* self, in_place_t tag, fenlezo.ItemType* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.LoyaltyAccount* ForwardLoyaltyAccount(fenlezo.LoyaltyAccount* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.DeviceManagementAction* ForwardDeviceManagementAction(fenlezo.DeviceManagementAction* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe DeviceManagementActionStorage* MakeOptionalDeviceManagementAction(DeviceManagementActionStorage* self, in_place_t tag, fenlezo.DeviceManagementAction* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.PowerState* ForwardPowerState(fenlezo.PowerState* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalPowerState2* MakeOptionalPowerState(OptionalPowerState2* self, in_place_t tag, fenlezo.PowerState* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.BatteryStatus* ForwardBatteryStatus(fenlezo.BatteryStatus* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.HostStatus* ForwardHostStatus(fenlezo.HostStatus* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.PrinterStatus* ForwardPrinterStatus(fenlezo.PrinterStatus* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe OptionalPrinterStatus2* MakeOptionalPrinterStatus(OptionalPrinterStatus2* self, in_place_t tag, fenlezo.PrinterStatus* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	internal static unsafe fenlezo.DeviceVitals* ForwardDeviceVitals(fenlezo.DeviceVitals* _Arg)
	{
		return _Arg;
	}

	internal static unsafe fenlezo.CmvAuthenticationMethod* ForwardCmvAuthenticationMethod(fenlezo.CmvAuthenticationMethod* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same layout: payload at offset 0, flag byte at offset 4.
	/// </summary>
	internal static unsafe CmvAuthenticationMethodHandle* MakeOptionalCmvAuthenticationMethod(CmvAuthenticationMethodHandle* self, in_place_t tag, fenlezo.CmvAuthenticationMethod* value)
	{
		*(int*)self = *(int*)((void*)value);
		*(sbyte*)((nint)self + 4) = 1;
		return self;
	}

	/// <summary>
	/// Passes the pointer through unchanged, like the other Forward methods.
	/// </summary>
	internal static unsafe fenlezo.FallbackCode* ForwardFallbackCode(fenlezo.FallbackCode* _Arg)
	{
		return _Arg;
	}
}
