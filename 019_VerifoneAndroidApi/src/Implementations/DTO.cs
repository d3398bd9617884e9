/*
 * Plain data holders for the Elvelix payment interfaces. VerifoneAndroidPayment carries a
 * payment's outcome and VerifoneAndroidPaymentInput carries what is requested.
 */
using System.Collections.Generic;
using Elvelix.Interfaces.Payment;

namespace VerifoneAndroidApi.Implementations;

public class VerifoneAndroidPayment : IElvelixPayment
{
    /// <summary>
    /// Holds both a double and a long amount. Nothing in this class keeps the two consistent.
    /// </summary>
    public double AmountDouble { get; set; }
    public long Amount { get; set; }
    public Dictionary<string, long>? AdditionalAmounts { get; set; }
    public int AmountDenominator { get; set; }
    public bool Confirmed { get; set; }
    public string? CurrencyCode { get; set; }
    public object? ReceiptData { get; set; }
    public object? CustomerReceipt { get; set; }
    public string? AuthCode { get; set; }
    public string? Reference { get; set; }
    public PaymentStatus Status { get; set; }
    public object? RawPaymentResult { get; set; }
    
    /// <summary>
    /// Reports true without doing any work in this class.
    /// </summary>
    public bool Print() => true;
}

public class VerifoneAndroidPaymentInput : IPaymentInput
{
    public long Amount { get; set; }
    public int AmountDenominator { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so unlike in VerifoneAndroidPayment it is not null unless set
    /// to null.
    /// </summary>
    public Dictionary<string, long> AdditionalAmounts { get; set; } = new();
    /// <summary>
    /// Defaults to "ISK" when the caller sets no currency.
    /// </summary>
    public string CurrencyCode { get; set; } = "ISK";
    /// <summary>
    /// No default, so it stays null until set.
    /// </summary>
    public string Reference { get; set; }
}
