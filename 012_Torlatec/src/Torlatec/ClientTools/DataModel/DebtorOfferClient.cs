/*
 * Client-side view of a debtor sales offer that extends DebtorOffer with bindable properties
 * described by display, key and foreign-key attributes. Setters write the inherited backing fields
 * and raise NotifyPropertyChanged so bound views refresh, and the Account setter also raises Name
 * and calls RefreshBalance. Read-only NoSQL properties such as balances, credit limit, country and
 * e-mail are computed on every read by looking up the debtor through ClientHelper with CompanyId
 * and _DCAccount. Margin figures derive from SalesValue and _CostValue, with SalesExVat applied
 * first when prices include VAT. Properties marked JsonIgnore and Reporting resolve related client
 * records on demand.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using ZenmeTor.DebtorCreditor;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Offers")]
    public class DebtorOfferClient : DebtorOffer, TorlatecChildEntity
    {
        /// <summary>
        /// The display key is the computed Name, so it follows whichever of the one-time debtor,
        /// the account or the prospect Name resolves to.
        /// </summary>
        override public string KeyName { get { return Name; } }
        /// <summary>
        /// Names the business-key property as a string, so it must match the OfferNumber property
        /// name exactly.
        /// </summary>
        override public string PropertyOfKeyStr { get { return "OfferNumber"; } }
        /// <summary>
        /// Read-only key taken from the inherited RowId, alongside OfferNumber, which is also
        /// marked as a key.
        /// </summary>
        [Key, NoSQL]
        public int PrimaryKeyId { get { return RowId; } }

        /// <summary>
        /// Gets or sets the offer number of the order. This key is unique inside Torlatec.
        /// </summary>
        /// <value>The order number.</value>
        [DisplayAttribute(Name = "OfferNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public int OfferNumber
        {
            get { return _OrderNumber; }
            // Offer number and order number share the inherited _OrderNumber field.
            set { _OrderNumber = value; NotifyPropertyChanged("OfferNumber"); }
        }

        /// <summary>
        /// Gets or sets the debtor account number.
        /// </summary>
        /// <value>The debtor account number.</value>
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [DisplayAttribute(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account
        {
            get { return _DCAccount; }
            // Name is computed from _DCAccount, so its change is raised as well, and
            // RefreshBalance runs after both notifications.
            set { _DCAccount = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("Name"); RefreshBalance(); }
        }

        /// <summary>
        /// Gets the account name of the debtor.
        /// </summary>
        /// <value>The debtor name.</value>
        [DisplayAttribute(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            get
            {
                // A one-time debtor, when set, takes precedence over both the account and the
                // prospect.
                if (_OneTimeDC == null)
                {
                    // The account wins over the prospect, and a prospect value of 0 counts as
                    // none, so with neither set the name is null.
                    if (_DCAccount != null)
                        return ClientHelper.GetName(CompanyId, typeof(Debtor), _DCAccount);
                    else if (_Prospect != 0)
                        return ClientHelper.GetName(CompanyId, typeof(CrmProspect), _Prospect);
                    else
                        return null;
                }
                return _OneTimeDC._Name;
            }
        }

        /// <summary>
        /// Gets or sets whether the prices are shown including VAT.
        /// </summary>
        /// <value><c>true</c> if [prices incl vat]; otherwise, <c>false</c>.</value>
        [DisplayAttribute(Name = "PricesInclVat", ResourceType = typeof(DCAccountText))]
        public bool PricesInclVat
        {
            get { return _PricesInclVat; }
            set { _PricesInclVat = value; NotifyPropertyChanged("PricesInclVat"); }
        }

        /// <summary>
        /// Gets or sets the sales order group. Refer to the DebtorOrderGroup table.
        /// </summary>
        /// <value>The group.</value>
        [ForeignKey(ForeignKeyTable = typeof(DebtorOrderGroup))]
        [DisplayAttribute(Name = "Group", ResourceType = typeof(DCOrderText))]
        public string Group
        {
            get { return _Group; }
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }

        /// <summary>
        /// Gets the sales group name.
        /// </summary>
        /// <value>The name of the group.</value>
        [DisplayAttribute(Name = "GroupName", ResourceType = typeof(DCOrderGroupText))]
        [NoSQL]
        public string GroupName { get { return ClientHelper.GetName(CompanyId, typeof(DebtorOrderGroup), _Group); } }

        /// <summary>
        /// Gets the current balance.
        /// </summary>
        /// <value>The current balance.</value>
        [DisplayAttribute(Name = "CurBalance", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double CurBalance
        {
            get
            {
                // The debtor is looked up again on every read, and this class caches nothing.
                var da = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (da != null)
                {
                    // A DCAccount exposes the balance directly, while any other reference type is
                    // read by property name and divided by 100, so 12345 gives 123.45.
                    if (da is DCAccount) return ((DCAccount)da)._CurBalance;
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "CurBalance")) / 100d;
                }
                // Without a debtor reference the balance reads as 0 rather than failing.
                return 0d;
            }
        }

        /// <summary>
        /// Gets the overdue balance.
        /// </summary>
        /// <value>The overdue balance.</value>
        [DisplayAttribute(Name = "Overdue", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double Overdue
        {
            get
            {
                var da = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (da != null)
                {
                    // Same two-way read as CurBalance: a direct field on DCAccount, otherwise the
                    // named property divided by 100.
                    if (da is DCAccount) return ((DCAccount)da)._Overdue;
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "Overdue")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Gets the debtor.
        /// </summary>
        /// <value>The debtor ref.</value>
        [JsonIgnore, Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _DCAccount); } }

        /// <summary>
        /// Gets the maximum credit.
        /// </summary>
        /// <value>The credit max.</value>
        [DisplayAttribute(Name = "CreditMax", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double CreditMax
        {
            get
            {
                var da = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (da != null)
                {
                    if (da is DCAccount) return ((DCAccount)da)._CreditMax;
                    // Without a debtor reference the credit limit reads as 0.
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "CreditMax")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Falls back to _OrderTotal when _SalesValue is exactly 0, so an offer with no separate
        /// sales value shows its order total instead.
        /// </summary>
        [DisplayAttribute(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue { get { return _SalesValue == 0d ? _OrderTotal : _SalesValue; } }

        [DisplayAttribute(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin
        {
            get
            {
                // With VAT-inclusive prices the sales value goes through SalesExVat before the
                // cost is subtracted.
                if (!_PricesInclVat)
                    return this.SalesValue - _CostValue;
                else
                    return this.SalesExVat(this.SalesValue) - _CostValue;
            }
        }

        [DisplayAttribute(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio
        {
            get
            {
                // Worked example: sales 200 and cost 150 give (50 * 100) / 200 = 25.00, and a zero
                // sales value returns 0 instead of dividing by zero.
                double salesValue = _PricesInclVat ? this.SalesExVat(this.SalesValue) : this.SalesValue;
                return (salesValue == 0d) ? 0d : Math.Round((salesValue - _CostValue) * 100d / salesValue, 2);
            }
        }

        [DisplayAttribute(Name = "InvoiceEmail", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public string InvoiceEmail
        {
            get
            {
                // Only a DCAccount reference is used here, because the as-cast turns any other
                // type into null.
                var debtor = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount) as DCAccount;
                // The invoice e-mail is preferred, and the contact e-mail is used when it is null.
                return debtor != null ? debtor._InvoiceEmail ?? debtor._ContactEmail : null;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(DebtorLayoutGroup))]
        [DisplayAttribute(Name = "LayoutGroup", ResourceType = typeof(DCAccountText))]
        public string LayoutGroup { get { return _LayoutGroup; } set { _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); } }

        [DisplayAttribute(Name = "Country", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public CountryCode Country
        {
            get
            {
                var da = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (da != null)
                {
                    if (da is DCAccount) return ((DCAccount)da)._Country;
                    // Other reference types are read by property name and cast straight to
                    // CountryCode.
                    return (CountryCode)ClientHelper.GetProperty(da, "Country");
                }
                // Without a debtor the country is CountryCode.Unknown, and that is the value
                // CountryName receives.
                return CountryCode.Unknown;
            }
        }

        [DisplayAttribute(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName
        {
            get
            {
                return Torlatec.ClientTools.Util.UtilFunctions.CountryName(this.Country);
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPriceList))]
        [DisplayAttribute(Name = "PriceList", ResourceType = typeof(InvPriceListClientText))]
        public string PriceList
        {
            get { return _PriceList; }
            set { _PriceList = value; NotifyPropertyChanged("PriceList"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [DisplayAttribute(Name = "InvoiceAccount", ResourceType = typeof(DCAccountText))]
        public string InvoiceAccount { get { return _InvoiceAccount; } set { _InvoiceAccount = value; NotifyPropertyChanged("InvoiceAccount"); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorOrder))]
        [DisplayAttribute(Name = "SalesOrder", ResourceType = typeof(DCOrderText))]
        public string RelatedOrder 
        { 
            // A value of 0 means no related order and is shown as null, otherwise the number is
            // formatted as text for the foreign-key lookup.
            get { return _RelatedOrder != 0 ? NumberConvert.ToString(_RelatedOrder) : null; }
            // The text is converted back with NumberConvert.ToInt and cast to int before being
            // stored.
            set { _RelatedOrder = (int)NumberConvert.ToInt(value); NotifyPropertyChanged("RelatedOrder"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [DisplayAttribute(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        /// <summary>
        /// The getter never returns null: if _OneTimeDC is unset or not a DebtorClient, a new empty
        /// DebtorClient is returned without being stored, so changes to it persist only if it is
        /// assigned back through the setter.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public DebtorClient OneTimeDebtor { get { return _OneTimeDC != null && ((_OneTimeDC as DebtorClient) != null) ? (DebtorClient)_OneTimeDC : new DebtorClient(); } set { _OneTimeDC = value; NotifyPropertyChanged("OneTimeDebtor"); } }

        /// <summary>
        /// DateTime.MinValue stands for "not printed" and is returned unchanged, while any other
        /// _ConfirmPrinted value is converted to local time.
        /// </summary>
        [DisplayAttribute(Name = "OfferPrinted", ResourceType = typeof(DCOrderText))]
        public DateTime OfferPrinted { get { return _ConfirmPrinted != DateTime.MinValue ? _ConfirmPrinted.ToLocalTime() : DateTime.MinValue; } }

        /// <summary>
        /// Offer lines and invoices are held through getRef and setRef, each getter and setter
        /// using the same index, and each getter casts the stored content to the client type.
        /// </summary>
        public IEnumerable<DebtorOfferLineClient> OfferLines { get { return (IEnumerable<DebtorOfferLineClient>)this.getRef(4); } set { this.setRef(value, 4); } }
        public IEnumerable<DebtorInvoiceClient> Invoices { get { return (IEnumerable<DebtorInvoiceClient>)this.getRef(5); } set { this.setRef(value, 5); } }

        [JsonIgnore]
        [Reporting]
        public DebtorClient InvoiceAccountRef { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _InvoiceAccount); } }
        [JsonIgnore]
        [Reporting]
        public DebtorLayoutGroupClient Layout { get { return ClientHelper.GetRefClient<DebtorLayoutGroupClient>(CompanyId, typeof(DebtorLayoutGroup), _LayoutGroup); } }
        [JsonIgnore]
        [Reporting]
        public DebtorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<DebtorOrderGroupClient>(CompanyId, typeof(DebtorOrderGroup), _Group); } }
        /// <summary>
        /// The related order is looked up by its number converted to text through
        /// NumberConvert.ToStringNull.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public DebtorOrderClient RelatedOrderRef { get { return ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(DebtorOrder), NumberConvert.ToStringNull(_RelatedOrder)); } }
    }
}
