/*
 * Client-side editable view of an installation record holding address, contact, delivery and
 * account data; each settable property writes an inherited backing field and raises
 * PropertyChanged for data binding. The account link lives in one field, _DCAccount, reached
 * through both DCAccount and CreditorAccount. The byte _DCType decides whether lookups go to the
 * Creditor table (value 2) or the Debtor table (any other value). AccountName, ContactName,
 * CountryName and the Ref properties store nothing and are recomputed on each read, so setters of
 * their source fields also announce the derived name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using System.ComponentModel;
using Torlatec.ClientTools;
using Newtonsoft.Json;
#nullable enable

namespace Torlatec.ClientTools.DataModel
{
    #region WorkInstallationClient

    [ClientTable(LabelKey = "Installation")]
    public class WorkInstallationClient : WorkInstallation, INotifyPropertyChanged
    { 
        #region Properties 
        /// <summary>Gets or sets the property Code</summary>
        [StringLength(20), Display(Name = "Code", ResourceType = typeof(DCAccountText)), Key, Required]
        public string Code
        {
            // Code is the only member marked Key and Required here, so it alone identifies an
            // installation and fails Required validation when left empty.
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }

        /// <summary>Gets or sets the property Name</summary>
        [StringLength(60), Display(Name = "Name", ResourceType = typeof(DCGroupText))]
        public string Name
        {
             get { return _Name; }
             set 
             {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>Gets or sets the property Address1</summary>
        [StringLength(60), Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string Address1
        {
             get { return _Address1; }
             set 
             {
                _Address1 = value;
                NotifyPropertyChanged("Address1");
            }
        }

        /// <summary>Gets or sets the property Address2</summary>
        [StringLength(60), Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string Address2
        {
             get { return _Address2; }
             set 
             {
                _Address2 = value;
                NotifyPropertyChanged("Address2");
            }
        }

        /// <summary>Gets or sets the property Address3</summary>
        [StringLength(60), Display(Name = "Address3", ResourceType = typeof(DCAccountText))]
        public string Address3
        {
             get { return _Address3; }
             set 
             {
                _Address3 = value;
                NotifyPropertyChanged("Address3");
            }
        }

        /// <summary>Gets or sets the property City</summary>
        [StringLength(30), Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string City
        {
             get { return _City; }
             set 
             {
                _City = value;
                NotifyPropertyChanged("City");
            }
        }

        /// <summary>Gets or sets the property ZipCode</summary>
        [StringLength(12), Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                // Unlike the other setters, an equal value raises no event, so re-entering the
                // same zip code leaves bindings untouched.
                if (_ZipCode != value)
                {
                    _ZipCode = value;
                    NotifyPropertyChanged("ZipCode");
                }
            }
        }

        /// <summary>Gets or sets the property Country</summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country
        {
             get { return _Country; }
             set 
             {
                _Country = value;
                NotifyPropertyChanged("Country");
                // CountryName is derived from _Country, so it is announced along with Country.
                NotifyPropertyChanged(nameof(CountryName));
            }
        }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
             // Converts the stored CountryCode to display text through UtilFunctions on every
             // read.
             get { return UtilFunctions.CountryName(_Country); }
            set
            {
                // The current code is passed along with the typed text, and UtilFunctions decides
                // the result, which replaces _Country; this setter raises only the CountryName
                // event.
                _Country = UtilFunctions.SetCountry(value, _Country);
                NotifyPropertyChanged(nameof(CountryName));
            }
        }


        /// <summary>Gets or sets the property DeliveryTerm</summary>
        [ForeignKey(ForeignKeyTable = typeof(DeliveryTerm)),
         Display(Name = "DeliveryTerm", ResourceType = typeof(DCOrderText))]
        public string DeliveryTerm
        {
            get { return _DeliveryTerm; }
            set
            {
                // No derived name property depends on DeliveryTerm, so only its own event is
                // raised.
                _DeliveryTerm = value;
                NotifyPropertyChanged("DeliveryTerm");
            }
        }

        /// <summary>Gets or sets the property CompanyRegNo</summary>
        [StringLength(20), Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        public string CompanyRegNo
        {
            // Backed by _LegalIdent rather than a field named after the property, while the event
            // still uses the name CompanyRegNo that bindings listen for.
            get { return _LegalIdent; }
            set
            {
                _LegalIdent = value;
                NotifyPropertyChanged("CompanyRegNo");
            }
        }

        /// <summary>Gets or sets the property GLN</summary>
        [StringLength(13), Display(Name = "EAN", ResourceType = typeof(DCAccountText))]
        public string GLN
        {
            get { return _GLN; }
            set
            {
                _GLN = value;
                NotifyPropertyChanged("GLN");
            }
        }

        /// <summary>
        /// Up to 200 characters, tagged as an e-mail address through DataType for editors and
        /// validators that honor it.
        /// </summary>
        [StringLength(200), Display(Name = "ContactEmail", ResourceType = typeof(DCAccountText)), DataType(DataType.EmailAddress)]
        public string ContactEmail
        {
             get { return _ContactEmail; }
             set
            {
                _ContactEmail = value;
                NotifyPropertyChanged("ContactEmail");
            }
        }

        [StringLength(50), Display(Name = "ContactPerson", ResourceType = typeof(DCAccountText))]
        public string ContactPerson
        {
             get { return _ContactPerson; }
             set
            {
                _ContactPerson = value;
                NotifyPropertyChanged("ContactPerson");
            }
        }

        /// <summary>Gets or sets the property Phone</summary>
        [StringLength(30), Display(Name = "Phone", ResourceType = typeof(DCAccountText))]
        public string Phone
        {
             get { return _Phone; }
             set 
             {
                _Phone = value;
                NotifyPropertyChanged("Phone");
            }
        }

        /// <summary>Gets or sets the property Group</summary>
        [ForeignKey(ForeignKeyTable = typeof(WorkInstallationGroup)),
         Display(Name = "Group", ResourceType = typeof(DCAccountText))]
        public string Group
        {
            get { return _Group; }
            set
            {
                // Group is a foreign key into WorkInstallationGroup, and the setter notifies on
                // every assignment like most others here.
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked
        {
             get { return _Blocked; }
             set 
             {
                // Blocked raises its event on every set, including re-setting the same flag.
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Debtor)),
         Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string DCAccount
        {
             get { return _DCAccount; }
             set
            {
                // Shares _DCAccount with CreditorAccount; AccountName is announced because its
                // lookup reads this field.
                _DCAccount = value;
                NotifyPropertyChanged("DCAccount");
                NotifyPropertyChanged(nameof(AccountName));
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Creditor)),
         Display(Name = "CAccount", ResourceType = typeof(DCOrderText))]
        public string CreditorAccount
        {
            // Reads and writes the same _DCAccount as DCAccount, so both properties always show
            // one value. Which table that value refers to depends on _DCType, not on which
            // property was set.
            get { return _DCAccount; }
            set
            {
                _DCAccount = value;
                NotifyPropertyChanged("CreditorAccount");
                NotifyPropertyChanged(nameof(AccountName));
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string AccountName
        {
            // _DCType 2 picks the Creditor table and any other value the Debtor table; for
            // example, with _DCType 2 and account "K100" the creditor K100 is looked up, while
            // _DCType 1 looks up debtor K100.
            get { return ClientHelper.GetName(CompanyId, _DCType == 2 ? typeof(Torlatec.DataModel.Creditor) : typeof(Torlatec.DataModel.Debtor), _DCAccount); }
        }

        /// <summary>Gets or sets the property DeliveryId</summary>
        [Display(Name = "DeliveryId", ResourceType = typeof(DCAccountText))]
        public string DeliveryId
        {
             get { return _DeliveryId; }
             set 
             {
                _DeliveryId = value;
                NotifyPropertyChanged("DeliveryId");
            }
        }

        /// <summary>Gets or sets the property DCType</summary>
        [AppEnum(EnumName = "DebtorCreditor"),
         Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DCType
        {
             // Stored as a byte index into AppEnums.DebtorCreditor and shown as the matching enum
             // text.
             get { return AppEnums.DebtorCreditor.ToString(_DCType); }
             set 
             {
                  // The text is turned back into its position in the DebtorCreditor list and cast
                  // to byte; the event fires only when that index differs from the stored one.
                  byte v = (byte)AppEnums.DebtorCreditor.IndexOf(value);
                  if (v != _DCType)
                  {
                      _DCType = v;
                      NotifyPropertyChanged("DCType");
                  }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(IndustryCode)),
         Display(Name = "IndustryCode", ResourceType = typeof(DCAccountText))]
        public string IndustryCode
        {
            get { return _IndustryCode; }
            set
            {
                _IndustryCode = value;
                NotifyPropertyChanged("IndustryCode");
            }
        }

        [Reporting]
        [JsonIgnore]
        public IndustryCodeClient IndustryCodeRef
        {
            // Resolved from _IndustryCode on each read; JsonIgnore keeps this and the other Ref
            // properties out of Newtonsoft serialization.
            get { return ClientHelper.GetRefClient<IndustryCodeClient>(CompanyId, typeof(Torlatec.DataModel.IndustryCode), _IndustryCode); }
        }

        [Reporting]
        [JsonIgnore]
        public DebtorClient DebtorRef
        {
            // Null when _DCType is 2; CreditorRef below uses the opposite test, so for any _DCType
            // only one of the two performs a lookup.
            get { return (_DCType == 2) ? null : ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); }
        }
        
        [Reporting]
        [JsonIgnore]
        public CreditorClient CreditorRef
        {
            get { return (_DCType == 2) ? ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount) : null; }
        }

        [Reporting]
        [JsonIgnore]
        public ContactClient ContactRef
        {
            // Resolved from _Contact on each read, independent of the account type.
            get { return ClientHelper.GetRefClient<ContactClient>(CompanyId, typeof(Torlatec.DataModel.Contact), _Contact); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Contact)),
         Display(Name = "Contact", ResourceType = typeof(DCOrderText))]
        public string Contact
        {
            get { return _Contact; }
            set
            {
                _Contact = value;
                NotifyPropertyChanged("Contact");
                // ContactName reads _Contact, so it is announced with Contact.
                NotifyPropertyChanged(nameof(ContactName));
            }
        }

        [Display(Name = "ContactName", ResourceType = typeof(DCOrderText)), NoSQL]
        public string ContactName
        {
            // Looked up through ClientHelper on every read; nothing is cached in this class.
            get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Contact), _Contact); }
        }
    #endregion

        #region Methods
        public event PropertyChangedEventHandler? PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) 
        {
            // Does nothing when no handler is attached; every setter here routes through this
            // method.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        } 
        
        /// <summary>
        /// Returns this same instance, so calculated members are read from the object itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        #endregion

        #region References
        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
        #endregion
 
   }
    #endregion
}
