/*
 * Wraps an open debtor or creditor posting, built on DCTransOpen, for display and editing in bound
 * grids. It exposes the base's underscore fields and the fields of its Trans record as attributed
 * properties. Each setter writes the backing field and then calls NotifyPropertyChanged so bound
 * controls refresh. Read-only properties derive values on each get: debit and credit split by
 * sign, overdue amounts measured against today's date, a prefixed voucher text and a combined
 * payment id. Related rows such as the account, payment term, project, mandate and posted journal
 * are fetched through ClientHelper or Company caches keyed by CompanyId.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Object is used in control: DCTransPage (for finance)
    /// </summary>
    public abstract class DCTransOpenClient : DCTransOpen, System.ComponentModel.INotifyPropertyChanged
    {
        [Display(Name = "PartialSettlement", ResourceType = typeof(DCTransText))]
        public double PartialSettlement
        {
            get
            {
                return partialSettlement;
            }
            set
            {
                double final = partialSettlement; // no change
                // The entered amount is given the same sign as the open amount. If the value and
                // _AmountOpen share a sign, or either is zero, the value is kept. Otherwise it is
                // negated. For example, with an open amount of -250, entering 100 stores -100, and
                // entering -100 also stores -100. The initial assignment of final is always
                // overwritten.
                if (value * _AmountOpen >= 0)
                    final = value;
                else
                    final = -value;
                // The event fires only when the stored value actually changes, so writing back the
                // same amount raises nothing.
                if (partialSettlement != final) // no change
                {
                    partialSettlement = final;
                    NotifyPropertyChanged("PartialSettlement");
                }
            }
        }

        [Display(Name = "Remaining", ResourceType = typeof(DCTransText))]
        public double AmountOpen { get { return _AmountOpen; } }

        [Display(Name = "RemainingCur", ResourceType = typeof(DCTransText))]
        public double? AmountOpenCur { get { return ClientHelper.DoubleTestNull(_AmountOpenCur); } }

        [Display(Name = "Overdue", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double Overdue
        {
            get
            {
                // A due date of DateTime.MinValue means there is no due date, so it never counts
                // as overdue. The check compares against today's date without a time, so a posting
                // due today is not yet overdue. When overdue, the whole open amount is returned;
                // otherwise the result is 0.
                if ((_DueDate != DateTime.MinValue) && (_DueDate < DateTime.Now.Date))
                    return _AmountOpen;
                return 0.0;
            }
        }

        [Display(Name = "OverdueCur", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double? OverdueCur
        {
            get
            {
                // The currency version also needs a nonzero open currency amount. It returns null
                // rather than 0, so the cell stays blank when nothing in currency is overdue.
                if ((_AmountOpenCur != 0) && (_DueDate != DateTime.MinValue) && (_DueDate < DateTime.Now.Date))
                    return ClientHelper.DoubleTestNull(_AmountOpenCur);
                return null;
            }
        }

        [Display(Name = "CashDiscount", ResourceType = typeof(DCTransText))]
        public double CashDiscount
        {
            get { return _CashDiscount; }
            set { _CashDiscount = value; NotifyPropertyChanged("CashDiscount"); }
        }

        [Display(Name = "CashDiscountDate", ResourceType = typeof(DCTransText))]
        public DateTime CashDiscountDate
        {
            get { return _CashDiscountDate; }
            set { _CashDiscountDate = value; NotifyPropertyChanged("CashDiscountDate"); }
        }


        [Display(Name = "DueDate", ResourceType = typeof(DCTransText))]
        public DateTime DueDate
        {
            get { return _DueDate; }
            set { _DueDate = value; NotifyPropertyChanged("DueDate"); }
        }

        [Display(Name = "Paid", ResourceType = typeof(DCTransText))]
        public bool Paid
        {
            get { return _Paid; }
            set { _Paid = value; NotifyPropertyChanged("Paid"); }
        }

        [Display(Name = "OnHold", ResourceType = typeof(DCTransText))]
        public bool OnHold
        {
            get { return _OnHold; }
            set { _OnHold = value; NotifyPropertyChanged("OnHold"); }
        }

        [Display(Name = "SendToCollection", ResourceType = typeof(DCTransText))]
        public bool SendToCollection
        {
            get { return _SendToCollection; }
            set { _SendToCollection = value; NotifyPropertyChanged("SendToCollection"); }
        }


        [ForeignKey(ForeignKeyTable = typeof(PaymentTerm))]
        [Display(Name = "Payment", ResourceType = typeof(PaymentText))]
        public string Payment
        {
            get
            {
                // With no payment term stored on the posting, the getter falls back to the
                // account's term. Post type 1 skips the fallback and yields null. The account is
                // looked up as a Debtor when __DCType() returns 1 and as a Creditor otherwise,
                // keyed by Trans._Account. The setter stores only the explicit value, so setting
                // null brings the fallback back.
                var pay = _Payment;
                if (pay == null)
                {
                    if (Trans._PostType == 1)
                        return null;
                    var acc = (DCAccount)ClientHelper.GetRef(CompanyId, __DCType() == 1 ? typeof(Debtor) : typeof(Creditor), Trans._Account);
                    if (acc == null)
                        return null;
                    pay = acc._Payment;
                }
                return (pay);
            }
            set { _Payment = value; NotifyPropertyChanged("Payment"); }
        }

        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        public string Text { get { return Trans.TextFormat; } }

        [StringLength(100)]
        [Display(Name = "Comment", ResourceType = typeof(GLDailyJournalText))]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; NotifyPropertyChanged("Comment"); }
        }

        [Key]
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        public int PrimaryKeyId
        {
            // The key lives on the Trans record, so setting it rewrites Trans.RowId and not a
            // field of this object.
            get => Trans.RowId;
            set
            {
                Trans.RowId = value;
                NotifyPropertyChanged("PrimaryKeyId");
            }
        }

        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Date { get { return Trans._Date; } }

        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        public int Voucher { get { return Trans._Voucher; } }

        [Display(Name = "VoucherPrefix", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string VoucherX
        {
            get
            {
                // The result is the number series prefix followed by the voucher number, but only
                // when the series resolves and has a prefix. For example, a prefix "INV" and
                // voucher 1042 gives "INV" plus NumberConvert.ToString(1042). In every other case
                // the plain number is returned.
                var nSerie = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.NumberSerie), Trans._NumberSerie) as Torlatec.DataModel.NumberSerie;
                if (nSerie != null && nSerie._Prefix != null)
                    return (nSerie._Prefix + NumberConvert.ToString(Voucher));

                return NumberConvert.ToString(Voucher);
            }
        }

        [Display(Name = "Open", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public bool Open { get { return Trans._Open; } }

        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public long Invoice { get { return Trans._Invoice; } }

        /// <summary>
        /// The alphanumeric invoice text takes precedence. When it is null, the numeric invoice is
        /// formatted through NumberConvert.ToStringNull.
        /// </summary>
        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public string InvoiceAN { get { return Trans._InvoiceAN ?? NumberConvert.ToStringNull(Trans._Invoice); } }

        [AppEnum(EnumName = "DCPostType")]
        [Display(Name = "TransactionType", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string PostType { get { return AppEnums.DCPostType.ToString((int)Trans._PostType); } }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int? JournalPostedId { get { return Trans._JournalPostedId; } }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount { get { return Trans._Amount; } }

        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double? Debit { get { return Trans._Amount > 0 ? Trans._Amount : (double?)null; } }

        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double? Credit { get { return Trans._Amount < 0 ? -Trans._Amount : (double?)null; } }

        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string TransType { get { return Trans._TransType; } }

        [Display(Name = "Currency", ResourceType = typeof(GLDailyJournalText))]
        public Currencies? Currency { get { return Trans._Currency == 0 ? (Currencies?)null : (Currencies)Trans._Currency; } }

        [Display(Name = "AmountCur", ResourceType = typeof(GLDailyJournalText))]
        public double? AmountCur { get { return ClientHelper.DoubleTestNull(Trans._AmountCur); } }

        [Display(Name = "DebitCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double? DebitCur { get { return Trans._AmountCur > 0 ? Trans._AmountCur : (double?)null; } }

        [Display(Name = "CreditCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double? CreditCur { get { return Trans._AmountCur < 0 ? -Trans._AmountCur : (double?)null; } }

        [Display(Name = "NumberSerie", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string NumberSerie { get { return Trans._NumberSerie; } }

        /// <summary>
        /// This settlement flag exists only on this client object. It is not read from or written
        /// to Trans or the base fields.
        /// </summary>
        bool isSettled;
        public bool IsSettled
        {
            get { return isSettled; }
            set { isSettled = value; NotifyPropertyChanged("IsSettled"); }
        }

        [Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public bool HasVoucher { get { return Trans._DocumentRef != 0; } }

        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef { get { return Trans._DocumentRef; } }

        [Display(Name = "PaymentDate", ResourceType = typeof(DCTransText))]
        public DateTime PaymentDate
        {
            get { return _PaymentDate; }
            set { _PaymentDate = value; NotifyPropertyChanged("PaymentDate"); }
        }

        [Display(Name = "PaymentRefId", ResourceType = typeof(DCTransText))]
        public int PaymentRefId
        {
            get { return _PaymentRefId; }
            set
            {
                _PaymentRefId = value;
                NotifyPropertyChanged("PaymentRefId");
                // PaymentEndToEndId is derived from _PaymentRefId, so listeners on that property
                // are told to refresh as well.
                NotifyPropertyChanged("PaymentEndToEndId");
            }
        }

        [Display(Name = "PaymentEndToEndId", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public long PaymentEndToEndId
        {
            get
            {
                // A zero reference returns 0. Otherwise the company id goes into the high 32 bits
                // and the reference into the low bits. For example, CompanyId 5 and reference 7
                // give 5 × 4294967296 + 7 = 21474836487.
                if (_PaymentRefId == 0)
                    return _PaymentRefId;
                return ((long)CompanyId << 32) + _PaymentRefId;
            }
        }
        [StringLength(100)]
        [Display(Name = "NotificationText", ResourceType = typeof(DCTransText))]
        public string Message { get { return _Message; } set { _Message = value; NotifyPropertyChanged("Message"); } }

        [Display(Name = "PartialPaymentAmount", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public double PartialPaymentAmount { get { return _PartialPaymentAmount; } set { _PartialPaymentAmount = value; NotifyPropertyChanged("PartialPaymentAmount"); } }

        [Display(Name = "VatOfCashDiscount", ResourceType = typeof(DCTransText))]
        public double VatOfCashDiscount { get { return _VatOfCashDiscount; } set { _VatOfCashDiscount = value; NotifyPropertyChanged("VatOfCashDiscount"); } }

        [StringLength(60)]
        [Display(Name = "YourRef", ResourceType = typeof(DCOrderText))]
        public string YourRef { get { return _YourRef; } set { _YourRef = value; NotifyPropertyChanged("YourRef"); } }

        [Display(Name = "VatAmount", ResourceType = typeof(DCTransText))]
        public double VatAmount { get { return _VatAmount; } set { _VatAmount = value; NotifyPropertyChanged("VatAmount"); } }

        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [Lookup(Table = typeof(DebtorOrder))]
        public int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }

        [JsonIgnore]
        [Reporting]
        public PaymentTermClient PaymentGroup
        {
            // This uses only the stored _Payment. Unlike Payment, it does not fall back to the
            // account's term, so it can be null while Payment shows a value.
            get { return ClientHelper.GetRefClient<PaymentTermClient>(CompanyId, typeof(PaymentTerm), _Payment); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText))]
        [NoSQL]
        public String Project { get { return Trans._Project; } }

        [Display(Name = "IsDCInvoice", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public bool IsDCInvoice { get { return Trans._IsDCInvoice; } }

        [Display(Name = "ReferenceNumber", ResourceType = typeof(DCOrderText))]
        public string ReferenceNumber { get { return Trans._ReferenceNumber; } }

        [Display(Name = "GraceDate", ResourceType = typeof(DCTransText))]
        public DateTime GraceDate
        {
            get { return _GraceDate; }
            set { _GraceDate = value; NotifyPropertyChanged("GraceDate"); }
        }

        /// <summary>
        /// Picks the first date that is set, treating DateTime.MinValue as unset. The order is
        /// payment date, then grace date, then due date. When all three are unset, the result is
        /// the MinValue held in _DueDate.
        /// </summary>
        public DateTime GetPayDate()
        {
            if (_PaymentDate != DateTime.MinValue)
                return _PaymentDate;

            if (_GraceDate != DateTime.MinValue)
                return _GraceDate;

            return _DueDate;
        }
        #region Events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional invoke means raising the event with no subscribers does
            // nothing.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef
        {
            get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), Trans._Project); }
        }
        [JsonIgnore]
        [Reporting]
        public DebtorPaymentMandateClient MandateRef
        {
            // The mandate is looked up with the posting's account key, so all postings of one
            // account resolve to the same mandate.
            get { return ClientHelper.GetRefClient<DebtorPaymentMandateClient>(CompanyId, typeof(Torlatec.DataModel.DebtorPaymentMandate), Trans._Account); }
        }

        [JsonIgnore]
        [Reporting]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get
            {
                // A posted journal id of 0 means no journal, and the result is null.
                if (Trans._JournalPostedId != 0)
                {
                    var comp = Torlatec.DataModel.Company.Get(CompanyId);
                    if (comp != null)
                    {
                        // Posted journals are cached on the Company object and shared by every
                        // posting of that company. The first access loads the whole cache through
                        // a query on the global session. Without a global session the method
                        // returns null before creating the cache, so a later call can still load
                        // it.
                        if (comp.GLPosted == null)
                        {
                            if (ZenmeTor.Service.Session.GlobalSession == null)
                                return null;
                            comp.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            comp.GLPosted.Load(new ZenmeTor.System.QueryAPI(ZenmeTor.Service.Session.GlobalSession, comp));
                        }
                        return comp.GLPosted.Get(Trans._JournalPostedId);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Returns this instance itself, so the calculated properties are read straight from the
        /// posting.
        /// </summary>
        public object CalculatedFields => this;

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
