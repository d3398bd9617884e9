/*
 * Entity for one row of the Payments table; the nullable OrderId lets a payment be stored with no
 * order.
 */
using System.ComponentModel.DataAnnotations;
using Elvelix.Data.Enums;

namespace Elvelix.Data.Model;

/// <summary>A payment kept locally, optionally linked to an order.</summary>
public class LocalPayment
{
    [Key]
    public Guid CorrelationId { get; set; }
    public Guid? OrderId { get; set; }
    public LocalOrder? Order { get; set; }
    public byte[] PaymentData { get; set; } = Array.Empty<byte>();
    public double Amount { get; set; }
    public PaymentStatus Status { get; set; }
    /// <summary>
    /// Defaults to local time, not UTC, when the object is constructed.
    /// </summary>
    public DateTime CreatedAt { get; set; } = DateTime.Now;
}
