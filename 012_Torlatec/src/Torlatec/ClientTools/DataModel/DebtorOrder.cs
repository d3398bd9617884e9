/*
 * Client-side data model for debtor orders and a set of related group tables, adding
 * display-ready, change-notifying properties on top of the base entities. DebtorOrderClient stores
 * only keys such as the debtor account, group and layout group. Balances, country, e-mail and
 * names are resolved on each read through ClientHelper lookups keyed by CompanyId, so they reflect
 * the cached referenced records rather than stored copies. Most setters write the underlying field
 * and then raise NotifyPropertyChanged for every property derived from it. DCOrderLineSort orders
 * order lines by line number, breaking ties by row id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Client view of a debtor order; setters raise change notifications, and the NoSQL-marked
    /// properties are derived on read from this order's fields or from the referenced debtor.
    /// </summary>
    [ClientTable(LabelKey = "DebtorOrders")]
    public class DebtorOrderClient : DebtorOrder
    {
        /// <summary>
        /// The display key is the resolved debtor or one-time debtor name, not the order number.
        /// </summary>
        public override string KeyName { get { return Name; } }

        /// <summary>
        /// Exposes the inherited RowId as the key; NoSQL keeps it out of the stored columns because
        /// RowId already holds it.
        /// </summary>
        [Key]
        [NoSQL]
        public int PrimaryKeyId { get { return RowId; } }

        /// <summary>
        /// Changing the account also notifies Name, since Name is looked up from _DCAccount, and
        /// calls RefreshBalance so balance-related values follow the new debtor.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account { get { return _DCAccount; } set { _DCAccount = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("Name"); RefreshBalance(); } }

        /// <summary>
        /// A one-time debtor attached to the order takes precedence; only when _OneTimeDC is null
        /// is the name looked up from the debtor table by account.
        /// </summary>
        [NoSQL]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name { get { return _OneTimeDC != null ? _OneTimeDC._Name : ClientHelper.GetName(CompanyId, typeof(Debtor), _DCAccount); } }

        [Display(Name = "PricesInclVat", ResourceType = typeof(DCAccountText))]
        public bool PricesInclVat { get { return _PricesInclVat; } set { _PricesInclVat = value; NotifyPropertyChanged("PricesInclVat"); } }

        /// <summary>
        /// Setting the group also notifies GroupName, because GroupName is looked up from _Group on
        /// every read.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(DebtorOrderGroup))]
        [Display(Name = "Group", ResourceType = typeof(DCOrderText))]
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); NotifyPropertyChanged("GroupName"); } }

        [Display(Name = "GroupName", ResourceType = typeof(DCOrderGroupText))]
        [NoSQL]
        public string GroupName { get { return ClientHelper.GetName(CompanyId, typeof(DebtorOrderGroup), _Group); } }

        /// <summary>
        /// DateTime.MinValue marks "not printed" and is returned unchanged, so callers can still
        /// compare against MinValue; any other value is converted to local time.
        /// </summary>
        [Display(Name = "ConfirmPrinted", ResourceType = typeof(DCOrderText))]
        public DateTime ConfirmPrinted { get { return _ConfirmPrinted == DateTime.MinValue ? DateTime.MinValue : _ConfirmPrinted.ToLocalTime(); } }


        /// <summary>
        /// Note: Always use it for readonly, do not try to set it.
		/// <seealso cref="DCAccount.CurBalance"/>
		/// </summary>
        [Display(Name = "CurBalance", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double CurBalance
        {
            // Reads the balance live from the debtor resolved by _DCAccount, so it changes
            // whenever that cached debtor changes; returns 0 when no debtor matches the account.
            get
            {
                var inv = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (inv != null)
                {
                    // A DCAccount exposes the field directly; any other record type is read by
                    // property name, converted to a whole number and divided by 100, so a stored
                    // 12345 becomes 123.45.
                    if (inv is DCAccount dc)
                        return dc._CurBalance;
                    // insurance. Should not be needed
                    return System.Convert.ToInt64(ClientHelper.GetProperty(inv, "CurBalance")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Note: Always use it for readonly, do not try to set it.
		/// <seealso cref="DCAccount.Overdue"/>
		/// </summary>
        [Display(Name = "Overdue", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double Overdue
        {
            // Same lookup as CurBalance: the field from a DCAccount, otherwise the named property
            // divided by 100, and 0 when the account is not found.
            get
            {
                var inv = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (inv != null)
                {
                    if (inv is DCAccount dc)
                        return dc._Overdue;
                    // insurance. Should not be needed
                    return System.Convert.ToInt64(ClientHelper.GetProperty(inv, "Overdue")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Note: Always use it for readonly, do not try to set it.
		/// <seealso cref="DCAccount.CreditMax"/>
		/// </summary>
        [Display(Name = "CreditMax", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public double CreditMax
        {
            // Same lookup as CurBalance for the credit limit, with 0 when the debtor cannot be
            // resolved.
            get
            {
                var inv = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (inv != null)
                {
                    if (inv is DCAccount dc)
                        return dc._CreditMax;
                    // insurance. Should not be needed
                    return System.Convert.ToInt64(ClientHelper.GetProperty(inv, "CreditMax")) / 100d;
                }
                return 0d;
            }
        }

        /// <summary>
        /// Falls back to the order total only when the sales value is exactly zero; any non-zero
        /// sales value, even a negative one, is returned as is.
        /// </summary>
        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText))]
        public double SalesValue { get { return (_SalesValue == 0d) ? _OrderTotal : _SalesValue; } }

        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin
        {
            // Cost is always excluding VAT, so when prices include VAT the sales value is first
            // reduced by SalesExVat; otherwise cost would be subtracted from a VAT-inclusive
            // amount.
            get
            {
                if (!_PricesInclVat)
                    return SalesValue - _CostValue;
                else
                    return SalesExVat(SalesValue) - _CostValue;
            }
        }

        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio
        {
            get
            {
                // Uses the same VAT-adjusted base as Margin; with a base of 200 and a cost of 150
                // the result is (200 - 150) * 100 / 200 = 25.00 percent.
                double val = _PricesInclVat ? SalesExVat(SalesValue) : SalesValue;
                // Guards the division: a zero base returns 0 instead of infinity or NaN.
                if (val == 0d) return 0d;
                return System.Math.Round((val - _CostValue) * 100d / val, 2);
            }
        }

        /// <summary>
        /// Note: Always use it for readonly, do not try to set it.
		/// <seealso cref="DCAccount.InvoiceEmail"/>
		/// </summary>
        [Display(Name = "InvoiceEmail", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public string InvoiceEmail
        {
            get
            {
                // Only a DCAccount match yields an address; the contact e-mail is used only when
                // the invoice e-mail is null, so an empty string is returned as is.
                if (ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount) is DCAccount client)
                    return client._InvoiceEmail ?? client._ContactEmail;
                return null;
            }
        }

        /// <summary>
        /// Maps between the stored RecurringMethod value and its localized text through the enum's
        /// position in AppEnums.RecurringMethod.
        /// </summary>
        [AppEnum(EnumName = "RecurringMethod")]
        [Display(Name = "Recurring", ResourceType = typeof(GLBudgetClientText))]
        public string InvoiceInterval { get { return AppEnums.RecurringMethod.ToString((int)_InvoiceInterval); } set { _InvoiceInterval = (RecurringMethod)AppEnums.RecurringMethod.IndexOf(value); NotifyPropertyChanged("InvoiceInterval"); } }

        [Display(Name = "NextInvoice", ResourceType = typeof(DCOrderText))]
        public DateTime NextInvoice { get { return _NextInvoice; } set { _NextInvoice = value; NotifyPropertyChanged("NextInvoice"); } }

        [Display(Name = "SubscriptionEnded", ResourceType = typeof(DCOrderText))]
        public DateTime SubscriptionEnded { get { return _SubscriptionEnded; } set { _SubscriptionEnded = value; NotifyPropertyChanged("SubscriptionEnded"); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorLayoutGroup))]
        [Display(Name = "LayoutGroup", ResourceType = typeof(DCAccountText))]
        public string LayoutGroup { get { return _LayoutGroup; } set { _LayoutGroup = value; NotifyPropertyChanged("LayoutGroup"); } }

        /// <summary>
        /// Resolved from the debtor like CurBalance; a non-DCAccount record is read by property
        /// name and cast, and CountryCode.Unknown is returned when the account is not found.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public CountryCode Country
        {
            get
            {
                var inv = ClientHelper.GetRef(CompanyId, typeof(Debtor), _DCAccount);
                if (inv != null)
                {
                    if (inv is DCAccount dc)
                        return dc._Country;
                    return (CountryCode)ClientHelper.GetProperty(inv, "Country");
                }
                return CountryCode.Unknown;
            }
        }

        /// <summary>
        /// Derived from Country on each read and has no setter, so it changes only when the debtor
        /// account or its data changes.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return Util.UtilFunctions.CountryName(Country); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPriceList))]
        [Display(Name = "PriceList", ResourceType = typeof(InvPriceListClientText))]
        public string PriceList { get { return _PriceList; } set { _PriceList = value; NotifyPropertyChanged("PriceList"); } }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "InvoiceAccount", ResourceType = typeof(DCAccountText))]
        public string InvoiceAccount { get { return _InvoiceAccount; } set { _InvoiceAccount = value; NotifyPropertyChanged("InvoiceAccount"); } }

        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }

        /// <summary>
        /// A stored 0 means no related purchase order and is shown as null; the setter parses the
        /// text back to an int with NumberConvert.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(CreditorOrder))]
        [Display(Name = "PurchaseOrder", ResourceType = typeof(DCOrderText))]
        public string RelatedOrder { get { return _RelatedOrder != 0 ? NumberConvert.ToString(_RelatedOrder) : null; } set { _RelatedOrder = (int)NumberConvert.ToInt(value); NotifyPropertyChanged("RelatedOrder"); } }

        [Display(Name = "LastPackNote", ResourceType = typeof(DCOrderText))]
        public int LastPackNote { get { return _LastPackNote; } set { _LastPackNote = value; NotifyPropertyChanged("LastPackNote"); } }

        [Display(Name = "PicklistPrinted", ResourceType = typeof(DCOrderText))]
        public DateTime PicklistPrinted { get { return _PicklistPrinted; } }

        [Display(Name = "QtyDelivered", ResourceType = typeof(DCOrderText))]
        public double ProducedQty { get { return _ProducedQty; } }

        [Display(Name = "ProjectTotal", ResourceType = typeof(DCOrderText))]
        public double ProjectTotal { get { return _ProjectTotal; } }

        [Display(Name = "ProjectCost", ResourceType = typeof(DCOrderText))]
        public double ProjectCost { get { return _ProjectCost; } }

        [Display(Name = "Offer", ResourceType = typeof(DCOrderText))]
        public int Offer { get { return _Offer; } set { _Offer = value; NotifyPropertyChanged("Offer"); } }

        /// <summary>
        /// Stored inverted in _NoItemUpdate, so a false field (the default) reads as updating
        /// items.
        /// </summary>
        [Display(Name = "UpdatingItems", ResourceType = typeof(DCOrderText))]
        public bool UpdatingItems { get { return !_NoItemUpdate; } set { _NoItemUpdate = !value; NotifyPropertyChanged("UpdatingItems"); } }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [ForeignKey(ForeignKeyTable = typeof(DebtorPaymentFormat))]
        [Display(Name = "PaymentFormat", ResourceType = typeof(PaymentFormatText))]
        public string PaymentFormat { get { return _PaymentFormat; } set { _PaymentFormat = value; NotifyPropertyChanged("PaymentFormat"); } }

        /// <summary>
        /// The setter accepts any DebtorClient, but the getter uses an 'as' cast, so a stored
        /// one-time debtor of another type reads back as null while Name still uses it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorClient OneTimeDebtor { get { return _OneTimeDC as DebtorClient; } set { _OneTimeDC = value; NotifyPropertyChanged("OneTimeDebtor"); } }

        [AppEnum(EnumName = "DCPackagingConsumer")]
        [Display(Name = "PackagingConsumer", ResourceType = typeof(DCAccountText))]
        public string PackagingConsumer
        { 
            // Index 1 of DCPackagingConsumer stands for a consumer (true) and index 0 for not a
            // consumer.
            get { return AppEnums.DCPackagingConsumer.ToString(_Consumer ? 1 : 0); }
            set 
            {
                // Null input is ignored so the current flag stays; any text whose index is not 1
                // clears the flag.
                if (value == null)
                    return;
                bool val = AppEnums.DCPackagingConsumer.IndexOf(value) == 1;
                // Notifies only on an actual change, so repeated assignments of the same value
                // raise no events.
                if (val != _Consumer)
                {
                    _Consumer = val;
                    NotifyPropertyChanged("PackagingConsumer");
                }
            }
        }

        /// <summary>
        /// Lines and Invoices are held in numbered reference slots through getRef and setRef; each
        /// getter casts whatever its slot holds, so a getter and its setter must use the same slot
        /// number.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DebtorOrderLineClient> Lines { get { return (System.Collections.Generic.IEnumerable<DebtorOrderLineClient>)getRef(4); } set { setRef(value, 4); } }

        public System.Collections.Generic.IEnumerable<DebtorInvoiceClient> Invoices { get { return (System.Collections.Generic.IEnumerable<DebtorInvoiceClient>)getRef(5); } set { setRef(value, 5); } }

        /// <summary>
        /// The reference properties below resolve related client objects from their stored keys on
        /// each read; JsonIgnore keeps them out of serialized output while Reporting exposes them
        /// to reports.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _DCAccount); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorClient InvoiceAccountRef { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _InvoiceAccount); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorLayoutGroupClient Layout { get { return ClientHelper.GetRefClient<DebtorLayoutGroupClient>(CompanyId, typeof(DebtorLayoutGroup), _LayoutGroup); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorOrderGroupClient OrderGroupRef { get { return ClientHelper.GetRefClient<DebtorOrderGroupClient>(CompanyId, typeof(DebtorOrderGroup), _Group); } }

        /// <summary>
        /// The integer order number is turned into a lookup key with NumberConvert.ToStringNull
        /// before resolving the purchase order; OfferRef resolves the offer the same way.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CreditorOrderClient RelatedOrderRef { get { return ClientHelper.GetRefClient<CreditorOrderClient>(CompanyId, typeof(CreditorOrder), NumberConvert.ToStringNull(_RelatedOrder)); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorOfferClient OfferRef { get { return ClientHelper.GetRefClient<DebtorOfferClient>(CompanyId, typeof(DebtorOffer), NumberConvert.ToStringNull(_Offer)); } }
    }

    /// <summary>
    /// Static localized captions used as Display ResourceType by the group classes in this
    /// namespace; each property looks up its key on every read.
    /// </summary>
    public class DCOrderGroupText
    {
        public static string Name { get { return Localization.lookup("Name"); } }

        public static string Number { get { return Localization.lookup("Number"); } }

        public static string GroupName { get { return Localization.lookup("GroupName"); } }

        public static string Account { get { return Localization.lookup("Account"); } }
    }

    /// <summary>
    /// These bodiless client classes only attach a ClientTable label key to their base entity
    /// types.
    /// </summary>
    [ClientTable(LabelKey = "DebtorOrderGroups")]
    public class DebtorOrderGroupClient : DebtorOrderGroup
    {
    }

    [ClientTable(LabelKey = "CreditorOrderGroups")]
    public class CreditorOrderGroupClient : CreditorOrderGroup
    {
    }

    [ClientTable(LabelKey = "Shipments")]
    public class ShipmentTypeClient : ShipmentType
    {
    }

    [ClientTable(LabelKey = "CRMGroups")]
    public class CrmGroupClient : CrmGroup
    {
    }

    [ClientTable(LabelKey = "FollowUpGroups")]
    public class CrmFollowUpGroupClient : CrmFollowUpGroup
    {
    }

    [ClientTable(LabelKey = "CampaignGroups")]
    public class CrmCampaignGroupClient : CrmCampaignGroup
    {
    }

    [ClientTable(LabelKey = "NoteGroups")]
    public class NoteGroupClient : NoteGroup
    {
    }

    [ClientTable(LabelKey = "AttachmentGroups")]
    public class AttachmentGroupClient : AttachmentGroup
    {
    }

    [ClientTable(LabelKey = "EmployeeGroups")]
    public class EmployeeGroupClient : EmployeeGroup
    {
        /// <summary>
        /// Links the employee group to a general ledger account by key.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "Account", ResourceType = typeof(DCOrderGroupText))]
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); } }
    }

    [ClientTable(LabelKey = "DeliveryTerms")]
    public class DeliveryTermClient : DeliveryTerm
    {
    }

    [ClientTable(LabelKey = "InstallationGroup")]
    public class WorkInstallationGroupClient : WorkInstallationGroup
    {
    }

    [ClientTable(LabelKey = "ProductionGroups")]
    public class ProductionOrderGroupClient : ProductionOrderGroup
    {
    }

    [ClientTable(LabelKey = "DiscountGroups")]
    public class InvDiscountGroupClient : InvDiscountGroup
    {
    }

    [ClientTable(LabelKey = "BrandGroups")]
    public class InvBrandGroupClient : InvBrandGroup
    {
    }

    [ClientTable(LabelKey = "ItemCategoryGroups")]
    public class InvCategoryGroupClient : InvCategoryGroup
    {
    }

    [ClientTable(LabelKey = "StatisticsGroup")]
    public class InvStatisticsGroupClient : InvStatisticsGroup
    {
    }

    /// <summary>
    /// Exposes the inherited blocked and default flags with change notification.
    /// </summary>
    [ClientTable(LabelKey = "ProjectBudgetGroup")]
    public class ProjectBudgetGroupClient : ProjectBudgetGroup
    {
        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault { get { return _Default; } set { _Default = value; NotifyPropertyChanged("IsDefault"); } }
    }

    /// <summary>
    /// Workspace client whose State text combines the warning and blocked flags into one
    /// three-valued setting.
    /// </summary>
    [ClientTable(LabelKey = "Workspace")]
    public class PrWorkSpaceClient : PrWorkSpace
    {
        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault { get { return _Default; } set { _Default = value; NotifyPropertyChanged("IsDefault"); } }

        [Display(Name = "Blocked", ResourceType = typeof(DCAccountText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        [AppEnum(EnumName = "WorkspaceState")]
        [Display(Name = "State", ResourceType = typeof(DCGroupText))]
        public string State 
        {
            // Warning is checked first, so a workspace with both flags set reads as state 1;
            // neither flag gives state 0.
            get { return AppEnums.WorkspaceState.ToString(_Warning ? 1 : _Blocked ? 2 : 0); }
            set 
            { 
                // Setting State rewrites both flags from the chosen index, leaving at most one of
                // them set, and notifies Blocked too because it shares _Blocked.
                int v = AppEnums.WorkspaceState.IndexOf(value);
                _Warning = v == 1;
                _Blocked = v == 2;
                NotifyPropertyChanged("State");
                NotifyPropertyChanged("Blocked");
            }
        }
    }

    [ClientTable(LabelKey = "TaskGroups")]
    public class PrTaskGroupClient : PrTaskGroup
    {
        /// <summary>
        /// Exposes the task group's displacement value with change notification.
        /// </summary>
        [Display(Name = "Displacement", ResourceType = typeof(DCGroupText))]
        public int Displacement { get { return _Displacement; } set { _Displacement = value; NotifyPropertyChanged("Displacement"); } }
    }

    /// <summary>
    /// Non-generic comparer for order lines; both arguments must be DCOrderLine instances, or the
    /// casts throw InvalidCastException.
    /// </summary>
    public class DCOrderLineSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            // Orders by line number first, and equal line numbers fall back to the difference in
            // RowId; lines both numbered 3 with RowIds 10 and 7 give 3, so row 7 sorts first.
            return ((DCOrderLine)_x)._LineNumber > ((DCOrderLine)_y)._LineNumber ? 1 : ((DCOrderLine)_x)._LineNumber < ((DCOrderLine)_y)._LineNumber ? -1 : ((DCOrderLine)_x).RowId - ((DCOrderLine)_y).RowId;
        }
    }
}
