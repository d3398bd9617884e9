/*
 * Describes the payment request handed to IPaymentService.PerformPayment: a main amount, named
 * additional amounts, a denominator, currency code and reference.
 */
using System.Collections.Generic;

namespace Elvelix.Interfaces.Payment;

public interface IPaymentInput
{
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
    string CurrencyCode
    {
        get; set;
    }
    string Reference
    {
        get; set;
    }
}
