/*
 * Converts commerce values between managed wrapper types and the native memory blocks that hold
 * them, in both directions. Object readers such as ReadDonation treat the first 32-bit word of a
 * native block as the pointer to the underlying object, return null when it is zero and otherwise
 * build the wrapper around the block; the matching Get...Native helper returns that same pointer.
 * Optional enums are a 4-byte value followed by a presence byte at offset 4, and the Write helpers
 * fill both. Vector readers walk a begin/end pointer pair stored at offsets 0 and 4, with a fixed
 * element stride per type, into a List or a pre-sized array. Enum conversions are numeric casts,
 * and the PassNative helpers return their pointer argument unchanged.
 */
using System;
using System.Collections.Generic;
using FenleZo;

internal unsafe partial class Module1
{
    /// <summary>
    /// Writes an optional TransactionType into its native slot, a 4-byte enum value followed by a
    /// presence byte at offset 4. It returns the same target pointer so a caller can pass the
    /// call's result straight on as an argument.
    /// </summary>
    internal static NativeStd.NativeTransactionType* WriteNullableTransactionType(NativeStd.NativeTransactionType* target, TransactionType? managed)
    {
        // A null input only clears the presence byte and leaves the value word as it was, so a
        // reader must test the byte at offset 4 before trusting the value at offset 0.
        if (managed == null)
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
        *(int*)target = (int)managed.Value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Tests the block's first word, which is the same field GetDonationNative reads as the object
    /// pointer; a zero word gives null instead of a wrapper around no object.
    /// </summary>
    internal static Donation ReadDonation(NativeStd.NativeDonation* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        // The constructor receives the block address itself, not the object pointer stored in its
        // first field.
        return new Donation(native);
    }

    /// <summary>
    /// Reinterprets the block's first field as a pointer to the wrapped native donation. For a
    /// block on which ReadDonation returns null, this gives a null pointer.
    /// </summary>
    internal static fenlezo.Donation* GetDonationNative(NativeStd.NativeDonation* pointer)
    {
        return *(fenlezo.Donation**)pointer;
    }

    /// <summary>
    /// Uses the same zero-first-word test as ReadDonation, applied to a modifier block.
    /// </summary>
    internal static Modifier ReadModifier(NativeStd.NativeModifier* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new Modifier(native);
    }

    /// <summary>
    /// Returns the object pointer held in the first field of the modifier block, the same word
    /// ReadModifier tests.
    /// </summary>
    internal static fenlezo.Modifier* GetModifierNative(NativeStd.NativeModifier* pointer)
    {
        return *(fenlezo.Modifier**)pointer;
    }

    /// <summary>
    /// Returns null for a merchandise block whose first word is zero; otherwise it wraps the block.
    /// </summary>
    internal static Merchandise ReadMerchandise(NativeStd.NativeMerchandise* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new Merchandise(native);
    }

    internal static fenlezo.Merchandise* GetMerchandiseNative(NativeStd.NativeMerchandise* pointer)
    {
        return *(fenlezo.Merchandise**)pointer;
    }

    /// <summary>
    /// Builds a growable list from a native vector whose begin and end pointers sit at offsets 0
    /// and 4. Elements are 8-byte blocks, so a vector spanning 24 bytes yields three entries.
    /// </summary>
    internal static System.Collections.Generic.IList<Modifier> ReadModifierList(NativeStd.NativeModifierVector* list)
    {
        var ___List = new System.Collections.Generic.List<Modifier>();
        {
            var DataPointer = *(NativeStd.NativeModifier**)list;
            var DataPointerEnd = *(NativeStd.NativeModifier**)((nint)list + 4);
            // The loop ends on pointer equality with the end, so an empty vector, where begin
            // equals end, gives an empty list and no element is read.
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeModifier*)((nint)DataPointer + 8))
            {
                Modifier _tmp;
                // Each 8-byte element carries its own first-word pointer. A zero word adds null at
                // that position, so list indices stay aligned with positions in the native vector.
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Modifier(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    /// <summary>
    /// This is the array form of ReadModifierList. It sizes the array up front from the byte
    /// distance between end and begin, then fills it with the same per-element presence test.
    /// </summary>
    internal static Modifier[] ReadModifierArray(NativeStd.NativeModifierVector* array)
    {
        // Shifting right by 3 divides by the 8-byte element size. For begin at 1000 and end at
        // 1040, the count is 40 >> 3 = 5.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new Modifier[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativeModifier**)array;
            var DataPointerEnd = *(NativeStd.NativeModifier**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeModifier*)((nint)DataPointer + 8))
            {
                Modifier _tmp;
                // As in the list form, an element whose first word is zero becomes a null slot,
                // not a skipped one.
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Modifier(DataPointer);
                }
                // i advances in step with DataPointer, so slot i holds the element found at begin
                // plus i times 8 bytes.
                __ret[i] = (Modifier)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// This is a numeric cast between the native and managed enum types with no range check. A
    /// value that has no named member on the managed side passes through as its raw number.
    /// </summary>
    internal static OfferStatus ToOfferStatus(fenlezo.OfferStatus managed)
    {
        return (OfferStatus) managed;
    }

    /// <summary>
    /// Copies a present native status into an optional slot. The 4-byte value is copied bit for bit
    /// and the presence byte at offset 4 is always set to 1.
    /// </summary>
    internal static NativeStd.NativeNullableOfferStatus* WriteOfferStatus(NativeStd.NativeNullableOfferStatus* target, fenlezo.OfferStatus* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// This is the reverse of ToOfferStatus, again a plain numeric cast.
    /// </summary>
    internal static fenlezo.OfferStatus ToNativeOfferStatus(OfferStatus managed)
    {
        return (fenlezo.OfferStatus) managed;
    }

    /// <summary>
    /// Casts the native OfferType to the managed enum by its numeric value.
    /// </summary>
    internal static OfferType ToOfferType(fenlezo.OfferType managed)
    {
        return (OfferType) managed;
    }

    /// <summary>
    /// Works like WriteOfferStatus: it copies the 4-byte type and marks the optional slot present.
    /// </summary>
    internal static NativeStd.NativeNullableOfferType* WriteOfferType(NativeStd.NativeNullableOfferType* target, fenlezo.OfferType* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.OfferType ToNativeOfferType(OfferType managed)
    {
        return (fenlezo.OfferType) managed;
    }

    /// <summary>
    /// Offers are held in NativeBlockOne blocks. A zero first word gives null, and any other value
    /// wraps the block.
    /// </summary>
    internal static Offer ReadOffer(NativeStd.NativeBlockOne* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new Offer(native);
    }

    /// <summary>
    /// Reads the first field of a NativeBlockOne as the native offer pointer, the word ReadOffer
    /// tests.
    /// </summary>
    internal static fenlezo.Offer* GetOfferNative(NativeStd.NativeBlockOne* pointer)
    {
        return *(fenlezo.Offer**)pointer;
    }

    /// <summary>
    /// Checks the presence byte at offset 4 first. Only when that byte is non-zero is the 4-byte
    /// value at offset 0 cast to OfferStatus, so stale value bits in an absent slot are never
    /// returned.
    /// </summary>
    internal static OfferStatus? ReadNullableOfferStatus(NativeStd.NativeNullableOfferStatus* native)
    {
        var __ret = ((bool)(((*(byte*)((nint)native + 4)) != 0) ? true : false));
        if (!((__ret)))
        {
            return null;
        }
        return (OfferStatus?)(OfferStatus) (*(int*)native);
    }

    /// <summary>
    /// This mirrors ReadNullableOfferStatus. A present value writes both fields, while null clears
    /// only the presence byte.
    /// </summary>
    internal static NativeStd.NativeNullableOfferStatus* WriteNullableOfferStatus(NativeStd.NativeNullableOfferStatus* target, OfferStatus? managed)
    {
        if (managed == null)
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
        *(int*)target = (int)managed.Value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Uses the same presence-byte test as ReadNullableOfferStatus, for OfferType.
    /// </summary>
    internal static OfferType? ReadNullableOfferType(NativeStd.NativeNullableOfferType* native)
    {
        var __ret = ((bool)(((*(byte*)((nint)native + 4)) != 0) ? true : false));
        if (!((__ret)))
        {
            return null;
        }
        return (OfferType?)(OfferType) (*(int*)native);
    }

    /// <summary>
    /// Null clears the presence byte; a value writes the int at offset 0 and sets the byte to 1.
    /// </summary>
    internal static NativeStd.NativeNullableOfferType* WriteNullableOfferType(NativeStd.NativeNullableOfferType* target, OfferType? managed)
    {
        if (managed == null)
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
        *(int*)target = (int)managed.Value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Wraps a basket block only when its first word is non-zero.
    /// </summary>
    internal static Basket ReadBasket(NativeStd.NativeBasket* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new Basket(native);
    }

    /// <summary>
    /// Returns the basket object pointer stored in the block's first field.
    /// </summary>
    internal static fenlezo.Basket* GetBasketNative(NativeStd.NativeBasket* pointer)
    {
        return *(fenlezo.Basket**)pointer;
    }

    /// <summary>
    /// Walks the donation vector the same way as ReadModifierList: 8-byte blocks, with null kept in
    /// place for a zero first word.
    /// </summary>
    internal static System.Collections.Generic.IList<Donation> ReadDonationList(NativeStd.NativeDonationVector* list)
    {
        var ___List = new System.Collections.Generic.List<Donation>();
        {
            var DataPointer = *(NativeStd.NativeDonation**)list;
            var DataPointerEnd = *(NativeStd.NativeDonation**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeDonation*)((nint)DataPointer + 8))
            {
                Donation _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Donation(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static Donation[] ReadDonationArray(NativeStd.NativeDonationVector* array)
    {
        // Counts 8-byte donation blocks. A span of 16 bytes gives an array of length 2.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new Donation[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativeDonation**)array;
            var DataPointerEnd = *(NativeStd.NativeDonation**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeDonation*)((nint)DataPointer + 8))
            {
                Donation _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Donation(DataPointer);
                }
                __ret[i] = (Donation)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Builds a merchandise list from 8-byte blocks between the begin and end pointers.
    /// </summary>
    internal static System.Collections.Generic.IList<Merchandise> ReadMerchandiseList(NativeStd.NativeMerchandiseVector* list)
    {
        var ___List = new System.Collections.Generic.List<Merchandise>();
        {
            var DataPointer = *(NativeStd.NativeMerchandise**)list;
            var DataPointerEnd = *(NativeStd.NativeMerchandise**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeMerchandise*)((nint)DataPointer + 8))
            {
                Merchandise _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Merchandise(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static Merchandise[] ReadMerchandiseArray(NativeStd.NativeMerchandiseVector* array)
    {
        // Computes the same byte-span-over-8 count used by the other wrapper arrays.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new Merchandise[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativeMerchandise**)array;
            var DataPointerEnd = *(NativeStd.NativeMerchandise**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeMerchandise*)((nint)DataPointer + 8))
            {
                Merchandise _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Merchandise(DataPointer);
                }
                __ret[i] = (Merchandise)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Offer elements are NativeBlockOne blocks, the layout ReadOffer and GetOfferNative use.
    /// </summary>
    internal static System.Collections.Generic.IList<Offer> ReadOfferList(NativeStd.NativeOfferVector* list)
    {
        var ___List = new System.Collections.Generic.List<Offer>();
        {
            var DataPointer = *(NativeStd.NativeBlockOne**)list;
            var DataPointerEnd = *(NativeStd.NativeBlockOne**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeBlockOne*)((nint)DataPointer + 8))
            {
                Offer _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Offer(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static Offer[] ReadOfferArray(NativeStd.NativeOfferVector* array)
    {
        // The array length is the byte span shifted right by 3, one slot per 8-byte offer block.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new Offer[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativeBlockOne**)array;
            var DataPointerEnd = *(NativeStd.NativeBlockOne**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeBlockOne*)((nint)DataPointer + 8))
            {
                Offer _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Offer(DataPointer);
                }
                __ret[i] = (Offer)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Casts by numeric value, with no check that the value names a member.
    /// </summary>
    internal static KeyedEntryPromptOption ToKeyedEntryPromptOption(fenlezo.KeyedEntryPromptOption managed)
    {
        return (KeyedEntryPromptOption) managed;
    }

    /// <summary>
    /// Marks the slot at offset 4 as present after copying the 4-byte option value.
    /// </summary>
    internal static NativeStd.NativeKeyedEntryPromptOption* WriteKeyedEntryPromptOption(NativeStd.NativeKeyedEntryPromptOption* target, fenlezo.KeyedEntryPromptOption* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.KeyedEntryPromptOption ToNativeKeyedEntryPromptOption(KeyedEntryPromptOption managed)
    {
        return (fenlezo.KeyedEntryPromptOption) managed;
    }

    /// <summary>
    /// Performs a numeric enum cast from native to managed OriginatorType.
    /// </summary>
    internal static OriginatorType ToOriginatorType(fenlezo.OriginatorType managed)
    {
        return (OriginatorType) managed;
    }

    /// <summary>
    /// Writes the originator type into an optional slot and always sets the presence byte to 1.
    /// </summary>
    internal static NativeStd.NativeNullableOriginatorType* WriteOriginatorType(NativeStd.NativeNullableOriginatorType* target, fenlezo.OriginatorType* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.OriginatorType ToNativeOriginatorType(OriginatorType managed)
    {
        return (fenlezo.OriginatorType) managed;
    }

    /// <summary>
    /// Transactions are held in NativeBlockThree blocks, with the same zero-first-word null rule.
    /// </summary>
    internal static Transaction ReadTransaction(NativeStd.NativeBlockThree* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new Transaction(native);
    }

    /// <summary>
    /// Returns the transaction object pointer from the first field of the NativeBlockThree.
    /// </summary>
    internal static fenlezo.Transaction* GetTransactionNative(NativeStd.NativeBlockThree* pointer)
    {
        return *(fenlezo.Transaction**)pointer;
    }

    /// <summary>
    /// Elements here are raw 4-byte enum values, not wrapper blocks, so there is no presence test
    /// and the stride is 4 bytes.
    /// </summary>
    internal static System.Collections.Generic.IList<KeyedEntryPromptOption> ReadKeyedEntryPromptOptionList(NativeStd.KeyedEntryPromptOptionVector* list)
    {
        var ___List = new System.Collections.Generic.List<KeyedEntryPromptOption>();
        {
            var DataPointer = *(fenlezo.KeyedEntryPromptOption**)list;
            var DataPointerEnd = *(fenlezo.KeyedEntryPromptOption**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (fenlezo.KeyedEntryPromptOption*)((nint)DataPointer + 4))
            {
                // Each int is cast straight to the enum, so this list never contains null.
                ___List.Add((KeyedEntryPromptOption) (*(int*)DataPointer));
            }
        }
        return ___List;
    }

    internal static KeyedEntryPromptOption[] ReadKeyedEntryPromptOptionArray(NativeStd.KeyedEntryPromptOptionVector* array)
    {
        // Shifting by 2 divides by the 4-byte element size; a 12-byte span gives three options.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 2);
        var __ret = new KeyedEntryPromptOption[Count];
        {
            var i = (int)(0);
            var DataPointer = *(fenlezo.KeyedEntryPromptOption**)array;
            var DataPointerEnd = *(fenlezo.KeyedEntryPromptOption**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (fenlezo.KeyedEntryPromptOption*)((nint)DataPointer + 4))
            {
                __ret[i] = (KeyedEntryPromptOption)((KeyedEntryPromptOption) (*(int*)DataPointer));
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Returns null when the presence byte at offset 4 is zero; otherwise it casts the int at
    /// offset 0.
    /// </summary>
    internal static OriginatorType? ReadNullableOriginatorType(NativeStd.NativeNullableOriginatorType* native)
    {
        var __ret = ((bool)(((*(byte*)((nint)native + 4)) != 0) ? true : false));
        if (!((__ret)))
        {
            return null;
        }
        return (OriginatorType?)(OriginatorType) (*(int*)native);
    }

    /// <summary>
    /// Null leaves the value word untouched and writes only a zero presence byte.
    /// </summary>
    internal static NativeStd.NativeNullableOriginatorType* WriteNullableOriginatorType(NativeStd.NativeNullableOriginatorType* target, OriginatorType? managed)
    {
        if (managed == null)
        {
            *(sbyte*)((nint)target + 4) = 0;
            return target;
        }
        *(int*)target = (int)managed.Value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Wraps each 8-byte payment block, or adds null at that position when the block's first word
    /// is zero.
    /// </summary>
    internal static System.Collections.Generic.IList<Payment> ReadPaymentList(NativeStd.NativePaymentVector* list)
    {
        var ___List = new System.Collections.Generic.List<Payment>();
        {
            var DataPointer = *(NativeStd.NativePayment**)list;
            var DataPointerEnd = *(NativeStd.NativePayment**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativePayment*)((nint)DataPointer + 8))
            {
                Payment _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Payment(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static Payment[] ReadPaymentArray(NativeStd.NativePaymentVector* array)
    {
        // Payment blocks are 8 bytes apart, so the shift by 3 gives the element count.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new Payment[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativePayment**)array;
            var DataPointerEnd = *(NativeStd.NativePayment**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativePayment*)((nint)DataPointer + 8))
            {
                Payment _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new Payment(DataPointer);
                }
                __ret[i] = (Payment)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Returns null for a zero first word, and otherwise a CommerceResponse around the block.
    /// </summary>
    internal static CommerceResponse ReadCommerceResponse(NativeStd.NativeCommerceResponse* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new CommerceResponse(native);
    }

    /// <summary>
    /// Reads the first field of a NativeBlockFour as the native TransactionEventResponse pointer,
    /// the same word ReadTransactionEventResponse tests.
    /// </summary>
    internal static fenlezo.TransactionEventResponse* GetTransactionEventResponseNative(NativeStd.NativeBlockFour* pointer)
    {
        return *(fenlezo.TransactionEventResponse**)pointer;
    }

    /// <summary>
    /// Wraps a NativeBlockFour only when its first word is non-zero.
    /// </summary>
    internal static TransactionEventResponse ReadTransactionEventResponse(NativeStd.NativeBlockFour* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new TransactionEventResponse(native);
    }

    /// <summary>
    /// Returns the native response pointer held in the block's first field.
    /// </summary>
    internal static fenlezo.AmountAdjustedEventResponse* GetAmountAdjustedEventResponseNative(NativeStd.NativeAmountAdjustedEventResponse* pointer)
    {
        return *(fenlezo.AmountAdjustedEventResponse**)pointer;
    }

    /// <summary>
    /// Returns the native event pointer held in the block's first field.
    /// </summary>
    internal static fenlezo.AmountAdjustedEvent* GetAmountAdjustedEventNative(NativeStd.NativeAmountAdjustedEvent* pointer)
    {
        return *(fenlezo.AmountAdjustedEvent**)pointer;
    }

    /// <summary>
    /// Applies the same presence rule as ReadDonation: a zero first word gives null.
    /// </summary>
    internal static AmountAdjustedEventResponse ReadAmountAdjustedEventResponse(NativeStd.NativeAmountAdjustedEventResponse* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new AmountAdjustedEventResponse(native);
    }

    /// <summary>
    /// Elements are 8-byte MxItem blocks. Each is wrapped as an AmountAdjustment, or added as null
    /// when its first word is zero.
    /// </summary>
    internal static System.Collections.Generic.IList<AmountAdjustment> ReadAmountAdjustmentList(NativeStd.AmuBlockTarget* list)
    {
        var ___List = new System.Collections.Generic.List<AmountAdjustment>();
        {
            var DataPointer = *(NativeStd.MxItem**)list;
            var DataPointerEnd = *(NativeStd.MxItem**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.MxItem*)((nint)DataPointer + 8))
            {
                AmountAdjustment _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new AmountAdjustment(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static AmountAdjustment[] ReadAmountAdjustmentArray(NativeStd.AmuBlockTarget* array)
    {
        // Computes the array length from the byte span shifted right by 3; for example, 32 bytes
        // gives four adjustments.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new AmountAdjustment[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.MxItem**)array;
            var DataPointerEnd = *(NativeStd.MxItem**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.MxItem*)((nint)DataPointer + 8))
            {
                AmountAdjustment _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new AmountAdjustment(DataPointer);
                }
                __ret[i] = (AmountAdjustment)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    /// <summary>
    /// Wraps a basket adjustment block unless its first word is zero.
    /// </summary>
    internal static BasketAdjustment ReadBasketAdjustment(NativeStd.NativeBasketAdjustment* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new BasketAdjustment(native);
    }

    /// <summary>
    /// Returns the adjustment object pointer from the block's first field.
    /// </summary>
    internal static fenlezo.BasketAdjustment* GetBasketAdjustmentNative(NativeStd.NativeBasketAdjustment* pointer)
    {
        return *(fenlezo.BasketAdjustment**)pointer;
    }

    internal static fenlezo.BasketAdjustedEventResponse* GetBasketAdjustedEventResponseNative(NativeStd.NativeBasketAdjustedEventResponse* pointer)
    {
        return *(fenlezo.BasketAdjustedEventResponse**)pointer;
    }

    internal static fenlezo.BasketAdjustedEvent* GetBasketAdjustedEventNative(NativeStd.NativeBasketAdjustedEvent* pointer)
    {
        return *(fenlezo.BasketAdjustedEvent**)pointer;
    }

    /// <summary>
    /// Returns null for a zero first word, and otherwise the response wrapper.
    /// </summary>
    internal static BasketAdjustedEventResponse ReadBasketAdjustedEventResponse(NativeStd.NativeBasketAdjustedEventResponse* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new BasketAdjustedEventResponse(native);
    }

    /// <summary>
    /// Casts by numeric value, so a native action with no managed member keeps its number.
    /// </summary>
    internal static BasketAction ToBasketAction(fenlezo.BasketAction managed)
    {
        return (BasketAction) managed;
    }

    /// <summary>
    /// Copies the action's 4-byte value and sets the byte at offset 4 to 1.
    /// </summary>
    internal static NativeStd.NativeBasketAction* WriteBasketAction(NativeStd.NativeBasketAction* target, fenlezo.BasketAction* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Wraps a basket item block when its first-word pointer is non-zero.
    /// </summary>
    internal static BasketItem ReadBasketItem(NativeStd.NativeBasketItem* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new BasketItem(native);
    }

    internal static fenlezo.BasketItem* GetBasketItemNative(NativeStd.NativeBasketItem* pointer)
    {
        return *(fenlezo.BasketItem**)pointer;
    }

    /// <summary>
    /// Performs a numeric enum cast from native to managed ItemType.
    /// </summary>
    internal static ItemType ToItemType(fenlezo.ItemType managed)
    {
        return (ItemType) managed;
    }

    /// <summary>
    /// Copies the item type into the slot and marks it present at offset 4.
    /// </summary>
    internal static NativeStd.NativeItemType* WriteItemType(NativeStd.NativeItemType* target, fenlezo.ItemType* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.BasketEvent* GetBasketEventNative(NativeStd.NativeBasketEvent* pointer)
    {
        return *(fenlezo.BasketEvent**)pointer;
    }

    /// <summary>
    /// The vector parameter is a LoyaltyAccountBuffer, but its elements are read as 8-byte
    /// NativeBasketItem blocks.
    /// </summary>
    internal static System.Collections.Generic.IList<BasketItem> ReadBasketItemList(NativeStd.LoyaltyAccountBuffer* list)
    {
        var ___List = new System.Collections.Generic.List<BasketItem>();
        {
            var DataPointer = *(NativeStd.NativeBasketItem**)list;
            var DataPointerEnd = *(NativeStd.NativeBasketItem**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeBasketItem*)((nint)DataPointer + 8))
            {
                BasketItem _tmp;
                var __ret = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__ret)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new BasketItem(DataPointer);
                }
                ___List.Add(_tmp);
            }
        }
        return ___List;
    }

    internal static BasketItem[] ReadBasketItemArray(NativeStd.LoyaltyAccountBuffer* array)
    {
        // Counts 8-byte basket item blocks from the byte span; 40 bytes gives five items.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 3);
        var __ret = new BasketItem[Count];
        {
            var i = (int)(0);
            var DataPointer = *(NativeStd.NativeBasketItem**)array;
            var DataPointerEnd = *(NativeStd.NativeBasketItem**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (NativeStd.NativeBasketItem*)((nint)DataPointer + 8))
            {
                BasketItem _tmp;
                var __valid = (((*(int*)DataPointer) != 0) ? true : false);
                if (!((__valid)))
                {
                    _tmp = null;
                }
                else
                {
                    _tmp = new BasketItem(DataPointer);
                }
                __ret[i] = (BasketItem)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    internal static fenlezo.CardInformationReceivedEvent* GetCardInformationReceivedEventNative(NativeStd.NativeCardInformationReceivedEvent* pointer)
    {
        return *(fenlezo.CardInformationReceivedEvent**)pointer;
    }

    /// <summary>
    /// Loyalty accounts are stored inline, 168 bytes each, rather than as pointer blocks. There is
    /// no presence test: every element yields a value through LoyaltyAccount's explicit conversion
    /// from a native pointer.
    /// </summary>
    internal static System.Collections.Generic.IList<LoyaltyAccount> ReadLoyaltyAccountList(NativeStd.NativeLoyaltyAccountVector* list)
    {
        var ___List = new System.Collections.Generic.List<LoyaltyAccount>();
        {
            var DataPointer = *(fenlezo.LoyaltyAccount**)list;
            var DataPointerEnd = *(fenlezo.LoyaltyAccount**)((nint)list + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (fenlezo.LoyaltyAccount*)((nint)DataPointer + 168))
            {
                var __ret = (LoyaltyAccount)DataPointer;
                ___List.Add(__ret);
            }
        }
        return ___List;
    }

    internal static LoyaltyAccount[] ReadLoyaltyAccountArray(NativeStd.NativeLoyaltyAccountVector* array)
    {
        // Division by 168 is used instead of a shift because 168 is not a power of two. A 504-byte
        // span gives three accounts.
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) / 168);
        var __ret = new LoyaltyAccount[Count];
        {
            var i = (int)(0);
            var DataPointer = *(fenlezo.LoyaltyAccount**)array;
            var DataPointerEnd = *(fenlezo.LoyaltyAccount**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (fenlezo.LoyaltyAccount*)((nint)DataPointer + 168))
            {
                // Each conversion receives the address of the element inside the native vector.
                var _tmp = (LoyaltyAccount)DataPointer;
                __ret[i] = (LoyaltyAccount)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    internal static fenlezo.CommerceEvent* GetCommerceEventNative(NativeStd.NativeCommerceEvent* pointer)
    {
        return *(fenlezo.CommerceEvent**)pointer;
    }

    internal static fenlezo.ConfigurationEventResponse* GetConfigurationEventResponseNative(NativeStd.NativeConfigurationEventResponse* pointer)
    {
        return *(fenlezo.ConfigurationEventResponse**)pointer;
    }

    internal static fenlezo.ConfigurationRequestEvent* GetConfigurationRequestEventNative(NativeStd.NativeConfigurationRequestEvent* pointer)
    {
        return *(fenlezo.ConfigurationRequestEvent**)pointer;
    }

    /// <summary>
    /// Wraps a configuration response block only when its first word is non-zero.
    /// </summary>
    internal static ConfigurationEventResponse ReadConfigurationEventResponse(NativeStd.NativeConfigurationEventResponse* native)
    {
        var __ret = (((*(int*)native) != 0) ? true : false);
        if (!((__ret)))
        {
            return null;
        }
        return new ConfigurationEventResponse(native);
    }

    /// <summary>
    /// Performs a numeric cast from the native device action to the managed enum.
    /// </summary>
    internal static DeviceManagementAction ToDeviceManagementAction(fenlezo.DeviceManagementAction managed)
    {
        return (DeviceManagementAction) managed;
    }

    /// <summary>
    /// Writes the action value and sets the presence byte at offset 4.
    /// </summary>
    internal static NativeStd.NativeDeviceManagementAction* WriteDeviceManagementAction(NativeStd.NativeDeviceManagementAction* target, fenlezo.DeviceManagementAction* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// This is the reverse numeric cast, from managed to native.
    /// </summary>
    internal static fenlezo.DeviceManagementAction ToNativeDeviceManagementAction(DeviceManagementAction managed)
    {
        return (fenlezo.DeviceManagementAction) managed;
    }

    internal static fenlezo.DeviceManagementEvent* GetDeviceManagementEventNative(NativeStd.NativeDeviceManagementEvent* pointer)
    {
        return *(fenlezo.DeviceManagementEvent**)pointer;
    }

    /// <summary>
    /// Returns its argument pointer unchanged, with no copy or conversion.
    /// </summary>
    internal static NativeStd.NativeOptionalInt32* PassNativeOa(NativeStd.NativeOptionalInt32* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the pointer it is given as is, like PassNativeOa.
    /// </summary>
    internal static NativeStd.NativePowerState* PassNativePowerState(NativeStd.NativePowerState* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Performs no conversion and returns the same pointer.
    /// </summary>
    internal static NativeStd.NativeOptionalBatteryStatus* PassNativeQz(NativeStd.NativeOptionalBatteryStatus* _Arg)
    {
        return _Arg;
    }

    internal static NativeStd.NativeOptionalPrinterStatus* PassNativePrinterStatus(NativeStd.NativeOptionalPrinterStatus* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the status buffer pointer unchanged. ReadHostStatusArray reads this same buffer type
    /// as a vector.
    /// </summary>
    internal static NativeStd.DeviceVitalsFieldsTarget* PassNativeStatusBuffer(NativeStd.DeviceVitalsFieldsTarget* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Performs a numeric enum cast from native to managed PowerState.
    /// </summary>
    internal static PowerState ToPowerState(fenlezo.PowerState managed)
    {
        return (PowerState) managed;
    }

    /// <summary>
    /// Copies the power state and marks the slot present at offset 4.
    /// </summary>
    internal static NativeStd.NativePowerState* WritePowerState(NativeStd.NativePowerState* target, fenlezo.PowerState* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.PowerState ToNativePowerState(PowerState managed)
    {
        return (fenlezo.PowerState) managed;
    }

    /// <summary>
    /// Fills the native battery status by calling BatteryStatus.op_Implicit with the target and the
    /// value by reference, then returns the target for inline use.
    /// </summary>
    internal static fenlezo.BatteryStatus* WriteBatteryStatus(fenlezo.BatteryStatus* target, BatteryStatus value)
    {
        BatteryStatus.op_Implicit(target, ref value);
        return target;
    }

    /// <summary>
    /// Performs a numeric cast from the native printer status to the managed enum.
    /// </summary>
    internal static PrinterStatus ToPrinterStatus(fenlezo.PrinterStatus managed)
    {
        return (PrinterStatus) managed;
    }

    /// <summary>
    /// Copies the 4-byte printer status into the optional slot and sets the presence byte to 1.
    /// </summary>
    internal static NativeStd.NativeOptionalPrinterStatus* WritePrinterStatus(NativeStd.NativeOptionalPrinterStatus* target, fenlezo.PrinterStatus* _Right)
    {
        *(int*)target = *(int*)_Right;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal static fenlezo.PrinterStatus ToNativePrinterStatus(PrinterStatus managed)
    {
        return (fenlezo.PrinterStatus) managed;
    }

    /// <summary>
    /// Host statuses are inline 32-byte records, so the count is the byte span shifted right by 5.
    /// A 96-byte span gives three entries.
    /// </summary>
    internal static HostStatus[] ReadHostStatusArray(NativeStd.DeviceVitalsFieldsTarget* array)
    {
        var Count = (int)((*(int*)((nint)array + 4) - *(int*)array) >> 5);
        var __ret = new HostStatus[Count];
        {
            var i = (int)(0);
            var DataPointer = *(fenlezo.HostStatus**)array;
            var DataPointerEnd = *(fenlezo.HostStatus**)((nint)array + 4);
            for (; DataPointer != DataPointerEnd; DataPointer = (fenlezo.HostStatus*)((nint)DataPointer + 32))
            {
                // Each record is converted from its address in the vector through HostStatus's
                // explicit pointer conversion.
                var _tmp = (HostStatus)DataPointer;
                __ret[i] = (HostStatus)(_tmp);
                i++;
            }
        }
        return __ret;
    }

    internal static fenlezo.DeviceVitalsInformationEvent* GetDeviceVitalsInformationEventNative(NativeStd.NativeDeviceVitalsInformationEvent* pointer)
    {
        return *(fenlezo.DeviceVitalsInformationEvent**)pointer;
    }

    /// <summary>
    /// Optional device vitals use a wider layout: the presence byte sits at offset 56, and the
    /// value is converted from the start of the same block.
    /// </summary>
    internal static DeviceVitals? ReadNullableDeviceVitals(NativeStd.DeviceVitalsNativeA* native)
    {
        var __ret = ((bool)(((*(byte*)((nint)native + 56)) != 0) ? true : false));
        if (!((__ret)))
        {
            return null;
        }
        return (DeviceVitals?)(DeviceVitals)((fenlezo.DeviceVitals*) native);
    }

    /// <summary>
    /// Like the other PassNative helpers, this returns the pointer it receives unchanged.
    /// </summary>
    internal static NativeStd.MerchantPresentStorage* PassNativeRi(NativeStd.MerchantPresentStorage* _Arg)
    {
        return _Arg;
    }

    internal static NativeStd.CmvAuthenticationMethodStorage* PassNativeRf(NativeStd.CmvAuthenticationMethodStorage* _Arg)
    {
        return _Arg;
    }

    internal static NativeStd.NativeNt* PassNativeNt(NativeStd.NativeNt* _Arg)
    {
        return _Arg;
    }

    internal static NativeStd.AccountTypeBuffer* PassNativeNf(NativeStd.AccountTypeBuffer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns the storage pointer unchanged, with no read of its contents.
    /// </summary>
    internal static NativeStd.FallbackCodeStorage* PassNativeRg(NativeStd.FallbackCodeStorage* _Arg)
    {
        return _Arg;
    }

    internal static NativeStd.FallbackReasonStorage* PassNativeRh(NativeStd.FallbackReasonStorage* _Arg)
    {
        return _Arg;
    }
}
