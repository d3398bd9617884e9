/*
 * Records in-flight payment transactions in a SQLite file so they can be listed again after a
 * restart, using LocalStorageService for all storage. SavePendingAsync stores a Pending payment,
 * ResolveAsync marks it Confirmed, and GetPendingAsync returns the ones still Pending. Each
 * returned transaction type is rebuilt from the JSON saved with its payment.
 */
using Ixdara.Psdk.Core;
using Elvelix.Data.Context;
using Elvelix.Data.Enums;
using Elvelix.Data.Model;

namespace Elvelix.Data.Services;

/// <summary>
/// SQLite implementation of ITransactionPersistence.
/// Stores in-flight payment transactions for crash recovery.
/// </summary>
public class SqliteTransactionPersistence : ITransactionPersistence, IDisposable
{
    private readonly LocalStorageService _storage;

    public SqliteTransactionPersistence()
    {
        var dbDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElvelixPOS");
        // The directory must exist before the context opens the database file inside it.
        Directory.CreateDirectory(dbDir);
        var dbPath = Path.Combine(dbDir, "TransactionStorage.db");
        _storage = new LocalStorageService(dbPath);
    }

    public async Task SavePendingAsync(Guid orderId, Guid correlationId, double amount, string transactionType)
    {
        // Guid.Empty means a standalone payment without an order; the payment is stored without an order link
        var actualOrderId = orderId == Guid.Empty ? (Guid?)null : orderId;
        if (actualOrderId.HasValue)
        {
            // Makes sure an order row exists for the payment to link to; an existing order keeps
            // its data, and the result of this call is not checked.
            await _storage.InsertOrderAsync(actualOrderId.Value, Array.Empty<byte>(), Array.Empty<byte>());
        }

        // Stores the type as a small JSON object, so "SALE" becomes {"type":"SALE"}, which
        // ReadTransactionType reads back.
        var paymentData = System.Text.Encoding.UTF8.GetBytes($"{{\"type\":\"{transactionType}\"}}");
        if (!await _storage.InsertPaymentAsync(actualOrderId, correlationId, amount, paymentData))
            throw new InvalidOperationException($"Pending payment {correlationId} was not saved");
    }

    public async Task ResolveAsync(Guid correlationId, PaymentResult result)
    {
        // The payment is marked Confirmed whatever the result holds.
        await _storage.ConfirmPaymentAsync(correlationId);
    }

    public async Task<IReadOnlyList<PendingTransaction>> GetPendingAsync()
    {
        var pending = await _storage.GetPendingPaymentsAsync();
        return pending.Select(p => new PendingTransaction(
            CorrelationId: p.CorrelationId,
            Amount: p.Amount,
            TransactionType: ReadTransactionType(p.PaymentData),
            StartedAt: p.CreatedAt
        )).ToList();
    }

    private static string ReadTransactionType(byte[]? data)
    {
        // Missing, empty, non-object or unparsable data, and a "type" that is not a string, all
        // map to "UNKNOWN"; for example {"type":5} gives "UNKNOWN".
        if (data == null || data.Length == 0) return "UNKNOWN";
        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(data);
            return doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object
                && doc.RootElement.TryGetProperty("type", out var t)
                && t.ValueKind == System.Text.Json.JsonValueKind.String
                ? t.GetString() ?? "UNKNOWN"
                : "UNKNOWN";
        }
        catch (System.Text.Json.JsonException)
        {
            return "UNKNOWN";
        }
    }

    public void Dispose()
    {
        _storage.Dispose();
    }
}
