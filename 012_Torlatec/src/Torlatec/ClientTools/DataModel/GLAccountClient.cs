/*
 * Wraps a general-ledger account record for client screens. Each public property reads or writes a
 * field inherited from GLAccount, and most setters raise PropertyChanged through
 * NotifyPropertyChanged so bound views refresh. Attributes on the properties supply labels, length
 * limits, the key, foreign-key tables and enum lists. Enum-backed fields are stored as numbers but
 * shown as text, converted by their position in the matching AppEnums list. Balance columns are
 * read-only figures derived from the base balances, and the dimension and category flags are
 * folded into a three-state DimActive value. GLAccountClosingSheetClient extends the account with
 * closing-sheet text and change and balance amounts held as whole hundredths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenmeTor.System;
using Torlatec.DataModel;
using System.ComponentModel;
using Torlatec.Common.Attributes;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Chartofaccount")]
    public class GLAccountClient : GLAccount, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing array for the six related collections near the end of the class; setRef creates
        /// it on the first write, so it stays null for an account that never receives any of them.
        /// </summary>
        object[] refs;

        /// <summary>
        /// Account is the record key; like most setters here, its setter raises a notification on
        /// every assignment without comparing old and new values.
        /// </summary>
        [StringLength(20)]
        [Display(Name = "Account", ResourceType = typeof(GLTableText))]
        [Key]
        [Required]
        public string Account
        {
            get
            {
                return _Account;
            }
            set
            {
                _Account = value;
                NotifyPropertyChanged("Account");
            }
        }

        [StringLength(150)]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [AppEnum(EnumName = "GLAccountTypes")]
        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        [Required]
        public string AccountType
        {
            get
            {
                // The stored byte is used as a position in the GLAccountTypes list to get its
                // display text.
                return AppEnums.GLAccountTypes.ToString((int)_AccountType);
            }
            set
            {
                // A null text leaves the stored type unchanged, and this setter raises no
                // PropertyChanged notification in either case.
                if (value == null)
                    return;
                // Text is turned back into a number by its position in the same list the getter
                // reads, so both directions depend on that list's order.
                _AccountType = (byte)AppEnums.GLAccountTypes.IndexOf(value);
            }
        }

        /// <summary>
        /// ForeignKey names the table whose keys this text refers to; the setter itself stores the
        /// text without any lookup.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(GLTableText))]
        public string Vat
        {
            get
            {
                return _Vat;
            }
            set
            {
                _Vat = value;
                NotifyPropertyChanged("Vat");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "VatOperation", ResourceType = typeof(DCAccountText))]
        public string VatOperation
        {
            get
            {
                return _VatOperation;
            }
            set
            {
                // Equal values return early, so reassigning the same VAT operation raises no
                // notification.
                if (_VatOperation == value)
                    return;
                _VatOperation = value;
                NotifyPropertyChanged("VatOperation");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PrCategory
        {
            get
            {
                return _PrCategory;
            }
            set
            {
                _PrCategory = value;
                NotifyPropertyChanged("PrCategory");
            }
        }

        /// <summary>
        /// Sum and CalculationExpression both read and write _SumInfo; a write through either
        /// raises only its own property name, so a view bound to the other property is not told of
        /// the change.
        /// </summary>
        [StringLength(500)]
        [Display(Name = "Sum", ResourceType = typeof(GLTableText))]
        public string Sum
        {
            get
            {
                return _SumInfo;
            }
            set
            {
                _SumInfo = value;
                NotifyPropertyChanged("Sum");
            }
        }

        [Display(Name = "CalculationExpression", ResourceType = typeof(GLTableText))]
        public string CalculationExpression
        {
            get
            {
                return _SumInfo;
            }
            set
            {
                _SumInfo = value;
                NotifyPropertyChanged("CalculationExpression");
            }
        }

        [AppEnum(EnumName = "GLAccountType")]
        [Display(Name = "PostOffsetAccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DefaultOffsetAccountType
        {
            get
            {
                // Uses the GLAccountType list, not GLAccountTypes as AccountType does, and casts
                // the position to GLJournalAccountType.
                return AppEnums.GLAccountType.ToString((int)_DefaultOffsetAccountType);
            }
            set
            {
                // Null is ignored, and a text that maps to the current type raises no
                // notification.
                if (value != null)
                {
                    var val = (GLJournalAccountType)AppEnums.GLAccountType.IndexOf(value);
                    if (val != _DefaultOffsetAccountType)
                    {
                        _DefaultOffsetAccountType = val;
                        NotifyPropertyChanged("DefaultOffsetAccountType");
                    }
                }
            }
        }

        [StringLength(20)]
        [Display(Name = "OffsetAccount", ResourceType = typeof(GLDailyJournalText))]
        public string DefaultOffsetAccount
        {
            get
            {
                return _DefaultOffsetAccount;
            }
            set
            {
                _DefaultOffsetAccount = value;
                NotifyPropertyChanged("DefaultOffsetAccount");
            }
        }

        [Display(Name = "BlockedInJournal", ResourceType = typeof(GLTableText))]
        public bool BlockedInJournal
        {
            get
            {
                return _BlockedInJournal;
            }
            set
            {
                _BlockedInJournal = value;
                NotifyPropertyChanged("BlockedInJournal");
            }
        }

        [Display(Name = "Blocked", ResourceType = typeof(GLTableText))]
        public bool Blocked
        {
            get
            {
                return _Blocked;
            }
            set
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
        }

        [AppEnum(EnumName = "SystemAccounts")]
        [Display(Name = "SystemAccount", ResourceType = typeof(GLTableText))]
        public string SystemAccount
        {
            get
            {
                return AppEnums.SystemAccounts.ToString(_SystemAccount);
            }
            set
            {
                // There is no null guard here, unlike AccountType and MandatoryTax; the text goes
                // straight to IndexOf, its position is cast to byte, and a notification follows.
                _SystemAccount = (byte)AppEnums.SystemAccounts.IndexOf(value);
                NotifyPropertyChanged("SystemAccount");
            }
        }

        [AppEnum(EnumName = "VatLedger")]
        [Display(Name = "MandatoryTax", ResourceType = typeof(GLTableText))]
        public string MandatoryTax
        {
            get
            {
                return AppEnums.VatLedger.ToString((int)_MandatoryTax);
            }
            set
            {
                // Null is ignored; otherwise the position in the VatLedger list becomes the
                // VatOptions value and a notification is raised even if the value is unchanged.
                if (value == null)
                    return;
                _MandatoryTax = (VatOptions)AppEnums.VatLedger.IndexOf(value);
                NotifyPropertyChanged("MandatoryTax");
            }
        }

        [Display(Name = "PageBreak", ResourceType = typeof(GLTableText))]
        public bool PageBreak
        {
            get
            {
                return _PageBreak;
            }
            set
            {
                _PageBreak = value;
                NotifyPropertyChanged("PageBreak");
            }
        }

        [Display(Name = "Percentage", ResourceType = typeof(GLTableText))]
        public bool Percentage
        {
            get
            {
                return _Percentage;
            }
            set
            {
                _Percentage = value;
                NotifyPropertyChanged("Percentage");
            }
        }

        [Display(Name = "SaveTotal", ResourceType = typeof(GLTableText))]
        public int SaveTotal
        {
            get
            {
                return _SaveTotal;
            }
            set
            {
                _SaveTotal = value;
                NotifyPropertyChanged("SaveTotal");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Withholding))]
        [Display(Name = "Withholding", ResourceType = typeof(GLDailyJournalText))]
        public string Withholding
        {
            get
            {
                return _Withholding;
            }
            set
            {
                _Withholding = value;
                NotifyPropertyChanged("Withholding");
            }
        }

        [StringLength(12)]
        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        public string LegalIdent
        {
            get
            {
                return _LegalIdent;
            }
            set
            {
                _LegalIdent = value;
                NotifyPropertyChanged("LegalIdent");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PrimoAccount", ResourceType = typeof(GLTableText))]
        public string PrimoAccount
        {
            get
            {
                return _PrimoAccount;
            }
            set
            {
                _PrimoAccount = value;
                NotifyPropertyChanged("PrimoAccount");
            }
        }

        /// <summary>
        /// Balance and ThisYear have no setter and both return CurBalance unchanged.
        /// </summary>
        [Display(Name = "CurBalance", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double Balance
        {
            get { return CurBalance; }
        }

        [Display(Name = "ThisYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double ThisYear
        {
            get { return CurBalance; }
        }

        [Display(Name = "DThisYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double ThisYearDebit
        {
            // Splits the signed balance into debit and credit columns: a balance of 250 gives
            // debit 250 and credit 0, while -250 gives debit 0 and credit 250, so at most one side
            // is nonzero.
            get { return CurBalance > 0d ? CurBalance : 0d; }
        }

        [Display(Name = "CThisYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double ThisYearCredit
        {
            get { return CurBalance < 0d ? -CurBalance : 0d; }
        }

        [Display(Name = "PrevYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double PrevYear
        {
            get { return PrevBalance; }
        }

        [Display(Name = "DPrevYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double PrevYearDebit
        {
            // Same debit and credit split as the ThisYear columns, applied to PrevBalance.
            get { return PrevBalance > 0d ? PrevBalance : 0d; }
        }

        [Display(Name = "CPrevYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double PrevYearCredit
        {
            get { return PrevBalance < 0d ? -PrevBalance : 0d; }
        }

        [Display(Name = "MandatoryCategory", ResourceType = typeof(GLTableText))]
        public bool MandatoryCategory
        {
            get
            {
                return _MandatoryCategory;
            }
            set
            {
                // This setter raises no PropertyChanged notification, unlike most fields in this
                // class.
                _MandatoryCategory = value;
            }
        }

        [AppEnum(EnumName = "Currencies")]
        [Display(Name = "Currency", ResourceType = typeof(DCAccountText))]
        public string Currency
        {
            get
            {
                return AppEnums.Currencies.ToString((int)_Currency);
            }
            set
            {
                // There is no null guard; the new currency is stored and announced only when its
                // list position differs from the current one.
                var val = (Currencies)AppEnums.Currencies.IndexOf(value);
                if (val != _Currency)
                {
                    _Currency = val;
                    NotifyPropertyChanged("Currency");
                }
            }
        }

        [Display(Name = "Reconciled", ResourceType = typeof(GLDailyJournalText))]
        public DateTime Reconciled
        {
            get
            {
                return _Reconciled;
            }
            set
            {
                _Reconciled = value;
                NotifyPropertyChanged("Reconciled");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so the closing-sheet subclass can announce its own fields; the null test skips
        /// the call when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        [StringLength(20)]
        [Display(Name = "ExternalNo", ResourceType = typeof(GLTableText))]
        public string ExternalNo
        {
            get
            {
                return _ExternalNo;
            }
            set
            {
                _ExternalNo = value;
                NotifyPropertyChanged("ExternalNo");
            }
        }

        [StringLength(150)]
        [Display(Name = "ExternalName", ResourceType = typeof(GLTableText))]
        public string ExternalName
        {
            get
            {
                return _ExternalName;
            }
            set
            {
                _ExternalName = value;
                NotifyPropertyChanged("ExternalName");
            }
        }

        [StringLength(10)]
        [Display(Name = "LookupId", ResourceType = typeof(GLDailyJournalText))]
        public string Lookup
        {
            get
            {
                return _Lookup;
            }
            set
            {
                _Lookup = value;
                NotifyPropertyChanged("Lookup");
            }
        }

        [AppEnum(EnumName = "DebetCreditPref")]
        [Display(Name = "DebetCreditPref", ResourceType = typeof(GLTableText))]
        public string DebetCredit
        {
            get
            {
                return AppEnums.DebetCreditPref.ToString((int)_DebetCredit);
            }
            set
            {
                // No null guard; the text's position in the DebetCreditPref list becomes the
                // DebitCreditPreference value, and a notification follows even when it is
                // unchanged.
                _DebetCredit = (DebitCreditPreference)AppEnums.DebetCreditPref.IndexOf(value);
                NotifyPropertyChanged("DebetCredit");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLStandardCharOfAccount))]
        [Display(Name = "StandardAccount", ResourceType = typeof(GLTableText))]
        public string StandardAccount
        {
            get
            {
                return _StandardAccount;
            }
            set
            {
                _StandardAccount = value;
                NotifyPropertyChanged("StandardAccount");
            }
        }

        [Display(Name = "CurBalanceCur", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double? CurBalanceCur
        {
            get
            {
                // A nonzero stored currency balance is used as is, divided by 100 for display.
                if (_CurBalanceCur != 0)
                    return _CurBalanceCur / 100d;
                // With no stored currency balance and a zero exchange rate there is nothing to
                // convert, so the column shows null rather than zero.
                if (Exchangerate == 0f)
                    return (double?)null;
                // Otherwise the balance is converted at the rate: the rate is scaled by 1e6 and
                // converted to a long, multiplied in, and the product divided by 1e8, which
                // removes the 1e6 and a further factor of 100; for _CurBalance 12345 at rate 2
                // this gives 12345 * 2000000 / 1e8 = 246.9, then rounded to two decimals.
                return System.Math.Round(_CurBalance * NumberConvert.ToLong(Exchangerate * 1e6f) / 1e8, 2);
            }
        }

        [Display(Name = "Hide", ResourceType = typeof(GLTableText))]
        public bool HideInBalance
        {
            get
            {
                return _HideInBalance;
            }
            set
            {
                _HideInBalance = value;
                NotifyPropertyChanged("HideInBalance");
            }
        }

        [Display(Name = "ConsolidationAccount", ResourceType = typeof(GLTableText))]
        public string ConsolidationAccount
        {
            get
            {
                return _ConsolidationAccount;
            }
            set
            {
                _ConsolidationAccount = value;
                NotifyPropertyChanged("ConsolidationAccount");
            }
        }

        [Display(Name = "DATEVAuto", ResourceType = typeof(GLTableText))]
        public bool DATEVAuto
        {
            get
            {
                return _DATEVAuto;
            }
            set
            {
                _DATEVAuto = value;
                NotifyPropertyChanged("DATEVAuto");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLInterestGroup))]
        [Display(Name = "Interest", ResourceType = typeof(GLTableText))]
        public string Interest
        {
            get
            {
                return _Interest;
            }
            set
            {
                _Interest = value;
                NotifyPropertyChanged("Interest");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1
        {
            get
            {
                return _Dim1;
            }
            set
            {
                // The dimension setters notify only when the code actually changes, so reassigning
                // the same value is silent.
                if (_Dim1 != value)
                {
                    _Dim1 = value;
                    NotifyPropertyChanged("Dimension1");
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2
        {
            get
            {
                return _Dim2;
            }
            set
            {
                if (_Dim2 != value)
                {
                    _Dim2 = value;
                    NotifyPropertyChanged("Dimension2");
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3
        {
            get
            {
                return _Dim3;
            }
            set
            {
                if (_Dim3 != value)
                {
                    _Dim3 = value;
                    NotifyPropertyChanged("Dimension3");
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4
        {
            get
            {
                return _Dim4;
            }
            set
            {
                if (_Dim4 != value)
                {
                    _Dim4 = value;
                    NotifyPropertyChanged("Dimension4");
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5
        {
            get
            {
                return _Dim5;
            }
            set
            {
                if (_Dim5 != value)
                {
                    _Dim5 = value;
                    NotifyPropertyChanged("Dimension5");
                }
            }
        }

        /// <summary>
        /// Mandatory is tested first, so a dimension flagged mandatory reports Mandatory whatever
        /// its used flag says; only with neither flag set is it NotActive.
        /// </summary>
        DimActive GetDimParm(int index)
        {
            if (GetDimMandatory(index))
                return DimActive.Mandatory;
            if (GetDimUsed(index))
                return DimActive.Active;
            return DimActive.NotActive;
        }

        [AppEnum(EnumName = "DimActive")]
        public string Dim1ParmDisplay
        {
            // Display text for the three-state value, taken by position from the DimActive list.
            get { return AppEnums.DimActive.ToString((int)Dim1Parm); }
            set
            {
                // Null is ignored; any other text is mapped to its DimActive position and written
                // through Dim1Parm, which sets both flags; no notification is raised here.
                if (value == null)
                    return;
                Dim1Parm = (DimActive)AppEnums.DimActive.IndexOf(value);
            }
        }

        [AppEnum(EnumName = "DimActive")]
        public string Dim2ParmDisplay
        {
            get { return AppEnums.DimActive.ToString((int)Dim2Parm); }
            set
            {
                if (value == null)
                    return;
                Dim2Parm = (DimActive)AppEnums.DimActive.IndexOf(value);
            }
        }

        [AppEnum(EnumName = "DimActive")]
        public string Dim3ParmDisplay
        {
            get { return AppEnums.DimActive.ToString((int)Dim3Parm); }
            set
            {
                if (value == null)
                    return;
                Dim3Parm = (DimActive)AppEnums.DimActive.IndexOf(value);
            }
        }

        [AppEnum(EnumName = "DimActive")]
        public string Dim4ParmDisplay
        {
            get { return AppEnums.DimActive.ToString((int)Dim4Parm); }
            set
            {
                if (value == null)
                    return;
                Dim4Parm = (DimActive)AppEnums.DimActive.IndexOf(value);
            }
        }

        [AppEnum(EnumName = "DimActive")]
        public string Dim5ParmDisplay
        {
            get { return AppEnums.DimActive.ToString((int)Dim5Parm); }
            set
            {
                if (value == null)
                    return;
                Dim5Parm = (DimActive)AppEnums.DimActive.IndexOf(value);
            }
        }

        /// <summary>
        /// UserNote and UserAttachment are read-only flags mirroring HasNotes and HasDocs from the
        /// base record.
        /// </summary>
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote { get { return HasNotes; } }

        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment { get { return HasDocs; } }

        [StringLength(150)]
        [Display(Name = "AccountComment", ResourceType = typeof(GLTableText))]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                _Comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Keeps the used and mandatory flags matched to the three states: Mandatory sets both,
        /// Active sets used only, and any other value clears both, so this method never leaves a
        /// dimension mandatory but unused.
        /// </summary>
        void SetDimParm(int index, DimActive value)
        {
            if (value == DimActive.Mandatory)
            {
                SetDimUsed(index, true);
                SetDimMandatory(index, true);
            }
            else if (value == DimActive.Active)
            {
                SetDimUsed(index, true);
                SetDimMandatory(index, false);
            }
            else
            {
                SetDimUsed(index, false);
                SetDimMandatory(index, false);
            }
        }

        #region Helper
        /// <summary>
        /// VatCode, StandardAccountRef and InterestGroup call ClientHelper.GetRefClient with the
        /// company and the stored key on every read; JsonIgnore keeps these lookups out of JSON
        /// output.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public GLVatClient VatCode { get { return ClientHelper.GetRefClient<GLVatClient>(this.CompanyId, typeof(GLVat), _Vat); } }
        [JsonIgnore]
        [Reporting]
        public GLStandardCharOfAccountClient StandardAccountRef { get { return ClientHelper.GetRefClient<GLStandardCharOfAccountClient>(this.CompanyId, typeof(GLStandardCharOfAccount), _StandardAccount); } }
        [JsonIgnore]
        [Reporting]
        public GLInterestGroupClient InterestGroup { get { return ClientHelper.GetRefClient<GLInterestGroupClient>(this.CompanyId, typeof(GLInterestGroup), _Interest); } }

        /// <summary>
        /// Allocates the six-slot array only on the first write; pos must be 0 to 5, matching the
        /// collection properties below.
        /// </summary>
        void setRef(object obj, int pos)
        {
            if (refs == null)
                refs = new object[6];
            refs[pos] = obj;
        }

        /// <summary>
        /// Returns null for every slot while nothing has been stored, so the collection getters
        /// then yield null rather than an empty sequence.
        /// </summary>
        object getRef(int pos)
        {
            if (refs != null)
                return refs[pos];
            return null;
        }

        /// <summary>
        /// Each collection property owns one fixed slot in refs: 0 totals, 1 transactions, 2 budget
        /// lines, 3 allocations, 4 attachments, 5 notes; a further collection would need its own
        /// slot and a larger array.
        /// </summary>
        public IEnumerable<GLTransSum> TransactionTotals { get { return (IEnumerable<GLTransSum>)getRef(0); } set { setRef(value, 0); } }
        public IEnumerable<GLTransClient> Transactions { get { return (IEnumerable<GLTransClient>)getRef(1); } set { setRef(value, 1); } }
        public IEnumerable<GLBudgetLineClient> BudgetLines { get { return (IEnumerable<GLBudgetLineClient>)getRef(2); } set { setRef(value, 2); } }
        public IEnumerable<GLSplitAccountClient> Allocations { get { return (IEnumerable<GLSplitAccountClient>)getRef(3); } set { setRef(value, 3); } }
        public IEnumerable<UserDocsClient> Attachments { get { return (IEnumerable<UserDocsClient>)getRef(4); } set { setRef(value, 4); } }
        public IEnumerable<UserNotesClient> Notes { get { return (IEnumerable<UserNotesClient>)getRef(5); } set { setRef(value, 5); } }
        #endregion

        /// <summary>
        /// Dim1Parm to Dim5Parm map to dimension indexes 1 to 5 through GetDimParm and SetDimParm
        /// and raise no notifications.
        /// </summary>
        public DimActive Dim1Parm
        {
            get { return GetDimParm(1); }
            set { SetDimParm(1, value); }
        }
        public DimActive Dim2Parm
        {
            get { return GetDimParm(2); }
            set { SetDimParm(2, value); }
        }
        public DimActive Dim3Parm
        {
            get { return GetDimParm(3); }
            set { SetDimParm(3, value); }
        }
        public DimActive Dim4Parm
        {
            get { return GetDimParm(4); }
            set { SetDimParm(4, value); }
        }
        public DimActive Dim5Parm
        {
            get { return GetDimParm(5); }
            set { SetDimParm(5, value); }
        }
        public DimActive CategoryParm
        {
            // The category goes through the same GetDimParm and SetDimParm pair, using index 8.
            get { return GetDimParm(8); }
            set { SetDimParm(8, value); }
        }

        /// <summary>
        /// Returns this same instance.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }

    /// <summary>
    /// Closing-sheet row. It adds sheet text fields and amounts kept as long hundredths, which the
    /// read-only double properties divide by 100 for display.
    /// </summary>
    public class GLAccountClosingSheetClient : GLAccountClient
    {
        public IEnumerable<GLClosingSheetLineClient> Lines { get; set; }

        [StringLength(4000)]
        [Display(Name = "Index", ResourceType = typeof(GLTableText))]
        public string Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
                NotifyPropertyChanged("Index");
            }
        }

        [StringLength(100)]
        [Display(Name = "Link", ResourceType = typeof(GLTableText))]
        public string Link
        {
            get
            {
                return _Link;
            }
            set
            {
                _Link = value;
                NotifyPropertyChanged("Link");
            }
        }

        [StringLength(4000)]
        [Display(Name = "WorkPaper", ResourceType = typeof(GLTableText))]
        public string WorkPaper
        {
            get
            {
                return _WorkPaper;
            }
            set
            {
                _WorkPaper = value;
                NotifyPropertyChanged("WorkPaper");
            }
        }

        [StringLength(4000)]
        [Display(Name = "SheetComment", ResourceType = typeof(GLTableText))]
        public string SheetComment
        {
            get
            {
                return _SheetComment;
            }
            set
            {
                _SheetComment = value;
                NotifyPropertyChanged("SheetComment");
            }
        }

        [StringLength(4000)]
        [Display(Name = "SheetNote", ResourceType = typeof(GLTableText))]
        public string SheetNote
        {
            get
            {
                return _SheetNote;
            }
            set
            {
                _SheetNote = value;
                NotifyPropertyChanged("SheetNote");
            }
        }

        public Torlatec.DataModel.GLClosingSheetExtension _Extensions;
        public string _Index;
        public string _Link;
        public string _WorkPaper;
        public string _SheetComment;
        public string _SheetNote;
        public Note _Note;
        /// <summary>
        /// Counts as empty when change, original balance and last period are all zero; _NewBalance
        /// is not checked.
        /// </summary>
        public bool IsEmpty { get { return _Change == 0 && _OrgBalance == 0 && _LastPeriod == 0; } }

        [Display(Name = "ThisYear", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double OrgBalance
        {
            // Shown in units, so _OrgBalance 12345 displays as 123.45; this column carries the
            // ThisYear label.
            get { return _OrgBalance / 100d; }
        }

        public long _TmpChange;
        /// <summary>
        /// These amounts are whole hundredths; Change, NewBalance and LastPeriod divide by 100 on
        /// read.
        /// </summary>
        public long _Change;
        public long _NewBalance;
        public long _OrgBalance;
        public long _LastPeriod;

        [Display(Name = "Change", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double Change
        {
            get { return _Change / 100d; }
        }

        [Display(Name = "NewBalance", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double NewBalance
        {
            get { return _NewBalance / 100d; }
        }

        [Display(Name = "LastPeriod", ResourceType = typeof(GLTableText))]
        [Torlatec.Common.NoSQL]
        public double LastPeriod
        {
            get { return _LastPeriod / 100d; }
        }

        /// <summary>
        /// Acts only when the change differs. It then recomputes the new balance as original plus
        /// change, so _OrgBalance 10000 and val 2500 give _NewBalance 12500 (125.00), and it
        /// notifies both columns. Passing the current change leaves _NewBalance untouched.
        /// </summary>
        public void setChangeAndNewBalance(long val)
        {
            if (_Change != val)
            {
                _Change = val;
                _NewBalance = val + _OrgBalance;
                NotifyPropertyChanged("Change");
                NotifyPropertyChanged("NewBalance");
            }
        }

        /// <summary>
        /// Updates the change alone; _NewBalance keeps its value until set separately, for example
        /// through setNewBalance.
        /// </summary>
        public void setChange(long val)
        {
            if (_Change != val)
            {
                _Change = val;
                NotifyPropertyChanged("Change");
            }
        }

        /// <summary>
        /// Sets the new balance directly, without relating it to _OrgBalance or _Change.
        /// </summary>
        public void setNewBalance(long val)
        {
            if (_NewBalance != val)
            {
                _NewBalance = val;
                NotifyPropertyChanged("NewBalance");
            }

        }

        /// <summary>
        /// ReconciledDate is the date that counts as reconciled; oldReconciledDate keeps the
        /// previous _Reconciled so that unticking can restore it.
        /// </summary>
        public DateTime ReconciledDate;
        public DateTime oldReconciledDate;

        [Display(Name = "IsReconciled", ResourceType = typeof(GLTableText))]
        public bool IsReconciled
        {
            get
            {
                // Any reconciliation on or after ReconciledDate counts, so a later date also shows
                // as reconciled.
                return _Reconciled >= ReconciledDate;
            }
            set
            {
                // Ticking saves the current date and moves _Reconciled to ReconciledDate, pulling
                // a later date back too; with ReconciledDate D and an earlier _Reconciled C,
                // ticking gives oldReconciledDate C and _Reconciled D, and unticking returns to C.
                if (value)
                {
                    if (_Reconciled != ReconciledDate)
                    {
                        oldReconciledDate = _Reconciled;
                        _Reconciled = ReconciledDate;
                    }
                }
                else
                {
                    // Unticking acts only when _Reconciled equals ReconciledDate. It restores the
                    // saved date, or DateTime.MinValue when the saved date equals the current one.
                    // A later date is left in place, so IsReconciled stays true.
                    if (_Reconciled == ReconciledDate)
                    {
                        if (_Reconciled != oldReconciledDate)
                            _Reconciled = oldReconciledDate;
                        else
                            _Reconciled = DateTime.MinValue;
                    }
                }
                // The notification is raised on every write, even when nothing changed, and
                // Reconciled itself is not announced although _Reconciled may have moved.
                NotifyPropertyChanged("IsReconciled");
            }
        }
    }
}
