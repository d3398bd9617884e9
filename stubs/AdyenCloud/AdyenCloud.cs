// Stands in for the Adyen cloud terminal API and the card terminals behind it: plain HTTP on
// 127.0.0.1, an API key, one merchant account and its terminals. /connectedTerminals lists them;
// /sync takes a SaleToPOIRequest: a payment is answered after the card wait with a result made from
// it (amount, currency, reference, terminal, refund or not), a terminal already paying answers
// "Busy", and an abort in the wait ends the payment "Aborted".
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace AdyenCloud
{
    public sealed class AdyenCloud : IDisposable
    {
        private readonly HttpListener listener = new();
        private readonly string apiKey, merchantAccount;
        private readonly string[] terminals;
        private readonly TimeSpan cardWait;
        private readonly ConcurrentDictionary<string, (string ServiceID, CancellationTokenSource Abort)> paying = new();
        private int number = 5000;

        public string BaseUrl { get; }

        /// <summary>The message category (or path) of every request, in order.</summary>
        public ConcurrentQueue<string> Received { get; } = new();

        public AdyenCloud(string apiKey, string merchantAccount, string[] terminals, TimeSpan cardWait)
        {
            (this.apiKey, this.merchantAccount, this.terminals, this.cardWait) = (apiKey, merchantAccount, terminals, cardWait);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            _ = Task.Run(Serve);
        }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch { return; }
                _ = Task.Run(async () =>
                {
                    var body = JsonNode.Parse(await new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEndAsync());
                    var (code, reply) = ctx.Request.Headers["x-API-key"] != apiKey ? (401, new JsonObject { ["message"] = "Unauthorized" })
                        : ctx.Request.Url.AbsolutePath == "/connectedTerminals" ? Terminals(body) : await Sync(body["SaleToPOIRequest"]);
                    ctx.Response.StatusCode = code;
                    ctx.Response.ContentType = "application/json";
                    await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply?.ToJsonString() ?? ""));
                    ctx.Response.Close();
                });
            }
        }

        private (int, JsonNode) Terminals(JsonNode body)
        {
            Received.Enqueue("connectedTerminals");
            return (string)body["merchantAccount"] == merchantAccount
                ? (200, new JsonObject { ["uniqueTerminalIds"] = new JsonArray(terminals.Select(t => (JsonNode)t).ToArray()) })
                : (403, new JsonObject { ["message"] = "Not allowed for merchant account " + (string)body["merchantAccount"] });
        }

        private async Task<(int, JsonNode)> Sync(JsonNode req)
        {
            var header = req["MessageHeader"].DeepClone();
            string category = (string)header["MessageCategory"], poi = (string)header["POIID"];
            Received.Enqueue(category);
            if (category == "Abort")
            {
                if (paying.TryGetValue(poi, out var p) && p.ServiceID == (string)req["AbortRequest"]["MessageReference"]["ServiceID"])
                    p.Abort.Cancel();
                return (200, null);
            }
            header["MessageType"] = "Response";
            var pay = req["PaymentRequest"];
            var result = new JsonObject { ["Result"] = "Failure" };
            var answer = new JsonObject { ["SaleToPOIResponse"] = new JsonObject { ["MessageHeader"] = header, ["PaymentResponse"] = new JsonObject { ["Response"] = result } } };
            using var abort = new CancellationTokenSource();
            if (!terminals.Contains(poi))
                result["ErrorCondition"] = "NotFound";
            else if (!paying.TryAdd(poi, ((string)header["ServiceID"], abort)))
                result["ErrorCondition"] = "Busy";
            else
            {
                // The cardholder step is only a fixed wait, after which every payment that was not
                // aborted succeeds; on a real terminal the outcome depends on the card and the
                // customer.
                try { await Task.Delay(cardWait, abort.Token); }
                catch (OperationCanceledException) { result["ErrorCondition"] = "Aborted"; }
                paying.TryRemove(poi, out _);
                if (!abort.IsCancellationRequested)
                {
                    var amounts = pay["PaymentTransaction"]["AmountsReq"];
                    string n = Interlocked.Increment(ref number).ToString(), now = DateTime.Now.ToString("o");
                    // Every approved payment carries the same fixed card details whatever card is
                    // shown, and the authorised amount is the requested amount times 100 (12.50
                    // gives "1250"); a real terminal reports the card actually used.
                    var data = new JsonObject
                    {
                        ["authorisedAmountValue"] = ((long)((decimal)amounts["RequestedAmount"] * 100)).ToString(), ["authorisedAmountCurrency"] = (string)amounts["Currency"],
                        ["merchantReference"] = (string)pay["SaleData"]["SaleTransactionID"]["TransactionID"], ["tid"] = poi, ["mid"] = merchantAccount,
                        ["transactionType"] = (string)pay["PaymentData"]?["PaymentType"] == "Refund" ? "REFUND" : "GOODS_SERVICES",
                        ["pspReference"] = "PSP" + n, ["transactionReferenceNumber"] = n, ["authCode"] = "A" + n, ["AID"] = "A0000000031010", ["tc"] = "64C7A89FCAC1AE0E",
                        ["applicationLabel"] = "VISA DEBIT", ["cardType"] = "Visa Debit", ["cardBin"] = "444442", ["cardSummary"] = "0641", ["cardHolderVerificationMethodResults"] = "NoCVM",
                        ["posEntryMode"] = "CLESS_CHIP", ["iso8601TxDate"] = now, ["txdate"] = now[..10], ["txtime"] = now[11..19]
                    };
                    result["Result"] = "Success";
                    result["AdditionalResponse"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(new JsonObject { ["additionalData"] = data }.ToJsonString()));
                }
            }
            return (200, answer);
        }
    }
}
