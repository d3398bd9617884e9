using Helpers;
using XpressErrorLogger;

namespace Enterprise.Tests.Terminals;

/// <summary>Through ValitorTerminal as 020's ValitorCardPrompt uses it, against the Valitor stand-in.</summary>
[Collection("Shared statics")]
public class ValitorTerminalTests
{
    public ValitorTerminalTests() => Globals.log4j ??= new Lvl(null, "tests");

    /// <summary>020 sends whole krónur; an approved sale carries the authorisation the slip prints as "Heimild".</summary>
    [Fact]
    public async Task SaleEndsWithTheTerminalsVerdict()
    {
        await using var terminal = await ValitorTerminal.Terminal.StartAsync("key-1", "T1");
        var api = new ValitorApi.ValitorTerminal(terminal.Address, "key-1", "T1", false);
        var paym = await api.MonitorPaymentAsync(await api.pay(1500)).WaitAsync(TimeSpan.FromSeconds(60));
        var statuses = paym.statusesDeserialized;
        Assert.Equal("Transaction Approved", statuses[statuses.Count - 2].statusDescription);
        Assert.Equal((150000, true, 6), (paym.amountTrans, paym.transApproved, paym.authorisationCode.Length));
    }

    [Fact]
    public async Task AKeyTheTerminalRefusesGivesNoTransaction()
    {
        await using var terminal = await ValitorTerminal.Terminal.StartAsync("key-1", "T1");
        Assert.Null(await new ValitorApi.ValitorTerminal(terminal.Address, "other", "T1", false).pay(100));
    }
}
