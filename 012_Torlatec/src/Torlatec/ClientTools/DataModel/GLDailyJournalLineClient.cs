using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "LedgerDailyJournal")]
    public class GLDailyJournalLineClient : GLDailyJournalLine, INotifyPropertyChanged, IDefaultValues
    {
        /// <summary>
        /// Get the description of the account, either debtor, creditor or the normal financial account
        /// </summary>
        internal static string getName(string Acc, byte AccType, int _CompanyId)
        {
            // Dispatch on the account type. Any value other than Debtor or Finance, including an
            // unknown one, is looked up as a creditor.
            var _cwserver = _CompanyId;
            switch (AccType)
            {
                case (int)GLJournalAccountType.Debtor:
                    return ClientHelper.GetName(_cwserver, typeof(Debtor), Acc);
                case (int)GLJournalAccountType.Finance:
                    return ClientHelper.GetName(_cwserver, typeof(GLAccount), Acc);
            }
            return ClientHelper.GetName(_cwserver, typeof(Creditor), Acc);
        }

        [Key]
        /// <summary>
        /// The primary key 1-id
        /// </summary>
        public int PrimaryKey1Id { get => _JournalId; set => _JournalId = value; }

        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        /// <summary>
        /// The primary key 2-id
        /// </summary>
        public int PrimaryKey2Id
        {
            get => _RowId;
            set { _RowId = value; NotifyPropertyChanged(nameof(PrimaryKey2Id)); }
        }

        [Display(Name = nameof(Journal), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The journal that contains this ledger transactions (invoice). - The primary key id
        /// </summary>
        public string Journal
        {
            get
            {
                // A journal id of 0 means no journal, so the getter returns null rather than "0".
                if (_JournalId == 0)
                    return null;
                // The company id is filled in lazily from the global company and stays set for
                // later lookups.
                if (_CompanyId == 0)
                    _CompanyId = Company.GetGlobalCompanyId();
                // Falls back to the numeric id as text when the journal record cannot be loaded.
                return ClientHelper.GetRefForceLoad(_CompanyId, typeof(GLDailyJournal), _JournalId)?.KeyStr ?? NumberConvert.ToString(_JournalId);
            }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = Company.GetGlobalCompanyId();
                // The value is first tried as a journal key. Only when no record is found is it
                // read as a numeric id.
                var rec = ClientHelper.GetRefForceLoad(_CompanyId, typeof(GLDailyJournal), value);

                if (rec != null)
                {
                    var JournalId = _JournalId;
                    SetMaster((TorlatecBaseEntity)rec);
                    // Notifies only when SetMaster actually moved the line to another journal id.
                    if (_JournalId != JournalId)
                        NotifyPropertyChanged("Journal");
                    return;
                }
                if (value == null)
                    return;
                var newValue = (int)NumberConvert.ToInt(value);
                // A parsed value of 0 leaves the current journal id unchanged.
                if (newValue == 0)
                    return;
                _JournalId = newValue;
            }
        }

        [Display(Name = nameof(Date), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The date for the ledger transaction
        /// </summary>
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                // Assigning the same date raises no notification.
                if (_Date == value)
                    return;
                _Date = value; NotifyPropertyChanged("Date");
            }
        }

        [Display(Name = nameof(DocumentDate), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The voucher date can differ from the transaction date like with server transactions in SaaS
        /// </summary>
        public DateTime DocumentDate
        {
            get { return _DocumentDate; }
            set
            {
                if (_DocumentDate == value)
                    return;
                _DocumentDate = value; NotifyPropertyChanged("DocumentDate");
            }
        }

        [AppEnum(EnumName = "GLAccountType")]
        [Display(Name = nameof(AccountType), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The type of the account (GLAccount, debtor or creditor) to which the ledger transaction will be posted.
        /// </summary>
        public string AccountType
        {
            get { return AppEnums.GLAccountType.ToString((int)_AccountType); }
            set
            {
                // Null is ignored.
                if (value != null)
                {
                    var newValue = (byte)AppEnums.GLAccountType.IndexOf(value);
                    if (newValue != _AccountType)
                    {
                        // The type is stored before Account is cleared, so the AccountName
                        // notification raised by clearing the account is read with the new type. A
                        // changed type always drops the account, because a code of one account
                        // type does not identify an account of another.
                        _AccountType = newValue;
                        NotifyPropertyChanged("AccountType");
                        Account = null;
                    }
                }
            }
        }

        [Display(Name = nameof(Account), ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = null, IsValidate = false)]
        /// <summary>
        /// The number (code) of the account to which the ledger transaction will be posted.
        /// The type (GLAccount, debtor or creditor) needs to be set also.
        /// </summary>
        public string Account
        {
            get { return _Account; }
            set
            {
                // Blank or whitespace-only input is stored as null. "  " and null then compare
                // equal, and no notification is raised between them.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;
                if (_Account != value)
                {
                    _Account = value;
                    NotifyPropertyChanged("Account");
                    // AccountName is derived from Account and the account type, so it is notified
                    // together with Account.
                    NotifyPropertyChanged("AccountName");
                }
            }
        }

        [AppEnum(EnumName = "GLAccountType")]
        [Display(Name = "PostOffsetAccountType", ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The type of the offset account (GLAccount, debtor or creditor) to which the ledger transaction will be posted.
        /// </summary>
        public string OffsetAccountType
        {
            get { return AppEnums.GLAccountType.ToString((int)_OffsetAccountType); }
            set
            {
                if (value != null)
                {
                    var newValue = (byte)AppEnums.GLAccountType.IndexOf(value);
                    if (newValue != _OffsetAccountType)
                    {
                        // Same order as AccountType: store the new type first, then clear the
                        // offset account, so OffsetAccountName is recomputed with the new type.
                        _OffsetAccountType = newValue;
                        NotifyPropertyChanged("OffsetAccountType");
                        OffsetAccount = null;
                    }
                }
            }
        }

        [Display(Name = nameof(OffsetAccount), ResourceType = typeof(GLDailyJournalText))]
        [ForeignKey(ForeignKeyTable = null, IsValidate = false)]
        /// <summary>
        /// The number (code) of the offset account to which the ledger transaction will be posted.
        /// The type of the offset account (GLAccount, debtor or creditor) needs to be set also.
        /// </summary>
        public string OffsetAccount
        {
            get { return _OffsetAccount; }
            set
            {
                // Blank input is normalised to null, as for Account.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;
                if (_OffsetAccount != value)
                {
                    _OffsetAccount = value;
                    NotifyPropertyChanged("OffsetAccount");
                    NotifyPropertyChanged("OffsetAccountName");
                }
            }
        }

        [Display(Name = nameof(Vat), ResourceType = typeof(GLDailyJournalLineText))]
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        /// <summary>
        /// The vat code that will be applied to the transaction
        /// </summary>
        public string Vat
        {
            get { return _Vat; }
            set { _Vat = value; NotifyPropertyChanged("Vat"); }
        }

        [Display(Name = nameof(VatOperation), ResourceType = typeof(GLDailyJournalLineText))]
        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        /// <summary>
        /// The vat type.
        /// </summary>
        public string VatOperation
        {
            get { return _VatOperation; }
            set { _VatOperation = value; NotifyPropertyChanged("VatOperation"); }
        }

        [Display(Name = nameof(OffsetVat), ResourceType = typeof(GLDailyJournalLineText))]
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        /// <summary>
        /// The vat code that will be applied to the offset account (normally same as vat but some countries go both the way)
        /// </summary>
        public string OffsetVat
        {
            get { return _OffsetVat; }
            set { _OffsetVat = value; NotifyPropertyChanged("OffsetVat"); }
        }

        [Display(Name = nameof(VatOffsetOperation), ResourceType = typeof(GLDailyJournalLineText))]
        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        /// <summary>
        /// The vat type for the offset account.
        /// </summary>
        public string VatOffsetOperation
        {
            get { return _VatOffsetOperation; }
            set { _VatOffsetOperation = value; NotifyPropertyChanged("VatOffsetOperation"); }
        }

        [Display(Name = nameof(TransType), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The transaction type (also called operation) that the transaction relates to.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLTransType))]
        public string TransType
        {
            get { return _TransType; }
            set { _TransType = value; NotifyPropertyChanged("TransType"); }
        }

        [Display(Name = nameof(Voucher), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The voucher that the ledger transaction (inovoice) should be found on.
        /// </summary>
        public int Voucher
        {
            get { return _Voucher; }
            set
            {
                // Notifies only on an actual change of voucher number.
                if (_Voucher != value)
                {
                    _Voucher = value;
                    NotifyPropertyChanged("Voucher");
                }
            }
        }

        [StringLength(40)]
        [Display(Name = nameof(Invoice), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The invoice number of the journal line.
        /// </summary>
        public string Invoice
        {
            get { return _Invoice; }
            set { _Invoice = value; NotifyPropertyChanged("Invoice"); }
        }

        [StringLength(50)]
        [Display(Name = nameof(Text), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The text for the ledger transaction
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set
            {
                // Cuts the text to the 50 characters allowed by StringLength. A 60-character text
                // keeps its first 50 characters. Null is stored as null.
                _Text = (value != null) ? ((value.Length <= 50) ? value : value.Substring(0, 50)) : value;
                NotifyPropertyChanged("Text");
            }
        }

        [Display(Name = nameof(Debit), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The debit amount in local currency. Can only have a value if the credit amount is zero.
        /// </summary>
        public double? Debit
        {
            get { return ClientHelper.DoubleTestNull(_Debit); }
            set
            {
                if (value != null)
                {
                    var newValue = value.Value;
                    // An unchanged value returns before the credit is looked at. So Debit = 0 on a
                    // line whose debit is already 0 keeps any credit amount.
                    if (_Debit == newValue)
                        return;
                    // When the company does not allow negative debit and credit, a negative debit
                    // becomes a credit of the same size. Debit = -100 ends with Debit 0 and Credit
                    // 100, and notifies Credit as well as Debit.
                    if (newValue < 0 && !SupportMinusDC())
                    {
                        _Credit = -newValue;
                        _Debit = 0;
                        NotifyPropertyChanged("Credit");
                    }
                    else
                    {
                        // A non-zero debit forces the credit to 0, so at most one side holds a
                        // value. Amount relies on this when it returns Debit - Credit.
                        _Debit = newValue;
                        if (_Credit != 0)
                        {
                            _Credit = 0;
                            NotifyPropertyChanged("Credit");
                        }
                    }
                }
                else
                {
                    // Null clears only the debit. A zero debit returns early and raises no
                    // notification.
                    if (_Debit == 0)
                        return;
                    _Debit = 0;
                }
                NotifyPropertyChanged("Debit");
                NotifyPropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Returns true when no company id is set or the company cannot be found. In those cases
        /// negative amounts stay on the side where they were entered.
        /// </summary>
        private bool SupportMinusDC()
        {
            if (_CompanyId == 0)
                return true;
            var c = Company.Get(_CompanyId);
            if (c == null)
                return true;
            return c.AllowMinusDebCre;
        }

        [Display(Name = nameof(Credit), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The amount credited in the local currency. Can only have a value if the debit has an value of zero.
        /// </summary>
        public double? Credit
        {
            get { return ClientHelper.DoubleTestNull(_Credit); }
            set
            {
                if (value != null)
                {
                    var newValue = value.Value;
                    // A value equal to the stored credit returns before the debit is looked at. So
                    // Credit = 0 on a line whose credit is already 0 keeps any debit amount.
                    if (_Credit == newValue)
                        return;
                    // When the company does not allow negative debit and credit, a negative credit
                    // becomes a debit of the same size. Credit = -40 ends with Credit 0 and Debit
                    // 40.
                    if (newValue < 0 && !SupportMinusDC())
                    {
                        _Debit = -newValue;
                        _Credit = 0;
                        NotifyPropertyChanged("Debit");
                    }
                    else
                    {
                        // A non-zero credit forces the debit to 0, the mirror of the Debit setter.
                        _Credit = newValue;
                        if (_Debit != 0)
                        {
                            _Debit = 0;
                            NotifyPropertyChanged("Debit");
                        }
                    }
                }
                else
                {
                    if (_Credit == 0)
                        return;
                    _Credit = 0;
                }
                NotifyPropertyChanged("Credit");
                NotifyPropertyChanged("Amount");
            }
        }

        [Display(Name = nameof(Amount), ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        /// <summary>
        /// A calculated field of debit-credit, which reflects the amount of the transaction in local currency
        /// </summary>
        public double Amount
        {
            // Works only because one side is always 0. Debit 0 and Credit 25 gives -25.
            get { return _Debit - _Credit; }
            set
            {
                // The sign picks the side. Amount = -25 goes through Credit = 25, which also
                // zeroes the debit and raises notifications for both sides and for Amount.
                if (value > 0)
                    Debit = value;
                else if (value < 0)
                    Credit = -value;
                else
                {
                    // Both calls are needed. Assigning 0 to a side that is already 0 returns early
                    // without touching the other side, so setting only Debit = 0 would leave an
                    // existing credit in place.
                    Debit = 0;
                    Credit = 0;
                }
            }
        }

        [AppEnum(EnumName = "Currencies", Enumtype = typeof(Currencies))]
        [Display(Name = nameof(Currency), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The currency of the transaction.
        /// </summary>
        public string Currency
        {
            get { return AppEnums.Currencies.ToString((int)_Currency); }
            set
            {
                // There is no null check here, unlike the other enum-backed setters, so null goes
                // straight to IndexOf.
                var newValue = (byte)AppEnums.Currencies.IndexOf(value);
                if (newValue != _Currency)
                {
                    _Currency = newValue;
                    NotifyPropertyChanged("Currency");
                }
            }
        }

        [Display(Name = nameof(DebitCur), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The amount of debit for the ledger transaction (invoice) in the currency 'Currency'. Can only be true if the credit amount is zero.
        /// </summary>
        public double? DebitCur
        {
            get { return ClientHelper.DoubleTestNull(_DebitCur); }
            set
            {
                // Unlike Debit, a negative currency amount is never moved to the other side; it is
                // stored with its sign. A non-zero value still zeroes CreditCur.
                if (value != null)
                {
                    var newValue = value.GetValueOrDefault();
                    // An unchanged value returns before CreditCur is looked at. Assigning 0 to an
                    // already zero DebitCur does not clear CreditCur.
                    if (_DebitCur == newValue)
                        return;
                    _DebitCur = newValue;
                    if (_CreditCur != 0)
                    {
                        _CreditCur = 0;
                        NotifyPropertyChanged("CreditCur");
                    }
                }
                else
                {
                    if (_DebitCur == 0)
                        return;
                    _DebitCur = 0;
                }
                NotifyPropertyChanged("DebitCur");
                NotifyPropertyChanged("AmountCur");
            }
        }

        [Display(Name = nameof(CreditCur), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The ledger transactions have amounts in local currency and if the currency of the transaction differs it have a value in this property (CreditCur). This value can show up in the transaction ledger.
        /// </summary>
        public double? CreditCur
        {
            get { return ClientHelper.DoubleTestNull(_CreditCur); }
            set
            {
                // A non-zero value zeroes DebitCur. Negative values are stored as given.
                if (value != null)
                {
                    var newValue = value.GetValueOrDefault();
                    if (_CreditCur == newValue)
                        return;
                    _CreditCur = newValue;
                    if (_DebitCur != 0)
                    {
                        _DebitCur = 0;
                        NotifyPropertyChanged("DebitCur");
                    }
                }
                else
                {
                    if (_CreditCur == 0)
                        return;
                    _CreditCur = 0;
                }
                NotifyPropertyChanged("CreditCur");
                NotifyPropertyChanged("AmountCur");
            }
        }

        [Display(Name = nameof(AmountCur), ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        /// <summary>
        /// A calculated field corresponding to Debit-Credit in CurrencyAmd
        /// </summary>
        public double AmountCur
        {
            // One of the two currency sides is 0, so DebitCur 0 and CreditCur 12.5 gives -12.5.
            get { return _DebitCur - _CreditCur; }
            set
            {
                if (value > 0)
                    DebitCur = value;
                else if (value < 0)
                    CreditCur = -value;
                else
                {
                    // Both calls are needed for the same reason as in Amount: an early return on
                    // an already zero side would leave the other side set.
                    DebitCur = 0;
                    CreditCur = 0;
                }
            }
        }

        [AppEnum(EnumName = "DCPostType")]
        [Display(Name = "TransactionType", ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// This field identifies whether this invoice (ledger transaction) is credit or debit and should it be subject to payment discount (cash discount).
        /// </summary>
        public string DCPostType
        {
            get { return AppEnums.DCPostType.ToString((int)(byte)_DCPostType); }
            set
            {
                // Null is ignored. Any other value is stored and notified even when it is
                // unchanged.
                if (value == null)
                    return;
                _DCPostType = (DCPostType)(byte)AppEnums.DCPostType.IndexOf(value);
                NotifyPropertyChanged("DCPostType");
            }
        }

        [AppEnum(EnumName = "SettleValueType")]
        [Display(Name = nameof(SettleValue), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The settlement amount. This can be set to currency, which is default, or value in local currency or in percentage.
        /// </summary>
        public string SettleValue
        {
            get { return AppEnums.SettleValueType.ToString((int)_SettleValue); }
            set
            {
                // Null is ignored. A non-null value always raises a notification.
                if (value == null)
                    return;
                _SettleValue = (SettleValueType)AppEnums.SettleValueType.IndexOf(value);
                NotifyPropertyChanged("SettleValue");
            }
        }

        [Display(Name = nameof(Payment), ResourceType = typeof(PaymentText))]
        /// <summary>
        /// The terms of the payment of the transacion (ledger line)
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(PaymentTerm))]
        public string Payment
        {
            get { return _Payment; }
            set { _Payment = value; NotifyPropertyChanged("Payment"); }
        }

        [Display(Name = nameof(DueDate), ResourceType = typeof(DCTransText))]
        /// <summary>
        /// The due date of the transaction (ledger line)
        /// </summary>
        public DateTime DueDate
        {
            get { return _DueDate; }
            set
            {
                if (_DueDate == value)
                    return;
                _DueDate = value;
                NotifyPropertyChanged("DueDate");
            }
        }

        [Display(Name = nameof(Withholding), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// A typical tax deduction like for movie artists get taxdeducted in Denmark for income exceeeding certain level.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Withholding))]
        public string Withholding
        {
            get { return _Withholding; }
            set { _Withholding = value; NotifyPropertyChanged("Withholding"); }
        }

        [Display(Name = nameof(OnHold), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// Transactions that is on hold cannot be voucherized. They stay as transactions in the journal.
        /// </summary>
        public bool OnHold
        {
            get { return _OnHold; }
            set { _OnHold = value; NotifyPropertyChanged("OnHold"); }
        }

        [StringLength(8000)]
        [Display(Name = nameof(Settlements), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// Holds the settlements that happens when this transaction voucherizes.
        /// </summary>
        public string Settlements
        {
            get { return _Settlements; }
            set
            {
                // Notifies only on an actual change.
                if (_Settlements == value)
                    return;
                _Settlements = value;
                NotifyPropertyChanged("Settlements");
            }
        }

        [Display(Name = nameof(HasVoucher), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// True = this transaction is vouchered and located in the ledger transactions (invoice) table.
        /// </summary>
        public bool HasVoucher { get { return _DocumentRef != 0; } }

        [Display(Name = nameof(DocumentRef), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// The document reference to archive document reference (allows torlatec to display the source document / invoice)
        /// </summary>
        public int DocumentRef
        {
            get { return _DocumentRef; }
            set
            {
                _DocumentRef = value;
                NotifyPropertyChanged("DocumentRef");
                // HasVoucher has no setter of its own, so it is notified here whenever DocumentRef
                // is assigned.
                NotifyPropertyChanged(nameof(HasVoucher));
            }
        }

        [AppEnum(EnumName = "PaymentMethod")]
        [Display(Name = "PayType", ResourceType = typeof(DCAccountText))]
        /// <summary>
        /// The mehtod for payment of this transaction
        /// </summary>
        public string PaymentMethod
        {
            get { return AppEnums.PaymentMethod.ToString((int)(byte)_PaymentMethod); }
            set
            {
                // Null is ignored.
                if (value == null)
                    return;
                _PaymentMethod = (PaymentTypes)(byte)AppEnums.PaymentMethod.IndexOf(value);
                NotifyPropertyChanged("PaymentMethod");
            }
        }

        [StringLength(50)]
        [Display(Name = nameof(PaymentId), ResourceType = typeof(DCAccountText))]
        /// <summary>
        /// The account or id, swift-code à address of bank that the payment should be made to
        /// </summary>
        public string PaymentId
        {
            get { return _PaymentId; }
            set { _PaymentId = value; NotifyPropertyChanged("PaymentId"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLSplitTemplate))]
        [Display(Name = nameof(Split), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// A split that should be used for the transaction after posting / transaction into ledger.
        /// </summary>
        public string Split
        {
            get { return _Split; }
            set { _Split = value; NotifyPropertyChanged("Split"); }
        }

        [Display(Name = nameof(SplitFromDate), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// First date of the split
        /// </summary>
        public DateTime SplitFromDate
        {
            get { return _SplitFromDate; }
            set { _SplitFromDate = value; NotifyPropertyChanged("SplitFromDate"); }
        }

        [Display(Name = nameof(SplitToDate), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// Last date of the split
        /// </summary>
        public DateTime SplitToDate
        {
            get { return _SplitToDate; }
            set { _SplitToDate = value; NotifyPropertyChanged("SplitToDate"); }
        }

        [Display(Name = nameof(UsedCachDiscount), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// The amount of cash discount used by the user
        /// </summary>
        public double UsedCachDiscount
        {
            get { return _UsedCachDiscount; }
            set { _UsedCachDiscount = value; NotifyPropertyChanged("UsedCachDiscount"); }
        }

        [Display(Name = nameof(Project), ResourceType = typeof(PrStandardCategoryText))]
        [ForeignKey(ForeignKeyTable = typeof(Project))]
        /// <summary>
        /// The project (case) that the transaction relates to, if any.
        /// </summary>
        public string Project
        {
            get { return _Project; }
            set { _Project = value; NotifyPropertyChanged("Project"); }
        }

        [Display(Name = nameof(PrCategory), ResourceType = typeof(PrStandardCategoryText))]
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        /// <summary>
        /// If the transaction relates to a project. this should be linked to the category that applies to the transaction. The project category defines how budget is related to the actual transaction.
        /// </summary>
        public string PrCategory
        {
            get { return _PrCategory; }
            set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); }
        }

        [Display(Name = nameof(Task), ResourceType = typeof(ProjectTransClientText))]
        [ForeignKey(ForeignKeyTable = typeof(ProjectTask))]
        /// <summary>
        /// The project task (activity) that the transaction relates to, if any. It is only allowed to specify a task if the project/case has been specified. 
        /// </summary>
        public string Task
        {
            get { return _Task; }
            set { _Task = value; NotifyPropertyChanged("Task"); }
        }

        [StringLength(1000)]
        [Display(Name = nameof(ProjectText), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// Additional text that the users may add to a project transaction in C#, but not used further in the API as this is not part of the key.
        /// </summary>
        public string ProjectText
        {
            get { return _ProjectText; }
            set { _ProjectText = value; NotifyPropertyChanged("ProjectText"); }
        }

        [Display(Name = nameof(WorkSpace), ResourceType = typeof(ProjectTransClientText))]
        [ForeignKey(ForeignKeyTable = typeof(PrWorkSpace))]
        /// <summary>
        /// The project workspace that the transaction relates to, if any. It is only allowed to specify a workspace if the project/case has been specified. 
        /// </summary>
        public string WorkSpace
        {
            get { return _WorkSpace; }
            set { _WorkSpace = value; NotifyPropertyChanged("WorkSpace"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType1))]
        /// <summary>
        /// Dimension 1. If it exist on the GL account the value should be taken from GL account.
        /// </summary>
        public string Dimension1
        {
            get { return _Dim1; }
            set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType2))]
        /// <summary>
        /// Dimension 2. If it exist on the GL account the value should be taken from GL account.
        /// </summary>
        public string Dimension2
        {
            get { return _Dim2; }
            set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType3))]
        /// <summary>
        /// Dimension 3. If it exist on the GL account the value should be taken from GL account.
        /// </summary>
        public string Dimension3
        {
            get { return _Dim3; }
            set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType4))]
        /// <summary>
        /// Dimension 4. If it exist on the GL account the value should be taken from GL account.
        /// </summary>
        public string Dimension4
        {
            get { return _Dim4; }
            set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType5))]
        /// <summary>
        /// Dimension 5. If it exist on the GL account the value should be taken from GL account.
        /// </summary>
        public string Dimension5
        {
            get { return _Dim5; }
            set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        /// <summary>
        /// A calculated field with the name of the account for quick reference and information. The field is empty if the account cannot be found.
        /// </summary>
        public string AccountName
        {
            // Calculated on every read through getName, using the account type to choose between
            // debtor, finance account and creditor.
            get { return getName(_Account, _AccountType, _CompanyId); }
        }

        [Display(Name = nameof(OffsetAccountName), ResourceType = typeof(GLDailyJournalLineText))]
        [NoSQL]
        /// <summary>
        /// A calculated field with the name of the offset account for quick reference and information. The field is empty if the account cannot be found.
        /// </summary>
        public string OffsetAccountName { get { return getName(_OffsetAccount, _OffsetAccountType, _CompanyId); } }

        [Display(Name = nameof(EnteredVatAmount), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// The VAT amount entered on the line.
        /// </summary>
        public double EnteredVatAmount
        {
            get { return _EnteredVatAmount; }
            set { _EnteredVatAmount = value; NotifyPropertyChanged("EnteredVatAmount"); }
        }

        [Display(Name = nameof(ForceSettlement), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// False = this transaction will not be allowed to be vouchered if the total debit and credit does not match. True allows voucherizing without having totals equal.
        /// </summary>
        public bool ForceSettlement
        {
            get { return _ForceSettlement; }
            set { _ForceSettlement = value; NotifyPropertyChanged("ForceSettlement"); }
        }

        [StringLength(300)]
        [Display(Name = nameof(Note), ResourceType = typeof(DCOrderText))]
        /// <summary>
        /// A user entered note for the transaction which goes across a complete order, invoice or similar
        /// </summary>
        public string Note
        {
            get { return _Note; }
            set
            {
                _Note = value;
                NotifyPropertyChanged("Note");
                // HasNote is computed from the note, so it is notified with every note change.
                NotifyPropertyChanged(nameof(HasNote));
            }
        }

        /// <summary>
        /// Null and empty notes both count as no note.
        /// </summary>
        public bool HasNote => !string.IsNullOrEmpty(_Note);
        [Display(Name = nameof(LineNumber), ResourceType = typeof(GLDailyJournalText))]
        [Key]
        /// <summary>
        /// The line number, used to sort the lines ascending order. Should be changed by the clients in C# to affekt the sorting order in the journal.
        /// </summary>
        public float LineNumber
        {
            // A float line number lets a line be placed between two others, for example 1.5
            // between 1 and 2.
            get { return _LineNumber; }
            set { _LineNumber = value; NotifyPropertyChanged("LineNumber"); }
        }

        [Display(Name = nameof(Approved), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// True = this line is accepted for voucherizing.
        /// </summary>
        public bool Approved
        {
            get { return _Approved; }
            set { _Approved = value; NotifyPropertyChanged("Approved"); }
        }

        [StringLength(20)]
        [Display(Name = nameof(ReferenceNumber), ResourceType = typeof(DCOrderText))]
        /// <summary>
        /// An user entered reference like order number for a whole invoice or similar.
        /// </summary>
        public string ReferenceNumber
        {
            get { return _ReferenceNumber; }
            set { _ReferenceNumber = value; NotifyPropertyChanged("ReferenceNumber"); }
        }

        [Display(Name = nameof(Qty), ResourceType = typeof(ProjectTransClientText))]
        /// <summary>
        /// The quantity, for example the amount of items for a debtor vs. sales account
        /// </summary>
        public double Qty
        {
            get { return _Qty; }
            set { _Qty = value; NotifyPropertyChanged("Qty"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(FAM))]
        [Display(Name = nameof(Asset), ResourceType = typeof(FamText))]
        /// <summary>
        /// If this posting relates to an asset (FAM) in torlatec then this is the location
        /// </summary>
        public string Asset
        {
            get { return _Asset; }
            // AssetName is read from Asset, so both are notified.
            set { _Asset = value; NotifyPropertyChanged("Asset"); NotifyPropertyChanged("AssetName"); }
        }

        [Display(Name = nameof(AssetName), ResourceType = typeof(FamText))]
        [NoSQL]
        /// <summary>
        /// The description of the asset
        /// </summary>
        public string AssetName { get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.FAM), _Asset); } }

        [AppEnum(EnumName = "FAMTransCodes")]
        [Display(Name = nameof(AssetPostType), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// The type of the asset transaction (invoice), like depreciation.
        /// </summary>
        public string AssetPostType
        {
            get { return AppEnums.FAMTransCodes.ToString((int)(byte)_AssetPostType); }
            set
            {
                // There is no null check here. A notification is raised only when the mapped code
                // differs from the stored one.
                var newValue = (FAMTransCodes)(byte)AppEnums.FAMTransCodes.IndexOf(value);
                if (newValue != _AssetPostType)
                {
                    _AssetPostType = newValue;
                    NotifyPropertyChanged("AssetPostType");
                }
            }
        }

        [StringLength(11)]
        [Display(Name = "SWIFT")]
        /// <summary>
        /// Swift-number is foreseen for payments to/from different countries. This does not affect allowing / disallowing SEPA between countries.
        /// The sytem will suggest the Swift if left blank, but this can be overrided by filling out the value here. It is not used for Danish payments, but useful for payments to and from other countrues.
        /// </summary>
        public string SWIFT { get { return _SWIFT; } set { _SWIFT = value; NotifyPropertyChanged("SWIFT"); } }

        [ForeignKey(ForeignKeyTable = typeof(CreditorPaymentFormat))]
        [Display(Name = nameof(PaymentFormat), ResourceType = typeof(PaymentFormatText))]
        /// <summary>
        /// In the case of the payment method being international transfer (SEPA), the user can override the automatic choice of payment format. This should only be used in very special cases. Normally leave the field blank and the system uses the suggestion that is probably right.
        /// </summary>
        public string PaymentFormat
        {
            get { return _PaymentFormat; }
            set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); }
        }

        [Display(Name = nameof(HasBankMatch), ResourceType = typeof(GLDailyJournalText))]
        /// <summary>
        /// This is true if this transaction (journal line) has been matched agains a bank statement - either manually or via the bank match.
        /// </summary>
        public bool HasBankMatch
        {
            // Derived from the bank statement line id. This class has no setter for that id, so no
            // change notification is raised here for HasBankMatch.
            get { return _BankStatementLine != 0; }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLChargeGroup))]
        [Display(Name = nameof(Charge), ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// Used for fee calculation and voucherizing.
        /// </summary>
        public string Charge { get { return _Charge; } set { _Charge = value; NotifyPropertyChanged("Charge"); } }

        [Display(Name = "FeeDeducted", ResourceType = typeof(GLDailyJournalLineText))]
        /// <summary>
        /// Used for fee calculation and voucherizing.
        /// </summary>
        public double ChargeAmount { get { return _ChargeAmount; } set { _ChargeAmount = value; NotifyPropertyChanged("ChargeAmount"); } }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = nameof(Employee), ResourceType = typeof(ProjectTransClientText))]
        /// <summary>
        /// The employee that the transaction should be attributed to.
        /// </summary>
        public string Employee
        {
            get { return _Employee; }
            // EmployeeName is read from Employee, so both are notified.
            set { _Employee = value; NotifyPropertyChanged("Employee"); NotifyPropertyChanged("EmployeeName"); }
        }

        [Display(Name = nameof(EmployeeName), ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        /// <summary>
        /// A calculated field. The name of the employee connected to the transaction.
        /// </summary>
        public string EmployeeName { get { return ClientHelper.GetName(_CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }

        [Display(Name = nameof(OrderNumber), ResourceType = typeof(DCOrderText))]
        /// <summary>
        /// A sales order number that the transaction could relate to.
        /// </summary>
        public int OrderNumber
        {
            get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); }
        }

        [Reporting]
        [JsonIgnore]
        /// <summary>
        /// The attached parent. User is responsible for making sure that the master record exist.
        /// </summary>
        public GLDailyJournalClient Master { get { return ClientHelper.GetRefClient<GLDailyJournalClient>(_CompanyId, typeof(Torlatec.DataModel.GLDailyJournal), _JournalId); } }

        /// <summary>
        /// The debtor account in the transaction
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public DebtorClient DebtorRef
        {
            get
            {
                // The main account is checked before the offset account. If both are debtors, the
                // debtor of the main account is returned.
                if (_AccountType == (byte)GLJournalAccountType.Debtor)
                    return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _Account);
                if (_OffsetAccountType == (byte)GLJournalAccountType.Debtor)
                    return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _OffsetAccount);
                return null;
            }
        }

        /// <summary>
        /// The creditor account in the transaction
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public CreditorClient CreditorRef
        {
            get
            {
                // The main account wins over the offset account, as in DebtorRef.
                if (_AccountType == (byte)GLJournalAccountType.Creditor)
                    return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Torlatec.DataModel.Creditor), _Account);
                if (_OffsetAccountType == (byte)GLJournalAccountType.Creditor)
                    return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Torlatec.DataModel.Creditor), _OffsetAccount);
                return null;
            }
        }

        /// <summary>
        /// The project that the transaction (journal line) is connected to (if any)
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        /// <summary>
        /// The project activity that the transaction (journal line) is connected to
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public ProjectTaskClient ProjectTaskRef
        {
            get
            {
                // Without a task there is nothing to look up. The project is only looked up when a
                // task is set.
                if (_Task == null)
                    return null;
                var ProjectRef = ClientHelper.GetRef(_CompanyId, typeof(Project), _Project);
                if (ProjectRef != null)
                {
                    // If the project is loaded as a Project, the task is searched in its task
                    // list. When that list is not loaded, the result is null. Otherwise the task
                    // is fetched through the project reference.
                    var prj = ProjectRef as Project;
                    if (prj != null)
                    {
                        if (prj.Tasks != null)
                            return prj.FindTask(_Task);
                    }
                    else
                        return ClientHelper.GetServerRef<ProjectTaskClient>(ProjectRef, typeof(Torlatec.DataModel.ProjectTask), _Task);
                }
                return null;
            }
        }
        [Reporting]
        [JsonIgnore]
        /// <summary>
        /// The fixed asset (FAM) related to the transaction, if any.
        /// </summary>
        public FamClient AssetRef { get { return ClientHelper.GetRefClient<FamClient>(_CompanyId, typeof(Torlatec.DataModel.FAM), _Asset); } }

        [Reporting]
        [JsonIgnore]
        /// <summary>
        /// The employee to which the transaction relates
        /// </summary>
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }

        [Reporting]
        [JsonIgnore]
        /// <summary>
        /// The type of payment.
        /// </summary>
        public CreditorPaymentFormatClient PaymentFormatRef { get { return ClientHelper.GetRefClient<CreditorPaymentFormatClient>(CompanyId, typeof(Torlatec.DataModel.CreditorPaymentFormat), _PaymentFormat); } }

        [Reporting]
        [JsonIgnore]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(_CompanyId, typeof(Torlatec.DataModel.GLDimType1), _Dim1); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(_CompanyId, typeof(Torlatec.DataModel.GLDimType2), _Dim2); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(_CompanyId, typeof(Torlatec.DataModel.GLDimType3), _Dim3); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(_CompanyId, typeof(Torlatec.DataModel.GLDimType4), _Dim4); } }
        [Reporting]
        [JsonIgnore]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(_CompanyId, typeof(Torlatec.DataModel.GLDimType5), _Dim5); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies only the non-null dimensions and withholding of the account, so values the
        /// account does not define stay as they are. These go through the properties and raise
        /// change notifications.
        /// </summary>
        public void SetGLDim(GLAccount Acc)
        {
            if (Acc._Dim1 != null)
                Dimension1 = Acc._Dim1;
            if (Acc._Dim2 != null)
                Dimension2 = Acc._Dim2;
            if (Acc._Dim3 != null)
                Dimension3 = Acc._Dim3;
            if (Acc._Dim4 != null)
                Dimension4 = Acc._Dim4;
            if (Acc._Dim5 != null)
                Dimension5 = Acc._Dim5;
            if (Acc._Withholding != null)
                Withholding = Acc._Withholding;
            // An account marked NoVat clears both the VAT code and the VAT operation, even when
            // the line already had them.
            if (Acc._MandatoryTax == VatOptions.NoVat)
            {
                Vat = null;
                VatOperation = null;
            }
        }

        public void OnInit(DefaultValuesFiller parm)
        {

        }

        /// <summary>
        /// Fills in values that an import left empty. Only the raw fields are written, except in
        /// SetGLDim, so most of these changes raise no notification. The order matters: the
        /// transaction type supplies accounts first, the accounts then supply VAT and dimensions,
        /// and the project fills only the dimensions that are still empty.
        /// </summary>
        public void PostImport(DefaultValuesFiller parm)
        {
            // All lookups here use the company of the importing API, not _CompanyId.
            var CWServer = parm.api.CompanyId;

            if (_TransType != null)
            {
                var TT = ClientHelper.GetRef(CWServer, typeof(GLTransType), _TransType) as GLTransType;
                if (TT != null)
                {
                    // An account that is already given is never replaced. The account type is
                    // taken from the transaction type together with its account, so the two stay
                    // consistent.
                    if (TT._Account != null && _Account == null)
                    {
                        _Account = TT._Account;
                        _AccountType = (byte)TT._AccountType;
                    }
                    if (TT._OffsetAccount != null && _OffsetAccount == null)
                    {
                        _OffsetAccount = TT._OffsetAccount;
                        _OffsetAccountType = (byte)TT._OffsetAccountType;
                    }
                }
            }

            // VAT is derived only when neither VAT code was given. A line that came with either
            // code keeps exactly what it came with.
            if (_Vat == null && _OffsetVat == null)
            {
                if (_AccountType == (byte)GLJournalAccountType.Finance)
                {
                    var Acc = ClientHelper.GetRef(CWServer, typeof(GLAccount), _Account) as GLAccount;
                    if (Acc != null)
                    {
                        // The account's VAT code is taken when it has one; its dimensions,
                        // withholding and no-VAT rule are applied either way.
                        if (Acc._Vat != null)
                            _Vat = Acc._Vat;
                        SetGLDim(Acc);
                    }
                }

                // The offset account is handled after the main account. When the journal does not
                // use two VAT codes, the main account's VAT already stored in _Vat wins over the
                // offset account's VAT.
                if (_OffsetAccountType == (byte)GLJournalAccountType.Finance && _OffsetAccount != null)
                {
                    var Acc = ClientHelper.GetRef(CWServer, typeof(GLAccount), _OffsetAccount) as GLAccount;
                    if (Acc != null && Acc._Vat != null)
                    {
                        // Whether the offset VAT goes to OffsetVat or to Vat depends on the
                        // journal's two-VAT-code setting. If the journal cannot be found, no
                        // offset VAT is applied.
                        var Jrn = ClientHelper.GetRef(CWServer, typeof(GLDailyJournal), _JournalId) as GLDailyJournal;
                        if (Jrn != null)
                        {
                            if (Jrn._TwoVatCodes)
                                _OffsetVat = Acc._Vat;
                            else if (_Vat == null)
                                _Vat = Acc._Vat;
                        }
                    }
                }
            }
            // Runs after the GL account dimensions, and only fills dimensions that are still null.
            // A dimension set by the account or by the import is kept over the project's value.
            if (_Project != null)
            {
                var Prj = ClientHelper.GetRef(CWServer, typeof(Project), _Project) as Project;
                if (Prj != null)
                {
                    if (Prj._Dim1 != null && _Dim1 == null)
                        _Dim1 = Prj._Dim1;
                    if (Prj._Dim2 != null && _Dim2 == null)
                        _Dim2 = Prj._Dim2;
                    if (Prj._Dim3 != null && _Dim3 == null)
                        _Dim3 = Prj._Dim3;
                    if (Prj._Dim4 != null && _Dim4 == null)
                        _Dim4 = Prj._Dim4;
                    if (Prj._Dim5 != null && _Dim5 == null)
                        _Dim5 = Prj._Dim5;
                }
            }
        }

        public object CalculatedFields
        {
            // Returns the line itself, so the calculated properties are read from this object.
            get { return this; }
        }

        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        /// <summary>
        /// Stores the invoice number as text without raising a notification. Null clears it.
        /// </summary>
        public void set_Invoice(long? invoice)
        {
            if (invoice.HasValue)
                _Invoice = NumberConvert.ToStringNull(invoice.Value);
            else
                _Invoice = null;
        }
    }
}
