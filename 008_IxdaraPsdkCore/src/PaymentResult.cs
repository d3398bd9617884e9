/*
 * Holds the data types terminal operations return: a payment outcome with its history entries, the
 * transaction listing and its query wrapper, the prompt and reply records for user input, the
 * receipt print request, and the states an operation passes through.
 */
namespace Ixdara.Psdk.Core;

/// <summary>
/// Outcome of a sale, refund or void. ReceiptText is the merchant copy, CustomerReceiptText the
/// customer copy.
/// </summary>
public record PaymentResult(
    bool Success,
    string? Message,
    string? AuthCode = null,
    string? MaskedPan = null,
    string? CardBrand = null,
    string? ReferenceLocalPaymentId = null,
    string? LocalPaymentId = null,
    string? ReferencePaymentId = null,
    string? PaymentId = null,
    string? AuthResult = null,
    string? AppSpecificData = null,
    List<PaymentHistoryItem>? History = null,
    string? ReceiptText = null,
    string? CustomerReceiptText = null,
    bool IsConnectionLoss = false)
{
    /// <summary>
    /// Computed from ReceiptText rather than stored, so both names read the same merchant copy and
    /// a with-expression that changes ReceiptText changes this too.
    /// </summary>
    public string? MerchantReceipt => ReceiptText;
}

/// <summary>One entry of a payment's operations history.</summary>
public record PaymentHistoryItem(string Operation, DateTime Timestamp, bool? Authorized, string? Amount);

/// <summary>A transaction as the terminal reports it.</summary>
public class TransactionDto
{
    public string? PaymentId { get; init; }
    public string? LocalPaymentId { get; init; }
    public string? ReferencePaymentId { get; init; }
    public string? TransactionType { get; init; }
    public string? AuthResult { get; init; }
    public string? AuthCode { get; init; }
    public string? AcquirerResponseMessage { get; init; }
    /// <summary>
    /// Kept apart from RequestedAmount, so a reported amount that differs from the request stays
    /// visible; either may be absent.
    /// </summary>
    public decimal? PaymentAmount { get; init; }
    public decimal? RequestedAmount { get; init; }
    public string? Currency { get; init; }
    public string? MaskedPan { get; init; }
    public string? CardBrand { get; init; }
    public DateTime? Timestamp { get; init; }
    public string? MerchantReceipt { get; init; }
    public string? CustomerReceipt { get; init; }
    public string? AppSpecificData { get; init; }
    public bool IsOffline { get; init; }
    public List<PaymentHistoryItem>? History { get; init; }
}

public class TransactionQueryResult
{
    public int Status { get; init; }
    public string? Message { get; init; }
    /// <summary>
    /// Starts as an empty list, so HasTransactions reports false rather than failing when no
    /// transactions are set; an init that sets it to null would make HasTransactions throw.
    /// </summary>
    public List<TransactionDto> Transactions { get; init; } = new();
    public bool HasTransactions => Transactions.Count > 0;
}

/// <summary>A prompt from the terminal; SdkEvent is the SDK event the response is made from.</summary>
public record UserInputRequest(
    string RequestId,
    string InputType,
    string? Subcommand,
    string? Message,
    bool RequiresResponse,
    string? SignatureBase64,
    string? SignatureFormat,
    object? SdkEvent);

/// <summary>
/// Approved carries the answer to a prompt whose RequiresResponse is true.
/// </summary>
public record UserInputResponse(bool Approved);

public record PrintReceiptRequest(bool IsMerchant, string? ReceiptHtml, string? ReceiptText)
{
    /// <summary>
    /// Alias of ReceiptHtml under a second name.
    /// </summary>
    public string? HtmlContent => ReceiptHtml;
}

/// <summary>
/// Members take the numbers 0 for Pending through 5 for Failed, so reordering them changes any
/// value compared or stored as a number.
/// </summary>
public enum OperationStatus { Pending, Executing, Completed, TimedOut, Cancelled, Failed }
