/*
 * Drives VerifoneTerminal against PointTerminal on its fixed port 10676, so these tests must not
 * run at the same time. In an approved sale, both slips arrive before the reply, whose amount is
 * 100 times the krónur sent. The till then sends a confirmation, which PointTerminal logs in
 * Received. An abort during the card wait ends the sale with status 1 and no slips. The last test
 * listens on the port itself and splits the 8-digit length header across two writes.
 */
using System.Net;
using System.Net.Sockets;
using Helpers;
using VerifoneApi;
using VerifonePointTerminal;
using XpressErrorLogger;

namespace Enterprise.Tests.Terminals;

/// <summary>
/// Through VerifoneTerminal as 020's VerifoneCardPrompt uses it (pay, then MonitorPaymentAsync),
/// against the Point terminal stand-in on its fixed port.
/// </summary>
[Collection("Shared statics")]
public class VerifoneTerminalTests
{
    public VerifoneTerminalTests() => Globals.log4j ??= new Lvl(null, "tests");

    private static VerifoneTerminal Till() => new("127.0.0.1", "U01", "3", false, null, false);

    [Fact]
    public async Task SaleIsApprovedAndBothSlipsComeBack()
    {
        // A 300 ms card wait lets the sale finish quickly; 1500 comes back as 150000 because the
        // reply multiplies the request amount by 100.
        using var terminal = new PointTerminal("127.0.0.1", TimeSpan.FromMilliseconds(300));
        var api = Till();
        var paym = await api.MonitorPaymentAsync(await api.pay(1500, "Kassi 1")).WaitAsync(TimeSpan.FromSeconds(60));
        Assert.Equal((0, "HEIMILD"), (paym.statusesDeserialized[0].statusValue, paym.statusesDeserialized[0].statusDescription));
        Assert.Equal((150000, "ISK"), (paym.amountTrans, paym.transCurrencyCode));
        Assert.Equal(("444442******0641", "Visa Debit"), (paym.cardPan, paym.cardScheme));
        Assert.Contains("ISK 1500", string.Join("\n", api.MerchantSlip.Text.Select(o => o.Text)));
        Assert.Contains("Eintak söluaðila", api.MerchantSlip.Text.Select(o => o.Text));
        Assert.Contains("Eintak korthafa", api.CardholderSlip.Text.Select(o => o.Text));
        // Received holds root element names in arrival order, so this checks for exactly a request
        // and then a confirmation, with no abort.
        Assert.Equal(new[] { "transactionRequest", "transactionConfirmation" }, terminal.Received);
        var line = Assert.IsType<PosiTrans>(Globals.posiLine);
        // Each PointTerminal starts its stan at 140 and increments it before use, so this sale's
        // number is 0000141; posiLine's TransactionNo, padded to seven digits, must match it.
        Assert.Equal((1500d, paym.stan, true), (line.Amount, line.TransactionNo.ToString("D7"), line.Success));
    }

    [Fact]
    public async Task ClosingThePromptAbortsTheSale()
    {
        // A five-minute card wait keeps the sale pending, so the abort always lands inside the
        // wait.
        using var terminal = new PointTerminal("127.0.0.1", TimeSpan.FromMinutes(5));
        var api = Till();
        var monitor = api.MonitorPaymentAsync(await api.pay(700, "Kassi 1"));
        // Waits up to 10 seconds for the request to arrive, because an abort received before any
        // request finds no sale to cancel.
        SpinWait.SpinUntil(() => terminal.Received.Contains("transactionRequest"), 10000);
        await api.AbortTransaction();
        var paym = await monitor.WaitAsync(TimeSpan.FromSeconds(60));
        // Status 1 is the responseCode sent when the wait is cancelled; no slips are sent in that
        // case, so MerchantSlip stays null.
        Assert.Equal(1, paym.statusesDeserialized[0].statusValue);
        Assert.Null(api.MerchantSlip);
    }

    [Fact]
    public async Task AReplyWhoseLengthArrivesInTwoPiecesIsRead()
    {
        // Holds the port in place of PointTerminal, so this test can write raw bytes itself.
        var listener = new TcpListener(IPAddress.Loopback, PointTerminal.Port);
        listener.Start();
        try
        {
            var api = Till();
            var monitor = api.MonitorPaymentAsync(await api.pay(700, "Kassi 1"));
            using var client = await listener.AcceptTcpClientAsync();
            // The length 00000007 arrives as four digits, a 300 ms pause, then the other four with
            // the 7-byte body, so the reader must wait for all eight digits.
            await client.GetStream().WriteAsync("0000"u8.ToArray());
            await Task.Delay(300);
            await client.GetStream().WriteAsync("0007<busy/>"u8.ToArray());
            var paym = await monitor.WaitAsync(TimeSpan.FromSeconds(30));
            // The busy element is reported as status 2 with the text "Posi í notkun".
            Assert.Equal((2, "Posi í notkun"), (paym.statusesDeserialized[0].statusValue, paym.statusesDeserialized[0].statusDescription));
        }
        finally { listener.Stop(); }
    }
}
