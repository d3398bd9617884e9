/*
 * Tests GetLastInvoiceNumber and SetjaLinubilIStrenginn. GetLastInvoiceNumber is given a small
 * view model, set on the static Globals.VM, whose apinn.Query<T>() filters one fixed row array by
 * type. The settings row and both number series therefore come from the same list.
 */
using Helpers;
using Torlatec.ClientTools.DataModel;
using XpressErrorLogger;

namespace Enterprise.Tests.Terminals;

/// <summary>The rules in Globals that payments and receipts rest on.</summary>
[Collection("Shared statics")]
public class GlobalsTests
{
    public GlobalsTests() => Globals.log4j ??= new Lvl(null, "tests");

    /// <summary>What GetLastInvoiceNumber reads of the view model: its API's Query&lt;T&gt;().</summary>
    public class Api
    {
        public object[] Rows;
        /// <summary>
        /// OfType&lt;T&gt; picks the rows of the requested type, so a settings query finds the one
        /// CompanySettingsClient and a series query finds both series.
        /// </summary>
        public Task<T[]> Query<T>() => Task.FromResult(Rows.OfType<T>().ToArray());
    }

    public class Vm
    {
        public Api apinn { get; set; }
    }

    [Theory]
    [InlineData(true, "FAKT", 1043)]
    [InlineData(true, "", 0)]
    [InlineData(false, "FAKT", 77)]
    public async Task LastInvoiceNumberFollowsTheCompanySettings(bool voucherAsInvoice, string serie, long expected)
    {
        // With UseVoucherAsInvoice set, the number comes from the series named by
        // DebtorVoucherSerie: FAKT gives its Next, 1043, and an empty name matches no series and
        // gives 0. With it unset, SalesInvoice, 77, is returned.
        var settings = new CompanySettingsClient { _UseVoucherAsInvoice = voucherAsInvoice, _DebtorVoucherSerie = serie, _SalesInvoice = 77 };
        Globals.VM = new Vm { apinn = new Api { Rows = new object[] { settings, new NumberSerieClient { _Serie = "ANNAD", _Next = 5 }, new NumberSerieClient { _Serie = "FAKT", _Next = 1043 } } } };
        Assert.Equal(expected, await Globals.GetLastInvoiceNumber("Sala"));
    }

    /// <summary>
    /// A line over the maximum breaks at its last space within the limit, or else is cut hard:
    /// "abcdefgh" at 3 gives abc, def, gh. Null gives an empty string.
    /// </summary>
    [Theory]
    [InlineData("aaa bbb ccc", 5, "aaa|bbb|ccc")]
    [InlineData("abcdefgh", 3, "abc|def|gh")]
    [InlineData(null, 3, "")]
    public void LinesBreakAtTheLastSpaceElseHard(string input, int max, string expected) =>
        Assert.Equal(expected, Globals.SetjaLinubilIStrenginn(input, max).Replace(Environment.NewLine, "|"));
}
