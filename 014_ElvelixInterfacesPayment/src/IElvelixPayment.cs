using System.Collections.Generic;

namespace Elvelix.Interfaces.Payment;

/// <summary>
/// Pending and Confirmed are approved states. Declined and Cancelled never captured funds. Reverted
/// and Voided undo an approval.
/// </summary>
public enum PaymentStatus
{
    /// <summary>
    /// Approved, waiting for customer confirmation
    /// </summary>
    Pending,
    /// <summary>
    /// Approved, customer confirmed, waiting for host confirmation or not
    /// </summary>
    Confirmed,
    /// <summary>
    /// Declined
    /// </summary>
    Declined,
    /// <summary>
    /// Approved, cancelled online by host
    /// </summary>
    Reverted,
    /// <summary>
    /// Declined by user, not reached the host
    /// </summary>
    Cancelled,
    /// <summary>
    /// Reverted from user to cancel upon receiving receipt
    /// </summary>
    Voided,
    /// <summary>
    /// Approved by the terminal
    /// </summary>
    Completed,
    /// <summary>
    /// Not approved by the terminal
    /// </summary>
    Error,
}
public interface IElvelixPayment
{
    /// <summary>
    /// Same value as Amount divided by AmountDenominator. It is kept alongside Amount and must be
    /// updated with it.
    /// </summary>
    double AmountDouble
    {
        get; set;
    }
    long Amount
    {
        get; set;
    }
    Dictionary<string, long> AdditionalAmounts
    {
        get; set;
    }
    int AmountDenominator
    {
        get; set;
    }
    bool Confirmed
    {
        get; set;
    }
    string CurrencyCode
    {
        get; set;
    }
    object ReceiptData
    {
        get; set;
    }
    object CustomerReceipt
    {
        get; set;
    }
    string AuthCode
    {
        get; set;
    }
    string Reference
    {
        get; set;
    }
    PaymentStatus Status
    {
        get; set;
    }
    /// <summary>
    /// Provider-specific result kept for diagnostics. Its type depends on the terminal adapter.
    /// </summary>
    object RawPaymentResult
    {
        get; set;
    }

    bool Print();
}
