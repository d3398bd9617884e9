/*
 * Client-side wrappers around data-model records. CrmProspectClient exposes the inherited prospect
 * fields as properties that raise change notifications. It turns stored enum values into display
 * strings through AppEnums, and it resolves foreign keys into referenced client records for the
 * current company. CompanyPaymentSetupClient wraps payment setup fields in the same way. The text
 * classes supply the localized labels that the Display attributes look up by name. A comparer
 * orders contacts by name, and a cache filter keeps the contacts that belong to one account type
 * and account.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Newtonsoft.Json;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "CrmProspects")]
    public class CrmProspectClient : CrmProspect, INotifyPropertyChanged, IToolTip
    {
        /// <summary>
        /// Builds a multi-line tooltip from the prospect's fields. The first line holds the row id
        /// and the name. Then comes one line per non-null address field, a zip/city line if either
        /// part is present, and a registration number line with a localized label. For example,
        /// with only Address1 and City set, the result has three lines: "7 Name", the address, and
        /// " City" with an empty zip before the space.
        /// </summary>
        public string ToolTip()
        {
            var bld = StringBuilderReuse.Create().Append(_RowId).Append(' ').Append(_Name);
            if (_Address1 != null) bld.Append('\n').Append(_Address1);
            if (_Address2 != null) bld.Append('\n').Append(_Address2);
            if (_Address3 != null) bld.Append('\n').Append(_Address3);
            if (_ZipCode != null || _City != null)
                bld.Append('\n').Append(_ZipCode).Append(' ').Append(_City);
            if (_LegalIdent != null)
                bld.Append('\n').Append(global::Torlatec.ClientTools.Localization.lookup("CompanyRegNo")).Append(':', ' ').Append(_LegalIdent);
            return bld.ToStringAndRelease();
        }

        /// <summary>
        /// The key column. It reads and writes the inherited _RowId directly, and the setter
        /// notifies even when the value is unchanged.
        /// </summary>
        [Display(Name = "SeqNumber", ResourceType = (typeof(DCAccountText)))]
        [Key]
        public int SeqNumber { get { return _RowId; } set { _RowId = value; NotifyPropertyChanged("SeqNumber"); } }

        [ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CrmGroup))]
        [Display(Name = "Group", ResourceType = (typeof(DCGroupText)))]
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); } }
        /// <summary>
        /// Computed on every read from _Group through ClientHelper.GetName for this company. It has
        /// no setter, and the Group setter raises only "Group".
        /// </summary>
        [Display(Name = "GroupName", ResourceType = (typeof(DCOrderGroupText)))]
        [NoSQL]
        public string GroupName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.CrmGroup), _Group); } }

        [StringLengthAttribute(100)]
        [Display(Name = "Name", ResourceType = (typeof(GLTableText)))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [StringLength(60)]
        [Display(Name = "Address1", ResourceType = (typeof(DCAccountText)))]
        public string Address1 { get { return _Address1; } set { _Address1 = value; NotifyPropertyChanged("Address1"); } }

        [StringLength(60)]
        [Display(Name = "Address2", ResourceType = (typeof(DCAccountText)))]
        public string Address2 { get { return _Address2; } set { _Address2 = value; NotifyPropertyChanged("Address2"); } }

        [StringLength(60)]
        [Display(Name = "Address3", ResourceType = (typeof(DCAccountText)))]
        public string Address3 { get { return _Address3; } set { _Address3 = value; NotifyPropertyChanged("Address3"); } }

        [Display(Name = "City", ResourceType = (typeof(DCAccountText)))]
        public string City { get { return _City; } set { _City = value; NotifyPropertyChanged("City"); } }

        [StringLength(12)]
        [Display(Name = "ZipCode", ResourceType = (typeof(DCAccountText)))]
        public string ZipCode { 
            get { return _ZipCode; } 
            set {
                if (_ZipCode == value)
                    return;
                _ZipCode = value; 
                NotifyPropertyChanged("ZipCode"); 
            } 
        }
        
        /// <summary>
        /// The setter raises "CountryName" as well as "Country", because CountryName is derived
        /// from the same _Country field.
        /// </summary>
        [Display(Name = "Country", ResourceType = (typeof(DCAccountText)))]
        public CountryCode Country { get { return _Country; } set { _Country = value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); } }
        /// <summary>
        /// Presents _Country as a name. The setter passes the current _Country to
        /// UtilFunctions.SetCountry along with the new text, and it raises only "CountryName", not
        /// "Country".
        /// </summary>
        [Display(Name = "CountryName", ResourceType = (typeof(DCAccountText)))]
        public string CountryName
        {
            get { return UtilFunctions.CountryName(_Country); }
            set { _Country = UtilFunctions.SetCountry(value, _Country); NotifyPropertyChanged("CountryName"); }
        }
        [Display(Name = "CompanyRegNo", ResourceType = (typeof(DCAccountText)))]
        [StringLength(20)]
        public string CompanyRegNo { get { return _LegalIdent; } set { _LegalIdent = value; NotifyPropertyChanged("CompanyRegNo"); } }
        /// <summary>
        /// Stored as the Currencies enum but bound as a string. The getter maps the enum's integer
        /// value to its text in AppEnums.Currencies. The setter maps text back through IndexOf and
        /// casts the index to the enum. It notifies only when the resulting value differs from the
        /// stored one.
        /// </summary>
        [AppEnum(EnumName="Currencies")]
        [Display(Name = "Currency", ResourceType = (typeof(DCAccountText)))]
        public String Currency {
            get {
                return AppEnums.Currencies.ToString((int)_Currency);
            }
            set {
                var val = (Currencies)AppEnums.Currencies.IndexOf(value);
                if (val != _Currency) {
                    _Currency = val;
                    NotifyPropertyChanged("Currency");
                }
            }
        }

        [StringLengthAttribute(30)]
        [Display(Name = "Phone", ResourceType = (typeof(DCAccountText)))]
        public string Phone { get { return _Phone; } set { _Phone = value; NotifyPropertyChanged("Phone"); } }

        /// <summary>
        /// Converts between the VatZones enum and its AppEnums text, the same way Currency does. A
        /// null assignment is ignored, so clearing the cell keeps the previous zone and raises no
        /// event.
        /// </summary>
        [AppEnum(EnumName="VatZones")]
        [Display(Name = "VatZone", ResourceType = (typeof(DCAccountText)))]
        public string VatZone { get { return AppEnums.VatZones.ToString((int)_VatZone); } 
            set { 
                if ( value == null) 
                    return; 
                _VatZone = (VatZones)AppEnums.VatZones.IndexOf(value); 
                NotifyPropertyChanged("VatZone"); 
            } 
        }
        [Display(Name = "PriceGroup", ResourceType = (typeof(DCAccountText)))]
        public byte PriceGroup { get { return _PriceGroup; } set { _PriceGroup = value; NotifyPropertyChanged("PriceGroup"); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPriceList))]
        [Display(Name = "PriceList", ResourceType = (typeof(InvPriceListClientText)))]
        public string PriceList { get { return _PriceList; } set { _PriceList = value; NotifyPropertyChanged("PriceList"); } }

        [ForeignKey(ForeignKeyTable = typeof(InvItemNameGroup))]
        [Display(Name = "ItemNameGroup", ResourceType = (typeof(DCAccountText)))]
        public string ItemNameGroup { get { return _ItemNameGroup; } set { _ItemNameGroup = value; NotifyPropertyChanged("ItemNameGroup"); } }

        [ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.DebtorLayoutGroup))]
        [Display(Name = "LayoutGroup", ResourceType = (typeof(DCAccountText)))]
        public string LayoutGroup { get { return _LayoutGroup; } set { _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); } }
        [Display(Name = "Blocked", ResourceType = (typeof(DCAccountText)))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        /// <summary>
        /// The five dimension properties each map one _DimN field, and each is keyed to its own
        /// GLDimTypeN table for lookups.
        /// </summary>
        [ForeignKey(ForeignKeyTable=typeof(GLDimType1))]
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
        [ForeignKey(ForeignKeyTable=typeof(GLDimType2))]
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
        [ForeignKey(ForeignKeyTable=typeof(GLDimType3))]
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
        [ForeignKey(ForeignKeyTable=typeof(GLDimType4))]
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
        [ForeignKey(ForeignKeyTable=typeof(GLDimType5))]
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }

        /// <summary>
        /// Converts between the stored Language enum and its AppEnums text. Null is ignored as in
        /// VatZone, and the event is raised under the property's own name "UserLanguage".
        /// </summary>
        [AppEnum(EnumName="Language")]
         [Display(Name = "Language", ResourceType = (typeof(UserClientText)))]
        public string UserLanguage
        {
            get
            {
                return AppEnums.Language.ToString((int)_Language);
            }
            set
            {
                if (value == null)
                    return;
                _Language = (Language)AppEnums.Language.IndexOf(value);
                NotifyPropertyChanged("UserLanguage");
            }
        }

        [StringLength(200)]
        [DataType(DataType.EmailAddress)]
        [Display(Name = "ContactEmail", ResourceType = (typeof(DCAccountText)))]
        public string ContactEmail { get { return _ContactEmail; } set { _ContactEmail = value; NotifyPropertyChanged("ContactEmail"); } }
        [StringLength(200)]
        [DataType(DataType.EmailAddress)]
        [Display(Name = "InvoiceEmail", ResourceType = (typeof(DCAccountText)))]
        public string InvoiceEmail { get { return _InvoiceEmail; } set { _InvoiceEmail = value; NotifyPropertyChanged("InvoiceEmail"); } }
        [StringLength(50)]
        [Display(Name = "ContactPerson", ResourceType = (typeof(DCAccountText)))]
        public string ContactPerson { get { return _ContactPerson; } set { _ContactPerson = value; NotifyPropertyChanged("ContactPerson"); } }

        [ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = (typeof(EmployeeText)))]
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }
        [Display(Name = "EAN", ResourceType = (typeof(DCAccountText)))]
        public string EAN { get { return _EAN; } set { _EAN = value; NotifyPropertyChanged("EAN"); } }

        /// <summary>
        /// The stored _Interests value is turned into display text, and back again, by CrmMember
        /// using this company's CrmInterest records. Setting the property therefore depends on
        /// CompanyId already being set.
        /// </summary>
        [Display(Name = "Interests", ResourceType = (typeof(DCAccountText)))]
        public string Interests { 
            get { return CrmMember.GetMemberMask(CompanyId, _Interests, typeof(CrmInterest)); }
            set { _Interests = CrmMember.SetMemberMask(CompanyId, value, typeof(CrmInterest)); NotifyPropertyChanged("Interests"); }
        }
        /// <summary>
        /// Same conversion as Interests, but against the company's CrmProduct records and the
        /// _Products field.
        /// </summary>
        [Display(Name = "Products", ResourceType = (typeof(DCAccountText)))]
        public string Products
        {
            get { return CrmMember.GetMemberMask(CompanyId, _Products, typeof(CrmProduct)); }
            set { _Products = CrmMember.SetMemberMask(CompanyId, value, typeof(CrmProduct)); NotifyPropertyChanged("Products"); }
        }
        [Display(Name = "DebGroup", ResourceType = (typeof(DCGroupText)))]
        [ForeignKey(ForeignKeyTable = typeof(DebtorGroup))]
        public string DebGroup { 
            get { return _DebGroup; } 
            set { 
                _DebGroup = value; 
                NotifyPropertyChanged("DebGroup"); 
            } 
        }

        [StringLength(30)]
        [Display(Name = "MobilPhone", ResourceType = (typeof(DCAccountText)))]
        public string MobilPhone { get { return _MobilPhone; } set { _MobilPhone = value; NotifyPropertyChanged("MobilPhone"); } }
        [Display(Name = "WWW")]
        [StringLength(100)]
        public string Www { get { return _Www; } set { _Www = value; NotifyPropertyChanged("Www"); } }
        [Display(Name = "IndustryCode", ResourceType = (typeof(DCAccountText)))]
        [ForeignKey(ForeignKeyTable = typeof(IndustryCode))]
        public string IndustryCode { get { return _IndustryCode; } set { _IndustryCode = value; NotifyPropertyChanged("IndustryCode"); } }
        /// <summary>
        /// The state is stored as a byte in _StateOfCompany. The index that
        /// AppEnums.CompanyState.IndexOf returns is cast to byte on write, and null input is
        /// ignored.
        /// </summary>
        [Display(Name = "CompanyState", ResourceType = (typeof(DCAccountText)))]
        [AppEnum(EnumName="CompanyState")]
        public string CompanyState
        {
            get {  return AppEnums.CompanyState.ToString((int)_StateOfCompany); }
            set
            {
                if (value == null)
                    return;
                _StateOfCompany = (byte)AppEnums.CompanyState.IndexOf(value);
                NotifyPropertyChanged("CompanyState");
            }
        }

        /// <summary>
        /// The reference properties below look up the related client record on every read, keyed by
        /// CompanyId and the matching foreign-key field. JsonIgnore keeps them out of serialized
        /// output, so only the key strings are serialized.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public IndustryCodeClient IndustryCodeRef { get { return ClientHelper.GetRefClient<IndustryCodeClient>(CompanyId, typeof(Torlatec.DataModel.IndustryCode), _IndustryCode); } }
        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }
        [JsonIgnore]
        [Reporting]
        public DebtorGroupClient DebtorGroup { get { return ClientHelper.GetRefClient<DebtorGroupClient>(CompanyId, typeof(Torlatec.DataModel.DebtorGroup), _DebGroup); } }
        [JsonIgnore]
        [Reporting]
        public CrmGroupClient CrmGroupRef { get { return ClientHelper.GetRefClient<CrmGroupClient>(CompanyId, typeof(Torlatec.DataModel.CrmGroup), _Group); } }
        /// <summary>
        /// These collections are plain auto-properties, and nothing in this class fills them.
        /// </summary>
        public IEnumerable<UserDocsClient> Attachments { get; set; }
        public IEnumerable<UserNotesClient> Notes { get; set; }
        public IEnumerable<ContactClient> Contacts { get; set; }
        public IEnumerable<CrmFollowUpClient> Activities { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached.
        /// Callers pass the public property name rather than the field name, because bindings match
        /// on the property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the object itself, so calculated values are read from the same instance's
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Static label properties for CompanyPaymentSetupClient. A Display attribute with ResourceType
    /// resolves its Name against a static property of that name here, so each property name must
    /// stay equal to the Name used on the client property.
    /// </summary>
    public class CompanyPaymentSetupText
    {
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string DataAvsender { get { return Localization.lookup("DataAvsender"); } }
        public static string AvtaleId { get { return Localization.lookup("AvtaleId"); } }
        public static string OppdragsNummer { get { return Localization.lookup("OppdragsNummer"); } }
        public static string OppdragsKonto { get { return Localization.lookup("OppdragsKonto"); } }
        public static string KreditKonto { get { return Localization.lookup("KreditKonto"); } }
        public static string Kid { get { return Localization.lookup("Kid"); } }
        public static string ForsendelsesNummer { get { return Localization.lookup("ForsendelsesNummer"); } }
    }

    /// <summary>
    /// Exposes the inherited payment setup fields under the property names that the label class
    /// uses, for example DataAvsender maps to _DataSender. Every setter notifies unconditionally,
    /// with the property name rather than the field name.
    /// </summary>
    public class CompanyPaymentSetupClient : CompanyPaymentSetup, INotifyPropertyChanged
    {
        [Display(Name = "Name", ResourceType = typeof(CompanyPaymentSetupText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [Display(Name = "DataAvsender", ResourceType = typeof(CompanyPaymentSetupText))]
        public string DataAvsender { get { return _DataSender; } set { _DataSender = value; NotifyPropertyChanged("DataAvsender"); } }

        [Display(Name = "AvtaleId", ResourceType = typeof(CompanyPaymentSetupText))]
        public string AvtaleId { get { return _AgreementId; } set { _AgreementId = value; NotifyPropertyChanged("AvtaleId"); } }

        [Display(Name = "OppdragsNummer", ResourceType = typeof(CompanyPaymentSetupText))]
        public string OppdragsNummer { get { return _ContractorNumber; } set { _ContractorNumber = value; NotifyPropertyChanged("OppdragsNummer"); } }

        [Display(Name = "OppdragsKonto", ResourceType = typeof(CompanyPaymentSetupText))]
        public string OppdragsKonto { get { return _ContractorAccount; } set { _ContractorAccount = value; NotifyPropertyChanged("OppdragsKonto"); } }

        [Display(Name = "KreditKonto", ResourceType = typeof(CompanyPaymentSetupText))]
        public string KreditKonto { get { return _CreditAccount; } set { _CreditAccount = value; NotifyPropertyChanged("KreditKonto"); } }

        [Display(Name = "Kid", ResourceType = typeof(CompanyPaymentSetupText))]
        public string Kid { get { return _Kid; } set { _Kid = value; NotifyPropertyChanged("Kid"); } }

        /// <summary>
        /// The only numeric property in this class; it is backed by the long field _ShipmentNumber.
        /// </summary>
        [Display(Name = "ForsendelsesNummer", ResourceType = typeof(CompanyPaymentSetupText))]
        public long ForsendelsesNummer { get { return _ShipmentNumber; } set { _ShipmentNumber = value; NotifyPropertyChanged("ForsendelsesNummer"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Orders contacts by _Name using current-culture, case-insensitive comparison, so "anna" sorts
    /// before "Bo". Both arguments are cast to Contact, and any other type throws
    /// InvalidCastException. By string.Compare's rules, a null name sorts before any non-null name.
    /// </summary>
    public class ContactClientSort : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            return string.Compare(((Contact)x)._Name, ((Contact)y)._Name, StringComparison.CurrentCultureIgnoreCase);
        }
    }
    /// <summary>
    /// Limits the cached contacts to one account type and account. The type and account are
    /// captured once at construction, and the filter does not change afterwards.
    /// </summary>
    public class ContactCacheFilter : SQLCacheFilter
    {
        readonly byte DCType;
        readonly string DCAccount;
        public ContactCacheFilter(SQLCache cache, byte DCType, string DCAccount) : base(cache)
        {
            this.DCType = DCType;
            this.DCAccount = DCAccount;
        }
        /// <summary>
        /// Accepts a record when its _DCType equals the filter's type and its account is either
        /// null or equal to the filter's account. For example, with type 1 and account "100", (1,
        /// null) and (1, "100") pass, while (1, "200") and (2, "100") fail. Records with no account
        /// therefore pass for every account of the matching type.
        /// </summary>
        public override bool IsValid(object rec)
        {
            var rc = (Contact)rec;
            return rc._DCType == DCType && (rc._DCAccount == null || rc._DCAccount == DCAccount);
        }
    }
    /// <summary>
    /// Localized labels for contact fields, looked up by property name through Display attributes.
    /// Some names use a different lookup key, for example Title uses "WorkPosition".
    /// </summary>
    public class ContactClientText
    {
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string Mobil { get { return Localization.lookup("MobilPhone"); } }
        /// <summary>
        /// An alias, so that a Display name of either "Mobil" or "Mobile" resolves to the same
        /// "MobilPhone" text.
        /// </summary>
        public static string Mobile { get { return Mobil; } }
        public static string Title { get { return Localization.lookup("WorkPosition"); } }
        public static string Invoice { get { return Localization.lookup("Invoice"); } }
        public static string InterestNote { get { return Localization.lookup("InterestNote"); } }
        public static string AccountStatement { get { return Localization.lookup("AccountStatement"); } }
        public static string CollectionLetter { get { return Localization.lookup("CollectionLetter"); } }
        public static string Packnote { get { return Localization.lookup("Packnote"); } }
        public static string Confirmation { get { return Localization.lookup("Confirmation"); } }
        public static string Offer { get { return Localization.lookup("Offer"); } }
        public static string Contact { get { return Localization.lookup("Contact"); } }
        public static string ReferenceId { get { return Localization.lookup("ReferenceId"); } }
        public static string DocumentContact { get { return Localization.lookup("DocumentContact"); } }
        public static string ContactType { get { return Localization.lookup("ContactType"); } }
    }
}
