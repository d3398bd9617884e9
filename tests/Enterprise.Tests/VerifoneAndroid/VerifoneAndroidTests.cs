/*
 * Tests drive a payment terminal service and an older adapter end to end: sale, refund, void,
 * recovery of pending sales from a persistence store, receipt printing, and status-code
 * classification. Each test builds services through Service, which pairs a terminal address with a
 * shared log path and an optional store. The recovery tests reuse one address for two services in
 * turn, so the second service finds the sale the first completed. The constructor points
 * XDG_DATA_HOME at a fresh temporary folder and Dispose removes it, while the static constructor
 * sets the operation timeout once for the class.
 */
using Elvelix.Data.Services;
using Elvelix.Interfaces.Payment;
using FenleZo;
using Ixdara.Psdk.Core;
using Microsoft.Extensions.Logging.Abstractions;
using PrinterApiLibary;
using ReceiptPrinter;
using VerifoneAndroidApi.Implementations;

namespace Enterprise.Tests.VerifoneAndroid;

// Runs against stubs/FenleZo, the terminal SDK stand-in; each test has its own terminal address.
// Shared statics: it sets XDG_DATA_HOME (the local application data folder on Linux, where the
// stand-in keeps its journal and the till its store) and VerifoneTerminalService.DefaultOperationTimeout.
[Collection("Shared statics")]
public class VerifoneAndroidTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own folder, deleted
    /// recursively in Dispose.
    /// </summary>
    private readonly string _dir = Directory.CreateTempSubdirectory("psdk").FullName;

    /// <summary>
    /// Runs once, before the first instance, so every service built here sees the same timeout.
    /// </summary>
    static VerifoneAndroidTests() => VerifoneTerminalService.DefaultOperationTimeout = TimeSpan.FromSeconds(20);

    /// <summary>
    /// Set before any service or store is created in the test, so both resolve their files under
    /// this test's folder.
    /// </summary>
    public VerifoneAndroidTests() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dir);

    /// <summary>
    /// Only the address, log path and store vary between tests; the credentials, shift and log
    /// rotation values are fixed.
    /// </summary>
    private sealed record Config(string TerminalAddress, string LogFilePath, ITransactionPersistence? Persistence) : IVerifonePsdkConfig
    {
        public string UserId => "1";
        public string Password => "1234";
        public string ShiftNumber => "1";
        public string MerchantId => null;
        public int LogFileSizeKb => 2048;
        public int LogRotateCount => 3;
    }

    /// <summary>
    /// Without an address, a new GUID keeps each test's terminal state apart; passing the same
    /// address to two services lets them share it.
    /// </summary>
    private VerifoneTerminalService Service(string address = null, ITransactionPersistence? store = null) =>
        new(new Config(address ?? $"terminal-{Guid.NewGuid()}", Path.Combine(_dir, "PSDK.log"), store));

    [Fact]
    public async Task SaleIsApprovedForTheAmountAndPrintsBothCopies()
    {
        await using var terminal = Service();
        var printed = new List<PrintReceiptRequest>();
        // Requests are recorded in the order the service raises them.
        terminal.PrintReceiptRequested += (_, r) => printed.Add(r);
        var sale = await terminal.ProcessPayment(Guid.NewGuid(), 2500, "ISK");
        Assert.True(sale.Success, sale.Message);
        Assert.Contains("2500", sale.MerchantReceipt);
        // Exactly two receipts are expected, the merchant copy first and then the customer copy.
        Assert.Equal([true, false], printed.Select(p => p.IsMerchant));
        // Single also asserts that the query returns exactly one transaction.
        Assert.Equal(2500m, (await terminal.QueryLastTransaction()).Transactions.Single().PaymentAmount);
    }

    [Fact]
    public async Task RefundIsApproved()
    {
        await using var terminal = Service();
        Assert.True((await terminal.ProcessRefund(Guid.NewGuid(), 1200, "ISK")).Success);
        var last = (await terminal.QueryLastTransaction()).Transactions.Single();
        Assert.Equal(("REFUND", 1200m), (last.TransactionType, last.PaymentAmount));
    }

    [Fact]
    public async Task SaleIsVoided()
    {
        await using var terminal = Service();
        var order = Guid.NewGuid();
        var sale = await terminal.ProcessPayment(order, 900, "ISK");
        // The void links back to the sale by reusing its order id and the AppSpecificData the sale
        // returned.
        Assert.True((await terminal.ProcessVoid(order, sale.AppSpecificData)).Success);
    }

    [Fact]
    public async Task PendingSaleIsRecoveredFromTheTerminal()
    {
        // Created after the constructor set XDG_DATA_HOME, so its data lives under this test's
        // folder.
        using var store = new SqliteTransactionPersistence();
        var address = $"terminal-{Guid.NewGuid()}";
        var pending = Guid.NewGuid();
        // The till saved the sale and stopped; the terminal completed it.
        await store.SavePendingAsync(Guid.NewGuid(), pending, 3100, "SALE");
        // This service has no store, so only the terminal records the sale; it is disposed before
        // the second service connects to the same address.
        await using (var before = Service(address))
            Assert.True((await before.ProcessPayment(Guid.NewGuid(), 3100)).Success);

        await using var after = Service(address, store);
        // The connection has to be made before recovery can query the terminal.
        Assert.True((await after.EnsureConnected()).Success);
        // One recovery result is expected, matched by amount to the terminal's sale, and the
        // pending record must be cleared from the store.
        var recovered = Assert.Single(await after.RecoverPendingTransactions());
        Assert.Equal(pending, recovered.Pending.CorrelationId);
        Assert.Equal(3100m, recovered.Match?.PaymentAmount);
        Assert.Empty(await store.GetPendingAsync());
    }

    /// <summary>Two sales of one amount were pending; the terminal completed only one of them.</summary>
    [Fact]
    public async Task OneTerminalSaleRecoversOnlyOneOfTwoPendingSales()
    {
        using var store = new SqliteTransactionPersistence();
        var address = $"terminal-{Guid.NewGuid()}";
        // The two records share amount and type and differ only in their ids.
        await store.SavePendingAsync(Guid.NewGuid(), Guid.NewGuid(), 3100, "SALE");
        await store.SavePendingAsync(Guid.NewGuid(), Guid.NewGuid(), 3100, "SALE");
        await using (var before = Service(address))
            Assert.True((await before.ProcessPayment(Guid.NewGuid(), 3100)).Success);

        await using var after = Service(address, store);
        Assert.True((await after.EnsureConnected()).Success);
        // Recovery may also return unmatched results; exactly one carries a match, and the other
        // record stays pending.
        Assert.Single(await after.RecoverPendingTransactions(), r => r.Match != null);
        Assert.Single(await store.GetPendingAsync());
    }

    /// <summary>A second pending record under an id already stored is refused by the store, and the caller hears of it.</summary>
    [Fact]
    public async Task PendingSaleTheStoreRefusesIsNotTakenAsSaved()
    {
        using var store = new SqliteTransactionPersistence();
        var id = Guid.NewGuid();
        await store.SavePendingAsync(Guid.NewGuid(), id, 3100, "SALE");
        // The second argument repeats the stored id; a different amount and type do not make the
        // record distinct.
        await Assert.ThrowsAsync<InvalidOperationException>(() => store.SavePendingAsync(Guid.NewGuid(), id, 500, "REFUND"));
    }

    /// <summary>A split sale: two card payments, each merchant copy printed as 020's PayCommand prints it.</summary>
    [Fact]
    public async Task OlderAdapterTakesTwoPaymentsInOneSaleAndPrintsEachSlip()
    {
        using var printer = new PrinterListener(0);
        // The receipt printer code takes its printer name and host:port from these variables,
        // sending its output to the listener.
        Environment.SetEnvironmentVariable("PRINTER", "TM-T20-OPOS-1");
        Environment.SetEnvironmentVariable("ESC_POS_PRINTER", "127.0.0.1:" + printer.Port);
        var adapter = new VerifoneAndroidPaymentTerminalAdapter();
        var settings = new Dictionary<string, string> { ["VAIP"] = "terminal-adapter", ["VAUserId"] = "1", ["VAPassword"] = "1234" };
        Assert.True(await adapter.InstantiateTerminal(settings, NullLogger.Instance));
        // Two payments within one sale, 1500 and then 25, each printed separately.
        foreach (var amount in new[] { 1500L, 25L })
        {
            // WaitAsync makes a hung payment fail after 30 seconds instead of stalling the test
            // run.
            var payment = await adapter.PerformPayment(new VerifoneAndroidPaymentInput { Amount = amount }).WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal((PaymentStatus.Completed, (double)amount), (payment.Status, payment.AmountDouble));
            // The merchant receipt's HTML is wrapped in CardData, the shape that PrintCardReciept
            // takes.
            var receipts = (Dictionary<ReceiptType, Receipt>)payment.ReceiptData;
            var card = new CardData { CardAcceptor = "VerifoneAndroid", DataObject = new TransactionDto { MerchantReceipt = receipts[ReceiptType.MERCHANT].AsHtml } };
            new PrintFunctions().PrintCardReciept(card, null);
            // Because . does not match a newline, the SALE line must directly follow the MERCHANT
            // COPY line; for 25 the line must read SALE, spaces, then 25.00.
            Assert.Matches($"MERCHANT COPY\n.*SALE +{amount}\\.00\n", printer.NextJob());
        }
    }

    /// <summary>The terminal asks for input before a payment dialog has set the adapter's input callback.</summary>
    [Fact]
    public async Task OlderAdapterOutlivesAnInputRequestWithNoCallbackSet()
    {
        var adapter = new VerifoneAndroidPaymentTerminalAdapter();
        Assert.True(await adapter.InstantiateTerminal(new() { ["VAIP"] = "terminal-adapter", ["VAUserId"] = "1", ["VAPassword"] = "1234" }, NullLogger.Instance));
        // The event goes straight to a listener on the terminal instance that InstantiateTerminal
        // set up, before any payment has set a callback; the payment that follows must still
        // complete.
        new VerifoneAndroidApi.Core.CombinedListener(VerifoneAndroidApi.Core.VerifoneAndroidTerminal.Instance!)
            .HandleUserInputEvent(new UserInputEvent { Type = "USER_INPUT_REQUESTED_EVENT" });
        var payment = await adapter.PerformPayment(new VerifoneAndroidPaymentInput { Amount = 100 }).WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(PaymentStatus.Completed, payment.Status);
    }

    [Fact]
    public void StatusCodesAreClassified()
    {
        // The lost-connection status counts as transient, while a call-for-authorisation result
        // does not.
        Assert.True(SdkResultHelpers.IsTransientFailure(SdkResultHelpers.SC_DEVICE_CONNECTION_LOST));
        Assert.False(SdkResultHelpers.IsTransientFailure(SdkResultHelpers.CALL_FOR_AUTH));
        Assert.True(SdkResultHelpers.IsConnectionLoss(SdkResultHelpers.DEVICE_CONNECTION_LOST_EVENT, null));
        // A connection loss is recognised from either the event code or the status message text.
        Assert.True(SdkResultHelpers.IsConnectionLoss(0, SdkResultHelpers.GetStatusMessage(SdkResultHelpers.SC_DEVICE_CONNECTION_LOST)));
        // A recovered event is not a loss, even though its message mentions the connection.
        Assert.False(SdkResultHelpers.IsConnectionLoss(SdkResultHelpers.DEVICE_CONNECTION_RECOVERED, "Connection to device recovered"));
        Assert.Equal("Unknown status code: 999", SdkResultHelpers.GetStatusMessage(999));
        // An empty auth string parses to null, while "Declined" parses to a value that IsDeclined
        // accepts.
        Assert.Null(SdkResultHelpers.ParseAuthResult(""));
        Assert.True(SdkResultHelpers.IsDeclined(SdkResultHelpers.ParseAuthResult("Declined")!.Value));
    }

    public void Dispose()
    {
        // Cleared before the folder is deleted, so nothing that runs later resolves paths into a
        // removed directory.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        Directory.Delete(_dir, true);
    }
}
