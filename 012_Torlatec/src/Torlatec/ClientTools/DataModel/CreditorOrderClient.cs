/*
 * Wraps a stored creditor order row so that it can be bound and edited on the client. Most setters
 * write the inherited backing field and then raise PropertyChanged. Setters that feed a derived
 * value also notify it: Account refreshes Name, and Group refreshes GroupName. Read-only lookups
 * such as Name, GroupName, Country, the balances and the *Ref properties call ClientHelper with
 * CompanyId and a stored key (_DCAccount, _InvoiceAccount, _Group or _RelatedOrder), so their
 * results follow whatever that helper resolves. Lines and Invoices keep their collections in
 * reference slots 4 and 5 through getRef and setRef.
 */
using System;
using System.Collections.Generic;
#nullable enable

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// CurBalance, Overdue and CreditMax read the resolved account directly when it is a DCAccount,
    /// and otherwise fetch the named property, convert it to long and divide: a raw 12345 becomes
    /// -123.45 for CurBalance and Overdue, and 123.45 for CreditMax. On the DCAccount path
    /// CurBalance and Overdue are negated too, and all three return 0 when no account is found.
    /// Country likewise falls back to CountryCode.Unknown. PaymentMethod stores the IndexOf
    /// position of the text, cast to byte, and ignores a null value. RelatedOrder shows 0 as null.
    /// PurchaseValue uses _SalesValue unless it is 0, in which case it uses _OrderTotal: with 0 and
    /// 250 it gives 250.
    /// </summary>
    [ClientTable(LabelKey="CreditorOrders")]
    public class CreditorOrderClient : Torlatec.DataModel.CreditorOrder, Torlatec.Common.TorlatecChildEntity, System.ComponentModel.INotifyPropertyChanged
    {
        /// <inheritdoc/>
        public override string KeyName { get { return Name; }}

        /// <inheritdoc/>
        [System.ComponentModel.DataAnnotations.Key]
        [Torlatec.Common.NoSQL]
        public int PrimaryKeyId { get { return RowId; } }

        /// <summary>
        /// Account
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.Creditor))][global::System.ComponentModel.DataAnnotations.Display(Name = "CAccount", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))][global::System.ComponentModel.DataAnnotations.Required]
        public new string Account { get { return _DCAccount; } set { _DCAccount = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged(nameof(Name)); } }
        /// <summary>
        /// Account name
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Name), ResourceType = typeof(Torlatec.ClientTools.DataModel.GLTableText))]
        public string? Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); } }
        /// <summary>
        /// Order prices are incl. vat
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(PricesInclVat), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public new bool PricesInclVat { get { return _PricesInclVat; } set{ _PricesInclVat = value; NotifyPropertyChanged("PricesInclVat"); } }
        /// <summary>
        /// Order Group
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CreditorOrderGroup))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Group), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new string? Group { get { return _Group; } set{_Group=value;NotifyPropertyChanged("Group");NotifyPropertyChanged(nameof(GroupName));} }
        /// <summary>
        /// Order group name
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(GroupName), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderGroupText))]
        public string? GroupName { get { return ClientHelper.GetNameKey(CompanyId, typeof(Torlatec.DataModel.CreditorOrderGroup), _Group); } }
        /// <summary>
        /// Lines
        /// </summary>
        public System.Collections.Generic.IEnumerable<CreditorOrderLineClient>? Lines { get { return (System.Collections.Generic.IEnumerable<CreditorOrderLineClient>?)this.getRef(4); } set { this.setRef(value, 4); } }
        /// <summary>
        /// Related Invoices
        /// </summary>
        public System.Collections.Generic.IEnumerable<CreditorInvoiceClient>? Invoices { get { return (System.Collections.Generic.IEnumerable<CreditorInvoiceClient>?)this.getRef(5); } set { this.setRef(value, 5); } }
        /// <summary>
        /// Payment type
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "PayType", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        [AppEnum(EnumName="PaymentMethod")]
        public new string PaymentMethod { get {return AppEnums.PaymentMethod.ToString((int)_PaymentMethod);} set { if (value != null) {_PaymentMethod = (Torlatec.DataModel.PaymentTypes)(byte)AppEnums.PaymentMethod.IndexOf(value);NotifyPropertyChanged("PaymentMethod");} } }
        /// <summary>
        /// Cash discount date
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(CashDiscountDate), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCTransText))]
        public new DateTime CashDiscountDate { get { return _CashDiscountDate; } set{ _CashDiscountDate = value; NotifyPropertyChanged("CashDiscountDate"); } }
        /// <summary>
        /// Cash discount (%)
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(CashDiscount), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new double CashDiscount { get { return _CachDiscount; } set{ _CachDiscount = value; NotifyPropertyChanged("CashDiscount"); } }
        /// <summary>
        /// Payment ID
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(PaymentId), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))][global::System.ComponentModel.DataAnnotations.StringLength(50)]
        public new string? PaymentId { get { return _PaymentId; } set{ _PaymentId = value; NotifyPropertyChanged("PaymentId"); } }
        /// <summary>
        /// Invoice amount
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(InvoiceAmount), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new double InvoiceAmount { get { return _InvoiceAmount; } set{ _InvoiceAmount = value; NotifyPropertyChanged("InvoiceAmount"); } }
        /// <summary>
        /// Order or Invoice number
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(InvoiceNumber), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new string? InvoiceNumber { get { return _InvoiceNumber; } set{ _InvoiceNumber = value; NotifyPropertyChanged("InvoiceNumber"); } }
        /// <summary>
        /// Date requisition printed
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(RequisitionPrinted), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new DateTime RequisitionPrinted { get{ if (_ConfirmPrinted == DateTime.MinValue) return DateTime.MinValue; return _ConfirmPrinted.ToLocalTime(); } }
        /// <summary>
        /// Date purchase order printed
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "PurchaseOrderPrinted", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new DateTime PicklistPrinted { get{ if (_PicklistPrinted == DateTime.MinValue) return DateTime.MinValue; return _PicklistPrinted.ToLocalTime(); } }
        /// <summary>
        /// Account country
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Torlatec.ClientTools.DataModel.DCAccountText.Country), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public Torlatec.Common.CountryCode Country { get { var dcAccountRef = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); if (dcAccountRef != null) {var obj = dcAccountRef as Torlatec.DataModel.DCAccount; return obj == null ? (Torlatec.Common.CountryCode)ClientHelper.GetProperty(dcAccountRef, "Country") : obj._Country; } return Torlatec.Common.CountryCode.Unknown; } }
        /// <summary>
        /// Name of the account country
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Torlatec.ClientTools.DataModel.DCAccountText.CountryName), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public string CountryName { get { return Torlatec.ClientTools.Util.UtilFunctions.CountryName(Country); } }
        /// <summary>
        /// Price list
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CreditorPriceList))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(PriceList), ResourceType = typeof(Torlatec.ClientTools.DataModel.InvPriceListClientText))]
        public new string? PriceList { get { return _PriceList; } set{ _PriceList = value; NotifyPropertyChanged("PriceList"); } }
        /// <summary>
        /// Invoice account
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.Creditor))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(InvoiceAccount), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public new string? InvoiceAccount { get { return _InvoiceAccount; } set{ _InvoiceAccount = value; NotifyPropertyChanged("InvoiceAccount"); } }
        /// <summary>
        /// Purchase number
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "PurchaseNumber", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))][global::System.ComponentModel.DataAnnotations.Key]
        public new int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }
        /// <summary>
        /// Sales order
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.DebtorOrder))][global::System.ComponentModel.DataAnnotations.Display(Name = "SalesOrder", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public string? RelatedOrder { get{ if ( _RelatedOrder != 0) return Torlatec.Common.Utility.NumberConvert.ToString(_RelatedOrder); return null;} set{ _RelatedOrder = (int)Torlatec.Common.Utility.NumberConvert.ToInt(value); NotifyPropertyChanged("RelatedOrder"); } }
        /// <summary>
        /// Layout group
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CreditorLayoutGroup))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(LayoutGroup), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public new string? LayoutGroup { get { return _LayoutGroup; } set{ _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); } }
        /// <summary>
        /// Qty received
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "QtyReceived", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public new double ProducedQty {get{ return _ProducedQty; }}
        /// <summary>
        /// Vat amount in purchase currency
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(EnteredVatAmount), ResourceType = typeof(Torlatec.ClientTools.DataModel.GLDailyJournalText))]
        public double EnteredVatAmount {get{ return _EnteredVatAmount; } set{ _EnteredVatAmount = value; NotifyPropertyChanged("EnteredVatAmount"); }}
        /// <summary>
        /// Assign this to create Order with not registered creditor
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CreditorClient? OneTimeCreditor { get { return _OneTimeDC as Torlatec.ClientTools.DataModel.CreditorClient;} set { _OneTimeDC = value; NotifyPropertyChanged("OneTimeCreditor"); } }
        /// <summary>
        /// Balance
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Torlatec.DataModel.Creditor.CurBalance), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public double CurBalance { get { var dcAccountRef = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); if (dcAccountRef != null) {var obj = dcAccountRef as Torlatec.DataModel.DCAccount; return obj == null ? System.Convert.ToInt64(ClientHelper.GetProperty(dcAccountRef, "CurBalance")) / -100d : -obj._CurBalance; } return 0;} }
        /// <summary>
        /// Overdue Balance
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Torlatec.DataModel.Creditor.Overdue), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public double Overdue { get { var dcAccountRef = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); if (dcAccountRef != null) {var obj = dcAccountRef as Torlatec.DataModel.DCAccount; return obj == null ? System.Convert.ToInt64(ClientHelper.GetProperty(dcAccountRef, "Overdue")) / -100d : -obj._Overdue; } return 0;} }
        /// <summary>
        /// Credit limit
        /// </summary>
        [Torlatec.Common.NoSQL][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(Torlatec.DataModel.Creditor.CreditMax), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCAccountText))]
        public double CreditMax { get { var dcAccountRef = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); if (dcAccountRef != null) {var obj = dcAccountRef as Torlatec.DataModel.DCAccount; return obj == null ? System.Convert.ToInt64(ClientHelper.GetProperty(dcAccountRef, "CreditMax")) / 100d : obj._CreditMax; } return 0;} }
        /// <summary>
        /// Purchase value
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = nameof(PurchaseValue), ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))]
        public double PurchaseValue {get{ return _SalesValue == 0 ? _OrderTotal : _SalesValue; }}
        /// <summary>
        /// Account to post purchase too
        /// </summary>
        [global::System.ComponentModel.DataAnnotations.Display(Name = "CostAccount", ResourceType = typeof(Torlatec.ClientTools.DataModel.DCOrderText))][Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.GLAccount))]
        public new string? PostingAccount { get { return _PostingAccount; } set{ _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }
        /// <summary>
        /// Format to use for payment
        /// </summary>
        [Torlatec.Common.ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.CreditorPaymentFormat))][global::System.ComponentModel.DataAnnotations.Display(Name = nameof(PaymentFormat), ResourceType = typeof(Torlatec.ClientTools.DataModel.PaymentFormatText))]
        public new string? PaymentFormat { get{return _PaymentFormat;} set{ _PaymentFormat=value;NotifyPropertyChanged("PaymentFormat");} }
        /// <summary>
        /// Creditor
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CreditorClient? Creditor { get { return ClientHelper.GetRefClient<Torlatec.ClientTools.DataModel.CreditorClient>(CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount); } }
        /// <summary>
        /// Invoice account Reference
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CreditorClient? InvoiceAccountRef { get { return ClientHelper.GetRefClient<Torlatec.ClientTools.DataModel.CreditorClient>(CompanyId, typeof(Torlatec.DataModel.Creditor), _InvoiceAccount); } }
        /// <summary>
        /// Order Group Reference
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CreditorOrderGroupClient? OrderGroupRef { get { return ClientHelper.GetRefClient<Torlatec.ClientTools.DataModel.CreditorOrderGroupClient>(CompanyId, typeof(Torlatec.DataModel.CreditorOrderGroup), _Group); } }
        /// <summary>
        /// Sales order Reference
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.DebtorOrderClient? RelatedOrderRef { get { return ClientHelper.GetRefClient<Torlatec.ClientTools.DataModel.DebtorOrderClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrder), Torlatec.Common.Utility.NumberConvert.ToStringNull(_RelatedOrder)); } }
    }
}
