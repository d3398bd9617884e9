/*
 * Moves optional and nested native values between raw storage and managed wrapper objects. Each
 * native optional is a payload followed by a has-value byte. Wrap methods read that byte and
 * return null for an empty slot, or otherwise a wrapper constructed from the same pointer. Assign
 * methods copy a managed optional's int value and flag into caller-supplied storage and return
 * that storage. Release methods hand the payload to its matching release routine, usually only
 * when the flag is set. Convert methods turn a pointer into its managed type through an explicit
 * conversion, and every flag offset is hard-coded, so each must match its native layout.
 */
using System.Runtime.CompilerServices;

internal partial class Module1{
/// <summary>
/// Releases the receipt payload held in the first storage variant. The flag byte is left as it was
/// after the release, so a caller must release a given set block at most once.
/// </summary>
internal static unsafe void ReleaseReceiptDataIfSetOne(NativeStd.ReceiptDataNativeOne* storage) {
    // The has-value flag for a receipt sits right after the 1316-byte payload. The release runs
    // only when that flag is nonzero, so empty slots are never freed. Each of the four variants
    // reinterprets its own storage type as fenlezo.ReceiptData, so the payload must start at
    // offset 0 in all of them.
    if (*(((byte*)storage)+1316) != (byte)(0)) {
        // The cast keeps the storage address, so ReleaseReceiptData receives bytes 0 through 1315
        // as its payload.
        ReleaseReceiptData(((fenlezo.ReceiptData*)storage));
    }
}

/// <summary>
/// Same test and release as variant one, for the second storage type. Offset 1316 here must stay in
/// step with the other three variants.
/// </summary>
internal static unsafe void ReleaseReceiptDataIfSetTwo(NativeStd.ReceiptDataNativeTwo* storage) {
    if (*(((byte*)storage)+1316) != (byte)(0)) {
        ReleaseReceiptData(((fenlezo.ReceiptData*)storage));
    }
}

/// <summary>
/// Third receipt variant. It uses the same 1316-byte flag offset and the same release target.
/// </summary>
internal static unsafe void ReleaseReceiptDataIfSetThree(NativeStd.ReceiptDataNativeThree* storage) {
    if (*(((byte*)storage)+1316) != (byte)(0)) {
        ReleaseReceiptData(((fenlezo.ReceiptData*)storage));
    }
}

/// <summary>
/// Fourth receipt variant. Any change to the receipt layout must be made in all four of these
/// methods together.
/// </summary>
internal static unsafe void ReleaseReceiptDataIfSetFour(NativeStd.ReceiptDataNativeFour* storage) {
    if (*(((byte*)storage)+1316) != (byte)(0)) {
        ReleaseReceiptData(((fenlezo.ReceiptData*)storage));
    }
}

/// <summary>
/// Turns an empty slot into null, so callers can test the result against null instead of reading
/// byte 1316 themselves. A set slot yields a wrapper constructed from this same pointer.
/// </summary>
internal static unsafe  FenleZo.OptionalReceiptData WrapOptionalReceiptData(NativeStd.OptionalReceiptData2* value) {
    if ((*(((byte*)value)+1316) != (byte)(0))) {
        return new FenleZo.OptionalReceiptData(value);
    }
    else {
        return (FenleZo.OptionalReceiptData)(null);
    }
}

/// <summary>
/// C# allows a cast from a pointer to a class only through a user-defined explicit conversion, so
/// the actual mapping lives on FenleZo.ReceiptDataTyped. This method adds no null or layout check
/// of its own.
/// </summary>
internal static unsafe  FenleZo.ReceiptDataTyped ConvertReceiptDataTyped(fenlezo.ReceiptDataTyped* value) {
    return (FenleZo.ReceiptDataTyped)value;
}

/// <summary>
/// The flag is read at offset 8, not at the offset 4 used by the int-sized optionals below, so this
/// storage has a wider payload ahead of the flag.
/// </summary>
internal static unsafe  FenleZo.OptionalReceiptDataTyped WrapOptionalReceiptDataTyped(NativeStd.OptionalReceiptDataTyped2* value) {
    if ((*(((byte*)value)+8) != (byte)(0))) {
        return new FenleZo.OptionalReceiptDataTyped(value);
    }
    else {
        return (FenleZo.OptionalReceiptDataTyped)(null);
    }
}

/// <summary>
/// Single-int optional: the value fills bytes 0 to 3 and the has-value byte follows at offset 4. A
/// zero there produces null rather than an empty wrapper.
/// </summary>
internal static unsafe  FenleZo.OptionalReceiptType WrapOptionalReceiptType(NativeStd.NativeReceiptTypeOptional* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalReceiptType(value);
    }
    else {
        return (FenleZo.OptionalReceiptType)(null);
    }
}

/// <summary>
/// Same offset-4 flag layout that AssignOptionalStoredValueAction writes. This means a slot filled
/// by the assign method can be read back by this method.
/// </summary>
internal static unsafe  FenleZo.OptionalStoredValueAction WrapOptionalStoredValueAction(NativeStd.NativeStoredValueAction* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalStoredValueAction(value);
    }
    else {
        return (FenleZo.OptionalStoredValueAction)(null);
    }
}

/// <summary>
/// Fills a five-byte native slot from the managed optional. For example, a wrapper whose
/// get_value() casts to 2 leaves bytes 0 to 3 holding 2 and byte 4 holding 1. A null wrapper and a
/// wrapper whose has_value() is false both take the else branch. That branch clears only the flag
/// and leaves the old int bytes untouched, so readers must check the flag before they use the
/// value.
/// </summary>
internal static unsafe  NativeStd.NativeStoredValueAction* AssignOptionalStoredValueAction(NativeStd.NativeStoredValueAction* storage, FenleZo.OptionalStoredValueAction value) {
    // The null test comes first, and && short-circuits, so has_value() is not called on a null
    // reference.
    if ((value != (FenleZo.OptionalStoredValueAction)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    // Returning the same pointer lets a caller fill the slot and pass it on as an argument in a
    // single expression.
    return storage;
}

/// <summary>
/// Reads the flag at offset 4 of the card-type buffer, which is the byte that
/// AssignOptionalCardType sets.
/// </summary>
internal static unsafe  FenleZo.OptionalCardType WrapOptionalCardType(NativeStd.CardTypeBuffer* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalCardType(value);
    }
    else {
        return (FenleZo.OptionalCardType)(null);
    }
}

/// <summary>
/// Same two-field write as the other assign methods: the int at offset 0, then 1 or 0 at offset 4.
/// An absent value leaves bytes 0 to 3 unchanged.
/// </summary>
internal static unsafe  NativeStd.CardTypeBuffer* AssignOptionalCardType(NativeStd.CardTypeBuffer* storage, FenleZo.OptionalCardType value) {
    if ((value != (FenleZo.OptionalCardType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    // The caller owns the buffer, and this returns it unchanged so the call can be chained.
    return storage;
}

/// <summary>
/// Delegates entirely to the explicit conversion that FenleZo.TokenParameters declares from the
/// native pointer.
/// </summary>
internal static unsafe  FenleZo.TokenParameters ConvertTokenParameters(fenlezo.TokenParameters* value) {
    return (FenleZo.TokenParameters)value;
}

/// <summary>
/// Unlike the flag-guarded releases, this calls ReleaseEvcTarget with no has-value test. The
/// storage must therefore hold a live target whenever this runs.
/// </summary>
internal static unsafe void ReleaseEvcHandleFirst(NativeStd.EvcHandleNativeA* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Second handle variant. It reinterprets its storage at offset 0 as NativeStd.EvcTarget, just as
/// the first does.
/// </summary>
internal static unsafe void ReleaseEvcHandleSecond(NativeStd.EvcHandleNativeB* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Third handle variant. It also releases unconditionally.
/// </summary>
internal static unsafe void ReleaseEvcHandleThird(NativeStd.EvcHandleNativeC* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Fourth handle variant. It uses the same cast and target as the others.
/// </summary>
internal static unsafe void ReleaseEvcHandleFourth(NativeStd.EvcHandleNativeD* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Fifth handle variant. Any layout change to EvcTarget affects all six of these methods.
/// </summary>
internal static unsafe void ReleaseEvcHandleFifth(NativeStd.EvcHandleNativeE* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Sixth handle variant, which releases without checking any flag.
/// </summary>
internal static unsafe void ReleaseEvcHandleSixth(NativeStd.EvcHandleNativeF* storage) {
    ReleaseEvcTarget(((NativeStd.EvcTarget*)storage));
}

/// <summary>
/// Returns null when byte 4 is zero, so an unset transaction type never reaches managed code as a
/// wrapper.
/// </summary>
internal static unsafe  FenleZo.OptionalTransactionType WrapOptionalTransactionType(NativeStd.NativeTransactionType* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalTransactionType(value);
    }
    else {
        return (FenleZo.OptionalTransactionType)(null);
    }
}

/// <summary>
/// Writes the transaction type's int and sets the flag. A missing value clears only byte 4.
/// </summary>
internal static unsafe  NativeStd.NativeTransactionType* AssignOptionalTransactionType(NativeStd.NativeTransactionType* storage, FenleZo.OptionalTransactionType value) {
    if ((value != (FenleZo.OptionalTransactionType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    // Returns the storage pointer it was given.
    return storage;
}

/// <summary>
/// Same offset-4 flag check as the other enum-sized optionals.
/// </summary>
internal static unsafe  FenleZo.OptionalNfcVasMode WrapOptionalNfcVasMode(NativeStd.NativeNfcVasMode* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalNfcVasMode(value);
    }
    else {
        return (FenleZo.OptionalNfcVasMode)(null);
    }
}

/// <summary>
/// A null wrapper is treated like an empty one: the flag becomes 0 and the value bytes are left as
/// they were.
/// </summary>
internal static unsafe  NativeStd.NativeNfcVasMode* AssignOptionalNfcVasMode(NativeStd.NativeNfcVasMode* storage, FenleZo.OptionalNfcVasMode value) {
    if ((value != (FenleZo.OptionalNfcVasMode)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Relies on the explicit pointer conversion declared on FenleZo.TypeValue.
/// </summary>
internal static unsafe  FenleZo.TypeValue ConvertTypeValue(fenlezo.TypeValue* value) {
    return (FenleZo.TypeValue)value;
}

internal static unsafe void ReleaseTypeValueIfSetOne(NativeStd.NativeTypeValue* storage) {
    // The TypeValue payload is 56 bytes, and its flag is at offset 56. All six storage types are
    // cast to fenlezo.TypeValue, so they must share this layout.
    if (*(((byte*)storage)+56) != (byte)(0)) {
        // ReleaseTypeValue receives the storage address itself, so it reads the payload from
        // offset 0.
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Second TypeValue variant. It tests byte 56 like the first.
/// </summary>
internal static unsafe void ReleaseTypeValueIfSetTwo(NativeStd.TypeValueNativeB* storage) {
    if (*(((byte*)storage)+56) != (byte)(0)) {
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Third TypeValue variant, with the same flag test and release.
/// </summary>
internal static unsafe void ReleaseTypeValueIfSetThree(NativeStd.TypeValueNativeC* storage) {
    if (*(((byte*)storage)+56) != (byte)(0)) {
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Fourth TypeValue variant.
/// </summary>
internal static unsafe void ReleaseTypeValueIfSetFour(NativeStd.TypeValueNativeD* storage) {
    if (*(((byte*)storage)+56) != (byte)(0)) {
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Fifth TypeValue variant.
/// </summary>
internal static unsafe void ReleaseTypeValueIfSetFive(NativeStd.TypeValueNativeE* storage) {
    if (*(((byte*)storage)+56) != (byte)(0)) {
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Sixth TypeValue variant. Changing the flag offset means editing all six.
/// </summary>
internal static unsafe void ReleaseTypeValueIfSetSix(NativeStd.TypeValueNativeF* storage) {
    if (*(((byte*)storage)+56) != (byte)(0)) {
        ReleaseTypeValue(((fenlezo.TypeValue*)storage));
    }
}

/// <summary>
/// Block releases use a flag at offset 12, and the block is passed on only when that byte is
/// nonzero.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetOne(NativeStd.ImmBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// The Frd variants pass their storage to ReleaseElementBuffer rather than to a block-specific
/// release, but they still test byte 12 first.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetOne(NativeStd.FrdBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// Second Imm variant. It uses the same offset-12 flag and the same ImmBlockTarget cast.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetTwo(NativeStd.ImmBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// Second Frd variant, which again frees through ReleaseElementBuffer.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetTwo(NativeStd.FrdBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// Third Imm variant.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetThree(NativeStd.ImmBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// Third Frd variant.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetThree(NativeStd.FrdBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// Fourth Imm variant.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetFour(NativeStd.ImmBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// Fourth Frd variant.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetFour(NativeStd.FrdBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// Fifth Imm variant.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetFive(NativeStd.ImmBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// Fifth Frd variant.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetFive(NativeStd.FrdBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// Sixth Imm variant. Together with the five above, these must share a common layout, because each
/// is cast to ImmBlockTarget.
/// </summary>
internal static unsafe void ReleaseImmBlockIfSetSix(NativeStd.ImmBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseImmBlock(((NativeStd.ImmBlockTarget*)storage));
    }
}

/// <summary>
/// Takes NativeStd.ForwardZq rather than an FrdBlockNative type, yet reads the flag at the same
/// offset 12 and releases through the same element buffer routine.
/// </summary>
internal static unsafe void ReleaseFrdBlockIfSetSix(NativeStd.ForwardZq* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseElementBuffer(((NativeStd.ElementBuffer*)storage));
    }
}

/// <summary>
/// From here on, each of the Bdc, Bdb, Bda and Bcz families has six variants. Each variant tests
/// byte 12 and then calls its own family's release.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetOne(NativeStd.BdcBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// The Bdb release is reached only with a set flag. Its storage is cast to BdbBlockTarget at offset
/// 0.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetOne(NativeStd.BdbBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, first variant. It uses the same offset-12 test.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetOne(NativeStd.BdaBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, first variant.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetOne(NativeStd.BczBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Bdc family, second variant.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetTwo(NativeStd.BdcBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// Bdb family, second variant.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetTwo(NativeStd.BdbBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, second variant.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetTwo(NativeStd.BdaBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, second variant.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetTwo(NativeStd.BczBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Bdc family, third variant.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetThree(NativeStd.BdcBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// Bdb family, third variant.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetThree(NativeStd.BdbBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, third variant.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetThree(NativeStd.BdaBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, third variant.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetThree(NativeStd.BczBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Bdc family, fourth variant.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetFour(NativeStd.BdcBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// Bdb family, fourth variant.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetFour(NativeStd.BdbBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, fourth variant.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetFour(NativeStd.BdaBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, fourth variant.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetFour(NativeStd.BczBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Bdc family, fifth variant.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetFive(NativeStd.BdcBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// Bdb family, fifth variant.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetFive(NativeStd.BdbBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, fifth variant.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetFive(NativeStd.BdaBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, fifth variant.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetFive(NativeStd.BczBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Bdc family, sixth variant. All six Bdc variants must place their flag at offset 12.
/// </summary>
internal static unsafe void ReleaseBdcBlockIfSetSix(NativeStd.BdcBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdcBlock(((NativeStd.BdcBlockTarget*)storage));
    }
}

/// <summary>
/// Bdb family, sixth variant.
/// </summary>
internal static unsafe void ReleaseBdbBlockIfSetSix(NativeStd.BdbBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdbBlock(((NativeStd.BdbBlockTarget*)storage));
    }
}

/// <summary>
/// Bda family, sixth variant.
/// </summary>
internal static unsafe void ReleaseBdaBlockIfSetSix(NativeStd.BdaBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBdaBlock(((NativeStd.BdaBlockTarget*)storage));
    }
}

/// <summary>
/// Bcz family, sixth variant, which completes the four block families.
/// </summary>
internal static unsafe void ReleaseBczBlockIfSetSix(NativeStd.BczBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBczBlock(((NativeStd.BczBlockTarget*)storage));
    }
}

/// <summary>
/// Reads the offer status flag at offset 4, which AssignOptionalOfferStatus sets to 1 when it
/// writes a value.
/// </summary>
internal static unsafe  FenleZo.OptionalOfferStatus WrapOptionalOfferStatus(NativeStd.NativeNullableOfferStatus* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalOfferStatus(value);
    }
    else {
        return (FenleZo.OptionalOfferStatus)(null);
    }
}

/// <summary>
/// An absent or null status clears byte 4 only. A later wrap of this storage then returns null.
/// </summary>
internal static unsafe  NativeStd.NativeNullableOfferStatus* AssignOptionalOfferStatus(NativeStd.NativeNullableOfferStatus* storage, FenleZo.OptionalOfferStatus value) {
    if ((value != (FenleZo.OptionalOfferStatus)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Offer-type wrapper. It uses the same five-byte layout as the offer status.
/// </summary>
internal static unsafe  FenleZo.OptionalOfferType WrapOptionalOfferType(NativeStd.NativeNullableOfferType* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalOfferType(value);
    }
    else {
        return (FenleZo.OptionalOfferType)(null);
    }
}

/// <summary>
/// For example, a type whose get_value() casts to 1 stores 1 in bytes 0 to 3 and 1 in byte 4.
/// </summary>
internal static unsafe  NativeStd.NativeNullableOfferType* AssignOptionalOfferType(NativeStd.NativeNullableOfferType* storage, FenleZo.OptionalOfferType value) {
    if ((value != (FenleZo.OptionalOfferType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Returns null for an unset originator type.
/// </summary>
internal static unsafe  FenleZo.OptionalOriginatorType WrapOptionalOriginatorType(NativeStd.NativeNullableOriginatorType* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalOriginatorType(value);
    }
    else {
        return (FenleZo.OptionalOriginatorType)(null);
    }
}

/// <summary>
/// Writes the originator type or clears its flag. The storage pointer is returned for chaining.
/// </summary>
internal static unsafe  NativeStd.NativeNullableOriginatorType* AssignOptionalOriginatorType(NativeStd.NativeNullableOriginatorType* storage, FenleZo.OptionalOriginatorType value) {
    if ((value != (FenleZo.OptionalOriginatorType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Amu blocks follow the same pattern as the other block families: a flag at offset 12, then
/// ReleaseAmuBlock.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetOne(NativeStd.AmuBlockNativeOne* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Second Amu variant.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetTwo(NativeStd.AmuBlockNativeTwo* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Third Amu variant.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetThree(NativeStd.AmuBlockNativeThree* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Fourth Amu variant.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetFour(NativeStd.AmuBlockNativeFour* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Fifth Amu variant.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetFive(NativeStd.AmuBlockNativeFive* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Sixth Amu variant. All six are cast to AmuBlockTarget.
/// </summary>
internal static unsafe void ReleaseAmuBlockIfSetSix(NativeStd.AmuBlockNativeSix* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseAmuBlock(((NativeStd.AmuBlockTarget*)storage));
    }
}

/// <summary>
/// Uses the explicit conversion that FenleZo.LoyaltyAccount declares from the native pointer.
/// </summary>
internal static unsafe  FenleZo.LoyaltyAccount ConvertLoyaltyAccount(fenlezo.LoyaltyAccount* value) {
    return (FenleZo.LoyaltyAccount)value;
}

/// <summary>
/// A loyalty account's has-value byte is at offset 168, and the release runs only when it is
/// nonzero.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetOne(NativeStd.LoyaltyAccountNativeA* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Second loyalty variant. Offset 168 must match the first.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetTwo(NativeStd.LoyaltyAccountNativeB* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Third loyalty variant.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetThree(NativeStd.LoyaltyAccountNativeC* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Fourth loyalty variant.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetFour(NativeStd.LoyaltyAccountNativeD* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Fifth loyalty variant.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetFive(NativeStd.LoyaltyAccountNativeE* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Sixth loyalty variant. Each variant is reinterpreted as fenlezo.LoyaltyAccount at offset 0.
/// </summary>
internal static unsafe void ReleaseLoyaltyAccountIfSetSix(NativeStd.LoyaltyAccountNativeF* storage) {
    if (*(((byte*)storage)+168) != (byte)(0)) {
        ReleaseLoyaltyAccount(((fenlezo.LoyaltyAccount*)storage));
    }
}

/// <summary>
/// Power state uses the int-plus-flag layout, with the flag at offset 4.
/// </summary>
internal static unsafe  FenleZo.OptionalPowerState WrapOptionalPowerState(NativeStd.NativePowerState* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalPowerState(value);
    }
    else {
        return (FenleZo.OptionalPowerState)(null);
    }
}

/// <summary>
/// Writes the power state value and flag. A missing value leaves the old int in place but marks the
/// slot empty.
/// </summary>
internal static unsafe  NativeStd.NativePowerState* AssignOptionalPowerState(NativeStd.NativePowerState* storage, FenleZo.OptionalPowerState value) {
    if ((value != (FenleZo.OptionalPowerState)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Relies on FenleZo.BatteryStatus's explicit conversion from the native pointer.
/// </summary>
internal static unsafe  FenleZo.BatteryStatus ConvertBatteryStatus(fenlezo.BatteryStatus* value) {
    return (FenleZo.BatteryStatus)value;
}

/// <summary>
/// The battery status flag is at offset 16, so this optional holds more than a single int.
/// </summary>
internal static unsafe  FenleZo.OptionalBatteryStatus WrapOptionalBatteryStatus(NativeStd.NativeOptionalBatteryStatus* value) {
    if ((*(((byte*)value)+16) != (byte)(0))) {
        return new FenleZo.OptionalBatteryStatus(value);
    }
    else {
        return (FenleZo.OptionalBatteryStatus)(null);
    }
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.HostStatus.
/// </summary>
internal static unsafe  FenleZo.HostStatus ConvertHostStatus(fenlezo.HostStatus* value) {
    return (FenleZo.HostStatus)value;
}

/// <summary>
/// Unlike most releases here, this calls DestroyHostStatus with a second argument. Every variant
/// passes the constant 0U, and only after finding byte 32 set.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetOne(NativeStd.HostStatusNativeA* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Second host status variant. It uses the same flag offset and the same argument.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetTwo(NativeStd.HostStatusNativeB* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Third host status variant.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetThree(NativeStd.HostStatusNativeC* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Fourth host status variant.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetFour(NativeStd.HostStatusNativeD* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Fifth host status variant.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetFive(NativeStd.HostStatusNativeE* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Sixth host status variant.
/// </summary>
internal static unsafe void ReleaseHostStatusIfSetSix(NativeStd.HostStatusNativeF* storage) {
    if (*(((byte*)storage)+32) != (byte)(0)) {
        DestroyHostStatus(((fenlezo.HostStatus*)storage),(uint)(0U));
    }
}

/// <summary>
/// Printer status uses the offset-4 flag that AssignOptionalPrinterStatus writes.
/// </summary>
internal static unsafe  FenleZo.OptionalPrinterStatus WrapOptionalPrinterStatus(NativeStd.NativeOptionalPrinterStatus* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalPrinterStatus(value);
    }
    else {
        return (FenleZo.OptionalPrinterStatus)(null);
    }
}

/// <summary>
/// Copies the printer status int and flag into storage. A null wrapper clears the flag.
/// </summary>
internal static unsafe  NativeStd.NativeOptionalPrinterStatus* AssignOptionalPrinterStatus(NativeStd.NativeOptionalPrinterStatus* storage, FenleZo.OptionalPrinterStatus value) {
    if ((value != (FenleZo.OptionalPrinterStatus)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Passes an address 44 bytes into the DeviceVitals to ReleaseDeviceVitalsFieldsTarget. Bytes 0 to
/// 43 are not handed to that release.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsFields(fenlezo.DeviceVitals* vitals) {
    ReleaseDeviceVitalsFieldsTarget(((NativeStd.DeviceVitalsFieldsTarget*)(((byte*)vitals)+44)));
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.DeviceVitals.
/// </summary>
internal static unsafe  FenleZo.DeviceVitals ConvertDeviceVitals(fenlezo.DeviceVitals* value) {
    return (FenleZo.DeviceVitals)value;
}

/// <summary>
/// Calls DisposeDeviceVitals with no flag test, even though the matching wrap method checks byte 56
/// on this same storage type.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntryOne(NativeStd.DeviceVitalsNativeA* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Second vitals variant. It disposes unconditionally through the same handle cast.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntryTwo(NativeStd.DeviceVitalsNativeB* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Third vitals variant.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntryThree(NativeStd.DeviceVitalsNativeC* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Fourth vitals variant.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntryFour(NativeStd.DeviceVitalsNativeD* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Fifth vitals variant.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntryFive(NativeStd.DeviceVitalsNativeE* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Sixth vitals variant.
/// </summary>
internal static unsafe void ReleaseDeviceVitalsEntrySix(NativeStd.DeviceVitalsNativeF* storage) {
    DisposeDeviceVitals(((NativeStd.DeviceVitalsHandle*)storage));
}

/// <summary>
/// Reads the vitals flag at offset 56 of DeviceVitalsNativeA, the type that
/// ReleaseDeviceVitalsEntryOne also takes.
/// </summary>
internal static unsafe  FenleZo.OptionalDeviceVitals WrapOptionalDeviceVitals(NativeStd.DeviceVitalsNativeA* value) {
    if ((*(((byte*)value)+56) != (byte)(0))) {
        return new FenleZo.OptionalDeviceVitals(value);
    }
    else {
        return (FenleZo.OptionalDeviceVitals)(null);
    }
}

/// <summary>
/// Returns null when the authentication method's flag byte at offset 4 is zero.
/// </summary>
internal static unsafe  FenleZo.OptionalCmvAuthenticationMethod WrapOptionalCmvAuthenticationMethod(NativeStd.CmvAuthenticationMethodStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalCmvAuthenticationMethod(value);
    }
    else {
        return (FenleZo.OptionalCmvAuthenticationMethod)(null);
    }
}

/// <summary>
/// Writes the method's int and sets the flag, or clears only the flag when there is no value.
/// </summary>
internal static unsafe  NativeStd.CmvAuthenticationMethodStorage* AssignOptionalCmvAuthenticationMethod(NativeStd.CmvAuthenticationMethodStorage* storage, FenleZo.OptionalCmvAuthenticationMethod value) {
    if ((value != (FenleZo.OptionalCmvAuthenticationMethod)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Fallback code wrapper. It uses the offset-4 flag like the other enum optionals.
/// </summary>
internal static unsafe  FenleZo.OptionalFallbackCode WrapOptionalFallbackCode(NativeStd.FallbackCodeStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalFallbackCode(value);
    }
    else {
        return (FenleZo.OptionalFallbackCode)(null);
    }
}

/// <summary>
/// Same int-then-flag write. The result is the storage pointer that was passed in.
/// </summary>
internal static unsafe  NativeStd.FallbackCodeStorage* AssignOptionalFallbackCode(NativeStd.FallbackCodeStorage* storage, FenleZo.OptionalFallbackCode value) {
    if ((value != (FenleZo.OptionalFallbackCode)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Returns null for an unset fallback reason.
/// </summary>
internal static unsafe  FenleZo.OptionalFallbackReason WrapOptionalFallbackReason(NativeStd.FallbackReasonStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalFallbackReason(value);
    }
    else {
        return (FenleZo.OptionalFallbackReason)(null);
    }
}

/// <summary>
/// A null wrapper and an empty wrapper are handled the same way: byte 4 becomes 0.
/// </summary>
internal static unsafe  NativeStd.FallbackReasonStorage* AssignOptionalFallbackReason(NativeStd.FallbackReasonStorage* storage, FenleZo.OptionalFallbackReason value) {
    if ((value != (FenleZo.OptionalFallbackReason)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Reads the merchant-present flag at offset 4.
/// </summary>
internal static unsafe  FenleZo.OptionalMerchantPresent WrapOptionalMerchantPresent(NativeStd.MerchantPresentStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalMerchantPresent(value);
    }
    else {
        return (FenleZo.OptionalMerchantPresent)(null);
    }
}

/// <summary>
/// Writes merchant presence as an int plus flag, and returns the storage so the call can be
/// chained.
/// </summary>
internal static unsafe  NativeStd.MerchantPresentStorage* AssignOptionalMerchantPresent(NativeStd.MerchantPresentStorage* storage, FenleZo.OptionalMerchantPresent value) {
    if ((value != (FenleZo.OptionalMerchantPresent)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.HostPaymentContext.
/// </summary>
internal static unsafe  FenleZo.HostPaymentContext ConvertHostPaymentContext(fenlezo.HostPaymentContext* value) {
    return (FenleZo.HostPaymentContext)value;
}

/// <summary>
/// The host payment context flag is at offset 84. The wrap method below checks this same byte.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetOne(NativeStd.HostPaymentContextNativeA* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Second payment context variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetTwo(NativeStd.HostPaymentContextNativeB* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Third payment context variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetThree(NativeStd.HostPaymentContextNativeC* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Fourth payment context variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetFour(NativeStd.HostPaymentContextNativeD* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Fifth payment context variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetFive(NativeStd.HostPaymentContextNativeE* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Sixth payment context variant. Offset 84 must match in all six.
/// </summary>
internal static unsafe void ReleaseHostPaymentContextIfSetSix(NativeStd.HostPaymentContextNativeF* storage) {
    if (*(((byte*)storage)+84) != (byte)(0)) {
        ReleaseHostPaymentContext(((fenlezo.HostPaymentContext*)storage));
    }
}

/// <summary>
/// Takes the same storage type that ReleaseHostPaymentContextIfSetOne releases, and tests the same
/// byte 84.
/// </summary>
internal static unsafe  FenleZo.OptionalHostPaymentContext WrapOptionalHostPaymentContext(NativeStd.HostPaymentContextNativeA* value) {
    if ((*(((byte*)value)+84) != (byte)(0))) {
        return new FenleZo.OptionalHostPaymentContext(value);
    }
    else {
        return (FenleZo.OptionalHostPaymentContext)(null);
    }
}

/// <summary>
/// Card encryption type wrapper, with its flag at offset 4.
/// </summary>
internal static unsafe  FenleZo.OptionalCardEncryptionType WrapOptionalCardEncryptionType(NativeStd.CardEncryptionTypeStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalCardEncryptionType(value);
    }
    else {
        return (FenleZo.OptionalCardEncryptionType)(null);
    }
}

/// <summary>
/// Writes the encryption type and sets the flag, or clears the flag alone.
/// </summary>
internal static unsafe  NativeStd.CardEncryptionTypeStorage* AssignOptionalCardEncryptionType(NativeStd.CardEncryptionTypeStorage* storage, FenleZo.OptionalCardEncryptionType value) {
    if ((value != (FenleZo.OptionalCardEncryptionType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Returns null for an unset instrument type.
/// </summary>
internal static unsafe  FenleZo.OptionalInstrumentType WrapOptionalInstrumentType(NativeStd.InstrumentTypeStorage* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalInstrumentType(value);
    }
    else {
        return (FenleZo.OptionalInstrumentType)(null);
    }
}

/// <summary>
/// Copies the instrument type into storage, using the same layout as the other assign methods.
/// </summary>
internal static unsafe  NativeStd.InstrumentTypeStorage* AssignOptionalInstrumentType(NativeStd.InstrumentTypeStorage* storage, FenleZo.OptionalInstrumentType value) {
    if ((value != (FenleZo.OptionalInstrumentType)(null)) && value.has_value()) {
        *((int*)storage) = (int)(value.get_value());
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(1);
    }
    else {
        *((sbyte*)(((byte*)storage)+4)) = (sbyte)(0);
    };
    return storage;
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.HostPaymentData.
/// </summary>
internal static unsafe  FenleZo.HostPaymentData ConvertHostPaymentData(fenlezo.HostPaymentData* value) {
    return (FenleZo.HostPaymentData)value;
}

/// <summary>
/// Host payment data has its has-value byte at offset 592, and the release runs only when that byte
/// is nonzero.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetOne(NativeStd.HostPaymentDataNativeA* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Second payment data variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetTwo(NativeStd.HostPaymentDataNativeB* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Third payment data variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetThree(NativeStd.HostPaymentDataNativeC* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Fourth payment data variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetFour(NativeStd.HostPaymentDataNativeD* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Fifth payment data variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetFive(NativeStd.HostPaymentDataNativeE* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Sixth payment data variant.
/// </summary>
internal static unsafe void ReleaseHostPaymentDataIfSetSix(NativeStd.HostPaymentDataNativeF* storage) {
    if (*(((byte*)storage)+592) != (byte)(0)) {
        ReleaseHostPaymentData(((fenlezo.HostPaymentData*)storage));
    }
}

/// <summary>
/// Tests the same offset 592 that the release methods use.
/// </summary>
internal static unsafe  FenleZo.OptionalHostPaymentData WrapOptionalHostPaymentData(NativeStd.HostPaymentDataNativeA* value) {
    if ((*(((byte*)value)+592) != (byte)(0))) {
        return new FenleZo.OptionalHostPaymentData(value);
    }
    else {
        return (FenleZo.OptionalHostPaymentData)(null);
    }
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.HostSalesData.
/// </summary>
internal static unsafe  FenleZo.HostSalesData ConvertHostSalesData(fenlezo.HostSalesData* value) {
    return (FenleZo.HostSalesData)value;
}

/// <summary>
/// Host sales data uses a flag at offset 204, and is released only when that byte is set.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetOne(NativeStd.HostSalesDataNativeA* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Second sales data variant.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetTwo(NativeStd.HostSalesDataNativeB* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Third sales data variant.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetThree(NativeStd.HostSalesDataNativeC* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Fourth sales data variant.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetFour(NativeStd.HostSalesDataNativeD* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Fifth sales data variant.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetFive(NativeStd.HostSalesDataNativeE* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Sixth sales data variant.
/// </summary>
internal static unsafe void ReleaseHostSalesDataIfSetSix(NativeStd.HostSalesDataNativeF* storage) {
    if (*(((byte*)storage)+204) != (byte)(0)) {
        ReleaseHostSalesData(((fenlezo.HostSalesData*)storage));
    }
}

/// <summary>
/// Wraps sales data only when byte 204 is set, and otherwise returns null.
/// </summary>
internal static unsafe  FenleZo.OptionalHostSalesData WrapOptionalHostSalesData(NativeStd.HostSalesDataNativeA* value) {
    if ((*(((byte*)value)+204) != (byte)(0))) {
        return new FenleZo.OptionalHostSalesData(value);
    }
    else {
        return (FenleZo.OptionalHostSalesData)(null);
    }
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.HostTransaction.
/// </summary>
internal static unsafe  FenleZo.HostTransaction ConvertHostTransaction(fenlezo.HostTransaction* value) {
    return (FenleZo.HostTransaction)value;
}

/// <summary>
/// A host transaction's flag is at offset 400, and the release runs only when it is nonzero.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetOne(NativeStd.HostTransactionNativeA* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Second transaction variant.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetTwo(NativeStd.HostTransactionNativeB* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Third transaction variant.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetThree(NativeStd.HostTransactionNativeC* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Fourth transaction variant.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetFour(NativeStd.HostTransactionNativeD* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Fifth transaction variant.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetFive(NativeStd.HostTransactionNativeE* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Sixth transaction variant.
/// </summary>
internal static unsafe void ReleaseHostTransactionIfSetSix(NativeStd.HostTransactionNativeF* storage) {
    if (*(((byte*)storage)+400) != (byte)(0)) {
        ReleaseHostTransaction(((fenlezo.HostTransaction*)storage));
    }
}

/// <summary>
/// Tests byte 400 on the same storage type that ReleaseHostTransactionIfSetOne takes.
/// </summary>
internal static unsafe  FenleZo.OptionalHostTransaction WrapOptionalHostTransaction(NativeStd.HostTransactionNativeA* value) {
    if ((*(((byte*)value)+400) != (byte)(0))) {
        return new FenleZo.OptionalHostTransaction(value);
    }
    else {
        return (FenleZo.OptionalHostTransaction)(null);
    }
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.NavigatorSettings.
/// </summary>
internal static unsafe  FenleZo.NavigatorSettings ConvertNavigatorSettings(fenlezo.NavigatorSettings* value) {
    return (FenleZo.NavigatorSettings)value;
}

/// <summary>
/// Takes NativeOptionalNavigatorSettings, the same type the navigator wrap method reads. The flag
/// is at offset 60.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetOne(NativeStd.NativeOptionalNavigatorSettings* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Second navigator variant.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetTwo(NativeStd.NavigatorSettingsNativeB* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Third navigator variant.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetThree(NativeStd.NavigatorSettingsNativeC* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Fourth navigator variant.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetFour(NativeStd.NavigatorSettingsNativeD* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Fifth navigator variant.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetFive(NativeStd.NavigatorSettingsNativeE* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Sixth navigator variant. All six must keep the flag at offset 60.
/// </summary>
internal static unsafe void ReleaseNavigatorSettingsIfSetSix(NativeStd.NavigatorSettingsNativeF* storage) {
    if (*(((byte*)storage)+60) != (byte)(0)) {
        ReleaseNavigatorSettings(((fenlezo.NavigatorSettings*)storage));
    }
}

/// <summary>
/// Returns null when byte 60 is zero. Otherwise it returns a wrapper constructed from this pointer.
/// </summary>
internal static unsafe  FenleZo.OptionalNavigatorSettings WrapOptionalNavigatorSettings(NativeStd.NativeOptionalNavigatorSettings* value) {
    if ((*(((byte*)value)+60) != (byte)(0))) {
        return new FenleZo.OptionalNavigatorSettings(value);
    }
    else {
        return (FenleZo.OptionalNavigatorSettings)(null);
    }
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.PendingReversalTotals.
/// </summary>
internal static unsafe  FenleZo.PendingReversalTotals ConvertPendingReversalTotals(fenlezo.PendingReversalTotals* value) {
    return (FenleZo.PendingReversalTotals)value;
}

/// <summary>
/// Relies on the explicit conversion declared on FenleZo.SafTotals.
/// </summary>
internal static unsafe  FenleZo.SafTotals ConvertSafTotals(fenlezo.SafTotals* value) {
    return (FenleZo.SafTotals)value;
}

/// <summary>
/// Reads the upload state flag at offset 4. No matching assign method appears alongside it.
/// </summary>
internal static unsafe  FenleZo.OptionalSafUploadState WrapOptionalSafUploadState(NativeStd.NativeOptionalSafUploadState* value) {
    if ((*(((byte*)value)+4) != (byte)(0))) {
        return new FenleZo.OptionalSafUploadState(value);
    }
    else {
        return (FenleZo.OptionalSafUploadState)(null);
    }
}

/// <summary>
/// All three upload-block releases test byte 12. IfSetOne and IfSetThree free through
/// ReleaseBufferCoreD, while IfSetTwo uses ReleaseBufferCoreC with its own buffer type.
/// </summary>
internal static unsafe void ReleaseSafUploadBlockIfSetOne(NativeStd.OptionalHolder24* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBufferCoreD(((NativeStd.BufferCoreD*)storage));
    }
}

/// <summary>
/// Casts to BufferCoreC rather than BufferCoreD, so this storage must match that type's layout at
/// offset 0.
/// </summary>
internal static unsafe void ReleaseSafUploadBlockIfSetTwo(NativeStd.OptionalHolder23* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBufferCoreC(((NativeStd.BufferCoreC*)storage));
    }
}

/// <summary>
/// Takes SafBlockNativeB but shares the BufferCoreD release with the first variant.
/// </summary>
internal static unsafe void ReleaseSafUploadBlockIfSetThree(NativeStd.SafBlockNativeB* storage) {
    if (*(((byte*)storage)+12) != (byte)(0)) {
        ReleaseBufferCoreD(((NativeStd.BufferCoreD*)storage));
    }
}
}
