/*
 * Exposes a subscription record to the client UI as bindable properties over the inherited
 * Subscription fields. Editable properties write the backing field and raise PropertyChanged,
 * sometimes for several names at once when other displayed values derive from the same field.
 * Package, module flags, user and company counts, creation and invoice dates are exposed
 * read-only. Display captions come from several resource text classes. Reseller, industry code and
 * company references are resolved on each read through ClientHelper or Global using CompanyId, and
 * the invoice, invoice line and charge collections are plain properties that callers fill.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;
using Newtonsoft.Json;
using Torlatec.ClientTools.Util;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Subscriptions", Backup = false)]
    public class SubscriptionClient : Subscription, INotifyPropertyChanged
    {
        /// <summary>
        /// The subscription id is the table key and, unlike in the charge and invoice wrappers, is
        /// writable here.
        /// </summary>
        [Display(Name = "Subscriptionid", ResourceType = typeof(SubscriptionClientText)), Key]
        public int Subscriptionid { get { return _Sid; } set { _Sid = value; NotifyPropertyChanged("Subscriptionid"); } }

        /// <summary>
        /// Changing the reseller notifies three names because Pid shares this backing field and
        /// ResellerName is derived from it; without those extra notifications a bound name column
        /// would keep showing the old reseller.
        /// </summary>
        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        public int Reseller { get { return _Pid; } set { _Pid = value; NotifyPropertyChanged("Reseller"); NotifyPropertyChanged("Pid"); NotifyPropertyChanged("ResellerName"); } }
        /// <summary>
        /// Computed on every read from CompanyId and the reseller id; it has no field of its own
        /// and no setter.
        /// </summary>
        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string ResellerName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Reseller), _Pid); } }

        [Display(Name = "OwnerUid", ResourceType = typeof(SubscriptionClientText))]
        public int OwnerUid { get { return _OwnerUid; } set { _OwnerUid = value; NotifyPropertyChanged("OwnerUid"); } }

        /// <summary>
        /// Read-only here; the user name lives only in the inherited field.
        /// </summary>
        [Display(Name = "UserName", ResourceType = typeof(SubscriptionClientText))]
        public string UserName { get { return _UserName; } }

        /// <summary>
        /// Shown with the company name caption although the property is Name; the annotations make
        /// it required and cap it at 40 characters.
        /// </summary>
        [StringLength(40), Display(Name = "CompanyName", ResourceType = typeof(SubscriptionClientText)), Required()]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        [StringLength(40), Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string Address1 { get { return _Address1; } set { _Address1 = value; NotifyPropertyChanged("Address1"); } }

        [StringLength(40), Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string Address2 { get { return _Address2; } set { _Address2 = value; NotifyPropertyChanged("Address2"); } }

        [StringLength(30), Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string City { get { return _City; } set { _City = value; NotifyPropertyChanged("City"); } }

        [StringLength(30), Display(Name = "State", ResourceType = typeof(DCAccountText))]
        public string State { get { return _State; } set { _State = value; NotifyPropertyChanged("State"); } }

        [StringLength(23), Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        public string LegalIdent { get { return _LegalIdent; } set { _LegalIdent = value; NotifyPropertyChanged("LegalIdent"); } }

        /// <summary>
        /// Country and CountryName share _Country, so a country change also notifies CountryName.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country { get { return _Country; } set { _Country = value; NotifyPropertyChanged("Country"); NotifyPropertyChanged("CountryName"); } }
        /// <summary>
        /// The name setter converts text back to a code through UtilFunctions.SetCountry, passing
        /// the current code as well, and then notifies only CountryName.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName(_Country); } set { _Country = UtilFunctions.SetCountry(value, _Country); NotifyPropertyChanged("CountryName"); } }

        /// <summary>
        /// The currency is shown as text. The getter maps the enum's numeric value to its name in
        /// AppEnums.Currencies, and the setter maps the name back through its index in that list
        /// before casting to Currencies.
        /// </summary>
        [AppEnum(EnumName = "Currencies", Enumtype = typeof(Currencies)), Display(Name = "Currency", ResourceType = typeof(CompanyClientText))]
        public string Currency { get { return AppEnums.Currencies.ToString((int)_Currency); } set { _Currency = (Currencies)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("Currency"); } }

        /// <summary>
        /// Unlike the other setters, this one returns early when the value is unchanged, so
        /// assigning the same zip code raises no PropertyChanged event.
        /// </summary>
        [StringLength(12), Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ZipCode { get { return _ZipCode; } set { if (_ZipCode == value) return; _ZipCode = value; NotifyPropertyChanged("ZipCode"); } }

        [StringLength(30), Display(Name = "Phone", ResourceType = typeof(DCAccountText))]
        public string Phone { get { return _Phone; } set { _Phone = value; NotifyPropertyChanged("Phone"); } }

        [Display(Name = "DiscountPct", ResourceType = typeof(EmployeeJournalLineClientText))]
        public double DiscountPct { get { return _DiscountPct; } set { _DiscountPct = value; NotifyPropertyChanged("DiscountPct"); } }

        [StringLength(100), DataType(DataType.EmailAddress), Display(Name = "Email", ResourceType = typeof(UserClientText))]
        public string ContactEmail { get { return _ContactEmail; } set { _ContactEmail = value; NotifyPropertyChanged("ContactEmail"); } }

        [StringLength(100), DataType(DataType.EmailAddress), Display(Name = "InvoiceEmail", ResourceType = typeof(DCAccountText))]
        public string InvoiceEmail { get { return _InvoiceEmail; } set { _InvoiceEmail = value; NotifyPropertyChanged("InvoiceEmail"); } }

        [StringLength(30), Display(Name = "Contact", ResourceType = typeof(UserClientText))]
        public string ContactPerson { get { return _ContactPerson; } set { _ContactPerson = value; NotifyPropertyChanged("ContactPerson"); } }

        [StringLength(20), Display(Name = "Account", ResourceType = typeof(SubscriptionClientText))]
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); } }

        [StringLength(50), Display(Name = "Comment", ResourceType = typeof(SubscriptionClientText))]
        public string Comment { get { return _Comment; } set { _Comment = value; NotifyPropertyChanged("Comment"); } }

        /// <summary>
        /// The package, the module flags, the user, company and transaction counts below all have
        /// getters only, so they change only in the inherited fields.
        /// </summary>
        [AppEnum(EnumName = "Package"), Display(Name = "Package", ResourceType = typeof(SubscriptionClientText))]
        public string Package { get { return AppEnums.Package.ToString((int)_Package); } }

        [Display(Name = "Logistic", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleLogistic { get { return _ModuleLogistic; } }
        [Display(Name = "Project", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleProject { get { return _ModuleProject; } }
        [Display(Name = "Production", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleProduction { get { return _ModuleProduction; } }
        [Display(Name = "Crm", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleCrm { get { return _ModuleCrm; } }
        [Display(Name = "Order", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleOrder { get { return _ModuleOrder; } }

        [AppEnum(EnumName = "Users"), Display(Name = "Users", ResourceType = typeof(SubscriptionClientText))]
        public int Users { get { return _Users; } }

        [AppEnum(EnumName = "Companies"), Display(Name = "Companies", ResourceType = typeof(SubscriptionClientText))]
        public int Companies { get { return _Companies; } }

        [Display(Name = "TransCount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int TransCount { get { return _TransCount; } }

        [Display(Name = "Cancel", ResourceType = typeof(SubscriptionClientText))]
        public bool Cancel { get { return _Cancel; } set { _Cancel = value; NotifyPropertyChanged("Cancel"); } }

        [Display(Name = "Created", ResourceType = typeof(DCOrderText))]
        public DateTime Created { get { return _Created; } }

        [Display(Name = "Start", ResourceType = typeof(SubscriptionClientText))]
        public DateTime Start { get { return _Start; } set { _Start = value; NotifyPropertyChanged("Start"); } }

        [Display(Name = "EndDate", ResourceType = typeof(CrmFollowUpClientText))]
        public DateTime Ended { get { return _Ended; } set { _Ended = value; NotifyPropertyChanged("Ended"); } }

        [Display(Name = "InvoiceCompanyId", ResourceType = typeof(DCAccountText))]
        public int InvoiceCompany { get { return _InvoiceCompany; } set { _InvoiceCompany = value; NotifyPropertyChanged("InvoiceCompany"); } }

        [Display(Name = "UnivisorOwner", ResourceType = typeof(SubscriptionClientText))]
        public int UnivisorOwner { get { return _UnivisorOwner; } set { _UnivisorOwner = value; NotifyPropertyChanged("UnivisorOwner"); } }

        [Display(Name = "CreatedBy", ResourceType = typeof(UserClientText))]
        public int CreatedBy { get { return _CreatedBy; } }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        [Display(Name = "AutomationPackage", ResourceType = typeof(SubscriptionClientText))]
        public bool AutomationPackage { get { return _AutomationPackage; } set { _AutomationPackage = value; NotifyPropertyChanged("AutomationPackage"); } }

        [Display(Name = "LastInvoice", ResourceType = typeof(DCOrderText))]
        public DateTime LastInvoice { get { return _LastInvoice; } }

        [Display(Name = "UpdatedBy", ResourceType = typeof(UserClientText))]
        public int UpdatedBy { get { return _UpdatedBy; } }

        /// <summary>
        /// An unset time stays exactly DateTime.MinValue instead of going through ToLocalTime,
        /// which could move it off that value; every other time is converted with ToLocalTime.
        /// </summary>
        [Display(Name = "UpdatedAt", ResourceType = typeof(DCOrderText))]
        public DateTime UpdatedOn { get { return _UpdatedAt == DateTime.MinValue ? DateTime.MinValue : _UpdatedAt.ToLocalTime(); } }

        [Display(Name = "FreeTime", ResourceType = typeof(SubscriptionClientText))]
        public bool FreeTime { get { return _FreeTime; } set { _FreeTime = value; NotifyPropertyChanged("FreeTime"); } }

        [Display(Name = "FixedPrice", ResourceType = typeof(SubscriptionClientText))]
        public bool FixedPrice { get { return _FixedPrice; } set { _FixedPrice = value; NotifyPropertyChanged("FixedPrice"); } }

        /// <summary>
        /// The id is edited as text. The getter formats the Guid, and the setter parses with
        /// Guid.TryParse straight into the field, then notifies whether or not parsing succeeded.
        /// </summary>
        [Display(Name = "ADClientId", ResourceType = typeof(SubscriptionClientText))]
        public string ADClientId { get { return Convert.ToString(_ADClientId); } set { Guid.TryParse(value, out _ADClientId); NotifyPropertyChanged("ADClientId"); } }

        /// <summary>
        /// Uses the same text-to-Guid handling as ADClientId, applied to the tenant field.
        /// </summary>
        [Display(Name = "ADTenantId", ResourceType = typeof(SubscriptionClientText))]
        public string ADTenantId { get { return Convert.ToString(_ADTenantId); } set { Guid.TryParse(value, out _ADTenantId); NotifyPropertyChanged("ADTenantId"); } }

        [Display(Name = "NoCPU", ResourceType = typeof(SubscriptionClientText))]
        public bool NoCPU { get { return _NoCPU; } set { _NoCPU = value; NotifyPropertyChanged("NoCPU"); } }

        /// <summary>
        /// The industry code is a foreign key into the IndustryCode table; IndustryCodeRef below
        /// resolves it.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.IndustryCode))]
        [Display(Name = "IndustryCode", ResourceType = typeof(DCAccountText))]
        public string IndustryCode { get { return _IndustryCode; } set { _IndustryCode = value; NotifyPropertyChanged("IndustryCode"); } }

        /// <summary>
        /// Declared nullable, so callers must handle a missing reference. JsonIgnore keeps the
        /// resolved record out of serialized output.
        /// </summary>
        [JsonIgnore, Reporting]
        public IndustryCodeClient? IndustryCodeRef { get { return ClientHelper.GetRefClient<IndustryCodeClient>(CompanyId, typeof(Torlatec.DataModel.IndustryCode), _IndustryCode); }  }

        /// <summary>
        /// Resolves the reseller by the same _Pid that Reseller and ResellerName use.
        /// </summary>
        [JsonIgnore, Reporting]
        public ResellerClient? ResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Torlatec.DataModel.Reseller), _Pid); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional invoke makes raising the event with no subscribers a no-op.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
          PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Returns this same object rather than a separate set of values.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Looks up the company from CompanyId through Global on every read.
        /// </summary>
        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        /// <summary>
        /// These related collections are not loaded by this class and stay null until a caller
        /// assigns them.
        /// </summary>
        public IEnumerable<SubscriptionInvoiceClient> Invoices { get; set; }
        public IEnumerable<SubscriptionInvoiceLineClient> InvoiceLines { get; set; }
        public IEnumerable<SubscriptionChargeClient> Charges { get; set; }
    }
}
