using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PosExecutable.Models;

namespace Xpress.Controls.Payment
{
    /// <summary>
    /// The Gift2Wallet card service: the till signs in with the partner account (settings
    /// G2WPartnerEmail/Pass), or the customer account (G2WCustomerEmail/Pass) when asCustomer, and
    /// then tops up sold cards, sets their expiry and takes payments from them. APIBaseURL is where
    /// the service answers.
    /// </summary>
    public class GiftToWallet
    {
        public static string APIBaseURL = "https://api.gift2wallet.example/";
        public const string ExpiryUpdated = "Expiry Date updated successfully.";

        private readonly HttpClient _http = new();
        private readonly string _email, _password;
        private readonly int _years;
        private string _token;

        public GiftToWallet(bool asCustomer, MainControlViewModel vm)
        {
            _email = asCustomer ? vm.Config.G2WCustomerEmail : vm.Config.G2WPartnerEmail;
            _password = asCustomer ? vm.Config.G2WCustomerPass : vm.Config.G2WPartnerPass;
            _years = vm.Config.G2WNrOfYears;
        }

        /// <summary>Sets a sold card to expire G2WNrOfYears from today; ExpiryUpdated when done, else why not.</summary>
        public async Task<string> SetExpDate(string cardNumber)
        {
            var (ok, body) = await Send(HttpMethod.Put, $"cards/{cardNumber}/expiry", new { expiry = DateTime.Today.AddYears(_years).ToString("yyyy-MM-dd") });
            return ok ? ExpiryUpdated : (string)body["message"];
        }

        /// <summary>Puts the amount on the card; the service's transaction id, or "" when refused.</summary>
        public async Task<string> Topup(string cardNumber, long amount)
        {
            var (ok, body) = await Send(HttpMethod.Post, $"cards/{cardNumber}/topup", new { amount });
            return ok ? (string)body["transactionId"] ?? "" : "";
        }

        /// <summary>Takes a payment from the card. Brand is the card's brand (it picks the account the payment is booked to).</summary>
        public async Task<(bool Ok, string Brand, string Message)> Redeem(string cardNumber, double amount)
        {
            var (ok, body) = await Send(HttpMethod.Post, $"cards/{cardNumber}/redeem", new { amount });
            return (ok, (string)body["brand"], (string)body["message"]);
        }

        private async Task<(bool, JObject)> Send(HttpMethod method, string path, object content)
        {
            try
            {
                if (_token == null)
                {
                    var (signedIn, login) = await Call(HttpMethod.Post, "auth/login", new { email = _email, password = _password });
                    if (!signedIn) return (false, login);
                    _token = (string)login["token"];
                }
                return await Call(method, path, content);
            }
            catch (HttpRequestException e)
            {
                return (false, new JObject { ["message"] = e.Message });
            }
        }

        private async Task<(bool, JObject)> Call(HttpMethod method, string path, object content)
        {
            using var request = new HttpRequestMessage(method, new Uri(new Uri(APIBaseURL.TrimEnd('/') + "/"), path))
            {
                Content = new StringContent(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json")
            };
            if (_token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token);
            using var response = await _http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            var body = text.StartsWith("{") ? JObject.Parse(text) : new JObject { ["message"] = response.ReasonPhrase };
            return (response.IsSuccessStatusCode, body);
        }
    }
}
