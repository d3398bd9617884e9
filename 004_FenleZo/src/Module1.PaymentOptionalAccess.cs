/*
 * Reads and resets the "engaged" flags of native optional-value layouts, and releases native
 * resources held in raw memory blocks, all through fixed byte offsets from a pointer. Each
 * optional type has a HasValue reader, a Value accessor that treats the block's start as the
 * payload, an Empty writer that zeroes the flag, and one or more Clear variants that zero the same
 * flag through other pointer types with that layout. Release helpers take three shapes: a 32-bit
 * handle at offset 4 passed to dbt when nonzero, a flag byte that gates a release call, or an
 * unconditional forward of the pointer. A few helpers read, copy and move the 32-bit words of a
 * cursor, a tree head and a three-word buffer. Nothing here allocates or validates, so every
 * pointer must address a block large enough for the offsets it uses.
 */
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// The flag byte sits 16 bytes in, after the BatteryStatus payload. Any nonzero byte counts as
    /// engaged, so 1 and 255 both give true. The U1 attribute makes the bool cross to native code
    /// as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalBatteryStatusHasValue(NativeStd.NativeOptionalBatteryStatus* self)
    {
        return ((byte*)(((long)self) + 16)) [0] != 0;
    }
    /// <summary>
    /// The payload starts at offset 0, so the value pointer is just self retyped. The flag is not
    /// checked, so call OptionalBatteryStatusHasValue first whenever the optional may be empty.
    /// </summary>
    internal static fenlezo.BatteryStatus* OptionalBatteryStatusValue(NativeStd.NativeOptionalBatteryStatus* self)
    {
        return ((fenlezo.BatteryStatus*)(self));
    }
    /// <summary>
    /// Empties the optional by writing 0 to the flag byte at offset 16. The payload bytes stay as
    /// they were and no release runs on them. The nullopt_t argument is never read; it only selects
    /// this overload. Returning self allows calls to be chained.
    /// </summary>
    internal static NativeStd.NativeOptionalBatteryStatus* EmptyOptionalBatteryStatus(NativeStd.NativeOptionalBatteryStatus* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 16)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Zeroes the same 16-byte flag position through another pointer type with the same layout.
    /// Afterward, OptionalBatteryStatusHasValue reads false for that memory.
    /// </summary>
    internal static NativeStd.BatteryStatusStorage* ClearBatteryStatusStorage(NativeStd.BatteryStatusStorage* self)
    {
        ((sbyte*)(((long)self) + 16)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The PowerState payload fits in the first 4 bytes, so its flag is byte 4. A block whose byte
    /// 4 is 0 is empty, even if bytes 0 to 3 hold a value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalPowerStateHasValue(NativeStd.NativePowerState* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Retypes self as the payload pointer. The result is meaningful only while byte 4 is nonzero.
    /// </summary>
    internal static fenlezo.PowerState* OptionalPowerStateValue(NativeStd.NativePowerState* self)
    {
        return ((fenlezo.PowerState*)(self));
    }
    /// <summary>
    /// Writes 0 to byte 4 and returns self. The none parameter is unused.
    /// </summary>
    internal static NativeStd.NativePowerState* EmptyOptionalPowerState(NativeStd.NativePowerState* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears the same byte 4 through the OptionalPowerState2 view of this 4-byte-payload layout.
    /// </summary>
    internal static NativeStd.OptionalPowerState2* ClearPowerStateStorage(NativeStd.OptionalPowerState2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// DeviceManagementAction uses the 4-byte-payload layout, with its flag at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalDeviceManagementActionHasValue(NativeStd.NativeDeviceManagementAction* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// There is no flag check, and the returned address equals self.
    /// </summary>
    internal static fenlezo.DeviceManagementAction* OptionalDeviceManagementActionValue(NativeStd.NativeDeviceManagementAction* self)
    {
        return ((fenlezo.DeviceManagementAction*)(self));
    }
    /// <summary>
    /// Marks the optional empty through byte 4 and leaves the payload word untouched.
    /// </summary>
    internal static NativeStd.NativeDeviceManagementAction* EmptyOptionalDeviceManagementAction(NativeStd.NativeDeviceManagementAction* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// This is the storage-typed twin of EmptyOptionalDeviceManagementAction. It writes the same
    /// byte at offset 4.
    /// </summary>
    internal static NativeStd.DeviceManagementActionStorage* ClearDeviceManagementActionStorage(NativeStd.DeviceManagementActionStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Every ReleaseNativeHandle method follows this pattern. The 32-bit word at offset 4 is read
    /// as int and reinterpreted as uint, and only a nonzero value is passed to dbt. A stored -1
    /// becomes 4294967295 and is passed on, while a stored 0 means nothing to release, so an
    /// all-zero block is a no-op.
    /// </summary>
    internal static void ReleaseNativeHandle1(NativeStd.NativeConfigurationEventResponse* self)
    {
        // The uint cast keeps all 32 bits, so the zero test is the same whether the word is viewed
        // as signed or unsigned.
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Forwards the whole block to foy, with no flag or null check at this level.
    /// </summary>
    internal static void ReleaseNativeOperation(NativeStd.NativeLoyaltyAccountVector* self)
    {
        foy(self);
    }
    /// <summary>
    /// LoyaltyAccount has a large payload. Its flag is byte 168, so the payload occupies the first
    /// 168 bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalLoyaltyAccountHasValue(NativeStd.LoyaltyAccountNativeA* self)
    {
        return ((byte*)(((long)self) + 168)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. Check byte 168 through OptionalLoyaltyAccountHasValue before reading
    /// through the result.
    /// </summary>
    internal static fenlezo.LoyaltyAccount* OptionalLoyaltyAccountValue(NativeStd.LoyaltyAccountNativeA* self)
    {
        return ((fenlezo.LoyaltyAccount*)(self));
    }
    /// <summary>
    /// Clears only byte 168. Any resources the 168-byte payload holds are not released here, unlike
    /// in ReleaseLoyaltyAccountHolderIfEngaged.
    /// </summary>
    internal static NativeStd.LoyaltyAccountNativeA* EmptyOptionalLoyaltyAccount(NativeStd.LoyaltyAccountNativeA* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearLoyaltyAccountStorage variants differ only in pointer type, and each zeroes
    /// byte 168. Each pointer must therefore address memory with the LoyaltyAccount optional
    /// layout.
    /// </summary>
    internal static NativeStd.LoyaltyAccountNativeB* ClearLoyaltyAccountStorage1(NativeStd.LoyaltyAccountNativeB* self)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Same byte-168 reset as ClearLoyaltyAccountStorage1, for the LoyaltyAccountNativeC view.
    /// </summary>
    internal static NativeStd.LoyaltyAccountNativeC* ClearLoyaltyAccountStorage2(NativeStd.LoyaltyAccountNativeC* self)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.LoyaltyAccountNativeD* ClearLoyaltyAccountStorage3(NativeStd.LoyaltyAccountNativeD* self)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.LoyaltyAccountNativeE* ClearLoyaltyAccountStorage4(NativeStd.LoyaltyAccountNativeE* self)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.LoyaltyAccountNativeF* ClearLoyaltyAccountStorage5(NativeStd.LoyaltyAccountNativeF* self)
    {
        ((sbyte*)(((long)self) + 168)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the payload only when it is engaged. If byte 168 is nonzero, the payload pointer
    /// goes to dky; if it is zero, nothing happens. The flag byte is left unchanged after the call.
    /// </summary>
    internal static void ReleaseLoyaltyAccountHolderIfEngaged(NativeStd.LoyaltyAccountHolder* self)
    {
        if (((byte*)(((long)self) + 168)) [0] != 0)
        {
            dky(((fenlezo.LoyaltyAccount*)(self)));
        }
    }
    /// <summary>
    /// Unconditionally forwards the buffer to fpc.
    /// </summary>
    internal static void ReleaseLoyaltyAccountBuffer(NativeStd.LoyaltyAccountBuffer* self)
    {
        fpc(self);
    }
    /// <summary>
    /// Uses the same offset-4 handle rule as ReleaseNativeHandle1, here for NativeBasketEvent
    /// blocks.
    /// </summary>
    internal static void ReleaseNativeHandle2(NativeStd.NativeBasketEvent* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// ItemType uses the 4-byte-payload layout, so its engaged flag is byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalItemTypeHasValue(NativeStd.NativeItemType* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self as an ItemType pointer without consulting the flag.
    /// </summary>
    internal static fenlezo.ItemType* OptionalItemTypeValue(NativeStd.NativeItemType* self)
    {
        return ((fenlezo.ItemType*)(self));
    }
    /// <summary>
    /// Zeroes byte 4 so OptionalItemTypeHasValue reads false. The item type word itself is kept.
    /// </summary>
    internal static NativeStd.NativeItemType* EmptyOptionalItemType(NativeStd.NativeItemType* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets the same byte 4 through the ItemTypeStorage view.
    /// </summary>
    internal static NativeStd.ItemTypeStorage* ClearItemTypeStorage(NativeStd.ItemTypeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases a NativeBasketItem handle, with the value 0 treated as absent.
    /// </summary>
    internal static void ReleaseNativeHandle3(NativeStd.NativeBasketItem* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// BasketAction also keeps its flag at byte 4, right after a 4-byte payload.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalBasketActionHasValue(NativeStd.NativeBasketAction* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// The payload pointer is self. It is valid only when byte 4 is nonzero.
    /// </summary>
    internal static fenlezo.BasketAction* OptionalBasketActionValue(NativeStd.NativeBasketAction* self)
    {
        return ((fenlezo.BasketAction*)(self));
    }
    /// <summary>
    /// Clears byte 4 and returns self for chaining. The none argument is ignored.
    /// </summary>
    internal static NativeStd.NativeBasketAction* EmptyOptionalBasketAction(NativeStd.NativeBasketAction* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The storage-typed counterpart of EmptyOptionalBasketAction, writing the same byte.
    /// </summary>
    internal static NativeStd.BasketActionStorage* ClearBasketActionStorage(NativeStd.BasketActionStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the handle word at offset 4 of a NativeBasketAdjustedEventResponse if it is
    /// nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle4(NativeStd.NativeBasketAdjustedEventResponse* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4 of a NativeBasketAdjustment if it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle5(NativeStd.NativeBasketAdjustment* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// This is the flagged-buffer pattern, with byte 12 deciding. When that byte is nonzero, the
    /// same address, retyped as AmuBlockTarget, goes to fpr. ReleaseNativeBuffer reaches fpr
    /// without this check.
    /// </summary>
    internal static void ReleaseFlaggedNativeBuffer(NativeStd.FlaggedNativeBuffer* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            fpr(((NativeStd.AmuBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// The unconditional counterpart of ReleaseFlaggedNativeBuffer. The caller must know the buffer
    /// holds something.
    /// </summary>
    internal static void ReleaseNativeBuffer(NativeStd.AmuBlockTarget* self)
    {
        fpr(self);
    }
    /// <summary>
    /// Releases the handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle6(NativeStd.NativeAmountAdjustedEventResponse* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4 of a NativeBlockFour, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle7(NativeStd.NativeBlockFour* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Forwards the payment vector to fpw with no checks here.
    /// </summary>
    internal static void ReleaseNativeSequence(NativeStd.NativePaymentVector* self)
    {
        fpw(self);
    }
    /// <summary>
    /// Forwards the prompt-option vector to fpx.
    /// </summary>
    internal static void ReleaseNativeRange(NativeStd.KeyedEntryPromptOptionVector* self)
    {
        fpx(self);
    }
    /// <summary>
    /// Releases the handle word at offset 4 of a NativeBlockThree, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle8(NativeStd.NativeBlockThree* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// OriginatorType keeps its flag at byte 4 of the nullable block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalOriginatorTypeHasValue(NativeStd.NativeNullableOriginatorType* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as an OriginatorType pointer.
    /// </summary>
    internal static fenlezo.OriginatorType* OptionalOriginatorTypeValue(NativeStd.NativeNullableOriginatorType* self)
    {
        return ((fenlezo.OriginatorType*)(self));
    }
    /// <summary>
    /// Disengages by zeroing byte 4. The payload word is untouched.
    /// </summary>
    internal static NativeStd.NativeNullableOriginatorType* EmptyOptionalOriginatorType(NativeStd.NativeNullableOriginatorType* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Zeroes the same byte 4 through the OptionalOriginatorType2 view.
    /// </summary>
    internal static NativeStd.OptionalOriginatorType2* ClearOriginatorTypeStorage(NativeStd.OptionalOriginatorType2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// KeyedEntryPromptOption follows the 4-byte-payload layout, with its flag at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalKeyedEntryPromptOptionHasValue(NativeStd.NativeKeyedEntryPromptOption* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns the payload pointer, which equals self, with no flag test.
    /// </summary>
    internal static fenlezo.KeyedEntryPromptOption* OptionalKeyedEntryPromptOptionValue(NativeStd.NativeKeyedEntryPromptOption* self)
    {
        return ((fenlezo.KeyedEntryPromptOption*)(self));
    }
    /// <summary>
    /// Writes 0 to byte 4 and returns self.
    /// </summary>
    internal static NativeStd.NativeKeyedEntryPromptOption* EmptyOptionalKeyedEntryPromptOption(NativeStd.NativeKeyedEntryPromptOption* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The storage-typed reset of the same byte 4.
    /// </summary>
    internal static NativeStd.KeyedEntryPromptOptionStorage* ClearKeyedEntryPromptOptionStorage(NativeStd.KeyedEntryPromptOptionStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Each ReleasePendingWork method hands its block to its own release function; this one uses
    /// fqc.
    /// </summary>
    internal static void ReleasePendingWork1(NativeStd.NativeOfferVector* self)
    {
        fqc(self);
    }
    /// <summary>
    /// Forwards to fqd.
    /// </summary>
    internal static void ReleasePendingWork2(NativeStd.NativeMerchandiseVector* self)
    {
        fqd(self);
    }
    /// <summary>
    /// Forwards to fqe.
    /// </summary>
    internal static void ReleasePendingWork3(NativeStd.NativeDonationVector* self)
    {
        fqe(self);
    }
    /// <summary>
    /// Releases the basket's handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle9(NativeStd.NativeBasket* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4 of a NativeBlockOne, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle10(NativeStd.NativeBlockOne* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// OfferType keeps its engaged flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalOfferTypeHasValue(NativeStd.NativeNullableOfferType* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. Read through it only when byte 4 is nonzero.
    /// </summary>
    internal static fenlezo.OfferType* OptionalOfferTypeValue(NativeStd.NativeNullableOfferType* self)
    {
        return ((fenlezo.OfferType*)(self));
    }
    /// <summary>
    /// Empties the optional by clearing byte 4.
    /// </summary>
    internal static NativeStd.NativeNullableOfferType* EmptyOptionalOfferType(NativeStd.NativeNullableOfferType* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears byte 4 through the OfferTypeStorage view.
    /// </summary>
    internal static NativeStd.OfferTypeStorage* ClearOfferTypeStorage(NativeStd.OfferTypeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// OfferStatus uses the same 4-byte-payload layout, with its flag at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalOfferStatusHasValue(NativeStd.NativeNullableOfferStatus* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as an OfferStatus pointer.
    /// </summary>
    internal static fenlezo.OfferStatus* OptionalOfferStatusValue(NativeStd.NativeNullableOfferStatus* self)
    {
        return ((fenlezo.OfferStatus*)(self));
    }
    /// <summary>
    /// Zeroes byte 4 and returns self. The none parameter is unused.
    /// </summary>
    internal static NativeStd.NativeNullableOfferStatus* EmptyOptionalOfferStatus(NativeStd.NativeNullableOfferStatus* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The storage-typed twin of EmptyOptionalOfferStatus.
    /// </summary>
    internal static NativeStd.OfferStatusStorage* ClearOfferStatusStorage(NativeStd.OfferStatusStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Forwards the modifier vector to fql.
    /// </summary>
    internal static void ReleasePendingWork4(NativeStd.NativeModifierVector* self)
    {
        fql(self);
    }
    /// <summary>
    /// Releases the merchandise handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle11(NativeStd.NativeMerchandise* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the modifier handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle12(NativeStd.NativeModifier* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the donation handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle13(NativeStd.NativeDonation* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// If byte 12 is nonzero, the block, viewed as a BczBlockTarget, is passed to ime. A zero byte
    /// makes this a no-op.
    /// </summary>
    internal static void ReleaseFlaggedNativeBlock1(NativeStd.BoxedLease* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            ime(((NativeStd.BczBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// Forwards the reader state to fqt unconditionally.
    /// </summary>
    internal static void ReleasePendingWork5(NativeStd.DeferredReaderState* self)
    {
        fqt(self);
    }
    /// <summary>
    /// Byte 12 gates img on the BdaBlockTarget view of the same address.
    /// </summary>
    internal static void ReleaseFlaggedNativeBlock2(NativeStd.FlaggedNativeBlock2* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            img(((NativeStd.BdaBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// Byte 12 gates imi on the BdbBlockTarget view.
    /// </summary>
    internal static void ReleaseFlaggedNativeBlock3(NativeStd.FlaggedNativeBlock3* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            imi(((NativeStd.BdbBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// Byte 12 gates imj on the BdcBlockTarget view.
    /// </summary>
    internal static void ReleaseFlaggedNativeBlock4(NativeStd.FlaggedNativeBlock4* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            imj(((NativeStd.BdcBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// Releases the payment handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle14(NativeStd.NativePayment* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Compares only the first 32-bit word of each cursor, so two cursors holding the same word are
    /// equal whatever follows. For example, two cursors that both hold 0 compare equal and the
    /// result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool NativeKeyNotEqual(NativeStd.CursoredPivot* self, NativeStd.CursoredPivot* _Right)
    {
        return !(((*((int*)(self))) == ((*((int*)(_Right))))));
    }
    /// <summary>
    /// Reads the 32-bit word at self, adds 8, and turns the sum into a node pointer. A stored 4096
    /// yields address 4104. The resulting address is not dereferenced here, so no node memory is
    /// read.
    /// </summary>
    internal static NativeStd.NativeKeyNode* NativeKeyEnd(NativeStd.CursoredPivot* self)
    {
        return (NativeStd.NativeKeyNode*)((*((int*)(self))) + 8);
    }
    /// <summary>
    /// Forwards to fqx.
    /// </summary>
    internal static void ReleasePendingWork6(NativeStd.PendingWork6* self)
    {
        fqx(self);
    }
    /// <summary>
    /// Copies the 32-bit word at offset 4 of the tree head into result's first word and returns
    /// result, so the caller supplies the cursor storage. If the head's word at offset 4 is 500,
    /// result holds 500, and NativeKeyEnd on it gives 508.
    /// </summary>
    internal static NativeStd.CursoredPivot* CopyNativeKey(NativeStd.NativeTreeHead* self, NativeStd.CursoredPivot* result)
    {
        (*((int*)(result))) = ((*((int*)(((long)self) + 4))));
        return result;
    }
    /// <summary>
    /// Forwards to fqy.
    /// </summary>
    internal static void ReleasePendingWork7(NativeStd.PendingWork7* self)
    {
        fqy(self);
    }
    /// <summary>
    /// Byte 12 gates frd on the ElementBuffer view. ReleaseNativeTree calls frd without the check.
    /// </summary>
    internal static void ReleaseFlaggedNativeTree(NativeStd.CachedBuffer* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            frd(((NativeStd.ElementBuffer*)(self)));
        }
    }
    /// <summary>
    /// The unconditional path to frd.
    /// </summary>
    internal static void ReleaseNativeTree(NativeStd.ElementBuffer* self)
    {
        frd(self);
    }
    /// <summary>
    /// Moves the three 32-bit words of _Right (offsets 0, 4 and 8) into the same offsets of self
    /// and zeroes each source word. This leaves _Right all zeros, so a later release on it sees an
    /// empty block. The words self held before are overwritten without any call on them.
    /// </summary>
    internal static NativeStd.ElementBuffer* MoveAssignNativeTree(NativeStd.ElementBuffer* self, NativeStd.ElementBuffer* _Right)
    {
        NativeStd.NativeString* first;
        NativeStd.NativeString* last;
        // Each word is saved in a local before its slot in _Right is zeroed. If self and _Right
        // are the same block, the final three writes therefore restore the original values rather
        // than zeros.
        NativeStd.NativeString* end = (NativeStd.NativeString*)(*((int*)(((long)_Right) + 8)));
        (*((int*)(((long)_Right) + 8))) = 0;
        last = (NativeStd.NativeString*)(*((int*)(((long)_Right) + 4)));
        (*((int*)(((long)_Right) + 4))) = 0;
        first = (NativeStd.NativeString*)(*((int*)(_Right)));
        (*((int*)(_Right))) = 0;
        (*((int*)(self))) = (int)first;
        (*((int*)(((long)self) + 4))) = (int)last;
        (*((int*)(((long)self) + 8))) = (int)end;
        return self;
    }
    /// <summary>
    /// Byte 12 gates imm on the ImmBlockTarget view.
    /// </summary>
    internal static void ReleaseFlaggedNativeBlock5(NativeStd.FlaggedNativeBlock5* self)
    {
        if (((byte*)(((long)self) + 12)) [0] != 0)
        {
            imm(((NativeStd.ImmBlockTarget*)(self)));
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle15(NativeStd.NativeHandle15* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// The TypeValue payload occupies 56 bytes, so the flag is byte 56.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalTypeValueHasValue(NativeStd.NativeTypeValue* self)
    {
        return ((byte*)(((long)self) + 56)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a TypeValue pointer.
    /// </summary>
    internal static fenlezo.TypeValue* OptionalTypeValueValue(NativeStd.NativeTypeValue* self)
    {
        return ((fenlezo.TypeValue*)(self));
    }
    /// <summary>
    /// Zeroes byte 56 only. The 56-byte payload is not released, which is what
    /// ReleaseTypeValueHolderIfEngaged does.
    /// </summary>
    internal static NativeStd.NativeTypeValue* EmptyOptionalTypeValue(NativeStd.NativeTypeValue* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearTypeValueStorage variants all zero byte 56 and differ only in the pointer type
    /// they accept.
    /// </summary>
    internal static NativeStd.TypeValueNativeB* ClearTypeValueStorage1(NativeStd.TypeValueNativeB* self)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.TypeValueNativeC* ClearTypeValueStorage2(NativeStd.TypeValueNativeC* self)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.TypeValueNativeD* ClearTypeValueStorage3(NativeStd.TypeValueNativeD* self)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.TypeValueNativeE* ClearTypeValueStorage4(NativeStd.TypeValueNativeE* self)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.TypeValueNativeF* ClearTypeValueStorage5(NativeStd.TypeValueNativeF* self)
    {
        ((sbyte*)(((long)self) + 56)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Passes the payload to diq only when byte 56 is nonzero. The flag byte is left unchanged
    /// afterward.
    /// </summary>
    internal static void ReleaseTypeValueHolderIfEngaged(NativeStd.TimedFrame* self)
    {
        if (((byte*)(((long)self) + 56)) [0] != 0)
        {
            diq(((fenlezo.TypeValue*)(self)));
        }
    }
    /// <summary>
    /// NfcVasMode uses the 4-byte-payload layout, with its flag at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalNfcVasModeHasValue(NativeStd.NativeNfcVasMode* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. The flag is not consulted.
    /// </summary>
    internal static fenlezo.NfcVasMode* OptionalNfcVasModeValue(NativeStd.NativeNfcVasMode* self)
    {
        return ((fenlezo.NfcVasMode*)(self));
    }
    /// <summary>
    /// Empties the optional through byte 4.
    /// </summary>
    internal static NativeStd.NativeNfcVasMode* EmptyOptionalNfcVasMode(NativeStd.NativeNfcVasMode* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 4 through the NfcVasModeStorage view.
    /// </summary>
    internal static NativeStd.NfcVasModeStorage* ClearNfcVasModeStorage(NativeStd.NfcVasModeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// TransactionType keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalTransactionTypeHasValue(NativeStd.NativeTransactionType* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a TransactionType pointer.
    /// </summary>
    internal static fenlezo.TransactionType* OptionalTransactionTypeValue(NativeStd.NativeTransactionType* self)
    {
        return ((fenlezo.TransactionType*)(self));
    }
    /// <summary>
    /// Clears byte 4 and returns self.
    /// </summary>
    internal static NativeStd.NativeTransactionType* EmptyOptionalTransactionType(NativeStd.NativeTransactionType* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The storage-typed reset of the same byte 4.
    /// </summary>
    internal static NativeStd.OptionalTransactionType2* ClearTransactionTypeStorage(NativeStd.OptionalTransactionType2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// TokenParameters occupies 32 bytes, so its engaged flag is byte 32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalTokenParametersHasValue(NativeStd.EvcHandleNativeA* self)
    {
        return ((byte*)(((long)self) + 32)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. Check byte 32 first.
    /// </summary>
    internal static fenlezo.TokenParameters* OptionalTokenParametersValue(NativeStd.EvcHandleNativeA* self)
    {
        return ((fenlezo.TokenParameters*)(self));
    }
    /// <summary>
    /// Zeroes byte 32 and leaves the 32-byte payload as it was.
    /// </summary>
    internal static NativeStd.EvcHandleNativeA* EmptyOptionalTokenParameters(NativeStd.EvcHandleNativeA* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearTokenParametersStorage variants each zero byte 32 for a different EvcHandle
    /// pointer type.
    /// </summary>
    internal static NativeStd.EvcHandleNativeB* ClearTokenParametersStorage1(NativeStd.EvcHandleNativeB* self)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.EvcHandleNativeC* ClearTokenParametersStorage2(NativeStd.EvcHandleNativeC* self)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.EvcHandleNativeD* ClearTokenParametersStorage3(NativeStd.EvcHandleNativeD* self)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.EvcHandleNativeE* ClearTokenParametersStorage4(NativeStd.EvcHandleNativeE* self)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.EvcHandleNativeF* ClearTokenParametersStorage5(NativeStd.EvcHandleNativeF* self)
    {
        ((sbyte*)(((long)self) + 32)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// TokenCreationMethod uses the flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalTokenCreationMethodHasValue(NativeStd.NativeTokenCreationMethod* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a TokenCreationMethod pointer.
    /// </summary>
    internal static fenlezo.TokenCreationMethod* OptionalTokenCreationMethodValue(NativeStd.NativeTokenCreationMethod* self)
    {
        return ((fenlezo.TokenCreationMethod*)(self));
    }
    /// <summary>
    /// Disengages by zeroing byte 4.
    /// </summary>
    internal static NativeStd.NativeTokenCreationMethod* EmptyOptionalTokenCreationMethod(NativeStd.NativeTokenCreationMethod* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears byte 4 through the OptionalTokenCreationMethod2 view.
    /// </summary>
    internal static NativeStd.OptionalTokenCreationMethod2* ClearTokenCreationMethodStorage(NativeStd.OptionalTokenCreationMethod2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle16(NativeStd.NativeHandle16* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// CardType keeps its flag at byte 4 of the buffer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalCardTypeHasValue(NativeStd.CardTypeBuffer* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns the buffer start as a CardType pointer.
    /// </summary>
    internal static fenlezo.CardType* OptionalCardTypeValue(NativeStd.CardTypeBuffer* self)
    {
        return ((fenlezo.CardType*)(self));
    }
    /// <summary>
    /// Zeroes byte 4 and returns self.
    /// </summary>
    internal static NativeStd.CardTypeBuffer* EmptyOptionalCardType(NativeStd.CardTypeBuffer* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 4 through the CardTypeStorage view.
    /// </summary>
    internal static NativeStd.CardTypeStorage* ClearCardTypeStorage(NativeStd.CardTypeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// StoredValueAction uses the 4-byte-payload layout, with its flag at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalStoredValueActionHasValue(NativeStd.NativeStoredValueAction* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped without checking the flag.
    /// </summary>
    internal static fenlezo.StoredValueAction* OptionalStoredValueActionValue(NativeStd.NativeStoredValueAction* self)
    {
        return ((fenlezo.StoredValueAction*)(self));
    }
    /// <summary>
    /// Empties the optional through byte 4. The none parameter is unused.
    /// </summary>
    internal static NativeStd.NativeStoredValueAction* EmptyOptionalStoredValueAction(NativeStd.NativeStoredValueAction* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets the same byte 4 through the OptionalStoredValueAction2 view.
    /// </summary>
    internal static NativeStd.OptionalStoredValueAction2* ClearStoredValueActionStorage(NativeStd.OptionalStoredValueAction2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle17(NativeStd.NativeHandle17* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// ReceiptType keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalReceiptTypeHasValue(NativeStd.NativeReceiptTypeOptional* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a ReceiptType pointer.
    /// </summary>
    internal static fenlezo.ReceiptType* OptionalReceiptTypeValue(NativeStd.NativeReceiptTypeOptional* self)
    {
        return ((fenlezo.ReceiptType*)(self));
    }
    /// <summary>
    /// Clears byte 4 and returns self.
    /// </summary>
    internal static NativeStd.NativeReceiptTypeOptional* EmptyOptionalReceiptType(NativeStd.NativeReceiptTypeOptional* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears byte 4 through the OptionalReceiptType2 view.
    /// </summary>
    internal static NativeStd.OptionalReceiptType2* ClearReceiptTypeStorage(NativeStd.OptionalReceiptType2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// ReceiptSection uses the flag at byte 4, after a 4-byte payload.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalReceiptSectionHasValue(NativeStd.OptionalReceiptSection4* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a ReceiptSection pointer.
    /// </summary>
    internal static fenlezo.ReceiptSection* OptionalReceiptSectionValue(NativeStd.OptionalReceiptSection4* self)
    {
        return ((fenlezo.ReceiptSection*)(self));
    }
    /// <summary>
    /// Zeroes byte 4 to empty the optional.
    /// </summary>
    internal static NativeStd.OptionalReceiptSection4* EmptyOptionalReceiptSection(NativeStd.OptionalReceiptSection4* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Zeroes byte 4 through the OptionalReceiptSection2 view.
    /// </summary>
    internal static NativeStd.OptionalReceiptSection2* ClearReceiptSectionStorage(NativeStd.OptionalReceiptSection2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// ReceiptDataTyped occupies 8 bytes, so its flag is byte 8.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalReceiptDataTypedHasValue(NativeStd.OptionalReceiptDataTyped2* self)
    {
        return ((byte*)(((long)self) + 8)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. Read through it only when byte 8 is nonzero.
    /// </summary>
    internal static fenlezo.ReceiptDataTyped* OptionalReceiptDataTypedValue(NativeStd.OptionalReceiptDataTyped2* self)
    {
        return ((fenlezo.ReceiptDataTyped*)(self));
    }
    /// <summary>
    /// Writes 0 to byte 8 and returns self.
    /// </summary>
    internal static NativeStd.OptionalReceiptDataTyped2* EmptyOptionalReceiptDataTyped(NativeStd.OptionalReceiptDataTyped2* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 8)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 8 through the ReceiptDataTypedStorage view.
    /// </summary>
    internal static NativeStd.ReceiptDataTypedStorage* ClearReceiptDataTypedStorage(NativeStd.ReceiptDataTypedStorage* self)
    {
        ((sbyte*)(((long)self) + 8)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// ReceiptData is the largest payload here, at 1316 bytes, so the flag is byte 1316. The
    /// pointer must address at least 1317 bytes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalReceiptDataHasValue(NativeStd.OptionalReceiptData2* self)
    {
        return ((byte*)(((long)self) + 1316)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a ReceiptData pointer.
    /// </summary>
    internal static fenlezo.ReceiptData* OptionalReceiptDataValue(NativeStd.OptionalReceiptData2* self)
    {
        return ((fenlezo.ReceiptData*)(self));
    }
    /// <summary>
    /// Clears byte 1316 without releasing the payload.
    /// </summary>
    internal static NativeStd.OptionalReceiptData2* EmptyOptionalReceiptData(NativeStd.OptionalReceiptData2* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearReceiptDataStorage variants all zero byte 1316, each through a different
    /// pointer type.
    /// </summary>
    internal static NativeStd.ReceiptDataStorage1* ClearReceiptDataStorage1(NativeStd.ReceiptDataStorage1* self)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.ReceiptDataNativeOne* ClearReceiptDataStorage2(NativeStd.ReceiptDataNativeOne* self)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.ReceiptDataNativeTwo* ClearReceiptDataStorage3(NativeStd.ReceiptDataNativeTwo* self)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.ReceiptDataNativeThree* ClearReceiptDataStorage4(NativeStd.ReceiptDataNativeThree* self)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.ReceiptDataNativeFour* ClearReceiptDataStorage5(NativeStd.ReceiptDataNativeFour* self)
    {
        ((sbyte*)(((long)self) + 1316)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Sends the payload to dhl only when byte 1316 is nonzero. The flag byte is not reset
    /// afterward.
    /// </summary>
    internal static void ReleaseReceiptDataHolderIfEngaged(NativeStd.ReceiptDataHolder* self)
    {
        if (((byte*)(((long)self) + 1316)) [0] != 0)
        {
            dhl(((fenlezo.ReceiptData*)(self)));
        }
    }
    /// <summary>
    /// PaymentType keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalPaymentTypeHasValue(NativeStd.OptionalPaymentType3* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a PaymentType pointer.
    /// </summary>
    internal static fenlezo.PaymentType* OptionalPaymentTypeValue(NativeStd.OptionalPaymentType3* self)
    {
        return ((fenlezo.PaymentType*)(self));
    }
    /// <summary>
    /// Zeroes byte 4 and returns self.
    /// </summary>
    internal static NativeStd.OptionalPaymentType3* EmptyOptionalPaymentType(NativeStd.OptionalPaymentType3* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 4 through the OptionalPaymentType2 view.
    /// </summary>
    internal static NativeStd.OptionalPaymentType2* ClearPaymentTypeStorage(NativeStd.OptionalPaymentType2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// PaymentOperationHistory occupies 64 bytes, so its flag is byte 64.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalPaymentOperationHistoryHasValue(NativeStd.NativePaymentOperationHistory* self)
    {
        return ((byte*)(((long)self) + 64)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. The flag is not checked.
    /// </summary>
    internal static fenlezo.PaymentOperationHistory* OptionalPaymentOperationHistoryValue(NativeStd.NativePaymentOperationHistory* self)
    {
        return ((fenlezo.PaymentOperationHistory*)(self));
    }
    /// <summary>
    /// Disengages by zeroing byte 64 and leaves the payload unreleased.
    /// </summary>
    internal static NativeStd.NativePaymentOperationHistory* EmptyOptionalPaymentOperationHistory(NativeStd.NativePaymentOperationHistory* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearPaymentOperationHistoryStorage variants each write 0 at byte 64.
    /// </summary>
    internal static NativeStd.PaymentOperationHistoryStorage1* ClearPaymentOperationHistoryStorage1(NativeStd.PaymentOperationHistoryStorage1* self)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PaymentOperationHistoryStorage2* ClearPaymentOperationHistoryStorage2(NativeStd.PaymentOperationHistoryStorage2* self)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PaymentOperationHistoryStorage3* ClearPaymentOperationHistoryStorage3(NativeStd.PaymentOperationHistoryStorage3* self)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PaymentOperationHistoryStorage4* ClearPaymentOperationHistoryStorage4(NativeStd.PaymentOperationHistoryStorage4* self)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PaymentOperationHistoryStorage5* ClearPaymentOperationHistoryStorage5(NativeStd.PaymentOperationHistoryStorage5* self)
    {
        ((sbyte*)(((long)self) + 64)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Passes the payload to dha only when byte 64 is nonzero, and leaves the flag byte unchanged.
    /// </summary>
    internal static void ReleasePaymentOperationHistoryHolderIfEngaged(NativeStd.PaymentOperationHistoryHolder* self)
    {
        if (((byte*)(((long)self) + 64)) [0] != 0)
        {
            dha(((fenlezo.PaymentOperationHistory*)(self)));
        }
    }
    /// <summary>
    /// PaymentOperation keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalPaymentOperationHasValue(NativeStd.NativePaymentOperation* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a PaymentOperation pointer.
    /// </summary>
    internal static fenlezo.PaymentOperation* OptionalPaymentOperationValue(NativeStd.NativePaymentOperation* self)
    {
        return ((fenlezo.PaymentOperation*)(self));
    }
    /// <summary>
    /// Empties the optional through byte 4.
    /// </summary>
    internal static NativeStd.NativePaymentOperation* EmptyOptionalPaymentOperation(NativeStd.NativePaymentOperation* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears byte 4 through the OptionalPaymentOperation2 view.
    /// </summary>
    internal static NativeStd.OptionalPaymentOperation2* ClearPaymentOperationStorage(NativeStd.OptionalPaymentOperation2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// OrderType uses the flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalOrderTypeHasValue(NativeStd.NativeOrderType* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as an OrderType pointer.
    /// </summary>
    internal static fenlezo.OrderType* OptionalOrderTypeValue(NativeStd.NativeOrderType* self)
    {
        return ((fenlezo.OrderType*)(self));
    }
    /// <summary>
    /// Writes 0 to byte 4 and returns self.
    /// </summary>
    internal static NativeStd.NativeOrderType* EmptyOptionalOrderType(NativeStd.NativeOrderType* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 4 through the OptionalOrderType2 view.
    /// </summary>
    internal static NativeStd.OptionalOrderType2* ClearOrderTypeStorage(NativeStd.OptionalOrderType2* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the merchant account handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle18(NativeStd.MerchantAccountBuffer* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle19(NativeStd.MedicalAmountsBuffer* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the loyalty data handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle20(NativeStd.LoyaltyDataBuffer* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Releases the handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle21(NativeStd.NativeHandle21* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// PromotionInfo occupies 104 bytes, so its flag is byte 104.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalPromotionInfoHasValue(NativeStd.NativePromotionInfo* self)
    {
        return ((byte*)(((long)self) + 104)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as a PromotionInfo pointer.
    /// </summary>
    internal static fenlezo.PromotionInfo* OptionalPromotionInfoValue(NativeStd.NativePromotionInfo* self)
    {
        return ((fenlezo.PromotionInfo*)(self));
    }
    /// <summary>
    /// Zeroes byte 104 without touching the payload.
    /// </summary>
    internal static NativeStd.NativePromotionInfo* EmptyOptionalPromotionInfo(NativeStd.NativePromotionInfo* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearPromotionInfoStorage variants each zero byte 104 through their own pointer
    /// type.
    /// </summary>
    internal static NativeStd.PromotionInfoStorage1* ClearPromotionInfoStorage1(NativeStd.PromotionInfoStorage1* self)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PromotionInfoStorage2* ClearPromotionInfoStorage2(NativeStd.PromotionInfoStorage2* self)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PromotionInfoStorage3* ClearPromotionInfoStorage3(NativeStd.PromotionInfoStorage3* self)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PromotionInfoStorage4* ClearPromotionInfoStorage4(NativeStd.PromotionInfoStorage4* self)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.PromotionInfoStorage5* ClearPromotionInfoStorage5(NativeStd.PromotionInfoStorage5* self)
    {
        ((sbyte*)(((long)self) + 104)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// When byte 104 is nonzero, the payload goes to hri together with a constant 0u second
    /// argument; a zero flag skips the call. The flag byte is not reset.
    /// </summary>
    internal static void ReleasePromotionInfoHolderIfEngaged(NativeStd.IndexedSlab* self)
    {
        if (((byte*)(((long)self) + 104)) [0] != 0)
        {
            hri(((fenlezo.PromotionInfo*)(self)), 0u);
        }
    }
    /// <summary>
    /// LoyaltyType keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalLoyaltyTypeHasValue(NativeStd.LoyaltyTypeBuffer* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns the buffer start as a LoyaltyType pointer.
    /// </summary>
    internal static fenlezo.LoyaltyType* OptionalLoyaltyTypeValue(NativeStd.LoyaltyTypeBuffer* self)
    {
        return ((fenlezo.LoyaltyType*)(self));
    }
    /// <summary>
    /// Clears byte 4 to empty the optional.
    /// </summary>
    internal static NativeStd.LoyaltyTypeBuffer* EmptyOptionalLoyaltyType(NativeStd.LoyaltyTypeBuffer* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Clears byte 4 through the LoyaltyTypeStorage view.
    /// </summary>
    internal static NativeStd.LoyaltyTypeStorage* ClearLoyaltyTypeStorage(NativeStd.LoyaltyTypeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// L2Data occupies 24 bytes, so its flag is byte 24.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalL2DataHasValue(NativeStd.NativeL2Data* self)
    {
        return ((byte*)(((long)self) + 24)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped. Check byte 24 before reading through it.
    /// </summary>
    internal static fenlezo.L2Data* OptionalL2DataValue(NativeStd.NativeL2Data* self)
    {
        return ((fenlezo.L2Data*)(self));
    }
    /// <summary>
    /// Zeroes byte 24 and returns self.
    /// </summary>
    internal static NativeStd.NativeL2Data* EmptyOptionalL2Data(NativeStd.NativeL2Data* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// The five ClearL2DataStorage variants each write 0 at byte 24.
    /// </summary>
    internal static NativeStd.L2DataStorage1* ClearL2DataStorage1(NativeStd.L2DataStorage1* self)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.L2DataStorage2* ClearL2DataStorage2(NativeStd.L2DataStorage2* self)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.L2DataStorage3* ClearL2DataStorage3(NativeStd.L2DataStorage3* self)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.L2DataStorage4* ClearL2DataStorage4(NativeStd.L2DataStorage4* self)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    internal static NativeStd.L2DataStorage5* ClearL2DataStorage5(NativeStd.L2DataStorage5* self)
    {
        ((sbyte*)(((long)self) + 24)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the installment handle word at offset 4 when it is nonzero.
    /// </summary>
    internal static void ReleaseNativeHandle22(NativeStd.InstallmentBuffer* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// InstallmentType keeps its flag at byte 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool OptionalInstallmentTypeHasValue(NativeStd.InstallmentTypeBuffer* self)
    {
        return ((byte*)(((long)self) + 4)) [0] != 0;
    }
    /// <summary>
    /// Returns self retyped as an InstallmentType pointer.
    /// </summary>
    internal static fenlezo.InstallmentType* OptionalInstallmentTypeValue(NativeStd.InstallmentTypeBuffer* self)
    {
        return ((fenlezo.InstallmentType*)(self));
    }
    /// <summary>
    /// Empties the optional by zeroing byte 4.
    /// </summary>
    internal static NativeStd.InstallmentTypeBuffer* EmptyOptionalInstallmentType(NativeStd.InstallmentTypeBuffer* self, NativeStd.nullopt_t none)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Resets byte 4 through the InstallmentTypeStorage view.
    /// </summary>
    internal static NativeStd.InstallmentTypeStorage* ClearInstallmentTypeStorage(NativeStd.InstallmentTypeStorage* self)
    {
        ((sbyte*)(((long)self) + 4)) [0] = (sbyte)0;
        return self;
    }
    /// <summary>
    /// Releases the image handle word at offset 4, skipping 0.
    /// </summary>
    internal static void ReleaseNativeHandle23(NativeStd.ImageBuffer* self)
    {
        uint handle = (uint)(*((int*)(((long)self) + 4)));
        if (handle != 0)
        {
            dbt(handle);
        }
    }
    /// <summary>
    /// Reports whether byte 192 of the record is nonzero, so any nonzero value yields true. The
    /// result is marshalled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)] 
    internal static bool NativeRecordHasFlag(NativeStd.NativeRecordWithFlag* self)
    {
        return ((byte*)(((long)self) + 192)) [0] != 0;
    }
}
