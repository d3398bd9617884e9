/*
 * Wraps a bank statement record for client-side editing and data binding. Each editable property
 * writes straight into a field inherited from BankStatement and then raises PropertyChanged with
 * the property's own name, so a bound view refreshes after every assignment. Some values are only
 * computed on read: the current balance, the dates converted to local time, the status name and
 * the currency name. The referenced GL account and company are looked up on demand from CompanyId
 * and the account key. Attributes on each property supply display labels, length limits, keys and
 * foreign-key targets for whatever reads them.
 */
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.System;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "BankStatement")]
    public class BankStatementClient : BankStatement, INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the record and foreign key into GLAccount; the same _Account value is what the
        /// GLAccount property below uses for its lookup.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Key][Required][Display(ResourceType = typeof(GLDailyJournalText), Name = "LedgerAccount")]
        public string Account
        {
            set
            {
                _Account = value;
                NotifyPropertyChanged("Account");
            }
            get { return _Account; }
        }

        [StringLength(50)][Display(ResourceType = typeof(GLDailyJournalText), Name = "Name")][Required]
        public string Name
        {
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
            get { return _Name; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDailyJournal))]
        [Display(ResourceType = typeof(GLDailyJournalText), Name = "Journal")]
        public string Journal 
        { 
            set 
            { 
                _Journal = value;
                NotifyPropertyChanged("Journal");
            }
            get { return _Journal; }
        }
                
        /// <summary>
        /// Marked NoSQL and read-only: it is summed on each read from the opening balance and the
        /// inherited transaction total, e.g. 1000 + (-250) = 750.
        /// </summary>
        [NoSQL]
        [Display(ResourceType = typeof(GLTableText), Name = "CurBalance")]
        public double Balance
        {
            get
            {
                return _StartBalance + _TransBalance;
            }
        }

        /// <summary>
        /// Setting this changes what Balance returns, but the setter raises a change event only for
        /// "StartBalance".
        /// </summary>
        [Display(ResourceType = typeof(GLDailyJournalLineText), Name = "OpeningBalance")]
        public double StartBalance 
        { 
            set 
            {
                _StartBalance = value;
                NotifyPropertyChanged("StartBalance");
            }
            get { return _StartBalance; }
        }

        [Display(ResourceType = typeof(CompanySettingsClientText), Name = "MaxPennyDif")]
        public double AllowedDifInMatch 
        { 
            set 
            {
                _AllowedDifInMatch = value;
                NotifyPropertyChanged("AllowedDifInMatch");
            }
            get { return _AllowedDifInMatch; }
        }

        [Display(ResourceType = typeof(PaymentText), Name = "Days")]
        public int DaysSlip 
        { 
            set 
            {
                _DaysSlip = value;
                NotifyPropertyChanged("DaysSlip");
            }
            get { return _DaysSlip; }
        }

        /// <summary>
        /// Read-only, and returned as stored with no time-zone conversion, unlike the two bank
        /// dates below.
        /// </summary>
        [Display(ResourceType = typeof(GLDailyJournalLineText), Name = "LastDate")]
        public DateTime LastTransaction
        {
            get { return _LastTransaction; }
        }

        /// <summary>
        /// DateTime.MinValue marks a date that was never set and is passed through unconverted, so
        /// callers can still compare against MinValue; any other value is converted to local time.
        /// </summary>
        [Display(ResourceType = typeof(GLDailyJournalLineText), Name = "LastBankRequest")]
        public DateTime LastBankRequest
        {
            get
            {
                if (_LastBankRequest == DateTime.MinValue)
                    return DateTime.MinValue;
                return _LastBankRequest.ToLocalTime();
            }
        }

        /// <summary>
        /// Same rule as LastBankRequest: MinValue stays MinValue, other values go to local time.
        /// </summary>
        [Display(ResourceType = typeof(GLDailyJournalLineText), Name = "LastBankSynchronized")]
        public DateTime LastBankSynchronized
        {
            get
            {
                if (_LastBankSynchronized == DateTime.MinValue)
                    return DateTime.MinValue;
                return _LastBankSynchronized.ToLocalTime();
            }
        }
        
        [StringLength(11)][Display(Name = "SWIFT")]
        public string SWIFT
        {
            set
            {
                _SWIFT = value;
                NotifyPropertyChanged("SWIFT");
            }
            get { return _SWIFT; }
        }

        [StringLength(8)][Display(ResourceType = typeof(CompanyClientText), Name = "BankPart1")]
        public string BankAccountPart1 
        { 
            set 
            {
                _BankAccountPart1 = value;
                NotifyPropertyChanged("BankAccountPart1");
            }
            get { return _BankAccountPart1; }
        }

        [StringLength(20)][Display(ResourceType = typeof(CompanyClientText), Name = "BankAccount")]
        public string BankAccountPart2 
        { 
            set 
            {
                _BankAccountPart2 = value;
                NotifyPropertyChanged("BankAccountPart2");
            }
            get { return _BankAccountPart2; }
        }

        [StringLength(40)][Display(Name = "IBAN")]
        public string IBAN
        {
            set
            {
                _IBAN = value;
                NotifyPropertyChanged("IBAN");
            }
            get { return _IBAN; }
        }

        [StringLength(20)][Display(ResourceType = typeof(CompanyClientText), Name = "ContractId")]
        public string ContractId 
        { 
            set 
            {
                _ContractId = value;
                NotifyPropertyChanged("ContractId");
            }
            get { return _ContractId; }
        }

        [StringLength(20)][Display(ResourceType = typeof(CompanyClientText), Name = "BankCompanyId")]
        public string BankCompanyId 
        { 
            set 
            {
                _BankCompanyId = value;
                NotifyPropertyChanged("BankCompanyId");
            }
            get { return _BankCompanyId; }
        }

        [StringLength(40)][Display(ResourceType = typeof(CompanyClientText), Name = "ServiceId")]
        public string ServiceId 
        { 
            set 
            {
                _ServiceId = value;
                NotifyPropertyChanged("ServiceId");
            }
            get { return _ServiceId; }
        }

        [Display(ResourceType = typeof(GLTableText), Name = "BankConnect2Journal")]
        public bool BankConnect2Journal
        {
            set 
            {
                _BankConnect2Journal = value;
                NotifyPropertyChanged("BankConnect2Journal");
            }
            get { return _BankConnect2Journal; }
        } 

        /// <summary>
        /// Exposed as a currency name but stored as a byte index into AppEnums.Currencies.
        /// </summary>
        [AppEnum(EnumName = "Currencies")]
        [Display(ResourceType = typeof(DCAccountText), Name = "Currency")]
        public string Currency
        {
            set
            {
                // The name is turned into its list position and narrowed to a byte, e.g. the name
                // at index 3 is stored as 3, and the getter turns 3 back into that name.
                var val = (byte)AppEnums.Currencies.IndexOf(value);
                // Only a different index is stored and announced, so assigning the current
                // currency again raises no event.
                if (val != _Currency)
                {
                    _Currency = val;
                    NotifyPropertyChanged("Currency");
                }
            }
            get { return AppEnums.Currencies.ToString((int)_Currency); }
        }

        /// <summary>
        /// Read-only name for the inherited _Status code, looked up in AppEnums.BankAccountStatus.
        /// </summary>
        [AppEnum(EnumName = "BankAccountStatus")]
        [Display(ResourceType = typeof(TMJournalLineText), Name = "Status")]
        public string BankAccountStatus
        {
            get { return AppEnums.BankAccountStatus.ToString((int)_Status); }
        }

        [Display(ResourceType = typeof(GLTableText), Name = "KeepOriginalText")]
        public bool KeepOriginalText
        {
            set 
            {
                _KeepOriginalText = value;
                NotifyPropertyChanged("KeepOriginalText");
            }
            get { return _KeepOriginalText; }
        }

        [Display(ResourceType = typeof(GLTableText), Name = "FindDC")]
        public bool FindDC
        {
            set
            {
                _FindDC = value;
                NotifyPropertyChanged("FindDC");
            }
            get { return _FindDC; }
        }

        /// <summary>
        /// Five optional dimension values, each a foreign key into its own dimension table and
        /// stored in the matching _Dim1 to _Dim5 field.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1 { set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } get { return _Dim1; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2 { set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } get { return _Dim2; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3 { set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } get { return _Dim3; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4 { set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } get { return _Dim4; } }
        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5 { set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } get { return _Dim5; } }

        /// <summary>
        /// Resolved through ClientHelper on each read from CompanyId and _Account, and left out of
        /// JSON output by JsonIgnore.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public GLAccountClient GLAccount { get { return ClientHelper.GetRefClient<GLAccountClient>(CompanyId, typeof(Torlatec.DataModel.GLAccount), _Account); } }

        /// <summary>
        /// Plain auto-property holding the statement lines; assigning it raises no change event.
        /// </summary>
        public IEnumerable<BankStatementLineClient> Lines { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call does nothing when no one has subscribed; the name passed in
        /// must match a property name exactly, or bound controls are never told to refresh.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the object itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        /// <summary>
        /// Looked up through Global by this record's CompanyId on each read and left out of JSON
        /// output.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
}
