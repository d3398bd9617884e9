/*
 * Supplies the per-element helpers that Module1's native containers use to release, move, reset
 * and size their storage: release routines, element-range destructors, empty-state initialisers,
 * move constructors, pointer exchanges and capacity calculators. All of them treat memory as
 * 32-bit words; the three-word ranges keep begin at offset 0, end at offset 4 and capacity end at
 * offset 8. Element counts come from a byte difference divided by the element size. Elements that
 * own a handle keep it in one word, and releasing passes that handle to dbt only when it is
 * nonzero. GrowMerchantCapacity, MaxMerchantCount and AllocateMerchants share one count cap, and
 * the many pass-through methods return their argument unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using NativeStd;
using fenlezo;
internal partial class Module1
{
	/// <summary>
	/// Reads the handle word at offset 4 of the element and passes it to dbt; a zero handle means
	/// nothing is held, so the call is skipped. The allocator argument is never read, and the other
	/// ReleaseBlock methods follow the same pattern.
	/// </summary>
	internal unsafe static void ReleaseBlockBam(bam* allocator, LoyaltyDataBuffer* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	/// <summary>
	/// Returns its argument unchanged, as do the other PassThrough methods below.
	/// </summary>
	internal unsafe static Block* PassThroughRs(Block* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBan(ban* allocator, Block* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativeHandleF* PassThroughRr(NativeHandleF* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBao(RrAllocator* allocator, NativeHandleF* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static HostStatus* PassThroughHostStatus(HostStatus* ptr)
	{
		return ptr;
	}

	/// <summary>
	/// Leaves the element to hqv with a zero second argument instead of reading a handle word
	/// itself.
	/// </summary>
	internal unsafe static void ResetHostStatus(HostStatusAllocator* allocator, HostStatus* ptr)
	{
		hqv(ptr, 0u);
	}

	internal unsafe static LoyaltyAccount* PassThroughLoyaltyAccount(LoyaltyAccount* ptr)
	{
		return ptr;
	}

	/// <summary>
	/// Hands the whole element to dky; unlike the ReleaseBlock methods, no word is inspected here.
	/// </summary>
	internal unsafe static void DestroyLoyaltyAccount(baq* allocator, LoyaltyAccount* ptr)
	{
		dky(ptr);
	}

	internal unsafe static NativeBasketItem* PassThroughQo(NativeBasketItem* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBar(bar* allocator, NativeBasketItem* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static MxItem* PassThroughMx(MxItem* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBas(NativeBasIterator* allocator, MxItem* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativePayment* PassThroughPs(NativePayment* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBat(PsAllocator* allocator, NativePayment* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativeBlockOne* PassThroughQa(NativeBlockOne* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBav(QaAllocator* allocator, NativeBlockOne* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativeMerchandise* PassThroughPv(NativeMerchandise* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBaw(PvAllocator* allocator, NativeMerchandise* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativeDonation* PassThroughPt(NativeDonation* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBax(PtAllocator* allocator, NativeDonation* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static NativeModifier* PassThroughPu(NativeModifier* ptr)
	{
		return ptr;
	}

	internal unsafe static void ReleaseBlockBay(bay* allocator, NativeModifier* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 4));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static uint* PassThroughUint(uint* value)
	{
		return value;
	}

	internal unsafe static NativeString* PassThroughCy2(NativeString* ptr)
	{
		return ptr;
	}

	/// <summary>
	/// Empty range hooks like this one do nothing for any pair of pointers, including first equal
	/// to last.
	/// </summary>
	internal unsafe static void NoOpWdRange(ListNodeBase** first, ListNodeBase** last)
	{
	}

	internal unsafe static void NoOpWeRange(ListNodePtr** first, ListNodePtr** last)
	{
	}

	internal unsafe static ListNodeLink** PassThroughBbiPtr(ListNodeLink** value)
	{
		return value;
	}

	internal unsafe static void* ToVoidPointerBbi(ListNodeLink** iterator)
	{
		return (void*)iterator;
	}

	internal unsafe static ListNodeLink** PassThroughBbiArg(ListNodeLink** value)
	{
		return value;
	}

	internal unsafe static ListNodeRef** PassThroughBbpPtr(ListNodeRef** value)
	{
		return value;
	}

	internal unsafe static void* ToVoidPointerBbp(ListNodeRef** iterator)
	{
		return (void*)iterator;
	}

	internal unsafe static ListNodeRef** PassThroughBbpArg(ListNodeRef** value)
	{
		return value;
	}

	internal unsafe static NativeKeyNode* PassThroughAnq(NativeKeyNode* value)
	{
		return value;
	}

	/// <summary>
	/// This element type keeps its handle at offset 8 rather than 4, matching DeallocateAnqBlock
	/// and ReleaseAnqBlock.
	/// </summary>
	internal unsafe static void ReleaseBlockBbf(bbf* allocator, NativeKeyNode* ptr)
	{
		uint num = (uint)(*(int*)((nint)ptr + 8));
		if (num != 0)
		{
			dbt(num);
		}
	}

	internal unsafe static HashKeyHolder* PassThroughApn(HashKeyHolder* value)
	{
		return value;
	}

	/// <summary>
	/// Exchanges one 32-bit pointer word: the word at value is replaced with the word at newValue
	/// and the old word is returned, while newValue itself is left as it was. For example, with
	/// *value = A and *newValue = B, the result is A and *value becomes B.
	/// </summary>
	internal unsafe static ListNodeLink* SwapBbiPointer(ListNodeLink** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (ListNodeLink*)result;
	}

	internal unsafe static HashKeyView* PassThroughAqb(HashKeyView* value)
	{
		return value;
	}

	internal unsafe static ListNodeRef* SwapBbpPointer(ListNodeRef** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (ListNodeRef*)result;
	}

	internal unsafe static Merchant* PassThroughMerchant(Merchant* value)
	{
		return value;
	}

	/// <summary>
	/// Puts a three-word range into its empty state by setting begin, end and capacity end to zero,
	/// so count and capacity both read as 0. The tag argument only selects this overload.
	/// </summary>
	internal unsafe static AsoCast* ZeroInitBag(AsoCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static AlternativePaymentMethod* PassThroughAlternativePaymentMethod(AlternativePaymentMethod* value)
	{
		return value;
	}

	internal unsafe static AspCast* ZeroInitBah(AspCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static Acquirer* PassThroughAcquirer(Acquirer* value)
	{
		return value;
	}

	internal unsafe static AsqCast* ZeroInitBai(AsqCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static int* PassThroughInt(int* ptr)
	{
		return ptr;
	}

	/// <summary>
	/// Copies one int from source to target; the allocator argument is not read.
	/// </summary>
	internal unsafe static void AssignInt(IntAllocator* allocator, int* target, int* source)
	{
		*target = *source;
	}

	internal unsafe static IntAllocator* PassThroughBaj2(IntAllocator* value)
	{
		return value;
	}

	internal unsafe static int* SwapIntPointer(int** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (int*)result;
	}

	/// <summary>
	/// Builds a three-word range from separately supplied begin, end and capacity-end pointers,
	/// stored in that order at offsets 0, 4 and 8; only the three pointer arguments are stored.
	/// </summary>
	internal unsafe static BajCast* ConstructBbxFromParts(BajCast* target, _One_then_variadic_args_t tag, IntAllocator* allocator, int** first, int** last, int** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BajCast* ZeroInitBbx(BajCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static ContactHandleHolder* PassThroughTf(ContactHandleHolder* value)
	{
		return value;
	}

	internal unsafe static ContactHandleHolder* PassThroughTfAlt(ContactHandleHolder* value)
	{
		return value;
	}

	/// <summary>
	/// Moves the two-word element from source to target. The target words are cleared, then filled
	/// from source, and finally source is zeroed so only the target holds the values afterwards.
	/// With target equal to source the last two stores would leave both words zero.
	/// </summary>
	internal unsafe static void MoveAssignTf(TfAllocator* allocator, ContactHandleHolder* target, ContactHandleHolder* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static TfAllocator* PassThroughBak2(TfAllocator* value)
	{
		return value;
	}

	internal unsafe static ContactHandleHolder* SwapTfPointer(ContactHandleHolder** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (ContactHandleHolder*)result;
	}

	internal unsafe static BakCast* ConstructBbyFromParts(BakCast* target, _One_then_variadic_args_t tag, TfAllocator* allocator, ContactHandleHolder** first, ContactHandleHolder** last, ContactHandleHolder** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BakCast* ZeroInitBby(BakCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static NativeHandleF* PassThroughRrA(NativeHandleF* value)
	{
		return value;
	}

	internal unsafe static NativeHandleF* PassThroughRrB(NativeHandleF* value)
	{
		return value;
	}

	/// <summary>
	/// Same two-word move as MoveAssignTf, for this element type.
	/// </summary>
	internal unsafe static void MoveAssignRr(RrAllocator* allocator, NativeHandleF* target, NativeHandleF* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static RrAllocator* PassThroughBao2(RrAllocator* value)
	{
		return value;
	}

	internal unsafe static NativeHandleF* SwapRrPointer(NativeHandleF** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (NativeHandleF*)result;
	}

	internal unsafe static BaoCast* ConstructBccFromParts(BaoCast* target, _One_then_variadic_args_t tag, RrAllocator* allocator, NativeHandleF** first, NativeHandleF** last, NativeHandleF** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BaoCast* ZeroInitBcc(BaoCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static HostStatus* PassThroughHostStatusA(HostStatus* value)
	{
		return value;
	}

	internal unsafe static AumCast* ZeroInitBap(AumCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static NativePayment* PassThroughPsA(NativePayment* value)
	{
		return value;
	}

	internal unsafe static NativePayment* PassThroughPsB(NativePayment* value)
	{
		return value;
	}

	internal unsafe static void MoveAssignPs(PsAllocator* allocator, NativePayment* target, NativePayment* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static PsAllocator* PassThroughBat2(PsAllocator* value)
	{
		return value;
	}

	internal unsafe static NativePayment* SwapPsPointer(NativePayment** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (NativePayment*)result;
	}

	internal unsafe static BatCast* ConstructBcgFromParts(BatCast* target, _One_then_variadic_args_t tag, PsAllocator* allocator, NativePayment** first, NativePayment** last, NativePayment** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BatCast* ZeroInitBcg(BatCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static KeyedEntryPromptOption* PassThroughKeyedEntryPromptOption(KeyedEntryPromptOption* value)
	{
		return value;
	}

	internal unsafe static KeyedEntryPromptOption* PassThroughKeyedEntryPromptOptionAlt(KeyedEntryPromptOption* ptr)
	{
		return ptr;
	}

	/// <summary>
	/// These elements are a single 32-bit word, so assignment copies just that word.
	/// </summary>
	internal unsafe static void AssignKeyedEntryPromptOption(KeyedEntryPromptOptionAllocator* allocator, KeyedEntryPromptOption* target, KeyedEntryPromptOption* source)
	{
		*(int*)target = *(int*)source;
	}

	internal unsafe static KeyedEntryPromptOptionAllocator* PassThroughBau2(KeyedEntryPromptOptionAllocator* value)
	{
		return value;
	}

	internal unsafe static KeyedEntryPromptOption* SwapKeyedEntryPromptOptionPointer(KeyedEntryPromptOption** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (KeyedEntryPromptOption*)result;
	}

	internal unsafe static BauCast* ConstructBchFromParts(BauCast* target, _One_then_variadic_args_t tag, KeyedEntryPromptOptionAllocator* allocator, KeyedEntryPromptOption** first, KeyedEntryPromptOption** last, KeyedEntryPromptOption** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BauCast* ZeroInitBch(BauCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static NativeBlockOne* PassThroughQaA(NativeBlockOne* value)
	{
		return value;
	}

	internal unsafe static NativeBlockOne* PassThroughQaB(NativeBlockOne* value)
	{
		return value;
	}

	internal unsafe static void MoveAssignQa(QaAllocator* allocator, NativeBlockOne* target, NativeBlockOne* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static QaAllocator* PassThroughBav2(QaAllocator* value)
	{
		return value;
	}

	internal unsafe static NativeBlockOne* SwapQaPointer(NativeBlockOne** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (NativeBlockOne*)result;
	}

	internal unsafe static BavCast* ConstructBciFromParts(BavCast* target, _One_then_variadic_args_t tag, QaAllocator* allocator, NativeBlockOne** first, NativeBlockOne** last, NativeBlockOne** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BavCast* ZeroInitBci(BavCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static NativeMerchandise* PassThroughPvA(NativeMerchandise* value)
	{
		return value;
	}

	internal unsafe static NativeMerchandise* PassThroughPvB(NativeMerchandise* value)
	{
		return value;
	}

	internal unsafe static void MoveAssignPv(PvAllocator* allocator, NativeMerchandise* target, NativeMerchandise* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static PvAllocator* PassThroughBaw2(PvAllocator* value)
	{
		return value;
	}

	internal unsafe static NativeMerchandise* SwapPvPointer(NativeMerchandise** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (NativeMerchandise*)result;
	}

	internal unsafe static BawCast* ConstructBcjFromParts(BawCast* target, _One_then_variadic_args_t tag, PvAllocator* allocator, NativeMerchandise** first, NativeMerchandise** last, NativeMerchandise** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BawCast* ZeroInitBcj(BawCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static NativeDonation* PassThroughPtA(NativeDonation* value)
	{
		return value;
	}

	internal unsafe static NativeDonation* PassThroughPtB(NativeDonation* value)
	{
		return value;
	}

	internal unsafe static void MoveAssignPt(PtAllocator* allocator, NativeDonation* target, NativeDonation* source)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)target = *(int*)source;
		*(int*)((nint)target + 4) = *(int*)((nint)source + 4);
		*(int*)source = 0;
		*(int*)((nint)source + 4) = 0;
	}

	internal unsafe static PtAllocator* PassThroughBax2(PtAllocator* value)
	{
		return value;
	}

	internal unsafe static NativeDonation* SwapPtPointer(NativeDonation** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (NativeDonation*)result;
	}

	internal unsafe static BaxCast* ConstructBckFromParts(BaxCast* target, _One_then_variadic_args_t tag, PtAllocator* allocator, NativeDonation** first, NativeDonation** last, NativeDonation** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BaxCast* ZeroInitBck(BaxCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static PresentationMethod* PassThroughPresentationMethod(PresentationMethod* value)
	{
		return value;
	}

	internal unsafe static PresentationMethod* PassThroughPresentationMethodAlt(PresentationMethod* ptr)
	{
		return ptr;
	}

	internal unsafe static void AssignPresentationMethod(PresentationMethodAllocator* allocator, PresentationMethod* target, PresentationMethod* source)
	{
		*(int*)target = *(int*)source;
	}

	internal unsafe static PresentationMethodAllocator* PassThroughBaz2(PresentationMethodAllocator* value)
	{
		return value;
	}

	internal unsafe static PresentationMethod* SwapPresentationMethodPointer(PresentationMethod** value, void** newValue)
	{
		int result = *(int*)value;
		*(int*)value = *(int*)newValue;
		return (PresentationMethod*)result;
	}

	internal unsafe static BazCast* ConstructBcmFromParts(BazCast* target, _One_then_variadic_args_t tag, PresentationMethodAllocator* allocator, PresentationMethod** first, PresentationMethod** last, PresentationMethod** end)
	{
		*(int*)target = *(int*)first;
		*(int*)((nint)target + 4) = *(int*)last;
		*(int*)((nint)target + 8) = *(int*)end;
		return target;
	}

	internal unsafe static BazCast* ZeroInitBcm(BazCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static AvxCast* ZeroInitBbh(AvxCast* target, _Zero_then_variadic_args_t tag)
	{
		*(int*)target = 0;
		*(int*)((nint)target + 4) = 0;
		*(int*)((nint)target + 8) = 0;
		return target;
	}

	internal unsafe static void AssignBbiPointer2(ListNodeLink** target, ListNodeLink** source)
	{
		*(int*)target = *(int*)source;
	}

	internal unsafe static ReleasableA* PassThroughBbj(ReleasableA* value)
	{
		return value;
	}

	internal unsafe static void AssignBbpPointer2(ListNodeRef** target, ListNodeRef** source)
	{
		*(int*)target = *(int*)source;
	}

	internal unsafe static ReleasableB* PassThroughBbq(ReleasableB* value)
	{
		return value;
	}

	/// <summary>
	/// The result is the negation of CompareCyContents(left, right); the view argument is not read.
	/// Callers that need strict ordering depend on CompareCyContents's meaning, so changing either
	/// side flips the order.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LessThanCy(FloatHashView* view, NativeString* left, NativeString* right)
	{
		return !CompareCyContents(left, right);
	}

	internal unsafe static void NoOpScannerBarcodeFormatRange(ScannerBarcodeFormatEnum* first, ScannerBarcodeFormatEnum* last, NativeBerIterator* allocator)
	{
	}

	/// <summary>
	/// Elements are 8 bytes with the handle in their second word. The cursor starts at first + 4
	/// and steps 8 bytes at a time, stopping when cursor - 4 equals last. For two elements at first
	/// and first + 8 it reads first + 4 and first + 12, then stops at first + 20 because first + 16
	/// == last. An empty range (first == last) is skipped by the guard.
	/// </summary>
	internal unsafe static void DestroySmRange(NativeHandleSm* first, NativeHandleSm* last, NativeBetDeleter* allocator)
	{
		// The do/while would read past last on an empty range, so it is guarded here.
		if ((nint)first != (nint)last)
		{
			NativeHandleSm* ptr = (NativeHandleSm*)((nint)first + 4);
			do
			{
				uint num = (uint)(*(int*)ptr);
				if (num != 0)
				{
					dbt(num);
				}
				ptr = (NativeHandleSm*)((nint)ptr + 8);
			}
			while ((nint)ptr - 4 != (nint)last);
		}
	}

	/// <summary>
	/// Calls dqq on each 272-byte element from first up to last. last must lie a whole number of
	/// strides after first, or the inequality test never ends the loop.
	/// </summary>
	internal unsafe static void DestroyReconciliationSummaries(ReconciliationSummary* first, ReconciliationSummary* last, NativeBeuDeleter* allocator)
	{
		if (first != last)
		{
			do
			{
				dqq(first);
				first = (ReconciliationSummary*)((nint)first + 272);
			}
			while (first != last);
		}
	}

	/// <summary>
	/// Same stepping pattern with 64-byte elements handed to dha.
	/// </summary>
	internal unsafe static void DestroyPaymentOperationHistories(PaymentOperationHistory* first, PaymentOperationHistory* last, NativeBeyDeleter* allocator)
	{
		if (first != last)
		{
			do
			{
				dha(first);
				first = (PaymentOperationHistory*)((nint)first + 64);
			}
			while (first != last);
		}
	}

	/// <summary>
	/// Same stepping pattern with 192-byte elements handed to dfu.
	/// </summary>
	internal unsafe static void DestroyDynamicCurrencyConversions(DynamicCurrencyConversion* first, DynamicCurrencyConversion* last, NativeBezDeleter* allocator)
	{
		if (first != last)
		{
			do
			{
				dfu(first);
				first = (DynamicCurrencyConversion*)((nint)first + 192);
			}
			while (first != last);
		}
	}

	internal unsafe static void NoOpPaymentOperationRange(PaymentOperation* first, PaymentOperation* last, ViewBfa* allocator)
	{
	}

	/// <summary>
	/// Same stepping pattern with 56-byte elements handed to diq.
	/// </summary>
	internal unsafe static void DestroyTypeValues(TypeValue* first, TypeValue* last, NativeBfbIterator* allocator)
	{
		if (first != last)
		{
			do
			{
				diq(first);
				first = (TypeValue*)((nint)first + 56);
			}
			while (first != last);
		}
	}

	/// <summary>
	/// Same stepping pattern with 148-byte elements handed to dej.
	/// </summary>
	internal unsafe static void DestroyTokens(Token* first, Token* last, NativeBfcDeleter* allocator)
	{
		if (first != last)
		{
			do
			{
				dej(first);
				first = (Token*)((nint)first + 148);
			}
			while (first != last);
		}
	}

	/// <summary>
	/// Releases the handle at offset 8 first, and then, only when bit 0 of flags is set, passes the
	/// 12-byte node to delete. Other flag bits are ignored, and the node pointer is returned either
	/// way, so callers must not use it after requesting deletion.
	/// </summary>
	internal unsafe static void* DeallocateAnqBlock(NativeKeyNode* node, uint flags)
	{
		uint num = (uint)(*(int*)((nint)node + 8));
		if (num != 0)
		{
			dbt(num);
		}
		if ((flags & 1) != 0)
		{
			delete((void*)node, 12u);
		}
		return (void*)node;
	}

	internal unsafe static void ReleaseAnqBlock(NativeKeyNode* node)
	{
		uint num = (uint)(*(int*)((nint)node + 8));
		if (num != 0)
		{
			dbt(num);
		}
	}

	/// <summary>
	/// Copies the word at offset 4 into offset 0 and returns it, so the position at offset 0 is
	/// brought back to the value held at offset 4.
	/// </summary>
	internal unsafe static byte* GetGsPointer(gs* state)
	{
		int current = *(int*)((nint)state + 4);
		*(int*)state = current;
		return (byte*)current;
	}

	internal unsafe static void NoOpGs(gs* state)
	{
	}

	/// <summary>
	/// Both position words start at destination and the allocator is kept at offset 8, so an unread
	/// state has its two positions equal.
	/// </summary>
	internal unsafe static gs* InitGsFromBuffer(gs* state, byte* destination, RawAllocator* allocator)
	{
		*(int*)state = (int)destination;
		*(int*)((nint)state + 4) = (int)destination;
		*(int*)((nint)state + 8) = (int)allocator;
		return state;
	}

	/// <summary>
	/// Uses the allocator stored at offset 0, so ConstructBdw must have run first. Offset 4 is
	/// cleared before AllocateBbiNodes is called, which leaves it null rather than stale if that
	/// call does not return normally. Exactly one node is requested.
	/// </summary>
	internal unsafe static void InitBdwCapacity(VectorBuffer* buffer)
	{
		*(int*)((nint)buffer + 4) = 0;
		int allocator = *(int*)buffer;
		*(int*)((nint)buffer + 4) = (int)AllocateBbiNodes((ListAllocatorHolder*)allocator, 1u);
	}

	/// <summary>
	/// Records the allocator and leaves the node word null; InitBdwCapacity fills it later.
	/// </summary>
	internal unsafe static VectorBuffer* ConstructBdw(VectorBuffer* buffer, ListAllocatorHolder* allocator)
	{
		*(int*)buffer = (int)allocator;
		*(int*)((nint)buffer + 4) = 0;
		return buffer;
	}

	/// <summary>
	/// Same two steps as InitBdwCapacity, using AllocateBbpNodes and the allocator set by
	/// ConstructBdz.
	/// </summary>
	internal unsafe static void InitBdzCapacity(DequeBuffer* buffer)
	{
		*(int*)((nint)buffer + 4) = 0;
		int allocator = *(int*)buffer;
		*(int*)((nint)buffer + 4) = (int)AllocateBbpNodes((ListIteratorRef*)allocator, 1u);
	}

	internal unsafe static DequeBuffer* ConstructBdz(DequeBuffer* buffer, ListIteratorRef* allocator)
	{
		*(int*)buffer = (int)allocator;
		*(int*)((nint)buffer + 4) = 0;
		return buffer;
	}

	/// <summary>
	/// Elements are 4 bytes, so the byte span is shifted right by 2. With begin 0x1000 and end
	/// 0x1010 the count is 4.
	/// </summary>
	internal unsafe static uint CountBct(EnumRangeHelper* range)
	{
		return (uint)((*(int*)((nint)range + 4) - *(int*)range) >> 2);
	}

	internal unsafe static ScannerBarcodeFormatEnum* GetBctEnd(EnumRangeHelper* range)
	{
		return (ScannerBarcodeFormatEnum*)(*(int*)((nint)range + 4));
	}

	internal unsafe static ScannerBarcodeFormatEnum* GetBctBegin(EnumRangeHelper* range)
	{
		return (ScannerBarcodeFormatEnum*)(*(int*)range);
	}

	/// <summary>
	/// Appending is left entirely to jkp.
	/// </summary>
	internal unsafe static void AddBctItem(EnumRangeHelper* range, ScannerBarcodeFormatEnum* value)
	{
		jkp(range, value);
	}

	/// <summary>
	/// Takes all three words from source and zeroes them before writing target. Because the values
	/// are saved in locals first, passing the same range as target and source keeps its contents.
	/// Afterwards source is an empty range.
	/// </summary>
	internal unsafe static EnumRangeHelper* MoveConstructBct(EnumRangeHelper* target, EnumRangeHelper* source)
	{
		ScannerBarcodeFormatEnum* ptr = (ScannerBarcodeFormatEnum*)(*(int*)((nint)source + 8));
		*(int*)((nint)source + 8) = 0;
		ScannerBarcodeFormatEnum* ptr2 = (ScannerBarcodeFormatEnum*)(*(int*)((nint)source + 4));
		*(int*)((nint)source + 4) = 0;
		ScannerBarcodeFormatEnum* ptr3 = (ScannerBarcodeFormatEnum*)(*(int*)source);
		*(int*)source = 0;
		*(int*)target = (int)ptr3;
		*(int*)((nint)target + 4) = (int)ptr2;
		*(int*)((nint)target + 8) = (int)ptr;
		return target;
	}

	internal unsafe static EnumRangeHelper* ZeroInitBct(EnumRangeHelper* range)
	{
		*(int*)range = 0;
		*(int*)((nint)range + 4) = 0;
		*(int*)((nint)range + 8) = 0;
		return range;
	}

	internal unsafe static MerchantRange* ZeroInitBed(MerchantRange* range)
	{
		*(int*)range = 0;
		*(int*)((nint)range + 4) = 0;
		*(int*)((nint)range + 8) = 0;
		return range;
	}

	/// <summary>
	/// Current capacity is (capacity end - begin) / 344 elements; the proposal grows it by half. If
	/// that would pass 12485370 the cap is returned; otherwise the larger of the 1.5x value and
	/// newSize wins. Capacity 10 gives 15, so newSize 12 returns 15 and newSize 20 returns 20;
	/// capacity 0 returns newSize.
	/// </summary>
	internal unsafe static uint GrowMerchantCapacity(NativeMerchantArray* array, uint newSize)
	{
		uint num = (uint)((*(int*)((nint)array + 8) - *(int*)array) / 344);
		uint half = num >> 1;
		// Written as num > cap - half instead of num + half > cap, so the test itself cannot wrap
		// around.
		if (num > 12485370u - half)
		{
			return 12485370u;
		}
		uint num2 = half + num;
		uint result;
		if (num2 >= newSize)
		{
			result = num2;
		}
		else
		{
			result = newSize;
		}
		return result;
	}

	internal unsafe static void CopyMerchants(NativeMerchantArray* array, Merchant* first, Merchant* last, Merchant* destination)
	{
		// Copying is done entirely by kgt, with the array passed as its allocator.
		kgt(first, last, destination, (MerchantAllocator*)array);
	}

	/// <summary>
	/// Same as CopyMerchants but returns kdf's result.
	/// </summary>
	internal unsafe static Merchant* CopyMerchantsReturnEnd(NativeMerchantArray* array, Merchant* first, Merchant* last, Merchant* destination)
	{
		return kdf(first, last, destination, (MerchantAllocator*)array);
	}

	/// <summary>
	/// Same cap used by GrowMerchantCapacity and AllocateMerchants; the array argument is not read.
	/// </summary>
	internal unsafe static uint MaxMerchantCount(NativeMerchantArray* array)
	{
		return 12485370u;
	}

	/// <summary>
	/// A count above the cap goes to cwq before anything is sized. Since 12485370 × 344 is below
	/// 2^32, the byte product below cannot wrap for any count that gets past that check.
	/// </summary>
	internal unsafe static Merchant* AllocateMerchants(MerchantAllocator* allocator, uint count)
	{
		if (count > 12485370)
		{
			cwq();
		}
		uint num = count * 344;
		void* result;
		// Requests of 4096 bytes or more go to AllocateAligned, smaller nonzero ones to @new, and
		// zero returns null. For example, 11 merchants are 3784 bytes (@new) and 12 are 4128 bytes
		// (AllocateAligned).
		if (num >= 4096)
		{
			result = (void*)AllocateAligned(num);
		}
		else if (num != 0)
		{
			result = (void*)@new(num);
		}
		else
		{
			result = null;
		}
		return (Merchant*)result;
	}

	internal unsafe static MerchantAllocator* PassThroughAso(MerchantAllocator* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// Elements are 48 bytes, so a 96-byte span between begin and end counts as 2.
	/// </summary>
	internal unsafe static uint CountAllowedPendingSAFAmounts(AllowedPendingSafAmountHelper* list)
	{
		return (uint)((*(int*)((nint)list + 4) - *(int*)list) / 48);
	}

	internal unsafe static AllowedPendingSAFAmount* GetAllowedPendingSAFAmountEnd(AllowedPendingSafAmountHelper* list)
	{
		return (AllowedPendingSAFAmount*)(*(int*)((nint)list + 4));
	}

	internal unsafe static AllowedPendingSAFAmount* GetAllowedPendingSAFAmountBegin(AllowedPendingSafAmountHelper* list)
	{
		return (AllowedPendingSAFAmount*)(*(int*)list);
	}

	internal unsafe static void AddAllowedPendingSAFAmount(AllowedPendingSafAmountHelper* list, AllowedPendingSAFAmount* value)
	{
		InsertAllowedPendingSAFAmount(list, value);
	}

	internal unsafe static AllowedPendingSAFAmount* InsertAllowedPendingSAFAmount(AllowedPendingSafAmountHelper* list, AllowedPendingSAFAmount* value)
	{
		// The end word is compared with the capacity-end word: when they differ the element is
		// built in place at end, and when they are equal the list is full and kdk gets the end
		// position instead.
		uint num = (uint)(*(int*)((nint)list + 4));
		if ((int)num != *(int*)((nint)list + 8))
		{
			return ReallocateAndAddAllowedPendingSAFAmount(list, value);
		}
		int position = (int)num;
		return kdk(list, position, value);
	}

	/// <summary>
	/// Requires free space at end, as checked by InsertAllowedPendingSAFAmount. lum builds the
	/// value at the current end, then end advances by one 48-byte element and the old end, the new
	/// element's address, is returned.
	/// </summary>
	internal unsafe static AllowedPendingSAFAmount* ReallocateAndAddAllowedPendingSAFAmount(AllowedPendingSafAmountHelper* list, AllowedPendingSAFAmount* value)
	{
		lum(*(int*)((nint)list + 4), value);
		int num = *(int*)((nint)list + 4);
		int result = num;
		*(int*)((nint)list + 4) = num + 48;
		return (AllowedPendingSAFAmount*)result;
	}

	/// <summary>
	/// Same save-clear-store order as MoveConstructBct, leaving source empty and keeping a
	/// self-move intact.
	/// </summary>
	internal unsafe static AllowedPendingSafAmountHelper* MoveConstructAllowedPendingSAFAmounts(AllowedPendingSafAmountHelper* target, AllowedPendingSafAmountHelper* source)
	{
		AllowedPendingSAFAmount* ptr = (AllowedPendingSAFAmount*)(*(int*)((nint)source + 8));
		*(int*)((nint)source + 8) = 0;
		AllowedPendingSAFAmount* ptr2 = (AllowedPendingSAFAmount*)(*(int*)((nint)source + 4));
		*(int*)((nint)source + 4) = 0;
		AllowedPendingSAFAmount* ptr3 = (AllowedPendingSAFAmount*)(*(int*)source);
		*(int*)source = 0;
		*(int*)target = (int)ptr3;
		*(int*)((nint)target + 4) = (int)ptr2;
		*(int*)((nint)target + 8) = (int)ptr;
		return target;
	}

	internal unsafe static AllowedPendingSafAmountHelper* ZeroInitAllowedPendingSAFAmounts(AllowedPendingSafAmountHelper* list)
	{
		*(int*)list = 0;
		*(int*)((nint)list + 4) = 0;
		*(int*)((nint)list + 8) = 0;
		return list;
	}

	internal unsafe static PaymentMethodRange* ZeroInitBee(PaymentMethodRange* range)
	{
		*(int*)range = 0;
		*(int*)((nint)range + 4) = 0;
		*(int*)((nint)range + 8) = 0;
		return range;
	}

	/// <summary>
	/// Same 1.5x growth rule as GrowMerchantCapacity, with 60-byte elements and a cap of 71582788.
	/// Capacity 8 gives 12, so newSize 5 returns 12 and newSize 30 returns 30.
	/// </summary>
	internal unsafe static uint GrowCapacityAgj(NativeAlternativePaymentMethodArray* array, uint newSize)
	{
		uint num = (uint)((*(int*)((nint)array + 8) - *(int*)array) / 60);
		uint half = num >> 1;
		if (num > 71582788u - half)
		{
			return 71582788u;
		}
		uint num2 = half + num;
		uint result;
		if (num2 >= newSize)
		{
			result = num2;
		}
		else
		{
			result = newSize;
		}
		return result;
	}
}
