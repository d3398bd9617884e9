/*
 * Relays each event from the FenleZo types to the one terminal it was built for. Every handler
 * reads the event's Message and passes it, together with the event object, to that terminal's
 * HandleCallback. After Detach is called with that same terminal, the reference is gone and later
 * events are dropped without error. ProxyListener forwards its events into an instance of this
 * class.
 */
using FenleZo;

namespace VerifoneAndroidApi.Core;


public class CombinedListener
{
    /// <summary>
    /// Not readonly because Detach clears it. Null means detached, and from then on every handler
    /// does nothing.
    /// </summary>
    private VerifoneAndroidTerminal _terminal;

    public CombinedListener(VerifoneAndroidTerminal terminal)
    {
        _terminal = terminal;
    }

    /// <summary>
    /// Uses reference equality, so only the exact instance given to the constructor can detach.
    /// Passing any other terminal object, even an equal one, leaves the link in place.
    /// </summary>
    public void Detach(VerifoneAndroidTerminal terminal)
    {
        if (ReferenceEquals(terminal, _terminal))
        {
            _terminal = null;
        }
    }

    public void HandleAmountAdjustedEvent(AmountAdjustedEvent e)
    {
        // Message is read before the null-conditional call below, so a null event throws here even
        // after Detach.
        string message = e.Message;
        // With ?., an event that arrives after Detach is discarded, not queued or retried. All the
        // handlers below follow this same two-step pattern.
        _terminal?.HandleCallback(message, e);
    }

    public void HandleBasketAdjustedEvent(BasketAdjustedEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleBasketEvent(BasketEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleCardInformationReceivedEvent(CardInformationReceivedEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleCommerceEvent(CommerceEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleDeviceManagementEvent(DeviceManagementEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleDeviceVitalsInformationEvent(DeviceVitalsInformationEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleHostAuthorizationEvent(HostAuthorizationEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleHostFinalizeTransactionEvent(HostFinalizeTransactionEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleLoyaltyReceivedEvent(LoyaltyReceivedEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleNotificationEvent(NotificationEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandlePaymentCompletedEvent(PaymentCompletedEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandlePinEvent(PinEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandlePrintEvent(PrintEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleReceiptDeliveryMethodEvent(ReceiptDeliveryMethodEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleReconciliationEvent(ReconciliationEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleReconciliationsListEvent(ReconciliationsListEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleScannerDataEvent(ScannerDataEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleScannerStateEvent(ScannerStateEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    /// <summary>
    /// Written as global::FenleZo.Status so the name resolves to the FenleZo type. It is the same
    /// type that ProxyListener writes as FenleZo.Status.
    /// </summary>
    public void HandleStatus(global::FenleZo.Status e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleStoredValueCardEvent(StoredValueCardEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    /// <summary>
    /// The method name says TerminalConfigRequest, but the parameter is ConfigurationRequestEvent.
    /// ProxyListener overrides the same pairing.
    /// </summary>
    public void HandleTerminalConfigRequestEvent(ConfigurationRequestEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleTransactionEvent(TransactionEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleTransactionQueryEvent(TransactionQueryEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }

    public void HandleUserInputEvent(UserInputEvent e)
    {
        string message = e.Message;
        _terminal?.HandleCallback(message, e);
    }
}
