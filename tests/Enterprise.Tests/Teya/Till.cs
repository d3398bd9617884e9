using Helpers;
using Torlatec.ClientTools.DataModel;
using XpressErrorLogger;

namespace Enterprise.Tests.Teya;

/// <summary>What the Teya and Adyen flows read of 020's view model (Globals.VM).</summary>
public class Till
{
    public class Pos
    {
        public string TerminalId { get; set; }
        public string ValitorAddress { get; set; }
        public string ValitorAuth { get; set; }
        public long StoreNo { get; set; }
        public string KeyName { get; set; } = "Kassi 1";
    }
    public class Branch
    {
        public string Name { get; set; } = "Dæmaverslun ehf.";
        public string Address { get; set; } = "Laugavegi 1";
    }
    public class Api
    {
        public global::Torlatec.DataModel.Company CompanyEntity { get; } = new() { _Address2 = "101 Reykjavík", _Id = "5501012340" };
        /// <summary>
        /// Ignores T and always returns one settings row, with _SalesInvoice 77.
        /// </summary>
        public Task<CompanySettingsClient[]> Query<T>() => Task.FromResult(new[] { new CompanySettingsClient { _SalesInvoice = 77 } });
    }

    public Pos posinfo { get; set; }
    public Branch BranchConfig { get; set; } = new();
    public Api apinn { get; set; } = new();

    /// <summary>What the till was told in error dialogs (the texts' keys).</summary>
    public List<string> Told { get; } = new();
    /// <summary>
    /// Records only the key. TalaTungum returns keys unchanged, so Told holds keys rather than
    /// translated texts.
    /// </summary>
    public void Bleh(string text) => Told.Add(text);
    public string TalaTungum(string key) => key;
    public void LokaPromptGlugga(string which) { }

    /// <summary>As 020's Hjalparhellur.UpdateTokens stores them.</summary>
    public Task UpdateTeyaTokens(string access, string refresh)
    {
        (posinfo.TerminalId, posinfo.ValitorAddress) = (access, refresh);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sets the logger if it is absent, and installs a new view model as Globals.VM that replaces
    /// any earlier one.
    /// </summary>
    public static Till Use(Pos pos)
    {
        Globals.log4j ??= new Lvl(null, "tests");
        var vm = new Till { posinfo = pos };
        Globals.VM = vm;
        return vm;
    }
}
