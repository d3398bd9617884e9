/*
 * Signs the till in to the Pei service and sends each sale to it as a direct order. LoginAsync
 * stores the bearer token that CreateOrderDirectAsync then attaches to every order it posts, so
 * login comes first. Both calls build their addresses from the static APIBaseURL through Url. An
 * HttpRequestException becomes a false result rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xpress.Services.Pei
{
    /// <summary>
    /// The Pei payment service: the till signs in with its client id and secret (settings PeiClientId,
    /// PeiClientSecret) for a bearer token, then sends each sale as a direct order the customer's
    /// barcode pays. APIBaseURL is where the service answers.
    /// </summary>
    public class PeiClient
    {
        public static string APIBaseURL = "https://api.pei.example/";

        private readonly HttpClient _http;
        private string _token;

        public PeiClient(HttpClient http) => _http = http;

        /// <summary>True when the service gave the till a token.</summary>
        public async Task<bool> LoginAsync(PeiParams login)
        {
            // The client id and secret go form-encoded in the body of a client_credentials grant,
            // not in a header.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "client_credentials", ["client_id"] = login.ClientId, ["client_secret"] = login.ClientSecret
            });
            try
            {
                using var response = await _http.PostAsync(Url("auth/token"), form);
                if (!response.IsSuccessStatusCode) return false;
                // The token is read from the access_token field of the JSON answer; a missing
                // field leaves it null, so the method returns false.
                _token = (string)JObject.Parse(await response.Content.ReadAsStringAsync())["access_token"];
                return !string.IsNullOrEmpty(_token);
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        /// <summary>The order is paid when the service accepts it; its answer's message is shown either way.</summary>
        public async Task<PeiOperationResponse> CreateOrderDirectAsync(DirectOrderForm order)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, Url("orders/direct"))
            {
                Content = new StringContent(JsonConvert.SerializeObject(order), Encoding.UTF8, "application/json")
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token);
            try
            {
                using var response = await _http.SendAsync(request);
                var text = await response.Content.ReadAsStringAsync();
                // A body that does not start with "{" (empty, plain text or an HTML error page) is
                // read as an empty object, so the message falls back to the HTTP reason phrase: a
                // 502 with an HTML page gives "Bad Gateway".
                var body = text.StartsWith("{") ? JObject.Parse(text) : new JObject();
                // The orderId becomes the reference only on a success status; a refused order
                // keeps the service's message but has no reference.
                return new PeiOperationResponse(response.IsSuccessStatusCode, (string)body["message"] ?? response.ReasonPhrase,
                    response.IsSuccessStatusCode ? (string)body["orderId"] : null);
            }
            catch (HttpRequestException e)
            {
                // No answer at all: the order is reported as not accepted, with the exception's
                // message and no reference.
                return new PeiOperationResponse(false, e.Message);
            }
        }

        private static Uri Url(string path) => new(new Uri(APIBaseURL.TrimEnd('/') + "/"), path);

        public record PeiParams(string ClientId, string ClientSecret);

        public record PeiOperationResponse(bool IsSuccess, string Message, string Reference = null);

        public class ItemForm
        {
            public string Name { get; set; }
            public decimal Quantity { get; set; }
            public decimal UnitPrice { get; set; }
            public decimal Amount { get; set; }
        }

        public class DirectOrderForm
        {
            public int MerchantId { get; set; }
            public string Barcode { get; set; }
            public decimal Amount { get; set; }
            public string Reference { get; set; }
            public List<ItemForm> Items { get; set; }

            /// <summary>
            /// The items are copied into a new list; null items leave Items null.
            /// </summary>
            public static DirectOrderForm CreateDefault(int merchantId, string barcode, decimal amount, string reference,
                IEnumerable<ItemForm> items) =>
                new() { MerchantId = merchantId, Barcode = barcode, Amount = amount, Reference = reference, Items = items?.ToList() };
        }
    }
}
