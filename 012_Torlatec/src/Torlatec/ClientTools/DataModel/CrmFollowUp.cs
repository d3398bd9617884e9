/*
 * Defines client-side follow-up activities: a sort order for them, localized captions, and a
 * bindable row class whose setters raise PropertyChanged. Each row links to one account chosen by
 * _DCType and _Account, and the matching debtor/creditor, prospect, contact or project is cached
 * lazily in dc, pros, cont and proj. load() fetches the record for the current type, and
 * loadContRef() also fetches the account that a linked contact belongs to. The display getters
 * call one of these before reading the caches. Setting DCAccount clears all caches, reloads them
 * and notifies the derived address and contact fields.
 */
using System;
using System.Collections;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Orders follow-ups ascending by end date, then follow-up date, then creation date; for
    /// example, two items with equal _Ended are ordered by the earlier _FollowUp. Both arguments
    /// must be CrmFollowUp instances: other types fail the cast, and a null argument fails on the
    /// first field read.
    /// </summary>
    public class CrmFollowUpSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (CrmFollowUp)_x;
            var y = (CrmFollowUp)_y;

            int res = DateTime.Compare(x._Ended, y._Ended);
            if (res != 0) return res;

            res = DateTime.Compare(x._FollowUp, y._FollowUp);
            if (res != 0) return res;

            return DateTime.Compare(x._Created, y._Created);
        }
    }

    /// <summary>
    /// Caption strings for Display attributes; each property passes its own name as the key to
    /// Localization.lookup, and nothing is cached here, so every read looks the key up again.
    /// </summary>
    public class CrmFollowUpClientText
    {
        public static string Group { get { return Torlatec.ClientTools.Localization.lookup("Group"); } }
        public static string CreateDate { get { return Torlatec.ClientTools.Localization.lookup("CreateDate"); } }
        public static string FollowUpDate { get { return Torlatec.ClientTools.Localization.lookup("FollowUpDate"); } }
        public static string EndDate { get { return Torlatec.ClientTools.Localization.lookup("EndDate"); } }
        public static string FollowUpAction { get { return Torlatec.ClientTools.Localization.lookup("FollowUpAction"); } }
        public static string Probability { get { return Torlatec.ClientTools.Localization.lookup("Probability"); } }
        public static string Amount { get { return Torlatec.ClientTools.Localization.lookup("Amount"); } }
        public static string InActive { get { return Torlatec.ClientTools.Localization.lookup("InActive"); } }
        public static string CurrentERP { get { return Torlatec.ClientTools.Localization.lookup("CurrentERP"); } }
        public static string CompanyType { get { return Torlatec.ClientTools.Localization.lookup("CompanyType"); } }
        public static string Reference { get { return Torlatec.ClientTools.Localization.lookup("Reference"); } }
        public static string NumberOfUsers { get { return Torlatec.ClientTools.Localization.lookup("NumberOfUsers"); } }
        public static string Area { get { return Torlatec.ClientTools.Localization.lookup("Area"); } }
        public static string LinkedToUid { get { return Torlatec.ClientTools.Localization.lookup("LinkedToUid"); } }
        public static string LinkedToUserName { get { return Torlatec.ClientTools.Localization.lookup("LinkedToUserName"); } }
        public static string CreatedUid { get { return Torlatec.ClientTools.Localization.lookup("CreatedUid"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string CloseReason { get { return Torlatec.ClientTools.Localization.lookup("CloseReason"); } }
        public static string Logistic { get { return Torlatec.ClientTools.Localization.lookup("Logistic"); } }
        public static string Time { get { return Torlatec.ClientTools.Localization.lookup("Time"); } }
        public static string Ledger { get { return Torlatec.ClientTools.Localization.lookup("Ledger"); } }
    }

    [ClientTable(LabelKey = "FollowUpActivities")]
    public class CrmFollowUpClient : Torlatec.DataModel.CrmFollowUp, INotifyPropertyChanged
    {
        /// <summary>
        /// Lazily filled caches of the linked record, refreshed by load() and loadContRef() and
        /// cleared when DCAccount changes; accntSource is only handed out through AccountSource.
        /// </summary>
        public DCAccount dc;
        public CrmProspect pros;
        public Contact cont;
        public Project proj;
        public object accntSource;

        /// <summary>
        /// The getter reads the base RowId, while the setter writes _RowId directly.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText)), Key]
        public int PrimaryKeyId { get { return RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [Display(Name = "CreateDate", ResourceType = typeof(UserNotesClientText)), Key]
        public DateTime Created {
            // Stored in UTC and shown in local time; DateTime.MinValue is the empty marker and
            // passes through both ways without a time-zone shift, so an empty date stays
            // recognisable.
            get { return _Created == DateTime.MinValue ? DateTime.MinValue : _Created.ToLocalTime(); }
            set {
                if (value != DateTime.MinValue)
                    _Created = value.ToUniversalTime();
                else
                    _Created = DateTime.MinValue;
                NotifyPropertyChanged("Created");
            }
        }

        [Display(Name = "UserName", ResourceType = typeof(UserNotesClientText))]
        public string UserName { get { return _UserName; } }

        [Display(Name = "Uid")]
        public int Uid { get { return _Uid; } }

        /// <summary>
        /// Unlike Created, FollowUp and Ended are stored and returned without time-zone conversion.
        /// </summary>
        [Display(Name = "FollowUpDate", ResourceType = typeof(CrmFollowUpClientText))]
        public DateTime FollowUp {
            get { return _FollowUp; } 
            set { _FollowUp = value; NotifyPropertyChanged("FollowUp"); }
        }

        [Display(Name = "EndDate", ResourceType = typeof(CrmFollowUpClientText))]
        public DateTime Ended {
            get { return _Ended; }
            set { _Ended = value; NotifyPropertyChanged("Ended"); }
        }

        [Display(Name = "Probability", ResourceType = typeof(CrmFollowUpClientText))]
        public int Probability {
              get { return _Probability; } 
              // The value is narrowed with an explicit byte cast, so only 0 to 255 are kept as
              // given; in an unchecked context 300 is stored as 44 and -1 as 255.
              set { _Probability = (byte)value; NotifyPropertyChanged("Probability"); }
        }
        [Display(Name = "Amount", ResourceType = typeof(CrmFollowUpClientText))]
        public double Amount {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("Amount"); }
        }
        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CrmFollowUpGroup))]
        [Display(Name = "Group", ResourceType = typeof(CrmFollowUpClientText))]
        public string Group { 
            get { return _Group; } 
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }

        /// <summary>
        /// Resolves the group's display name from its code on each read via ClientHelper.GetName.
        /// </summary>
        [Display(Name = "GroupName", ResourceType = typeof(DCOrderGroupText)), NoSQL]
        public string GroupName { get { return ClientHelper.GetName(CompanyId, typeof(CrmFollowUpGroup), _Group); } }

        [StringLength(1000)]
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public string Text {
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = typeof(EmployeeText))]
        public string Employee {
            get { return _Employee; }
            set { _Employee = value; NotifyPropertyChanged("Employee"); }
        }

        [AppEnum(EnumName = "FollowUpAction", Enumtype = typeof(Torlatec.DataModel.FollowUpAction))]
        [Display(Name = "FollowUpAction", ResourceType = typeof(CrmFollowUpClientText))]
        public string FollowUpAction {
            get { return AppEnums.FollowUpAction.ToString((int)_Action); }
            // A null assignment is ignored and raises no notification; other text is mapped to the
            // enum by its position in the app enum list.
            set {
                if (value != null) {
                    _Action = (FollowUpAction)AppEnums.FollowUpAction.IndexOf(value);
                    NotifyPropertyChanged("FollowUpAction");
                }
            }
        }

        [AppEnum(EnumName = "DebtorCreditorProspectContact")]
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DCType {
            get { return AppEnums.DebtorCreditorProspectContact.ToString((int)_DCType); }
            // Notifies only when the mapped type differs from the current one; the caches are not
            // cleared here, and the next load() refreshes only the cache for the new type.
            set {
                var val = (CrmCampaignMemberType)AppEnums.DebtorCreditorProspectContact.IndexOf(value);
                if (val != this._DCType) {
                    _DCType = val;
                    NotifyPropertyChanged("DCType");
                }
            }
        }

        [ForeignKey(ForeignKeyTable = null, IsValidate = false), Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string DCAccount
        {
            get { return _Account; }
            set
            {
                // Blank or whitespace-only input is stored as null, and an unchanged value returns
                // early, so the caches are kept.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;
                if (StreamingManager.equal(_Account, value))
                    return;
                _Account = value;
                // The change is announced under the name Account, not DCAccount.
                NotifyPropertyChanged("Account");
                // All caches are cleared before reloading because load() refreshes only the cache
                // matching _DCType, while the getters prefer cont over pros over dc. Without
                // clearing, a record of another type from the previous account would keep showing.
                dc = null; pros = null; cont = null; proj = null;
                loadContRef();

                // Notify related fields
                NotifyPropertyChanged("ContactEmail");
                NotifyPropertyChanged("ContactPerson");
                NotifyPropertyChanged("Phone");
                NotifyPropertyChanged("Address1");
                NotifyPropertyChanged("Address2");
                NotifyPropertyChanged("Address3");
                NotifyPropertyChanged("City");
                NotifyPropertyChanged("ZipCode");
                NotifyPropertyChanged("Country");
            }
        }

        [NoSQL]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name {
            get {
                load();
                // Picks the first filled cache in the order cont, pros, proj, dc, and returns null
                // when none is filled.
                return cont == null ? (pros == null ? (proj == null ? (dc == null ? null : dc._Name) : proj._Name) : pros._Name) : cont._Name; }
        }

        void load() {
            // Fetches only the record type selected by _DCType, and only when its cache is empty
            // or holds a different key; accounts compare _Account, the other types compare KeyStr.
            // Any other _DCType value leaves the caches untouched.
            switch (_DCType) {
                case CrmCampaignMemberType.Debtor:
                    if (dc == null || dc._Account != _Account)
                        dc = (DCAccount)ClientHelper.GetRef(CompanyId, typeof(Debtor), _Account);
                    break;
                case CrmCampaignMemberType.Creditor:
                    if (dc == null || dc._Account != _Account)
                        dc = (DCAccount)ClientHelper.GetRef(CompanyId, typeof(Creditor), _Account);
                    break;
                case CrmCampaignMemberType.Prospect:
                    if (pros == null || pros.KeyStr != _Account)
                        pros = (CrmProspect)ClientHelper.GetRef(CompanyId, typeof(CrmProspect), _Account);
                    break;
                case CrmCampaignMemberType.Contact:
                    if (cont == null || cont.KeyStr != _Account)
                        cont = (Contact)ClientHelper.GetRef(CompanyId, typeof(Contact), _Account);
                    break;
                case CrmCampaignMemberType.Project:
                    if (proj == null || proj.KeyStr != _Account)
                        proj = (Project)ClientHelper.GetRef(CompanyId, typeof(Project), _Account);
                    break;
            }
        }

        void loadContRef() {
            // After the main record, a loaded contact also brings in the debtor, creditor,
            // prospect or project it belongs to, keyed by the contact's own _DCType and
            // _DCAccount, so address getters can show the owner's address on a contact row. Any
            // other contact type loads nothing more.
            load();
            if (cont != null)
                switch (cont._DCType) {
                    case DCTypes.Debtor:
                        if (dc == null || dc._Account != cont._DCAccount)
                            dc = (DCAccount)ClientHelper.GetRef(CompanyId, typeof(Debtor), cont._DCAccount);
                        break;
                    case DCTypes.Creditor:
                        if (dc == null || dc._Account != cont._DCAccount)
                            dc = (DCAccount)ClientHelper.GetRef(CompanyId, typeof(Creditor), cont._DCAccount);
                        break;
                    case DCTypes.Prospect:
                        if (pros == null || pros.KeyStr != cont._DCAccount)
                            pros = (CrmProspect)ClientHelper.GetRef(CompanyId, typeof(CrmProspect), cont._DCAccount);
                        break;
                    case DCTypes.Project:
                        if (proj == null || proj.KeyStr != cont._DCAccount)
                            proj = (Project)ClientHelper.GetRef(CompanyId, typeof(Project), cont._DCAccount);
                        break;
                }
        }
        [Display(Name = "UpdatedAt", ResourceType = typeof(DCOrderText))]
        public DateTime UpdatedAt { get { return _UpdatedAt == DateTime.MinValue ? DateTime.MinValue : _UpdatedAt.ToLocalTime(); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorOffer))]
        [Display(Name = "OfferNumber", ResourceType = typeof(DCOrderText))]
        public string OfferNumber {
            // Offer number 0 means no offer and is shown as null; the setter converts the text
            // with NumberConvert.ToInt.
            get { return _OfferNumber == 0 ? null : NumberConvert.ToString(_OfferNumber); }
            set { _OfferNumber = (int)NumberConvert.ToInt(value); NotifyPropertyChanged("OfferNumber"); }
        }

        /// <summary>
        /// ContactEmail, ContactPerson and Phone call load() only, so on a contact row they come
        /// from the contact itself, with its mobile number for Phone; proj is never consulted.
        /// </summary>
        [NoSQL]
        [Display(Name = "ContactEmail", ResourceType = typeof(DCAccountText))]
        public string ContactEmail { get { load(); return cont == null ? (pros == null ? (dc == null ? null : dc._ContactEmail) : pros._ContactEmail) : cont._Email; } }

        [NoSQL]
        [Display(Name = "ContactPerson", ResourceType = typeof(DCAccountText))]
        public string ContactPerson { get { load(); return cont == null ? (pros == null ? (dc == null ? null : dc._ContactPerson) : pros._ContactPerson) : cont._Name; } }

        [NoSQL]
        [Display(Name = "Phone", ResourceType = typeof(DCAccountText))]
        public string Phone { get { load(); return cont == null ? (pros == null ? (dc == null ? null : dc._Phone) : pros._Phone) : cont._Mobil; } }

        /// <summary>
        /// The address getters call loadContRef() and read dc, then pros; a contact row thus shows
        /// the address of the contact's owning debtor, creditor or prospect, and otherwise null.
        /// </summary>
        [NoSQL]
        [Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string Address1 { get { loadContRef(); return dc == null ? (pros == null ? null : pros._Address1) : dc._Address1; } }

        [NoSQL]
        [Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string Address2 { get { loadContRef(); return dc == null ? (pros == null ? null : pros._Address2) : dc._Address2; } }

        [NoSQL]
        [Display(Name = "Address3", ResourceType = typeof(DCAccountText))]
        public string Address3 { get { loadContRef(); return dc == null ? (pros == null ? null : pros._Address3) : dc._Address3; } }

        [NoSQL]
        [Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string City { get { loadContRef(); return dc == null ? (pros == null ? null : pros._City) : dc._City; } }

        [NoSQL]
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ZipCode { get { loadContRef(); return dc == null ? (pros == null ? null : pros._ZipCode) : dc._ZipCode; } }

        [NoSQL]
        [Display(Name = "WWW")]
        public string Www { get { loadContRef(); return dc == null ? (pros == null ? null : pros._Www) : dc._Www; } }

        /// <summary>
        /// Falls back to CountryCode.Unknown rather than null when neither dc nor pros is filled.
        /// </summary>
        [NoSQL]
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country { get { loadContRef(); return dc == null ? (pros == null ? CountryCode.Unknown : pros._Country) : dc._Country; } }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
            // Read-only here and derived from Country, which triggers loadContRef().
            get { return UtilFunctions.CountryName(Country); }
        }

        [JsonIgnore, Reporting]
        public CreditorClient Creditor
        {
            // These reporting references bypass the caches and fetch by _Account on each read,
            // only when _DCType matches and an account is set.
            get { return _DCType == CrmCampaignMemberType.Creditor && _Account != null ? ClientHelper.GetRefClient<CreditorClient>(this.CompanyId, typeof(Creditor), _Account) : null; }
        }

        [JsonIgnore, Reporting]
        public DebtorClient Debtor
        {
            get { return _DCType == CrmCampaignMemberType.Debtor && _Account != null ? ClientHelper.GetRefClient<DebtorClient>(this.CompanyId, typeof(Debtor), _Account) : null; }
        }

        [JsonIgnore, Reporting]
        public CrmProspectClient Prospect
        {
            get { return _DCType == CrmCampaignMemberType.Prospect && _Account != null ? ClientHelper.GetRefClient<CrmProspectClient>(this.CompanyId, typeof(CrmProspect), _Account) : null; }
        }

        [JsonIgnore, Reporting]
        public ContactClient Contact
        {
            get { return _DCType == CrmCampaignMemberType.Contact && _Account != null ? ClientHelper.GetRefClient<ContactClient>(this.CompanyId, typeof(Contact), _Account) : null; }
        }

        [Reporting, JsonIgnore]
        public ProjectClient Project
        {
            get { return _DCType == CrmCampaignMemberType.Project && _Account != null ? ClientHelper.GetRefClient<ProjectClient>(this.CompanyId, typeof(Project), _Account) : null; }
        }

        [JsonIgnore, Reporting]
        public EmployeeClient EmployeeRef { 
            // Fetched on each read by the employee code, with no null check before the lookup.
            get { return ClientHelper.GetRefClient<EmployeeClient>(this.CompanyId, typeof(Employee), _Employee); }
        }

        [JsonIgnore, Reporting]
        public DebtorOfferClient Offer
        {
            // Offer number 0 yields null without a lookup.
            get { return _OfferNumber != 0 ? ClientHelper.GetRefClient<DebtorOfferClient>(this.CompanyId, typeof(DebtorOffer), NumberConvert.ToString(_OfferNumber)) : null; }
        }

        /// <summary>
        /// Plain holders set from outside; nothing in this class fills them.
        /// </summary>
        public IEnumerable<UserDocsClient> Attachments { get; set; }
        public IEnumerable<UserNotesClient> Notes { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the row itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }

        [JsonIgnore]
        public object AccountSource { get { return accntSource; } }

        /// <summary>
        /// The getter recomputes this backing field on every read, giving _Account when _DCType is
        /// Contact and null otherwise, so a value assigned through the setter is replaced at the
        /// next read.
        /// </summary>
        string dCAccountContact;
        [Display(Name = "Contact", ResourceType = typeof(DCOrderText))]
        public string DCAccountContact { get { return dCAccountContact = (_DCType == CrmCampaignMemberType.Contact ? _Account : null); } set { dCAccountContact = value; NotifyPropertyChanged("DCAccountContact"); } }
        public object contactSource;
        [JsonIgnore]
        public object ContactSource { get { return contactSource; } }
    }
}
