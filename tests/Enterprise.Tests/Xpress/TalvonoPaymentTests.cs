/*
 * Tests run TalvonoPaymentProcessor end to end against a local TalvonoServer that xUnit creates
 * fresh for each test and disposes afterwards. The processor's progress reports go through the
 * Reports adapter into a blocking queue, and Next takes them in order, so a test can follow the
 * status sequence up to a terminal result. The Customer URLs let a test act as the customer: a GET
 * reads what the customer was sent, such as the SMS code, and a POST confirms.
 */
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Xpress.Services.Talvono;
using static Xpress.Services.Talvono.TalvonoClient;
using Xpress.Util;

namespace Enterprise.Tests.Xpress;

// 020's Talvono payment (TalvonoDialogViewModel's client and processor, compiled in from 020's file)
// against the Talvono stand-in.
public class TalvonoPaymentTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, which is read back through Port. "pos" and "secret"
    /// must match what Processor sends by default.
    /// </summary>
    private readonly Talvono.TalvonoServer _server = new(0, "pos", "secret");
    private readonly BlockingCollection<PaymentResponse> _reports = new();

    private class Reports(BlockingCollection<PaymentResponse> sink) : IProgress<PaymentResponse>
    {
        public void Report(PaymentResponse value) => sink.Add(value);
    }

    private TalvonoPaymentProcessor Processor(string secret = "secret") =>
        new(new TalvonoClient(secret, "pos", $"http://127.0.0.1:{_server.Port}", new HttpClient()));

    private static InsertCartRequest Cart(string customer) => new()
    {
        Amount = 4990, Reference = "Sala 1", CustomerId = customer, Description = "Vörukaup",
        CartItemRequests = new() { new InsertCartItemRequest { ProductNo = "100", Name = "Húfa" } }
    };

    /// <summary>The customer's side of the stand-in: what the customer was sent, or (POST) their confirmation.</summary>
    private string Customer(string id) => $"http://127.0.0.1:{_server.Port}/Customer/{id}";

    /// <summary>
    /// Waits at most 10 seconds, so a missing report fails the test with TimeoutException instead
    /// of hanging it.
    /// </summary>
    private PaymentResponse Next() => _reports.TryTake(out var r, TimeSpan.FromSeconds(10)) ? r : throw new TimeoutException();

    [Fact]
    public async Task KennitalaThenSmsCodePaysTheCart()
    {
        var processor = Processor();
        var cart = await processor.StartPaymentAsync(Cart("0101302989"), CancellationToken.None, new Reports(_reports));
        Assert.True(Next().ResultCodeValue.ConfirmInSms);

        var code = (string)JsonNode.Parse(await new HttpClient().GetStringAsync(Customer(cart.TransactionId)))!["SmsCode"];
        // Builds a code that is surely wrong but still four digits: "0999" becomes "1000", and
        // "9999" wraps to "0000".
        Assert.False((await processor.ConfirmAsync(cart.TransactionId, $"{(int.Parse(code) + 1) % 10000:D4}", CancellationToken.None)).ResultCodeValue.IsPaymentCompleted);
        Assert.True((await processor.ConfirmAsync(cart.TransactionId, code, CancellationToken.None)).ResultCodeValue.IsPaymentCompleted);

        PaymentResponse last;
        // Intermediate non-terminal reports may arrive first, so they are skipped until the flow
        // ends.
        while (!(last = Next()).ResultCodeValue.IsTerminal) { }
        Assert.True(last.ResultCodeValue.IsPaymentCompleted);
        Assert.Equal(4990, last.PaymentInfo.Amount);
    }

    [Fact]
    public async Task PhoneCartIsPaidWhenTheCustomerConfirms()
    {
        var cart = await Processor().StartPaymentAsync(Cart("6912345"), CancellationToken.None, new Reports(_reports));
        Assert.False(Next().ResultCodeValue.IsTerminal);
        // A POST with no body is the customer's confirmation.
        await new HttpClient().PostAsync(Customer(cart.TransactionId), null);
        PaymentResponse last;
        while (!(last = Next()).ResultCodeValue.IsTerminal) { }
        Assert.True(last.ResultCodeValue.IsPaymentCompleted);
    }

    [Fact]
    public async Task CancellingTheFlowCancelsTheCart()
    {
        using var cts = new CancellationTokenSource();
        Assert.NotNull(await Processor().StartPaymentAsync(Cart("6912345"), cts.Token, new Reports(_reports)));
        Assert.False(Next().ResultCodeValue.IsTerminal);
        // Cancelling only after the first report means a cart already exists, so the flow must
        // cancel that cart.
        cts.Cancel();
        PaymentResponse last;
        while (!(last = Next()).ResultCodeValue.IsTerminal) { }
        Assert.True(last.ResultCodeValue.IsCancelled);
        Assert.False(last.ResultCodeValue.IsPaymentCompleted);
    }

    [Fact]
    public async Task CancellingTheDialogsCommandEndsItsRun()
    {
        var command = new AsyncRelayCommand(token => Task.Delay(Timeout.Infinite, token));
        var done = new TaskCompletionSource();
        // CanExecute turns true again when the run ends. The handler is attached before Execute so
        // that change is not missed.
        command.CanExecuteChanged += (_, _) => { if (command.CanExecute(null)) done.TrySetResult(); };
        command.Execute(null);
        command.Cancel();
        await done.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }

    [Fact]
    public async Task RefusedCredentialsEndTheFlowWithoutACart()
    {
        // A wrong secret makes the start return no cart and report a single 401 result.
        Assert.Null(await Processor("wrong").StartPaymentAsync(Cart("0101302989"), CancellationToken.None, new Reports(_reports)));
        var refused = Next();
        Assert.True(refused.ResultCodeValue.IsClientError);
        Assert.Equal(401, refused.ResultCode);
    }

    public void Dispose() => _server.Dispose();
}
