using System.Globalization;

namespace PrinterApiLibary;

// What PlanetPayReceiptPrinter's static receipts (PlanetPayReceiptPrinter.PrinterTable.cs) are given and use.

/// <summary>The PlanetPay terminal connection a receipt is printed for.</summary>
public class PlanetPayCom
{
}

/// <summary>Where and how a receipt prints: the printer's name, the locale and the store.</summary>
public class PrinterInfo
{
    public string PrinterName { get; set; }
    public PrinterLocale Locale { get; set; } = new();
    public OrganizationInfo OrganizationInfo { get; set; } = new();
}

public class PrinterLocale
{
    public CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentCulture;
}

public class OrganizationInfo
{
    public string Name { get; set; }
    public string Address { get; set; }
    public string Id { get; set; }
}

public static class Create
{
    /// <summary>
    /// The store's header, "TEST" on a test receipt, then the receipt text the terminal sent
    /// (its PrintData).
    /// </summary>
    public static string GetTransactionTextPlanet(OrganizationInfo organization, PlanetPayCom planetPayCom,
        PrinterLocale locale, bool test, string language, dynamic receiptInformation) =>
        string.Join("\n", organization.Name, organization.Address, organization.Id, test ? "TEST" : "",
            (string)receiptInformation.PrintData);
}

public static class PlanetPayMessages
{
    /// <summary>An 8 by 8 dot cross as a raster image (GS v 0).</summary>
    public static readonly byte[] ImageCheckCross =
        { 29, 118, 48, 0, 1, 0, 8, 0, 0x81, 0x42, 0x24, 0x18, 0x18, 0x24, 0x42, 0x81 };
}

public static class ReceiptTextExtensions
{
    public static string GetCountryAbbreviation(this CultureInfo culture) => new RegionInfo(culture.Name).TwoLetterISORegionName;
    public static string GetLanguageAbbreviation(this CultureInfo culture) => culture.TwoLetterISOLanguageName;

    /// <summary>
    /// Cuts each line of the text into lines of at most width characters, breaking at spaces where
    /// it can, as Globals.SetjaLinubilIStrenginn does.
    /// </summary>
    public static List<string> Wrapping(this string text, int width) =>
        text.Replace("\r\n", "\n").Split('\n').SelectMany(p => Helpers.Globals.SetjaLinubilIStrenginn(p.Trim(), width).Split(Environment.NewLine)).ToList();
}
