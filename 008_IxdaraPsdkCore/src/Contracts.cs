/*
 * Declares terminal-side contracts: a marker service interface, the store for in-flight
 * transactions, the connection and log settings a terminal client reads, and one network
 * configuration constant.
 */
namespace Ixdara.Psdk.Core;

public interface ITerminalService
{
}

/// <summary>Keeps in-flight transactions so they can be reconciled after a crash.</summary>
public interface ITransactionPersistence
{
    Task SavePendingAsync(Guid orderId, Guid correlationId, double amount, string transactionType);
    Task ResolveAsync(Guid correlationId, PaymentResult result);
    Task<IReadOnlyList<PendingTransaction>> GetPendingAsync();
}

public interface IVerifonePsdkConfig
{
    string TerminalAddress { get; }
    string UserId { get; }
    string Password { get; }
    string ShiftNumber { get; }
    string MerchantId { get; }
    string LogFilePath { get; }
    int LogFileSizeKb { get; }
    int LogRotateCount { get; }
    /// <summary>
    /// Nullable, so a configuration may leave persistence out.
    /// </summary>
    ITransactionPersistence? Persistence { get; }
}

public static class PsdkInitializationConstants
{
    public const string NETWORK_CONFIGURATION_STATIC_VALUE = "static";
}
