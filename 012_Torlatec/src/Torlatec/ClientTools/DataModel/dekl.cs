/*
 * Declares IVariant, a contract with five settable variant strings, five read-only names for them,
 * and read-only Item and Variant strings. Beside it are small implicitly numbered enums for
 * Icelandic banks, request method, a BS type, partner region and SEPA bank.
 */
namespace Torlatec.ClientTools.DataModel
{
    public interface IVariant 
    {
        string Variant1 { get; set; }
        string Variant2 { get; set; }
        string Variant3 { get; set;}
        string Variant4 { get; set; }
        string Variant5 { get; set; }

        string Variant1Name { get; }
        string Variant2Name { get; }
        string Variant3Name { get; }
        string Variant4Name { get; }
        string Variant5Name { get; }
        string Item { get; }

        string Variant { get; }
        
    }

    public enum IcelandBank : int { Arion, Landsbanki, Íslandbanki, Sparisjóðir }
    public enum PostMethod { GET, POST }
    public enum NetsBSType { Total, Basis }
    /// <summary>
    /// Alle is 0 and so the default. The four Sjælland sub-regions come after Færøerne (10) and
    /// take 11–14, so they do not sit next to Sjælland (2) numerically.
    /// </summary>
    public enum PartnerRegion : int { Alle, Hovedstaden, Sjælland, LollandFalster, Bornholm, Fyn, Nordjylland, Midtjylland, Sydjylland, Grønland, Færøerne,
        Nordsjælland, Midtsjælland, Vestsjælland, Sydsjælland }
    public enum SEPABank : int { Standard, Nordea, Deutsche_Kreditwirtschaft }
}
