/*
 * Client-side views of debtor and creditor ledger transactions, plus a comparer that orders
 * transactions by date, voucher and account. DCTransClient exposes the DCTrans fields as bindable
 * display properties and adds derived values such as the debit/credit split, the open remainder
 * and prefixed voucher text. DebtorTransClient and CreditorTransClient bind the account fields to
 * their own account tables and resolve names and related records through ClientHelper lookups.
 * Each also finds the invoice behind a transaction through a per-company cache that is loaded on
 * first use and copied into a sorted array, so later lookups are binary searches.
 * DebtorTransClientTotal adds total and overdue sums that are set from outside.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.Collections.Generic;

namespace Torlatec.ClientTools.DataModel
{

    public class DCTransSort : IComparer
    {
        /// <summary>
        /// Orders by _Date first, then by voucher difference, then by account text. For example,
        /// the same date with vouchers 105 and 100 gives 5, so the first sorts after the second.
        /// Only equal date and voucher reach String.Compare, where a null account sorts before any
        /// text. Both arguments must be DCTrans or derived from it, or the cast throws.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            var x = (DCTrans)_x;
            var y = (DCTrans)_y;
            if (x._Date > y._Date)
                return 1;

            if (x._Date < y._Date)
                return -1;

            int c = x._Voucher - y._Voucher;
            if (c != 0)
                return c;

            return String.Compare(x._Account, y._Account);
        }
    }

    [ClientTable( LabelKey = "CreditorTransactions", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class CreditorTransClient : DCTransClient, TorlatecStreamableEntity
    {
        /// <summary>
        /// Names the server entity type this client row is built on.
        /// </summary>
        public Type BaseEntityType() { return typeof(Torlatec.DataModel.CreditorTrans);  }
        public override byte __DCType() { return 2; }

        /// <summary>
        /// True only when _FromCreditor is false and the referenced creditor has a _D2CAccount
        /// value; a null creditor lookup also gives false.
        /// </summary>
        [NoSQL, JsonIgnore, Display(Name = "FromDebtor", ResourceType = typeof(DCTransText))]
        public bool FromDebtor { get { return _FromCreditor == false && Creditor?._D2CAccount != null; } }

        [ForeignKey(ForeignKeyTable = typeof(Creditor)), Key]
        [Display(Name = "CAccount", ResourceType = typeof(DCTransText))]
        public string Account { get { return _Account; } }

        [NoSQL, JsonIgnore, Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Creditor), _Account); } }

        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        [Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount { get { return _DeliveryAccount; } }
        [JsonIgnore]
        [Reporting]
        public CreditorClient Creditor { get { return ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Creditor), _Account); } }

        [JsonIgnore]
        [Reporting]
        public CreditorClient DeliveryAccountRef { get { return ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Creditor), _DeliveryAccount); } }

        /// <summary>
        /// Finds the creditor invoice posted in the same journal as the transaction. Returns null
        /// when the company is unknown, or when the invoice cache is still empty and there is no
        /// global session to load it. Only a transaction with a nonzero _Invoice flagged as a DC
        /// invoice is searched for. Otherwise, or when nothing matches, it returns one blank
        /// CreditorInvoiceClient per company, created on first need and reused, so callers get an
        /// object rather than null.
        /// </summary>
        internal static CreditorInvoiceClient _InvoiceRef(DCTrans tran)
        {
            var comp = Company.Get(tran.CompanyId);
            if (comp != null)
            {
                if (tran._Invoice != 0 && tran._IsDCInvoice)
                {
                    // The cache is filled once per company with invoices dated from 18 months
                    // before today onward; the trailing ".." leaves the range open-ended. Older
                    // invoices cannot be found through this lookup.
                    if (comp.CreditorInvoices == null)
                    {
                        if (ZenmeTor.Service.Session.GlobalSession == null)
                            return null;
                        comp.CreditorInvoices = new IRowIdCache<CreditorInvoiceClient>();
                        comp.CreditorInvoices.Load(new QueryAPI(ZenmeTor.Service.Session.GlobalSession, comp), new[] { PropValuePair.GenereteWhereElements("Date", typeof(DateTime), DateTime.Today.AddMonths(-18).ToShortDateString() + "..") });
                    }
                    // The sorted array copy is built from the cache the first time and reused
                    // while it stays non-null. The comparer is a single shared static instance
                    // created lazily and used both to sort and to search.
                    if (comp.CreditorInvoicesArr == null)
                    {
                        var cnt = comp.CreditorInvoices.Count;
                        comp.CreditorInvoicesArr = new CreditorInvoiceClient[cnt];
                        Array.Copy(comp.CreditorInvoices.GetRecords, 0, comp.CreditorInvoicesArr, 0, cnt);
                        if (Company.journalSort == null)
                            Company.journalSort = new DCInvoiceJournalSort();
                        Array.Sort<DCInvoice>(comp.CreditorInvoicesArr, Company.journalSort);
                    }
                    // The probe carries only _JournalPostedId, so the search relies on journalSort
                    // ordering by that id. A negative index means no match and falls through to
                    // the blank invoice. If several invoices share the id, any one of them may be
                    // returned.
                    var ix = Array.BinarySearch<DCInvoice>(comp.CreditorInvoicesArr, new CreditorInvoice { _JournalPostedId = tran._JournalPostedId }, Company.journalSort);

                    if (ix >= 0 && ix < comp.CreditorInvoicesArr.Length)
                        return comp.CreditorInvoicesArr[ix];
                }
                return comp.CreditorInvoice ?? (comp.CreditorInvoice = comp.CreateUserType<CreditorInvoiceClient>());
            }
            return null;
        }

        [JsonIgnore]
        [Reporting]
        public CreditorInvoiceClient InvoiceRef { get { return _InvoiceRef(this); } }
    }

    [ClientTable( LabelKey = "DebtorTransactions", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class DebtorTransClient : DCTransClient, TorlatecStreamableEntity
    {
        public Type BaseEntityType() { return typeof(Torlatec.DataModel.DebtorTrans); }
        public override byte __DCType() { return 1; }

        [ForeignKey(ForeignKeyTable = typeof(Debtor)), Key]
        [Display(Name = "DAccount", ResourceType = typeof(DCTransText))]
        public string Account { get { return _Account; } }

        [NoSQL, JsonIgnore, Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Debtor), _Account); } }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount { get { return _DeliveryAccount; } }

        [JsonIgnore]
        public Guid InvoiceGuid { get { return _InvoiceGuid; } }

        [NoSQL, JsonIgnore, Display(Name = "FromCreditor", ResourceType = typeof(DCTransText))]
        public bool FromCreditor { get { return _FromCreditor; } } 

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _Account); } }

        [JsonIgnore]
        [Reporting]
        public DebtorClient DeliveryAccountRef { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _DeliveryAccount); } }

        /// <summary>
        /// Same lookup as the creditor version, but over the company's debtor invoice cache and
        /// array. It uses the same 18-month load window, the same shared journalSort comparer and
        /// the same fallback to one reused blank DebtorInvoiceClient per company.
        /// </summary>
        internal static DebtorInvoiceClient _InvoiceRef(DCTrans tran)
        {
            var comp = Company.Get(tran.CompanyId);
            if (comp != null)
            {
                if (tran._Invoice != 0 && tran._IsDCInvoice)
                {
                    if (comp.DebtorInvoices == null)
                    {
                        if (ZenmeTor.Service.Session.GlobalSession == null)
                            return null;
                        comp.DebtorInvoices = new IRowIdCache<DebtorInvoiceClient>();
                        comp.DebtorInvoices.Load(new QueryAPI(ZenmeTor.Service.Session.GlobalSession, comp), new[] { PropValuePair.GenereteWhereElements("Date", typeof(DateTime), DateTime.Today.AddMonths(-18).ToShortDateString() + "..") });
                    }
                    if (comp.DebtorInvoicesArr == null)
                    {
                        var cnt = comp.DebtorInvoices.Count;
                        comp.DebtorInvoicesArr = new DebtorInvoiceClient[cnt];
                        Array.Copy(comp.DebtorInvoices.GetRecords, 0, comp.DebtorInvoicesArr, 0, cnt);
                        if (Company.journalSort == null)
                            Company.journalSort = new DCInvoiceJournalSort();
                        Array.Sort<DCInvoice>(comp.DebtorInvoicesArr, Company.journalSort);
                    }
                    // The probe holds only the journal id, so a match depends on journalSort
                    // comparing by _JournalPostedId.
                    var ix = Array.BinarySearch<DCInvoice>(comp.DebtorInvoicesArr, new DebtorInvoice { _JournalPostedId = tran._JournalPostedId }, Company.journalSort);

                    if (ix >= 0 && ix < comp.DebtorInvoicesArr.Length)
                        return comp.DebtorInvoicesArr[ix];
                }
                return comp.DebtorInvoice ?? (comp.DebtorInvoice = comp.CreateUserType<DebtorInvoiceClient>());
            }
            return null;
        }

        [JsonIgnore]
        [Reporting]
        public DebtorInvoiceClient InvoiceRef { get { return _InvoiceRef(this); } }
    }

    /// <summary>
    /// The four sum fields are not computed in this class; they are filled from outside and only
    /// exposed read-only through the properties below.
    /// </summary>
    public class DebtorTransClientTotal : DebtorTransClient
    {
        public double _SumAmount;
        public double _SumAmountCur;
        public double _OverDue;
        public double _OverDueCur;

        [JsonIgnore, Display(Name = "Total", ResourceType = typeof(GLDailyJournalText))]
        public double SumAmount { get { return _SumAmount; } }

        [JsonIgnore, Display(Name = "TotalCur", ResourceType = typeof(GLDailyJournalText))]
        public double SumAmountCur { get { return _SumAmountCur; } }

        [Display(Name = "DueDate", ResourceType = typeof(DCTransText))]
        public DateTime DueDate { get { return _DueDate; } }

        [JsonIgnore, NoSQL, Display(Name = "Remaining", ResourceType = typeof(DCTransText))]
        public double AmountOpen { get { return _AmountOpen; } }

        [NoSQL, Display(Name = "OverDue", ResourceType = typeof(DCTransText))]
        public double OverDue { get { return _OverDue; } }

        [JsonIgnore, NoSQL, Display(Name = "RemainingCur", ResourceType = typeof(DCTransText))]
        public double AmountOpenCur { get { return _AmountOpenCur; } }

        [NoSQL, Display(Name = "OverDueCur", ResourceType = typeof(DCTransText))]
        public double OverDueCur { get { return _OverDueCur; } }

        [Display(Name = "ViewInvoiceLink", ResourceType = typeof(DCTransText))]
        public string ViewInvoiceLink { get { return _ViewInvoiceLink(); } }

        [Display(Name = "MobilePayLink", ResourceType = typeof(DCTransText))]
        public string MobilePayLink { get { return _MobilePayLink(); } }

        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }

        [JsonIgnore]
        [Reporting]
        public DebtorOrderClient Order { get { return _OrderNumber == 0 ? null : ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), NumberConvert.ToString(_OrderNumber)); } }
    }

    /// <summary>
    /// Base for debtor and creditor transaction rows. It wraps DCTrans fields as bindable
    /// properties, most of them read-only, and raises PropertyChanged from the few setters. Derived
    /// values are recomputed from the underlying fields on every read.
    /// </summary>
    public abstract class DCTransClient : DCTrans, INotifyPropertyChanged
    {
        /// <summary>
        /// Client-only flag that is not stored in any DCTrans field.
        /// </summary>
        bool _isSettled;

        [Key,Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        public int PrimaryKeyId
        {
            get { return RowId; }
            // PrimaryKeyId is an alias for RowId, so writing it changes the row identity itself.
            set { RowId = value; NotifyPropertyChanged("PrimaryKeyId"); }
        }

        [Key]
        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        public DateTime Date { get { return _Date; } }

        [System.ComponentModel.DataAnnotations.Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        public Int32 Voucher { get { return _Voucher; } }

        [NoSQL, JsonIgnore]
        [System.ComponentModel.DataAnnotations.Display(Name = "VoucherPrefix", ResourceType = typeof(GLDailyJournalText))]
        public string VoucherX
        {
            get
            {
                // Prefixes the voucher text with the prefix of the number series named by
                // _NumberSerie, when that series exists and has a prefix. Otherwise only the
                // voucher converted by NumberConvert.ToString is returned.
                var numSeries = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.NumberSerie), _NumberSerie) as Torlatec.DataModel.NumberSerie;
                if (numSeries != null && numSeries._Prefix != null)
                    return numSeries._Prefix + NumberConvert.ToString(Voucher);
                return NumberConvert.ToString(_Voucher);
            }
        }

        [Display(Name = "Open", ResourceType = typeof(GLDailyJournalText))]
        public bool Open { get { return _Open; } }

        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public Int64 Invoice { get { return _Invoice; } set { _Invoice = value; NotifyPropertyChanged("Invoice"); } }

        /// <summary>
        /// Prefers the alphanumeric invoice text and falls back to the numeric _Invoice through
        /// NumberConvert.ToStringNull. The setter goes through SetInvoice and notifies both Invoice
        /// and InvoiceAN, so views bound to either form refresh.
        /// </summary>
        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        public string InvoiceAN { get { return _InvoiceAN ?? NumberConvert.ToStringNull(_Invoice); } set { SetInvoice(value); NotifyPropertyChanged("Invoice"); NotifyPropertyChanged("InvoiceAN"); } }

        [AppEnum(EnumName = "DCPostType"), Display(Name = "TransactionType", ResourceType = typeof(GLDailyJournalText))]
        public string PostType
        {
            get { return AppEnums.DCPostType.ToString(_PostType); }
            // A null name is ignored. Otherwise the name's position in the DCPostType list is
            // stored as a byte, and the getter maps that index back to its name.
            set { if (value == null) return; _PostType = (byte)AppEnums.DCPostType.IndexOf(value); NotifyPropertyChanged("PostType"); }
        }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int JournalPostedId { get { return _JournalPostedId; } }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount { get { return _Amount; } }

        [NoSQL, JsonIgnore]
        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        public double? Debit { get { return _Amount > 0 ? _Amount : (double?)null; } }

        [NoSQL, JsonIgnore]
        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        public double? Credit { get { return _Amount < 0 ? -_Amount : (double?)null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLTransType))]
        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        public string TransType
        {
            get { return _TransType; }
            set { _TransType = value; NotifyPropertyChanged("TransType"); }
        }

        [Display(Name = "Currency", ResourceType = typeof(GLDailyJournalText))]
        public Currencies? Currency { get { return _Currency == 0 ? (Currencies?)null : (Currencies)_Currency; } }

        [Display(Name = "AmountCur", ResourceType = typeof(GLDailyJournalText))]
        public double? AmountCur { get { return ClientHelper.DoubleTestNull(_AmountCur); } }

        [NoSQL, JsonIgnore]
        [Display(Name = "DebitCur", ResourceType = typeof(GLDailyJournalText))]
        public double? DebitCur { get { return _AmountCur > 0 ? _AmountCur : (double?)null; } }

        [NoSQL, JsonIgnore]
        [Display(Name = "CreditCur", ResourceType = typeof(GLDailyJournalText))]
        public double? CreditCur { get { return _AmountCur < 0 ? -_AmountCur : (double?)null; } }

        [Display(Name = "NumberSerie", ResourceType = typeof(GLDailyJournalText))]
        public string NumberSerie { get { return _NumberSerie; } }

        public bool IsSettled
        {
            get { return _isSettled; }
            // Setting the flag raises no PropertyChanged, so SettlementType bindings are not told
            // to refresh.
            set
            {
                _isSettled = value;
            }
        }

        [Display(Name = "SettlementType", ResourceType = typeof(DCTransText))]
        [JsonIgnore]
        public string SettlementType
        {
            get
            {
                // Maps IsSettled to a localized label: false looks up the HasSettled text and true
                // looks up the IsSettled text.
                if (IsSettled == false)
                    return Torlatec.ClientTools.Localization.lookup("HasSettled");
                else
                    return Torlatec.ClientTools.Localization.lookup("IsSettled");
            }
        }

        [NoSQL, JsonIgnore,Display(Name = "SettleAmount", ResourceType = typeof(DCTransText))]
        public double SettleAmount { get { return _SettleAmount; } }

        [Display(Name = "ExchangeRegulated", ResourceType = typeof(DCTransText))]
        public double ExchangeRegulated { get { return _ExchangeRegulated; } }

        [NoSQL, JsonIgnore,Display(Name = "Remaining", ResourceType = typeof(DCTransText))]
        public double Remaining
        {
            get
            {
                // Open part of the amount in the transaction's own sign: an amount of 1000 with
                // SettleAmount 400 leaves 600, and -1000 with -400 leaves -600.
                return _Amount - SettleAmount;
            }
        }

        [NoSQL, JsonIgnore, Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText))]
        public bool HasVoucher
        {
            get
            {
                // Any nonzero _DocumentRef counts as an attached voucher; DocumentRef and
                // VoucherReference expose the same value.
                return _DocumentRef != 0;
            }
        }

        [NoSQL]
        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText))]
        public int DocumentRef
        {
            get { return _DocumentRef; }
        }

        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        [StringLength(50)]
        public string Text
        {
            // The getter returns the formatted TextFormat rather than the raw _Text that the
            // setter writes, so the value read back can differ from the value assigned.
            get { return TextFormat; }
            set { _Text = value; NotifyPropertyChanged("Text"); }
        }

        [JsonIgnore]
        public int VoucherReference
        {
            get
            {
                return _DocumentRef;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Project))]
        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText))]
        public string Project { get { return _Project; } }

        [NoSQL]
        [Display(Name = "IsDCInvoice", ResourceType = typeof(DCTransText))]
        public bool IsDCInvoice { get { return _IsDCInvoice; } }

        [Display(Name = "ReferenceNumber", ResourceType = typeof(DCOrderText))]
        [StringLength(20)]
        public string ReferenceNumber
        {
            get { return _ReferenceNumber; }
            set { _ReferenceNumber = value; NotifyPropertyChanged("ReferenceNumber"); }
        }

        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Setters call it after writing
        /// the field, so listeners read the new value.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        [JsonIgnore]
        public object CalculatedFields
        {
            // Returns the row itself, so calculated fields are read from the same object.
            get { return this; }
        }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
