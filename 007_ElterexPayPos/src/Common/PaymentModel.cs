using System.Collections.Generic;
using Elterex.Pay.Pos.Services.Contracts;

namespace Elterex.Pay.Pos.Common
{
    /// <summary>
    /// The payment the screen takes. CartUrl holds the transaction id of the cart once inserted.
    /// </summary>
    internal class PaymentModel
    {
        public decimal Amount { get; set; }
        public string AmountString => string.Format("{0:0.##} kr.", Amount);
        public string Reference { get; set; }
        public string LocationId { get; set; }
        public string RegisterId { get; set; }
        public List<InsertCartItemRequest> Items { get; set; } = new List<InsertCartItemRequest>();
        public string CartUrl { get; set; }
    }

    internal class PaymentResult
    {
        public bool Success { get; set; }
        public object Result { get; set; }
    }
}
