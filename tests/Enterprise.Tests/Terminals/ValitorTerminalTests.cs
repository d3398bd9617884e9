using Helpers;
using XpressErrorLogger;

namespace Enterprise.Tests.Terminals;

/// <summary>Through ValitorTerminal as 020's ValitorCardPrompt uses it, against the Valitor stand-in.</summary>
[Collection("Shared statics")]
public class ValitorTerminalTests
{
    public ValitorTerminalTests() => Globals.log4j ??= new Lvl(null, "tests");

    /// <summary>020 sends whole krónur; an approved sale carries the authorisation the slip prints as "Heimild".</summary>
    [Theory]
    [InlineData(1500, "Transaction Approved", true)]
    [InlineData(1551, "Transaction Declined", false)]
    public async Task SaleEndsWithTheTerminalsVerdict(int amount, string verdict, bool approved)
    {
        await using var terminal = await ValitorTerminal.Terminal.StartAsync("key-1", "T1");
        var api = new ValitorApi.ValitorTerminal(terminal.Address, "key-1", "T1", false);
        var paym = await api.MonitorPaymentAsync(await api.pay(amount)).WaitAsync(TimeSpan.FromSeconds(60));
        var statuses = paym.statusesDeserialized;
        Assert.Equal(verdict, statuses[statuses.Count - 2].statusDescription);
        Assert.Equal((amount * 100, approved, approved), (paym.amountTrans, paym.transApproved, paym.authorisationCode.Length == 6));
    }

    [Fact]
    public async Task AKeyTheTerminalRefusesGivesNoTransaction()
    {
        await using var terminal = await ValitorTerminal.Terminal.StartAsync("key-1", "T1");
        Assert.Null(await new ValitorApi.ValitorTerminal(terminal.Address, "other", "T1", false).pay(100));
    }
}
