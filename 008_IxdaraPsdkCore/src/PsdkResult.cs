namespace Ixdara.Psdk.Core;

/// <summary>
/// Simplified device info for UI display.
/// </summary>
public record DeviceInfoDto(
    string PsdkVersion,
    string TerminalSerial,
    string PaymentAppVersion
);

/// <summary>
/// Pending transaction info for recovery.
/// </summary>
public record PendingTransaction(
    Guid CorrelationId,
    double Amount,
    string TransactionType,
    DateTime StartedAt
);
