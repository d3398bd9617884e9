using AdyenApi;
using Enterprise.Tests.Teya;
using Helpers;
using VerifoneApi;

namespace Enterprise.Tests.Adyen;

/// <summary>
/// Through AdyenTerminal as 020's AdyenCardPrompt uses it, and AdyenAPI as AdyenPairingWindow
/// does, against the Adyen cloud stand-in.
/// </summary>
[Collection("Shared statics")]
public class AdyenTerminalTests
{
    private static AdyenCloud.AdyenCloud Cloud(TimeSpan cardWait)
    {
        var cloud = new AdyenCloud.AdyenCloud("KEY", "DemoMerchant", new[] { "V400m-1", "V400m-2" }, cardWait);
        AdyenAPI.APIBaseURL = cloud.BaseUrl;
        Till.Use(new Till.Pos { TerminalId = "V400m-2", ValitorAuth = "KEY" });
        return cloud;
    }

    /// <summary>The prompt passes krónur; the terminal answers in hundredths (amountTrans, as 006 prints it).</summary>
    [Fact]
    public async Task SaleIsPaidOnTheTerminal()
    {
        using var cloud = Cloud(TimeSpan.FromMilliseconds(300));
        var api = new AdyenTerminal(false);
        var paym = await api.MonitorPaymentAsync(await api.pay(2500, "Kassi 1 " + DateTime.Now)).WaitAsync(TimeSpan.FromSeconds(30));
        // The 2500 krónur passed in comes back as 250000 hundredths in amountTrans.
        Assert.Equal((0, 250000, "ISK", "V400m-2", "77"), (paym.statusesDeserialized[0].statusValue, paym.amountTrans, paym.transCurrencyCode, paym.terminalId, paym.merchantTokenId));
        Assert.Equal(2500d, ((PosiTrans)Globals.posiLine).Amount);
        Assert.Equal(("444442******0641", "VISA DEBIT"), (paym.cardPan, paym.cardScheme));
        var slip = api.CardholderSlip.Text.Select(t => t.Text?.Trim()).ToList();
        Assert.Equal(new[] { "Dæmaverslun ehf.", "Laugavegi 1", "101 Reykjavík" }, slip.Take(3));
        // The slip right-aligns the amount in an 18-wide field after the currency code.
        Assert.Contains("ISK" + "2500".PadLeft(18), slip);
        Assert.Contains("HEIMILD: " + paym.authorisationCode, slip);
    }

    [Fact]
    public async Task ClosingThePromptAbortsTheSale()
    {
        using var cloud = Cloud(TimeSpan.FromMinutes(5));
        var api = new AdyenTerminal(false);
        var monitor = api.MonitorPaymentAsync(await api.pay(70000, "Kassi 1"));
        SpinWait.SpinUntil(() => cloud.Received.Contains("Payment"), 10000);
        await api.AbortTransaction();
        var paym = await monitor.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((1, "Aborted"), (paym.statusesDeserialized[0].statusValue, paym.statusesDeserialized[0].statusDescription));
    }

    /// <summary>As AdyenPairingWindow asks: the merchant's terminals, or an error it shows.</summary>
    [Theory]
    [InlineData("DemoMerchant", true)]
    [InlineData("OtherMerchant", false)]
    public void PairingListsTheMerchantsTerminals(string merchant, bool ok)
    {
        using var cloud = Cloud(TimeSpan.Zero);
        var adyenApi = new AdyenAPI(Globals.VM.posinfo, "");
        // Status is cleared first so that Ok and IsError reflect only this getStoreTerminals call.
        adyenApi.status.Clear();
        adyenApi.getStoreTerminals(merchant);
        Assert.Equal((ok, !ok), (adyenApi.status.Ok, adyenApi.status.IsError));
        // For an unknown merchant storeterminals stays null, hence the null-conditional read.
        Assert.Equal(ok ? new[] { "V400m-1", "V400m-2" } : null, adyenApi.storeterminals?.uniqueTerminalIds);
    }
}
