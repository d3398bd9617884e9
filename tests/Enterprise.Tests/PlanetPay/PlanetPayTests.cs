using FennoRio;
using PlanetPayApi;

namespace Enterprise.Tests.PlanetPay;

/// <summary>Through PlanetPayTerminal as 020's PlanetPayCardPrompt uses it, against the PelsaTra stand-in.</summary>
public class PlanetPayTests
{
    private static PlanetPayTerminal Terminal() => new("127.0.0.1", "7700");

    /// <summary>
    /// Each call uses a fresh terminal. The handler adds only updates that carry a StatusMessage,
    /// and does nothing when no list is given. The result is whatever the callback set, or null if
    /// it never ran.
    /// </summary>
    private static async Task<Dictionary<string, string>> Pay(double amount, string reference, List<string> status = null)
    {
        var api = Terminal();
        api.myHandler += u => { Options o = u.getOptions(); if (o.TryGetValue("StatusMessage", out var m)) status?.Add(m); };
        Dictionary<string, string> result = null;
        await api.PayAsync(amount, reference, "LOC1", g => result = g);
        return result;
    }

    [Theory]
    [InlineData(1500, "sale-1")]
    [InlineData(-250, "refund-1")]
    public async Task SaleAndRefundAreApprovedForTheAmount(double amount, string reference)
    {
        var status = new List<string>();
        // A refund is sent as a negative amount, but the reply's Amount is its magnitude: -250
        // comes back as "250".
        var r = await Pay(amount, reference, status);
        Assert.Equal(("A", "00"), (r["Result"], r["ResultReason"]));
        Assert.Equal(Math.Abs(amount).ToString(), r["Amount"]);
        Assert.Equal(reference, r["RequesterTransRefNum"]);
        Assert.NotEmpty(status);
    }

    [Fact]
    public async Task InfoRequestGivesTheLocationOfThePayment()
    {
        // Pays first under the same reference so the info request has a payment to find; LOC1,
        // given to PayAsync, is the location that comes back.
        await Pay(900, "info-1");
        Dictionary<string, string> r = null;
        await Terminal().InfoRequest("info-1", g => r = g);
        Assert.Equal("LOC1", r["RequesterLocationId"]);
    }

    [Fact]
    public async Task AfterATimeoutTheTerminalGivesThePaymentsData()
    {
        // The earlier payment under late-1 is what HandleTimeoutAsync recovers, with its result,
        // amount and reference.
        await Pay(1200, "late-1");
        Dictionary<string, string> r = null;
        await Terminal().HandleTimeoutAsync("late-1", "LOC1", g => r = g);
        Assert.Equal(("A", "1200", "late-1"), (r["Result"], r["Amount"], r["RequesterTransRefNum"]));
    }

    [Fact]
    public async Task ActivateGivesTheTerminalsReply()
    {
        Dictionary<string, string> r = null;
        await Terminal().Activate(g => r = g);
        Assert.Equal(("A", "00"), (r["Result"], r["ResultReason"]));
    }
}
