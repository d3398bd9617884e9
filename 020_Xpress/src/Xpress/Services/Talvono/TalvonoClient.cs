using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xpress.Services.Talvono
{
    /// <summary>
    /// The Talvono checkout service: each call is JSON posted to its path under the address from the
    /// setting TalvonoApi, with the app id and secret as basic credentials. A refused call comes back
    /// as a response with Success false and the HTTP status as its result code; no answer at all,
    /// with result code 0.
    /// </summary>
    public class TalvonoClient
    {
        private readonly HttpClient _http;
        private readonly Uri _api;
        private readonly AuthenticationHeaderValue _authorization;

        public TalvonoClient(string secret, string appId, string api, HttpClient http)
        {
            _http = http;
            _api = new Uri((api ?? "").TrimEnd('/') + "/");
            _authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(appId + ":" + secret)));
        }

        public Task<InsertCartResponse> InsertCartAsync(InsertCartRequest request, CancellationToken ct) =>
            Post<InsertCartResponse>("Checkout/InsertCart", request, ct);

        /// <summary>Hands the cart the customer's identifier, or, once asked for, the SMS code.</summary>
        public Task<PaymentResponse> ConfirmCartAsync(string transactionId, string identifier, CancellationToken ct) =>
            Post<PaymentResponse>("Checkout/ConfirmCart", new { TransactionId = transactionId, Identifier = identifier }, ct);

        public Task<PaymentResponse> CheckCartAsync(string transactionId, CancellationToken ct) =>
            Post<PaymentResponse>("Checkout/CheckCart", new { TransactionId = transactionId }, ct);

        public Task<PaymentResponse> CancelCartAsync(string transactionId, CancellationToken ct) =>
            Post<PaymentResponse>("Checkout/CancelCart", new { TransactionId = transactionId }, ct);

        private async Task<T> Post<T>(string path, object body, CancellationToken ct) where T : PaymentResponse, new()
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(_api, path))
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            request.Headers.Authorization = _authorization;
            try
            {
                using var response = await _http.SendAsync(request, ct);
                var text = await response.Content.ReadAsStringAsync(ct);
                if (!response.IsSuccessStatusCode)
                    return new T { Success = false, ResultCode = (int)response.StatusCode, Message = response.ReasonPhrase };
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (HttpRequestException e)
            {
                // No answer: reported as an error that ends the flow, with the reason to show.
                return new T { Success = false, Message = e.Message };
            }
        }

        public class InsertCartItemRequest
        {
            public string ProductNo { get; set; }
            public string Name { get; set; }
        }

        public class InsertCartRequest
        {
            public decimal Amount { get; set; }
            public string Reference { get; set; }
            public string CustomerId { get; set; }
            public string Description { get; set; }
            public List<InsertCartItemRequest> CartItemRequests { get; set; }
        }

        /// <summary>
        /// Every answer: Success, a result code (10201: the cart was cancelled; 4xx: the call was
        /// refused, e.g. a wrong SMS code), a message to show, and whether the cart is paid. While
        /// the cart is open the message tells its state.
        /// </summary>
        public class PaymentResponse
        {
            public bool Success { get; set; }
            public int ResultCode { get; set; }
            public string Message { get; set; }
            public bool PaymentSuccessful { get; set; }
            public PaymentInfoResponse PaymentInfo { get; set; }

            [JsonIgnore]
            public ResultCodeValue ResultCodeValue => new(this);
        }

        public class InsertCartResponse : PaymentResponse
        {
            public string TransactionId { get; set; }
            public int? ProcessCartCheckIntervalMiliseconds { get; set; }
        }

        public class PaymentInfoResponse
        {
            public decimal Amount { get; set; }
            public string ReferenceNumber { get; set; }
        }

        /// <summary>What an answer means for the payment flow.</summary>
        public readonly struct ResultCodeValue
        {
            private readonly PaymentResponse _r;
            public ResultCodeValue(PaymentResponse response) => _r = response;

            public bool IsPaymentCompleted => _r.PaymentSuccessful;
            public bool IsCancelled => _r.ResultCode == 10201;
            public bool IsClientError => _r.ResultCode >= 400 && _r.ResultCode < 500;
            public bool IsError => !_r.Success && !IsClientError && !IsCancelled;
            /// <summary>The cart is over: paid, cancelled or failed.</summary>
            public bool IsTerminal => IsPaymentCompleted || IsCancelled || IsError;
            /// <summary>The customer was sent an SMS code that the cashier types in to pay the cart.</summary>
            public bool ConfirmInSms => _r.Success && !_r.PaymentSuccessful && _r.Message == "WaitingForSms";
        }
    }

    /// <summary>
    /// One Talvono payment: the cart is made and given the customer's identifier, then watched in the
    /// background until it is over, each answer reported to progress. Cancelling the token cancels
    /// the cart.
    /// </summary>
    public class TalvonoPaymentProcessor
    {
        private readonly TalvonoClient _client;

        public TalvonoPaymentProcessor(TalvonoClient client) => _client = client;

        /// <summary>Returns the cart once it waits for the customer, or null when it could not be made.</summary>
        public async Task<TalvonoClient.InsertCartResponse> StartPaymentAsync(TalvonoClient.InsertCartRequest request,
            CancellationToken ct, IProgress<TalvonoClient.PaymentResponse> progress)
        {
            var cart = await _client.InsertCartAsync(request, ct);
            if (!cart.Success)
            {
                progress.Report(cart);
                return null;
            }
            var confirm = await _client.ConfirmCartAsync(cart.TransactionId, request.CustomerId, ct);
            progress.Report(confirm);
            if (!confirm.ResultCodeValue.IsTerminal && !confirm.ResultCodeValue.IsClientError)
                _ = WatchAsync(cart, ct, progress);
            return cart;
        }

        /// <summary>Pays the cart with the SMS code the customer was sent.</summary>
        public Task<TalvonoClient.PaymentResponse> ConfirmAsync(string transactionId, string code, CancellationToken ct) =>
            _client.ConfirmCartAsync(transactionId, code, ct);

        private async Task WatchAsync(TalvonoClient.InsertCartResponse cart, CancellationToken ct, IProgress<TalvonoClient.PaymentResponse> progress)
        {
            var interval = TimeSpan.FromMilliseconds(cart.ProcessCartCheckIntervalMiliseconds ?? 1000);
            try
            {
                while (true)
                {
                    await Task.Delay(interval, ct);
                    var status = await _client.CheckCartAsync(cart.TransactionId, ct);
                    progress.Report(status);
                    if (status.ResultCodeValue.IsTerminal || status.ResultCodeValue.IsClientError)
                        return;
                }
            }
            catch (OperationCanceledException)
            {
                progress.Report(await _client.CancelCartAsync(cart.TransactionId, CancellationToken.None));
            }
        }
    }
}
