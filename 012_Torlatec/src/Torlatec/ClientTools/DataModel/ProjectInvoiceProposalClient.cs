/*
 * Client-side view of a project invoice proposal that extends ProjectInvoiceProposal with bindable
 * properties described by display, key and foreign-key attributes. Setters write inherited fields
 * and raise NotifyPropertyChanged, also raising the derived names that depend on the changed
 * field, and the Account setter calls RefreshBalance as well. Debtor balances, credit limit and
 * country are fetched on each read through ClientHelper using CompanyId and _DCAccount. Margin
 * figures are derived from SalesValue and _CostValue, converted through SalesExVat when
 * _PricesInclVat is set. ProjectTotal and ProjectCost expose inherited fields read-only.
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
    [ClientTable(LabelKey = "InvoiceProposal")]
    public class ProjectInvoiceProposalClient : ProjectInvoiceProposal, TorlatecChildEntity
    {
        /// <summary>
        /// The display key is the debtor name, so it changes with the account, and here the name
        /// comes only from _DCAccount.
        /// </summary>
        override public string KeyName { get { return Name; } }
        /// <summary>
        /// Read-only key taken from the inherited RowId, next to OrderNumber as the other key.
        /// </summary>
        [Key, NoSQL]
        public int PrimaryKeyId { get { return RowId; } }
        /// <summary>
        /// Gets or sets the debtor account number.
        /// </summary>
        /// <value>The debtor account number.</value>
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [DisplayAttribute(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        [Required]
        public string Account
        {
            get { return _DCAccount; }
            // Name depends on _DCAccount, so it is raised too, before RefreshBalance runs.
            set { _DCAccount = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("Name"); RefreshBalance();  }
        }

        /// <summary>
        /// Gets the account name of the debtor.
        /// </summary>
        /// <value>The debtor name.</value>
        [DisplayAttribute(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Debtor), _DCAccount); } }

        /// <summary>
        /// Gets or sets the sales order group. Refer to the DebtorOrderGroup table.
        /// </summary>
        /// <value>The group.</value>
        [ForeignKey(ForeignKeyTable = typeof(DebtorOrderGroup))]
        [DisplayAttribute(Name = "Group", ResourceType = typeof(DCOrderText))]
        public string Group
        {
            get { return _Group; }
            // GroupName is computed from _Group, so it is raised with it and bound views read the
            // new name.
            set { _Group = value; NotifyPropertyChanged("Group"); NotifyPropertyChanged("GroupName"); }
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
                // Fetched on each read with no caching: a DCAccount gives _CurBalance directly,
                // and any other reference is read by property name and divided by 100, so 5000
                // gives 50.00.
                var da = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (da != null)
                {
                    if (da is DCAccount) return ((DCAccount)da)._CurBalance;
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "CurBalance")) / 100d;
                }
                // Without a debtor reference the balance reads as 0.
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
                    // Same lookup as CurBalance, reading the overdue amount, with the same
                    // division by 100 for non-DCAccount references.
                    if (da is DCAccount) return ((DCAccount)da)._Overdue;
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "Overdue")) / 100d;
                }
                return 0d;
            }
        }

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
                    // A DCAccount gives _CreditMax directly, and other references go through the
                    // property read divided by 100.
                    if (da is DCAccount) return ((DCAccount)da)._CreditMax;
                    return Convert.ToInt64(ClientHelper.GetProperty(da, "CreditMax")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Falls back to _OrderTotal whenever _SalesValue is exactly 0.
        /// </summary>
        [DisplayAttribute(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue { get { return _SalesValue == 0d ? _OrderTotal : _SalesValue; } }

        [DisplayAttribute(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin 
        { 
            get 
            {
                // With VAT-inclusive prices, SalesValue goes through SalesExVat before the cost is
                // subtracted, so net sales of 80 and a cost of 60 give a margin of 20.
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
                // Worked example: net sales 80 and cost 60 give 20 * 100 / 80 = 25.00, and zero
                // sales returns 0 to avoid a division by zero.
                double salesValue = _PricesInclVat ? this.SalesExVat(this.SalesValue) : this.SalesValue;
                return (salesValue == 0d) ? 0d : Math.Round((salesValue - _CostValue) * 100d / salesValue, 2);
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
                    // Other reference types are read by property name and cast to CountryCode, and
                    // with no reference the result is CountryCode.Unknown.
                    return (CountryCode)ClientHelper.GetProperty(da, "Country");
                }
                return CountryCode.Unknown;
            }
        }

        [DisplayAttribute(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return Torlatec.ClientTools.Util.UtilFunctions.CountryName(this.Country); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPriceList))]
        [DisplayAttribute(Name = "PriceList", ResourceType = typeof(InvPriceListClientText))]
        public string PriceList
        {
            get { return _PriceList; }
            set { _PriceList = value; NotifyPropertyChanged("PriceList"); }
        }

        [DisplayAttribute(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public int OrderNumber
        {
            // The proposal's business key is kept in the inherited _OrderNumber field.
            get { return _OrderNumber; }
            set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); }
        }

        /// <summary>
        /// ProjectTotal and ProjectCost have no setters and raise no notifications, so they change
        /// only through the inherited fields.
        /// </summary>
        [DisplayAttribute(Name = "ProjectTotal", ResourceType = typeof(DCOrderText))]
        public double ProjectTotal { get { return _ProjectTotal; } }

        [DisplayAttribute(Name = "ProjectCost", ResourceType = typeof(DCOrderText))]
        public double ProjectCost { get { return _ProjectCost; } }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [DisplayAttribute(Name = "InvoiceAccount", ResourceType = typeof(DCAccountText))]
        public string InvoiceAccount { get { return _InvoiceAccount; } set { _InvoiceAccount = value; NotifyPropertyChanged("InvoiceAccount"); } }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [DisplayAttribute(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPaymentFormat))]
        [DisplayAttribute(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentFormat { get { return _PaymentFormat; } set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); } }

        /// <summary>
        /// A null value is ignored, otherwise the text is looked up in the DCPackagingConsumer
        /// names and only index 1 means true, so any other name sets false. The change is raised
        /// only when the flag actually flips.
        /// </summary>
        [AppEnum(EnumName = "DCPackagingConsumer"), DisplayAttribute(Name = "PackagingConsumer", ResourceType = typeof(DCAccountText))]
        public String PackagingConsumer { get { return AppEnums.DCPackagingConsumer.ToString(_Consumer ? 1 : 0); } set { if (value == null) return; var b = AppEnums.DCPackagingConsumer.IndexOf(value) == 1; if (b != _Consumer) { _Consumer = b; NotifyPropertyChanged("PackagingConsumer");} } }

        /// <summary>
        /// Lines and invoices are held through getRef and setRef, each getter and setter using the
        /// same index, and each getter casts the stored content to the client type.
        /// </summary>
        public IEnumerable<ProjectInvoiceProposalLineClient> Lines { get { return (IEnumerable<ProjectInvoiceProposalLineClient>)this.getRef(4); } set { this.setRef(value, 4); } }
        public IEnumerable<DebtorInvoiceClient> Invoices { get { return (IEnumerable<DebtorInvoiceClient>)this.getRef(5); } set { this.setRef(value, 5); } }

        /// <summary>
        /// Resolves the debtor client record for _DCAccount on each read, and it is left out of
        /// JSON output.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _DCAccount); } }
        [JsonIgnore]
        [Reporting]
        public DebtorClient InvoiceAccountRef { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _InvoiceAccount); } }
        [JsonIgnore]
        [Reporting]
        public DebtorLayoutGroupClient Layout { get { return ClientHelper.GetRefClient<DebtorLayoutGroupClient>(CompanyId, typeof(DebtorLayoutGroup), _LayoutGroup); } }
        [JsonIgnore]
        [Reporting]
        public DebtorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<DebtorOrderGroupClient>(CompanyId, typeof(DebtorOrderGroup), _Group); } }
    }
}
