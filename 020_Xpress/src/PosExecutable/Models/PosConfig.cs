/*
 * Holds the POS settings rows in one private list and exposes them as typed properties. Every
 * setting lookup goes through ComputerSettings, which hides shared rows whenever this machine has
 * its own row for the same key. GetSettings then matches key, system flag, user, group and
 * computer, and GetSingleSetting takes the first match or logs the miss. Each property reruns that
 * lookup on every read, parses the value, and falls back to a default string when no row matches.
 * SetValue and the key setters edit only the in-memory list, and UpdateSettings sends the whole
 * list back through a CrudAPI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.Common;

namespace PosExecutable.Models
{
    public class PosConfig
    {
        /// <summary>
        /// Working list of rows. SetValue, the key setters and UpdateSettings all act on this same
        /// instance, and ComputerSettings reads it lazily.
        /// </summary>
        List<XpressSettings> settingsList;

        public PosConfig(IEnumerable<XpressSettings> settings)
        {
            // ToList builds a new list holding the same row objects, so appends here leave the
            // caller's sequence alone while in-place edits to a row are visible through it; a null
            // argument throws ArgumentNullException.
            settingsList = settings.ToList();
        }

        /// <summary>
        /// Filters ComputerSettings, not the raw list, so machine overrides are already applied.
        /// Key, user, group and computer each go through EqualOrNull, while system must match
        /// exactly, so the default false excludes system rows. Example: computer "POS1" matches
        /// rows tagged POS1 or untagged rows but not POS2 rows, while leaving computer null matches
        /// all three.
        /// </summary>
        IEnumerable<XpressSettings> GetSettings(string key = null, string value = null, bool system = false,
            string user = null, string group = null, string computer = null)
        {
            return ComputerSettings.Where(o =>
                EqualOrNull(o.Key, key) && o.System == system &&
                EqualOrNull(o.User, user) && EqualOrNull(o.Group, group) && EqualOrNull(o.Computer, computer));
        }

        /// <summary>
        /// Takes the first match in list order and returns null when there is none, after logging a
        /// message that names the key with code 333. Without a computer argument, rows tagged for
        /// other machines still match when this machine has no row for that key, so list order
        /// decides which one wins.
        /// </summary>
        public XpressSettings GetSingleSetting(string key = null, string value = null, bool system = false,
            string user = null, string group = null, string computer = null)
        {
            var result = GetSettings(key, value, system, user, group, computer)?.FirstOrDefault();
            if (result is null)
            {
                Helpers.Globals.log4j.Log($"XPress stilling {key} fannst ekki.", 333, true);
            }
            return result;
        }

        /// <summary>
        /// Wildcard test for each filter dimension. It is true when no filter value is given, when
        /// the strings are equal (ordinal, case-sensitive), or when the row leaves the property
        /// null or empty, so an untagged row matches every computer.
        /// </summary>
        private bool EqualOrNull(string prop, string input)
        {
            return input == null || input == prop || string.IsNullOrEmpty(prop);
        }

        /// <summary>
        /// Replaces the row with the same RowId at its existing index, or appends the setting when
        /// no row has that id or the id is the default for its type. Two new rows with default ids
        /// are therefore both appended rather than one replacing the other. Any exception is caught
        /// and reported as false, and nothing reaches the server until UpdateSettings runs.
        /// </summary>
        public bool SetValue(XpressSettings setting)
        {
            try
            {
                var obj = settingsList.FirstOrDefault(o => o.RowId == setting.RowId);

                if (obj != null && !IsDefaultRowId(setting.RowId))
                {
                    settingsList[settingsList.IndexOf(obj)] = setting;
                }
                else
                {
                    settingsList.Add(setting);
                }
            }
            catch { return false; }

            return true;
        }

        /// <summary>
        /// EqualityComparer&lt;T&gt;.Default compares against default(T) for whatever type RowId
        /// has, value or reference, so a numeric zero or a null reference both count as default.
        /// </summary>
        private static bool IsDefaultRowId<T>(T rowId)
        {
            return EqualityComparer<T>.Default.Equals(rowId, default(T));
        }

        /// <summary>
        /// Sends every row in the list, changed or not, and returns the ErrorCodes result of
        /// CrudAPI.Update. Property setters and SetValue reach the server only through this call.
        /// </summary>
        public async Task<ErrorCodes> UpdateSettings(BaseAPI api)
        {
            return await new CrudAPI(api).Update(settingsList);
        }

        /// <summary>
        /// Read from the environment on every access, and null when COMPUTERNAME is unset. In that
        /// case o.Computer == ComputerName holds for rows whose Computer is null, so those rows are
        /// treated as this machine's own.
        /// </summary>
        public string ComputerName => Environment.GetEnvironmentVariable("COMPUTERNAME");

        [Display(GroupName = "Technical", Description = "")]
        public IEnumerable<XpressSettings> ComputerSettings
        {
            get
            {
                // returns common settings, then overrides with more specific local ones
                var list = settingsList;
                // computerKeys is a deferred query, so the Contains call below re-scans the list
                // and rereads COMPUTERNAME for each row. Example: take rows LogoutTimer (untagged,
                // 30) and LogoutTimer (POS1, 10). On POS1 only the POS1 row survives. On POS2 no
                // LogoutTimer row belongs to this machine, so both survive, and the caller's
                // computer filter then drops the POS1 row.
                var computerKeys = list
                .Where(o => o.Computer == ComputerName)
                .Select(o => o.Key);

                // The result is lazy as well and reads settingsList at enumeration time, so it
                // reflects rows added or replaced after this getter was called.
                return list.Where(o => !computerKeys.Contains(o.Key) || ComputerName == o.Computer);
            }
        }

        /// <summary>
        /// Properties without a computer argument accept rows tagged for any machine, subject to
        /// ComputerSettings. String properties like this one fall back to an empty string.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public string HeaderModifiers => GetSingleSetting("HeaderModifiers")?.Value ?? "";
        /// <summary>
        /// Enum.Parse is case-sensitive here and throws ArgumentException for a stored name that is
        /// not a Key member; a missing row gives F6.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public Key SearchHeaderKey
        {
            get
            {
                var x = GetSingleSetting("SearchHeaderKey");
                return (Key)Enum.Parse(typeof(Key), x?.Value ?? "F6");
            }
            set
            {
                // The lookup ignores the computer. When any matching row exists, whether shared or
                // another machine's, that row is edited and, once saved, the change applies
                // wherever that row is read. Only when no row matches is a new one tagged with
                // this computer appended through SetValue.
                var x = GetSingleSetting("SearchHeaderKey");
                if (x is null)
                {
                    SetValue(new XpressSettings
                    {
                        Key = "SearchHeaderKey",
                        Value = value.ToString(),
                        Computer = ComputerName
                    });
                    return;
                }
                // x is the same object held in settingsList, so this edit is included in the next
                // UpdateSettings without calling SetValue.
                x.Value = value.ToString();
            }
        }
        /// <summary>
        /// Passing computer restricts matches to this machine's rows and untagged ones.
        /// Convert.ToInt32 parses with the current culture and throws FormatException on an empty
        /// or non-numeric value, because ?? substitutes "17" only for a missing row or a null
        /// value.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public int KeyElapsed => Convert.ToInt32(GetSingleSetting("KeyElapsed", computer: ComputerName)?.Value ?? "17");
        [Display(GroupName = "Technical", Description = "")]
        public int BarcodeLength => Convert.ToInt32(GetSingleSetting("BarcodeLength", computer: ComputerName)?.Value ?? "13");
        /// <summary>
        /// Convert.ToBoolean accepts True or False in any letter case, ignoring surrounding spaces.
        /// Any other stored text, including an empty string, throws FormatException instead of
        /// taking the default.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public bool GSMPosi => Convert.ToBoolean(GetSingleSetting("GSMPosi")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool Millifaersla => Convert.ToBoolean(GetSingleSetting("Millifaersla")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string Millif_grr => GetSingleSetting("Millif_grr")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public bool MillifaerslaErlend => Convert.ToBoolean(GetSingleSetting("MillifaerslaErlend")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string Millif_erl_grr => GetSingleSetting("Millif_erl_grr")?.Value ?? "";
        /// <summary>
        /// The display flags and texts below are read per machine, like KeyElapsed.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public bool LineDisplayPresent => Convert.ToBoolean(GetSingleSetting("LineDisplayPresent", computer: ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool SerialDisplayPresent => Convert.ToBoolean(GetSingleSetting("SerialDisplayPresent", computer: ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string LineDisplay_WelcomeText1 => GetSingleSetting("LineDisplay_WelcomeText1", computer: ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string LineDisplay_WelcomeText2 => GetSingleSetting("LineDisplay_WelcomeText2", computer: ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string LineDisplay_EOSMessage1 => GetSingleSetting("LineDisplay_EOSMessage1", computer: ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string LineDisplay_EOSMessage2 => GetSingleSetting("LineDisplay_EOSMessage2", computer: ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string TerminatorModifiers => GetSingleSetting("TerminatorModifiers")?.Value ?? "";
        /// <summary>
        /// Same lookup, parsing and setter rules as SearchHeaderKey, with Return as the fallback
        /// key.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public Key SearchTerminatorKey
        {
            get
            {
                var x = GetSingleSetting("SearchTerminatorKey");
                return (Key)Enum.Parse(typeof(Key), x?.Value ?? "Return");
            }
            set
            {
                var x = GetSingleSetting("SearchTerminatorKey");
                if (x is null)
                {
                    SetValue(new XpressSettings
                    {
                        Key = "SearchTerminatorKey",
                        Value = value.ToString(),
                        Computer = ComputerName
                    });
                    return;
                }
                x.Value = value.ToString();
            }
        }
        [Display(GroupName = "Technical", Description = "")]
        public string UIType => GetSingleSetting("UIType")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string EditViewPin => GetSingleSetting("EditViewPin")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string QuickItems => GetSingleSetting("QuickItems")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string QuickJSON => GetSingleSetting("QuickJSON")?.Value ?? "";

        public string SaltMerchantGuid => GetSingleSetting("SaltMerchantGuid")?.Value ?? "";

        public string PeiClientId => GetSingleSetting("PeiClientId")?.Value ?? "";
        public string PeiClientSecret => GetSingleSetting("PeiClientSecret")?.Value ?? "";
        /// <summary>
        /// Falls back to 0 when the row is missing; the neighbouring credential strings fall back
        /// to empty text.
        /// </summary>
        public int PeiMerchantId => Convert.ToInt32(GetSingleSetting("PeiMerchantId")?.Value ?? "0");
        public string TalvonoSecret => GetSingleSetting("TalvonoSecret")?.Value ?? "";
        /// <summary>
        /// Unlike its neighbours, this returns null, not an empty string, when the row is missing.
        /// </summary>
        public string TalvonoApi => GetSingleSetting("TalvonoApi")?.Value;
        [Display(GroupName = "Technical", Description = "")]
        public string TalvonoAppId => GetSingleSetting("TalvonoAppId")?.Value ?? "";
        /// <summary>
        /// Double quotes are stripped before splitting on semicolons, so "A1";"B2" gives A1 and B2.
        /// A missing row yields a one-element array holding an empty string, never an empty array.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public string[] VariablePriceItems => (GetSingleSetting("VariablePriceItems")?.Value ?? "").Replace("\"", "").Split(';');
        [Display(GroupName = "Technical", Description = "")]
        public double CurrencyCommissionFixed => Convert.ToDouble(GetSingleSetting("CurrencyCommissionFixed")?.Value ?? "0.0");
        [Display(GroupName = "Technical", Description = "")]
        public double CurrencyCommissionPercent => Convert.ToDouble(GetSingleSetting("CurrencyCommissionPercent")?.Value ?? "0.0");
        [Display(GroupName = "Technical", Description = "")]
        public int CashLeftInDrawer => Convert.ToInt32(GetSingleSetting("CashLeftInDrawer")?.Value ?? "0");
        /// <summary>
        /// Split the same way as VariablePriceItems, with the same single empty element when the
        /// row is missing.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public string[] GiftCardItem => (GetSingleSetting("GiftCardItem")?.Value ?? "").Replace("\"", "").Split(';');
        [Display(GroupName = "Technical", Description = "")]
        public string MaxPayout => GetSingleSetting("MaxPayout")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string GiftCardPromptVersion => GetSingleSetting("GiftCardPromptVersion")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string GiftCardUsageVersion => GetSingleSetting("GiftCardUsageVersion")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public bool GiftCardEnable => Convert.ToBoolean(GetSingleSetting("GiftCardEnable")?.Value ?? "False");
        /// <summary>
        /// The only flag in this class that defaults to true when its row is missing.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public bool CreditNoteEnableKtPrompt => Convert.ToBoolean(GetSingleSetting("CreditNoteEnableKtPrompt")?.Value ?? "True");
        [Display(GroupName = "Technical", Description = "")]
        public bool DisableTaxFree => Convert.ToBoolean(GetSingleSetting("DisableTaxFree")?.Value ?? "False");
        public bool LockSalesNumbers => Convert.ToBoolean(GetSingleSetting("LockSalesNumbers")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool LeikbreytirGiftCardEnable => Convert.ToBoolean(GetSingleSetting("LeikbreytirGiftCardEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string G2WCardBrand => GetSingleSetting("G2WCardBrand")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string G2WPartnerEmail => GetSingleSetting("G2WPartnerEmail")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string G2WPartnerPass => GetSingleSetting("G2WPartnerPass")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string G2WCustomerEmail => GetSingleSetting("G2WCustomerEmail")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string G2WCustomerPass => GetSingleSetting("G2WCustomerPass")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string Gift2WalletItem => GetSingleSetting("Gift2WalletItem")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public int G2WNrOfYears => Convert.ToInt32(GetSingleSetting("G2WNrOfYears")?.Value ?? "4");
        [Display(GroupName = "Technical", Description = "")]
        public bool YAYGiftCardEnable => Convert.ToBoolean(GetSingleSetting("YAYGiftCardEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool YAYChangeAmount => Convert.ToBoolean(GetSingleSetting("YAYChangeAmount")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string YAYURIAPI => GetSingleSetting("YAYURIAPI")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public bool CreditNoteEnable => Convert.ToBoolean(GetSingleSetting("CreditNoteEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool PrinterEnable => Convert.ToBoolean(GetSingleSetting("PrinterEnable")?.Value ?? "False");
        /// <summary>
        /// Returns null, not an empty string, when the row or its value is missing; ToString on a
        /// string returns the same string.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public string EnableOrOverridePdfPrinter => GetSingleSetting("EnableOrOverridePdfPrinter")?.Value?.ToString() ?? null;
        [Display(GroupName = "Technical", Description = "")]
        public bool RegisterEnable => Convert.ToBoolean(GetSingleSetting("RegisterEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool AlwaysOpenRegister => Convert.ToBoolean(GetSingleSetting("AlwaysOpenRegister")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool CashEnable => Convert.ToBoolean(GetSingleSetting("CashEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool Alipay => Convert.ToBoolean(GetSingleSetting("Alipay")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool Talvono => Convert.ToBoolean(GetSingleSetting("Talvono")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool Pei => Convert.ToBoolean(GetSingleSetting("Pei")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string StoreDim => GetSingleSetting("StoreDim")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public int PriceGroup => Convert.ToInt32(GetSingleSetting("PriceGroup")?.Value ?? "0");
        [Display(GroupName = "Technical", Description = "")]
        public string ProductGroupToFilter => GetSingleSetting("ProductGroupToFilter")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string ProductGroupFilter => GetSingleSetting("ProductGroupFilter")?.Value ?? "";
        /// <summary>
        /// Returned as text rather than a number, with "0" when the row is missing.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public string MaxDiscount => GetSingleSetting("MaxDiscount")?.Value ?? "0";
        [Display(GroupName = "Technical", Description = "")]
        public bool RequestEnable => Convert.ToBoolean(GetSingleSetting("RequestEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool DebtorListEnable => Convert.ToBoolean(GetSingleSetting("DebtorListEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool AMLPrompt => Convert.ToBoolean(GetSingleSetting("AMLPrompt")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public double AMLAmount => Convert.ToDouble(GetSingleSetting("AMLAmount")?.Value ?? "150000000");
        [Display(GroupName = "Technical", Description = "")]
        public bool OpenOrdersEnable => Convert.ToBoolean(GetSingleSetting("OpenOrdersEnable")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string InvoiceFilter => GetSingleSetting("InvoiceFilter")?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public bool SalesOrderFilterDefaultCustomer => Convert.ToBoolean(GetSingleSetting("SalesOrderFilterDefaultCustomer")?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool Simulate => Convert.ToBoolean(GetSingleSetting("Simulate")?.Value ?? "False");
        /// <summary>
        /// The positional arguments mean system false and computer ComputerName, the same
        /// per-machine lookup as the named computer argument used above.
        /// </summary>
        [Display(GroupName = "Technical", Description = "")]
        public bool Phoneorder => Convert.ToBoolean(GetSingleSetting("Phoneorder", null, false, null, null, ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public int InvoiceDaysOld => Convert.ToInt32(GetSingleSetting("InvoiceDaysOld", null, false, null, null, ComputerName)?.Value ?? "2");
        [Display(GroupName = "Technical", Description = "")]
        public bool UseOnScrKeypad => Convert.ToBoolean(GetSingleSetting("UseOnScrKeypad", null, false, null, null, ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public bool AllowDeposit => Convert.ToBoolean(GetSingleSetting("AllowDeposit", null, false, null, null, ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public int LogoutTimer => Convert.ToInt32(GetSingleSetting("LogoutTimer", null, false, null, null, ComputerName)?.Value ?? "30");
        [Display(GroupName = "Technical", Description = "")]
        public string YAYAPI => GetSingleSetting("YAYAPI", null, false, null, null, ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string YAYSECRET => GetSingleSetting("YAYSECRET", null, false, null, null, ComputerName)?.Value ?? "";

        /// <summary>
        /// Passing system true considers only system rows, for this machine or untagged, and falls
        /// back to ten zeros.
        /// </summary>
        public string DefaultAccount => GetSingleSetting("DefaultAccount", null, true, null, null, ComputerName)?.Value ?? "0000000000";
        [Display(GroupName = "Technical", Description = "")]
        public bool EmployeeTimeRegister => Convert.ToBoolean(GetSingleSetting("EmployeeTimeRegister", null, false, null, null, ComputerName)?.Value ?? "False");
        [Display(GroupName = "Technical", Description = "")]
        public string EmployeeTimeRegisterType => GetSingleSetting("EmployeeTimeRegisterType", null, false, null, null, ComputerName)?.Value ?? "";
        [Display(GroupName = "Technical", Description = "")]
        public string CurioCompany => GetSingleSetting("CurioCompany", null, false, null, null, ComputerName)?.Value ?? "";

        /// <summary>
        /// Uses TryParse, so a malformed or empty value yields false instead of throwing as the
        /// Convert-based flags do; only system rows are considered.
        /// </summary>
        [Display(GroupName = "Security", Description = "")]
        public bool RequirePassword
        {
            get
            {
                if (bool.TryParse(GetSingleSetting("RequirePassword",  system: true)?.Value ?? "false", out bool b))
                {
                    return b;
                }
                return false;
            }
        }
    }
}
