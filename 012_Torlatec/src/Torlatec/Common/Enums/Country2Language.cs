/*
 * Maps a CountryCode to a Language and to a Currencies value, and tests whether a country is in a
 * static array. Convert and GetCurrency are plain switches that fall back to Language.en and
 * Currencies.EUR for any country without a case. IsEU reads the static EUCountries array, which
 * stays null until SetEU fills it, so SetEU must run before the first IsEU call. The three lookups
 * are independent: membership, language and currency come from separate tables and are never
 * checked against one another.
 */
using System.Linq;

namespace Torlatec.Common.Enums
{
    public static class Country2Language
    {
        /// <summary>
        /// Null until SetEU runs. The field is public and writable, so any code that replaces the
        /// array changes every later IsEU result.
        /// </summary>
        public static CountryCode[] EUCountries;
        /// <summary>
        /// Runs a linear search of EUCountries with Enumerable.Contains. If SetEU has not run, the
        /// array is null and Contains throws ArgumentNullException instead of returning false.
        /// </summary>
        public static bool IsEU(CountryCode c)
        {
            return EUCountries.Contains(c);
        }

        /// <summary>
        /// Builds a new array on each call and replaces any earlier one, so calling it twice is
        /// harmless, and any array assigned to EUCountries in between is lost.
        /// </summary>
        internal static void SetEU()
        {
            // Membership is exactly this list. A country not named here makes IsEU return false;
            // for example, Norway returns false even though Convert and GetCurrency both have
            // cases for it.
            EUCountries = new CountryCode[] { CountryCode.Denmark, CountryCode.Sweden, CountryCode.Germany, CountryCode.Finland, CountryCode.Belgium, CountryCode.Bulgaria, CountryCode.Cyprus, CountryCode.France, CountryCode.Hungary, CountryCode.Italy, CountryCode.Latvia, CountryCode.Netherlands, CountryCode.Greece,  CountryCode.Ireland, CountryCode.Poland, CountryCode.Spain, CountryCode.Portugal, CountryCode.Estonia, CountryCode.Lithuania, CountryCode.Croatia, CountryCode.Luxembourg, CountryCode.Malta, CountryCode.Romania, CountryCode.CzechRepublic, CountryCode.Slovakia, CountryCode.Slovenia, CountryCode.Austria, CountryCode.Monaco, CountryCode.NorthernIreland };
        }

        /// <summary>
        /// Picks a language for a country by falling through grouped case labels, so several
        /// countries share one result. Regional variants are used where a Language member exists:
        /// Austria gives de_at and Switzerland gives de_ch, while Germany, Liechtenstein and
        /// Luxembourg all give plain de.
        /// </summary>
        public static Language Convert(CountryCode c)
        {
            switch (c)
            {
                // Denmark, the Faroe Islands and Greenland all map to da, the same group that
                // GetCurrency maps to DKK.
                case CountryCode.Denmark:
                case CountryCode.FaroeIslands:
                case CountryCode.Greenland:
                    return Language.da;
                case CountryCode.Norway:
                    return Language.nb;
                case CountryCode.Sweden:
                    return Language.sv;
                case CountryCode.Switzerland:
                    return Language.de_ch;
                case CountryCode.Austria:
                    return Language.de_at;
                case CountryCode.Germany:
                case CountryCode.Liechtenstein:
                case CountryCode.Luxembourg:
                    return Language.de;
                case CountryCode.UnitedStates:
                    return Language.en_us;
                // Australia, India, Malaysia, New Zealand and Singapore all map to en_sg. This is
                // separate from en_us for the United States and en for the United Kingdom.
                case CountryCode.Australia:
                case CountryCode.India:
                case CountryCode.Malaysia:
                case CountryCode.NewZealand:
                case CountryCode.Singapore:
                    return Language.en_sg;
                case CountryCode.Finland:
                    return Language.fi;
                case CountryCode.Algeria:
                case CountryCode.Belgium:
                case CountryCode.France:
                case CountryCode.FrenchPolynesia:
                case CountryCode.Mauritius:
                case CountryCode.Monaco:
                case CountryCode.FrenchGuiana:
                case CountryCode.Senegal:
                    return Language.fr;
                case CountryCode.Hungary:
                    return Language.hu;
                case CountryCode.Iceland:
                    return Language.Is;
                case CountryCode.Italy:
                    return Language.it;
                case CountryCode.Latvia:
                    return Language.lv;
                case CountryCode.Netherlands:
                    return Language.nl;
                case CountryCode.Poland:
                    return Language.pl;
                case CountryCode.Russia:
                    return Language.ru;
                case CountryCode.Türkiye:
                    return Language.tr;
                case CountryCode.Estonia:
                    return Language.et;
                case CountryCode.Lithuania:
                    return Language.lt;
                case CountryCode.UnitedKingdom:
                    return Language.en;
                case CountryCode.Thailand:
                    return Language.th;
                case CountryCode.CzechRepublic:
                    return Language.cs;
                case CountryCode.Romania:
                    return Language.ro;
                case CountryCode.Andorra:
                case CountryCode.Argentina:
                case CountryCode.Bolivia:
                case CountryCode.Chile:
                case CountryCode.Colombia:
                case CountryCode.CostaRica:
                case CountryCode.Cuba:
                case CountryCode.DominicanRepublic:
                case CountryCode.Ecuador:
                case CountryCode.ElSalvador:
                case CountryCode.Guatemala:
                case CountryCode.Honduras:
                case CountryCode.Jamaica:
                case CountryCode.Mexico:
                case CountryCode.Nicaragua:
                case CountryCode.Panama:
                case CountryCode.Paraguay:
                case CountryCode.Peru:
                case CountryCode.PuertoRico:
                case CountryCode.Spain:
                case CountryCode.Uruguay:
                case CountryCode.Venezuela:
                    return Language.es;
                case CountryCode.Angola:
                case CountryCode.Brazil:
                case CountryCode.CapeVerde:
                case CountryCode.Mozambique:
                case CountryCode.Portugal:
                    return Language.pt;
                case CountryCode.Egypt:
                case CountryCode.Iran:
                case CountryCode.Iraq:
                case CountryCode.Kuwait:
                case CountryCode.SaudiArabia:
                case CountryCode.UnitedArabEmirates:
                    return Language.ar;
                // Northern Ireland gets en, the same language the default branch would give it.
                case CountryCode.NorthernIreland:
                    return Language.en;
                // Any country without a case gets English. That includes several countries listed
                // in EUCountries, such as Bulgaria, Greece, Ireland and Malta.
                default:
                    return Language.en;
            }
        }

        /// <summary>
        /// Returns a country's currency through a switch where each case assigns c and breaks, and
        /// the single return below hands c back. Example: Greenland falls into the group with the
        /// Faroe Islands and Denmark and returns DKK, while Norway, with its own case, returns NOK.
        /// </summary>
        public static Currencies GetCurrency(CountryCode country)
        {
            Currencies c;
            switch (country)
            {
                case (CountryCode.Canada):
                    c = Currencies.CAD;
                    break;
                // Panama shares the United States case and returns USD.
                case (CountryCode.Panama):
                case (CountryCode.UnitedStates):
                    c = Currencies.USD;
                    break;
                case (CountryCode.FaroeIslands):
                case (CountryCode.Greenland):
                case (CountryCode.Denmark):
                    c = Currencies.DKK;
                    break;
                case (CountryCode.Norway):
                    c = Currencies.NOK;
                    break;
                case (CountryCode.Sweden):
                    c = Currencies.SEK;
                    break;
                case (CountryCode.Poland):
                    c = Currencies.PLN;
                    break;
                case (CountryCode.UnitedKingdom):
                    c = Currencies.GBP;
                    break;
                case (CountryCode.Switzerland):
                    c = Currencies.CHF;
                    break;
                case (CountryCode.CzechRepublic):
                    c = Currencies.CZK;
                    break;
                case (CountryCode.Russia):
                    c = Currencies.RUB;
                    break;
                case (CountryCode.Iceland):
                    c = Currencies.ISK;
                    break;
                case (CountryCode.NewZealand):
                    c = Currencies.NZD;
                    break;
                case (CountryCode.Australia):
                    c = Currencies.AUD;
                    break;
                case (CountryCode.Türkiye):
                    c = Currencies.TRY;
                    break;
                case (CountryCode.Brazil):
                    c = Currencies.BRL;
                    break;
                case (CountryCode.Albania):
                    c = Currencies.ALL;
                    break;
                case (CountryCode.Argentina):
                    c = Currencies.ARS;
                    break;
                case (CountryCode.Laos):
                    c = Currencies.LAK;
                    break;
                case (CountryCode.Thailand):
                    c = Currencies.THB;
                    break;
                case (CountryCode.Malaysia):
                    c = Currencies.MYR;
                    break;
                case (CountryCode.Vietnam):
                    c = Currencies.VND;
                    break;
                case (CountryCode.Singapore):
                    c = Currencies.SGD;
                    break;
                case (CountryCode.HongKong):
                    c = Currencies.HKD;
                    break;
                case CountryCode.Japan:
                    c = Currencies.JPY;
                    break;
                case (CountryCode.China):
                    c = Currencies.CNY;
                    break;
                case (CountryCode.UnitedArabEmirates):
                    c = Currencies.AED;
                    break;
                case (CountryCode.SouthAfrica):
                    c = Currencies.ZAR;
                    break;
                case (CountryCode.Hungary):
                    c = Currencies.HUF;
                    break;
                case (CountryCode.Israel):
                    c = Currencies.ILS;
                    break;
                case (CountryCode.Afghanistan):
                    c = Currencies.AFA;
                    break;
                case (CountryCode.India):
                    c = Currencies.INR;
                    break;
                case (CountryCode.Pakistan):
                    c = Currencies.PKR;
                    break;
                case (CountryCode.Indonesia):
                    c = Currencies.IDR;
                    break;
                case (CountryCode.Philippines):
                    c = Currencies.PHP;
                    break;
                case (CountryCode.BosniaHerzegovina):
                    c = Currencies.BAM;
                    break;
                case (CountryCode.Egypt):
                    c = Currencies.EGP;
                    break;
                case (CountryCode.SaudiArabia):
                    c = Currencies.SAR;
                    break;
                // Any country without its own case gets EUR. Euro countries such as Germany or
                // France depend on this branch. Every other unlisted country lands here too, so
                // Romania, for example, also returns EUR.
                default:
                    c = Currencies.EUR;
                    break;
            }
            return c;
        }
    }
}
