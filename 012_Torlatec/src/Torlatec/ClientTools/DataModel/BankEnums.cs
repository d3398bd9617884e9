/*
 * Declares nine bank enums, one per two-letter prefix. All of them except eeBank start with None =
 * 0, so the default value of those types is None. noBank and seBank number their members
 * implicitly; the rest use explicit values.
 */
namespace Torlatec.ClientTools.DataModel
{
    public enum dkBank { None = 0, Danske_Bank = 1, Nordea = 2, BankData = 3, Handelsbanken = 4, BEC = 5, SDC = 6, SEB = 7 }

    public enum noBank { None,  Nordea, Danske_Bank, DNB_Bank, SpareBank }

    public enum seBank { None,  SEB, Nordea, Danske_Bank }

    public enum deBank { None = 0, StarMoney_SFirm = 1, Deutsche_Kreditwirtschaft = 2, Volks_Raiffeisenbanken = 3, Commerzbank = 4 }

    public enum nlBank { None = 0, Rabobank = 1, ING_Bank = 2, ABN_Amro_bank = 3 }

    public enum ukBank { None = 0, Danske_Bank = 1 }

    /// <summary>
    /// eeBank has no None member and Swedbank is 0, so an unset field or default(eeBank) reads as
    /// Swedbank.
    /// </summary>
    public enum eeBank { Swedbank = 0, LHV_bank = 1 }

    public enum chBank { None = 0, UBS_SIX = 1, CreditSuisse = 2, Aargauischen_Kantonalbank = 3 }

    public enum ltBank { None = 0, Standard = 1, Swedbank = 2, SEB = 3, Luminor = 4 }
}
