using System.Dynamic;
using Helpers;
using PrinterApiLibary;
using ReceiptPrinter;
using Torlatec.ClientTools.DataModel;

namespace Enterprise.Tests.Printing;

/// <summary>
/// 006's print jobs as 020 calls them, on the ESC/POS path: the default printer (PRINTER) is named
/// "-OPOS-", and its jobs go to the printer stand-in (ESC_POS_PRINTER), shown as text.
/// </summary>
public class PrintingTests : IDisposable
{
    private const string Name = "TM-T20-OPOS-1";
    private readonly PrinterListener _printer = new(0);

    public PrintingTests()
    {
        Environment.SetEnvironmentVariable("PRINTER", Name);
        Environment.SetEnvironmentVariable("ESC_POS_PRINTER", "127.0.0.1:" + _printer.Port);
        Globals.log4j ??= new XpressErrorLogger.Lvl(null, "tests");
    }

    public void Dispose() => _printer.Dispose();

    private static dynamic Store()
    {
        dynamic store = new ExpandoObject();
        store.StoreName = "Búðin";
        store.Address = "Laugavegur 1";
        return store;
    }

    private static dynamic Note(string id, double amount)
    {
        dynamic note = new ExpandoObject();
        note.ID = id;
        note.Amount = amount;
        note.Ssn = "";
        return note;
    }

    private static CompanyClient Company() => new() { Id = "5501012345", VatNumber = "12345" };

    [Fact]
    public void TestTcpModePrintsTheDemoReceipt()
    {
        typeof(PrintFunctions).Assembly.EntryPoint!.Invoke(null, new object[] { new[] { "--test-tcp", _printer.Port.ToString() } });
        var job = _printer.NextJob();
        Assert.StartsWith("[ESC @][ESC a 1][ESC E 1][GS ! 16]VERIFONE RECEIPT TEST\n[GS ! 0][ESC E 0]\n\n[ESC a 0]Date: ", job);
        Assert.Contains("Amount: 1.234,00 ISK\n", job);
        Assert.EndsWith("Thank you!\n\n\n\n[GS V 0]", job);
    }

    [Fact]
    public void TerminalHtmlReceiptBecomesEscPos()
    {
        const string html = "<body><center>Kvittun</center><table><tr><td class='left'>Upphæð</td><td>1.234 kr</td></tr></table><br><hr></body>";
        CardReceiptPrinter.PrintReceipt(new UsbEscPosPrinter(Name, "ISO-8859-15"), html, 42);
        Assert.Equal("[ESC @][ESC a 1]Kvittun\n[ESC a 0]Upphæð" + new string(' ', 28) + "1.234 kr\n\n[ESC m]\n\n\n[GS V 0]", _printer.NextJob());
    }

    [Fact]
    public void CreditNotePrintsItsAmountAndBarcode()
    {
        new PrintFunctions(storeInfo: Store()).PrintCreditNote("Jón", Note("CN1001", 5000), Company());
        var job = _printer.NextJob();
        Assert.Contains("Inneignarnóta\n[GS ! 0]Handhafanóta\n", job);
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
}
