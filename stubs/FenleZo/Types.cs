// Stand-in for the terminal SDK's managed API (004_FenleZo wraps the vendor's native SDK, which
// can't be had here): the enums, constants and value types that 008, 019 and 006 use. Where the
// callers spell a member differently, each spelling is a member with the same value.
namespace FenleZo;

public enum AuthorizationResult
{
    Unknown, NotAvailable,
    Authorized, AUTHORIZED = Authorized, AUTH_APPROVED = Authorized,
    PreviouslyAuthorized, VoidApproved, VoidDeclined, CashBackDeclined,
    Declined, DeclinedDueToEntryMode, DeclinedDueToPaymentDeviceProtectionPhraseMismatch,
    Cancelled, PAYMENT_CANCELED = Cancelled, FailedInput, CardReaderError,
    APPROVED_BASED_ON_DEFERRED_AUTHORIZATION, APPROVED_FOR_PARTIAL_AMOUNT,
    APPROVED_HONORED_BY_ONLY_ONE_AFFILIATE, AUTHORIZED_OFFLINE, PENDING_MERCHANT, PENDING_CONSUMER
}
public enum PaymentDeviceState { NOT_CONNECTED, CONNECTED, CONNECTION_LOST }
public enum TransactionManagerState
{
    UNKNOWN, LOGGED_OUT, WaitForTransactionRequest, WaitForConfigurationRequest,
    GatherCaptureManagerData, WaitForTransactionCancelRequest, WaitForCollectData
}
public enum ReceiptType { MERCHANT, Merchant = MERCHANT, CUSTOMER, Cardholder = CUSTOMER }
public enum PsdkLogLevel { Info, INFO = Info }
public enum StatusType { STATUS_COMMUNICATION, STATUS_TYPE_REFRESH_UI }
public enum DeviceManagementAction { TEST_HOST_CONNECTION, REBOOT_DEVICE }
public enum TransactionType { SALE, REFUND, VOID }
public enum PaymentType { OUTPUT }
public enum InputType { SelectFromList }
public enum InputSubcommand { }
public enum NotificationType { }
public enum ContentType { PlainText }
public enum DisplayType { Screen }

public static class StatusCode
{
    public const int SUCCESS = 0, CANCELLED = -11, CONNECTION_LOST = -5;
    // Value not known from the callers; kept apart from the other codes.
    public const int SESSION_IS_OPEN = -34;
}

public interface IStatus
{
    string Message { get; }
    string SessionId { get; }
    int StatusCode { get; }
    string Type { get; }
    StatusInformation StatusInformation { get; }
}
public struct StatusInformation
{
    public StatusType Type { get; init; }
    public int Result_code { get; init; }
}
public sealed class Status : IStatus
{
    public const int NOTIFICATION_SCREEN_PSDK_ON = 1;
    public string Message { get; init; }
    public string SessionId { get; init; }
    public int StatusCode { get; init; }
    public string Type { get; init; }
    public StatusInformation StatusInformation { get; init; }
}

public class Optional<T>(T v)
{
    public bool HasValue => true;
    public T Value => v;
    public bool has_value() => true;
    public T value => v;
}
public sealed class Optionalbool(bool v) : Optional<bool>(v);
public sealed class OptionalPsdkDeviceInformation(PsdkDeviceInformation v) : Optional<PsdkDeviceInformation>(v);

public struct PsdkDeviceInformation
{
    public PaymentDeviceState State { get; init; }
    public string SerialNumber { get; init; }
    public string Model, PaymentAppName, PaymentAppVersion, PaymentProtocol;
    public int AllowedPendingSAFTransactionCount;
    public List<AllowedPendingSAFAmount> AllowedPendingSAFAmount;
    public List<MerchantConfig> MerchantConfig;
}
public class AllowedPendingSAFAmount { public string Currency; public Decimal AllowedPendingAmount; }
public class MerchantConfig
{
    public string MerchantName;
    public Optionalbool IsForceOfflineEnabled, IsManualPurchaseEnabled, IsManualRefundEnabled, IsMotoPaymentEnabled,
        IsMotoRefundEnabled, IsPreAuthEnabled, IsPurchaseEnabled, IsRefundEnabled, IsVoidEnabled, IsTipPromptEnabled,
        IsCashoutOnlyEnabled, IsBalanceEnquiry;
    public Decimal MaxPurchaseAmount;
    public List<string> Currencies;
    public object Config;
}

/// <summary>An amount in minor units.</summary>
public class Decimal(long value)
{
    public long Value => value;
    public decimal ToDecimal() => value;
    public override string ToString() => value.ToString();
}
public class AmountTotals
{
    public static AmountTotals Create(bool standard) => new();
    public Decimal Total { get; private set; }
    public void SetWithAmounts(Decimal baseAmount, Decimal cashback, Decimal serviceFee, Decimal subsidy, Decimal tip,
        Decimal transactionFee, Decimal total) => Total = total;
}

public class Payment
{
    public static Payment Create() => new();
    public string PaymentId { get; set; }
    public string LocalPaymentId { get; set; }
    public string ReferenceLocalPaymentId { get; set; }
    public string ReferencePaymentId { get; set; }
    public string AppSpecificData { get; set; }
    public string AuthCode { get; set; }
    public string AcquirerResponseMessage { get; set; }
    public string Currency { get; set; }
    public AmountTotals RequestedAmounts { get; set; }
    public Decimal PaymentAmount { get; set; }
    public bool IsForceOffline { get; set; }
    public bool IsOnline { get; set; }
    public PaymentType? PaymentType { get; set; }
    public TransactionType? TransactionType { get; set; }
    public AuthorizationResult? AuthResult { get; set; }
    public CardInformation CardInformation { get; set; }
    public Dictionary<ReceiptType, Receipt> Receipts { get; set; }
    public List<PaymentOperation> OperationsHistory { get; set; }
    public DateTime Timestamp { get; set; }
}
public class CardInformation { public string CardPan { get; set; } public string PaymentBrand { get; set; } }
public class PaymentOperation
{
    public TransactionType Type { get; init; }
    public DateTime Timestamp { get; init; }
    public Optionalbool Authorized { get; init; }
    public Decimal Amount { get; init; }
    public override string ToString() => Type.ToString();
}
public class Receipt
{
    public string AsPlainText { get; init; }
    public string AsHtml { get; init; }
    public ReceiptData? Data { get; init; }
}
public struct ReceiptData
{
    public string TransactionType, TotalAmount, Currency, AuthCode, RefNumber,
        CvmType, CardBrand, MaskedPAN, AcquirerName, Aid, Arc, Tsi, Tvr;
}

public class Transaction { public static Transaction Create() => new(); }
public class LoginCredentials
{
    public static LoginCredentials Create() => new();
    public static LoginCredentials CreateWith2(string userId, string password, string shiftNumber, string merchantId) =>
        new() { UserId = userId, Password = password, ShiftNumber = shiftNumber, MerchantId = merchantId };
    public string UserId { get; set; }
    public string Password { get; set; }
    public string ShiftNumber { get; set; }
    public string MerchantId { get; set; }
    public string OperatorLocale { get; set; }
}
public class TransactionQuery
{
    public static TransactionQuery Create() => new();
    public bool IsQueryingLastTransaction { get; set; }
    public bool IsOffline { get; set; }
    public List<string> PaymentIds { get; } = new();
    public void AddPaymentId(string id) => PaymentIds.Add(id);
}
public class DeviceManagementCommand(DeviceManagementAction action, object _)
{
    public DeviceManagementAction Action => action;
}
public class DisplayOutput
{
    public static DisplayOutput Create(string text, ContentType type) => new() { Text = text };
    public string Text { get; init; }
}
public class RequestParameters
{
    public static RequestParameters CreatePrompt(string header, string prompt, object a, object b, object c, object d, object e) =>
        new() { Header = header, Prompt = prompt };
    public string Header { get; init; }
    public string Prompt { get; init; }
}
public class Signature { public string DataBase64 { get; init; } public string Format { get; init; } }
public class ResponseValues { public bool IsConfirmed { get; set; } }
public class UserInputEventResponse
{
    public int Status { get; set; }
    public string Message { get; set; }
    public ResponseValues ResponseValues { get; } = new();
    public Transaction Transaction { get; private set; }
    public void SetCancelled() => Status = StatusCode.CANCELLED;
    public void UpdateTransaction(Transaction transaction) => Transaction = transaction;
}
public class EventResponse
{
    public int Status { get; set; }
    public void SetSuccessful() => Status = StatusCode.SUCCESS;
}
