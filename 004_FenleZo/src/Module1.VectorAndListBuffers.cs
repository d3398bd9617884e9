internal partial class Module1
{
	/// <summary>
	/// Zeroes the two 32-bit words at offsets 0 and 4 of the caller's buffer and returns the same
	/// pointer, so the call can sit inside an expression. Nothing is allocated, and whatever the
	/// words held before is overwritten without being freed.
	/// </summary>
	internal static unsafe NativeStd.CachedEntry* InitEmptyControlBlockA(NativeStd.CachedEntry* __return_buffer)
	{
		*(int*)__return_buffer = 0;
		*(int*)((long)__return_buffer + 4) = 0;
		return __return_buffer;
	}

	/// <summary>
	/// Same two-word zeroing as InitEmptyControlBlockA, applied to the ScopedChunk layout; the
	/// returned pointer is the argument itself.
	/// </summary>
	internal static unsafe NativeStd.ScopedChunk* InitEmptyControlBlockB(NativeStd.ScopedChunk* __return_buffer)
	{
		*(int*)__return_buffer = 0;
		*(int*)((long)__return_buffer + 4) = 0;
		return __return_buffer;
	}

	/// <summary>
	/// After this call offset 4 holds zero, so ReleaseBufferIfAllocatedAf on a freshly initialised
	/// block finds no buffer and frees nothing.
	/// </summary>
	internal static unsafe NativeStd.ControlBlockC* InitEmptyControlBlockC(NativeStd.ControlBlockC* __return_buffer)
	{
		*(int*)__return_buffer = 0;
		*(int*)((long)__return_buffer + 4) = 0;
		return __return_buffer;
	}

	/// <summary>
	/// Pairs with ReleaseBufferIfAllocatedAg in the same way: the word zeroed at offset 4 is the
	/// one that method tests before deallocating.
	/// </summary>
	internal static unsafe NativeStd.ControlBlockD* InitEmptyControlBlockD(NativeStd.ControlBlockD* __return_buffer)
	{
		*(int*)__return_buffer = 0;
		*(int*)((long)__return_buffer + 4) = 0;
		return __return_buffer;
	}

	/// <summary>
	/// Frees the buffer whose 32-bit address is stored at offset 4 of the vector; when that word is
	/// zero the call does nothing, so an empty or never-filled vector is harmless to pass. The
	/// stored address is left in place afterwards, so the vector must be reset before it is
	/// released again. Every ReleaseBufferIfAllocated variant below repeats this shape for its own
	/// type.
	/// </summary>
	internal static unsafe void ReleaseBufferIfAllocatedA(NativeStd.BufferHandleA* _Vec)
	{
		// Holds the single read of the word, so the same value is both tested and handed to
		// Deallocate.
		uint _Ptr;

		// The uint cast only changes signedness. An address above 0x7FFFFFFF, stored as a negative
		// int, is still nonzero and is still freed.
		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	/// <summary>
	/// Same offset-4 test-and-free as ReleaseBufferIfAllocatedA, for the StagedLedger layout.
	/// </summary>
	internal static unsafe void ReleaseBufferIfAllocatedB(NativeStd.StagedLedger* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedC(NativeStd.ObjectHandle01* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedD(NativeStd.BoxedRelay* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	/// <summary>
	/// Reinterprets the holder's address as its allocator view. No copy is made and both pointers
	/// name the same bytes, so writes through either one are seen by the other. Every ViewAs method
	/// in this class is a cast of this kind with no runtime cost.
	/// </summary>
	internal static unsafe NativeStd.RolesAllocator* ViewAsBafBlock(NativeStd.BluetoothSetupHolder* s)
	{
		return (NativeStd.RolesAllocator*)s;
	}

	/// <summary>
	/// The body is empty. The range from _First to _Last is neither read nor changed, and nothing
	/// is freed.
	/// </summary>
	internal static unsafe void EmptyRolesRangeAjf(NativeStd.BluetoothSetupHolder* self, fenlezo.Roles* _First, fenlezo.Roles* _Last)
	{
	}

	/// <summary>
	/// Same zero-check and free of the address at offset 4 as the other ReleaseBufferIfAllocated
	/// variants.
	/// </summary>
	internal static unsafe void ReleaseBufferIfAllocatedE(NativeStd.ObjectHandle14* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.MerchantAllocator* ViewAsAsoBlock(NativeStd.AsoCast* s)
	{
		return (NativeStd.MerchantAllocator*)s;
	}

	internal static unsafe NativeStd.AlternativePaymentMethodAllocator* ViewAsAspBlock(NativeStd.AspCast* s)
	{
		return (NativeStd.AlternativePaymentMethodAllocator*)s;
	}

	internal static unsafe NativeStd.AcquirerAllocator* ViewAsAsqBlock(NativeStd.AsqCast* s)
	{
		return (NativeStd.AcquirerAllocator*)s;
	}

	internal static unsafe void ReleaseBufferIfAllocatedF(NativeStd.ObjectHandle16* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedG(NativeStd.ObjectHandle17* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.IntAllocator* ViewAsBajBlock(NativeStd.DeferredStateBuffer* s)
	{
		return (NativeStd.IntAllocator*)s;
	}

	/// <summary>
	/// Empty body, like EmptyRolesRangeAjf: the int range is left as it is.
	/// </summary>
	internal static unsafe void EmptyIntRangeAke(NativeStd.DeferredStateBuffer* self, int* _First, int* _Last)
	{
	}

	internal static unsafe NativeStd.TfAllocator* ViewAsBakBlock(NativeStd.DeferredConnectionState* s)
	{
		return (NativeStd.TfAllocator*)s;
	}

	/// <summary>
	/// Walks a range of 8-byte elements and frees the buffer whose 32-bit address sits at offset 4
	/// of each element, skipping elements whose word is zero. An empty range touches nothing. The
	/// byte distance from _First to _Last must be a whole multiple of 8.
	/// </summary>
	internal static unsafe void ReleaseRangeTfBuffers(NativeStd.DeferredConnectionState* self, NativeStd.ContactHandleHolder* _First, NativeStd.ContactHandleHolder* _Last)
	{
		NativeStd.ContactHandleHolder* _Ptr;
		uint _Ptr2;

		// This check comes first because the do-while below would otherwise run once on an empty
		// range and read at or beyond _Last.
		if (_First != _Last)
		{
			// The cursor starts on the pointer word inside the first element, not on the element
			// itself. That is why the loop's end test subtracts 4 again.
			_Ptr = (NativeStd.ContactHandleHolder*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				// One step of 8 bytes is one element, and the cursor stays at offset 4 inside each
				// element. With _First 0x1000 and _Last 0x1010 the cursor reads 0x1004 and 0x100C,
				// then moves to 0x1014. Because 0x1014 minus 4 equals _Last, the loop stops. If
				// the distance is not a multiple of 8, the end test never matches.
				_Ptr = (NativeStd.ContactHandleHolder*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedH(NativeStd.BoxedTuple* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedI(NativeStd.CursoredTicket* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedJ(NativeStd.ObjectHandle25* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedK(NativeStd.CachedStamp* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedL(NativeStd.MappedProbe* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.ItemAllocator* ViewAsBalBlock(NativeStd.InputBuffer* s)
	{
		return (NativeStd.ItemAllocator*)s;
	}

	/// <summary>
	/// Same offset-4 walk with an 8-byte stride as ReleaseRangeTfBuffers, here over Item elements;
	/// self is not read.
	/// </summary>
	internal static unsafe void ReleaseRangeSoBuffers(NativeStd.InputBuffer* self, NativeStd.Item* _First, NativeStd.Item* _Last)
	{
		NativeStd.Item* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.Item*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.Item*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedM(NativeStd.ObjectHandle29* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedN(NativeStd.ObjectHandle30* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedO(NativeStd.ObjectHandle31* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedP(NativeStd.IndexedRelay* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedQ(NativeStd.KeyedAnchor* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedR(NativeStd.ObjectHandle34* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedS(NativeStd.ObjectHandle35* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.LoyaltyDataAllocator* ViewAsBamBlock(NativeStd.NativeBufferA* s)
	{
		return (NativeStd.LoyaltyDataAllocator*)s;
	}

	/// <summary>
	/// Frees the pointer word at offset 4 of each 8-byte LoyaltyDataBuffer element, using the same
	/// start-at-plus-4 cursor and end test as ReleaseRangeTfBuffers.
	/// </summary>
	internal static unsafe void ReleaseRangeOtBuffers(NativeStd.NativeBufferA* self, NativeStd.LoyaltyDataBuffer* _First, NativeStd.LoyaltyDataBuffer* _Last)
	{
		NativeStd.LoyaltyDataBuffer* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.LoyaltyDataBuffer*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.LoyaltyDataBuffer*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedT(NativeStd.ObjectHandle36* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedU(NativeStd.ObjectHandle37* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.BlockAllocator* ViewAsBanBlock(NativeStd.BlockList* s)
	{
		return (NativeStd.BlockAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over Block elements; zero words are skipped, and an empty
	/// range is left alone.
	/// </summary>
	internal static unsafe void ReleaseRangeRsBuffers(NativeStd.BlockList* self, NativeStd.Block* _First, NativeStd.Block* _Last)
	{
		NativeStd.Block* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.Block*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.Block*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedV(NativeStd.LinkedRecord* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.RrAllocator* ViewAsBaoBlock(NativeStd.NativeBufferC* s)
	{
		return (NativeStd.RrAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativeHandleF elements.
	/// </summary>
	internal static unsafe void ReleaseRangeRrBuffers(NativeStd.NativeBufferC* self, NativeStd.NativeHandleF* _First, NativeStd.NativeHandleF* _Last)
	{
		NativeStd.NativeHandleF* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeHandleF*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeHandleF*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedW(NativeStd.StagedBuffer* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedX(NativeStd.PinnedHandle* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedY(NativeStd.BoxedCursor* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.HostStatusAllocator* ViewAsAumBlock(NativeStd.AumCast* s)
	{
		return (NativeStd.HostStatusAllocator*)s;
	}

	/// <summary>
	/// Calls DestroyHostStatus once on each 32-byte HostStatus, starting at _First and stopping
	/// before _Last, and always passes 0 as the second argument. self is not read.
	/// </summary>
	internal static unsafe void ResetHostStatusRange(NativeStd.DeviceVitalsFieldsTarget* self, fenlezo.HostStatus* _First, fenlezo.HostStatus* _Last)
	{
		fenlezo.HostStatus* _Ptr_it;

		// When _First equals _Last, nothing is destroyed; the do-while is never entered.
		if ((_Ptr_it = _First) != _Last)
		{
			do
			{
				DestroyHostStatus(_Ptr_it, 0U);
				// The cursor advances 32 bytes per element, so the range size must be a multiple
				// of 32 for the cursor to land exactly on _Last.
				_Ptr_it = (fenlezo.HostStatus*)(((long)_Ptr_it) + 32);
			}
			while (_Ptr_it != _Last);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedZ(NativeStd.TypedPacket* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedAa(NativeStd.CursoredFrame* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedAb(NativeStd.RawRegion* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.LoyaltyAccountAllocator* ViewAsBaqBlock(NativeStd.NativeLoyaltyAccountVector* s)
	{
		return (NativeStd.LoyaltyAccountAllocator*)s;
	}

	/// <summary>
	/// Calls DestroyLoyaltyAccount on each 168-byte LoyaltyAccount, in order from _First up to but
	/// not including _Last. An empty range does nothing.
	/// </summary>
	internal static unsafe void DisposeLoyaltyAccountRange(NativeStd.NativeLoyaltyAccountVector* self, fenlezo.LoyaltyAccount* _First, fenlezo.LoyaltyAccount* _Last)
	{
		sbyte* _Ptr_it;

		if ((_Ptr_it = ((sbyte*)(_First))) != ((sbyte*)(_Last)))
		{
			do
			{
				DestroyLoyaltyAccount(((fenlezo.LoyaltyAccount*)(_Ptr_it)));
				// An sbyte cursor is used so that the step is counted in bytes. sizeof(sbyte) is
				// 1, so each step moves exactly 168 bytes, and the range must span a multiple of
				// 168.
				_Ptr_it += 168 / sizeof(sbyte);
			}
			while (_Ptr_it != ((sbyte*)(_Last)));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedAc(NativeStd.CachedToken* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.BasketItemAllocator* ViewAsBarBlock(NativeStd.LoyaltyAccountBuffer* s)
	{
		return (NativeStd.BasketItemAllocator*)s;
	}

	/// <summary>
	/// Same offset-4 release loop with an 8-byte stride, over NativeBasketItem elements.
	/// </summary>
	internal static unsafe void ReleaseRangeQoBuffers(NativeStd.LoyaltyAccountBuffer* self, NativeStd.NativeBasketItem* _First, NativeStd.NativeBasketItem* _Last)
	{
		NativeStd.NativeBasketItem* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeBasketItem*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeBasketItem*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedAd(NativeStd.MappedEntry* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe void ReleaseBufferIfAllocatedAe(NativeStd.SharedCell* _Vec)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)_Vec + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.NativeBasIterator* ViewAsBasBlock(NativeStd.AmuBlockTarget* s)
	{
		return (NativeStd.NativeBasIterator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over MxItem elements.
	/// </summary>
	internal static unsafe void ReleaseRangeMxBuffers(NativeStd.AmuBlockTarget* self, NativeStd.MxItem* _First, NativeStd.MxItem* _Last)
	{
		NativeStd.MxItem* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.MxItem*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.MxItem*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.PsAllocator* ViewAsBatBlock(NativeStd.NativePaymentVector* s)
	{
		return (NativeStd.PsAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativePayment elements.
	/// </summary>
	internal static unsafe void ReleaseRangePsBuffers(NativeStd.NativePaymentVector* self, NativeStd.NativePayment* _First, NativeStd.NativePayment* _Last)
	{
		NativeStd.NativePayment* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativePayment*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativePayment*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.KeyedEntryPromptOptionAllocator* ViewAsBauBlock(NativeStd.KeyedEntryPromptOptionVector* s)
	{
		return (NativeStd.KeyedEntryPromptOptionAllocator*)s;
	}

	/// <summary>
	/// Empty body: the keyed-entry option range is left untouched.
	/// </summary>
	internal static unsafe void EmptyKeyedEntryOptionRange(NativeStd.KeyedEntryPromptOptionVector* self, fenlezo.KeyedEntryPromptOption* _First, fenlezo.KeyedEntryPromptOption* _Last)
	{
	}

	internal static unsafe NativeStd.QaAllocator* ViewAsBavBlock(NativeStd.NativeOfferVector* s)
	{
		return (NativeStd.QaAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativeBlockOne elements.
	/// </summary>
	internal static unsafe void ReleaseRangeQaBuffers(NativeStd.NativeOfferVector* self, NativeStd.NativeBlockOne* _First, NativeStd.NativeBlockOne* _Last)
	{
		NativeStd.NativeBlockOne* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeBlockOne*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeBlockOne*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.PvAllocator* ViewAsBawBlock(NativeStd.NativeMerchandiseVector* s)
	{
		return (NativeStd.PvAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativeMerchandise elements.
	/// </summary>
	internal static unsafe void ReleaseRangePvBuffers(NativeStd.NativeMerchandiseVector* self, NativeStd.NativeMerchandise* _First, NativeStd.NativeMerchandise* _Last)
	{
		NativeStd.NativeMerchandise* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeMerchandise*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeMerchandise*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.PtAllocator* ViewAsBaxBlock(NativeStd.NativeDonationVector* s)
	{
		return (NativeStd.PtAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativeDonation elements.
	/// </summary>
	internal static unsafe void ReleaseRangePtBuffers(NativeStd.NativeDonationVector* self, NativeStd.NativeDonation* _First, NativeStd.NativeDonation* _Last)
	{
		NativeStd.NativeDonation* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeDonation*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeDonation*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.ModifierAllocator* ViewAsBayBlock(NativeStd.NativeModifierVector* s)
	{
		return (NativeStd.ModifierAllocator*)s;
	}

	/// <summary>
	/// Same 8-byte-stride release loop over NativeModifier elements.
	/// </summary>
	internal static unsafe void ReleaseRangePuBuffers(NativeStd.NativeModifierVector* self, NativeStd.NativeModifier* _First, NativeStd.NativeModifier* _Last)
	{
		NativeStd.NativeModifier* _Ptr;
		uint _Ptr2;

		if (_First != _Last)
		{
			_Ptr = (NativeStd.NativeModifier*)(((long)_First) + 4);

			do
			{
				if ((_Ptr2 = ((uint)*(int*)(_Ptr))) != ((uint)0U))
				{
					Deallocate(_Ptr2);
				}

				_Ptr = (NativeStd.NativeModifier*)(((long)_Ptr) + 8);
			}
			while (((long)_Ptr) - 4 != ((long)_Last));
		}
	}

	internal static unsafe NativeStd.PresentationMethodAllocator* ViewAsBazBlock(NativeStd.DeferredReaderState* s)
	{
		return (NativeStd.PresentationMethodAllocator*)s;
	}

	/// <summary>
	/// Empty body: the presentation-method range is neither read nor freed.
	/// </summary>
	internal static unsafe void EmptyPresentationMethodRange(NativeStd.DeferredReaderState* self, fenlezo.PresentationMethod* _First, fenlezo.PresentationMethod* _Last)
	{
	}

	/// <summary>
	/// Stores the node's address as a 32-bit word at offset 0 and returns self. _Plist is not read,
	/// so the node pointer is the only state kept.
	/// </summary>
	internal static unsafe NativeStd.CursoredPivot* InitNodeHeadAnp(NativeStd.CursoredPivot* self, NativeStd.PivotNode* _Pnode, NativeStd.PivotList* _Plist)
	{
		*((int*)(self)) = ((int)_Pnode);
		return self;
	}

	internal static unsafe NativeStd.PendingWorkAllocator* ViewAsBbdBlock(NativeStd.PendingWorkCast* s)
	{
		return (NativeStd.PendingWorkAllocator*)s;
	}

	/// <summary>
	/// Counts the 4-byte elements of a vector as the end word at offset 4 minus the begin word at
	/// offset 0, shifted right by 2. In C#, subtraction binds tighter than &gt;&gt;, so the
	/// difference is taken first. For example, begin 0x2000 and end 0x2010 give 16 bytes, which is
	/// 4 elements. A vector with both words zero gives 0.
	/// </summary>
	internal static unsafe uint CountWordsAnr(NativeStd.PendingWork6* s)
	{
		return ((uint)(*((int*)(((long)s) + 4)) - *((int*)(s)) >> 2));
	}

	internal static unsafe NativeStd.PendingWorkBlock* ViewAsBbfBlock(NativeStd.PendingWork7* s)
	{
		return (NativeStd.PendingWorkBlock*)s;
	}

	internal static unsafe NativeStd.ElementAllocator* ViewAsAvxBlock(NativeStd.AvxCast* s)
	{
		return (NativeStd.ElementAllocator*)s;
	}

	/// <summary>
	/// Same as InitNodeHeadAnp: only _Pnode's address is written, and _Plist is ignored.
	/// </summary>
	internal static unsafe NativeStd.TimedTicket* InitNodeHeadWf(NativeStd.TimedTicket* self, NativeStd.ListNodeLink* _Pnode, NativeStd.ReleasableA* _Plist)
	{
		*((int*)(self)) = ((int)_Pnode);
		return self;
	}

	internal static unsafe NativeStd.ListIteratorView* ViewAsBblBlock(NativeStd.ListIteratorSource* s)
	{
		return (NativeStd.ListIteratorView*)s;
	}

	/// <summary>
	/// Swaps the three consecutive 32-bit words at offsets 0, 4 and 8 between self and _Right
	/// through one temporary. Passing the same pointer for both leaves the block unchanged.
	/// </summary>
	internal static unsafe void SwapThreeWordFieldsBbm(NativeStd.NodeLinkTriple* self, NativeStd.NodeLinkTriple* _Right)
	{
		int _Tmp;

		_Tmp = *((int*)(self));
		*((int*)(self)) = *((int*)(_Right));
		*((int*)(_Right)) = _Tmp;
		_Tmp = *((int*)(((long)self) + 4));
		*((int*)(((long)self) + 4)) = *((int*)(((long)_Right) + 4));
		*((int*)(((long)_Right) + 4)) = _Tmp;
		_Tmp = *((int*)(((long)self) + 8));
		*((int*)(((long)self) + 8)) = *((int*)(((long)_Right) + 8));
		*((int*)(((long)_Right) + 8)) = _Tmp;
	}

	/// <summary>
	/// Same (end minus begin) shifted right by 2 count as CountWordsAnr, read from a
	/// SizeLimitSource.
	/// </summary>
	internal static unsafe uint CountWordsAps(NativeStd.SizeLimitSource* s)
	{
		return ((uint)(*((int*)(((long)s) + 4)) - *((int*)(s)) >> 2));
	}

	/// <summary>
	/// Returns the header's own address typed as float*, so its first 4 bytes are read as a float;
	/// no data moves.
	/// </summary>
	internal static unsafe float* ViewXeAsFloatPointer(NativeStd.HashTableHeader* s)
	{
		return (float*)s;
	}

	/// <summary>
	/// Copies the 32-bit word at offset 4 of the header into *_Result and returns _Result. The
	/// header itself is not changed.
	/// </summary>
	internal static unsafe NativeStd.ListNodeBase* ReadNextLinkXe(NativeStd.HashTableHeader* self, NativeStd.ListNodeBase* _Result)
	{
		*((int*)(_Result)) = *((int*)(((long)self) + 4));
		return _Result;
	}

	internal static unsafe NativeStd.ListAllocatorHolder* ViewAsBbnBlock(NativeStd.NodeBase* s)
	{
		return (NativeStd.ListAllocatorHolder*)s;
	}

	/// <summary>
	/// Copies the first word, which is the node address that InitSentinelNodeApt installs, into
	/// *_Result.
	/// </summary>
	internal static unsafe NativeStd.ListNodeBase* ReadHeadLinkApt(NativeStd.NodeBase* self, NativeStd.ListNodeBase* _Result)
	{
		*((int*)(_Result)) = *((int*)(self));
		return _Result;
	}

	/// <summary>
	/// Swaps only the two words at offsets 0 and 4. The uint temporary is a bit-for-bit round trip,
	/// so negative values swap unchanged.
	/// </summary>
	internal static unsafe void SwapHeadFieldsApt(NativeStd.NodeBase* self, NativeStd.NodeBase* _Right)
	{
		int _Tmp;
		uint _Tmp2;

		_Tmp = *((int*)(self));
		*((int*)(self)) = *((int*)(_Right));
		*((int*)(_Right)) = _Tmp;
		_Tmp2 = ((uint)(*((int*)(((long)self) + 4))));
		*((int*)(((long)self) + 4)) = *((int*)(((long)_Right) + 4));
		*((int*)(((long)_Right) + 4)) = ((int)_Tmp2);
	}

	/// <summary>
	/// Zeroes both words, then installs a sentinel. InitSentinelNodeApt writes only word 0, so word
	/// 4 keeps the zero set here. _Al is not read.
	/// </summary>
	internal static unsafe NativeStd.NodeBase* InitEmptyListApt(NativeStd.NodeBase* self, NativeStd.NativeAydCounter* _Al)
	{
		*((int*)(self)) = (0);
		*((int*)(((long)self) + 4)) = (0);
		// The sentinel call comes after the zeroing; in the reverse order the second write would
		// wipe out the sentinel address just stored at offset 0.
		InitSentinelNodeApt(self);
		return self;
	}

	/// <summary>
	/// Writes _Pnode's address into word 0; _Plist is unused.
	/// </summary>
	internal static unsafe NativeStd.BoxedSlab* InitNodeHeadAqa(NativeStd.BoxedSlab* self, NativeStd.ListNodeRef* _Pnode, NativeStd.ReleasableB* _Plist)
	{
		*((int*)(self)) = ((int)_Pnode);
		return self;
	}

	internal static unsafe NativeStd.ListNodeView* ViewAsBbsBlock(NativeStd.ListNodeSource* s)
	{
		return (NativeStd.ListNodeView*)s;
	}

	/// <summary>
	/// Three-word swap identical to SwapThreeWordFieldsBbm, for NodePtrTriple.
	/// </summary>
	internal static unsafe void SwapThreeWordFieldsBbt(NativeStd.NodePtrTriple* self, NativeStd.NodePtrTriple* _Right)
	{
		int _Tmp;

		_Tmp = *((int*)(self));
		*((int*)(self)) = *((int*)(_Right));
		*((int*)(_Right)) = _Tmp;
		_Tmp = *((int*)(((long)self) + 4));
		*((int*)(((long)self) + 4)) = *((int*)(((long)_Right) + 4));
		*((int*)(((long)_Right) + 4)) = _Tmp;
		_Tmp = *((int*)(((long)self) + 8));
		*((int*)(((long)self) + 8)) = *((int*)(((long)_Right) + 8));
		*((int*)(((long)_Right) + 8)) = _Tmp;
	}

	/// <summary>
	/// Element count as (end minus begin) shifted right by 2; for example, 0x3000 to 0x3008 gives
	/// 2.
	/// </summary>
	internal static unsafe uint CountWordsAqc(NativeStd.BucketLimitSource* s)
	{
		return ((uint)(*((int*)(((long)s) + 4)) - *((int*)(s)) >> 2));
	}

	/// <summary>
	/// Views the hash table's first 4 bytes as a float, with no copy.
	/// </summary>
	internal static unsafe float* ViewWrAsFloatPointer(NativeStd.HashTableView* s)
	{
		return (float*)s;
	}

	/// <summary>
	/// Writes the word at offset 4 of self into *_Result and returns _Result.
	/// </summary>
	internal static unsafe NativeStd.ListNodePtr* ReadNextLinkWr(NativeStd.HashTableView* self, NativeStd.ListNodePtr* _Result)
	{
		*((int*)(_Result)) = *((int*)(((long)self) + 4));
		return _Result;
	}

	internal static unsafe NativeStd.ListIteratorRef* ViewAsBbuBlock(NativeStd.ListHeader* s)
	{
		return (NativeStd.ListIteratorRef*)s;
	}

	/// <summary>
	/// Reads the head link at offset 0 that InitSentinelNodeAqd sets.
	/// </summary>
	internal static unsafe NativeStd.ListNodePtr* ReadHeadLinkAqd(NativeStd.ListHeader* self, NativeStd.ListNodePtr* _Result)
	{
		*((int*)(_Result)) = *((int*)(self));
		return _Result;
	}

	/// <summary>
	/// Two-word swap of offsets 0 and 4, matching SwapHeadFieldsApt.
	/// </summary>
	internal static unsafe void SwapHeadFieldsAqd(NativeStd.ListHeader* self, NativeStd.ListHeader* _Right)
	{
		int _Tmp;
		uint _Tmp2;

		_Tmp = *((int*)(self));
		*((int*)(self)) = *((int*)(_Right));
		*((int*)(_Right)) = _Tmp;
		_Tmp2 = ((uint)(*((int*)(((long)self) + 4))));
		*((int*)(((long)self) + 4)) = *((int*)(((long)_Right) + 4));
		*((int*)(((long)_Right) + 4)) = ((int)_Tmp2);
	}

	/// <summary>
	/// Same zero-then-sentinel setup as InitEmptyListApt, but it uses InitSentinelNodeAqd and its
	/// allocator.
	/// </summary>
	internal static unsafe NativeStd.ListHeader* InitEmptyListAqd(NativeStd.ListHeader* self, NativeStd.CursoredBrace* _Al)
	{
		*((int*)(self)) = (0);
		*((int*)(((long)self) + 4)) = (0);
		InitSentinelNodeAqd(self);
		return self;
	}

	/// <summary>
	/// Frees the address at offset 4 of a ControlBlockC if it is nonzero; after
	/// InitEmptyControlBlockC this is a no-op.
	/// </summary>
	internal static unsafe void ReleaseBufferIfAllocatedAf(NativeStd.ControlBlockC* s)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)s + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	/// <summary>
	/// Counterpart for ControlBlockD; a block zeroed by InitEmptyControlBlockD releases nothing.
	/// </summary>
	internal static unsafe void ReleaseBufferIfAllocatedAg(NativeStd.ControlBlockD* s)
	{
		uint _Ptr;

		if ((_Ptr = ((uint)*(int*)((long)s + 4))) != ((uint)0U))
		{
			Deallocate(_Ptr);
		}
	}

	internal static unsafe NativeStd.RawAllocator* ViewAsDxBlock(NativeStd.StorageSource* s)
	{
		return (NativeStd.RawAllocator*)s;
	}

	/// <summary>
	/// Empty body: the byte range is left as it is.
	/// </summary>
	internal static unsafe void EmptyByteRangeDw(NativeStd.NativeByteBuffer* ___0, byte* _First, byte* _Last)
	{
	}

	/// <summary>
	/// Stores __that's address in word 0 and returns self; __that0 is not read.
	/// </summary>
	internal static unsafe NativeStd.ListNodeBase* InitNodeHeadWd(NativeStd.ListNodeBase* self, NativeStd.ListNodeLink* __that, NativeStd.ReleasableA* __that0)
	{
		*((int*)(self)) = ((int)__that);
		return self;
	}

	/// <summary>
	/// Same single-word store as InitNodeHeadWd, for the ListNodeRef types.
	/// </summary>
	internal static unsafe NativeStd.ListNodePtr* InitNodeHeadWe(NativeStd.ListNodePtr* self, NativeStd.ListNodeRef* __that, NativeStd.ReleasableB* __that0)
	{
		*((int*)(self)) = ((int)__that);
		return self;
	}

	internal static unsafe NativeStd.RolesAllocator* ViewAsBafBlockBbw(NativeStd.RolesCast* s)
	{
		return (NativeStd.RolesAllocator*)s;
	}

	internal static unsafe NativeStd.IntAllocator* ViewAsBajBlockBbx(NativeStd.BajCast* s)
	{
		return (NativeStd.IntAllocator*)s;
	}

	internal static unsafe NativeStd.TfAllocator* ViewAsBakBlockBby(NativeStd.BakCast* s)
	{
		return (NativeStd.TfAllocator*)s;
	}

	internal static unsafe NativeStd.ItemAllocator* ViewAsBalBlockBbz(NativeStd.ItemCast* s)
	{
		return (NativeStd.ItemAllocator*)s;
	}

	internal static unsafe NativeStd.LoyaltyDataAllocator* ViewAsBamBlockBca(NativeStd.LoyaltyDataCast* s)
	{
		return (NativeStd.LoyaltyDataAllocator*)s;
	}

	internal static unsafe NativeStd.BlockAllocator* ViewAsBanBlockBcb(NativeStd.BlockCast* s)
	{
		return (NativeStd.BlockAllocator*)s;
	}

	internal static unsafe NativeStd.RrAllocator* ViewAsBaoBlockBcc(NativeStd.BaoCast* s)
	{
		return (NativeStd.RrAllocator*)s;
	}

	internal static unsafe NativeStd.LoyaltyAccountAllocator* ViewAsBaqBlockBcd(NativeStd.LoyaltyAccountCast* s)
	{
		return (NativeStd.LoyaltyAccountAllocator*)s;
	}

	internal static unsafe NativeStd.BasketItemAllocator* ViewAsBarBlockBce(NativeStd.BasketItemCast* s)
	{
		return (NativeStd.BasketItemAllocator*)s;
	}

	internal static unsafe NativeStd.NativeBasIterator* ViewAsBasBlockBcf(NativeStd.NativeBcfTriple* s)
	{
		return (NativeStd.NativeBasIterator*)s;
	}

	internal static unsafe NativeStd.PsAllocator* ViewAsBatBlockBcg(NativeStd.BatCast* s)
	{
		return (NativeStd.PsAllocator*)s;
	}

	internal static unsafe NativeStd.KeyedEntryPromptOptionAllocator* ViewAsBauBlockBch(NativeStd.BauCast* s)
	{
		return (NativeStd.KeyedEntryPromptOptionAllocator*)s;
	}

	internal static unsafe NativeStd.QaAllocator* ViewAsBavBlockBci(NativeStd.BavCast* s)
	{
		return (NativeStd.QaAllocator*)s;
	}

	internal static unsafe NativeStd.PvAllocator* ViewAsBawBlockBcj(NativeStd.BawCast* s)
	{
		return (NativeStd.PvAllocator*)s;
	}

	internal static unsafe NativeStd.PtAllocator* ViewAsBaxBlockBck(NativeStd.BaxCast* s)
	{
		return (NativeStd.PtAllocator*)s;
	}

	internal static unsafe NativeStd.ModifierAllocator* ViewAsBayBlockBcl(NativeStd.ModifierCast* s)
	{
		return (NativeStd.ModifierAllocator*)s;
	}

	internal static unsafe NativeStd.PresentationMethodAllocator* ViewAsBazBlockBcm(NativeStd.BazCast* s)
	{
		return (NativeStd.PresentationMethodAllocator*)s;
	}

	internal static unsafe NativeStd.PendingWorkBlock* ViewAsBbfBlockBcn(NativeStd.PendingWorkBlockCast* s)
	{
		return (NativeStd.PendingWorkBlock*)s;
	}

	/// <summary>
	/// Allocates raw storage for _Count 4-byte elements without initialising it. The limit check
	/// comes before the multiplication, so the byte count cannot wrap.
	/// </summary>
	internal static unsafe NativeStd.ListNodeBase* AllocateWdArray(NativeStd.ListIteratorView* self, uint _Count)
	{
		uint _Bytes;
		void* _Raw;

		// 1073741823 is the largest count for which the count times 4 fits in a uint. One more,
		// 1073741824, would give a product of 2^32, which wraps to 0 and would request no memory
		// at all.
		if (_Count > ((uint)1073741823U))
		{
			ThrowVectorTooLong();
		}

		// Requests of 4096 bytes or more go to AllocateAligned, and smaller nonzero requests go to
		// @new. For example, 1024 elements is 4096 bytes and takes the aligned path, while 1023
		// elements is 4092 bytes and uses @new.
		if ((_Bytes = _Count * 4U) >= 4096U)
		{
			_Raw = AllocateAligned(_Bytes);
		}
		else if (_Bytes != ((uint)0U))
		{
			_Raw = @new(_Bytes);
		}
		else
		{
			// A zero count returns null without calling either allocator.
			_Raw = ((void*)0);
		}

		return ((NativeStd.ListNodeBase*)_Raw);
	}

	internal static unsafe NativeStd.ListAllocatorHolder* ViewAsBbnBlockBco(NativeStd.NodeSource* s)
	{
		return (NativeStd.ListAllocatorHolder*)s;
	}

	/// <summary>
	/// Allocates one 56-byte node and points its words at offsets 0 and 4 at the node itself, so
	/// following either link from it returns to it. It then stores that node as self's head in word
	/// 0. Word 4 of self is not touched.
	/// </summary>
	internal static unsafe void InitSentinelNodeApt(NativeStd.NodeBase* self)
	{
		NativeStd.ListNodeLink* _Newvec;

		// self is viewed as the allocator holder for the allocation. A count of 1 is 56 bytes,
		// which is under 4096, so the node comes from @new.
		_Newvec = AllocateBbiNodes((NativeStd.ListAllocatorHolder*)self, 1U);
		*((int*)(_Newvec)) = ((int)_Newvec);
		*((int*)(((long)_Newvec) + 4)) = ((int)_Newvec);
		*((int*)(self)) = ((int)_Newvec);
	}

	/// <summary>
	/// Same checked 4-byte-element allocation as AllocateWdArray, returning ListNodePtr storage.
	/// </summary>
	internal static unsafe NativeStd.ListNodePtr* AllocateWeArray(NativeStd.ListNodeView* self, uint _Count)
	{
		uint _Bytes;
		void* _Raw;

		// This uses the same 1073741823 limit, so that the count times 4 stays within a uint.
		if (_Count > ((uint)1073741823U))
		{
			ThrowVectorTooLong();
		}

		if ((_Bytes = _Count * 4U) >= 4096U)
		{
			_Raw = AllocateAligned(_Bytes);
		}
		else if (_Bytes != ((uint)0U))
		{
			_Raw = @new(_Bytes);
		}
		else
		{
			_Raw = ((void*)0);
		}

		return ((NativeStd.ListNodePtr*)_Raw);
	}

	internal static unsafe NativeStd.ListIteratorRef* ViewAsBbuBlockBcp(NativeStd.ListIteratorSource2* s)
	{
		return (NativeStd.ListIteratorRef*)s;
	}

	/// <summary>
	/// Same self-linked sentinel setup as InitSentinelNodeApt, using AllocateBbpNodes.
	/// </summary>
	internal static unsafe void InitSentinelNodeAqd(NativeStd.ListHeader* self)
	{
		NativeStd.ListNodeRef* _Newvec;

		_Newvec = AllocateBbpNodes((NativeStd.ListIteratorRef*)self, 1U);
		*((int*)(_Newvec)) = ((int)_Newvec);
		*((int*)(((long)_Newvec) + 4)) = ((int)_Newvec);
		*((int*)(self)) = ((int)_Newvec);
	}

	internal static unsafe float* ViewAycAsFloatPointer(NativeStd.FloatHashView* s)
	{
		return (float*)s;
	}

	/// <summary>
	/// Allocates uninitialised storage for _Count nodes of 56 bytes each.
	/// </summary>
	internal static unsafe NativeStd.ListNodeLink* AllocateBbiNodes(NativeStd.ListAllocatorHolder* self, uint _Count)
	{
		uint _Bytes;
		void* _Raw;

		// 76695844 times 56 is 4294967264, which still fits in a uint. 76695845 times 56 is
		// 4294967320, which exceeds 4294967295, so any larger count is rejected before the
		// multiplication.
		if (_Count > ((uint)76695844U))
		{
			ThrowVectorTooLong();
		}

		// The 4096-byte threshold decides the path: 73 nodes take 4088 bytes through @new, while
		// 74 nodes take 4144 bytes through AllocateAligned.
		if ((_Bytes = _Count * 56U) >= 4096U)
		{
			_Raw = AllocateAligned(_Bytes);
		}
		else if (_Bytes != ((uint)0U))
		{
			_Raw = @new(_Bytes);
		}
		else
		{
			_Raw = ((void*)0);
		}

		return ((NativeStd.ListNodeLink*)_Raw);
	}

	/// <summary>
	/// Same 56-byte node allocation, with the same limits and the same size threshold as
	/// AllocateBbiNodes.
	/// </summary>
	internal static unsafe NativeStd.ListNodeRef* AllocateBbpNodes(NativeStd.ListIteratorRef* self, uint _Count)
	{
		uint _Bytes;
		void* _Raw;

		if (_Count > ((uint)76695844U))
		{
			ThrowVectorTooLong();
		}

		if ((_Bytes = _Count * 56U) >= 4096U)
		{
			_Raw = AllocateAligned(_Bytes);
		}
		else if (_Bytes != ((uint)0U))
		{
			_Raw = @new(_Bytes);
		}
		else
		{
			_Raw = ((void*)0);
		}

		return ((NativeStd.ListNodeRef*)_Raw);
	}

	/// <summary>
	/// Computes the 32-bit FNV-1a hash of _Count bytes. It starts from the offset basis 2166136261,
	/// and for each byte it XORs the byte in and then multiplies by the prime 16777619. A count of
	/// 0 returns the offset basis unchanged.
	/// </summary>
	internal static unsafe uint ComputeFnv1aHash(sbyte* _First, uint _Count)
	{
		uint _Val;
		uint _Idx;

		for (_Val = 2166136261U, _Idx = 0U; _Idx < _Count; ++_Idx)
		{
			// The (byte) cast makes negative sbyte values count as 128 to 255 instead of being
			// sign-extended. The multiplication wraps modulo 2^32 under C#'s default unchecked
			// arithmetic. XORing before multiplying is what separates FNV-1a from FNV-1, and the
			// order changes every result.
			_Val = (((uint)(byte)_First[_Idx]) ^ _Val) * 16777619U;
		}

		return _Val;
	}

	/// <summary>
	/// Returns the 32-bit address stored at offset 0 as a typed pointer. No null check is made, so
	/// a zero word comes back as a null pointer.
	/// </summary>
	internal static unsafe fenlezo.AccessibilityModeStatus* ReadManagedAccessibilityModeStatus(NativeStd.SealedVector* _Right)
	{
		return (fenlezo.AccessibilityModeStatus*)(*((int*)(_Right)));
	}

	/// <summary>
	/// The byte at offset 24 is the presence flag. When it is zero, null is returned without
	/// reading any string data; otherwise the same address is read as a NativeString, which relies
	/// on the string being at offset 0.
	/// </summary>
	internal static unsafe string ReadNativeStringOrNull(NativeStd.NativeOptionalString* native)
	{
		if (*((byte*)((long)native + 24)) == 0)
		{
			return null;
		}

		return ReadUtf8String((NativeStd.NativeString*)native);
	}

	/// <summary>
	/// A wrapper is created only when the first word is nonzero, and each call creates a new
	/// object. A zero word gives null, so callers see a missing value as null rather than as an
	/// empty wrapper.
	/// </summary>
	internal static unsafe FenleZo.AccessibilityModeStatus WrapAccessibilityModeStatus(NativeStd.SealedVector* native)
	{
		return ((((int)*((int*)(native))) != 0)) ? (new FenleZo.AccessibilityModeStatus(native)) : (null);
	}

	internal static unsafe fenlezo.AccessibilityManager* ReadManagedAccessibilityManager(NativeStd.KeyedMarker* _Right)
	{
		return (fenlezo.AccessibilityManager*)(*((int*)(_Right)));
	}

	internal static unsafe int* PassThroughIntPointer(int* __arg)
	{
		return ((int*)(__arg));
	}

	/// <summary>
	/// Same nonzero-first-word test as WrapAccessibilityModeStatus, for AmountAdjustment.
	/// </summary>
	internal static unsafe FenleZo.AmountAdjustment WrapAmountAdjustment(NativeStd.MxItem* native)
	{
		return ((((int)*((int*)(native))) != 0)) ? (new FenleZo.AmountAdjustment(native)) : (null);
	}

	internal static unsafe fenlezo.AmountAdjustment* ReadManagedAmountAdjustment(NativeStd.MxItem* _Right)
	{
		return (fenlezo.AmountAdjustment*)(*((int*)(_Right)));
	}

	internal static unsafe fenlezo.StatusType* PassThroughStatusTypePointer(fenlezo.StatusType* __arg)
	{
		return ((fenlezo.StatusType*)(__arg));
	}

	/// <summary>
	/// A plain enum cast that depends on both enums sharing numeric values. A native value with no
	/// matching named member passes through as an unnamed value instead of failing.
	/// </summary>
	internal static FenleZo.StatusType ConvertStatusTypeToSdk(fenlezo.StatusType _Mev)
	{
		return ((FenleZo.StatusType)_Mev);
	}

	/// <summary>
	/// Writes the 4-byte value at offset 0 and sets the presence byte at offset 4 to 1, overwriting
	/// any earlier value; self is returned for chaining.
	/// </summary>
	internal static unsafe NativeStd.StatusTypeBuffer* AssignStatusTypeOptional(NativeStd.StatusTypeBuffer* self, fenlezo.StatusType* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.StatusType ConvertStatusTypeFromSdk(FenleZo.StatusType _Der)
	{
		return ((fenlezo.StatusType)_Der);
	}

	internal static unsafe fenlezo.CommerceResponse* ReadManagedCommerceResponse(NativeStd.NativeCommerceResponse* _Right)
	{
		return (fenlezo.CommerceResponse*)(*((int*)(_Right)));
	}

	internal static FenleZo.AccountType ConvertAccountTypeToSdk(fenlezo.AccountType _Mev)
	{
		return ((FenleZo.AccountType)_Mev);
	}

	/// <summary>
	/// Same value-plus-flag write as AssignStatusTypeOptional, with the flag byte at offset 4.
	/// </summary>
	internal static unsafe NativeStd.AccountTypeBuffer* AssignAccountTypeOptional(NativeStd.AccountTypeBuffer* self, fenlezo.AccountType* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.AccountType ConvertAccountTypeFromSdk(FenleZo.AccountType _Der)
	{
		return ((fenlezo.AccountType)_Der);
	}

	internal static unsafe fenlezo.AmountTotals* ReadManagedAmountTotals(NativeStd.NativeAmountTotals* _Right)
	{
		return (fenlezo.AmountTotals*)(*((int*)(_Right)));
	}

	/// <summary>
	/// Returns null when the native first word is zero; otherwise returns a new AmountTotals
	/// wrapper around the same native memory.
	/// </summary>
	internal static unsafe FenleZo.AmountTotals WrapAmountTotals(NativeStd.NativeAmountTotals* native)
	{
		return ((((int)*((int*)(native))) != 0)) ? (new FenleZo.AmountTotals(native)) : (null);
	}

	internal static FenleZo.AuthorizationMethod ConvertAuthorizationMethodToSdk(fenlezo.AuthorizationMethod _Mev)
	{
		return ((FenleZo.AuthorizationMethod)_Mev);
	}

	/// <summary>
	/// Copies the value and marks it present by setting offset 4 to 1.
	/// </summary>
	internal static unsafe NativeStd.AuthorizationMethodBuffer* AssignAuthorizationMethodOptional(NativeStd.AuthorizationMethodBuffer* self, fenlezo.AuthorizationMethod* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.AuthorizationMethod ConvertAuthorizationMethodFromSdk(FenleZo.AuthorizationMethod _Der)
	{
		return ((fenlezo.AuthorizationMethod)_Der);
	}

	internal static FenleZo.AuthorizationResult ConvertAuthorizationResultToSdk(fenlezo.AuthorizationResult _Mev)
	{
		return ((FenleZo.AuthorizationResult)_Mev);
	}

	/// <summary>
	/// Same optional assignment for AuthorizationResult.
	/// </summary>
	internal static unsafe NativeStd.AuthorizationResultBuffer* AssignAuthorizationResultOptional(NativeStd.AuthorizationResultBuffer* self, fenlezo.AuthorizationResult* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.AuthorizationResult ConvertAuthorizationResultFromSdk(FenleZo.AuthorizationResult _Der)
	{
		return ((fenlezo.AuthorizationResult)_Der);
	}

	internal static unsafe NativeStd.NativeOptionalString* PassThroughNativeStringPointer(NativeStd.NativeOptionalString* _Arg)
	{
		return ((NativeStd.NativeOptionalString*)(_Arg));
	}

	internal static FenleZo.Cvv2Result ConvertCvv2ResultFromNative(fenlezo.Cvv2Result _Mev)
	{
		return ((FenleZo.Cvv2Result)_Mev);
	}

	/// <summary>
	/// Sets the Cvv2Result value and its presence flag in one call.
	/// </summary>
	internal static unsafe NativeStd.Cvv2ResultBuffer* AssignCvv2ResultOptional(NativeStd.Cvv2ResultBuffer* self, fenlezo.Cvv2Result* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static FenleZo.PresentationMethod ConvertPresentationMethodToSdk(fenlezo.PresentationMethod _Mev)
	{
		return ((FenleZo.PresentationMethod)_Mev);
	}

	/// <summary>
	/// Same optional assignment pattern for PresentationMethod.
	/// </summary>
	internal static unsafe NativeStd.NativeNt* AssignPresentationMethodOptional(NativeStd.NativeNt* self, fenlezo.PresentationMethod* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.PresentationMethod ConvertPresentationMethodFromSdk(FenleZo.PresentationMethod _Der)
	{
		return ((fenlezo.PresentationMethod)_Der);
	}

	internal static unsafe NativeStd.NativeString* PassThroughNativeStringPointerCy(NativeStd.NativeString* __arg)
	{
		return ((NativeStd.NativeString*)(__arg));
	}

	internal static unsafe fenlezo.TokenType* PassThroughTokenTypePointer(fenlezo.TokenType* __arg)
	{
		return ((fenlezo.TokenType*)(__arg));
	}

	internal static unsafe NativeStd.NativeCommandBlock* PassThroughStringToStringMapPointer(NativeStd.NativeCommandBlock* __arg)
	{
		return ((NativeStd.NativeCommandBlock*)(__arg));
	}

	internal static unsafe bool* PassThroughBoolPointer(bool* __arg)
	{
		return ((bool*)(__arg));
	}

	/// <summary>
	/// Copies only when the source's flag byte at offset 32 is set, and then sets self's flag. When
	/// the source is empty, self is left exactly as it was, including any map it already held.
	/// </summary>
	internal static unsafe void AssignOptionalStringMap(NativeStd.HashTableSource* self, NativeStd.HashTableSource* _Right)
	{
		if ((*((byte*)((long)_Right + 32))) != 0)
		{
			CopyHashTable(((NativeStd.HashTableHeader*)(self)), ((NativeStd.HashTableHeader*)(_Right)));
			*((sbyte*)((long)self + 32)) = (1);
		}
	}

	internal static FenleZo.TokenType ConvertTokenTypeFromNative(fenlezo.TokenType _Mev)
	{
		return ((FenleZo.TokenType)_Mev);
	}

	/// <summary>
	/// Writes the token type and sets its presence byte at offset 4.
	/// </summary>
	internal static unsafe NativeStd.NativeNv* AssignTokenTypeOptional(NativeStd.NativeNv* self, fenlezo.TokenType* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.TokenType ConvertTokenTypeFromSdk(FenleZo.TokenType _Der)
	{
		return ((fenlezo.TokenType)_Der);
	}

	/// <summary>
	/// A zero flag byte at offset 32 returns null; otherwise the map stored at offset 0 is
	/// converted by ToManagedStringMap.
	/// </summary>
	internal static unsafe FenleZo.StringToStringMap ReadManagedStringToStringMap(NativeStd.NativeCommandBlock* native)
	{
		if ((*((byte*)((long)native + 32))) == 0)
		{
			return null;
		}

		return ToManagedStringMap(((NativeStd.NativeStringMap*)native));
	}

	internal static FenleZo.TokenizationMethod ConvertTokenizationMethodToSdk(fenlezo.TokenizationMethod _Mev)
	{
		return ((FenleZo.TokenizationMethod)_Mev);
	}

	/// <summary>
	/// Same value-plus-flag assignment for TokenizationMethod.
	/// </summary>
	internal static unsafe NativeStd.TokenizationMethodBuffer* AssignTokenizationMethodOptional(NativeStd.TokenizationMethodBuffer* self, fenlezo.TokenizationMethod* __arg)
	{
		*((int*)(self)) = *((int*)(__arg));
		*((sbyte*)((long)self + 4)) = (1);
		return self;
	}

	internal static fenlezo.TokenizationMethod ConvertTokenizationMethodFromSdk(FenleZo.TokenizationMethod _Der)
	{
		return ((fenlezo.TokenizationMethod)_Der);
	}

	/// <summary>
	/// Returns val unchanged.
	/// </summary>
	internal static sbyte PassThroughSByte(sbyte val)
	{
		return val;
	}
}
