/*
 * Adapts the SDK's CommerceListener2 callback class to a single delegate: each override below
 * forwards its argument unchanged to the Action<object> given to the constructor. Callers receive
 * every event as object and must type-test it to tell, for example, a PinEvent from a Status. The
 * delegate runs inside the override, so its running time and any exception it throws land directly
 * on whoever invoked the Handle method.
 */
using System;
using FenleZo;

namespace Ixdara.Psdk.Core;

// Route every event to a single delegate
public class TerminalListener : CommerceListener2
{
   /// <summary>
   /// Set once in the constructor and shared by every override; a handler that needs per-event
   /// state must hold that state itself.
   /// </summary>
   private readonly Action<object> _onEvent;
   public TerminalListener(Action<object> onEvent) => _onEvent = onEvent;

// Override Handle methods to route events to the provided delegate
public override void HandleAmountAdjustedEvent(AmountAdjustedEvent e) => _onEvent(e);
public override void HandleBasketAdjustedEvent(BasketAdjustedEvent e) => _onEvent(e);
public override void HandleBasketEvent(BasketEvent e) => _onEvent(e);
public override void HandleCardInformationReceivedEvent(CardInformationReceivedEvent e) => _onEvent(e);
public override void HandleCommerceEvent(CommerceEvent e) => _onEvent(e);
public override void HandleDeviceManagementEvent(DeviceManagementEvent e) => _onEvent(e);
public override void HandleDeviceVitalsInformationEvent(DeviceVitalsInformationEvent e) => _onEvent(e);
public override void HandleHostAuthorizationEvent(HostAuthorizationEvent e) => _onEvent(e);
public override void HandleHostFinalizeTransactionEvent(HostFinalizeTransactionEvent e) => _onEvent(e);
public override void HandleLoyaltyReceivedEvent(LoyaltyReceivedEvent e) => _onEvent(e);
public override void HandleNotificationEvent(NotificationEvent e) => _onEvent(e);
public override void HandlePaymentCompletedEvent(PaymentCompletedEvent e) => _onEvent(e);
public override void HandlePinEvent(PinEvent e) => _onEvent(e);
public override void HandlePrintEvent(PrintEvent e) => _onEvent(e);
public override void HandleReceiptDeliveryMethodEvent(ReceiptDeliveryMethodEvent e) => _onEvent(e);
public override void HandleReconciliationEvent(ReconciliationEvent e) => _onEvent(e);
public override void HandleReconciliationsListEvent(ReconciliationsListEvent e) => _onEvent(e);
public override void HandleScannerDataEvent(ScannerDataEvent e) => _onEvent(e);
public override void HandleScannerStateEvent(ScannerStateEvent e) => _onEvent(e);
/// <summary>
/// Status is forwarded through the same delegate, so handlers see status updates mixed in with
/// events.
/// </summary>
public override void HandleStatus(Status e) => _onEvent(e);
public override void HandleStoredValueCardEvent(StoredValueCardEvent e) => _onEvent(e);
/// <summary>
/// The method name and the argument type differ, so handlers must test for
/// ConfigurationRequestEvent.
/// </summary>
public override void HandleTerminalConfigRequestEvent(ConfigurationRequestEvent e) => _onEvent(e);
public override void HandleTransactionEvent(TransactionEvent e) => _onEvent(e);
public override void HandleTransactionQueryEvent(TransactionQueryEvent e) => _onEvent(e);
public override void HandleUserInputEvent(UserInputEvent e) => _onEvent(e);
}
