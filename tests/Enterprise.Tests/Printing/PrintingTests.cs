/*
 * Runs the printer library's jobs against a local PrinterListener and reads each job back as text,
 * with control sequences shown in brackets. Before any job runs, the constructor sets PRINTER and
 * ESC_POS_PRINTER and registers a logger if none is set. These settings are process-wide, so the
 * class runs in the shared-statics collection. Invoice registers a company in the static registry
 * and builds a 24% VAT invoice, used by the invoice, tax-free and program tests. The tax-free test
 * reads the invoice job before the slip job.
 */
using System.Dynamic;
using System.Reflection;
using Helpers;
using PrinterApiLibary;
using ReceiptPrinter;
using Torlatec.ClientTools.DataModel;
using Registry = Torlatec.DataModel.Company;

namespace Enterprise.Tests.Printing;

/// <summary>
/// 006's print jobs as 020 calls them, on the ESC/POS path: the default printer (PRINTER) is named
/// "-OPOS-", and its jobs go to the printer stand-in (ESC_POS_PRINTER), shown as text.
/// </summary>
[Collection("Shared statics")]
public class PrintingTests : IDisposable
{
    private const string Name = "TM-T20-OPOS-1";
    /// <summary>
    /// Built with 0; its Port property is the port that ESC_POS_PRINTER and the --test-tcp argument
    /// both pass on.
    /// </summary>
    private readonly PrinterListener _printer = new(0);

    public PrintingTests()
    {
        Environment.SetEnvironmentVariable("PRINTER", Name);
        Environment.SetEnvironmentVariable("ESC_POS_PRINTER", "127.0.0.1:" + _printer.Port);
        Globals.log4j ??= new XpressErrorLogger.Lvl(null, "tests");
    }

    public void Dispose() => _printer.Dispose();

    /// <summary>
    /// ExpandoObject lets the tests give store info as dynamic members; StoreName and Address are
    /// the only ones set.
    /// </summary>
    private static ExpandoObject Store()
    {
        dynamic store = new ExpandoObject();
        store.StoreName = "Búðin";
        store.Address = "Laugavegur 1";
        return store;
    }

    /// <summary>
    /// The ID is what the credit-note and gift-card barcodes carry, seen after {B (Code 128 set B)
    /// in the GS k 73 command.
    /// </summary>
    private static ExpandoObject Note(string id, double amount)
    {
        dynamic note = new ExpandoObject();
        note.ID = id;
        note.Amount = amount;
        note.Ssn = "";
        return note;
    }

    /// <summary>
    /// RowId 4242 is the key that the invoices' CompanyId refers to, so the registry lookup finds
    /// this company.
    /// </summary>
    private static CompanyClient Company() => new() { Id = "5501012345", VatNumber = "12345", RowId = 4242, _Name = "Búðin ehf.", Address1 = "Laugavegur 1" };

    /// <summary>An invoice at 24% VAT of the company, which the session would have registered on sign-in.</summary>
    private static DebtorInvoiceClient Invoice(double net)
    {
        // Init runs before each registration. AddCompany is private and static, so it is reached
        // by reflection with a null target.
        Registry.Init(false);
        typeof(Registry).GetMethod("AddCompany", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, new object[] { Company() });
        // Net, VAT base and line total all take the same figure. At 24%, a net of 10000 makes
        // 12,400 with VAT, and 4000 makes 4,960.
        return new DebtorInvoiceClient { CompanyId = 4242, InvoiceNumber = 22, Date = new DateTime(2026, 12, 1), _VatPct = 24, _VatBase = net, _LineTotal = net };
    }

    [Fact]
    public void TestTcpModePrintsTheDemoReceipt()
    {
        // Invokes the library's entry point with --test-tcp and the listener's port, as a
        // command-line run would, and reads back the demo receipt it prints.
        typeof(PrintFunctions).Assembly.EntryPoint!.Invoke(null, new object[] { new[] { "--test-tcp", _printer.Port.ToString() } });
        var job = _printer.NextJob();
        // In the brackets, ESC @ initialises, ESC a sets alignment, ESC E sets bold, GS ! sets
        // character size and GS V cuts.
        Assert.StartsWith("[ESC @][ESC a 1][ESC E 1][GS ! 16]VERIFONE RECEIPT TEST\n[GS ! 0][ESC E 0]\n\n[ESC a 0]Date: ", job);
        // The amount uses a dot for thousands and a comma for decimals.
        Assert.Contains("Amount: 1.234,00 ISK\n", job);
        Assert.EndsWith("Thank you!\n\n\n\n[GS V 0]", job);
    }

    [Fact]
    public void TerminalHtmlReceiptBecomesEscPos()
    {
        const string html = "<body><center>Kvittun</center><table><tr><td class='left'>Upphæð</td><td>1.234 kr</td></tr></table><br><hr></body>";
        // The 42 is the line width. The left and right cells fill it: "Upphæð" (6 characters), 28
        // spaces and "1.234 kr" (8 characters) make 42.
        CardReceiptPrinter.PrintReceipt(new UsbEscPosPrinter(Name, "ISO-8859-15"), html, 42);
        Assert.Equal("[ESC @][ESC a 1]Kvittun\n[ESC a 0]Upphæð" + new string(' ', 28) + "1.234 kr\n\n[ESC m]\n\n\n[GS V 0]", _printer.NextJob());
    }

    /// <summary>020's PayCommand with a SaltPay terminal: the charge as CreditCardPrompt takes it, then its slip.</summary>
    [Fact]
    public async Task SaltPaySlipShowsTheApprovedCharge()
    {
        // After Initialize, the terminal must list exactly one terminal, or Single() throws.
        var salt = new SaltPayApi.SaltPayTerminal(null, Guid.Empty);
        await salt.Initialize(new SaltPayApi.Login("user", "password"), Guid.NewGuid());
        salt.ActiveTerminal = salt.AllTerminals.Single();
        // The payment result reaches the slip only through CardData, serialised as JSON; 9900 goes
        // in and is printed as "9900 ISK".
        var result = await salt.PayAsync(9900, "77", new SaltPayApi.PaymentProgress(), CancellationToken.None);
        var card = new CardData { CardAcceptor = "Salt", SaltPaySerialized = Newtonsoft.Json.JsonConvert.SerializeObject(result) };
        new PrintFunctions(storeInfo: Store()).PrintCardReciept(card, Company());
        var job = _printer.NextJob();
        Assert.Contains("9900 ISK", job);
        // The pattern allows any run of spaces around the authorisation code, so column padding
        // doesn't matter.
        Assert.Matches($"Heimild +{result.AuthCode} +\n", job);
    }

    [Fact]
    public void CreditNotePrintsItsAmountAndBarcode()
    {
        new PrintFunctions(storeInfo: Store()).PrintCreditNote("Jón", Note("CN1001", 5000), Company());
        var job = _printer.NextJob();
        Assert.Contains("Inneignarnóta\n[GS ! 0]Handhafanóta\n", job);
        // The blank lines, heading, barcode command and plain ID are matched as one block, so
        // their order is checked as well.
        Assert.Contains("Upphæð: 5000\n\n\n\nNúmer inneignarnótu\n\n[GS k 73 {BCN1001]\nCN1001\n", job);
        Assert.EndsWith("[ESC m]", job);
    }

    [Fact]
    public void GiftCardPrintsItsAmountAndBarcode()
    {
        new PrintFunctions(storeInfo: Store()).PrintGiftCard("Jón", Note("GC2002", 10000), Company());
        var job = _printer.NextJob();
        Assert.Contains("Gjafabréf\n[GS ! 0]", job);
        Assert.Contains("Upphæð: 10000\n\n\n\nNúmer gjafabréfs\n\n[GS k 73 {BGC2002]\nGC2002\n", job);
        Assert.EndsWith("[ESC m]", job);
    }

    [Fact]
    public void TaxFreeSlipFollowsTheInvoiceWithTheRefundFromTheTables()
    {
        // The invoice comes first as its own job, then the slip as a second job.
        new PrintFunctions(Invoice(10000), [], [], storeInfo: Store()).printTaxFreeSlip(42, 7, 3);
        Assert.Contains("Reikningur 22\n", _printer.NextJob());
        var slip = _printer.NextJob();
        // 12,400 with VAT: the upper table's 12,000 band refunds 1,680, the absent 11% rate nothing; POS 3
        Assert.Contains("TAX FREE FORM\n\n[GS k 73 {B00042261201007]", slip);
        Assert.Contains("[GS k 73 {B00000000168003]\n00000000168003\n", slip);
        // The refund is also written out in words, one digit at a time, before its two decimal
        // places.
        Assert.Contains("one-six-eight-zero/00\n", slip);
    }

    // An on-account payment, as the payment choice records it (Account), prints its payment line.
    [Fact]
    public void OnAccountPaymentPrintsItsLine()
    {
        // 12400 equals the invoice's total with VAT, so this one on-account payment covers it.
        new PrintFunctions(Invoice(10000), [], [new ElvelixTransaction { PaymentType = "Account", Amount = 12400 }], storeInfo: Store()).PrintInvoice();
        Assert.Contains("Í Reikning", _printer.NextJob());
    }

    [Fact]
    public void ProgramPrintsTheInvoiceItFetched()
    {
        // Program.PrintInvoice is private and static, so it is found by name on the library's
        // Program type and invoked with a null target.
        var print = typeof(PrintFunctions).Assembly.GetType("PrinterApiLibary.Program")!.GetMethod("PrintInvoice", BindingFlags.NonPublic | BindingFlags.Static)!;
        print.Invoke(null, new object[] { Invoice(10000), Array.Empty<DebtorInvoiceLines>() });
        var job = _printer.NextJob();
        Assert.Contains("Búðin ehf.\n", job);
        Assert.Contains("Reikningur 22\n", job);
        Assert.Contains("Til greiðslu:", job);
    }

    // A line whose item the session has not loaded has no name; it still prints, and the totals after it.
    [Fact]
    public void InvoiceLineWithoutItemNamePrintsWithTheTotals()
    {
        new PrintFunctions(Invoice(10000), [new DebtorInvoiceLines()], [], storeInfo: Store()).PrintInvoice();
        var job = _printer.NextJob();
        Assert.Contains("Til greiðslu:", job);
    }

    [Fact]
    public void TaxFreeIsRefusedUnder6000Isk()
    {
        // 4000 net is 4,960 with VAT, under the 6000 floor. Print returns false and keeps the
        // reason in lastException instead of throwing.
        var slip = new EpsonIcelandTaxFreeSlipPrinter(42, 7, 3, Invoice(4000), [], [], new ESC_POS_USB_NET.Printer.Printer(Name), Store());
        Assert.False(slip.Print());
        Assert.Contains("less than 6000 ISK", slip.lastException.Message);
    }
}
