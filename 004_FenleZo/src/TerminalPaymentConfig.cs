/*
 * Holds a terminal's payment configuration as value types: a top-level TerminalPaymentConfig with
 * EMV contact and contactless kernel versions, pending SAF limits and an array of per-merchant
 * Merchant records. Each data struct sets its instance fields only in its constructor and exposes
 * them through get-only properties, so those fields never change after construction, though arrays
 * inside are shared by reference. Each Optional* class wraps one such value as a boxed object plus
 * a has_value flag for COM callers. Implicit conversions move between a plain value, a
 * System.Nullable and the wrapper, so C# code can pass ordinary nullables across that boundary.
 */
namespace FenleZo {
/// <summary>
/// Every instance field is private and written only by the constructor. Copying a Merchant copies
/// the field values, but the arrays are references shared by every copy. A default(Merchant), such
/// as a fresh element of a Merchant[] array, has null strings and arrays and zero amounts, so code
/// reading MerchantConfig entries should not assume these are set.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public struct Merchant {
    /// <summary>
    /// The constructor stores the caller's array and the getter hands back that same array, so
    /// changing an element from either side is seen by every copy of this Merchant.
    /// </summary>
    private Acquirer[] acquirers_;
    private AlternativePaymentMethod[] alternativePaymentMethods_;
    /// <summary>
    /// CashoutCeiling and MaxPurchaseAmount are plain decimals with no Optional wrapper, so there
    /// is no separate not-set state; a default Merchant reports 0 for both.
    /// </summary>
    private decimal cashoutCeiling_;
    private StringToStringMap config_;
    private string countryCode_;
    private string[] currencies_;
    private Optionalbool isBalanceEnquiry_;
    private Optionalbool isCashoutOnlyEnabled_;
    private Optionalbool isForceOfflineEnabled_;
    private Optionalbool isManualPreAuthEnabled_;
    private Optionalbool isManualPurchaseEnabled_;
    private Optionalbool isManualRefundEnabled_;
    private Optionalbool isMotoPaymentEnabled_;
    private Optionalbool isMotoRefundEnabled_;
    private Optionalbool isPreAuthEnabled_;
    private Optionalbool isPrimaryFlag_;
    private Optionalbool isPurchaseAndCashoutEnabled_;
    private Optionalbool isPurchaseEnabled_;
    private Optionalbool isRefundEnabled_;
    private Optionalbool isTipPromptEnabled_;
    private Optionalbool isVoidEnabled_;
    private decimal maxPurchaseAmount_;
    private string merchantAddress_;
    private string merchantCategoryCode_;
    private string merchantName_;
    private string phoneNumber_;
    private string recordId_;
    
    /// <summary>
    /// Parameters come in a different order from the fields: record id, name, address, country and
    /// category code first, then flags and amounts mixed together, with acquirers, currencies,
    /// config and alternativePaymentMethods last. Positional callers must follow this signature,
    /// not the field list. No argument is checked, so nulls and negative amounts are stored exactly
    /// as given.
    /// </summary>
    public Merchant(string recordId, string merchantName, string merchantAddress, string countryCode, string merchantCategoryCode, Optionalbool isPrimaryFlag, Optionalbool isBalanceEnquiry, decimal cashoutCeiling, Optionalbool isCashoutOnlyEnabled, Optionalbool isForceOfflineEnabled, Optionalbool isManualPreAuthEnabled, Optionalbool isManualPurchaseEnabled, Optionalbool isManualRefundEnabled, decimal maxPurchaseAmount, Optionalbool isMotoPaymentEnabled, Optionalbool isMotoRefundEnabled, string phoneNumber, Optionalbool isPreAuthEnabled, Optionalbool isPurchaseAndCashoutEnabled, Optionalbool isPurchaseEnabled, Optionalbool isRefundEnabled, Optionalbool isTipPromptEnabled, Optionalbool isVoidEnabled, Acquirer[] acquirers, string[] currencies, StringToStringMap config, AlternativePaymentMethod[] alternativePaymentMethods) {
        this.acquirers_ = acquirers;
        this.alternativePaymentMethods_ = alternativePaymentMethods;
        this.cashoutCeiling_ = cashoutCeiling;
        this.config_ = config;
        this.countryCode_ = countryCode;
        this.currencies_ = currencies;
        this.isBalanceEnquiry_ = isBalanceEnquiry;
        this.isCashoutOnlyEnabled_ = isCashoutOnlyEnabled;
        this.isForceOfflineEnabled_ = isForceOfflineEnabled;
        this.isManualPreAuthEnabled_ = isManualPreAuthEnabled;
        this.isManualPurchaseEnabled_ = isManualPurchaseEnabled;
        this.isManualRefundEnabled_ = isManualRefundEnabled;
        this.isMotoPaymentEnabled_ = isMotoPaymentEnabled;
        this.isMotoRefundEnabled_ = isMotoRefundEnabled;
        this.isPreAuthEnabled_ = isPreAuthEnabled;
        this.isPrimaryFlag_ = isPrimaryFlag;
        this.isPurchaseAndCashoutEnabled_ = isPurchaseAndCashoutEnabled;
        this.isPurchaseEnabled_ = isPurchaseEnabled;
        this.isRefundEnabled_ = isRefundEnabled;
        this.isTipPromptEnabled_ = isTipPromptEnabled;
        this.isVoidEnabled_ = isVoidEnabled;
        this.maxPurchaseAmount_ = maxPurchaseAmount;
        this.merchantAddress_ = merchantAddress;
        this.merchantCategoryCode_ = merchantCategoryCode;
        this.merchantName_ = merchantName;
        this.phoneNumber_ = phoneNumber;
        this.recordId_ = recordId;
    }
    
    public Acquirer[] Acquirers {
        get {
            return this.acquirers_;
        }
    }
    
    public AlternativePaymentMethod[] AlternativePaymentMethods {
        get {
            return this.alternativePaymentMethods_;
        }
    }
    
    public decimal CashoutCeiling {
        get {
            return this.cashoutCeiling_;
        }
    }
    
    public StringToStringMap Config {
        get {
            return this.config_;
        }
    }
    
    public string CountryCode {
        get {
            return this.countryCode_;
        }
    }
    
    public string[] Currencies {
        get {
            return this.currencies_;
        }
    }
    
    public Optionalbool IsBalanceEnquiry {
        get {
            return this.isBalanceEnquiry_;
        }
    }
    
    public Optionalbool IsCashoutOnlyEnabled {
        get {
            return this.isCashoutOnlyEnabled_;
        }
    }
    
    public Optionalbool IsForceOfflineEnabled {
        get {
            return this.isForceOfflineEnabled_;
        }
    }
    
    public Optionalbool IsManualPreAuthEnabled {
        get {
            return this.isManualPreAuthEnabled_;
        }
    }
    
    public Optionalbool IsManualPurchaseEnabled {
        get {
            return this.isManualPurchaseEnabled_;
        }
    }
    
    public Optionalbool IsManualRefundEnabled {
        get {
            return this.isManualRefundEnabled_;
        }
    }
    
    public Optionalbool IsMotoPaymentEnabled {
        get {
            return this.isMotoPaymentEnabled_;
        }
    }
    
    public Optionalbool IsMotoRefundEnabled {
        get {
            return this.isMotoRefundEnabled_;
        }
    }
    
    public Optionalbool IsPreAuthEnabled {
        get {
            return this.isPreAuthEnabled_;
        }
    }
    
    public Optionalbool IsPrimaryFlag {
        get {
            return this.isPrimaryFlag_;
        }
    }
    
    public Optionalbool IsPurchaseAndCashoutEnabled {
        get {
            return this.isPurchaseAndCashoutEnabled_;
        }
    }
    
    public Optionalbool IsPurchaseEnabled {
        get {
            return this.isPurchaseEnabled_;
        }
    }
    
    public Optionalbool IsRefundEnabled {
        get {
            return this.isRefundEnabled_;
        }
    }
    
    public Optionalbool IsTipPromptEnabled {
        get {
            return this.isTipPromptEnabled_;
        }
    }
    
    public Optionalbool IsVoidEnabled {
        get {
            return this.isVoidEnabled_;
        }
    }
    
    public decimal MaxPurchaseAmount {
        get {
            return this.maxPurchaseAmount_;
        }
    }
    
    public string MerchantAddress {
        get {
            return this.merchantAddress_;
        }
    }
    
    public string MerchantCategoryCode {
        get {
            return this.merchantCategoryCode_;
        }
    }
    
    public string MerchantName {
        get {
            return this.merchantName_;
        }
    }
    
    public string PhoneNumber {
        get {
            return this.phoneNumber_;
        }
    }
    
    public string RecordId {
        get {
            return this.recordId_;
        }
    }
    
    /// <summary>
    /// These key and column names are static, so there is one copy for the whole type rather than
    /// one per Merchant. They are not part of the struct's instance data or of the constructor's
    /// arguments.
    /// </summary>
    public static string COUNTRY_CODE_KEY;
    
    public static string MERCHANT_TYPE_KEY;
    
    public static string PREAUTH_ENABLED_FLAG_KEY;
    
    public static string BALANCE_ENQUIRY_FLAG_KEY;
    
    public static string CASHOUT_ONLY_ENABLED_FLAG_KEY;
    
    public static string CASHOUT_CEILING_KEY;
    
    public static string FORCE_OFFLINE_ENABLED_FLAG_KEY;
    
    public static string MANUAL_PREAUTH_ENABLED_FLAG_KEY;
    
    public static string MANUAL_PURCHASE_ENABLED_FLAG_KEY;
    
    public static string MANUAL_REFUND_ENABLED_FLAG_KEY;
    
    public static string MAX_PURCHASE_AMOUNT_KEY;
    
    public static string MOTO_PAYMENT_ENABLED_FLAG_KEY;
    
    public static string MOTO_REFUND_ENABLED_FLAG_KEY;
    
    public static string PURCHASE_ENABLED_FLAG_KEY;
    
    public static string PRIMARY_FLAG_KEY;
    
    public static string PURCHASE_AND_CASHOUT_ENABLED_FLAG_KEY;
    
    public static string REFUND_ENABLED_FLAG_KEY;
    
    public static string REGISTERED_IDENTIFIER_KEY;
    
    public static string TIP_PROMPT_ENABLED_FLAG_KEY;
    
    public static string VOID_ENABLED_FLAG_KEY;
    
    public static string MERCHANT_CATEGORY_CODE_KEY;
    
    public static string COMMON_NAME_KEY;
    
    public static string ADDRESS_KEY;
    
    public static string PHONE_NUMBER_KEY;
    
    public static string MERCHANT_ADDRESS_COLUMN;
    
    public static string MERCHANT_NAME_COLUMN;
}

[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed partial class OptionalMerchant : IOptionalMerchant {
    /// <summary>
    /// The Merchant is boxed as System.ValueType, so storing it copies the struct into the box and
    /// null marks the empty state. Both constructors here keep has_value_ in step with whether
    /// value_ holds a box.
    /// </summary>
    private System.ValueType value_;
    private bool has_value_;
    
    /// <summary>
    /// Unboxes the source value into a local and assigns it, so this instance gets its own box and
    /// later giving orig a different value leaves this copy alone. The copy is shallow: arrays
    /// inside the Merchant stay shared. When orig is empty, value_ keeps its default null. orig
    /// must not be null, because has_value is called on it first.
    /// </summary>
    public OptionalMerchant(OptionalMerchant orig) {
        if (orig.has_value()) {
            Merchant value;
            value = orig.get_value();
            this.value_ = value;
        }
        this.has_value_ = orig.has_value();
    }
    
    /// <summary>
    /// Empty state: no box and a false flag. get_value must not be called on an instance in this
    /// state.
    /// </summary>
    public OptionalMerchant() {
        this.value_ = null;
        this.has_value_ = false;
    }
    
    /// <summary>
    /// The flag is marshalled as a single byte (UnmanagedType.U1), which is the size COM and native
    /// callers see through the interface.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool has_value() {
        return this.has_value_;
    }
    
    /// <summary>
    /// Unboxes value_ to Merchant. On an empty instance value_ is null, and unboxing null to a
    /// struct throws NullReferenceException, so test has_value first. The result is a struct copy
    /// whose arrays still point at the stored ones.
    /// </summary>
    public Merchant get_value() {
        return ((Merchant)(this.value_));
    }
    
    /// <summary>
    /// Builds the result in two steps: set_value fills a fresh empty wrapper, then the copy
    /// constructor makes the instance that is returned. The intermediate wrapper is discarded.
    /// </summary>
    public static implicit operator OptionalMerchant(Merchant value) {
        OptionalMerchant optional;
        optional = new OptionalMerchant();
        optional.set_value(value);
        return new OptionalMerchant(optional);
    }
    
    /// <summary>
    /// A null Merchant? never reaches set_value, so the copy constructor sees a false flag and the
    /// result is an empty wrapper, not a null reference. A non-null one is filled the same way as
    /// in the Merchant conversion.
    /// </summary>
    public static implicit operator OptionalMerchant(System.Nullable<Merchant> value) {
        OptionalMerchant optional;
        optional = new OptionalMerchant();
        if (value.HasValue) {
            Merchant v;
            v = value.Value;
            optional.set_value(v);
        }
        return new OptionalMerchant(optional);
    }
    
    /// <summary>
    /// An empty wrapper becomes a Nullable with HasValue false; a filled one becomes a Nullable
    /// holding the unboxed copy. A null OptionalMerchant reference is not handled, because
    /// has_value is called on it and throws. Round trip: (Merchant?)null goes to an empty wrapper
    /// and comes back as null.
    /// </summary>
    public static implicit operator System.Nullable<Merchant>(OptionalMerchant value) {
        if (value.has_value()) {
            return value.get_value();
        }
        System.Nullable<Merchant> empty;
        empty = new System.Nullable<Merchant>();
        return empty;
    }
}

/// <summary>
/// Uses the same wrapper pattern as OptionalMerchant, but PaymentDeviceState is an enum kept in a
/// System.Enum field. This class is neither partial nor extended here, so set_value below is its
/// only way to fill an instance.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed class OptionalPaymentDeviceState : IOptionalPaymentDeviceState {
    /// <summary>
    /// A System.Enum field can hold only a boxed enum value or null. Null together with a false
    /// has_value_ is the empty state.
    /// </summary>
    private System.Enum value_;
    private bool has_value_;
    
    /// <summary>
    /// Unboxes and reboxes the value, so the new wrapper does not share a box with orig. orig must
    /// be non-null.
    /// </summary>
    public OptionalPaymentDeviceState(OptionalPaymentDeviceState orig) {
        if (orig.has_value()) {
            PaymentDeviceState value;
            value = orig.get_value();
            this.value_ = value;
        }
        this.has_value_ = orig.has_value();
    }
    
    public OptionalPaymentDeviceState() {
        this.value_ = null;
        this.has_value_ = false;
    }
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool has_value() {
        return this.has_value_;
    }
    
    /// <summary>
    /// Unboxing a null System.Enum to PaymentDeviceState throws NullReferenceException, so this is
    /// valid only after has_value returns true.
    /// </summary>
    public PaymentDeviceState get_value() {
        return ((PaymentDeviceState)(this.value_));
    }
    
    /// <summary>
    /// Overwrites any earlier value and marks the wrapper filled. Nothing in this class clears the
    /// flag again; going back to empty requires a new instance.
    /// </summary>
    public void set_value(PaymentDeviceState value) {
        this.value_ = value;
        this.has_value_ = true;
    }
    
    /// <summary>
    /// Example: OptionalPaymentDeviceState s = someState; first a fresh wrapper gets
    /// set_value(someState), then the copy constructor unboxes it and stores a new box.
    /// s.has_value() is true and s.get_value() equals someState.
    /// </summary>
    public static implicit operator OptionalPaymentDeviceState(PaymentDeviceState value) {
        OptionalPaymentDeviceState optional;
        optional = new OptionalPaymentDeviceState();
        optional.set_value(value);
        return new OptionalPaymentDeviceState(optional);
    }
    
    /// <summary>
    /// A null PaymentDeviceState? skips set_value, so the copy constructor copies a false flag and
    /// the result is an empty wrapper instance.
    /// </summary>
    public static implicit operator OptionalPaymentDeviceState(System.Nullable<PaymentDeviceState> value) {
        OptionalPaymentDeviceState optional;
        optional = new OptionalPaymentDeviceState();
        if (value.HasValue) {
            PaymentDeviceState v;
            v = value.Value;
            optional.set_value(v);
        }
        return new OptionalPaymentDeviceState(optional);
    }
    
    /// <summary>
    /// Passing a null wrapper reference throws on the has_value call. An empty wrapper yields a
    /// Nullable with HasValue false.
    /// </summary>
    public static implicit operator System.Nullable<PaymentDeviceState>(OptionalPaymentDeviceState value) {
        if (value.has_value()) {
            return value.get_value();
        }
        System.Nullable<PaymentDeviceState> empty;
        empty = new System.Nullable<PaymentDeviceState>();
        return empty;
    }
}

/// <summary>
/// Holds one kernel version string per level, stored exactly as passed with no format check. Both
/// are null in default(EmvContact).
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public struct EmvContact {
    private string l1KernelVersion_;
    private string l2KernelVersion_;
    
    public EmvContact(string l1KernelVersion, string l2KernelVersion) {
        this.l1KernelVersion_ = l1KernelVersion;
        this.l2KernelVersion_ = l2KernelVersion;
    }
    
    public string L1KernelVersion {
        get {
            return this.l1KernelVersion_;
        }
    }
    
    public string L2KernelVersion {
        get {
            return this.l2KernelVersion_;
        }
    }
}

[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed partial class OptionalEmvContact : IOptionalEmvContact {
    /// <summary>
    /// Boxes the EmvContact struct, with null marking the empty state, just as OptionalMerchant
    /// does.
    /// </summary>
    private System.ValueType value_;
    private bool has_value_;
    
    /// <summary>
    /// Unboxing and reassigning gives this instance its own box. orig must be non-null.
    /// </summary>
    public OptionalEmvContact(OptionalEmvContact orig) {
        if (orig.has_value()) {
            EmvContact value;
            value = orig.get_value();
            this.value_ = value;
        }
        this.has_value_ = orig.has_value();
    }
    
    public OptionalEmvContact() {
        this.value_ = null;
        this.has_value_ = false;
    }
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool has_value() {
        return this.has_value_;
    }
    
    /// <summary>
    /// Throws NullReferenceException on an empty wrapper, because the null value_ cannot be unboxed
    /// to the struct.
    /// </summary>
    public EmvContact get_value() {
        return ((EmvContact)(this.value_));
    }
    
    /// <summary>
    /// Fills a temporary wrapper through set_value and returns a copy made by the copy constructor.
    /// </summary>
    public static implicit operator OptionalEmvContact(EmvContact value) {
        OptionalEmvContact optional;
        optional = new OptionalEmvContact();
        optional.set_value(value);
        return new OptionalEmvContact(optional);
    }
    
    /// <summary>
    /// A Nullable without a value produces an empty wrapper, never a null reference.
    /// </summary>
    public static implicit operator OptionalEmvContact(System.Nullable<EmvContact> value) {
        OptionalEmvContact optional;
        optional = new OptionalEmvContact();
        if (value.HasValue) {
            EmvContact v;
            v = value.Value;
            optional.set_value(v);
        }
        return new OptionalEmvContact(optional);
    }
    
    /// <summary>
    /// Throws if the wrapper reference itself is null. An empty wrapper maps to a Nullable with
    /// HasValue false.
    /// </summary>
    public static implicit operator System.Nullable<EmvContact>(OptionalEmvContact value) {
        if (value.has_value()) {
            return value.get_value();
        }
        System.Nullable<EmvContact> empty;
        empty = new System.Nullable<EmvContact>();
        return empty;
    }
}

/// <summary>
/// Unlike EmvContact, the contactless form has a single L1 version but an array of L2 versions.
/// That array is stored and returned by reference, so every copy of the struct shares its elements.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public struct EmvContactless {
    private string l1KernelVersion_;
    private string[] l2KernelVersions_;
    
    public EmvContactless(string l1KernelVersion, string[] l2KernelVersions) {
        this.l1KernelVersion_ = l1KernelVersion;
        this.l2KernelVersions_ = l2KernelVersions;
    }
    
    public string L1KernelVersion {
        get {
            return this.l1KernelVersion_;
        }
    }
    
    public string[] L2KernelVersions {
        get {
            return this.l2KernelVersions_;
        }
    }
}

[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed partial class OptionalEmvContactless : IOptionalEmvContactless {
    /// <summary>
    /// Boxes the EmvContactless value; the array inside the struct is not copied by boxing or
    /// unboxing.
    /// </summary>
    private System.ValueType value_;
    private bool has_value_;
    
    /// <summary>
    /// The new box holds a struct copy, but its L2 version array is the same array as orig's. orig
    /// must be non-null.
    /// </summary>
    public OptionalEmvContactless(OptionalEmvContactless orig) {
        if (orig.has_value()) {
            EmvContactless value;
            value = orig.get_value();
            this.value_ = value;
        }
        this.has_value_ = orig.has_value();
    }
    
    public OptionalEmvContactless() {
        this.value_ = null;
        this.has_value_ = false;
    }
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool has_value() {
        return this.has_value_;
    }
    
    /// <summary>
    /// Test has_value first: unboxing the null value_ of an empty wrapper throws
    /// NullReferenceException.
    /// </summary>
    public EmvContactless get_value() {
        return ((EmvContactless)(this.value_));
    }
    
    public static implicit operator OptionalEmvContactless(EmvContactless value) {
        OptionalEmvContactless optional;
        optional = new OptionalEmvContactless();
        optional.set_value(value);
        return new OptionalEmvContactless(optional);
    }
    
    /// <summary>
    /// A null input skips set_value, so the returned wrapper reports has_value false.
    /// </summary>
    public static implicit operator OptionalEmvContactless(System.Nullable<EmvContactless> value) {
        OptionalEmvContactless optional;
        optional = new OptionalEmvContactless();
        if (value.HasValue) {
            EmvContactless v;
            v = value.Value;
            optional.set_value(v);
        }
        return new OptionalEmvContactless(optional);
    }
    
    /// <summary>
    /// Throws if value is a null reference. Otherwise it returns either an empty Nullable or one
    /// holding the unboxed struct.
    /// </summary>
    public static implicit operator System.Nullable<EmvContactless>(OptionalEmvContactless value) {
        if (value.has_value()) {
            return value.get_value();
        }
        System.Nullable<EmvContactless> empty;
        empty = new System.Nullable<EmvContactless>();
        return empty;
    }
}

/// <summary>
/// The EMV parts are references to Optional* wrapper classes, so default(TerminalPaymentConfig)
/// holds null there rather than an empty wrapper, and readers must null-check before calling
/// has_value. MerchantConfig is an array of Merchant values, shared by reference with whoever built
/// it.
/// </summary>
[System.Runtime.InteropServices.ComVisible(true)]
public struct TerminalPaymentConfig {
    private AllowedPendingSAFAmount[] allowedPendingSAFAmount_;
    private OptionalInt32 allowedPendingSAFTransactionCount_;
    private OptionalEmvContact emvContact_;
    private OptionalEmvContactless emvContactless_;
    private Merchant[] merchantConfig_;
    
    /// <summary>
    /// Parameter order (contact, contactless, SAF amounts, SAF count, merchants) differs from field
    /// order. No argument is checked, so null wrappers or arrays are stored as given.
    /// </summary>
    public TerminalPaymentConfig(OptionalEmvContact emvContact, OptionalEmvContactless emvContactless, AllowedPendingSAFAmount[] allowedPendingSAFAmount, OptionalInt32 allowedPendingSAFTransactionCount, Merchant[] merchantConfig) {
        this.allowedPendingSAFAmount_ = allowedPendingSAFAmount;
        this.allowedPendingSAFTransactionCount_ = allowedPendingSAFTransactionCount;
        this.emvContact_ = emvContact;
        this.emvContactless_ = emvContactless;
        this.merchantConfig_ = merchantConfig;
    }
    
    public AllowedPendingSAFAmount[] AllowedPendingSAFAmount {
        get {
            return this.allowedPendingSAFAmount_;
        }
    }
    
    public OptionalInt32 AllowedPendingSAFTransactionCount {
        get {
            return this.allowedPendingSAFTransactionCount_;
        }
    }
    
    public OptionalEmvContact EmvContact {
        get {
            return this.emvContact_;
        }
    }
    
    public OptionalEmvContactless EmvContactless {
        get {
            return this.emvContactless_;
        }
    }
    
    public Merchant[] MerchantConfig {
        get {
            return this.merchantConfig_;
        }
    }
}

[System.Runtime.InteropServices.ComVisible(true)]
[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
public sealed partial class OptionalTerminalPaymentConfig : IOptionalTerminalPaymentConfig {
    /// <summary>
    /// Boxes the TerminalPaymentConfig struct. Because the struct holds only references, the box
    /// shares the wrappers and arrays of the value it was built from.
    /// </summary>
    private System.ValueType value_;
    private bool has_value_;
    
    /// <summary>
    /// Copies the struct into a new box, but the EMV wrappers and arrays inside are the same
    /// objects as orig's. orig must not be null.
    /// </summary>
    public OptionalTerminalPaymentConfig(OptionalTerminalPaymentConfig orig) {
        if (orig.has_value()) {
            TerminalPaymentConfig value;
            value = orig.get_value();
            this.value_ = value;
        }
        this.has_value_ = orig.has_value();
    }
    
    public OptionalTerminalPaymentConfig() {
        this.value_ = null;
        this.has_value_ = false;
    }
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool has_value() {
        return this.has_value_;
    }
    
    /// <summary>
    /// Throws NullReferenceException on an empty wrapper, because value_ is null. A filled wrapper
    /// returns a struct copy sharing its inner references.
    /// </summary>
    public TerminalPaymentConfig get_value() {
        return ((TerminalPaymentConfig)(this.value_));
    }
    
    /// <summary>
    /// Two-step build: set_value fills a temporary wrapper, then the copy constructor creates the
    /// returned instance.
    /// </summary>
    public static implicit operator OptionalTerminalPaymentConfig(TerminalPaymentConfig value) {
        OptionalTerminalPaymentConfig optional;
        optional = new OptionalTerminalPaymentConfig();
        optional.set_value(value);
        return new OptionalTerminalPaymentConfig(optional);
    }
    
    /// <summary>
    /// A null input leaves the temporary wrapper empty, so the result reports has_value false
    /// instead of being a null reference.
    /// </summary>
    public static implicit operator OptionalTerminalPaymentConfig(System.Nullable<TerminalPaymentConfig> value) {
        OptionalTerminalPaymentConfig optional;
        optional = new OptionalTerminalPaymentConfig();
        if (value.HasValue) {
            TerminalPaymentConfig v;
            v = value.Value;
            optional.set_value(v);
        }
        return new OptionalTerminalPaymentConfig(optional);
    }
    
    /// <summary>
    /// Maps an empty wrapper to a Nullable without a value and a filled one to the unboxed struct.
    /// A null wrapper reference throws on the has_value call.
    /// </summary>
    public static implicit operator System.Nullable<TerminalPaymentConfig>(OptionalTerminalPaymentConfig value) {
        if (value.has_value()) {
            return value.get_value();
        }
        System.Nullable<TerminalPaymentConfig> empty;
        empty = new System.Nullable<TerminalPaymentConfig>();
        return empty;
    }
}
}
