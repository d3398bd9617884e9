using System.ComponentModel.DataAnnotations;

namespace Elvelix.Data.Model;

/// <summary>An order kept locally until it is posted to the cloud.</summary>
public class LocalOrder
{
    [Key]
    public Guid OrderId { get; set; }
    public byte[] OrderData { get; set; } = Array.Empty<byte>();
    public byte[] OrderLines { get; set; } = Array.Empty<byte>();
    public bool PostedToCloud { get; set; }
    public List<LocalPayment> Payments { get; set; } = new();
}
