/*
 * Wraps one LocalStorageDbContext for the whole lifetime of the service to insert, update and
 * query offline orders and payments, returning booleans for most outcomes. The constructor applies
 * migrations before any call, and Dispose releases the context. Because every method shares this
 * one context and its change tracker, an entity left in a failed state would be sent again by the
 * next SaveChangesAsync. That is why the payment insert detaches its failed entries.
 */
using Microsoft.EntityFrameworkCore;
using Elvelix.Data.Context;
using Elvelix.Data.Enums;

namespace Elvelix.Data.Services;

/// <summary>
/// Service for managing local offline storage using SQLite with EF Core.
/// </summary>
public class LocalStorageService : ILocalStorageService, IDisposable
{
    private readonly LocalStorageDbContext _context;

    public LocalStorageService(string? dbPath = null)
    {
        _context = new LocalStorageDbContext(dbPath);
        // Applies pending migrations, creating the database file if needed, before the first
        // query.
        _context.Database.Migrate();
    }

    public async Task<bool> InsertOrderAsync(Guid orderId, byte[] orderData, byte[] orderLines)
    {
        try
        {
            // Check if already exists
            var exists = await _context.Orders.AnyAsync(o => o.OrderId == orderId);
            // An existing order counts as success and its stored data is left unchanged, so
            // repeated inserts of the same id are idempotent.
            if (exists)
            {
                return true;
            }

            var order = new Model.LocalOrder
            {
                OrderId = orderId,
                OrderData = orderData,
                OrderLines = orderLines
            };

            _context.Orders.Add(order);
            // True only when at least one row was written.
            return await _context.SaveChangesAsync() > 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[LocalStorage] InsertOrderAsync FAILED: {ex.Message}");
            return false;
        }
    }

    public async Task<bool> InsertPaymentAsync(Guid? orderId, Guid correlationId, double amount, byte[] paymentData)
    {
        try
        {
            var payment = new Model.LocalPayment
            {
                OrderId = orderId,
                CorrelationId = correlationId,
                Amount = amount,
                PaymentData = paymentData,
                Status = PaymentStatus.Pending
            };

            _context.Payments.Add(payment);
            return await _context.SaveChangesAsync() > 0;
        }
        catch (Exception ex)
        {
            var inner = ex.InnerException?.Message ?? "(no inner)";
            Console.WriteLine($"[LocalStorage] InsertPaymentAsync FAILED: {ex.Message} | Inner: {inner}");
            // Detaches every payment still in the Added state, so a rejected insert, such as one
            // whose correlation id is already stored, is not sent again by a later save on this
            // shared context.
            foreach (var entry in _context.ChangeTracker.Entries<Model.LocalPayment>()
                         .Where(e => e.State == EntityState.Added).ToList())
            {
                entry.State = EntityState.Detached;
            }
            return false;
        }
    }

    public async Task<bool> MarkOrderAsPostedAsync(string orderId)
    {
        // Takes the id as text; a string that does not parse, or an id with no stored order,
        // yields false.
        if (!Guid.TryParse(orderId, out var id)) return false;

        var order = await _context.Orders.FindAsync(id);
        if (order == null) return false;

        order.PostedToCloud = true;
        // Setting the flag to the value it already holds leaves no change to save, so an order
        // that was already posted also returns false.
        return await _context.SaveChangesAsync() > 0;
    }

    public async Task<bool> ConfirmPaymentAsync(Guid correlationId)
    {
        var payment = await _context.Payments.FindAsync(correlationId);
        if (payment == null) return false;

        payment.Status = PaymentStatus.Confirmed;
        return await _context.SaveChangesAsync() > 0;
    }

    public async Task<bool> DeletePaymentAsync(Guid correlationId)
    {
        var payment = await _context.Payments.FindAsync(correlationId);
        // A missing payment is treated as already deleted and reports success.
        if (payment == null) return true;

        _context.Payments.Remove(payment);
        return await _context.SaveChangesAsync() > 0;
    }

    public async Task<List<Model.LocalPayment>> GetPendingPaymentsAsync()
    {
        // Each payment's Order is loaded, and it is null for payments stored without an order.
        return await _context.Payments
            .Where(p => p.Status == PaymentStatus.Pending)
            .Include(p => p.Order)
            .ToListAsync();
    }

    public void Dispose()
    {
        _context.Dispose();
    }
}
