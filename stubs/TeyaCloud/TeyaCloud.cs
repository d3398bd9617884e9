// Stands in for the Teya POS-Link cloud (api host) and its sign-in host (id host) at once: plain
// HTTP on 127.0.0.1, compact JSON. One store with its terminals; bearer access tokens that the
// refresh-token grant renews. A payment request is made from what is sent and is paid when it is
// looked up after the card wait, unless cancelled before; a refund takes what is left of a paid one.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TeyaCloud
{
    public sealed class TeyaCloud : IDisposable
    {
        private readonly HttpListener listener = new();
        private readonly string storeId;
        private readonly string[] terminals;
        private readonly TimeSpan cardWait;
        private readonly ConcurrentDictionary<string, Payment> payments = new();
        private int number = 1000;

        private sealed class Payment
        {
            public JsonObject Body;
            public DateTime Created;
            public int Refunded;
        }

        public string BaseUrl { get; }
        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }

        /// <summary>"METHOD path" of every request, in order.</summary>
        public ConcurrentQueue<string> Received { get; } = new();

        public TeyaCloud(string storeId, string[] terminals, string accessToken, string refreshToken, TimeSpan cardWait)
        {
            (this.storeId, this.terminals, AccessToken, RefreshToken, this.cardWait) = (storeId, terminals, accessToken, refreshToken, cardWait);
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
                var req = ctx.Request;
                string body = await new StreamReader(req.InputStream, Encoding.UTF8).ReadToEndAsync();
                Received.Enqueue(req.HttpMethod + " " + req.Url.AbsolutePath);
                var (code, reply) = Answer(req.HttpMethod, req.Url.AbsolutePath, req.QueryString["terminal_id"], req.Headers["Authorization"] ?? "", body);
                var bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
                ctx.Response.StatusCode = code;
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(bytes);
                ctx.Response.Close();
            }
        }

        private static (int, JsonNode) Fault(int status, string code, string text) => (status, new JsonObject { ["code"] = code, ["description"] = text });

        private (int, JsonNode) Answer(string method, string path, string terminalId, string auth, string body)
        {
            if (path == "/oauth/v2/oauth-token")
            {
                var form = body.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
                // Any Basic credentials pass here, since only the prefix is checked, so the client
                // id and secret are never compared with anything. An OAuth 2.0 token endpoint
                // authenticates the client named in that header before it honours a refresh token.
                if (!auth.StartsWith("Basic ") || form["grant_type"] != "refresh_token" || form["refresh_token"] != RefreshToken)
                    return (400, new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Unknown refresh token" });
                (AccessToken, RefreshToken) = (Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"));
                return (200, new JsonObject { ["token_type"] = "Bearer", ["access_token"] = AccessToken, ["refresh_token"] = RefreshToken, ["scope"] = "poslink", ["expires_in"] = 3600 });
            }
            // Only a refresh replaces AccessToken, so a token stays good for as long as it is
            // used. The expires_in of 3600 sent above is not enforced here, whereas under OAuth
            // 2.0 it is the token's lifetime in seconds, after which the token is refused.
            if (auth != "Bearer " + AccessToken)
                return Fault(401, "API_AUTH_REQUIRED", "The access token is missing or has expired");
            var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string now = DateTime.UtcNow.ToString("o");
            switch (method, string.Join('/', parts.Skip(2).Take(1)), parts.Length)
            {
                case ("GET", "stores", 3):
                    return (200, new JsonObject { ["stores"] = new JsonArray(new JsonObject { ["id"] = storeId, ["name"] = "Store " + storeId, ["address"] = new JsonObject { ["city"] = "Reykjavík", ["country"] = "IS", ["street_address_line_1"] = "Laugavegur 1", ["street_address_line_2"] = null, ["zipcode"] = "101" } }) });
                case ("GET", "stores", 5) when parts[3] == storeId:
                    return (200, new JsonObject { ["terminals"] = new JsonArray(terminals.Select((t, i) => (JsonNode)new JsonObject { ["terminal_id"] = t, ["terminal_name"] = "Till " + (i + 1), ["serial_number"] = "S" + t }).ToArray()) });
                case ("POST", "payment-requests", 3):
                    var sent = JsonNode.Parse(body).AsObject();
                    if ((string)sent["store_id"] != storeId || !terminals.Contains(terminalId) || (string)sent["terminal_id"] != terminalId)
                        return Fault(404, "NOT_FOUND", "No such store or terminal");
                    var pr = new JsonObject { ["payment_request_id"] = Guid.NewGuid().ToString(), ["requested_amount"] = sent["requested_amount"].DeepClone(), ["status"] = "IN_PROGRESS", ["transaction_type"] = (string)sent["transaction_type"], ["created_at"] = now, ["updated_at"] = now,
                        ["source_reference_id"] = (string)sent["source_reference_id"], ["merchant_reference"] = (string)sent["merchant_reference"], ["epos_instance_id"] = (string)sent["epos_instance_id"], ["terminal_id"] = terminalId, ["store_id"] = storeId };
                    payments[(string)pr["payment_request_id"]] = new Payment { Body = pr, Created = DateTime.UtcNow };
                    return (201, pr.DeepClone());
                case (_, "payment-requests", 4):
                    if (!payments.TryGetValue(parts[3], out var p))
                        return Fault(404, "NOT_FOUND", "No such payment request");
                    lock (p)
                    {
                        string status = (string)p.Body["status"];
                        if (method == "PATCH")
                        {
                            if (status != "IN_PROGRESS")
                                return Fault(409, "INVALID_STATE", "The payment request is " + status);
                            p.Body["status"] = "CANCELLED";
                            p.Body["updated_at"] = now;
                            return (200, new JsonObject { ["payment_request_id"] = parts[3], ["status"] = "CANCELLING", ["updated_at"] = now });
                        }
                        if (status == "IN_PROGRESS" && DateTime.UtcNow - p.Created >= cardWait)
                        {
                            int n = Interlocked.Increment(ref number);
                            p.Body["status"] = "SUCCESSFUL";
                            p.Body["updated_at"] = now;
                            p.Body["status_reason"] = null;
                            p.Body["gateway_payment_id"] = "GP" + n;
                            p.Body["transaction_id"] = "T" + n;
                            p.Body["metadata"] = new JsonObject { ["payment_method_details"] = new JsonObject { ["card"] = new JsonObject { ["last4"] = "0641", ["brand"] = "Visa", ["bin"] = "444442", ["apn"] = "Visa Debit" },
                                ["entry_mode"] = "CONTACTLESS", ["verification_method"] = "NONE", ["application_id"] = "A0000000031010", ["response_code"] = "00", ["authorisation_code"] = "A" + n } };
                        }
                        return (200, p.Body.DeepClone());
                    }
                case ("POST", "refunds", 3):
                    var r = JsonNode.Parse(body);
                    var paid = payments.Values.FirstOrDefault(x => (string)x.Body["gateway_payment_id"] == (string)r["gateway_payment_id"]);
                    if (paid == null)
                        return Fault(404, "NOT_FOUND", "No such payment");
                    int amount = (int)r["amount"];
                    lock (paid)
                    {
                        if (amount <= 0 || paid.Refunded + amount > (int)paid.Body["requested_amount"]["amount"])
                            return Fault(422, "REFUND_EXCEEDS_PAYMENT", "More than is left of the payment");
                        paid.Refunded += amount;
                    }
                    return (201, new JsonObject { ["id"] = Guid.NewGuid().ToString(), ["amounts"] = new JsonObject { ["total_amount"] = amount, ["currency"] = (string)paid.Body["requested_amount"]["currency"] },
                        ["gateway_payment_id"] = (string)r["gateway_payment_id"], ["transaction_id"] = "R" + Interlocked.Increment(ref number), ["status"] = "SUCCESSFUL", ["created_at"] = now });
            }
            return Fault(404, "NOT_FOUND", "No such resource");
        }
    }
}
