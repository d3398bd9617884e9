/*
 * Keeps offline orders and their payments in a local database through a static API. Every
 * operation opens its own short-lived LocalStorageDbContext, does one lookup or change, saves and
 * disposes it. Initialize must run once before any other call, because each public method first
 * checks the shared initialized flag and throws otherwise. Orders carry a PostedToCloud flag and
 * payments a Status, and the pending queries select on those, so the save, mark and confirm
 * methods move records into and out of the pending sets.
 */
using Microsoft.EntityFrameworkCore;
using Elvelix.Data.Context;
using Elvelix.Data.Enums;
using Elvelix.Data.Model;

namespace Elvelix.Data.Services;

/// <summary>
/// Simplified static local storage for offline orders and pending payments.
/// </summary>
public static class LocalStorage
{
    /// <summary>
    /// Guards Initialize so that concurrent startup calls create the database only once.
    /// </summary>
    private static readonly object _lock = new();
    /// <summary>
    /// Set only after EnsureCreated returns, so a failed creation leaves it false and a later
    /// Initialize call tries again.
    /// </summary>
    private static bool _initialized = false;

    /// <summary>
    /// Call once at app startup to create the database.
    /// </summary>
    public static void Initialize()
    {
        lock (_lock)
        {
            if (_initialized) return;
            using var db = new LocalStorageDbContext();
            // Creates the schema when the database is missing; it does not apply migrations to an
            // existing database.
            db.Database.EnsureCreated();
            _initialized = true;
        }
    }

    /// <summary>
    /// Called first by every public data method, so that no query runs against a database that may
    /// not exist yet.
    /// </summary>
    private static void EnsureInitialized()
    {
        if (!_initialized)
            throw new InvalidOperationException("LocalStorage.Initialize() must be called at app startup");
    }

    // ==================== ORDERS ====================

    public static async Task SaveOrderAsync(Guid orderId, byte[] orderData, byte[] orderLines)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        // Upsert keyed by order id; FindAsync checks entities already tracked by the context
        // before it queries the database.
        var existing = await db.Orders.FindAsync(orderId);
        if (existing != null)
        {
            existing.OrderData = orderData;
            existing.OrderLines = orderLines;
            // Re-saving an order puts it back into the pending set, even if it was already posted.
            existing.PostedToCloud = false;
        }
        else
        {
            db.Orders.Add(new LocalOrder
            {
                OrderId = orderId,
                OrderData = orderData,
                OrderLines = orderLines,
                PostedToCloud = false
            });
        }
        await db.SaveChangesAsync();
    }

    /// <summary>
    /// An unknown id is ignored silently, with no error and no save.
    /// </summary>
    public static async Task MarkOrderPostedAsync(Guid orderId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        var order = await db.Orders.FindAsync(orderId);
        if (order != null)
        {
            order.PostedToCloud = true;
            await db.SaveChangesAsync();
        }
    }

    public static async Task DeleteOrderAsync(Guid orderId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        // The order's payments are loaded so they are tracked in the same context when the order
        // is removed.
        var order = await db.Orders
            .Include(o => o.Payments)
            .FirstOrDefaultAsync(o => o.OrderId == orderId);
        if (order != null)
        {
            db.Orders.Remove(order);
            await db.SaveChangesAsync();
        }
    }

    /// <summary>
    /// The returned order and its payments come from a context that is disposed when the method
    /// returns, so edits to them are not saved unless they are passed back through a save method.
    /// </summary>
    public static async Task<LocalOrder?> GetOrderAsync(Guid orderId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        return await db.Orders
            .Include(o => o.Payments)
            .FirstOrDefaultAsync(o => o.OrderId == orderId);
    }

    public static async Task<List<LocalOrder>> GetPendingOrdersAsync()
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        return await db.Orders
            .Include(o => o.Payments)
            .Where(o => !o.PostedToCloud)
            .ToListAsync();
    }

    // ==================== PAYMENTS ====================

    public static async Task SavePaymentAsync(Guid correlationId, Guid orderId, byte[] paymentData, double amount)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        // For an existing correlation id only the data and amount are replaced; OrderId and Status
        // keep their values, so a confirmed payment stays confirmed.
        var existing = await db.Payments.FindAsync(correlationId);
        if (existing != null)
        {
            existing.PaymentData = paymentData;
            existing.Amount = amount;
        }
        else
        {
            // New payments start as Pending, which is the status GetPendingPaymentsAsync selects.
            db.Payments.Add(new LocalPayment
            {
                CorrelationId = correlationId,
                OrderId = orderId,
                PaymentData = paymentData,
                Amount = amount,
                Status = PaymentStatus.Pending
            });
        }
        await db.SaveChangesAsync();
    }

    public static async Task ConfirmPaymentAsync(Guid correlationId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        var payment = await db.Payments.FindAsync(correlationId);
        if (payment != null)
        {
            payment.Status = PaymentStatus.Confirmed;
            await db.SaveChangesAsync();
        }
    }

    public static async Task DeletePaymentAsync(Guid correlationId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        var payment = await db.Payments.FindAsync(correlationId);
        if (payment != null)
        {
            db.Payments.Remove(payment);
            await db.SaveChangesAsync();
        }
    }

    /// <summary>
    /// Returns payments that are still Pending, that is, not yet passed to ConfirmPaymentAsync; the
    /// linked order is not loaded here.
    /// </summary>
    public static async Task<List<LocalPayment>> GetPendingPaymentsAsync()
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        return await db.Payments
            .Where(p => p.Status == PaymentStatus.Pending)
            .ToListAsync();
    }

    public static async Task<LocalPayment?> GetPaymentAsync(Guid correlationId)
    {
        EnsureInitialized();
        await using var db = new LocalStorageDbContext();

        return await db.Payments.FindAsync(correlationId);
    }
}
