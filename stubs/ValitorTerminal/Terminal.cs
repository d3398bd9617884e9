// Stands in for a Valitor card terminal's web link: HTTPS on 127.0.0.1 with a self-signed
// certificate made at start, a bearer key and a terminal id. POST transaction starts a sale for
// the amount sent; each GET of it gives one more status until the last, "done". Whether the card
// is approved is read from the amount, in the table below; the card read is one test card, and
// an approved sale carries its authorisation code.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ValitorTerminal
{
    public sealed class Terminal : IAsyncDisposable
    {
        /// <summary>The status value the terminal gives last, when a transaction is over.</summary>
        public const int Done = 1;

        /// <summary>Amounts whose whole krónur end in two digits listed here are not approved, for the reason given.</summary>
        public static readonly Dictionary<long, string> Refusals = new() { [51] = "Transaction Declined", [43] = "Card Blocked" };

        private WebApplication app;
        private readonly ConcurrentDictionary<string, Sale> sales = new();

        private sealed class Sale
        {
            public string TransType;
            public int Amount;
            public string[] Steps;
            public int Shown;
            public string Auth;
        }

        /// <summary>"127.0.0.1:port", as the till's ValitorAddress setting takes it.</summary>
        public string Address { get; private set; }

        public static async Task<Terminal> StartAsync(string auth, string tid)
        {
            using var key = ECDsa.Create();
            var req = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            req.CertificateExtensions.Add(san.Build());
            using var made = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            var cert = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);

            var b = WebApplication.CreateSlimBuilder();
            b.Logging.ClearProviders();
            b.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0, l => l.UseHttps(cert)));
            var t = new Terminal { app = b.Build() };
            t.app.Use((ctx, next) => ctx.Request.Headers.Authorization == "Bearer " + auth && ctx.Request.Query["tid"] == tid
                ? next(ctx) : Results.Unauthorized().ExecuteAsync(ctx));
            t.app.MapPost("/POSitiveWebLink/1.0.0/rest/transaction", t.Start);
            t.app.MapGet("/POSitiveWebLink/1.0.0/rest/transaction", t.Poll);
            await t.app.StartAsync();
            t.Address = new Uri(t.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First()).Authority;
            return t;
        }

        public async ValueTask DisposeAsync() => await app.DisposeAsync();

        private async Task<IResult> Start(HttpRequest request)
        {
            var body = await JsonDocument.ParseAsync(request.Body);
            var sale = new Sale
            {
                TransType = body.RootElement.GetProperty("transType").GetString(),
                Amount = (int)Math.Round(body.RootElement.GetProperty("amountTrans").GetDouble())
            };
            string outcome = Refusals.TryGetValue(sale.Amount / 100 % 100, out var refused) ? refused : "Transaction Approved";
            sale.Auth = Random.Shared.Next(1000000).ToString("D6");
            sale.Steps = new[] { "Transaction Started", "Waiting For Card", "Card Inserted", outcome, "Done" };
            string uti = Guid.NewGuid().ToString();
            sales[uti] = sale;
            return Reply(uti, sale);
        }

        private IResult Poll(string uti) =>
            sales.TryGetValue(uti, out var sale) ? Reply(uti, sale, Math.Min(Interlocked.Increment(ref sale.Shown), sale.Steps.Length)) : Results.NotFound();

        private static IResult Reply(string uti, Sale sale, int shown = 1)
        {
            var statuses = sale.Steps.Take(shown).Select((d, i) => new { statusDescription = d, statusValue = i == sale.Steps.Length - 1 ? Done : 0 });
            bool over = shown == sale.Steps.Length, approved = over && sale.Steps[^2] == "Transaction Approved";
            return Results.Json(new
            {
                uti,
                transType = sale.TransType,
                amountTrans = sale.Amount,
                transApproved = approved,
                transCurrencyCode = "ISK",
                cvmPinVerified = true,
                authorisationCode = approved ? sale.Auth : "",
                responseCode = approved ? "00" : "05",
                cardScheme = "VISA",
                cardPan = "444442******0641",
                emvAid = "A0000000031010",
                emvTsi = "E800",
                emvTvr = "0000008000",
                Statuses = JsonSerializer.Serialize(statuses)
            });
        }
    }
}
