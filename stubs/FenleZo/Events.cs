// Stand-in for the terminal SDK's events and its listener base class (004_FenleZo wraps the
// vendor's native SDK, which can't be had here). Every event carries Type, Status and Message.
namespace FenleZo;

public class CommerceEvent
{
    public string Type { get; init; }
    public int Status { get; init; }
    public string Message { get; init; }
}
public class TransactionEvent : CommerceEvent
{
    public const string LOGIN_COMPLETED = "LOGIN_COMPLETED", LOGOUT_COMPLETED = "LOGOUT_COMPLETED",
        SESSION_STARTED = "SESSION_STARTED", SESSION_ENDED = "SESSION_ENDED",
        TRANSACTION_STARTED = "TRANSACTION_STARTED", TRANSACTION_ENDED = "TRANSACTION_ENDED";
}
public class PaymentCompletedEvent : CommerceEvent
{
    public const string EVENT_NAME = "PAYMENT_COMPLETED";
    public Payment Payment { get; init; }
}
public class TransactionQueryEvent : CommerceEvent
{
    public List<Payment> Payments { get; init; } = new();
    public bool FoundPayments() => Payments.Count > 0;
}
public class DeviceManagementEvent : CommerceEvent { public DeviceManagementAction ActionType { get; init; } }
public class NotificationEvent : CommerceEvent
{
    public NotificationType NotificationType { get; init; }
    public StatusInformation StatusInformation { get; init; }
}
public class UserInputEvent : CommerceEvent
{
    public const string REQUEST_TYPE = "REQUEST_TYPE";
    public string EventId { get; init; }
    public InputType? InputType { get; init; }
    public InputSubcommand? InputSubcommand { get; init; }
    public Signature Signature { get; init; }
    public UserInputEventResponse GenerateUserInputEventResponse() => new();
}
public class PrintEvent : CommerceEvent { public EventResponse GenerateEventResponse() => new(); }
public class AmountAdjustedEvent : CommerceEvent { }
public class BasketAdjustedEvent : CommerceEvent { }
public class BasketEvent : CommerceEvent { }
public class CardInformationReceivedEvent : CommerceEvent { }
public class DeviceVitalsInformationEvent : CommerceEvent { }
public class HostAuthorizationEvent : CommerceEvent { }
public class HostFinalizeTransactionEvent : CommerceEvent { }
public class LoyaltyReceivedEvent : CommerceEvent { }
public class PinEvent : CommerceEvent { }
public class ReceiptDeliveryMethodEvent : CommerceEvent { }
public class ReconciliationEvent : CommerceEvent { }
public class ReconciliationsListEvent : CommerceEvent { }
public class ScannerDataEvent : CommerceEvent { }
public class ScannerStateEvent : CommerceEvent { }
public class StoredValueCardEvent : CommerceEvent { }
public class ConfigurationRequestEvent : CommerceEvent { }

public abstract class CommerceListener2
{
    public abstract void HandleAmountAdjustedEvent(AmountAdjustedEvent e);
    public abstract void HandleBasketAdjustedEvent(BasketAdjustedEvent e);
    public abstract void HandleBasketEvent(BasketEvent e);
    public abstract void HandleCardInformationReceivedEvent(CardInformationReceivedEvent e);
    public abstract void HandleCommerceEvent(CommerceEvent e);
    public abstract void HandleDeviceManagementEvent(DeviceManagementEvent e);
    public abstract void HandleDeviceVitalsInformationEvent(DeviceVitalsInformationEvent e);
    public abstract void HandleHostAuthorizationEvent(HostAuthorizationEvent e);
    public abstract void HandleHostFinalizeTransactionEvent(HostFinalizeTransactionEvent e);
    public abstract void HandleLoyaltyReceivedEvent(LoyaltyReceivedEvent e);
    public abstract void HandleNotificationEvent(NotificationEvent e);
    public abstract void HandlePaymentCompletedEvent(PaymentCompletedEvent e);
    public abstract void HandlePinEvent(PinEvent e);
    public abstract void HandlePrintEvent(PrintEvent e);
    public abstract void HandleReceiptDeliveryMethodEvent(ReceiptDeliveryMethodEvent e);
    public abstract void HandleReconciliationEvent(ReconciliationEvent e);
    public abstract void HandleReconciliationsListEvent(ReconciliationsListEvent e);
    public abstract void HandleScannerDataEvent(ScannerDataEvent e);
    public abstract void HandleScannerStateEvent(ScannerStateEvent e);
    public abstract void HandleStatus(Status e);
    public abstract void HandleStoredValueCardEvent(StoredValueCardEvent e);
    public abstract void HandleTerminalConfigRequestEvent(ConfigurationRequestEvent e);
    public abstract void HandleTransactionEvent(TransactionEvent e);
    public abstract void HandleTransactionQueryEvent(TransactionQueryEvent e);
    public abstract void HandleUserInputEvent(UserInputEvent e);
}
