/*
 * Holds two types: an editable interest-group record for client binding, and a static set of
 * localized VAT column captions. The record class works like the other client records: setters
 * write the inherited backing field and raise PropertyChanged. Its account and offset account keys
 * each drive a computed name and a reference object, resolved from CompanyId on every read. The
 * caption class has only static getters. Each calls Localization.lookup on every access, and some
 * combine several looked-up words with fixed text into one caption, so nothing is cached here.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey="InterestGroups")]
    public class GLInterestGroupClient : GLInterestGroup, INotifyPropertyChanged
    {
        [StringLength(10), Key, Display(Name = "FeeCode", ResourceType = typeof(GLDailyJournalText))]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        [StringLength(40), Display(Name = "Name", ResourceType = typeof(GLDailyJournalText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string Account
        {
            get { return _Account; }
            // Also notifies AccountName so the displayed name follows the new key.
            set { _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string AccountName
        {
            // Fetched on each read through ClientHelper from the company and GLAccount table;
            // there is no stored copy to keep in sync.
            get { return ClientHelper.GetName(CompanyId, typeof(GLAccount), _Account); }
        }

        [Display(Name = "%")]
        public double Pct
        {
            get { return _Pct; }
            set { _Pct = value; NotifyPropertyChanged("Pct"); }
        }

        [Display(Name = "Disable", ResourceType = typeof(PartnerDLLClientText))]
        public bool Disable
        {
            get { return _Disable; }
            set { _Disable = value; NotifyPropertyChanged("Disable"); }
        }

        /// <summary>
        /// Unlike Account, this key carries Required, so validation rejects a group without an
        /// offset account. Both keys point at the same GLAccount table.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "OffsetAccount", ResourceType = typeof(GLDailyJournalText)), Required]
        public string OffsetAccount
        {
            get { return _OffsetAccount; }
            // Notifies OffsetAccountName as well, since that name is derived from _OffsetAccount.
            set { _OffsetAccount = value; NotifyPropertyChanged("OffsetAccount"); NotifyPropertyChanged("OffsetAccountName"); }
        }

        [Display(Name = "OffsetAccountName", ResourceType = typeof(GLDailyJournalLineText)), NoSQL]
        public string OffsetAccountName
        {
            // Resolved the same way as AccountName, but from _OffsetAccount.
            get { return ClientHelper.GetName(CompanyId, typeof(GLAccount), _OffsetAccount); }
        }
        /// <summary>
        /// JsonIgnore keeps this derived object out of JSON serialization. It is fetched again
        /// through ClientHelper.GetRefClient on each read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public GLAccountClient AccountRef { get { return ClientHelper.GetRefClient<GLAccountClient>(CompanyId, typeof(GLAccount), _Account); } }
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public GLAccountClient OffsetAccountRef { get { return ClientHelper.GetRefClient<GLAccountClient>(CompanyId, typeof(GLAccount), _OffsetAccount); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached; every setter above calls it after
        /// storing the value.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Returns the record itself, so consumers of CalculatedFields reach the computed name and
        /// reference properties directly.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Static string properties, so a DataAnnotations Display attribute whose ResourceType is this
    /// class can resolve a caption by property name. Several property names differ from their
    /// lookup keys; for example Account reads LedgerAccount, UnrealizedAccount reads UnrealizedVat
    /// and ModelBoxId reads VatBox.
    /// </summary>
    public class GLVatText
    {
        new public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        new public static string Account { get { return Torlatec.ClientTools.Localization.lookup("LedgerAccount"); } }
        new public static string OffsetAccount { get { return Torlatec.ClientTools.Localization.lookup("OffsetAccount"); } }
        new public static string UnrealizedAccount { get { return Torlatec.ClientTools.Localization.lookup("UnrealizedVat"); } }
        /// <summary>
        /// With L as the LedgerAccount text and R as the Rate text, String.Format gives "L (R 2)":
        /// a space, an opening parenthesis, the rate word, a space and the digit 2.
        /// OffsetAccountRate2 and FollowAccount2 follow the same pattern.
        /// </summary>
        new public static string AccountRate2 { get { return String.Format("{0} ({1} 2)", Torlatec.ClientTools.Localization.lookup("LedgerAccount"), Torlatec.ClientTools.Localization.lookup("Rate")); } }
        new public static string OffsetAccountRate2 { get { return String.Format("{0} ({1} 2)", Torlatec.ClientTools.Localization.lookup("OffsetAccount"), Torlatec.ClientTools.Localization.lookup("Rate")); } }
        new public static string Rate { get { return Torlatec.ClientTools.Localization.lookup("Rate"); } }
        /// <summary>
        /// Plain concatenation with no space, giving "R(2)" where R is the Rate text. This differs
        /// from the "(R 2)" style used by AccountRate2.
        /// </summary>
        new public static string Rate2 { get { return (Torlatec.ClientTools.Localization.lookup("Rate") + "(2)"); } }
        /// <summary>
        /// Pairs the Rate and FromDate texts through ConcatParenthesis. NewRate2 builds its variant
        /// with String.Format instead, as "R(2) (F)", where F is the FromDate text.
        /// </summary>
        new public static string NewRate { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Rate"), Torlatec.ClientTools.Localization.lookup("FromDate")); } }
        new public static string NewRate2 { get { return String.Format("{0}(2) ({1})", Torlatec.ClientTools.Localization.lookup("Rate"), Torlatec.ClientTools.Localization.lookup("FromDate")); } }
        new public static string Date { get { return Torlatec.ClientTools.Localization.lookup("FromDate"); } }
        new public static string VATtype { get { return Torlatec.ClientTools.Localization.lookup("VATtype"); } }
        /// <summary>
        /// The caption comes from the CalculationBase key, not from a key named after the property.
        /// </summary>
        new public static string VATmethod { get { return Torlatec.ClientTools.Localization.lookup("CalculationBase"); } }
        new public static string Rate1Vat { get { return Torlatec.ClientTools.Localization.lookup("VatCodeOnTransaction"); } }
        /// <summary>
        /// The Rate1Vat text with "(2)" appended directly, matching the Rate2 style.
        /// </summary>
        new public static string Rate2Vat { get { return (Torlatec.ClientTools.Localization.lookup("VatCodeOnTransaction") + "(2)"); } }
        new public static string ExternalCode { get { return Torlatec.ClientTools.Localization.lookup("ExternalCode"); } }
        new public static string ModelBoxId { get { return Torlatec.ClientTools.Localization.lookup("VatBox"); } }
        new public static string Code { get { return Torlatec.ClientTools.Localization.lookup("Code"); } }
        new public static string Record { get { return Torlatec.ClientTools.Localization.lookup("Record"); } }
        new public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
        new public static string AmountBase { get { return Torlatec.ClientTools.Localization.lookup("AmountBase"); } }
        new public static string VATamount { get { return Torlatec.ClientTools.Localization.lookup("VATamount"); } }
        new public static string NoneAllowance { get { return Torlatec.ClientTools.Localization.lookup("NoneAllowance"); } }
        new public static string EUSaleWithoutVAT { get { return Torlatec.ClientTools.Localization.lookup("EUSaleWithoutVAT"); } }
        /// <summary>
        /// Only the Service word is localized; the "EU " prefix, including its trailing space, is
        /// fixed text.
        /// </summary>
        new public static string EUSalesService { get { return "EU " + Torlatec.ClientTools.Localization.lookup("Service"); } }
        new public static string VatOperationName { get { return Torlatec.ClientTools.Localization.lookup("VatOperationName"); } }
        new public static string PrimaryKey { get { return Torlatec.ClientTools.Localization.lookup("PrimaryKey"); } }
        new public static string ShowZeroOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("ShowZeroOnInvoice"); } }
        new public static string Rate2PartOfBrutto { get { return Torlatec.ClientTools.Localization.lookup("Rate2PartOfBrutto"); } }
        new public static string FollowAccount { get { return Torlatec.ClientTools.Localization.lookup("UseTransAccount"); } }
        new public static string FollowAccount2 { get { return String.Format("{0} ({1} 2)", Torlatec.ClientTools.Localization.lookup("UseTransAccount"), Torlatec.ClientTools.Localization.lookup("Rate")); } }
        /// <summary>
        /// Joins the VatOperation text and the Sales text with a comma and a space. TypeBuy does
        /// the same with the Purchase text.
        /// </summary>
        new public static string TypeSales { get { return Torlatec.ClientTools.Localization.lookup("VatOperation") + ", " + Torlatec.ClientTools.Localization.lookup("Sales"); } }
        new public static string TypeBuy { get { return Torlatec.ClientTools.Localization.lookup("VatOperation") + ", " + Torlatec.ClientTools.Localization.lookup("Purchase"); } }
        new public static string Operation { get { return Torlatec.ClientTools.Localization.lookup("Operation"); } }
        /// <summary>
        /// Combines the VatOperation and OffsetAccount texts through ConcatParenthesis.
        /// OffsetVatOperationName repeats this with the VatOperationName key.
        /// </summary>
        new public static string OffsetVatOperation { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("VatOperation"), Torlatec.ClientTools.Localization.lookup("OffsetAccount")); } }
        new public static string OffsetVatOperationName { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("VatOperationName"), Torlatec.ClientTools.Localization.lookup("OffsetAccount")); } }

        new public static string VatCountry { get { return Torlatec.ClientTools.Localization.lookup("VatCountry"); } }
        new public static string BusinessCountry { get { return Torlatec.ClientTools.Localization.lookup("BusinessCountry"); } }
        new public static string ShipmentCountry { get { return Torlatec.ClientTools.Localization.lookup("ShipmentCountry"); } }

        new public static string MOSSType { get { return Torlatec.ClientTools.Localization.lookup("MOSSType"); } }
        new public static string RateType { get { return Torlatec.ClientTools.Localization.lookup("RateType"); } }
        new public static string UsedSalesVat { get { return Torlatec.ClientTools.Localization.lookup("UsedSalesVat"); } }
        new public static string StandardVATCode { get { return Torlatec.ClientTools.Localization.lookup("StandardVATCode"); } }
        /// <summary>
        /// Combines the text for the key Namee with the StandardVATCode text through
        /// ConcatParenthesis.
        /// </summary>
        new public static string StdName { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Namee"), Torlatec.ClientTools.Localization.lookup("StandardVATCode")); } }
    }
}
