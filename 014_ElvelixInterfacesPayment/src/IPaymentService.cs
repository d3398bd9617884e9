using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Elvelix.Interfaces.Payment;

public interface IPaymentService
{
    /// <summary>
    /// Payment process
    /// </summary>
    /// <param name="paymentInput">Payment input including amount, currency code and reference</param>
    /// <returns> Returns ElveLix payment object</returns>

    Task<IElvelixPayment> PerformPayment(IPaymentInput paymentInput);

    /// <summary>
    /// Confirm current payment
    /// </summary>
    /// <param name="elvelixPayment">ElveLix payment returned by Perform Payment method</param>
    /// <returns>Returns ElveLix payment object</returns>
    Task<IElvelixPayment> ConfirmPayment(IElvelixPayment elvelixPayment);

    /// <summary>
    /// Cancel current payment process
    /// </summary>
    /// <param name="elvelixPayment">ElveLix payment returned by Perform Payment method</param>
    /// <returns>Returns ElveLix payment object</returns>
    Task<IElvelixPayment> CancelPayment(IElvelixPayment elvelixPayment);

    /// <summary>
    /// Current ElveLix process abortion implementation. This function SHOULD NOT close the app!
    /// </summary>
    Task<bool> Abort();

    /// <summary>
    /// The service calls this when the cashier or customer must answer a prompt. It must be set
    /// before a payment starts if the terminal asks for input.
    /// </summary>
    Func<PosUserInputRequest, Task<PosInputResponse>> RequestUserInputAsync
    {
        get; set;
    }

    /// <summary>
    /// This event passes payment process strings to frontend. Need for debugging
    /// </summary>
    event EventHandler<string> StatusUpdated;
    /// <summary>
    /// Raised with any payload object from the payment flow. Subscribers must check the runtime
    /// type themselves.
    /// </summary>
    event EventHandler<object> ObjectEventFired;

}
