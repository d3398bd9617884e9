/*
 * Client-side row for a collection-letter log entry. It combines its own stored fields (send time,
 * date, letter code, fee, payment charge, account, open flag) with read-only values forwarded from
 * two linked records, Trans and OpenTran. The constructor points both links at shared empty
 * placeholders, so the forwarding getters return defaults instead of failing until real records
 * are assigned. Properties marked NoSQL are computed or forwarded. Reference properties resolve
 * related clients through ClientHelper by CompanyId and a key. Setters raise PropertyChanged
 * through NotifyPropertyChanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Newtonsoft.Json;
using Torlatec.DataModel;
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Rows of this table may be inserted and deleted through the client, but CanUpdate is false.
    /// </summary>
    [ClientTable(LabelKey = "CollectionLetterLog", CanDelete = true, CanUpdate = false, CanInsert = true)]
    public class DebtorTransCollectClient : DebtorTransCollect, TorlatecBaseEntity
    {
        /// <summary>
        /// These two placeholders are created on the first constructor call and then reused by
        /// every instance. Until Trans or OpenTran is replaced, all such instances point at the
        /// same objects, so a change made through one placeholder shows in the others.
        /// </summary>
        static DebtorTrans empty;
        static DebtorTransOpen emptyOpen;
        /// <summary>
        /// Each link is assigned its placeholder so that properties such as Payment or Overdue can
        /// read Trans and OpenTran right after construction.
        /// </summary>
        public DebtorTransCollectClient()
        {
            if (empty == null)
                empty = new DebtorTrans();
            Trans = empty;
            if (emptyOpen == null)
                emptyOpen = new DebtorTransOpen();
            OpenTran = emptyOpen;
        }
        
        /// <summary>
        /// The key comes from the inherited _TransRowId and has no setter.
        /// </summary>
        [Key]
        public int PrimaryKeyId { get { return _TransRowId; } }

        /// <summary>
        /// DateTime.MinValue marks an unset send time and is returned unchanged. Any other value is
        /// converted to local time on each read.
        /// </summary>
        [Display(Name = "DateSent", ResourceType = typeof(DCInvoiceText))]
        [Key]
        public DateTime SendTime { get { return _SendTime == DateTime.MinValue ? DateTime.MinValue : _SendTime.ToLocalTime(); } }

        [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText)), Key]
        public DateTime Date { get { return _Date; } set { _Date = value; NotifyPropertyChanged("Date"); } }

        /// <summary>
        /// A stored code of 0 reads as null; any other code reads as its DebtorEmailType name. The
        /// setter does the reverse: it takes the name's index from AppEnums.DebtorEmailType.IndexOf
        /// and casts it to the enum.
        /// </summary>
        [Display(Name = "LastNotice", ResourceType = typeof(DCTransText)), AppEnum(EnumName = "DebtorEmailType")]
        public string Code { get { return _Code != 0 ? AppEnums.DebtorEmailType.ToString((int)_Code) : null; } set { _Code = (DebtorEmailType)AppEnums.DebtorEmailType.IndexOf(value); NotifyPropertyChanged("Code"); } }

        [Display(Name = "FeeAmount", ResourceType = typeof(DCTransText))]
        public double FeeAmount { get { return _FeeAmount; } set { _FeeAmount = value; NotifyPropertyChanged("FeeAmount"); } }

        [Display(Name = "PaymentCharge", ResourceType = typeof(DCTransText))]
        public double PaymentCharge { get { return _PaymentCharge; } set { _PaymentCharge = value; NotifyPropertyChanged("PaymentCharge"); } }

        /// <summary>
        /// Name is derived from Account, so the setter raises change notifications for both
        /// properties.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Debtor)), Display(Name = "DAccount", ResourceType = typeof(DCTransText)), Key]
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("Name"); } }
        /// <summary>
        /// Not stored; the name is looked up on each read through ClientHelper.GetName using
        /// CompanyId and the current Account.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Debtor), Account); } }


        /// <summary>
        /// This is read from Trans and shows the placeholder's value until a real transaction is
        /// attached.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Debtor)), Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount { get { return Trans._DeliveryAccount; } }
        


        /// <summary>
        /// This and the following NoSQL properties read OpenTran directly and have no setters.
        /// </summary>
        [NoSQL]
        [Display(Name = "StatusInfo", ResourceType = typeof(DCTransText))]
        public string StatusInfo { get { return OpenTran._StatusInfo; } }

        /// <summary>
        /// The numeric payment status on OpenTran is turned into its PaymentStatus name.
        /// </summary>
        [Display(Name = "PaymentStatus", ResourceType = typeof(DCTransText)), AppEnum(EnumName = "PaymentStatus")]
        [NoSQL]
        public string PaymentStatus { get { return AppEnums.PaymentStatus.ToString((int)OpenTran._PaymentStatus); } }

        [Display(Name = "Vat", ResourceType = typeof(GLTableText)), ForeignKey(ForeignKeyTable = typeof(GLVat), CacheFilter = typeof(VatSalesSQLCacheFilter))]
        [NoSQL]
        public string Vat { get { return OpenTran._Vat; } }

        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText)), ForeignKey(ForeignKeyTable = typeof(DebtorPaymentFormat))]
        [NoSQL]
        public string PaymentFormat { get { return OpenTran._PaymentFormat; } }

        [Display(Name = "CollectionsLetters", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public int CollectionsLetters { get { return OpenTran._CollectionsLetters; } }

        [Display(Name = "LastInterest", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public DateTime LastInterest { get { return OpenTran._LastInterest; } }

        [Display(Name = "LastCollectionLetter", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public DateTime LastCollectionLetter { get { return OpenTran._LastCollectionLetter; } }

        [Display(Name = "FromCreditor", ResourceType = typeof(DCTransText))]
        [NoSQL, JsonIgnore]
        public bool FromCreditor { get { return Trans._FromCreditor; } }

        /// <summary>
        /// Like Code, a zero value maps to null instead of an enum name.
        /// </summary>
        [Display(Name = "LastNotice", ResourceType = typeof(DCTransText)), AppEnum(EnumName = "DebtorEmailType")]
        [NoSQL]
        public string LastCollectionsLetterCode { get { return OpenTran._LastCollectionsLetterCode != 0 ? AppEnums.DebtorEmailType.ToString((int)OpenTran._LastCollectionsLetterCode) : null; } }


        /// <summary>
        /// Open reads this row's own _Open field, not the open-transaction record.
        /// </summary>
        [Display(Name = "Open", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public bool Open { get { return _Open; } }

        /// <summary>
        /// Resolves the debtor client by _Account on each read.
        /// </summary>
        [JsonIgnore, Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _Account); } }
        /// <summary>
        /// An order number of 0 returns null without a lookup. Otherwise the number is converted to
        /// a string and used as the key into DebtorOrder.
        /// </summary>
        [JsonIgnore, Reporting]
        public DebtorOrderClient Order { get {
                return OpenTran._OrderNumber == 0 ? null : ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), NumberConvert.ToString(OpenTran._OrderNumber));
            } }


        [Display(Name = "Remaining", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public double AmountOpen { get { return OpenTran._AmountOpen; } }

        [Display(Name = "RemainingCur", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public double? AmountOpenCur { get { return ClientHelper.DoubleTestNull(OpenTran._AmountOpenCur); } }

        /// <summary>
        /// The full AmountOpen counts as overdue only when a due date is set and falls before
        /// today's date. For example, with AmountOpen 500, a due date of yesterday gives 500, while
        /// a due date of today or an unset (MinValue) due date gives 0.
        /// </summary>
        [Display(Name = "Overdue", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double Overdue { get { return (OpenTran._DueDate != DateTime.MinValue && OpenTran._DueDate < System.DateTime.Now.Date) ? OpenTran._AmountOpen : 0d; } }

        /// <summary>
        /// This uses the same date test as Overdue, but also needs a nonzero currency amount;
        /// otherwise it returns null instead of 0.
        /// </summary>
        [Display(Name = "OverdueCur", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double? OverdueCur { get { return (OpenTran._AmountOpenCur != 0d && OpenTran._DueDate != DateTime.MinValue && OpenTran._DueDate < System.DateTime.Now.Date) ? ClientHelper.DoubleTestNull(OpenTran._AmountOpenCur) : null; } }

        [Display(Name = "CashDiscount", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public double CashDiscount { get { return OpenTran._CashDiscount; } }
        
        [Display(Name = "CashDiscountDate", ResourceType = typeof(DCTransText))]
        public DateTime CashDiscountDate { get { return OpenTran._CashDiscountDate; } }

        [Display(Name = "DueDate", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public DateTime DueDate { get { return OpenTran._DueDate; } }

        [Display(Name = "Paid", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public bool Paid { get { return OpenTran._Paid; } }

        [Display(Name = "OnHold", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public bool OnHold { get { return OpenTran._OnHold; } }

        [Display(Name = "SendToCollection", ResourceType = typeof(DCTransText))]
        [NoSQL]
        public bool SendToCollection { get { return OpenTran._SendToCollection; } }

        /// <summary>
        /// Payment falls back in three steps. First it uses OpenTran._Payment when that is not
        /// null. Next, if Trans._PostType is 1, it returns null. Otherwise it looks up
        /// Trans._Account in the Debtor table when OpenTran.__DCType() is 1, or else in the
        /// Creditor table. It returns that account's _Payment, or null when nothing matching
        /// DCAccount is found.
        /// </summary>
        [Display(Name = "Payment", ResourceType = typeof(PaymentText)), ForeignKey(ForeignKeyTable = typeof(PaymentTerm))]
        public string Payment
        {
            get
            {
                var pmt = OpenTran._Payment;
                if (pmt != null)
                    return pmt;
                if (Trans._PostType == 1)
                    return null;
                var table = OpenTran.__DCType() == 1 ? typeof(Debtor) : typeof(Torlatec.DataModel.Creditor);
                var acc = ClientHelper.GetRef(CompanyId, table, Trans._Account) as DCAccount;
                return acc?._Payment;
            }
        }

        [Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string Text { get { return Trans.TextFormat; } }

        /// <summary>
        /// StringLength(100) is declared, but the property only reads OpenTran._Comment and has no
        /// setter.
        /// </summary>
        [StringLength(100), Display(Name = "Comment", ResourceType = typeof(GLDailyJournalText))]
        public string Comment {
            get { return OpenTran._Comment; }
        }

        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public int Voucher { get { return Trans._Voucher; } }

        /// <summary>
        /// If the transaction's number series exists and has a prefix, the prefix goes before the
        /// converted voucher number. For example, prefix "A" and voucher 17 give "A" followed by
        /// the number text. Without a prefix, only the number text is returned.
        /// </summary>
        [Display(Name = "VoucherPrefix", ResourceType = typeof(GLDailyJournalText))]
        [JsonIgnore, NoSQL]
        public string VoucherX
        {
            get
            {
                var NumberSerie = ClientHelper.GetRef(CompanyId, typeof(NumberSerie), Trans._NumberSerie) as NumberSerie;
                if (NumberSerie != null && NumberSerie._Prefix != null)
                    return NumberSerie._Prefix + NumberConvert.ToString(Voucher);
                return NumberConvert.ToString(Voucher);
            }
        }

        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public long Invoice { get { return Trans._Invoice; } }

        /// <summary>
        /// The alphanumeric invoice text is used when present; otherwise the numeric invoice is
        /// converted with ToStringNull.
        /// </summary>
        [Display(Name = "Invoice", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string InvoiceAN { get { return Trans._InvoiceAN ?? NumberConvert.ToStringNull(Trans._Invoice); } }

        [Display(Name = "TransactionType", ResourceType = typeof(GLDailyJournalText))]
        [AppEnum(EnumName = "DCPostType")]
        [NoSQL]
        public string PostType { get { return AppEnums.DCPostType.ToString(Trans._PostType); } }

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText)), NoSQL]
        public int JournalPostedId { get { return Trans._JournalPostedId; } }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double Amount { get { return Trans._Amount; } }
        /// <summary>
        /// Debit and Credit split Amount by sign. An amount of 250 gives Debit 250 and Credit null.
        /// An amount of -80 gives Debit null and Credit 80. An amount of 0 gives null for both.
        /// </summary>
        [Display(Name = "Debit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL, JsonIgnore]
        public double? Debit { get { return Trans._Amount > 0d ? Trans._Amount : (double?)null; } }
        [Display(Name = "Credit", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL, JsonIgnore]
        public double? Credit { get { return Trans._Amount < 0d ? -Trans._Amount : (double?)null; } }

        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string TransType { get { return Trans._TransType; } }

        /// <summary>
        /// A stored currency of 0 means none and reads as null; any other value is cast to
        /// Currencies.
        /// </summary>
        [Display(Name = "Currency", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public Currencies? Currency { get { return Trans._Currency == 0 ? (Currencies?)null : (Currencies)Trans._Currency; } }
        [Display(Name = "AmountCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public double? AmountCur { get { return ClientHelper.DoubleTestNull(Trans._AmountCur); } }
        /// <summary>
        /// This is the same sign split as Debit and Credit, applied to the currency amount.
        /// </summary>
        [Display(Name = "DebitCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL, JsonIgnore]
        public double? DebitCur { get { return Trans._AmountCur > 0d ? Trans._AmountCur : (double?)null; } }
        [Display(Name = "CreditCur", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL, JsonIgnore]
        public double? CreditCur { get { return Trans._AmountCur < 0d ? -Trans._AmountCur : (double?)null; } }


        [Display(Name = "NumberSerie", ResourceType = typeof(GLDailyJournalText))]
        [NoSQL]
        public string NumberSerie { get { return Trans._NumberSerie; } }

        /// <summary>
        /// Backed by the private isSettled field declared below, and excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsSettled { get { return isSettled; } set { isSettled = value; NotifyPropertyChanged("IsSettled"); } }

        /// <summary>
        /// True whenever Trans carries a nonzero document reference.
        /// </summary>
        [Display(Name = "HasVoucher", ResourceType = typeof(GLDailyJournalText)), NoSQL, JsonIgnore]
        public bool HasVoucher { get { return Trans._DocumentRef != 0; } }

        private bool isSettled;
        [Display(Name = "DocumentRef", ResourceType = typeof(GLDailyJournalLineText)), NoSQL]
        public int DocumentRef { get { return Trans._DocumentRef; } }

        [Display(Name = "PaymentDate", ResourceType = typeof(DCTransText)), NoSQL]
        public DateTime PaymentDate { get { return OpenTran._PaymentDate; } }
        [Display(Name = "PaymentRefId", ResourceType = typeof(DCTransText)), NoSQL]
        public int PaymentRefId { get { return OpenTran._PaymentRefId; } }
        /// <summary>
        /// A reference of 0 stays 0. Otherwise CompanyId is shifted into the upper 32 bits and the
        /// reference is added. For example, CompanyId 5 and reference 12 give 5 × 4294967296 + 12 =
        /// 21474836492.
        /// </summary>
        [Display(Name = "PaymentEndToEndId", ResourceType = typeof(DCTransText)), NoSQL]
        public long PaymentEndToEndId { get { return OpenTran._PaymentRefId == 0 ? OpenTran._PaymentRefId : ((long)CompanyId << 32) + OpenTran._PaymentRefId; } }
        [Display(Name = "Message", ResourceType = typeof(DCTransText)), NoSQL]
        public string Message { get { return OpenTran._Message; } }
        [Display(Name = "PartialPaymentAmount", ResourceType = typeof(DCTransText)), NoSQL]
        public double PartialPaymentAmount { get { return OpenTran._PartialPaymentAmount; } }
        [Display(Name = "VatOfCashDiscount", ResourceType = typeof(DCTransText)), NoSQL]
        public double VatOfCashDiscount { get { return OpenTran._VatOfCashDiscount; } }

        [Display(Name = "YourRef", ResourceType = typeof(DCOrderText)), NoSQL]
        public string YourRef { get { return OpenTran._YourRef; } }
        [Display(Name = "VatAmount", ResourceType = typeof(DCTransText)), NoSQL]
        public double VatAmount { get { return OpenTran._VatAmount; } }
        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText)), NoSQL]
        public int OrderNumber { get { return OpenTran._OrderNumber; } }

        /// <summary>
        /// PaymentGroup is keyed only by OpenTran._Payment and does not use the account fallback
        /// that the Payment property applies.
        /// </summary>
        [JsonIgnore, Reporting]
        public PaymentTermClient PaymentGroup { get { return ClientHelper.GetRefClient<PaymentTermClient>(CompanyId, typeof(PaymentTerm), OpenTran._Payment); } }

        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText)), ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project)), NoSQL]
        public string Project { get { return Trans._Project; } }

        [Display(Name = "IsDCInvoice", ResourceType = typeof(DCTransText)), NoSQL]
        public bool IsDCInvoice { get { return Trans._IsDCInvoice; } }

        [JsonIgnore, Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), Trans._Project); } }

        /// <summary>
        /// The mandate is looked up by the debtor Account, not by any key on the transaction.
        /// </summary>
        [JsonIgnore, Reporting]
        public DebtorPaymentMandateClient MandateRef { get { return ClientHelper.GetRefClient<DebtorPaymentMandateClient>(CompanyId, typeof(DebtorPaymentMandate), Account); } }


        // Code syntax for Notify property
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the row itself, so computed properties can be reached through this member.
        /// </summary>
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Resolves the company client for this row's CompanyId through Global on each read.
        /// </summary>
        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

    }

}
