/*
 * Define the JSON bodies exchanged with the cart service: a request type for inserting,
 * confirming, checking and cancelling a cart, and a response type for each, every response sharing
 * the ServiceResult fields. The TransactionId returned by InsertCart is what each later request
 * carries.
 */
using System.Collections.Generic;

namespace Elterex.Pay.Pos.Services.Contracts
{
    /// <summary>
    /// Every response carries Success, a result code (10201: the cart was cancelled) and a
    /// message to show.
    /// </summary>
    class ServiceResult
    {
        public bool Success { get; set; }
        public int ResultCode { get; set; }
        public string Message { get; set; }
    }

    class InsertCartItemRequest
    {
        public string ProductNo { get; set; }
        public string Name { get; set; }
    }

    class InsertCartRequest
    {
        public decimal Amount { get; set; }
        public string Reference { get; set; }
        public string LocationId { get; set; }
        public string RegisterId { get; set; }
        /// <summary>
        /// Sent as the list given; InsertCart does not fill or check it.
        /// </summary>
        public List<InsertCartItemRequest> CartItemRequests { get; set; }
    }

    class InsertCartResponse : ServiceResult
    {
        public string TransactionId { get; set; }
        public string AnnouncementMessage { get; set; }
        /// <summary>
        /// Nullable, so the service may leave out the polling interval and the caller then has to
        /// choose one of its own.
        /// </summary>
        public int? ProcessCartCheckIntervalMiliseconds { get; set; }
    }

    class ConfirmCartRequest
    {
        public string TransactionId { get; set; }
        public string Identifier { get; set; }
    }

    class ConfirmCartResponse : ServiceResult
    {
        public bool PaymentSuccessful { get; set; }
        /// <summary>
        /// Typed as object, so Json.NET fills it with whatever JSON the service sends, such as a
        /// JObject, without a fixed shape.
        /// </summary>
        public object PaymentInfo { get; set; }
    }

    class CheckCartRequest
    {
        public string TransactionId { get; set; }
    }

    /// <summary>
    /// Same shape as ConfirmCartResponse, so a polling answer carries PaymentSuccessful and
    /// PaymentInfo too.
    /// </summary>
    class CheckCartResponse : ConfirmCartResponse
    {
    }

    class CancelCartRequest
    {
        public string TransactionId { get; set; }
    }

    class CancelCartResponse : ServiceResult
    {
    }
}
