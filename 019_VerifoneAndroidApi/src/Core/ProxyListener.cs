/*
 * Subclasses CommerceListener2 and overrides its handlers so each event is passed on to whichever
 * CombinedListener is currently set. With none set, events are ignored. SetListener and
 * ClearListener only swap that one reference, so this object can stay in place while the receiving
 * listener changes. Each handler reads the field once through ?., so a concurrent ClearListener
 * cannot cause a null dereference mid-call. The event may still reach the listener that was just
 * cleared.
 */
using FenleZo;

namespace VerifoneAndroidApi.Core;

public class ProxyListener : CommerceListener2
{
    /// <summary>
    /// Null until SetListener is called, and again after ClearListener. While it is null, every
    /// override is a no-op.
    /// </summary>
    private CombinedListener _currentListener;

    /// <summary>
    /// Replaces any previous listener outright. The old CombinedListener is not detached and still
    /// holds its terminal.
    /// </summary>
    public void SetListener(CombinedListener listener)
    {
        _currentListener = listener;
    }

    /// <summary>
    /// Drops only this reference and does not call Detach on the listener. Any other reference to
    /// that listener can still deliver events to its terminal.
    /// </summary>
    public void ClearListener()
    {
        _currentListener = null;
    }

    public override void HandleAmountAdjustedEvent(AmountAdjustedEvent e)
    {
        // The field is read once into a temporary by ?.. If it is null, the event is discarded.
        // Every override below uses this same forwarding.
        _currentListener?.HandleAmountAdjustedEvent(e);
    }

    public override void HandleBasketAdjustedEvent(BasketAdjustedEvent e)
    {
        _currentListener?.HandleBasketAdjustedEvent(e);
    }

    public override void HandleBasketEvent(BasketEvent e)
    {
        _currentListener?.HandleBasketEvent(e);
    }

    public override void HandleCardInformationReceivedEvent(CardInformationReceivedEvent e)
    {
        _currentListener?.HandleCardInformationReceivedEvent(e);
    }

    public override void HandleCommerceEvent(CommerceEvent e)
    {
        _currentListener?.HandleCommerceEvent(e);
    }

    public override void HandleDeviceManagementEvent(DeviceManagementEvent e)
    {
        _currentListener?.HandleDeviceManagementEvent(e);
    }

    public override void HandleDeviceVitalsInformationEvent(DeviceVitalsInformationEvent e)
    {
        _currentListener?.HandleDeviceVitalsInformationEvent(e);
    }

    public override void HandleHostAuthorizationEvent(HostAuthorizationEvent e)
    {
        _currentListener?.HandleHostAuthorizationEvent(e);
    }

    public override void HandleHostFinalizeTransactionEvent(HostFinalizeTransactionEvent e)
    {
        _currentListener?.HandleHostFinalizeTransactionEvent(e);
    }

    public override void HandleLoyaltyReceivedEvent(LoyaltyReceivedEvent e)
    {
        _currentListener?.HandleLoyaltyReceivedEvent(e);
    }

    public override void HandleNotificationEvent(NotificationEvent e)
    {
        _currentListener?.HandleNotificationEvent(e);
    }

    public override void HandlePaymentCompletedEvent(PaymentCompletedEvent e)
    {
        _currentListener?.HandlePaymentCompletedEvent(e);
    }

    public override void HandlePinEvent(PinEvent e)
    {
        _currentListener?.HandlePinEvent(e);
    }

    public override void HandlePrintEvent(PrintEvent e)
    {
        _currentListener?.HandlePrintEvent(e);
    }

    public override void HandleReceiptDeliveryMethodEvent(ReceiptDeliveryMethodEvent e)
    {
        _currentListener?.HandleReceiptDeliveryMethodEvent(e);
    }

    public override void HandleReconciliationEvent(ReconciliationEvent e)
    {
        _currentListener?.HandleReconciliationEvent(e);
    }

    public override void HandleReconciliationsListEvent(ReconciliationsListEvent e)
    {
        _currentListener?.HandleReconciliationsListEvent(e);
    }

    public override void HandleScannerDataEvent(ScannerDataEvent e)
    {
        _currentListener?.HandleScannerDataEvent(e);
    }

    public override void HandleScannerStateEvent(ScannerStateEvent e)
    {
        _currentListener?.HandleScannerStateEvent(e);
    }

    /// <summary>
    /// Same type as global::FenleZo.Status in CombinedListener, written without the global::
    /// prefix.
    /// </summary>
    public override void HandleStatus(FenleZo.Status e)
    {
        _currentListener?.HandleStatus(e);
    }

    public override void HandleStoredValueCardEvent(StoredValueCardEvent e)
    {
        _currentListener?.HandleStoredValueCardEvent(e);
    }

    public override void HandleTerminalConfigRequestEvent(ConfigurationRequestEvent e)
    {
        _currentListener?.HandleTerminalConfigRequestEvent(e);
    }

    public override void HandleTransactionEvent(TransactionEvent e)
    {
        _currentListener?.HandleTransactionEvent(e);
    }

    public override void HandleTransactionQueryEvent(TransactionQueryEvent e)
    {
        _currentListener?.HandleTransactionQueryEvent(e);
    }

    public override void HandleUserInputEvent(UserInputEvent e)
    {
        _currentListener?.HandleUserInputEvent(e);
    }
}
