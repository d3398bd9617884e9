/*
 * Converts values between managed FenleZo types and raw native memory laid out as a value followed
 * by a one-byte presence flag. Write routines store the value at offset 0, set the flag byte just
 * past it, and return the same destination pointer so calls can be chained. Nullable Read routines
 * test that flag and yield null when it is zero. Reference-type wrappers are built only when the
 * first int of the native block is nonzero, and the matching Get*Pointer methods return the
 * pointer stored in that same slot. Array readers check a flag at byte 12 and hand element
 * conversion to the To*Array helpers, while enum conversions are plain casts on the underlying
 * int.
 */
using System;
using System.Collections.Generic;
using FenleZo;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Copies one byte from _Right to offset 0 and sets the flag byte at offset 1. The flag offset
    /// always equals the value's size: 1 for sbyte, 2 for short, 4 for int and float, 8 for long
    /// and double.
    /// </summary>
    internal static unsafe NativeStd.SbyteBuffer* WriteSbyteBuffer(NativeStd.SbyteBuffer* a, sbyte* _Right)
    {
        *(sbyte*)a = *(sbyte*)_Right;
        *((byte*)a + 1) = 1;
        return a;
    }
    /// <summary>
    /// Identity: returns the argument unchanged.
    /// </summary>
    internal static short PassThroughInt16(short value) => value;
    /// <summary>
    /// The flag goes at offset 2 because the short fills bytes 0 and 1, so the destination block
    /// must span at least three bytes.
    /// </summary>
    internal static unsafe NativeStd.Int16Buffer* WriteInt16Buffer(NativeStd.Int16Buffer* a, short* _Right)
    {
        *(short*)a = *(short*)_Right;
        *((byte*)a + 2) = 1;
        return a;
    }
    internal static int PassThroughInt32(int value) => value;
    /// <summary>
    /// Uses the same NativeOptionalInt32 layout as ReadNullableInt32 and WriteNullableInt32, with
    /// the int at 0 and the flag at 4, so a block written here reads back as a non-null int.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalInt32* WriteInt32Buffer(NativeStd.NativeOptionalInt32* a, int* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((byte*)a + 4) = 1;
        return a;
    }
    internal static long PassThroughInt64(long value) => value;
    /// <summary>
    /// The flag sits at offset 8, just past the eight-byte long, so the destination must span at
    /// least nine bytes.
    /// </summary>
    internal static unsafe NativeStd.Int64Buffer* WriteInt64Buffer(NativeStd.Int64Buffer* a, long* _Right)
    {
        *(long*)a = *(long*)_Right;
        *((byte*)a + 8) = 1;
        return a;
    }
    internal static float PassThroughSingle(float value) => value;
    /// <summary>
    /// A float is four bytes, so the flag lands at offset 4, the same place as for int.
    /// </summary>
    internal static unsafe NativeStd.SingleBuffer* WriteSingleBuffer(NativeStd.SingleBuffer* a, float* _Right)
    {
        *(float*)a = *(float*)_Right;
        *((byte*)a + 4) = 1;
        return a;
    }
    internal static double PassThroughDouble(double value) => value;
    /// <summary>
    /// The double fills bytes 0 to 7, and the flag is written at offset 8.
    /// </summary>
    internal static unsafe NativeStd.DoubleBuffer* WriteDoubleBuffer(NativeStd.DoubleBuffer* a, double* _Right)
    {
        *(double*)a = *(double*)_Right;
        *((byte*)a + 8) = 1;
        return a;
    }
    /// <summary>
    /// U1 marshals the bool as a single byte in both directions, which matches the one-byte value
    /// slot that WriteBooleanBuffer and ReadNullableBoolean use.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool PassThroughBoolean([MarshalAs(UnmanagedType.U1)] bool value) => value;
    /// <summary>
    /// Copies the raw byte without normalising it, so a source byte of 2 stays 2.
    /// ReadNullableBoolean still reads any nonzero byte as true.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalBool* WriteBooleanBuffer(NativeStd.NativeOptionalBool* a, bool* _Right)
    {
        *(byte*)a = *(byte*)_Right;
        *((byte*)a + 1) = 1;
        return a;
    }
    /// <summary>
    /// A zero first int means there is no object and gives null. Otherwise the buffer pointer
    /// itself, not the pointer stored inside it, goes to the CardInformation constructor.
    /// </summary>
    internal static unsafe FenleZo.CardInformation ReadCardInformation(NativeStd.CardInformationBuffer* native) => *(int*)native != 0 ? new FenleZo.CardInformation(native) : null;
    /// <summary>
    /// Reads the start of the buffer as a stored pointer and returns it. This is the same slot that
    /// ReadCardInformation tests for zero.
    /// </summary>
    internal static unsafe fenlezo.CardInformation* GetCardInformationPointer(NativeStd.CardInformationBuffer* a) => *(fenlezo.CardInformation**)a;
    /// <summary>
    /// The enum value is in the first four bytes and the presence flag is at byte 4. A flag of 0
    /// gives null no matter what int is stored.
    /// </summary>
    internal static unsafe FenleZo.AccountType? ReadAccountType(NativeStd.AccountTypeBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.AccountType?((FenleZo.AccountType)(*(int*)native)) : new FenleZo.AccountType?();
    /// <summary>
    /// When there is no value, only the flag is cleared and the int slot keeps its old contents.
    /// This is harmless because every reader ignores the slot while the flag is 0.
    /// </summary>
    internal static unsafe NativeStd.AccountTypeBuffer* WriteAccountType(NativeStd.AccountTypeBuffer* a, FenleZo.AccountType? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// The presence flag is at byte 56. When it is set, the buffer start is cast to the native
    /// struct pointer and turned into the managed value through the conversion defined from that
    /// pointer type.
    /// </summary>
    internal static unsafe FenleZo.CardAcquisitionReference? ReadCardAcquisitionReference(NativeStd.CardAcquisitionReferenceBuffer* native) => *((byte*)native + 56) != 0 ? new FenleZo.CardAcquisitionReference?((FenleZo.CardAcquisitionReference)(fenlezo.CardAcquisitionReference*)native) : new FenleZo.CardAcquisitionReference?();
    internal static unsafe FenleZo.TokenizationMethod? ReadTokenizationMethod(NativeStd.TokenizationMethodBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.TokenizationMethod?((FenleZo.TokenizationMethod)(*(int*)native)) : new FenleZo.TokenizationMethod?();
    internal static unsafe NativeStd.TokenizationMethodBuffer* WriteTokenizationMethod(NativeStd.TokenizationMethodBuffer* a, FenleZo.TokenizationMethod? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Read-only counterpart using the same layout: an int at 0 and the flag at byte 4.
    /// </summary>
    internal static unsafe FenleZo.Cvv2Result? ReadCvv2Result(NativeStd.Cvv2ResultBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.Cvv2Result?((FenleZo.Cvv2Result)(*(int*)native)) : new FenleZo.Cvv2Result?();
    /// <summary>
    /// The value byte is at 0 and the flag at byte 1. Any nonzero value byte becomes true, so a
    /// stored 2 reads as true.
    /// </summary>
    internal static unsafe bool? ReadNullableBoolean(NativeStd.NativeOptionalBool* native) => *((byte*)native + 1) != 0 ? new bool?(*(byte*)native != 0) : new bool?();
    /// <summary>
    /// NativeNt uses the same int-plus-flag-at-4 layout as the other enum buffers.
    /// </summary>
    internal static unsafe FenleZo.PresentationMethod? ReadPresentationMethod(NativeStd.NativeNt* native) => *((byte*)native + 4) != 0 ? new FenleZo.PresentationMethod?((FenleZo.PresentationMethod)(*(int*)native)) : new FenleZo.PresentationMethod?();
    /// <summary>
    /// Same write rules as WriteAccountType: null clears only the flag, and a value sets both the
    /// int and the flag.
    /// </summary>
    internal static unsafe NativeStd.NativeNt* WritePresentationMethod(NativeStd.NativeNt* a, FenleZo.PresentationMethod? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Array blocks keep their presence flag at byte 12. A zero flag gives a null array, which is
    /// distinct from an empty one. Otherwise the block is reinterpreted for ToTokenArray.
    /// </summary>
    internal static unsafe FenleZo.Token[] ReadTokens(NativeStd.TokenArrayBuffer* native) => *((byte*)native + 12) == 0 ? (FenleZo.Token[])null : ToTokenArray((NativeStd.NativeBdeIterator*)native);
    /// <summary>
    /// The cast keeps the numeric value, so a native value with no named managed member passes
    /// through unchecked instead of throwing.
    /// </summary>
    internal static FenleZo.CheckType ToManagedCheckType(fenlezo.CheckType @managed) => (FenleZo.CheckType)@managed;
    /// <summary>
    /// Non-nullable write: the flag is always set to 1, because the input points at an existing
    /// value.
    /// </summary>
    internal static unsafe NativeStd.CheckTypeBuffer* WriteCheckType(NativeStd.CheckTypeBuffer* a, fenlezo.CheckType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    /// <summary>
    /// Reverse of ToManagedCheckType, so converting any int one way and then back returns it
    /// unchanged.
    /// </summary>
    internal static fenlezo.CheckType ToNativeCheckType(FenleZo.CheckType @managed) => (fenlezo.CheckType)@managed;
    /// <summary>
    /// Copies only when the source flag at byte 24 is set. Otherwise the destination is left as it
    /// was, flag included. The source goes to ConstructOptionalPayload reinterpreted as
    /// NativeString.
    /// </summary>
    internal static unsafe void CopyOptionalPayload(NativeStd.ForwardWpA* a, NativeStd.ForwardWpA* _Right)
    {
        if (*((byte*)_Right + 24) != 0)
        {
            ConstructOptionalPayload(a, (NativeStd.NativeString*)_Right);
        }
    }
    /// <summary>
    /// Identity on the pointer, with no read or write through it.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalBool* PassThroughBooleanPointer(NativeStd.NativeOptionalBool* _Arg) => _Arg;
    internal static unsafe NativeStd.GenericPointerBuffer* PassThroughGenericPointer(NativeStd.GenericPointerBuffer* _Arg) => _Arg;
    /// <summary>
    /// Uses the same byte-24 presence rule as CopyOptionalPayload. Here, though, this method sets
    /// the destination flag itself after CopyDecimalPointer copies the value. An absent source
    /// leaves the destination flag untouched.
    /// </summary>
    internal static unsafe void CopyOptionalDecimal(NativeStd.DecimalBuffer* a, NativeStd.DecimalBuffer* _Right)
    {
        if (*((byte*)_Right + 24) != 0)
        {
            CopyDecimalPointer((fenlezo.Decimal*)a, (fenlezo.Decimal*)_Right);
            *((sbyte*)a + 24) = 1;
        }
    }
    /// <summary>
    /// Follows the same zero-first-int rule as ReadCardInformation: zero gives null, anything else
    /// wraps the buffer.
    /// </summary>
    internal static unsafe FenleZo.Image ReadImage(NativeStd.ImageBuffer* native) => *(int*)native != 0 ? new FenleZo.Image(native) : null;
    internal static unsafe fenlezo.Image* GetImagePointer(NativeStd.ImageBuffer* a) => *(fenlezo.Image**)a;
    /// <summary>
    /// Enum casts between the two InstallmentType types keep the numeric value both ways.
    /// </summary>
    internal static FenleZo.InstallmentType ToManagedInstallmentType(fenlezo.InstallmentType @managed) => (FenleZo.InstallmentType)@managed;
    internal static unsafe NativeStd.InstallmentTypeBuffer* WriteInstallmentType(NativeStd.InstallmentTypeBuffer* a, fenlezo.InstallmentType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.InstallmentType ToNativeInstallmentType(FenleZo.InstallmentType @managed) => (fenlezo.InstallmentType)@managed;
    /// <summary>
    /// Installment wrappers follow the same rule: null only when the first int is zero.
    /// </summary>
    internal static unsafe FenleZo.Installment ReadInstallment(NativeStd.InstallmentBuffer* native) => *(int*)native != 0 ? new FenleZo.Installment(native) : null;
    internal static unsafe fenlezo.Installment* GetInstallmentPointer(NativeStd.InstallmentBuffer* a) => *(fenlezo.Installment**)a;
    /// <summary>
    /// Writing with WriteNullableInstallmentType and then reading here gives back null or the same
    /// value.
    /// </summary>
    internal static unsafe FenleZo.InstallmentType? ReadInstallmentType(NativeStd.InstallmentTypeBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.InstallmentType?((FenleZo.InstallmentType)(*(int*)native)) : new FenleZo.InstallmentType?();
    internal static unsafe NativeStd.InstallmentTypeBuffer* WriteNullableInstallmentType(NativeStd.InstallmentTypeBuffer* a, FenleZo.InstallmentType? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// For example, bytes 7,0,0,0 with flag 1 read as 7, while the same int with flag 0 reads as
    /// null.
    /// </summary>
    internal static unsafe int? ReadNullableInt32(NativeStd.NativeOptionalInt32* native) => *((byte*)native + 4) != 0 ? new int?(*(int*)native) : new int?();
    /// <summary>
    /// GetValueOrDefault runs only after the HasValue check, so here it always yields the real
    /// value.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalInt32* WriteNullableInt32(NativeStd.NativeOptionalInt32* a, int? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = managed.GetValueOrDefault();
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// The cast keeps the underlying int; no range check is made.
    /// </summary>
    internal static FenleZo.LoyaltyType ToManagedLoyaltyType(fenlezo.LoyaltyType @managed) => (FenleZo.LoyaltyType)@managed;
    internal static unsafe NativeStd.LoyaltyTypeBuffer* WriteLoyaltyType(NativeStd.LoyaltyTypeBuffer* a, fenlezo.LoyaltyType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    /// <summary>
    /// Identity on the decimal pointer.
    /// </summary>
    internal static unsafe fenlezo.Decimal* PassThroughDecimalPointer(fenlezo.Decimal* _Arg) => _Arg;
    /// <summary>
    /// NativeHandle21 follows the same first-int-nonzero rule as the other wrapper reads.
    /// </summary>
    internal static unsafe FenleZo.Promotion ReadPromotion(NativeStd.NativeHandle21* native) => *(int*)native != 0 ? new FenleZo.Promotion(native) : null;
    internal static unsafe fenlezo.Promotion* GetPromotionPointer(NativeStd.NativeHandle21* a) => *(fenlezo.Promotion**)a;
    /// <summary>
    /// The presence flag for this block is at byte 104. Only that byte is tested before the
    /// conversion runs.
    /// </summary>
    internal static unsafe FenleZo.PromotionInfo? ReadPromotionInfo(NativeStd.NativePromotionInfo* native) => *((byte*)native + 104) != 0 ? new FenleZo.PromotionInfo?((FenleZo.PromotionInfo)(fenlezo.PromotionInfo*)native) : new FenleZo.PromotionInfo?();
    /// <summary>
    /// Same zero-first-int rule. The companion GetLoyaltyDataPointer reads that same slot as a
    /// pointer.
    /// </summary>
    internal static unsafe FenleZo.LoyaltyData ReadLoyaltyData(NativeStd.LoyaltyDataBuffer* native) => *(int*)native != 0 ? new FenleZo.LoyaltyData(native) : null;
    internal static unsafe fenlezo.LoyaltyData* GetLoyaltyDataPointer(NativeStd.LoyaltyDataBuffer* a) => *(fenlezo.LoyaltyData**)a;
    /// <summary>
    /// Same pattern for medical amounts: null when the first int is zero.
    /// </summary>
    internal static unsafe FenleZo.MedicalAmounts ReadMedicalAmounts(NativeStd.MedicalAmountsBuffer* native) => *(int*)native != 0 ? new FenleZo.MedicalAmounts(native) : null;
    internal static unsafe fenlezo.MedicalAmounts* GetMedicalAmountsPointer(NativeStd.MedicalAmountsBuffer* a) => *(fenlezo.MedicalAmounts**)a;
    /// <summary>
    /// Same pattern for merchant accounts.
    /// </summary>
    internal static unsafe FenleZo.MerchantAccount ReadMerchantAccount(NativeStd.MerchantAccountBuffer* native) => *(int*)native != 0 ? new FenleZo.MerchantAccount(native) : null;
    internal static unsafe fenlezo.MerchantAccount* GetMerchantAccountPointer(NativeStd.MerchantAccountBuffer* a) => *(fenlezo.MerchantAccount**)a;
    internal static FenleZo.OrderType ToManagedOrderType(fenlezo.OrderType @managed) => (FenleZo.OrderType)@managed;
    internal static unsafe NativeStd.NativeOrderType* WriteOrderType(NativeStd.NativeOrderType* a, fenlezo.OrderType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.OrderType ToNativeOrderType(FenleZo.OrderType @managed) => (fenlezo.OrderType)@managed;
    internal static FenleZo.PaymentOperation ToManagedPaymentOperation(fenlezo.PaymentOperation @managed) => (FenleZo.PaymentOperation)@managed;
    internal static unsafe NativeStd.NativePaymentOperation* WritePaymentOperation(NativeStd.NativePaymentOperation* a, fenlezo.PaymentOperation* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.PaymentOperation ToNativePaymentOperation(FenleZo.PaymentOperation @managed) => (fenlezo.PaymentOperation)@managed;
    /// <summary>
    /// Identity on the pointer.
    /// </summary>
    internal static unsafe fenlezo.PaymentOperation* PassThroughPaymentOperationPointer(fenlezo.PaymentOperation* _Arg) => _Arg;
    internal static FenleZo.PaymentType ToManagedPaymentType(fenlezo.PaymentType @managed) => (FenleZo.PaymentType)@managed;
    internal static unsafe NativeStd.OptionalPaymentType3* WritePaymentType(NativeStd.OptionalPaymentType3* a, fenlezo.PaymentType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.PaymentType ToNativePaymentType(FenleZo.PaymentType @managed) => (fenlezo.PaymentType)@managed;
    /// <summary>
    /// Identity on the pointer. The buffer layout is not touched.
    /// </summary>
    internal static unsafe NativeStd.AuthorizationMethodBuffer* PassThroughAuthorizationMethodPointer(NativeStd.AuthorizationMethodBuffer* _Arg) => _Arg;
    internal static FenleZo.ReceiptSection ToManagedReceiptSection(fenlezo.ReceiptSection @managed) => (FenleZo.ReceiptSection)@managed;
    internal static unsafe NativeStd.OptionalReceiptSection4* WriteReceiptSection(NativeStd.OptionalReceiptSection4* a, fenlezo.ReceiptSection* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.ReceiptSection ToNativeReceiptSection(FenleZo.ReceiptSection @managed) => (fenlezo.ReceiptSection)@managed;
    internal static FenleZo.ReceiptType ToManagedReceiptType(fenlezo.ReceiptType @managed) => (FenleZo.ReceiptType)@managed;
    internal static unsafe NativeStd.NativeReceiptTypeOptional* WriteReceiptType(NativeStd.NativeReceiptTypeOptional* a, fenlezo.ReceiptType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.ReceiptType ToNativeReceiptType(FenleZo.ReceiptType @managed) => (fenlezo.ReceiptType)@managed;
    /// <summary>
    /// NativeHandle17 is read with the same zero-first-int rule.
    /// </summary>
    internal static unsafe FenleZo.Receipt ReadReceipt(NativeStd.NativeHandle17* native) => *(int*)native != 0 ? new FenleZo.Receipt(native) : null;
    internal static unsafe fenlezo.Receipt* GetReceiptPointer(NativeStd.NativeHandle17* a) => *(fenlezo.Receipt**)a;
    /// <summary>
    /// The flag for this block is at byte 1316. A zero there gives null without the rest of the
    /// block being read.
    /// </summary>
    internal static unsafe FenleZo.ReceiptData? ReadReceiptData(NativeStd.OptionalReceiptData2* native) => *((byte*)native + 1316) != 0 ? new FenleZo.ReceiptData?((FenleZo.ReceiptData)(fenlezo.ReceiptData*)native) : new FenleZo.ReceiptData?();
    /// <summary>
    /// The flag is at byte 8 for this typed receipt block.
    /// </summary>
    internal static unsafe FenleZo.ReceiptDataTyped? ReadReceiptDataTyped(NativeStd.OptionalReceiptDataTyped2* native) => *((byte*)native + 8) != 0 ? new FenleZo.ReceiptDataTyped?((FenleZo.ReceiptDataTyped)(fenlezo.ReceiptDataTyped*)native) : new FenleZo.ReceiptDataTyped?();
    /// <summary>
    /// Uses the int-at-0, flag-at-4 layout that WriteReceiptType fills in.
    /// </summary>
    internal static unsafe FenleZo.ReceiptType? ReadNullableReceiptType(NativeStd.NativeReceiptTypeOptional* native) => *((byte*)native + 4) != 0 ? new FenleZo.ReceiptType?((FenleZo.ReceiptType)(*(int*)native)) : new FenleZo.ReceiptType?();
    internal static FenleZo.StoredValueAction ToManagedStoredValueAction(fenlezo.StoredValueAction @managed) => (FenleZo.StoredValueAction)@managed;
    internal static unsafe NativeStd.NativeStoredValueAction* WriteStoredValueAction(NativeStd.NativeStoredValueAction* a, fenlezo.StoredValueAction* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.StoredValueAction ToNativeStoredValueAction(FenleZo.StoredValueAction @managed) => (fenlezo.StoredValueAction)@managed;
    internal static FenleZo.CardType ToManagedCardType(fenlezo.CardType @managed) => (FenleZo.CardType)@managed;
    internal static unsafe NativeStd.CardTypeBuffer* WriteCardType(NativeStd.CardTypeBuffer* a, fenlezo.CardType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.CardType ToNativeCardType(FenleZo.CardType @managed) => (fenlezo.CardType)@managed;
    /// <summary>
    /// NativeHandle16 is read with the same zero-first-int rule.
    /// </summary>
    internal static unsafe FenleZo.StoredValueCardInformation ReadStoredValueCardInformation(NativeStd.NativeHandle16* native) => *(int*)native != 0 ? new FenleZo.StoredValueCardInformation(native) : null;
    internal static unsafe fenlezo.StoredValueCardInformation* GetStoredValueCardInformationPointer(NativeStd.NativeHandle16* a) => *(fenlezo.StoredValueCardInformation**)a;
    internal static unsafe FenleZo.CardType? ReadNullableCardType(NativeStd.CardTypeBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.CardType?((FenleZo.CardType)(*(int*)native)) : new FenleZo.CardType?();
    /// <summary>
    /// Null clears only the flag. A value writes the int and then sets the flag to 1.
    /// </summary>
    internal static unsafe NativeStd.CardTypeBuffer* WriteNullableCardType(NativeStd.CardTypeBuffer* a, FenleZo.CardType? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Identity on the pointer.
    /// </summary>
    internal static unsafe fenlezo.TokenCreationMethod* PassThroughTokenCreationMethodPointer(fenlezo.TokenCreationMethod* _Arg) => _Arg;
    internal static FenleZo.TokenCreationMethod ToManagedTokenCreationMethod(fenlezo.TokenCreationMethod @managed) => (FenleZo.TokenCreationMethod)@managed;
    internal static unsafe NativeStd.NativeTokenCreationMethod* WriteTokenCreationMethod(NativeStd.NativeTokenCreationMethod* a, fenlezo.TokenCreationMethod* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.TokenCreationMethod ToNativeTokenCreationMethod(FenleZo.TokenCreationMethod @managed) => (fenlezo.TokenCreationMethod)@managed;
    internal static FenleZo.TransactionType ToManagedTransactionType(fenlezo.TransactionType @managed) => (FenleZo.TransactionType)@managed;
    internal static unsafe NativeStd.NativeTransactionType* WriteTransactionType(NativeStd.NativeTransactionType* a, fenlezo.TransactionType* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.TransactionType ToNativeTransactionType(FenleZo.TransactionType @managed) => (fenlezo.TransactionType)@managed;
    internal static FenleZo.NfcVasMode ToManagedNfcVasMode(fenlezo.NfcVasMode @managed) => (FenleZo.NfcVasMode)@managed;
    internal static unsafe NativeStd.NativeNfcVasMode* WriteNfcVasMode(NativeStd.NativeNfcVasMode* a, fenlezo.NfcVasMode* _Right)
    {
        *(int*)a = *(int*)_Right;
        *((sbyte*)a + 4) = 1;
        return a;
    }
    internal static fenlezo.NfcVasMode ToNativeNfcVasMode(FenleZo.NfcVasMode @managed) => (fenlezo.NfcVasMode)@managed;
    internal static unsafe FenleZo.VasCommands ReadVasCommands(NativeStd.NativeHandle15* native) => *(int*)native != 0 ? new FenleZo.VasCommands(native) : null;
    internal static unsafe fenlezo.VasCommands* GetVasCommandsPointer(NativeStd.NativeHandle15* a) => *(fenlezo.VasCommands**)a;
    /// <summary>
    /// Follows the byte-12 rule: a zero flag gives null rather than an empty array.
    /// </summary>
    internal static unsafe FenleZo.TypeValue[] ReadTypeValues(NativeStd.ImmBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (FenleZo.TypeValue[])null : ToTypeValueArray((NativeStd.ImmBlockTarget*)native);
    /// <summary>
    /// The same byte-12 rule applies, so a null string array and an empty one stay distinct.
    /// </summary>
    internal static unsafe string[] ReadStrings(NativeStd.FrdBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (string[])null : ToStringArray((NativeStd.ElementBuffer*)native);
    internal static unsafe FenleZo.NfcVasMode? ReadNullableNfcVasMode(NativeStd.NativeNfcVasMode* native) => *((byte*)native + 4) != 0 ? new FenleZo.NfcVasMode?((FenleZo.NfcVasMode)(*(int*)native)) : new FenleZo.NfcVasMode?();
    internal static unsafe NativeStd.NativeNfcVasMode* WriteNullableNfcVasMode(NativeStd.NativeNfcVasMode* a, FenleZo.NfcVasMode? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Payment wraps the buffer when the first int is nonzero. GetPaymentPointer returns that slot
    /// as a pointer.
    /// </summary>
    internal static unsafe FenleZo.Payment ReadPayment(NativeStd.NativePayment* native) => *(int*)native != 0 ? new FenleZo.Payment(native) : null;
    internal static unsafe fenlezo.Payment* GetPaymentPointer(NativeStd.NativePayment* a) => *(fenlezo.Payment**)a;
    /// <summary>
    /// Follows the byte-12 rule before handing the block to ToPaymentOperationArray.
    /// </summary>
    internal static unsafe FenleZo.PaymentOperation[] ReadPaymentOperations(NativeStd.BdcBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (FenleZo.PaymentOperation[])null : ToPaymentOperationArray((NativeStd.BdcBlockTarget*)native);
    internal static unsafe FenleZo.AuthorizationResult? ReadNullableAuthorizationResult(NativeStd.AuthorizationResultBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.AuthorizationResult?((FenleZo.AuthorizationResult)(*(int*)native)) : new FenleZo.AuthorizationResult?();
    internal static unsafe NativeStd.AuthorizationResultBuffer* WriteNullableAuthorizationResult(NativeStd.AuthorizationResultBuffer* a, FenleZo.AuthorizationResult? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    internal static unsafe FenleZo.AuthorizationMethod? ReadNullableAuthorizationMethod(NativeStd.AuthorizationMethodBuffer* native) => *((byte*)native + 4) != 0 ? new FenleZo.AuthorizationMethod?((FenleZo.AuthorizationMethod)(*(int*)native)) : new FenleZo.AuthorizationMethod?();
    internal static unsafe NativeStd.AuthorizationMethodBuffer* WriteNullableAuthorizationMethod(NativeStd.AuthorizationMethodBuffer* a, FenleZo.AuthorizationMethod? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// The flag for the check data block is at byte 148.
    /// </summary>
    internal static unsafe FenleZo.CheckData? ReadNullableCheckData(NativeStd.CheckDataBuffer* native) => *((byte*)native + 148) != 0 ? new FenleZo.CheckData?((FenleZo.CheckData)(fenlezo.CheckData*)native) : new FenleZo.CheckData?();
    /// <summary>
    /// A zero flag at byte 12 gives null, and ToCurrencyConversionArray builds the elements
    /// otherwise.
    /// </summary>
    internal static unsafe FenleZo.DynamicCurrencyConversion[] ReadDynamicCurrencyConversions(NativeStd.BdbBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (FenleZo.DynamicCurrencyConversion[])null : ToCurrencyConversionArray((NativeStd.BdbBlockTarget*)native);
    /// <summary>
    /// The value goes at byte 0 and the flag at byte 1, matching ReadNullableBoolean. Writing false
    /// as a value stores 0 with flag 1, which reads back as false, not null.
    /// </summary>
    internal static unsafe NativeStd.NativeOptionalBool* WriteNullableBoolean(NativeStd.NativeOptionalBool* a, bool? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 1) = 0;
        else
        {
            *(bool*)a = managed.Value;
            *((sbyte*)a + 1) = 1;
        }
        return a;
    }
    /// <summary>
    /// Follows the byte-12 rule for the history array.
    /// </summary>
    internal static unsafe FenleZo.PaymentOperationHistory[] ReadPaymentOperationHistories(NativeStd.BdaBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (FenleZo.PaymentOperationHistory[])null : ToPaymentOperationHistoryArray((NativeStd.BdaBlockTarget*)native);
    internal static unsafe FenleZo.OrderType? ReadNullableOrderType(NativeStd.NativeOrderType* native) => *((byte*)native + 4) != 0 ? new FenleZo.OrderType?((FenleZo.OrderType)(*(int*)native)) : new FenleZo.OrderType?();
    internal static unsafe NativeStd.NativeOrderType* WriteNullableOrderType(NativeStd.NativeOrderType* a, FenleZo.OrderType? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Reads the layout written by WritePaymentType and WriteNullablePaymentType: the int at 0 and
    /// the flag at 4.
    /// </summary>
    internal static unsafe FenleZo.PaymentType? ReadNullablePaymentType(NativeStd.OptionalPaymentType3* native) => *((byte*)native + 4) != 0 ? new FenleZo.PaymentType?((FenleZo.PaymentType)(*(int*)native)) : new FenleZo.PaymentType?();
    internal static unsafe NativeStd.OptionalPaymentType3* WriteNullablePaymentType(NativeStd.OptionalPaymentType3* a, FenleZo.PaymentType? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Reads a begin pointer at offset 0 and an end pointer at offset 4, then walks 4-byte elements
    /// from begin up to, but not including, end. Equal pointers yield an empty list, never null.
    /// </summary>
    internal static unsafe System.Collections.Generic.IList<FenleZo.PresentationMethod> ReadPresentationMethodList(NativeStd.DeferredReaderState* list)
    {
        fenlezo.PresentationMethod* presentationMethodPtr1 = *(fenlezo.PresentationMethod**)list;
        fenlezo.PresentationMethod* presentationMethodPtr2 = *(fenlezo.PresentationMethod**)((byte*)list + 4);
        System.Collections.Generic.IList<FenleZo.PresentationMethod> list1 = new List<FenleZo.PresentationMethod>();
        // This guard is needed because the do-while runs its body once before testing. Without it,
        // an empty range would read one element at end.
        if (presentationMethodPtr1 != presentationMethodPtr2)
        {
            do
            {
                // Each element is read as a raw int and cast, so unknown values pass through
                // unchanged.
                list1.Add((FenleZo.PresentationMethod)(*(int*)presentationMethodPtr1));
                presentationMethodPtr1 = (fenlezo.PresentationMethod*)((byte*)presentationMethodPtr1 + 4);
            }
            while (presentationMethodPtr1 != presentationMethodPtr2);
        }
        return list1;
    }
    /// <summary>
    /// Does the same begin/end walk as ReadPresentationMethodList but sizes an array up front
    /// instead of growing a list.
    /// </summary>
    internal static unsafe FenleZo.PresentationMethod[] ReadPresentationMethodArray(NativeStd.DeferredReaderState* array)
    {
        fenlezo.PresentationMethod* presentationMethodPtr1 = *(fenlezo.PresentationMethod**)array;
        fenlezo.PresentationMethod* presentationMethodPtr2 = *(fenlezo.PresentationMethod**)((byte*)array + 4);
        // The byte distance shifted right by 2 is the element count. For example, a 12-byte span
        // gives 3 elements, and equal pointers give a zero-length array.
        FenleZo.PresentationMethod[] result = new FenleZo.PresentationMethod[((byte*)presentationMethodPtr2 - (byte*)presentationMethodPtr1) >> 2];
        int index = 0;
        // The same guard keeps the do-while from reading when the range is empty.
        if (presentationMethodPtr1 != presentationMethodPtr2)
        {
            do
            {
                result[index] = (FenleZo.PresentationMethod)(*(int*)presentationMethodPtr1);
                index++;
                presentationMethodPtr1 = (fenlezo.PresentationMethod*)((byte*)presentationMethodPtr1 + 4);
            }
            while (presentationMethodPtr1 != presentationMethodPtr2);
        }
        return result;
    }
    /// <summary>
    /// Follows the byte-12 rule before handing the block to ToTokenParametersArray.
    /// </summary>
    internal static unsafe FenleZo.TokenParameters[] ReadTokenParameters(NativeStd.BczBlockNativeOne* native) => *((byte*)native + 12) == 0 ? (FenleZo.TokenParameters[])null : ToTokenParametersArray((NativeStd.BczBlockTarget*)native);
    internal static unsafe FenleZo.StoredValueAction? ReadNullableStoredValueAction(NativeStd.NativeStoredValueAction* native) => *((byte*)native + 4) != 0 ? new FenleZo.StoredValueAction?((FenleZo.StoredValueAction)(*(int*)native)) : new FenleZo.StoredValueAction?();
    /// <summary>
    /// Null clears only the flag at byte 4. A value sets both the int and the flag.
    /// </summary>
    internal static unsafe NativeStd.NativeStoredValueAction* WriteNullableStoredValueAction(NativeStd.NativeStoredValueAction* a, FenleZo.StoredValueAction? managed)
    {
        if (!managed.HasValue)
            *((sbyte*)a + 4) = 0;
        else
        {
            *(int*)a = (int)managed.Value;
            *((sbyte*)a + 4) = 1;
        }
        return a;
    }
    /// <summary>
    /// Reads the int at 0 only when the flag at byte 4 is nonzero. This mirrors the layout that
    /// WriteTransactionType fills in.
    /// </summary>
    internal static unsafe FenleZo.TransactionType? ReadNullableTransactionType(NativeStd.NativeTransactionType* native) => *((byte*)native + 4) != 0 ? new FenleZo.TransactionType?((FenleZo.TransactionType)(*(int*)native)) : new FenleZo.TransactionType?();
}
