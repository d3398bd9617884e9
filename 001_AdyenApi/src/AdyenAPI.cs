using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using TeyaApi;
using VerifoneApi.PointResources;

namespace AdyenApi
{
    /// <summary>
    /// The cloud terminal API: a payment, refund or abort is a SaleToPOIRequest posted to /sync,
    /// answered with the terminal's SaleToPOIResponse when it is over; /connectedTerminals lists a
    /// merchant's terminals. Failures are kept in status, in TeyaPOSLinkAPI's shape.
    /// </summary>
    public class AdyenAPI
    {
        public static string APIBaseURL = "https://terminal-api-live.adyen.com";
        static readonly HttpClient client = new HttpClient();
        readonly string apiKey, poiId, saleId;
        string serviceId;
        Saletopoiresponse saleResponse;
        public TeyaPOSLinkAPI.TeyaStatus status = new TeyaPOSLinkAPI.TeyaStatus { error = new TeyaPOSLinkAPI.TeyaError() };
        public Connectedterminals storeterminals;
        public Additionaldata additionalSaleinfo;
        public string merchantId;
        public TransactionType _transactionType;

        /// <summary>The till's API key is its ValitorAuth and its terminal (POIID) its TerminalId; saleId names the till.</summary>
        public AdyenAPI(dynamic posinfo, string saleId)
        {
            apiKey = posinfo.ValitorAuth;
            poiId = posinfo.TerminalId;
            this.saleId = saleId;
            merchantId = (string)Globals.Api?.CompanyEntity?.GetUserField("AdyenMerchantId");
            status.Clear();
        }

        public bool IsPayClientConfigured() => !string.IsNullOrEmpty(apiKey) && !string.IsNullOrEmpty(poiId);

        /// <summary>Returns when the list is in, as the pairing window reads it straight after.</summary>
        public void getStoreTerminals(string merchantAccount)
        {
            storeterminals = PostAsync("/connectedTerminals", new { merchantAccount }).GetAwaiter().GetResult()?.ToObject<Connectedterminals>();
        }

        /// <summary>Amounts come in whole units, as the request carries them.</summary>
        public Task<Saletopoiresponse> createPaymentReq(long? amount, string reference, string currency) => Pay(amount, reference, currency, "Normal", null);
        public Task<Saletopoiresponse> createRefundReq(long? amount, string reference, string currency) => Pay(amount, reference, currency, "Refund", null);
        public Task<Saletopoiresponse> createMOTOPaymentReq(long? amount, string reference, string currency) => Pay(amount, reference, currency, "Normal", "shopperInteraction=Moto");

        async Task<Saletopoiresponse> Pay(long? amount, string reference, string currency, string paymentType, string acquirerData)
        {
            saleResponse = null;
            additionalSaleinfo = null;
            serviceId = Globals.GetRandomAlphanumericId();
            var r = await Send("Payment", serviceId, "PaymentRequest", new
            {
                SaleData = new { SaleTransactionID = new { TransactionID = reference, TimeStamp = DateTime.UtcNow }, SaleToAcquirerData = acquirerData },
                PaymentTransaction = new { AmountsReq = new { Currency = currency, RequestedAmount = amount } },
                PaymentData = new { PaymentType = paymentType }
            });
            var extra = r?.PaymentResponse?.Response?.AdditionalResponse;
            if (!string.IsNullOrEmpty(extra))
                additionalSaleinfo = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(extra)))["additionalData"]?.ToObject<Additionaldata>();
            return saleResponse = r;
        }

        /// <summary>Asks the terminal to stop the payment under way; that payment's own answer then tells how it ended.</summary>
        public Task<Saletopoiresponse> cancelPaymentReq() => Send("Abort", Globals.GetRandomAlphanumericId(), "AbortRequest",
            new { AbortReason = "MerchantAbort", MessageReference = new { MessageCategory = "Payment", SaleID = saleId, ServiceID = serviceId } });

        /// <summary>
        /// How the last payment ended: "Success", else its error condition (Cancel, Aborted, Busy…);
        /// the error met when no answer came; "" while it is under way.
        /// </summary>
        public Task<string> getPaymentReqInfo()
        {
            var r = saleResponse?.PaymentResponse?.Response;
            return Task.FromResult(r == null ? status.error.error ?? "" : r.Result == "Success" ? r.Result : r.ErrorCondition ?? r.Result);
        }

        async Task<Saletopoiresponse> Send(string category, string id, string name, object body)
        {
            var header = new { ProtocolVersion = "3.0", MessageClass = "Service", MessageCategory = category, MessageType = "Request", SaleID = saleId, ServiceID = id, POIID = poiId };
            var res = await PostAsync("/sync", new { SaleToPOIRequest = new JObject { ["MessageHeader"] = JObject.FromObject(header), [name] = JObject.FromObject(body) } });
            return res?["SaleToPOIResponse"]?.ToObject<Saletopoiresponse>();
        }

        async Task<JObject> PostAsync(string path, object request)
        {
            status.Clear();
            try
            {
                var message = new HttpRequestMessage(HttpMethod.Post, APIBaseURL + path) { Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json") };
                message.Headers.Add("x-API-key", apiKey);
                using var res = await client.SendAsync(message).ConfigureAwait(false);
                var body = await res.Content.ReadAsStringAsync().ConfigureAwait(false);
                Globals.log4j.Log(path + " " + (int)res.StatusCode + " " + body, 3333, true);
                if (res.IsSuccessStatusCode)
                    return string.IsNullOrEmpty(body) ? null : JObject.Parse(body);
                status.code = ((int)res.StatusCode).ToString();
                status.error.error = res.ReasonPhrase;
                status.error.error_description = body;
            }
            catch (Exception e)
            {
                status.error.error = e.Message;
                status.error.error_description = e.ToString();
            }
            return null;
        }
    }
}
