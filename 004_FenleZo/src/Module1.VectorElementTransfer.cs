/*
 * Adapts raw native memory for the managed wrappers through small unsafe helpers. Most helpers
 * fall into a few kinds: construct an optional enum value, pass a pointer through unchanged, turn
 * a typed pointer into void* or read through a double pointer, copy or move one value or a range
 * of elements, set up a three-word vector header, and work out an element buffer's byte size. The
 * layouts they assume are fixed offsets on a 32-bit word layout: the flag at offset 4 of an
 * optional, the flag at offset 24 of a decimal holder, and the first, last and end words at
 * offsets 0, 4 and 8 of a vector header. Many heavier operations are only forwarded, with the
 * arguments unchanged or reordered, to helpers such as fth, knx, kgu or kqf, which do the actual
 * work.
 */
using NativeStd;
using fenlezo;

internal partial class Module1 : object
{
    /// <summary>
    /// Builds an engaged optional in place: the enum's 32-bit value goes to offset 0 and the byte
    /// at offset 4 becomes 1, which marks the optional as holding a value. The inPlace tag carries
    /// no data; it only selects this overload. For example, a source holding 3 leaves the target as
    /// the word 3 followed by the flag byte 1.
    /// </summary>
    internal unsafe static OptionalAvsCscValue2* ConstructOptionalAvsCscValue(OptionalAvsCscValue2* target, in_place_t inPlace, AvsCscValue* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        // Returning the same target pointer lets the caller use the freshly built optional
        // directly in an expression.
        return target;
    }

    /// <summary>
    /// Uses the same two-part layout as the other optional constructors here: the enum in the first
    /// four bytes and the engaged flag after it. The target's old contents are overwritten without
    /// being read.
    /// </summary>
    internal unsafe static OptionalCharacterMaskType2* ConstructOptionalCharacterMaskType(OptionalCharacterMaskType2* target, in_place_t inPlace, CharacterMaskType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalContentType2* ConstructOptionalContentType(OptionalContentType2* target, in_place_t inPlace, ContentType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalConnectionStatus2* ConstructOptionalConnectionStatus(OptionalConnectionStatus2* target, in_place_t inPlace, ConnectionStatus* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalPaymentDeviceState2* ConstructOptionalPaymentDeviceState(OptionalPaymentDeviceState2* target, in_place_t inPlace, PaymentDeviceState* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// The log level is copied as a raw 32-bit word, so any value the source holds is kept,
    /// including one outside the named levels.
    /// </summary>
    internal unsafe static OptionalPsdkLogLevel2* ConstructOptionalPsdkLogLevel(OptionalPsdkLogLevel2* target, in_place_t inPlace, PsdkLogLevel* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalRoles2* ConstructOptionalRoles(OptionalRoles2* target, in_place_t inPlace, Roles* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalBluetoothSetupStatus2* ConstructOptionalBluetoothSetupStatus(OptionalBluetoothSetupStatus2* target, in_place_t inPlace, BluetoothSetupStatus* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalHostDecisionType2* ConstructOptionalHostDecisionType(OptionalHostDecisionType2* target, in_place_t inPlace, HostDecisionType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalHostResponseType2* ConstructOptionalHostResponseType(OptionalHostResponseType2* target, in_place_t inPlace, HostResponseType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalEarlyCaptureOperationType2* ConstructOptionalEarlyCaptureOperationType(OptionalEarlyCaptureOperationType2* target, in_place_t inPlace, EarlyCaptureOperationType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalLoyaltyHandlingType2* ConstructOptionalLoyaltyHandlingType(OptionalLoyaltyHandlingType2* target, in_place_t inPlace, LoyaltyHandlingType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalDisplayType2* ConstructOptionalDisplayType(OptionalDisplayType2* target, in_place_t inPlace, DisplayType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalPinRequestType2* ConstructOptionalPinRequestType(OptionalPinRequestType2* target, in_place_t inPlace, PinRequestType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Only the first four bytes of the source are copied, so this works only while the options
    /// type stays a single 32-bit value.
    /// </summary>
    internal unsafe static OptionalEncryptionOptions2* ConstructOptionalEncryptionOptions(OptionalEncryptionOptions2* target, in_place_t inPlace, EncryptionOptions* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalEncryptionType2* ConstructOptionalEncryptionType(OptionalEncryptionType2* target, in_place_t inPlace, EncryptionType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalPinType2* ConstructOptionalPinType(OptionalPinType2* target, in_place_t inPlace, PinType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalTransactionManagerState2* ConstructOptionalTransactionManagerState(OptionalTransactionManagerState2* target, in_place_t inPlace, TransactionManagerState* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalTransactionResult2* ConstructOptionalTransactionResult(OptionalTransactionResult2* target, in_place_t inPlace, TransactionResult* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalLocalizedStringEnum2* ConstructOptionalLocalizedStringEnum(OptionalLocalizedStringEnum2* target, in_place_t inPlace, LocalizedStringEnum* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalEbtType2* ConstructOptionalEbtType(OptionalEbtType2* target, in_place_t inPlace, EbtType* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    internal unsafe static OptionalBarcodeAutoBeepEnum2* ConstructOptionalBarcodeAutoBeepEnum(OptionalBarcodeAutoBeepEnum2* target, in_place_t inPlace, BarcodeAutoBeepEnum* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// Last of the optional constructors. Each of them writes exactly five bytes (four of value
    /// plus one of flag) and touches nothing after offset 4.
    /// </summary>
    internal unsafe static OptionalBarcodeTriggerModeEnum2* ConstructOptionalBarcodeTriggerModeEnum(OptionalBarcodeTriggerModeEnum2* target, in_place_t inPlace, BarcodeTriggerModeEnum* value)
    {
        *(int*)target = *(int*)value;
        *(sbyte*)((nint)target + 4) = 1;
        return target;
    }

    /// <summary>
    /// The counter argument is ignored and the view comes back unchanged; the helper exists only so
    /// the call has the shape the caller expects.
    /// </summary>
    internal unsafe static ListIteratorView* PassThroughBbl(ListIteratorView* view, NativeAydCounter* counter)
    {
        return view;
    }

    /// <summary>
    /// The brace argument is ignored and the view comes back as given.
    /// </summary>
    internal unsafe static ListNodeView* PassThroughBbs(ListNodeView* view, CursoredBrace* brace)
    {
        return view;
    }

    /// <summary>
    /// Identity helpers like this one return their argument unchanged and do no null check, so a
    /// null pointer comes back as null.
    /// </summary>
    internal unsafe static ListNodeBase** PassThroughWdPointer(ListNodeBase** argument)
    {
        return argument;
    }

    internal unsafe static ListNodeLink** PassThroughBbiPointer(ListNodeLink** argument)
    {
        return argument;
    }

    internal unsafe static ListNodePtr** PassThroughWePointer(ListNodePtr** argument)
    {
        return argument;
    }

    internal unsafe static ListNodeRef** PassThroughBbpPointer(ListNodeRef** argument)
    {
        return argument;
    }

    internal unsafe static NativeBemIterator* PassThroughBem(NativeBemIterator* argument)
    {
        return argument;
    }

    internal unsafe static NativeStringMap* PassThroughXd2(NativeStringMap* argument)
    {
        return argument;
    }

    /// <summary>
    /// Both maps are reinterpreted as hash table headers before being handed to fth, so this only
    /// holds while the map's layout begins with that header.
    /// </summary>
    internal unsafe static void MoveAssignXd(NativeStringMap* target, NativeStringMap* source)
    {
        fth((HashTableHeader*)target, (HashTableHeader*)source);
    }

    internal unsafe static NativeBekIterator* PassThroughBek(NativeBekIterator* argument)
    {
        return argument;
    }

    /// <summary>
    /// The allocator holder plays no part; only the key holder and the [first, last) string range
    /// go on to knx.
    /// </summary>
    internal unsafe static void CopyRangeBbn(ListAllocatorHolder* allocator, HashKeyHolder* pointer, NativeString* first, NativeString* last)
    {
        knx(pointer, first, last);
    }

    internal unsafe static NativeBdeIterator* PassThroughBde(NativeBdeIterator* argument)
    {
        return argument;
    }

    internal unsafe static NativeString* PassThroughCy(NativeString* argument)
    {
        return argument;
    }

    /// <summary>
    /// Forwards both pointers unchanged to CopyDecimalPointer, the same routine AssignDecimalIfSet
    /// uses for its copy.
    /// </summary>
    internal unsafe static void CopyDecimal(Decimal* target, Decimal* source)
    {
        CopyDecimalPointer(target, source);
    }

    internal unsafe static ImmBlockTarget* PassThroughBdd(ImmBlockTarget* argument)
    {
        return argument;
    }

    internal unsafe static ElementBuffer* PassThroughAew2(ElementBuffer* argument)
    {
        return argument;
    }

    internal unsafe static BdbBlockTarget* PassThroughBdb(BdbBlockTarget* argument)
    {
        return argument;
    }

    internal unsafe static BczBlockTarget* PassThroughBcz(BczBlockTarget* argument)
    {
        return argument;
    }

    internal unsafe static AmuBlockTarget* PassThroughAmu(AmuBlockTarget* argument)
    {
        return argument;
    }

    /// <summary>
    /// Wraps the native handle in a managed ReconciliationTotal only when its first 32-bit word is
    /// nonzero; otherwise it returns null.
    /// </summary>
    internal unsafe static FenleZo.ReconciliationTotal ToReconciliationTotal(NativeHandleSm* native)
    {
        bool result;
        // A zero first word counts as an empty handle. For example, a handle whose first word is 0
        // yields null, and one whose first word is 5 yields a new wrapper.
        if (*(int*)native != 0)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        if (!result)
        {
            return null;
        }
        // The wrapper receives the native pointer itself.
        return new FenleZo.ReconciliationTotal(native);
    }

    internal unsafe static NativeByteBuffer* PassThroughDw(NativeByteBuffer* argument)
    {
        return argument;
    }

    /// <summary>
    /// The EMV contact, EMV contactless and terminal configuration copies all pass target and
    /// source, in that order, to their own helper.
    /// </summary>
    internal unsafe static void CopyEmvContact(EmvContact* target, EmvContact* source)
    {
        duj(target, source);
    }

    internal unsafe static void CopyEmvContactless(EmvContactless* target, EmvContactless* source)
    {
        duk(target, source);
    }

    internal unsafe static AllowedPendingSafAmountHelper* PassThroughBcu(AllowedPendingSafAmountHelper* argument)
    {
        return argument;
    }

    /// <summary>
    /// The copy itself happens in jlg; this method only gives it a typed entry point.
    /// </summary>
    internal unsafe static void CopyBcu(AllowedPendingSafAmountHelper* target, AllowedPendingSafAmountHelper* source)
    {
        jlg(target, source);
    }

    internal unsafe static void CopyTerminalPaymentConfig(TerminalPaymentConfig* target, TerminalPaymentConfig* source)
    {
        dul(target, source);
    }

    internal unsafe static DeferredReaderState* PassThroughAni(DeferredReaderState* argument)
    {
        return argument;
    }

    /// <summary>
    /// Despite the Copy name, the work is done by MoveAssignFrom, which receives target then
    /// source.
    /// </summary>
    internal unsafe static void CopyAni(DeferredReaderState* target, DeferredReaderState* source)
    {
        MoveAssignFrom(target, source);
    }

    /// <summary>
    /// Passes both buffers straight to MoveAssignNativeTree, in the same order.
    /// </summary>
    internal unsafe static void CopyAew(ElementBuffer* target, ElementBuffer* source)
    {
        MoveAssignNativeTree(target, source);
    }

    /// <summary>
    /// Forwards to MoveTokenParametersVector with target first and source second.
    /// </summary>
    internal unsafe static void CopyBcz(BczBlockTarget* target, BczBlockTarget* source)
    {
        MoveTokenParametersVector(target, source);
    }

    internal unsafe static DeferredStateBuffer* PassThroughAke(DeferredStateBuffer* argument)
    {
        return argument;
    }

    internal unsafe static EnumRangeHelper* PassThroughBct(EnumRangeHelper* argument)
    {
        return argument;
    }

    /// <summary>
    /// Forwards target and source unchanged to jkr.
    /// </summary>
    internal unsafe static void CopyBct(EnumRangeHelper* target, EnumRangeHelper* source)
    {
        jkr(target, source);
    }

    internal unsafe static ListAllocatorHolder* PassThroughBbn(ListAllocatorHolder* argument)
    {
        return argument;
    }

    internal unsafe static ListIteratorRef* PassThroughBbu(ListIteratorRef* argument)
    {
        return argument;
    }

    internal unsafe static ListNodeBase* PassThroughWd(ListNodeBase* argument)
    {
        return argument;
    }

    internal unsafe static ListNodePtr* PassThroughWe(ListNodePtr* argument)
    {
        return argument;
    }

    /// <summary>
    /// Each ...ToVoidPointer helper turns a typed pointer into void* by implicit conversion. The
    /// address is unchanged, so generic byte-level code can take it.
    /// </summary>
    internal unsafe static void* MerchantToVoidPointer(Merchant* item)
    {
        return item;
    }

    internal unsafe static void* AlternativePaymentMethodToVoidPointer(AlternativePaymentMethod* item)
    {
        return item;
    }

    internal unsafe static void* AcquirerToVoidPointer(Acquirer* item)
    {
        return item;
    }

    internal unsafe static void* IntToVoidPointer(int* item)
    {
        return item;
    }

    internal unsafe static IntAllocator* PassThroughBaj(IntAllocator* argument)
    {
        return argument;
    }

    /// <summary>
    /// Pointer-to-pointer pass-throughs like this one give back the same slot, so a caller that
    /// writes through the result updates the original slot.
    /// </summary>
    internal unsafe static int** PassThroughIntPointerPointer(int** argument)
    {
        return argument;
    }

    internal unsafe static void* TfToVoidPointer(ContactHandleHolder* item)
    {
        return item;
    }

    internal unsafe static TfAllocator* PassThroughBak(TfAllocator* argument)
    {
        return argument;
    }

    internal unsafe static ContactHandleHolder** PassThroughTfPointerPointer(ContactHandleHolder** argument)
    {
        return argument;
    }

    internal unsafe static void* RrToVoidPointer(NativeHandleF* item)
    {
        return item;
    }

    internal unsafe static RrAllocator* PassThroughBao(RrAllocator* argument)
    {
        return argument;
    }

    internal unsafe static NativeHandleF** PassThroughRrPointerPointer(NativeHandleF** argument)
    {
        return argument;
    }

    internal unsafe static void* HostStatusToVoidPointer(HostStatus* item)
    {
        return item;
    }

    internal unsafe static void* PsToVoidPointer(NativePayment* item)
    {
        return item;
    }

    internal unsafe static PsAllocator* PassThroughBat(PsAllocator* argument)
    {
        return argument;
    }

    internal unsafe static NativePayment** PassThroughPsPointerPointer(NativePayment** argument)
    {
        return argument;
    }

    internal unsafe static void* KeyedEntryPromptOptionToVoidPointer(KeyedEntryPromptOption* item)
    {
        return item;
    }

    internal unsafe static KeyedEntryPromptOptionAllocator* PassThroughBau(KeyedEntryPromptOptionAllocator* argument)
    {
        return argument;
    }

    internal unsafe static KeyedEntryPromptOption** KeyedEntryPromptOptionPointerPointer(KeyedEntryPromptOption** argument)
    {
        return argument;
    }

    internal unsafe static void* QaToVoidPointer(NativeBlockOne* item)
    {
        return item;
    }

    internal unsafe static QaAllocator* PassThroughBav(QaAllocator* argument)
    {
        return argument;
    }

    internal unsafe static NativeBlockOne** PassThroughQaPointerPointer(NativeBlockOne** argument)
    {
        return argument;
    }

    internal unsafe static void* PvToVoidPointer(NativeMerchandise* item)
    {
        return item;
    }

    internal unsafe static PvAllocator* PassThroughBaw(PvAllocator* argument)
    {
        return argument;
    }

    internal unsafe static NativeMerchandise** PassThroughPvPointerPointer(NativeMerchandise** argument)
    {
        return argument;
    }

    internal unsafe static void* PtToVoidPointer(NativeDonation* item)
    {
        return item;
    }

    internal unsafe static PtAllocator* PassThroughBax(PtAllocator* argument)
    {
        return argument;
    }

    internal unsafe static NativeDonation** PassThroughPtPointerPointer(NativeDonation** argument)
    {
        return argument;
    }

    internal unsafe static void* PresentationMethodToVoidPointer(PresentationMethod* item)
    {
        return item;
    }

    internal unsafe static PresentationMethodAllocator* PassThroughBaz(PresentationMethodAllocator* argument)
    {
        return argument;
    }

    internal unsafe static PresentationMethod** PresentationMethodPointerPointer(PresentationMethod** argument)
    {
        return argument;
    }

    internal unsafe static void* CyToVoidPointer(NativeString* item)
    {
        return item;
    }

    internal unsafe static ListNodeLink** PassThroughBbiPointerPointer(ListNodeLink** argument)
    {
        return argument;
    }

    internal unsafe static ListNodeRef** PassThroughBbpPointerPointer(ListNodeRef** argument)
    {
        return argument;
    }

    internal unsafe static byte* PassThroughBytePointer(byte* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// Reads one level through the double pointer; value must point to a readable slot, and the
    /// stored pointer may itself be null.
    /// </summary>
    internal unsafe static byte* DereferenceBytePointer(byte** value)
    {
        return *value;
    }

    internal unsafe static AllowedPendingSAFAmount* PassThroughAllowedPendingSAFAmountPointer(AllowedPendingSAFAmount* pointer)
    {
        return pointer;
    }

    internal unsafe static NativeHandleSm* PassThroughSm(NativeHandleSm* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// The deleter argument is ignored. Only the 32-bit word at offset 4 of the handle decides what
    /// gets released.
    /// </summary>
    internal unsafe static void ReleaseSmBuffer(NativeBetDeleter* deleter, NativeHandleSm* pointer)
    {
        // The word at offset 4 is read as an unsigned handle or address and passed on to dbt.
        uint num = (uint)(*(int*)((nint)pointer + 4));
        // A zero word means nothing is held, so dbt is skipped. This also makes a second call
        // harmless if the word was cleared in between.
        if (num != 0u)
        {
            dbt(num);
        }
    }

    internal unsafe static ReconciliationSummary* PassThroughReconciliationSummary(ReconciliationSummary* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// The deleter object is unused; destruction is left entirely to dqq with the summary pointer.
    /// </summary>
    internal unsafe static void DestroyReconciliationSummary(NativeBeuDeleter* deleter, ReconciliationSummary* pointer)
    {
        dqq(pointer);
    }

    internal unsafe static PendingReversalTotals* PassThroughPendingReversalTotals(PendingReversalTotals* pointer)
    {
        return pointer;
    }

    internal unsafe static SafTotals* PassThroughSafTotals(SafTotals* pointer)
    {
        return pointer;
    }

    internal unsafe static TokenParameters* PassThroughTokenParameters(TokenParameters* pointer)
    {
        return pointer;
    }

    internal unsafe static PaymentOperationHistory* PassThroughPaymentOperationHistory(PaymentOperationHistory* pointer)
    {
        return pointer;
    }

    internal unsafe static void DestroyPaymentOperationHistory(NativeBeyDeleter* deleter, PaymentOperationHistory* pointer)
    {
        // The payment history, currency conversion, type value and token destroyers each hand only
        // the object pointer to their own routine.
        dha(pointer);
    }

    internal unsafe static DynamicCurrencyConversion* PassThroughDynamicCurrencyConversion(DynamicCurrencyConversion* pointer)
    {
        return pointer;
    }

    internal unsafe static void DestroyDynamicCurrencyConversion(NativeBezDeleter* deleter, DynamicCurrencyConversion* pointer)
    {
        dfu(pointer);
    }

    internal unsafe static TypeValue* PassThroughTypeValue(TypeValue* pointer)
    {
        return pointer;
    }

    internal unsafe static void DestroyTypeValue(NativeBfbIterator* deleter, TypeValue* pointer)
    {
        diq(pointer);
    }

    internal unsafe static Token* PassThroughToken(Token* pointer)
    {
        return pointer;
    }

    internal unsafe static void DestroyToken(NativeBfcDeleter* deleter, Token* pointer)
    {
        dej(pointer);
    }

    /// <summary>
    /// Treats the byte at offset 24 as a has-value flag that follows the decimal payload.
    /// </summary>
    internal unsafe static void AssignDecimalIfSet(DecimalBuffer* target, DecimalBuffer* right)
    {
        // If the right side is unset, the target is left exactly as it was, including its own
        // flag; it is not cleared. For example, a target holding 7 keeps 7 when right's flag is 0.
        if (*(byte*)((nint)right + 24) != 0)
        {
            // The payload is copied first and the target's flag is raised afterwards, so the
            // target is marked set only once it holds the new value.
            CopyDecimalPointer((Decimal*)target, (Decimal*)right);
            *(sbyte*)((nint)target + 24) = 1;
        }
    }

    internal unsafe static ScannerBarcodeFormatEnum* PassThroughScannerBarcodeFormat(ScannerBarcodeFormatEnum* argument)
    {
        return argument;
    }

    internal unsafe static ScannerBarcodeFormatEnum* PassThroughScannerBarcodeFormatPointer2(ScannerBarcodeFormatEnum* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// The allocator is ignored; constructing the element is a plain 32-bit copy of the enum value
    /// into pointer's slot.
    /// </summary>
    internal unsafe static void AssignScannerBarcodeFormat(NativeBerIterator* allocator, ScannerBarcodeFormatEnum* pointer, ScannerBarcodeFormatEnum* value)
    {
        *(int*)pointer = *(int*)value;
    }

    internal unsafe static NativeBerIterator* PassThroughBer(NativeBerIterator* argument)
    {
        return argument;
    }

    /// <summary>
    /// Stores the new pointer into the slot and returns the one that was there before. Callers use
    /// the returned pointer to take over or free the old buffer.
    /// </summary>
    internal unsafe static ScannerBarcodeFormatEnum* ExchangeScannerBarcodeFormat(ScannerBarcodeFormatEnum** value, void** newValue)
    {
        // The old value has to be read before the slot is overwritten; in the other order the
        // previous pointer would be lost.
        ScannerBarcodeFormatEnum* result = *value;
        *value = (ScannerBarcodeFormatEnum*)*newValue;
        return result;
    }

    /// <summary>
    /// Fills a vector header with the three pointers read from the arguments: the begin slot at
    /// offset 0, last at offset 4 and end of capacity at offset 8. Each is copied as a 32-bit word,
    /// which assumes 4-byte pointers. Neither the tag nor the allocator is stored.
    /// </summary>
    internal unsafe static NativeBfdTriple* ConstructTripleScannerBarcodeFormat(NativeBfdTriple* target, _One_then_variadic_args_t tag, NativeBerIterator* allocator, ScannerBarcodeFormatEnum** first, ScannerBarcodeFormatEnum** last, ScannerBarcodeFormatEnum** end)
    {
        *(int*)target = *(int*)first;
        *(int*)((nint)target + 4) = *(int*)last;
        *(int*)((nint)target + 8) = *(int*)end;
        return target;
    }

    /// <summary>
    /// Zeroing all three words produces an empty vector with no allocated storage: begin, last and
    /// end are all null.
    /// </summary>
    internal unsafe static NativeBfdTriple* ZeroInitializeBfdTriple(NativeBfdTriple* target, _Zero_then_variadic_args_t tag)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    internal unsafe static Merchant* DereferenceMerchantPointer(Merchant** item)
    {
        return *item;
    }

    /// <summary>
    /// Returns the byte size for count elements of 344 bytes each. 12485370 is the largest count
    /// whose size still fits in a uint: 12485370 × 344 = 4294967280, while 12485371 × 344 would
    /// exceed 4294967295.
    /// </summary>
    internal static uint ComputeMerchantAllocationSize(uint count)
    {
        // Larger counts are passed to cwq before the multiplication is done.
        if (count > 12485370u)
        {
            cwq();
        }
        // For example, count 3 gives 1032 bytes and count 0 gives 0.
        return count * 344u;
    }

    internal unsafe static AllowedPendingSAFAmount* PassThroughAllowedPendingSAFAmountArgument(AllowedPendingSAFAmount* argument)
    {
        return argument;
    }

    internal unsafe static void MoveAllowedPendingSAFAmount(NativeBesIterator* allocator, AllowedPendingSAFAmount* pointer, AllowedPendingSAFAmount* value)
    {
        // The allocator is not used; constructing the element is left to lum with the destination
        // and the source value.
        lum(pointer, value);
    }

    internal unsafe static NativeBesIterator* PassThroughBes(NativeBesIterator* argument)
    {
        return argument;
    }

    /// <summary>
    /// Works like the other exchange helpers: the previous pointer comes back and the slot takes
    /// the new one.
    /// </summary>
    internal unsafe static AllowedPendingSAFAmount* ExchangeAllowedPendingSAFAmount(AllowedPendingSAFAmount** value, void** newValue)
    {
        AllowedPendingSAFAmount* result = *value;
        *value = (AllowedPendingSAFAmount*)*newValue;
        return result;
    }

    internal unsafe static NativeBfeTriple* ConstructTripleAllowedPendingSAFAmount(NativeBfeTriple* target, _One_then_variadic_args_t tag, NativeBesIterator* allocator, AllowedPendingSAFAmount** first, AllowedPendingSAFAmount** last, AllowedPendingSAFAmount** end)
    {
        *(int*)target = *(int*)first;
        *(int*)((nint)target + 4) = *(int*)last;
        *(int*)((nint)target + 8) = *(int*)end;
        return target;
    }

    internal unsafe static NativeBfeTriple* ZeroInitializeBfeTriple(NativeBfeTriple* target, _Zero_then_variadic_args_t tag)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    internal unsafe static AlternativePaymentMethod* DereferenceAlternativePaymentMethod(AlternativePaymentMethod** item)
    {
        return *item;
    }

    /// <summary>
    /// Produces an empty three-word vector header. The allocator argument is accepted but not
    /// stored.
    /// </summary>
    internal unsafe static AspCast* ConstructEmptyBahFromAsp(AspCast* target, _One_then_variadic_args_t tag, AlternativePaymentMethodAllocator* allocator)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// The vector object is reinterpreted as its allocator and passed as the last argument to kgu.
    /// Whatever kgu returns, usually the end of the copied destination range, comes back as the
    /// result.
    /// </summary>
    internal unsafe static AlternativePaymentMethod* CopyAlternativePaymentMethodRange(NativeAlternativePaymentMethodArray* allocator, AlternativePaymentMethod* first, AlternativePaymentMethod* last, AlternativePaymentMethod* dest)
    {
        return kgu(first, last, dest, (AlternativePaymentMethodAllocator*)allocator);
    }

    /// <summary>
    /// Element size is 60 bytes; 71582788 × 60 = 4294967280 is the largest size below the uint
    /// limit, so any higher count goes to cwq.
    /// </summary>
    internal static uint ComputeAlternativePaymentMethodAllocationSize(uint count)
    {
        if (count > 71582788u)
        {
            cwq();
        }
        return count * 60u;
    }

    internal unsafe static Acquirer* DereferenceAcquirer(Acquirer** item)
    {
        return *item;
    }

    internal unsafe static AsqCast* ConstructEmptyBaiFromAsq(AsqCast* target, _One_then_variadic_args_t tag, AcquirerAllocator* allocator)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    internal unsafe static Acquirer* CopyAcquirerRange(NativeAcquirerArray* allocator, Acquirer* first, Acquirer* last, Acquirer* dest)
    {
        // Same reordering as the alternative payment method copy: first, last, dest, then the cast
        // allocator, all handed to kgv.
        return kgv(first, last, dest, (AcquirerAllocator*)allocator);
    }

    /// <summary>
    /// Element size is 116 bytes; 37025580 × 116 = 4294967280, so this is the largest count that
    /// passes the check without calling cwq.
    /// </summary>
    internal static uint ComputeAcquirerAllocationSize(uint count)
    {
        if (count > 37025580u)
        {
            cwq();
        }
        return count * 116u;
    }

    /// <summary>
    /// Copies the ints in [first, last) to dest as raw bytes and returns the position just after
    /// the last copied element. The allocator is not consulted.
    /// </summary>
    internal unsafe static int* CopyIntRange(int* first, int* last, int* dest, IntAllocator* allocator)
    {
        // num is a byte distance, not an element count. For example, three ints between first and
        // last give num = 12.
        int num = (int)((nint)last - (nint)first);
        // memmove allows the source and destination ranges to overlap, so a range can be shifted
        // within the same buffer.
        memmove(dest, first, (uint)num);
        // Shifting right by 2 then multiplying by 4 rounds the byte count down to a multiple of
        // four. With num = 12 the result is dest + 12 bytes, which is three ints further on.
        return (int*)((num >> 2) * 4 + (nint)dest);
    }

    internal unsafe static int* DereferenceIntPointer(int** item)
    {
        return *item;
    }

    internal unsafe static ContactHandleHolder* DereferenceTfPointer(ContactHandleHolder** item)
    {
        return *item;
    }

    /// <summary>
    /// Sizes an array of 8-byte elements. 536870911 × 8 = 4294967288 fits in a uint, and any larger
    /// count is sent to cwq.
    /// </summary>
    internal static uint ComputeEightByteAllocationSize(uint count)
    {
        if (count > 536870911u)
        {
            cwq();
        }
        // Shifting left by 3 is multiplication by 8. For example, count 5 gives 40.
        return count << 3;
    }

    /// <summary>
    /// Move-assigns a two-word pair: both words are copied to the target, then the source is zeroed
    /// so that only the target refers to what it held. Anything the target held before is
    /// overwritten without being released.
    /// </summary>
    internal unsafe static void MoveAsy(NativeAsyPair* target, NativeAsyPair* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    internal unsafe static NativeHandleF* DereferenceRrPointer(NativeHandleF** item)
    {
        return *item;
    }

    internal unsafe static void MoveAtz(NativeAtzPair* target, NativeAtzPair* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    internal unsafe static HostStatus* DereferenceHostStatusPointer(HostStatus** item)
    {
        return *item;
    }

    /// <summary>
    /// Sizes an array of 32-byte elements. 134217727 × 32 = 4294967264 is the largest size that
    /// fits, so any larger count goes to cwq.
    /// </summary>
    internal static uint ComputeThirtyTwoByteAllocationSize(uint count)
    {
        if (count > 134217727u)
        {
            cwq();
        }
        return count * 32u;
    }

    internal unsafe static MxItem* PassThroughMxPointer(MxItem* argument)
    {
        return argument;
    }

    internal unsafe static MxItem* PassThroughMxArgument(MxItem* argument)
    {
        return argument;
    }

    /// <summary>
    /// Move-constructs an element in place. The target is zeroed and then immediately overwritten
    /// with the source's two words, and the source is left zeroed. The allocator is not used.
    /// </summary>
    internal unsafe static void MoveMx(NativeBasIterator* allocator, MxItem* pointer, MxItem* source)
    {
        *(int*)pointer = 0;
        *(int*)((nint)pointer + 4) = 0;
        *(int*)pointer = *(int*)source;
        *(int*)((nint)pointer + 4) = *(int*)((nint)source + 4);
        *(int*)source = 0;
        *(int*)((nint)source + 4) = 0;
    }

    internal unsafe static NativeBasIterator* PassThroughBas(NativeBasIterator* argument)
    {
        return argument;
    }

    internal unsafe static MxItem* ExchangeMx(MxItem** value, void** newValue)
    {
        MxItem* result = *value;
        *value = (MxItem*)*newValue;
        return result;
    }

    /// <summary>
    /// Fills the header at offsets 0, 4 and 8 from the first, last and end arguments. This is how a
    /// vector is given a freshly allocated buffer.
    /// </summary>
    internal unsafe static NativeBcfTriple* ConstructTripleMx(NativeBcfTriple* target, _One_then_variadic_args_t tag, NativeBasIterator* allocator, MxItem** first, MxItem** last, MxItem** end)
    {
        *(int*)target = *(int*)first;
        *(int*)((nint)target + 4) = *(int*)last;
        *(int*)((nint)target + 8) = *(int*)end;
        return target;
    }

    internal unsafe static NativeBcfTriple* ZeroInitializeBcfTriple(NativeBcfTriple* target, _Zero_then_variadic_args_t tag)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    internal unsafe static NativePayment* DereferencePsPointer(NativePayment** item)
    {
        return *item;
    }

    /// <summary>
    /// Uses the same byte-wise memmove as CopyIntRange. The returned end pointer is dest plus the
    /// copied byte count rounded down to a multiple of four.
    /// </summary>
    internal unsafe static KeyedEntryPromptOption* CopyKeyedEntryPromptOptionRange(KeyedEntryPromptOption* first, KeyedEntryPromptOption* last, KeyedEntryPromptOption* dest, KeyedEntryPromptOptionAllocator* allocator)
    {
        int num = (int)((nint)last - (nint)first);
        memmove(dest, first, (uint)num);
        // For example, a 16-byte source range returns dest advanced by 16 bytes.
        return (KeyedEntryPromptOption*)((num >> 2) * 4 + (nint)dest);
    }

    internal unsafe static KeyedEntryPromptOption* DereferenceKeyedEntryPromptOptionPointer(KeyedEntryPromptOption** item)
    {
        return *item;
    }

    internal unsafe static NativeBlockOne* DereferenceQaPointer(NativeBlockOne** item)
    {
        return *item;
    }

    internal unsafe static NativeMerchandise* DereferencePvPointer(NativeMerchandise** item)
    {
        return *item;
    }

    internal unsafe static NativeDonation* DereferencePtPointer(NativeDonation** item)
    {
        return *item;
    }

    /// <summary>
    /// Same move pattern as MoveAsy: the target takes both words and the source becomes two zero
    /// words.
    /// </summary>
    internal unsafe static void MoveAvm(NativeAvmPair* target, NativeAvmPair* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    /// <summary>
    /// Moves a linked anchor by copying its two words and then clearing the source, so the source
    /// no longer refers to the target's data.
    /// </summary>
    internal unsafe static void MoveAvr(LinkedAnchor* target, LinkedAnchor* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    internal unsafe static void MoveAvt(NativeAvtPair* target, NativeAvtPair* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    internal unsafe static TokenParameters* PassThroughTokenParametersArgument(TokenParameters* argument)
    {
        return argument;
    }

    /// <summary>
    /// The allocator is ignored; constructing the token parameters is left entirely to dic with the
    /// destination and source.
    /// </summary>
    internal unsafe static void CopyTokenParameters(NativeBexIterator* allocator, TokenParameters* pointer, TokenParameters* value)
    {
        dic(pointer, value);
    }

    internal unsafe static NativeBexIterator* PassThroughBex(NativeBexIterator* argument)
    {
        return argument;
    }

    internal unsafe static TokenParameters* ExchangeTokenParameters(TokenParameters** value, void** newValue)
    {
        TokenParameters* result = *value;
        *value = (TokenParameters*)*newValue;
        return result;
    }

    internal unsafe static NativeBfjTriple* ConstructTripleTokenParameters(NativeBfjTriple* target, _One_then_variadic_args_t tag, NativeBexIterator* allocator, TokenParameters** first, TokenParameters** last, TokenParameters** end)
    {
        *(int*)target = *(int*)first;
        *(int*)((nint)target + 4) = *(int*)last;
        *(int*)((nint)target + 8) = *(int*)end;
        return target;
    }

    internal unsafe static NativeBfjTriple* ZeroInitializeBfjTriple(NativeBfjTriple* target, _Zero_then_variadic_args_t tag)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// Copies raw bytes between the two pointers. The returned pointer is dest advanced by that
    /// byte count, rounded down to a multiple of four.
    /// </summary>
    internal unsafe static PresentationMethod* CopyPresentationMethodRange(PresentationMethod* first, PresentationMethod* last, PresentationMethod* dest, PresentationMethodAllocator* allocator)
    {
        int num = (int)((nint)last - (nint)first);
        memmove(dest, first, (uint)num);
        return (PresentationMethod*)((num >> 2) * 4 + (nint)dest);
    }

    internal unsafe static PresentationMethod* DereferencePresentationMethodPointer(PresentationMethod** item)
    {
        return *item;
    }

    internal unsafe static DynamicCurrencyConversion* PassThroughDynamicCurrencyConversionArgument(DynamicCurrencyConversion* argument)
    {
        return argument;
    }

    /// <summary>
    /// The deleter-typed argument is ignored here; dest and source go to lun, which builds the
    /// copy.
    /// </summary>
    internal unsafe static void CopyDynamicCurrencyConversion(NativeBezDeleter* allocator, DynamicCurrencyConversion* pointer, DynamicCurrencyConversion* value)
    {
        lun(pointer, value);
    }

    internal unsafe static NativeBezDeleter* PassThroughBez(NativeBezDeleter* argument)
    {
        return argument;
    }

    internal unsafe static DynamicCurrencyConversion* ExchangeDynamicCurrencyConversion(DynamicCurrencyConversion** value, void** newValue)
    {
        DynamicCurrencyConversion* result = *value;
        *value = (DynamicCurrencyConversion*)*newValue;
        return result;
    }

    /// <summary>
    /// Same three-word header layout as the other ConstructTriple helpers, with
    /// DynamicCurrencyConversion pointers.
    /// </summary>
    internal unsafe static NativeBflTriple* ConstructTripleDynamicCurrencyConversion(NativeBflTriple* target, _One_then_variadic_args_t tag, NativeBezDeleter* allocator, DynamicCurrencyConversion** first, DynamicCurrencyConversion** last, DynamicCurrencyConversion** end)
    {
        *(int*)target = *(int*)first;
        *(int*)((nint)target + 4) = *(int*)last;
        *(int*)((nint)target + 8) = *(int*)end;
        return target;
    }

    internal unsafe static NativeBflTriple* ZeroInitializeBflTriple(NativeBflTriple* target, _Zero_then_variadic_args_t tag)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// Two-word move like MoveAvm: the values are transferred and the source is left zeroed.
    /// </summary>
    internal unsafe static void MoveAvu(NativeAvuPair* target, NativeAvuPair* right)
    {
        *(int*)target = *(int*)right;
        *(int*)((nint)target + 4) = *(int*)((nint)right + 4);
        *(int*)right = 0;
        *(int*)((nint)right + 4) = 0;
    }

    internal unsafe static NativeString* DereferenceCyPointer(NativeString** item)
    {
        return *item;
    }

    /// <summary>
    /// Creates an empty vector header of three zero words. The element allocator is not recorded.
    /// </summary>
    internal unsafe static AvxCast* ConstructEmptyBbhFromAvx(AvxCast* target, _One_then_variadic_args_t tag, ElementAllocator* allocator)
    {
        *(int*)target = 0;
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        return target;
    }

    /// <summary>
    /// Reinterprets the buffer as its element allocator and forwards the string range copy to kqf.
    /// The call returns whatever kqf returns.
    /// </summary>
    internal unsafe static NativeString* CopyCyRange(ElementBuffer* allocator, NativeString* first, NativeString* last, NativeString* dest)
    {
        return kqf(first, last, dest, (ElementAllocator*)allocator);
    }

    /// <summary>
    /// Sizes an array of 24-byte elements. 178956970 × 24 = 4294967280 is the largest size that
    /// fits, and any larger count goes to cwq.
    /// </summary>
    internal static uint ComputeTwentyFourByteAllocationSize(uint count)
    {
        if (count > 178956970u)
        {
            cwq();
        }
        // For example, count 10 gives 240 bytes.
        return count * 24u;
    }

    internal unsafe static TypeValue* PassThroughTypeValueArgument(TypeValue* argument)
    {
        return argument;
    }

    internal unsafe static NativeBfbIterator* PassThroughBfb(NativeBfbIterator* argument)
    {
        return argument;
    }

    /// <summary>
    /// Swaps in the new buffer pointer and returns the previous one, in the same read-then-write
    /// order as the other exchange helpers.
    /// </summary>
    internal unsafe static TypeValue* ExchangeTypeValue(TypeValue** value, void** newValue)
    {
        TypeValue* result = *value;
        *value = (TypeValue*)*newValue;
        return result;
    }
}
