/*
 * Exception types for terminal failures, each carrying the status or payment event that raised it
 * in the generic base's TriggerEvent field. When the caller passes a null message, the subclasses
 * fall back to the triggering object's own Message.
 */
using System;
using FenleZo;

namespace VerifoneAndroidApi.Core;


public class DeviceNotFoundException : VerifoneAndroidException<Status>
{
    private readonly Status _status;

    public DeviceNotFoundException(Status status, string customMessage) : base(status, customMessage ?? status.Message)
    {
        _status = status;
    }
}

public class VerifoneAndroidException<T> : Exception
{
    public readonly T TriggerEvent;

    public VerifoneAndroidException(T triggerEvent, string message): base(message)
    {
        TriggerEvent = triggerEvent;
    }
}

public class PaymentException : VerifoneAndroidException<PaymentCompletedEvent>
{
    private readonly PaymentCompletedEvent _payment;

    /// <summary>
    /// Typed access to the same payment event object that the base stores in TriggerEvent.
    /// </summary>
    public PaymentCompletedEvent Payment => _payment;
    
    public PaymentException(PaymentCompletedEvent paymentEvent, string customMessage) : base(paymentEvent, customMessage ?? paymentEvent.Message)
    {
        _payment = paymentEvent;
    }
}
