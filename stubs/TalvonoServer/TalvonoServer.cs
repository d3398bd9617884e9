// Stand-in for the Talvono checkout server that 007_ElterexPayPos posts to (Checkout/InsertCart,
// ConfirmCart, CheckCart, CancelCart and Statistics/RegisterCall). It runs on 127.0.0.1, refuses
// calls without the app id and secret it was started with (HTTP 401), and keeps each cart's state
// from what it is sent: an ID or app code asks for an SMS code, which it makes and prints, and only
// that code then pays the cart; a phone number waits for the customer; a cancelled cart answers
// with code 10201. It plays the customer too, at Customer/<TransactionId> (no credentials): GET
// shows what the customer was sent (SmsCode for an SMS cart), POST confirms a phone cart.
// Start: dotnet run --project stubs/TalvonoServer -- [port=5080] [appId=pos] [secret=secret]
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Talvono;

public sealed class TalvonoServer : IDisposable
{
    private sealed class Cart { public decimal Amount; public string Reference, Identifier, SmsCode, State = "Created"; }

    private readonly HttpListener _listener = new();
    private readonly ConcurrentDictionary<string, Cart> _carts = new();
    private readonly string _authorization;

    public int Port { get; }

    /// <summary>Port 0 takes a free port.</summary>
    public TalvonoServer(int port, string appId, string secret)
    {
        _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(appId + ":" + secret));
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        _ = Task.Run(Serve);
    }

    public static void Main(string[] args)
    {
        using var server = new TalvonoServer(args.Length > 0 ? int.Parse(args[0]) : 5080,
            args.Length > 1 ? args[1] : "pos", args.Length > 2 ? args[2] : "secret");
        Console.WriteLine($"Talvono stand-in on http://127.0.0.1:{server.Port}/");
        Thread.Sleep(Timeout.Infinite);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); }
            catch { return; }
            using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
            var body = await reader.ReadToEndAsync();
            var path = ctx.Request.Url!.AbsolutePath.Trim('/');
            Console.WriteLine($"{path}: {body}");
            object reply = null;
            if (path.StartsWith("Customer/")) { if ((reply = Customer(path.Substring(9), ctx.Request.HttpMethod == "POST")) == null) ctx.Response.StatusCode = 404; }
            else if (ctx.Request.Headers["Authorization"] != _authorization) ctx.Response.StatusCode = 401;
            else if (path == "Statistics/RegisterCall") { }
            else if ((reply = Answer(path, JsonNode.Parse(body))) == null) ctx.Response.StatusCode = 404;
            if (reply != null)
            {
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply)));
            }
            ctx.Response.Close();
        }
    }

    private object Answer(string path, JsonNode request)
    {
        if (path == "Checkout/InsertCart")
        {
            var amount = (decimal?)request["Amount"] ?? 0;
            if (amount <= 0) return Refuse("Upphæð verður að vera hærri en 0.");
            var id = Guid.NewGuid().ToString("N");
            _carts[id] = new Cart { Amount = amount, Reference = (string)request["Reference"] };
            return new { Success = true, ResultCode = 200, TransactionId = id, ProcessCartCheckIntervalMiliseconds = 1000 };
        }
        if (!_carts.TryGetValue((string)request["TransactionId"] ?? "", out var cart))
            return path.StartsWith("Checkout/") ? Refuse("Karfa fannst ekki.") : null;
        lock (cart)
        {
            switch (path)
            {
                case "Checkout/ConfirmCart":
                    var identifier = (string)request["Identifier"] ?? "";
                    if (cart.State == "Created")
                    {
                        cart.Identifier = identifier;
                        cart.State = Regex.IsMatch(identifier, @"^(354)?[678]\d{6}$") ? "WaitingForCustomer" : "WaitingForSms";
                        if (cart.State == "WaitingForSms") cart.SmsCode = Random.Shared.Next(10000).ToString("D4");
                        Console.WriteLine(cart.SmsCode != null ? $"SMS to {identifier}: {cart.SmsCode}"
                            : $"{identifier} is asked to pay {cart.Amount}; the customer confirms: curl -d '' http://127.0.0.1:{Port}/Customer/{request["TransactionId"]}");
                    }
                    else if (cart.State == "WaitingForSms" && identifier == cart.SmsCode) cart.State = "Paid";
                    else return Refuse(cart.State == "WaitingForSms" ? "Rangur SMS kóði." : "Ekki er hægt að staðfesta körfuna.");
                    return Status(cart);
                case "Checkout/CheckCart":
                    return Status(cart);
                case "Checkout/CancelCart":
                    if (cart.State == "Paid") return Refuse("Karfan er þegar greidd.");
                    cart.State = "Canceled";
                    return Status(cart);
            }
        }
        return null;
    }

    private object Customer(string id, bool confirm)
    {
        if (!_carts.TryGetValue(id, out var cart)) return null;
        lock (cart)
        {
            if (confirm && cart.State != "WaitingForCustomer") return Refuse("Ekki er hægt að staðfesta körfuna.");
            if (confirm) cart.State = "Paid";
            return new { cart.Identifier, cart.Amount, cart.Reference, cart.SmsCode, cart.State };
        }
    }

    private static object Refuse(string message) => new { Success = false, ResultCode = 400, Message = message };

    private static object Status(Cart cart) => new
    {
        Success = true,
        ResultCode = cart.State == "Canceled" ? 10201 : 200,
        Message = cart.State == "Canceled" ? "Hætt var við greiðsluna." : cart.State,
        PaymentSuccessful = cart.State == "Paid",
        PaymentInfo = cart.State == "Paid" ? new { cart.Amount, cart.Reference, cart.Identifier } : null,
    };

    public void Dispose() => _listener.Close();
}
