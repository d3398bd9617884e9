using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Localization = Torlatec.ClientTools.Localization;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
#if !SILVERLIGHT
using Newtonsoft.Json;
#endif
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class DCTransText
    {
        public static string Account { get { return Localization.lookup("Account"); } }
        public static string DAccount { get { return Localization.lookup("DAccount"); } }
        public static string CAccount { get { return Localization.lookup("CAccount"); } }
        public static string InvoiceAmount { get { return Localization.lookup("InvoiceAmount"); } }
        public static string Remaining { get { return Localization.lookup("Remaining"); } }
        public static string RemainingCur { get { return Localization.lookup("RemainingCur"); } }
        public static string CashDiscount { get { return Localization.lookup("CashDiscount"); } }
        public static string CashDiscountDate { get { return Localization.lookup("CashDiscountDate"); } }
        public static string DueDate { get { return Localization.lookup("DueDate"); } }
        public static string GraceDate { get { return Localization.lookup("GraceDate"); } }
        public static string PaymentCode { get { return Localization.lookup("PaymentCode"); } }
        public static string Comment { get { return Localization.lookup("Comment"); } }
        public static string LastInterest { get { return Localization.lookup("LastInterest"); } }
        public static string CollectionsLetters { get { return Localization.lookup("CollectionsLetters"); } }
        public static string LastCollectionLetter { get { return Localization.lookup("LastCollectionLetter"); } }
        public static string VatAmount { get { return Localization.lookup("VATamount"); } }
        public static string SettlementType { get { return Localization.lookup("SettlementType"); } }
        public static string SettleAmount { get { return Localization.lookup("SettleAmount"); } }
        public static string PaymentAmount { get { return Localization.lookup("PaymentAmount"); } }
        public static string FeeAmount { get { return Localization.lookup("FeeAmount"); } }
        public static string Paid { get { return Localization.lookup("Paid"); } }
        public static string OnHold { get { return Localization.lookup("OnHold"); } }
        public static string SendToCollection { get { return Localization.lookup("Collection"); } }
        public static string ExchangeRegulated { get { return Localization.lookup("ExchangeRegulated"); } }
        public static string PaymentDate { get { return Localization.lookup("PaymentDate"); } }
        public static string Message { get { return Localization.lookup("Message"); } }
        public static string PaymentRefId { get { return Localization.lookup("PaymentReferenceId"); } }
        public static string MergePaymId { get { return Localization.lookup("MergePayments"); } }
        public static string StatusInfo { get { return Localization.lookup("StatusInfo"); } }
        public static string PaymentStatus { get { return Localization.lookup("PaymentStatus"); } }
        public static string PartialPaymentAmount { get { return Localization.lookup("PartialPayment"); } }
        public static string VatOfCashDiscount { get { return Localization.lookup("VATAmount") + " (" + Localization.lookup("CashDiscount") + ")"; } }
        public static string TransactionText { get { return Localization.lookup("TransactionText"); } }
        public static string SystemInfo { get { return Localization.lookup("SystemInfo"); } }
        public static string PaymentEndToEndId { get { return Localization.lookup("PaymentEndToEndId"); } }
        public static string PaymentCharge { get { return Localization.lookup("PaymentCharge"); } }
        public static string AllowReplacement { get { return Localization.lookup("AllowReplacement"); } }
        public static string MobilePayLink { get { return Localization.lookup("MobilePayLink"); } }
        public static string ViewInvoiceLink { get { return Localization.lookup("InvoiceLink"); } }
        public static string FromCreditor { get { return Localization.lookup("FromCreditor"); } }
        public static string FromDebtor { get { return Localization.lookup("FromDebtor"); } }
        public static string OverDue { get { return Localization.lookup("OverDue"); } }
        public static string OverDueCur { get { return Localization.lookup("OverDueCur"); } }        
        public static string IsDCInvoice { get { return Localization.lookup("IsDCInvoice"); } }
        public static string LastNotice { get { return Localization.lookup("LastNotice"); } }
        public static string NewNotice { get { return string.Format(Localization.lookup("NewObj"), Localization.lookup("Notice")); } }
        public static string RegulatoryReportingCode { get { return Localization.lookup("RegulatoryReporting") + " " + Localization.lookup("Code").ToLower(); } }
        public static string RegulatoryReportingText { get { return Localization.lookup("RegulatoryReporting") + " " + Localization.lookup("Text").ToLower(); } }
        public static string NotificationText { get { return Localization.lookup("NotificationText"); } }
        public static string PartialSettlement { get { return Localization.lookup("PartialSettlement"); } }
        public static string AllowApproval { get { return Localization.lookup("AllowApproval"); } }
    }
    public class DCTransOpenSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            DCTransOpen x = (DCTransOpen)_x;
            DCTransOpen y = (DCTransOpen)_y;

            var res = DateTime.Compare(x._DueDate, y._DueDate);  
            if (res != 0)
                return res;
            
            res = x.Trans._Voucher - y.Trans._Voucher;
            if (res != 0)
                return res;

            return string.Compare(x.Trans._Account, y.Trans._Account);
        }
    }
}
namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "OpenTrans", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class CreditorTransOpenClient : DCTransOpenClient, global::Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
    {
        public System.Type BaseEntityType() { return typeof(global::Torlatec.DataModel.CreditorTransOpen); } 
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Display(Name = "CAccount", ResourceType = typeof(DCTransText)), Key]
        public string Account { get { return Trans._Account; } }
        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Creditor), Account); } }
        [AppEnum(EnumName = "PaymentMethod")]
        [Display(Name = "PayType", ResourceType = typeof(DCAccountText))]
        public string PaymentMethod { get { return AppEnums.PaymentMethod.ToString((int)_PaymentMethod); } set { if (value == null) return; _PaymentMethod = (PaymentTypes)AppEnums.PaymentMethod.IndexOf(value); NotifyPropertyChanged("PaymentMethod"); } }
        [StringLength(50), Display(Name = "PaymentId", ResourceType = typeof(DCAccountText))]
        public string PaymentId { get { return _PaymentId; } set { _PaymentId = value; NotifyPropertyChanged("PaymentId"); } }
        [StringLength(11), Display(Name = "SWIFT")]
        public string SWIFT { get { return _SWIFT; } set { _SWIFT = value; NotifyPropertyChanged("SWIFT"); } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount { get { return Trans._DeliveryAccount; } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLVat), CacheFilter = typeof(VatBuySQLCacheFilter))]
        [Display(Name = "Vat", ResourceType = typeof(GLTableText))]
        public string Vat { get { return _Vat; } set { _Vat = value; NotifyPropertyChanged("Vat"); } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CreditorPaymentFormat))]
        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentFormat { get { return _PaymentFormat; } set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); } }
        [Display(Name = "UsedCachDiscount", ResourceType = typeof(GLDailyJournalLineText))]
        public double UsedCashDiscount { get { return _UsedCashDiscount; } set { _UsedCashDiscount = value; NotifyPropertyChanged("UsedCashDiscount"); } }
        [Display(Name = "FromDebtor", ResourceType = typeof(DCTransText)), NoSQL]
        public bool FromDebtor { get { return !Trans._FromCreditor && Creditor?._D2CAccount != null; } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public CreditorClient Creditor { get { return ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Torlatec.DataModel.Creditor), Account); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public CreditorClient DeliveryAccountRef { get { return ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Torlatec.DataModel.Creditor), DeliveryAccount); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public CreditorPaymentFormatClient PaymentFormatRef { get { return ClientHelper.GetRefClient<CreditorPaymentFormatClient>(CompanyId, typeof(Torlatec.DataModel.CreditorPaymentFormat), _PaymentFormat); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public CreditorOrderClient Order { get { return _OrderNumber == 0 ? null : ClientHelper.GetRefClient<CreditorOrderClient>(CompanyId, typeof(Torlatec.DataModel.CreditorOrder), NumberConvert.ToString(_OrderNumber)); } }

        [Reporting, Newtonsoft.Json.JsonIgnore]
        public CreditorInvoiceClient InvoiceRef { get { return CreditorTransClient._InvoiceRef(Trans); } }
        public override byte __DCType() { return 2; }
    }
    [ClientTable(LabelKey = "OpenTrans", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class DebtorTransOpenClient : DCTransOpenClient, global::Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
    {
        public class transSort : System.Collections.Generic.IComparer<Torlatec.ClientTools.DataModel.DebtorTransOpenClient>
        {
            public int Compare(DebtorTransOpenClient x, DebtorTransOpenClient y)
            {
                var res = string.Compare(x.Account, y.Account);
                if (res != 0)
                    return res;

                res = ((int)x._Code) - (int)(y._Code);
                if (res != 0)
                    return res;

                return DateTime.Compare(x.Date, y.Date);
            }
        }
        public System.Type BaseEntityType() { return typeof(global::Torlatec.DataModel.DebtorTransOpen); } 
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCTransText)), Key]
        public string Account { get { return Trans._Account; } }
        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), Account); } }        
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DeliveryAccount", ResourceType = typeof(DCOrderText))]
        public string DeliveryAccount { get { return Trans._DeliveryAccount; } }
        [Display(Name = "DateSent", ResourceType = typeof(DCInvoiceText))]
        public DateTime SendTime { get { return _SendTime == DateTime.MinValue ? DateTime.MinValue : _SendTime.ToLocalTime(); } set { if (value != DateTime.MinValue) _SendTime = value.ToUniversalTime(); else _SendTime = DateTime.MinValue; NotifyPropertyChanged("SendTime"); } }
        [StringLength(1000), Display(Name = "StatusInfo", ResourceType = typeof(DCTransText))]
        public string StatusInfo { get { return _StatusInfo; } set { _StatusInfo = value; NotifyPropertyChanged("StatusInfo"); } }
        [AppEnum(EnumName = "PaymentStatus")]
        [Display(Name = "PaymentStatus", ResourceType = typeof(DCTransText))]
        public string PaymentStatus { get { return AppEnums.PaymentStatus.ToString((int)_PaymentStatus); } set { var n = (PaymentStatusLevel)AppEnums.PaymentStatus.IndexOf(value); if (n != _PaymentStatus) { _PaymentStatus = n; NotifyPropertyChanged("PaymentStatus"); } } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLVat), CacheFilter = typeof(VatSalesSQLCacheFilter))]
        [Display(Name = "Vat", ResourceType = typeof(GLTableText))]
        public string Vat { get { return _Vat; } set { _Vat = value; NotifyPropertyChanged("Vat"); } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorPaymentFormat))]
        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentFormat { get { return _PaymentFormat; } set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); } }
        [Display(Name = "CollectionsLetters", ResourceType = typeof(DCTransText))]
        public int CollectionsLetters { get { return _CollectionsLetters; } set { _CollectionsLetters = (byte)value; NotifyPropertyChanged("CollectionsLetters"); } }
        [Display(Name = "LastInterest", ResourceType = typeof(DCTransText))]
        public DateTime LastInterest { get { return _LastInterest; } set { _LastInterest = value; NotifyPropertyChanged("LastInterest"); } }
        [Display(Name = "LastCollectionLetter", ResourceType = typeof(DCTransText))]
        public DateTime LastCollectionLetter { get { return _LastCollectionLetter; } set { _LastCollectionLetter = value; NotifyPropertyChanged("LastCollectionLetter"); } }

        [Display(Name = "ViewInvoiceLink", ResourceType = typeof(DCTransText))]
        public string ViewInvoiceLink { get { return Trans._ViewInvoiceLink(); } }

        [Display(Name = "MobilePayLink", ResourceType = typeof(DCTransText))]
        public string MobilePayLink { get { return Trans._MobilePayLink(); } }

        [Display(Name = "FromCreditor", ResourceType = typeof(DCTransText))]
        public bool FromCreditor { get { return Trans._FromCreditor; } }

        [AppEnum(EnumName = "DebtorEmailType")]
        [Display(Name = "LastNotice", ResourceType = typeof(DCTransText))]
        public string LastCollectionsLetterCode { get { return _LastCollectionsLetterCode == 0 ? null : AppEnums.DebtorEmailType.ToString((int)_LastCollectionsLetterCode); } set { _LastCollectionsLetterCode = (DebtorEmailType)AppEnums.DebtorEmailType.IndexOf(value); NotifyPropertyChanged("LastCollectionsLetterCode"); } }
		[Display(Name = "FeeAmount", ResourceType = typeof(DCTransText))]
        public double FeeAmount { get { return _FeeAmount; } set { if (_FeeAmount == value) return; _FeeAmount = value; NotifyPropertyChanged("FeeAmount"); } }

        [Display(Name = "PaymentCharge", ResourceType = typeof(DCTransText))]
        public double PaymentCharge { get { return _PaymentCharge; } set { if (_PaymentCharge == value) return; _PaymentCharge = value; NotifyPropertyChanged("PaymentCharge"); } }

        [AppEnum(EnumName = "DebtorEmailType")]
        [Display(Name = "NewNotice", ResourceType = typeof(DCTransText))]
        public string Code { get { return _Code == 0 ? null : AppEnums.DebtorEmailType.ToString((int)_Code); } set { if (value == null) { if (_Code == 0) return; _Code = DebtorEmailType.Invoice; } else _Code = (DebtorEmailType)AppEnums.DebtorEmailType.IndexOf(value); NotifyPropertyChanged("Code"); } }

        [Reporting, Newtonsoft.Json.JsonIgnore]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), Account); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public DebtorClient DeliveryAccountRef { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), DeliveryAccount); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public DebtorOrderClient Order { get { return _OrderNumber == 0 ? null : ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrder), NumberConvert.ToString(_OrderNumber)); } }
        [Reporting, Newtonsoft.Json.JsonIgnore]
        public DebtorInvoiceClient InvoiceRef { get { return DebtorTransClient._InvoiceRef(Trans); } }

        public override byte __DCType() { return 1; }
    }
}
