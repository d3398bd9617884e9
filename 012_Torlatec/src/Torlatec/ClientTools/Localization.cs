/*
 * Loads per-language UI text from embedded "key===value" resources and caches one instance per
 * language in a static array indexed by the Language enum. SetLocalizationStrings must run first:
 * it creates that array, picks the current language and the English fallback, and initializes
 * AppEnums. A lookup checks user labels, the language's own texts, its base language (German or
 * English for some languages), then English, and finally returns the key itself. Root languages
 * also get composite labels assembled from existing texts. A thread-static instance can override
 * the language chosen for the current thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools
{
    public class Localization
    {
        /// <summary>
        /// Cache of loaded languages indexed by (int)Language; slot 0 also holds the current
        /// default written by SetLocalizationStrings and SetDefault. Its 28 slots are the bound
        /// that Valid checks.
        /// </summary>
        static Localization[] languages;
        /// <summary>
        /// LocalizationStrings is the current language used by the static lookups; Eng is the
        /// English fallback that every lookup consults last.
        /// </summary>
        static Localization LocalizationStrings, Eng;
        private const string seperator = "===";
        /// <summary>
        /// LanguageCode is the current language; InititalLanguageCode is the one chosen on first
        /// initialization, and SetDefault restores it when given Language.Default.
        /// </summary>
        public static Language LanguageCode, InititalLanguageCode;
        /// <summary>
        /// Texts read from the language file plus, for root languages, the composite labels. It is
        /// null when no file was found, and such an instance is never cached.
        /// </summary>
        public readonly Dictionary<string, string> LanDict;
        public readonly Language language;
        /// <summary>
        /// German or English for languages derived from them, as chosen in _getLocalization; null
        /// for root languages.
        /// </summary>
        readonly Localization BaseLanguage;
        /// <summary>
        /// Per-thread override that GetLocalization(Language) returns when its language matches the
        /// request.
        /// </summary>
        [ThreadStatic]
        private static Localization ThreadLanguage;

        /// <summary>
        /// Every language and user dictionary is created here, so all of them share the same key
        /// comparer.
        /// </summary>
        public static Dictionary<string, string> CreateLanguageDictionary(int Capacity = 0)
        {
            return new Dictionary<string, string>(Capacity, StringNoCaseCompare.GetCompare());
        }

        public static void SetLocalizationStrings(string languageCode)
        {
            SetLocalizationStrings(languageCode, null);
        }

        /// <summary>
        /// When Name is given as a culture-style name, it takes precedence over languageCode;
        /// otherwise languageCode is parsed, with English as the last resort.
        /// </summary>
        public static void SetLocalizationStrings(string languageCode, string Name)
        {
            // On the first call the cache is created and a null code means English; on later calls
            // a null code leaves everything unchanged.
            var staticInit = false;
            if (languages == null)
            {
                languages = new Localization[28];
                staticInit = true;
                if (languageCode == null)
                    languageCode = "en";
            }
            else if (languageCode == null)
                return;

            languageCode = CheckLanguageCode(languageCode);

            Language res = Language.Default;
            // Name is tried only when it differs from the normalized code. For example, "en-gb" is
            // parsed as en_gb, and if no enum value matches, languageCode is parsed instead.
            if (Name!=null && languageCode != Name)
            {
                Name = Name.Replace('-', '_'); // .Net uses '-' such as en-gb, en-in and for-pt
                if (!Enum.TryParse(Name, true, out res))
                    res = Language.Default;
            }
            // Language.Default acts as the "nothing parsed yet" marker here; a code that matches
            // no enum value ends up as Language.en.
            if (res == Language.Default && !Enum.TryParse(languageCode, true, out res))
                res = Language.en; // fallback
            LanguageCode = res;

            // we load up all non US languages on top of the US language
            var loc = _getLocalization(res);
            // On first use Eng is still null, so a language with no text file comes back null
            // here; English is then loaded instead and becomes the current language.
            if (loc == null)
            {
                res = Language.en;
                LanguageCode = Language.en;
                loc = _getLocalization(Language.en);
            }

            // Eng must point at English before other lookups run; for a non-English language it is
            // fetched from the cache or loaded separately.
            if (res != Language.en)
                Eng = _getLocalization(Language.en);
            else
                Eng = loc;

            // Only the first call sets the initial language, slot 0, LocalizationStrings and
            // AppEnums. Later calls change LanguageCode and Eng but leave LocalizationStrings as
            // it is.
            if (staticInit)
            {
                InititalLanguageCode = res;
                languages[0] = loc;
                languages[0] = LocalizationStrings = loc;
                // update AppEnums
                AppEnums.Init(false, res);
            }
        }

        /// <summary>
        /// Maps alternative codes to supported ones before enum parsing, ignoring case: "no", "nn"
        /// and "nob" become "nb", "se" becomes "sv", and en-my, en-au, en-nz and en-in become
        /// "en_sg". A code matching none of the checks is returned unchanged.
        /// </summary>
        public static string CheckLanguageCode(string languageCode)
        { 
            // check for alternative names
            if (String.Compare(languageCode, "no", StringComparison.OrdinalIgnoreCase) == 0  // early we used no instead of nb, we now support nb, nn and nob
                || String.Compare(languageCode, "nn", StringComparison.OrdinalIgnoreCase) == 0
                || String.Compare(languageCode, "nob", StringComparison.OrdinalIgnoreCase) == 0)
                languageCode = "nb";
            else if (String.Compare(languageCode, "se", StringComparison.OrdinalIgnoreCase) == 0)
                languageCode = "sv";
            else if (String.Compare(languageCode, "Is", StringComparison.OrdinalIgnoreCase) == 0)
                languageCode = "Is";
            else if (String.Compare(languageCode, "en-my", StringComparison.OrdinalIgnoreCase) == 0 
                || String.Compare(languageCode, "en-au", StringComparison.OrdinalIgnoreCase) == 0 
                || String.Compare(languageCode, "en-nz", StringComparison.OrdinalIgnoreCase) == 0 
                || String.Compare(languageCode, "en-in", StringComparison.OrdinalIgnoreCase) == 0 
                )
                languageCode = "en_sg";     // use Singapore English

            return languageCode;
        }
        /// <summary>
        /// Switches the current language after initialization; Language.Default means the initial
        /// language. When the requested language is already current, nothing happens, AppEnums
        /// included, and Eng is never changed here.
        /// </summary>
        public static void SetDefault(Language res)
        {
            if (res == Language.Default) res = InititalLanguageCode;
            if (res != LanguageCode)
            {
                LanguageCode = res;
                languages[0] = LocalizationStrings = _getLocalization(res);
                // update AppEnums
                AppEnums.Init(true, res);
            }
        }

        /// <summary>
        /// Tries the code as an enum name first, then again after CheckLanguageCode. For example,
        /// "en-au" fails the first parse, maps to "en_sg" and parses on the second try. An unknown
        /// code yields the current language.
        /// </summary>
        public static Localization GetLocalization(string languageCode)
        {
            Language res;
            if (Enum.TryParse(languageCode, true, out res))
                return _getLocalization(res);

            languageCode = CheckLanguageCode(languageCode);
            if (Enum.TryParse(languageCode, true, out res))
                return _getLocalization(res);
            return LocalizationStrings;
        }

        /// <summary>
        /// Prefers the calling thread's override when it is for the same language, so that
        /// instance, with any user labels it carries, is returned instead of the cached one.
        /// </summary>
        public static Localization GetLocalization(Language res)
        {
            var loc = ThreadLanguage;
            if (loc != null && loc.language == res)
                return loc;
            return _getLocalization(res);
        }

        /// <summary>
        /// Ignores the thread override and returns the cached or newly loaded instance.
        /// </summary>
        public static Localization GetLocalizationBase(Language res)
        {
            return _getLocalization(res);
        }

        /// <summary>
        /// Loads a language on demand together with its base. Languages at or after ro in the enum,
        /// except ro itself, build on English; those after de and before ro build on German; ro, de
        /// and earlier ones have no base. The base is resolved first, recursively, so it is cached
        /// before its dependents.
        /// </summary>
        static Localization _getLocalization(Language res)
        {
            var loc = languages[(int)res];
            if (loc == null)
            {
                Localization baseLoc = null;
                if ((int)res >= (int)Language.ro)
                {
                    if (res != Language.ro)
                        baseLoc = _getLocalization(Language.en);
                }
                else if ((int)res > (int)Language.de)
                    baseLoc = _getLocalization(Language.de);
                // The constructor caches the new instance only when a text file was found;
                // otherwise the English fallback is returned below.
                loc = new Localization(res, baseLoc);
            }
            // A language with no text file of its own falls back to English.
            return loc.LanDict != null ? loc : Eng;
        }

        /// <summary>
        /// Only tests that the enum value fits the cache; the array must already exist, so
        /// SetLocalizationStrings has to have run.
        /// </summary>
        public static bool Valid(Language res)
        {
            return (int)res < languages.Length;
        }

        /// <summary>
        /// Creates an uncached instance with its own user labels that shares the cached language's
        /// texts and base. If the language has no file, the texts are English's while language
        /// still reports res. Because LanDict is the same dictionary object, AddLabel on this
        /// instance also changes the cached language.
        /// </summary>
        public Localization(Language res, Dictionary<string, string> UserLanDict)
        {
            this.language = res;
            this.UserLanDict = UserLanDict;
            var loc = _getLocalization(res);
            this.LanDict = loc.LanDict;
            this.BaseLanguage = loc.BaseLanguage;
        }
        /// <summary>
        /// Reads the language's resource file; when the file exists, the instance caches itself,
        /// and the first instance ever loaded becomes both the current language and the English
        /// fallback.
        /// </summary>
        Localization(Language language, Localization BaseLanguage)
        {
            this.language = language;
            this.BaseLanguage = BaseLanguage;
            // Underscores in the enum name become hyphens and the code is lowercased, so a value
            // named xx_yy searches for the resource Torlatec.NetStandardAPI.App-xx-yy.txt.
            var LanDict = ReadLocalizeFile("/Torlatec.NetStandardAPI;component/App-{0}.txt", language.ToString().Replace('_', '-').ToLower());

            if (LanDict == null)
                return;

            // standard language.
            this.LanDict = LanDict;
            // The instance is cached before the composite labels are built, so the
            // _getLocalization call below returns this same instance.
            languages[(int)language] = this;

            if (LocalizationStrings == null)
                LocalizationStrings = Eng = this;

            // Only root languages get composite labels; derived languages reach them through
            // BaseLanguage during lookup, so they show the base language's wording.
            if (BaseLanguage != null)
                return;

            // Each composite combines existing lookups, which fall back to English when a key is
            // missing. Add throws when a key is already in the file, and the catch then ends the
            // sequence, so labels after the failing one are not added.
            try
            {
                var Default = _getLocalization(language);

                LanDict.Add("BlankEntry", String.Empty);
                LanDict.Add("PositionRowCol", String.Format("{0} ({1} & {2})", Default.Lookup("Position"), Default.Lookup("Row"), Default.Lookup("Column")));
                LanDict.Add("OrderLineCol", Default.Lookup("OrdersLine").ConcatParenthesis(Default.Lookup("Column")));
                LanDict.Add("GridStartRow", Default.Lookup("OrdersLine").ConcatParenthesis(Default.Lookup("First")));
                LanDict.Add("GridEndRow", Default.Lookup("OrdersLine").ConcatParenthesis(Default.Lookup("Last")));
                LanDict.Add("InstallMelleza", String.Format(Default.Lookup("InstallOBJ"), "Torlatec"));
                LanDict.Add("VoucherEQInvoice", Default.Lookup("LedgerVoucher") + " = " + Default.Lookup("InvoiceNumber"));
                LanDict.Add("AllocAndAccruals", Default.Lookup("SetupAllocations") + " & " + Default.Lookup("Accruals"));
                LanDict.Add("GotoMainMenu", String.Format(Default.Lookup("GoTo"), Default.Lookup("MainMenu")));
                LanDict.Add("SelectTopLogo", Default.Lookup("CompanyLogo").ConcatParenthesis(Default.Lookup("SmallSize")));
                LanDict.Add("SkipToLogin", ToLowerConditional("GoTo", "Login", Default));
                LanDict.Add("PhysicalVouchersInbox", Default.Lookup("PhysicalVouchers").ConcatParenthesis(Default.Lookup("Inbox")));
                LanDict.Add("VoucherCannotBeZero", ToLowerConditional("CannotBeBlank", "Voucher", Default));
                LanDict.Add("CostPricePlusPct", Default.Lookup("CostPrice") + " + %");
                LanDict.Add("PurchasePricePlusPct", Default.Lookup("PurchasePrice") + " + %");
                LanDict.Add("BankAccountPos", Default.Lookup("Column").ConcatParenthesis(Default.Lookup("AccountTypeBank")));
                LanDict.Add("WorkspaceIsMissing", ToLowerConditional("CannotBeBlank", "Workspace", Default));
                // Numbers are formatted by NumberConvert.ToString before joining, so the same text
                // with 1, 2 and 3 yields three numbered labels.
                string str = Default.Lookup("DeliveryAddr");
                LanDict.Add("DeliveryAddress1", str + " " + NumberConvert.ToString(1));
                LanDict.Add("DeliveryAddress2", str + " " + NumberConvert.ToString(2));
                LanDict.Add("DeliveryAddress3", str + " " + NumberConvert.ToString(3));
                str = Default.Lookup("CollectionLetter");
                LanDict.Add("CollectionLetter1", str + " " + NumberConvert.ToString(1));
                LanDict.Add("CollectionLetter2", str + " " + NumberConvert.ToString(2));
                LanDict.Add("CollectionLetter3", str + " " + NumberConvert.ToString(3));
                str = Default.Lookup("Years");
                // Adds Years2 through Years10, each holding the converted number, a space and the
                // Years text, with interned keys.
                for (int cnt = 2; cnt <= 10; cnt++)
                    LanDict.Add(string.Intern("Years" + NumberConvert.ToString(cnt)), NumberConvert.ToString(cnt) + " " + str);
                str = Default.Lookup("Months");
                LanDict.Add("Months2", NumberConvert.ToString(2) + " " + str);
                LanDict.Add("Months4", NumberConvert.ToString(4) + " " + str);
                LanDict.Add("Week2", NumberConvert.ToString(2) + " " + Default.Lookup("Weeks"));
                str = Default.Lookup("Pcs");
                LanDict.Add("Pcs1000", NumberConvert.ToString(1000) + " " + str);
                LanDict.Add("Pcs100", NumberConvert.ToString(100) + " " + str);
                LanDict.Add("Pcs10", NumberConvert.ToString(10) + " " + str);
                LanDict.Add("Kg10", NumberConvert.ToString(10) + " " + Default.Lookup("Kg"));
                LanDict.Add("SaveLayout", ToLowerConditional("SaveOBJ", "Layout", Default));
                LanDict.Add("ExportLayout", ToLowerConditional("ExportOBJ", "Layout", Default));
                LanDict.Add("ImportLayout", ToLowerConditional("ImportOBJ", "Layout", Default));
                LanDict.Add("GroupByDate", ToLowerConditional("GroupByOBJ", "Date", Default));
                LanDict.Add("UpdateInventory", ToLowerConditional("UpdateOBJ", "ItemStockStatus", Default));
                LanDict.Add("CopyAttachments", ToLowerConditional("CopyOBJ", "Attachments", Default));
                LanDict.Add("HasLines", Default.Lookup("All") + "/" + Default.Lookup("Amount"));
                LanDict.Add("ItemConsumptionProject", Default.Lookup("ItemConsumption").ConcatParenthesis(Default.Lookup("Project")));
                LanDict.Add("DebtorProspectList", Default.Lookup("Debtors") + " & " + Default.Lookup("Prospects"));
                LanDict.Add("SeriesBatchInBom", Default.Lookup("TransInBOM") + " / " + Default.Lookup("SerialBatchNumbers"));
                LanDict.Add("CollectionLetterCurrency", Default.Lookup("CollectionLetter").ConcatParenthesis(Default.Lookup("Currency")));
                LanDict.Add("InterestNoteCurrency", Default.Lookup("InterestNote").ConcatParenthesis(Default.Lookup("Currency")));
                LanDict.Add("CheckOnhold", String.Format(Default.Lookup("MarkOBJ"), Default.Lookup("OnHold")));
                LanDict.Add("IPAddressNotAllowed", String.Format(Default.Lookup("OBJNotAllowed"), Default.Lookup("IpAddress")));
                LanDict.Add("LedgerOffset", ToLowerConditional("OffsetAccountFor", "LedgerAccounts", Default));
                LanDict.Add("GenVATTrans", ToLowerConditional("GenerateOBJ", "VATTransaction", Default));
                LanDict.Add("IncludeAttachments", ToLowerConditional("IncludeOBJ", "Attachments", Default));
                LanDict.Add("InventoryJournal", Default.Lookup("InvJournal"));
                LanDict.Add("UpdateDeliveryDate", ToLowerConditional("UpdateOBJ", "DeliveryDate", Default));
                LanDict.Add("ImportCompany", ToLowerConditional("ImportOBJ", "Company", Default));
                LanDict.Add("RealisedVsBudget", Default.Lookup("Realised") + "/" + Default.Lookup("Budget"));
                str = ToLowerConditional("CreateOBJ", "Budget", Default);
                LanDict.Add("CreateBudgetTask", str.ConcatParenthesis(Default.Lookup("Tasks")));
                LanDict.Add("CreateBudgetRealized", str.ConcatParenthesis(Default.Lookup("Realised")));
                LanDict.Add("BlockDisbursement", ToLowerConditional("IsBlockedOBJ", "Disbursement", Default));
                LanDict.Add("CollectionPrinciple", Default.Lookup("DirectDebitCollection").ConcatParenthesis(Default.Lookup("Principle")));
                LanDict.Add("OnceOnlySum", Default.Lookup("OnceOnly").ConcatParenthesis(Default.Lookup("Sum")));
                LanDict.Add("PhysicalVoucherTrans", Default.Lookup("PhysicalVoucher").ConcatParenthesis(Default.Lookup("LedgerTransactions")));
                LanDict.Add("TransOnDemand", Default.Lookup("BankTransactions").ConcatParenthesis(Default.Lookup("on-demand")));
                LanDict.Add("RefreshToken", Default.Lookup("Update").ConcatParenthesis(Default.Lookup("Token")));
                LanDict.Add("LinkToMaster", ToLowerConditional("LinkToOBJ", "MasterCompany", Default));
                LanDict.Add("DownLoadBankStatement", Default.Lookup("DownLoad") + " " + Default.Lookup("BankStatement").ToLower());
                LanDict.Add("LoadBankStatement", Default.Lookup("Load") + " " + Default.Lookup("BankStatement").ToLower());
                LanDict.Add("BankStatementRejected", Default.Lookup("Rejected") + " " + Default.Lookup("BankStatement").ToLower());
                LanDict.Add("WebServiceInfo", Default.Lookup("WebService") + " " + Default.Lookup("Info").ToLower());
                LanDict.Add("AiiaNotActivated", "MCOpenBanking " + Default.Lookup("AddInNotActivated").ToLower());
                LanDict.Add("AutoBankingNotActivated", "AutoBanking " + Default.Lookup("AddInNotActivated").ToLower());
                LanDict.Add("UpdateConnection", ToLowerConditional("UpdateOBJ", "Connection", Default));
                LanDict.Add("ViewAnchorBudget", ToLowerConditional("ShowOBJ", "AnchorBudget", Default));
                LanDict.Add("RegisterEdelivery", Default.Lookup("Register") + " Nemhandel");
                LanDict.Add("CurrentEmployee", Default.Lookup("Current") + " " + Default.Lookup("Employee").ToLower());
                LanDict.Add("EndPointURL", ToLowerConditional("EndPointOBJ", "Url", Default));
                LanDict.Add("EndPointRegisterName", ToLowerConditional("EndPointOBJ", "Name", Default));
                LanDict.Add("NewGLN", ToLowerConditional("NewOBJ", "GLNnumber", Default));
                LanDict.Add("ReceiveInvoice", Default.Lookup("Receive") + " " + Default.Lookup("Invoice").ToLower());
                LanDict.Add("ReceiveOrder", Default.Lookup("Receive") + " " + Default.Lookup("Order").ToLower());
                LanDict.Add("ActivateNemhandel", Default.Lookup("Activate") + " Nemhandel");
                LanDict.Add("DeactivateNemhandel", Default.Lookup("Deactivate") + " Nemhandel");
                LanDict.Add("WorkspaceIsBlocked", ToLowerConditional("IsBlockedOBJ", "Workspace", Default));
                LanDict.Add("OIOUBLIncludes", (Default.Lookup("einvoice") + " " + Default.Lookup("Attach")).ToLower());
                LanDict.Add("ReceiveStatement", Default.Lookup("Receive") + " " + Default.Lookup("Statement").ToLower());
                LanDict.Add("FromHome", ToLowerConditional("FromOBJ", "HomeAddress", Default));
                LanDict.Add("ToHome", ToLowerConditional("ToOBJ", "HomeAddress", Default));
                LanDict.Add("FromWork", ToLowerConditional("FromOBJ", "WorkAddress", Default));
                LanDict.Add("ToWork", ToLowerConditional("ToOBJ", "WorkAddress", Default));
                LanDict.Add("eDeliveryMapping", String.Format(Default.Lookup("NemhandelOBJ"), "mapping"));
                LanDict.Add("BilagscanProfile", "My " + Default.Lookup("Bilagscan"));
                LanDict.Add("HideCostPrice", ToLowerConditional("HideOBJ", "CostPrices", Default));
                LanDict.Add("NHRValidateActive", Default.Lookup("Validate") + " (" + ToLowerConditional("NemhandelOBJ", "Active", Default) + ")");
                LanDict.Add("OverTime2", Default.Lookup("OverTime") + " " + "2");
                LanDict.Add("CheckVIES", String.Format(Default.Lookup("CheckOBJ"), Default.Lookup("CompanyRegNo")) + " (VIES)");
                LanDict.Add("CompaniesOverview", ToLowerConditional("ShowOBJ", "Companies", Default));
                LanDict.Add("TransSync", Default.Lookup("BankTransactions").ConcatParenthesis(Default.Lookup("Synchronization")));
                LanDict.Add("MCOpenBankingHub", Default.Lookup("MCOpenBanking") + " " + "Hub");
                LanDict.Add("AutoDocumentScan", Default.Lookup("Automatic") + " " + Default.Lookup("Scanning").ToLower());
                LanDict.Add("DocumentScanSent", Default.Lookup("SentTo") + " " + Default.Lookup("Scanning").ToLower());
                LanDict.Add("TorlatecScan", "Torlatec-Scan");
                LanDict.Add("ConnectToNordea", string.Format(Default.Lookup("ConnectToOBJ"), "Nordea"));
                LanDict.Add("ConnectToBC", string.Format(Default.Lookup("ConnectToOBJ"), "Bank Connect"));
                LanDict.Add("VatIsBlocked", string.Format(Default.Lookup("IsBlockedOBJ"), "Vat"));
                LanDict.Add("TransportPackaging", Default.Lookup("Transport") + " " + Default.Lookup("Packaging").ToLower());
                LanDict.Add("CreditorBankApprovement", "(" + Default.Lookup("Creditor") + ") " + Default.Lookup("BankApprovement"));
                LanDict.Add("PaymentMethodDefault", Default.Lookup("PayType") + " (" + Default.Lookup("Default").ToLower() + ")");
                LanDict.Add("RegistrarRegNo", Default.Lookup("Registrar") + " (" + Default.Lookup("CompanyRegNo") + ")");
                LanDict.Add("LogBankDetails", Default.Lookup("Log") + " " + Default.Lookup("BankDetails").ToLower());
                LanDict.Add("Month", Default.Lookup("MonthView"));
                LanDict.Add("Day", Default.Lookup("DayView"));
                LanDict.Add("ScanMatchBank", Default.Lookup("AutoMatch") + " " + Default.Lookup("BankStatement").ToLower());
                LanDict.Add("eDeliveryMappingGroup", Default.Lookup("eDeliveryMapping") + Default.Lookup("Group").ToLower());
                LanDict.Add("eDeliveryTag", Default.Lookup("eDelivery") + " tag");
                LanDict.Add("NewPaymentFormat", String.Format(Default.Lookup("NewOBJ"), Default.Lookup("PaymentFormat")) + " (pain.09)");
                LanDict.Add("NewPaymentFormatSDD", String.Format(Default.Lookup("NewOBJ"), Default.Lookup("PaymentFormat")) + " (pain.08)");
                LanDict.Add("ViewOnlyOpen", Default.Lookup("View") + " " + Default.Lookup("OnlyOpen").ToLower());
            }
            catch (Exception) { }
        }
        /// <summary>
        /// These overloads decide which language supplies both texts: the current language, a
        /// language by enum (honouring the thread override), or a given instance.
        /// </summary>
        public static string ToLowerConditional(string text, string parameter)
        {
            return ToLowerConditional(text, parameter, LocalizationStrings);
        }
        public static string ToLowerConditional(string text, string parameter, Language lan)
        {
            return ToLowerConditional(text, parameter, GetLocalization(lan));
        }
        /// <summary>
        /// Looks up the pattern and the parameter. It lowercases the parameter for non-German
        /// languages when the parameter is longer than one character, starts with an uppercase
        /// ASCII letter or a character above 128, and the pattern's {0} sits past index 3. Example:
        /// "Save {0}" with "Layout" has {0} at 5 and gives "Save layout"; "{0} missing" keeps
        /// "Layout" because {0} is at 0.
        /// </summary>
        public static string ToLowerConditional(string text, string parameter, Localization loc)
        {
            text = loc.Lookup(text);
            // A null parameter returns the looked-up text unformatted, braces included.
            if (parameter == null) return text;

            parameter = loc.Lookup(parameter);

            if (loc.language != Language.de)
            {
                if (parameter.Length > 1 && text.IndexOf("{0}") > 3)
                {
                    var fst = parameter[0];
                    // The whole parameter is lowercased, not just its first character, and ToLower
                    // follows the current culture.
                    if ((fst >= 'A' && fst <= 'Z') || fst > 128)
                        parameter = parameter.ToLower();
                }
            }
            return String.Format(text, parameter);
        }

        /// <summary>
        /// Reads the first embedded resource whose name contains
        /// Torlatec.NetStandardAPI.App-{code}.txt into a new dictionary. It returns null when no
        /// resource matches or anything throws.
        /// </summary>
        static Dictionary<string, string> ReadLocalizeFile(string localizationFormat, string languageCode)
        {
            string[] LanKeys;

            // Keys are matched against the sorted keys of the current language so that equal keys
            // share one string instance; before any language is loaded, keys are kept exactly as
            // read.
            if (LocalizationStrings != null)
            {
                var c = LocalizationStrings.LanDict.Keys;
                LanKeys = new string[c.Count];
                c.CopyTo(LanKeys, 0);
                Array.Sort(LanKeys);
            }
            else
                LanKeys = null;

            var fileWithLanguageFormat = String.Format(localizationFormat, languageCode);
            try
            {
                new Uri(fileWithLanguageFormat, UriKind.Relative);
                var asm = typeof(Localization).GetTypeInfo().Assembly;
                var fileWithLanguageStart = String.Format("Torlatec.NetStandardAPI.App-{0}.txt", languageCode);
                // When loading a non-English language, texts identical to English are dropped,
                // since lookups fall back to English anyway.
                var EngDict = languageCode == "en" ? null : Eng?.LanDict;
                foreach (var fileInAssembly in asm.GetManifestResourceNames())
                {
                    if (fileInAssembly.IndexOf(fileWithLanguageStart) <= -1) 
                        continue;

                    using (var fileReader = new StreamReader(asm.GetManifestResourceStream(fileInAssembly)))
                    {
                        string line;
                        var dic = CreateLanguageDictionary(3300);
                        while ((line = fileReader.ReadLine()) != null)
                        {
                            // Lines have the form key===value with both sides trimmed, so "Save
                            // === Save file" gives the key "Save" and the value "Save file". Lines
                            // starting with // or <--, and lines without ===, are skipped.
                            if (line.StartsWith("//") || line.StartsWith("<--"))
                                continue;
                            var keyEndPos = line.IndexOf(seperator, StringComparison.Ordinal);
                            if (keyEndPos < 0)
                                continue;
                            var key = line.Substring(0, keyEndPos).Trim();
                            if (LanKeys != null)
                            {
                                var index = Array.BinarySearch(LanKeys, key);
                                // BinarySearch returns a negative number for an absent key, so
                                // only an exact hit reuses the existing instance; any other key is
                                // interned.
                                if (index >= 0 && index < LanKeys.Length)
                                    key = LanKeys[index];
                                else
                                    key = string.Intern(key);
                            }
                            // For duplicate keys, the first value in the file wins.
                            if (dic.ContainsKey(key))
                                continue;

                            var value = line.Substring(keyEndPos + seperator.Length).Trim();
                            // Empty values are skipped so the key falls through to the base
                            // language or English.
                            if (value.Length <= 0)
                                continue;

                            string isSame;
                            if (EngDict != null && EngDict.TryGetValue(key, out isSame) &&
                                isSame == value)
                                continue;
                            // An interned copy of the value is reused when one already exists.
                            dic.Add(key, string.IsInterned(value) ?? value);
                        }
                        return dic;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Static lookup in the current language; a missing key returns the key itself, so a
        /// non-null key always yields displayable text.
        /// </summary>
        public static string lookup(string key)
        {
            if (key == null)
                return null;
            var localization = LocalizationStrings;
            return localization._Lookup(key) ?? key;
        }

        /// <summary>
        /// True only for languages already loaded into the cache.
        /// </summary>
        public static bool hasLanguage(Language lan)
        {
            return (int)lan < languages.Length && languages[(int)lan] != null;
        }

        public static string lookup(string key, Language lan)
        {
            return GetLocalization(lan)._Lookup(key) ?? key;
        }

        /// <summary>
        /// Instance lookup that returns the key itself when no dictionary in the chain has it.
        /// </summary>
        public string Lookup(string key)
        {
            if (key == null)
                return null;
            return _Lookup(key) ?? key;
        }
        /// <summary>
        /// Search order is this instance's user labels, its texts, the base language's texts (not
        /// its user labels), then English user labels and texts unless this is English; null when
        /// nothing matches.
        /// </summary>
        string _Lookup(string key)
        {
            string value;

            if (UserLanDict != null && UserLanDict.TryGetValue(key, out value) == true)
                return value;

            if (LanDict.TryGetValue(key, out value))
                return value;

            if (BaseLanguage != null && BaseLanguage.LanDict.TryGetValue(key, out value))
                return value;

            if (Eng != this)
            {
                if (Eng.UserLanDict != null && Eng.UserLanDict.TryGetValue(key, out value) == true)
                    return value;

                if (Eng.LanDict.TryGetValue(key, out value))
                    return value;
            }
            return null; 
        }

        /// <summary>
        /// Sets the override for the calling thread only; other threads keep their own, and null
        /// removes it.
        /// </summary>
        public static void SetThreadGlobalLanguage(Localization loc)
        {
            ThreadLanguage = loc;
        }

        public static Localization GetThreadGlobalLanguage()
        {
            return ThreadLanguage;
        }

        /// <summary>
        /// Adds or replaces a text in this language's dictionary, which every instance made from it
        /// by the public constructor shares.
        /// </summary>
        public void AddLabel(string Label, string Text)
        {
            if (LanDict.ContainsKey(Label))
                LanDict[Label] = Text;
            else
                LanDict.Add(Label, Text);
        }

        /// <summary>
        /// Requires SetLocalizationStrings to have run, since it writes to the current language.
        /// </summary>
        public static void AddLabelOnCurrent(string Label, string Text)
        {
            LocalizationStrings.AddLabel(Label, Text);
        }

        /// <summary>
        /// User labels take precedence over file texts in _Lookup; null means there are none.
        /// </summary>
        Dictionary<string, string> UserLanDict;
        public bool HasUserLabels
        {
            get
            {
                return UserLanDict != null;
            }
        }

        /// <summary>
        /// The dictionary is created with the first label, so Capacity only matters on that first
        /// call.
        /// </summary>
        public void AddUserLabel(string Label, string Text, int Capacity = 0)
        {
            if (UserLanDict == null)
                UserLanDict = Localization.CreateLanguageDictionary(Capacity);

            if (UserLanDict.ContainsKey(Label))
                UserLanDict[Label] = Text;
            else
                UserLanDict.Add(Label, Text);
        }

        /// <summary>
        /// Replaces all user labels with the given dictionary, or removes them when called without
        /// one.
        /// </summary>
        public void ResetUserLabels(Dictionary<string, string> UserLanDict = null)
        {
            this.UserLanDict = UserLanDict;
        }

        /// <summary>
        /// Clears user labels on cached instances only; instances from the public constructor are
        /// never cached and keep theirs.
        /// </summary>
        public static void ResetAllUserLabels()
        {
            foreach (var lan in languages)
            {
                if (lan != null)
                    lan.UserLanDict = null;
            }
        }
    }
}
