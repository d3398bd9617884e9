/*
 * Wraps a partner prospect for client-side grids and forms. Most properties use new to hide the
 * base member, read or write the matching underscore field of PartnerProspect, and raise this
 * class's own PropertyChanged event. A few map to differently named fields, such as SeqNumber to
 * _RowId and CompanyRegNo to _LegalIdent. Others show a stored value in another form: ids as text,
 * enums as strings through AppEnums, and Created as local time over a UTC field. Because members
 * are hidden with new rather than overridden, code that holds the object as PartnerProspect reads
 * the base members instead.
 */
using System;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// ClientTable supplies the table's label key; the class implements INotifyPropertyChanged
    /// itself, with the event declared near the end.
    /// </summary>
    [ClientTable(LabelKey = "Torlatec Prospect")]
    public class PartnerProspectClient : PartnerProspect, INotifyPropertyChanged
    {
        /// <summary>
        /// Marked Key, as is Sid further down; the value lives in _RowId.
        /// </summary>
        [Display(Name = "SeqNumber", ResourceType = typeof(DCAccountText))]
        [Key]
        public new int SeqNumber
        {
            get { return _RowId; }
            set { _RowId = value; NotifyPropertyChanged("SeqNumber"); }
        }
        /// <summary>
        /// StringLength on this and the following text properties gives maximum lengths: 60 for the
        /// name and address lines, 12 for ZipCode and 30 for phone numbers. The setters themselves
        /// neither trim nor reject longer text.
        /// </summary>
        [StringLength(60)]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public new string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        [StringLength(60)]
        [Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public new string Address1
        {
            get { return _Address1; }
            set { _Address1 = value; NotifyPropertyChanged("Address1"); }
        }

        [StringLength(60)]
        [Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public new string Address2
        {
            get { return _Address2; }
            set { _Address2 = value; NotifyPropertyChanged("Address2"); }
        }

        [StringLength(60)]
        [Display(Name = "Address3", ResourceType = typeof(DCAccountText))]
        public new string Address3
        {
            get { return _Address3; }
            set { _Address3 = value; NotifyPropertyChanged("Address3"); }
        }

        [Display(Name = "Area", ResourceType = typeof(CrmFollowUpClientText))]
        public new string Area
        {
            get { return _Area; }
            set { _Area = value; NotifyPropertyChanged("Area"); }
        }
        [Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public new string City
        {
            get { return _City; }
            set { _City = value; NotifyPropertyChanged("City"); }
        }
        [StringLength(12)]
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public new string ZipCode
        {
            get { return _ZipCode; }
            // Unlike the other setters, this one returns early when the value is unchanged, so
            // assigning the same zip code raises no notification.
            set { if (_ZipCode == value) return; _ZipCode = value; NotifyPropertyChanged("ZipCode"); }
        }
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public new CountryCode Country
        {
            get { return _Country; }
            // Also announces CountryName, which is derived from _Country.
            set { _Country = value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); }
        }
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
            get { return UtilFunctions.CountryName(_Country); }
            // UtilFunctions.SetCountry turns the text back into a code and is also given the
            // current _Country.
            set { _Country = UtilFunctions.SetCountry(value, _Country); NotifyPropertyChanged("CountryName"); }
        }
        [StringLength(20)]
        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        public new string CompanyRegNo
        {
            // Stored in _LegalIdent, so the property name differs from the field name.
            get { return _LegalIdent; }
            set { _LegalIdent = value; NotifyPropertyChanged("CompanyRegNo"); }
        }

        [StringLength(30)]
        [Display(Name = "Phone", ResourceType = typeof(DCAccountText))]
        public new string Phone
        {
            get { return _Phone; }
            set { _Phone = value; NotifyPropertyChanged("Phone"); }
        }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public new bool Blocked
        {
            get { return _Blocked; }
            set { _Blocked = value; NotifyPropertyChanged("Blocked"); }
        }

        [Display(Name = "InActive", ResourceType = typeof(CrmFollowUpClientText))]
        public new bool InActive
        {
            get { return _InActive; }
            set { _InActive = value; NotifyPropertyChanged("InActive"); }
        }

        [AppEnum(EnumName = "Language")]
        [Display(Name = "Language", ResourceType = typeof(UserClientText))]
        public string UserLanguage
        {
            // The enum is cast to its int value and used as an index into the AppEnums.Language
            // list, so the text shown follows that list's order.
            get { return AppEnums.Language.ToString((int)_Language); }
            // A null value is ignored and raises no notification. Otherwise IndexOf finds the
            // text's position in the list, and that position is cast back to Language.
            set { if (value == null) return; _Language = (Language)AppEnums.Language.IndexOf(value); NotifyPropertyChanged("UserLanguage"); }
        }

        [StringLength(60)]
        [Display(Name = "ContactEmail", ResourceType = typeof(DCAccountText)), DataType(DataType.EmailAddress)]
        public new string ContactEmail
        {
            get { return _ContactEmail; }
            set { _ContactEmail = value; NotifyPropertyChanged("ContactEmail"); }
        }

        [StringLength(50)]
        [Display(Name = "ContactPerson", ResourceType = typeof(DCAccountText))]
        public new string ContactPerson
        {
            get { return _ContactPerson; }
            set { _ContactPerson = value; NotifyPropertyChanged("ContactPerson"); }
        }
        [StringLength(30)]
        [Display(Name = "MobilPhone", ResourceType = typeof(DCAccountText))]
        public new string MobilPhone
        {
            get { return _MobilPhone; }
            set { _MobilPhone = value; NotifyPropertyChanged("MobilPhone"); }
        }

        [StringLength(100)]
        [Display(Name = "WWW")]
        public new string Www
        {
            get { return _Www; }
            set { _Www = value; NotifyPropertyChanged("Www"); }
        }
        [Display(Name = "CurrentERP", ResourceType = typeof(CrmFollowUpClientText))]
        public new ERPSystem CurrentERP
        {
            get { return _CurrentERP; }
            set { _CurrentERP = value; NotifyPropertyChanged("CurrentERP"); }
        }

        [Display(Name = "CompanyType", ResourceType = typeof(CrmFollowUpClientText))]
        public new CompanyType CompanyType
        {
            get { return _CompanyType; }
            set { _CompanyType = value; NotifyPropertyChanged("CompanyType"); }
        }

        [Display(Name = "Reference", ResourceType = typeof(CrmFollowUpClientText))]
        public new ContactFrom CommingFrom
        {
            get { return _CommingFrom; }
            set { _CommingFrom = value; NotifyPropertyChanged("CommingFrom"); }
        }

        [Display(Name = "NumberOfUsers", ResourceType = typeof(CrmFollowUpClientText))]
        public new int NumberOfUsers
        {
            get { return _NumberOfUsers; }
            set { _NumberOfUsers = value; NotifyPropertyChanged("NumberOfUsers"); }
        }

        [Display(Name = "LinkedToUid", ResourceType = typeof(CrmFollowUpClientText))]
        public new int LinkedToUid
        {
            get { return _LinkedToUid; }
            set { _LinkedToUid = value; NotifyPropertyChanged("LinkedToUid"); }
        }
        [Display(Name = "LinkedToUserName", ResourceType = typeof(CrmFollowUpClientText))]
        public new string LinkedToUserName
        {
            // Read-only: there is no setter here and no notification for it.
            get { return _LinkedToUserName; }
        }

        [ForeignKey(ForeignKeyTable = typeof(Reseller))]
        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        public string Pid
        {
            // Reseller id shown as text for the foreign-key editor and stored as an int in _Pid,
            // with NumberConvert converting in each direction.
            get { return NumberConvert.ToStringNull(_Pid); }
            // Announces ResellerName as well, since that name is looked up from _Pid.
            set { _Pid = (int)NumberConvert.ToInt(value); NotifyPropertyChanged("Pid"); NotifyPropertyChanged("ResellerName"); }
        }

        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string ResellerName
        {
            // Calls ClientHelper with _Pid on every read.
            get { return ClientHelper.GetName(CompanyId, typeof(Reseller), _Pid); }
        }

        [Display(Name = "CreatedUid", ResourceType = typeof(CrmFollowUpClientText))]
        public new int CreatedUid
        {
            get { return _CreatedUid; }
            set { _CreatedUid = value; NotifyPropertyChanged("CreatedUid"); }
        }
        [Display(Name = "UserName", ResourceType = typeof(CrmFollowUpClientText))]
        public new string UserName
        {
            get { return _UserName; }
        }
        [Display(Name = "CreateDate", ResourceType = typeof(UserNotesClientText))]
        public new DateTime Created
        {
            // DateTime.MinValue marks an unset date and is returned as is; any other value is
            // stored in UTC and converted to local time on read.
            get { if (_Created == DateTime.MinValue) return _Created; return _Created.ToLocalTime(); }
            // For example, in a UTC+2 zone, setting 10:00 local stores 08:00 UTC, and the getter
            // returns 10:00 again. MinValue skips conversion, so an unset date stays MinValue
            // instead of shifting by the zone offset.
            set { if (value != DateTime.MinValue) _Created = value.ToUniversalTime(); else _Created = DateTime.MinValue; NotifyPropertyChanged("Created"); }
        }

        [AppEnum(EnumName = "FollowUpAction", Enumtype = typeof(FollowUpAction))]
        [Display(Name = "FollowUpAction", ResourceType = typeof(CrmFollowUpClientText))]
        public new string FollowUpAction
        {
            // Uses the same scheme as UserLanguage: the FollowUpAction enum's int value indexes
            // the AppEnums.FollowUpAction list.
            get { return AppEnums.FollowUpAction.ToString((int)_Action); }
            // Null is ignored; a notification is raised only when a value is assigned.
            set { if (value != null) { _Action = (FollowUpAction)AppEnums.FollowUpAction.IndexOf(value); NotifyPropertyChanged("FollowUpAction"); } }
        }

        [Display(Name = "CloseReason", ResourceType = typeof(CrmFollowUpClientText))]
        public new CloseReasonType CloseReason
        {
            get { return _CloseReason; }
            set { _CloseReason = value; NotifyPropertyChanged("CloseReason"); }
        }
        [Display(Name = "Probability", ResourceType = typeof(CrmFollowUpClientText))]
        public new int Probability
        {
            get { return _Probability; }
            // The int is narrowed into a byte field. In the default unchecked context, 300 becomes
            // 44 and -1 becomes 255, so only values from 0 to 255 round-trip unchanged.
            set { _Probability = (byte)value; NotifyPropertyChanged("Probability"); }
        }

        /// <summary>
        /// Subscription id held in _Sid and marked Key alongside SeqNumber; SubscriptionRef
        /// resolves it.
        /// </summary>
        [Display(Name = "Subscriptionid", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public new int Sid
        {
            get { return _Sid; }
            set { _Sid = value; NotifyPropertyChanged("Subscriptionid"); }
        }

        /// <summary>
        /// This flag and the following ones through Mobil are plain booleans over the matching base
        /// fields, each notifying under its own property name.
        /// </summary>
        [Display(Name = "Ledger", ResourceType = typeof(CrmFollowUpClientText))]
        public new bool Ledger
        {
            get { return _Ledger; }
            set { _Ledger = value; NotifyPropertyChanged("Ledger"); }
        }

        [Display(Name = "Logistic", ResourceType = typeof(CrmFollowUpClientText))]
        public new bool Logistic
        {
            get { return _Logistic; }
            set { _Logistic = value; NotifyPropertyChanged("Logistic"); }
        }

        [Display(Name = "Production", ResourceType = typeof(SubscriptionClientText))]
        public new bool Production
        {
            get { return _Production; }
            set { _Production = value; NotifyPropertyChanged("Production"); }
        }

        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText))]
        public new bool Project
        {
            get { return _Project; }
            set { _Project = value; NotifyPropertyChanged("Project"); }
        }

        [Display(Name = "Time", ResourceType = typeof(CrmFollowUpClientText))]
        public new bool Time
        {
            get { return _Time; }
            set { _Time = value; NotifyPropertyChanged("Time"); }
        }

        [Display(Name = "Crm", ResourceType = typeof(SubscriptionClientText))]
        public new bool Crm
        {
            get { return _Crm; }
            set { _Crm = value; NotifyPropertyChanged("Crm"); }
        }

        [Display(Name = "Asset", ResourceType = typeof(FamText))]
        public new bool Asset
        {
            get { return _Asset; }
            set { _Asset = value; NotifyPropertyChanged("Asset"); }
        }

        [Display(Name = "Mobil", ResourceType = typeof(ContactClientText))]
        public new bool Mobil
        {
            get { return _Mobil; }
            set { _Mobil = value; NotifyPropertyChanged("Mobil"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(IndustryCode))]
        [Display(Name = "IndustryCode", ResourceType = typeof(DCAccountText))]
        public new string IndustryCode
        {
            // Industry code key used by IndustryCodeRef; setting it announces only IndustryCode.
            get { return _IndustryCode; }
            set { _IndustryCode = value; NotifyPropertyChanged("IndustryCode"); }
        }

        /// <summary>
        /// These reference properties are excluded from JSON and call ClientHelper on every read
        /// with CompanyId and a stored key. IndustryCodeRef uses _IndustryCode, ResellerRef uses
        /// _Pid and SubscriptionRef uses _Sid.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public IndustryCodeClient IndustryCodeRef { get { return ClientHelper.GetRefClient<IndustryCodeClient>(CompanyId, typeof(IndustryCode), _IndustryCode); } }
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public ResellerClient ResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _Pid); } }
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public SubscriptionClient SubscriptionRef { get { return ClientHelper.GetRefClient<SubscriptionClient>(CompanyId, typeof(Subscription), _Sid); } }

        /// <summary>
        /// Plain auto-properties; assigning them raises no change notification.
        /// </summary>
        public IEnumerable<UserDocsClient> Attachments { get; set; }
        public IEnumerable<UserNotesClient> Notes { get; set; }

        /// <summary>
        /// Declared in this class, so every setter above notifies through this event, and handlers
        /// attached to it receive those calls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional invoke means the call does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the object itself, hiding the base CalculatedFields.
        /// </summary>
        public new object CalculatedFields => this; 
    }
}
