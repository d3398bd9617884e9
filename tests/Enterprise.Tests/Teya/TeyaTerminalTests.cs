using Helpers;
using TeyaApi;
using VerifoneApi;

namespace Enterprise.Tests.Teya;

/// <summary>
/// Through TeyaTerminal as 020's TeyaCardPrompt uses it (new, pay, MonitorPaymentAsync; the prompt
/// passes krónur times 100), against the Teya cloud stand-in.
/// </summary>
[Collection("Shared statics")]
public class TeyaTerminalTests
{
    private static (TeyaCloud.TeyaCloud, Till) Cloud(TimeSpan cardWait, string tillToken = "AT1")
    {
        var cloud = new TeyaCloud.TeyaCloud("7", new[] { "T-1", "T-2" }, "AT1", "RT1", cardWait);
        TeyaPOSLinkAPI.APIBaseURL = TeyaPOSLinkAPI.IdentityBaseURL = cloud.BaseUrl;
        // The till keeps Teya's access token in TerminalId, the refresh token in ValitorAddress
        // and the terminal in ValitorAuth. T-2 is the terminalId the sale expects back.
        return (cloud, Till.Use(new Till.Pos { TerminalId = tillToken, ValitorAddress = "RT1", ValitorAuth = "T-2", StoreNo = 7 }));
    }

    [Fact]
    public async Task SaleIsPolledToSuccessful()
    {
        var (cloud, _) = Cloud(TimeSpan.FromSeconds(1));
        // A deconstruction cannot be a using declaration, so the cloud is disposed through a
        // separate variable.
        using var _c = cloud;
        var api = new TeyaTerminal();
        // The prompt passes krónur times 100, so 1500 is sent as 150000.
        var paym = await api.MonitorPaymentAsync(await api.pay(1500 * 100, "Kassi 1", null)).WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((0, 150000, "ISK", "T-2"), (paym.statusesDeserialized[0].statusValue, paym.amountTrans, paym.transCurrencyCode, paym.terminalId));
        Assert.Equal(("**** **** **** 0641", "Visa"), (paym.cardPan, paym.cardScheme));
        var posi = (PosiTrans)Globals.posiLine;
        Assert.Equal((1500d, paym.stan), (posi.Amount, posi.KeyName));
        Assert.Contains("****** * *****0641", posi.CardholderSlip);
        Assert.Contains("101 Reykjavík", posi.CardholderSlip);
    }

    [Fact]
    public async Task AbortCancelsThePaymentRequest()
    {
        var (cloud, _) = Cloud(TimeSpan.FromMinutes(5));
        using var _c = cloud;
        var api = new TeyaTerminal();
        var monitor = api.MonitorPaymentAsync(await api.pay(70000, "Kassi 1", null));
        await api.AbortTransaction();
        var paym = await monitor.WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal((1, "CANCELLING"), (paym.statusesDeserialized[0].statusValue, paym.statusesDeserialized[0].statusDescription));
        Assert.Contains(cloud.Received, r => r.StartsWith("PATCH /poslink/v2/payment-requests/"));
    }

    /// <summary>A refund names the paid sale's gateway payment; more than was paid is refused and reads as cancelled.</summary>
    [Theory]
    [InlineData(50000, 0)]
    [InlineData(150000, 1)]
    public async Task RefundGivesBackPartOfAPaidSale(int refund, int expected)
    {
        var (cloud, vm) = Cloud(TimeSpan.Zero);
        using var _c = cloud;
        var sale = new TeyaPOSLinkAPI(vm.posinfo);
        // A 100000 sale paid directly through TeyaPOSLinkAPI supplies the gateway payment id that
        // the refund must name.
        Assert.Equal("SUCCESSFUL", await sale.getPaymentReqInfo(await sale.createPaymentReq("S1", 100000)));
        var api = new TeyaTerminal();
        // The refund is sent as a negative amount. 50000 lands as −500 krónur on the posi line,
        // and 150000 exceeds the sale and is refused.
        var paym = await api.MonitorPaymentAsync(await api.pay(-refund, "Kassi 1", sale.successfulpaymentresponse.gateway_payment_id)).WaitAsync(TimeSpan.FromSeconds(30));
        Assert.Equal(expected, paym.statusesDeserialized[0].statusValue);
        if (expected == 0)
            Assert.Equal(-500d, ((PosiTrans)Globals.posiLine).Amount);
    }

    [Fact]
    public async Task TillWithoutATerminalIsToldAndPaysNothing()
    {
        var (cloud, vm) = Cloud(TimeSpan.Zero);
        using var _c = cloud;
        // With no terminal, pay returns null and the till is told CardPromptErrorConnection.
        vm.posinfo.ValitorAuth = "";
        Assert.Null(await new TeyaTerminal().pay(1000, "Kassi 1", null));
        Assert.Equal(new[] { "CardPromptErrorConnection" }, vm.Told);
    }

    [Fact]
    public async Task ExpiredAccessTokenIsRenewedAndStored()
    {
        // AT0 is not the cloud's token, so the first call has to renew it.
        var (cloud, vm) = Cloud(TimeSpan.Zero, tillToken: "AT0");
        using var _c = cloud;
        Assert.NotEqual("", await new TeyaPOSLinkAPI(vm.posinfo).createPaymentReq("S1", 100000));
        // The renewed pair is stored back into TerminalId and ValitorAddress.
        Assert.Equal((cloud.AccessToken, cloud.RefreshToken), (vm.posinfo.TerminalId, vm.posinfo.ValitorAddress));
        Assert.NotEqual("AT1", cloud.AccessToken);
    }
}
