/*
 * Wraps a general-ledger daily journal record for data binding. Each property reads or writes a
 * backing field that this class does not declare, so it comes from GLDailyJournal, and then raises
 * PropertyChanged so bound editors refresh. Enum-backed fields are shown as display text by
 * matching an index in an AppEnums list. AssignVoucher and VATCalcMethod each fold two boolean
 * fields into one three-way choice, and the two SQLCache sources feed the account lookups. The
 * file also holds localized column labels for journal lines, a comparer that orders lines by line
 * number, then voucher, then RowId, and a cache filter that keeps only postable ledger accounts.
 */
using Torlatec.ClientTools.Controls;
using static Torlatec.ClientTools.Localization;

using Torlatec.Common;
using Torlatec.DataModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.ClientTools.Util;
using System.Collections.Generic;
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Implements INotifyPropertyChanged by sending every setter through NotifyPropertyChanged.
    /// Most setters raise the event even when the new value equals the old one.
    /// </summary>
    [ClientTable(LabelKey = "Journal")]
    public class GLDailyJournalClient : GLDailyJournal, INotifyPropertyChanged
    {
        /// <summary>
        /// Journal is the record key and is required, with at most 10 characters. The setter
        /// notifies unconditionally, so assigning the same code again still raises Journal.
        /// </summary>
        [StringLength(10), Display(Name = "Journal", ResourceType = typeof(GLDailyJournalText)), Key, Required]
        public string Journal
        {
            get { return _Journal; }
            set
            {
                _Journal = value;
                NotifyPropertyChanged("Journal");
            }
        }

        [StringLength(30), Display(Name = "Name", ResourceType = typeof(GLDailyJournalText))]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The label comes from the resource "FirstField", not from the property name, so renaming
        /// that resource key changes what this column shows.
        /// </summary>
        [StringLength(20), Display(Name = "FirstField", ResourceType = typeof(GLDailyJournalText))]
        public string NextLineField
        {
            get { return _NextLineField; }
            set
            {
                _NextLineField = value;
                NotifyPropertyChanged("NextLineField");
            }
        }

        /// <summary>
        /// The getter turns the stored GLJournalAccountType into text by its position in
        /// AppEnums.GLAccountType. The setter reverses this: it finds the text's index and casts it
        /// to the enum, so the list order must match the enum's numbering. A null value is ignored
        /// and keeps the current type, and notification fires only when the value really changes.
        /// </summary>
        [AppEnum(EnumName = "GLAccountType"), Display(Name = "PostAccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DefaultAccountType
        {
            get { return AppEnums.GLAccountType.ToString((int)_DefaultAccountType); }
            set
            {
                if (value == null)
                    return;
                var val = (GLJournalAccountType)AppEnums.GLAccountType.IndexOf(value);
                if (val != _DefaultAccountType)
                {
                    _DefaultAccountType = val;
                    NotifyPropertyChanged("DefaultAccountType");
                }
            }
        }

        [StringLength(20), Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string Account
        {
            get { return _Account; }
            set
            {
                _Account = value;
                NotifyPropertyChanged("Account");
            }
        }

        /// <summary>
        /// Works like DefaultAccountType, but for the offset side: null is ignored, and only a
        /// changed value is stored and announced.
        /// </summary>
        [AppEnum(EnumName = "GLAccountType"), Display(Name = "PostOffsetAccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DefaultOffsetAccountType
        {
            get { return AppEnums.GLAccountType.ToString((int)_DefaultOffsetAccountType); }
            set
            {
                if (value == null)
                    return;
                var val = (GLJournalAccountType)AppEnums.GLAccountType.IndexOf(value);
                if (val != _DefaultOffsetAccountType)
                {
                    _DefaultOffsetAccountType = val;
                    NotifyPropertyChanged("DefaultOffsetAccountType");
                }
            }
        }


        [StringLength(20), Display(Name = "OffsetAccount", ResourceType = typeof(GLDailyJournalText))]
        public string OffsetAccount
        {
            get { return _OffsetAccount; }
            set
            {
                _OffsetAccount = value;
                NotifyPropertyChanged("OffsetAccount");
            }
        }

        /// <summary>
        /// The ForeignKey attribute ties the entered code to a GLVat record.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
        public string Vat
        {
            get { return _Vat; }
            set
            {
                _Vat = value;
                NotifyPropertyChanged("Vat");
            }
        }

        /// <summary>
        /// NumberSerie is the one required foreign key here, and it points at the NumberSerie
        /// table.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.NumberSerie))]
        [Display(Name = "NumberSerie", ResourceType = typeof(GLDailyJournalText)), Required]
        public string NumberSerie
        {
            get { return _NumberSerie; }
            set
            {
                _NumberSerie = value;
                NotifyPropertyChanged("NumberSerie");
            }
        }

        /// <summary>
        /// TransType references a GLTransType record.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLTransType))]
        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        public string TransType
        {
            get { return _TransType; }
            set
            {
                _TransType = value;
                NotifyPropertyChanged("TransType");
            }
        }

        [Display(Name = "Blocked", ResourceType = typeof(GLDailyJournalText))]
        public bool Blocked
        {
            get { return _Blocked; }
            set
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
        }

        [Display(Name = "TwoVATCodes", ResourceType = typeof(GLDailyJournalText))]
        public bool TwoVatCodes
        {
            get { return _TwoVatCodes; }
            set
            {
                _TwoVatCodes = value;
                NotifyPropertyChanged("TwoVatCodes");
            }
        }

        [Display(Name = "EmptyAccountOnHold", ResourceType = typeof(GLDailyJournalText))]
        public bool EmptyAccountOnHold
        {
            get { return _EmptyAccountOnHold; }
            set
            {
                _EmptyAccountOnHold = value;
                NotifyPropertyChanged("EmptyAccountOnHold");
            }
        }

        [Display(Name = "ShowUnbalance", ResourceType = typeof(GLDailyJournalText))]
        public bool ShowUnbalance
        {
            get { return _ShowUnbalance; }
            set
            {
                _ShowUnbalance = value;
                NotifyPropertyChanged("ShowUnbalance");
            }
        }

        [Display(Name = "JumpOnUnbalance", ResourceType = typeof(GLDailyJournalText))]
        public bool JumpOnUnbalance
        {
            get { return _JumpOnUnbalance; }
            set
            {
                _JumpOnUnbalance = value;
                NotifyPropertyChanged("JumpOnUnbalance");
            }
        }

        [Display(Name = "UseDCVat", ResourceType = typeof(GLDailyJournalText))]
        public bool UseDCVat
        {
            get { return _UseDCVat; }
            set
            {
                _UseDCVat = value;
                NotifyPropertyChanged("UseDCVat");
            }
        }

        /// <summary>
        /// Unlike most setters in this class, DeleteLines returns early when the value is
        /// unchanged, so no event fires for a repeated assignment.
        /// </summary>
        [Display(Name = "DeletePostedLines", ResourceType = typeof(GLDailyJournalText))]
        public bool DeleteLines
        {
            get { return _DeleteLines; }
            set
            {
                if (_DeleteLines == value)
                    return;
                _DeleteLines = value;
                NotifyPropertyChanged("DeleteLines");
            }
        }

        /// <summary>
        /// Skips unchanged values in the same way as DeleteLines.
        /// </summary>
        [Display(Name = "CheckForInvoice", ResourceType = typeof(GLDailyJournalText))]
        public bool CheckForInvoice
        {
            get { return _CheckForInvoice; }
            set
            {
                if (_CheckForInvoice == value)
                    return;
                _CheckForInvoice = value;
                NotifyPropertyChanged("CheckForInvoice");
            }
        }

        /// <summary>
        /// DateFunction maps text to GLJournalDate by index in AppEnums.GLJournalDate, and null is
        /// ignored. Unlike the account-type setters, it stores and notifies even when the index
        /// matches the current value.
        /// </summary>
        [Display(Name = "DateFunction", ResourceType = typeof(GLDailyJournalText)), AppEnum(EnumName = "GLJournalDate", Enumtype = typeof(GLJournalDate))]
        public string DateFunction
        {
            get { return AppEnums.GLJournalDate.ToString((int)_DateFunction); }
            set
            {
                if (value == null)
                    return;
                _DateFunction = (GLJournalDate)AppEnums.GLJournalDate.IndexOf(value);
                NotifyPropertyChanged("DateFunction");
            }
        }


        /// <summary>
        /// Also raises OneVoucherForAll, even though that value is not touched, so anything bound
        /// to it re-evaluates when voucher generation is switched.
        /// </summary>
        [Display(Name = "GenerateVoucher", ResourceType = typeof(GLDailyJournalText))]
        public bool GenerateVoucher
        {
            get { return _GenerateVoucher; }
            set
            {
                _GenerateVoucher = value;
                NotifyPropertyChanged("GenerateVoucher");
                NotifyPropertyChanged("OneVoucherForAll");
            }
        }

        /// <summary>
        /// Setting this directly notifies only OneVoucherForAll. AssignVoucher reads the same field
        /// but is not re-raised here.
        /// </summary>
        [Display(Name = "OneVoucherForAll", ResourceType = typeof(GLDailyJournalText))]
        public bool OneVoucherForAll
        {
            get { return _OneVoucherForAll; }
            set { _OneVoucherForAll = value; NotifyPropertyChanged("OneVoucherForAll"); }
        }

        /// <summary>
        /// Like OneVoucherForAll, this raises only its own name, even though AssignVoucher derives
        /// from the same field.
        /// </summary>
        [Display(Name = "NewVoucherPerLine", ResourceType = typeof(GLDailyJournalText))]
        public bool NewVoucherPerLine
        {
            get { return _NewVoucherPerLine; }
            set { _NewVoucherPerLine = value; NotifyPropertyChanged("NewVoucherPerLine"); }
        }

        /// <summary>
        /// Presents the two voucher flags as a single choice with indexes 0, 1 and 2 in
        /// AppEnums.AssignVoucher.
        /// </summary>
        [Display(Name = "AssignVoucherNumber", ResourceType = typeof(GLDailyJournalText)), AppEnum(EnumName = "AssignVoucher")]
        public string AssignVoucher
        {
            // NewVoucherPerLine takes precedence. If both flags are true the result is index 2, if
            // only OneVoucherForAll is set it is 1, and if neither is set it is 0.
            get { int val = _NewVoucherPerLine ? 2 : _OneVoucherForAll ? 1 : 0; return AppEnums.AssignVoucher.ToString(val); }
            set
            {
                if (value != null)
                {
                    // Index 2 sets per-line vouchers, index 1 sets one voucher for all, and any
                    // other index clears both flags. The setter writes the fields directly, so
                    // only AssignVoucher is announced, not the two boolean properties.
                    int val = AppEnums.AssignVoucher.IndexOf(value);
                    if (val == 2)
                    {
                        _NewVoucherPerLine = true;
                        _OneVoucherForAll = false;
                    }
                    else if (val == 1)
                    {
                        _NewVoucherPerLine = false;
                        _OneVoucherForAll = true;
                    }
                    else
                    {
                        _NewVoucherPerLine = false;
                        _OneVoucherForAll = false;
                    }
                    NotifyPropertyChanged("AssignVoucher");
                }
            }
        }

        /// <summary>
        /// Also raises GenerateVoucher, so bindings that depend on voucher generation re-read it
        /// when manual allocation is toggled.
        /// </summary>
        [Display(Name = "ManualAllocation", ResourceType = typeof(GLDailyJournalText))]
        public bool ManualAllocation
        {
            get { return _ManualAllocation; }
            set
            {
                _ManualAllocation = value;
                NotifyPropertyChanged("ManualAllocation");
                NotifyPropertyChanged("GenerateVoucher");
            }
        }

        [Display(Name = "DateMustBeZero", ResourceType = typeof(GLDailyJournalText))]
        public bool DateMustBeZero
        {
            get { return _DateMustBeZero; }
            set { _DateMustBeZero = value; NotifyPropertyChanged("DateMustBeZero"); }
        }

        [Display(Name = "VoucherMustBeZero", ResourceType = typeof(GLDailyJournalText))]
        public bool VoucherMustBeZero
        {
            get { return _VoucherMustBeZero; }
            set { _VoucherMustBeZero = value; NotifyPropertyChanged("VoucherMustBeZero"); }
        }


        /// <summary>
        /// TraceAccount through TraceAccount6 each hold an optional GLAccount key with a plain
        /// setter that notifies on every assignment.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount
        {
            get { return _TraceAccount; }
            set { _TraceAccount = value; NotifyPropertyChanged("TraceAccount"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount2", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount2
        {
            get { return _TraceAccount2; }
            set { _TraceAccount2 = value; NotifyPropertyChanged("TraceAccount2"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount3", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount3
        {
            get { return _TraceAccount3; }
            set { _TraceAccount3 = value; NotifyPropertyChanged("TraceAccount3"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount4", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount4
        {
            get { return _TraceAccount4; }
            set { _TraceAccount4 = value; NotifyPropertyChanged("TraceAccount4"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount5", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount5
        {
            get { return _TraceAccount5; }
            set { _TraceAccount5 = value; NotifyPropertyChanged("TraceAccount5"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "TraceAccount6", ResourceType = typeof(GLDailyJournalText))]
        public string TraceAccount6
        {
            get { return _TraceAccount6; }
            set { _TraceAccount6 = value; NotifyPropertyChanged("TraceAccount6"); }
        }

        /// <summary>
        /// Same pattern as DateFunction, using AppEnums.SettleValueType and the SettleValueType
        /// enum. Null is ignored, and any other value is stored and announced.
        /// </summary>
        [Display(Name = "SettleValue", ResourceType = typeof(GLDailyJournalText)), AppEnum(EnumName = "SettleValueType")]
        public string SettleValue
        {
            get { return AppEnums.SettleValueType.ToString((int)_SettleValue); }
            set
            {
                if (value == null)
                    return;
                _SettleValue = (SettleValueType)AppEnums.SettleValueType.IndexOf(value);
                NotifyPropertyChanged("SettleValue");
            }
        }

        [Display(Name = "SaveDocumentOnPayment", ResourceType = typeof(GLDailyJournalText))]
        public bool SaveDocumentOnPayment
        {
            get { return _SaveDocumentOnPayment; }
            set { _SaveDocumentOnPayment = value; NotifyPropertyChanged("SaveDocumentOnPayment"); }
        }

        [Display(Name = "AutoSave", ResourceType = typeof(GLDailyJournalText))]
        public bool AutoSave
        {
            get { return _AutoSave; }
            set { _AutoSave = value; NotifyPropertyChanged("AutoSave"); }
        }

        [Display(Name = "GenOffsetAmount", ResourceType = typeof(GLDailyJournalText))]
        public bool GenOffsetAmount
        {
            get { return _GenOffsetAmount; }
            set { _GenOffsetAmount = value; NotifyPropertyChanged("GenOffsetAmount"); }
        }

        [Display(Name = "UseApproved", ResourceType = typeof(GLDailyJournalText))]
        public bool UseApproved
        {
            get { return _UseApproved; }
            set { _UseApproved = value; NotifyPropertyChanged("UseApproved"); }
        }

        [Display(Name = "NoVATCalculation", ResourceType = typeof(GLDailyJournalText))]
        public bool NoVATCalculation
        {
            get { return _NoVATCalculation; }
            set { _NoVATCalculation = value; NotifyPropertyChanged("NoVATCalculation"); }
        }

        /// <summary>
        /// This value is stored and announced as given, with no range check.
        /// </summary>
        [Display(Name = "NumberOfLines", ResourceType = typeof(GLDailyJournalText))]
        public int NumberOfLines
        {
            get { return _NumberOfLines; }
            set { _NumberOfLines = value; NotifyPropertyChanged("NumberOfLines"); }
        }

        /// <summary>
        /// Presents the NoVATCalculation and UseVATEntered flags as one choice from
        /// AppEnums.VATCalcMethod.
        /// </summary>
        [AppEnum(EnumName = "VATCalcMethod")]
        [Display(Name = "VATCalcMethod", ResourceType = typeof(GLDailyJournalText))]
        public string VATCalcMethod
        {
            get
            {
                // Gives 0 whenever VAT calculation is on, whatever UseVATEntered holds. When
                // calculation is off it gives 2 if entered VAT is used, otherwise 1.
                int val = !_NoVATCalculation ? 0 : (_UseVATEntered ? 2 : 1);
                return AppEnums.VATCalcMethod.ToString(val);
            }
            set
            {
                if (value != null)
                {
                    // Any index other than 0 turns VAT calculation off, and only index 2 sets
                    // UseVATEntered. For example, index 1 gives NoVATCalculation true and
                    // UseVATEntered false, and index 0 clears both. Only VATCalcMethod is
                    // announced, even though NoVATCalculation changes as well.
                    int val = AppEnums.VATCalcMethod.IndexOf(value);
                    _NoVATCalculation = val != 0;
                    _UseVATEntered = val == 2;
                    NotifyPropertyChanged("VATCalcMethod");
                }
            }
        }

        [Display(Name = "AskOverwriteAmount", ResourceType = typeof(GLDailyJournalText))]
        public bool AskOverwriteAmount
        {
            get { return _AskOverwriteAmount; }
            set { _AskOverwriteAmount = value; NotifyPropertyChanged("AskOverwriteAmount"); }
        }

        /// <summary>
        /// Dimension1 through Dimension5 map to the fields _Dim1 through _Dim5, each keyed to its
        /// own GLDimType table. They have no Display attribute.
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType1))]
        public string Dimension1
        {
            get { return _Dim1; }
            set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType2))]
        public string Dimension2
        {
            get { return _Dim2; }
            set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType3))]
        public string Dimension3
        {
            get { return _Dim3; }
            set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType4))]
        public string Dimension4
        {
            get { return _Dim4; }
            set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); }
        }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType5))]
        public string Dimension5
        {
            get { return _Dim5; }
            set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); }
        }

        /// <summary>
        /// These fields back AccountSource and OffsetAccountSource and start as null.
        /// </summary>
        SQLCache accntSource, offsetAccntSource;

        /// <summary>
        /// Lines and JournalsPosted are plain auto-properties, so replacing them raises no change
        /// event.
        /// </summary>
        public IEnumerable<GLDailyJournalLineClient> Lines { get; set; }
        public IEnumerable<GLDailyJournalPostedClient> JournalsPosted { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached. It is public, so outside code can also trigger a refresh for any property
        /// name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the instance itself, so a binding path such as CalculatedFields.Name resolves to
        /// this object's own properties.
        /// </summary>
        public object CalculatedFields
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Swaps the lookup cache for Account only when the reference differs. It then raises both
        /// AccountSource and Account, so an Account editor re-reads its value against the new list.
        /// </summary>
        public SQLCache AccountSource
        {
            get { return accntSource; }
            set
            {
                if (accntSource != value)
                {
                    accntSource = value;
                    NotifyPropertyChanged("AccountSource");
                    NotifyPropertyChanged("Account");
                }
            }
        }

        /// <summary>
        /// Mirrors AccountSource for the offset account and raises both OffsetAccountSource and
        /// OffsetAccount.
        /// </summary>
        public SQLCache OffsetAccountSource
        {
            get { return offsetAccntSource; }
            set
            {
                if (offsetAccntSource != value)
                {
                    offsetAccntSource = value;
                    NotifyPropertyChanged("OffsetAccountSource");
                    NotifyPropertyChanged("OffsetAccount");
                }
            }
        }


        /// <summary>
        /// Looks up the company through Global.CompanyRef from CompanyId on every read. JsonIgnore
        /// keeps Newtonsoft.Json from serializing it.
        /// </summary>
        [Reporting, JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }


    /// <summary>
    /// Holds static localized labels. Each one calls Localization.lookup on every read, so the text
    /// follows the current language. Some keys differ from the property names, such as Charge
    /// reading "Fee" and Split reading "Allocation".
    /// </summary>
    public class GLDailyJournalLineText
    {
        /// <summary>
        /// Each Vat-related label pairs the VAT term with "Account" or "OffsetAccount" through
        /// ConcatParenthesis, so the two sides of a line get distinct headings.
        /// </summary>
        public static string Vat { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Vat"), Localization.lookup("Account")); } }
        public static string OffsetVat { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Vat"), Localization.lookup("OffsetAccount")); } }
        public static string OffsetVatAmount { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatAmount"), Localization.lookup("OffsetAccount")); } }
        public static string VatOperation { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("Account")); } }
        public static string VatOffsetOperation { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("OffsetAccount")); } }
        public static string OnHold { get { return Localization.lookup("OnHold"); } }
        /// <summary>
        /// The accrual date range labels combine "AccrualDate" with "From" or "Until".
        /// </summary>
        public static string SplitFromDate { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccrualDate"), Localization.lookup("From")); } }
        public static string SplitToDate { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccrualDate"), Localization.lookup("Until")); } }
        public static string Split { get { return Localization.lookup("Allocation"); } }
        public static string PostedDate { get { return Localization.lookup("PostedDate"); } }
        public static string Bank { get { return Localization.lookup("Bank"); } }
        public static string Reconciled { get { return Localization.lookup("Reconciled"); } }
        public static string OpeningBalance { get { return Localization.lookup("OpeningBalance"); } }
        public static string LastDate { get { return Localization.lookup("LastDate"); } }
        public static string LastBankRequest { get { return Localization.lookup("LastBankRequest"); } }
        public static string LastBankSynchronized { get { return Localization.lookup("LastBankSynchronized"); } }
        public static string Void { get { return Localization.lookup("Void"); } }
        public static string MultiLine { get { return Localization.lookup("MultiLine"); } }
        public static string DocumentRef { get { return Localization.lookup("DocumentRef"); } }
        public static string UsedCachDiscount { get { return Localization.lookup("CashDiscountUsed"); } }
        public static string ForceSettlement { get { return Localization.lookup("ForceSettlement"); } }
        public static string Approved { get { return Localization.lookup("Approved"); } }
        public static string OffsetAccountName { get { return Localization.lookup("OffsetAccountName"); } }
        public static string AssetPostType { get { return Localization.lookup("AssetPostType"); } }
        public static string Charge { get { return Localization.lookup("Fee"); } }
        public static string FeeDeducted { get { return Localization.lookup("FeeDeducted"); } }
        public static string VoucherEmployee { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Employee"), Localization.lookup("Voucher")); } }
        public static string AmountNoMatch { get { return Localization.lookup("AmountNoMatch"); } }
    }

    /// <summary>
    /// Non-generic IComparer that casts both arguments to GLDailyJournalLineClient, so any other
    /// object type throws InvalidCastException.
    /// </summary>
    public class GLDailyJournalLineClientSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            var y = (GLDailyJournalLineClient)_y;
            var x = (GLDailyJournalLineClient)_x;
            // Line numbers are compared with greater-than and less-than rather than subtracted,
            // and a lower number sorts first.
            var xNum = x._LineNumber;
            var yNum = y._LineNumber;
            if (xNum > yNum)
                return 1;
            if (xNum < yNum)
                return -1;
            // Ties on line number fall back to the voucher difference, used directly as the
            // result. For example, vouchers 5 and 3 give 2, so x sorts after y. Only its sign
            // matters to the caller.
            var voucher = x.Voucher - y.Voucher;
            if (voucher != 0)
                return voucher;
            // When line number and voucher are both equal, RowId decides, and the same subtraction
            // rule applies.
            return x.RowId - y.RowId;
        }
    }
    /// <summary>
    /// Filters a ledger account cache down to accounts that can be posted to in a journal.
    /// </summary>
    public class LedgerSQLCacheFilter : Torlatec.Common.SQLCacheFilter
    {
        /// <summary>
        /// Passes the cache straight to the base SQLCacheFilter.
        /// </summary>
        public LedgerSQLCacheFilter(SQLCache cache) : base(cache) { }
        public override bool IsValid(object rec)
        {
            // Casts each record to GLAccount, so the filter works only on caches of GLAccount
            // records.
            var acc = (GLAccount)rec;
            // Rejects Header and Sum accounts, and any account blocked in journals or blocked
            // outright. Every other account is accepted.
            if (acc.AccountTypeEnum == GLAccountTypes.Header ||
                acc.AccountTypeEnum == GLAccountTypes.Sum ||
                acc._BlockedInJournal ||
                acc._Blocked
                )
                return false;
            return true;
        }
    }
}
