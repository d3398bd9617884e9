/*
 * Provides read-only client views of subscription invoices and partner invoices, along with their
 * localized column captions and a comparer. The views' getters return inherited base fields, and
 * the ClientTable flags forbid insert, update and delete, so the views have no setters or change
 * notifications. Derived values such as Total, reseller names and subscription user and company
 * names are computed on each read, the names through ClientHelper lookups keyed by CompanyId and
 * the subscription or reseller id. SubscriptionInvoiceSort orders SubscriptionInvoice objects by
 * subscription id and then by date, matching the Subscriptionid and Date key of the invoice view.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.Controls;
using ZenmeTor.DebtorCreditor;
using Newtonsoft.Json;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Caption source for the Display attributes. Each property calls Localization.lookup again on
    /// every read, and some keys differ from the property name: VatPct reads Vatpct and TransCount
    /// reads Transactions.
    /// </summary>
    public class SubscriptionInvoiceClientText
    {
        public static string Date { get { return Torlatec.ClientTools.Localization.lookup("Date"); } }
        public static string Send {  get { return Torlatec.ClientTools.Localization.lookup("Send"); } }
        public static string Invoice { get { return Torlatec.ClientTools.Localization.lookup("Invoice"); } }
        public static string LineAmount { get { return Torlatec.ClientTools.Localization.lookup("LineAmount"); } }
        public static string DiscountPct { get { return Torlatec.ClientTools.Localization.lookup("DiscountPct"); } }
        public static string VatPct {  get { return Torlatec.ClientTools.Localization.lookup("Vatpct"); } }
        public static string VatAmount { get { return Torlatec.ClientTools.Localization.lookup("VatAmount"); } }
        public static string Amount { get { return Torlatec.ClientTools.Localization.lookup("Amount"); } }
        public static string Total { get { return Torlatec.ClientTools.Localization.lookup("Total"); } }
        public static string Clients { get { return Torlatec.ClientTools.Localization.lookup("Clients"); } }
        public static string Users { get { return Torlatec.ClientTools.Localization.lookup("Users"); } }
        public static string Companies { get { return Torlatec.ClientTools.Localization.lookup("Companies"); } }
        public static string TransCount { get { return Torlatec.ClientTools.Localization.lookup("Transactions"); } }
        /// <summary>
        /// The charge captions join two looked-up words with a space, the word for Charge first.
        /// </summary>
        public static string ResellerCharge { get { return String.Format("{0} {1}", Torlatec.ClientTools.Localization.lookup("Charge"), Torlatec.ClientTools.Localization.lookup("Reseller")); } }
        public static string DistributorCharge { get { return String.Format("{0} {1}", Torlatec.ClientTools.Localization.lookup("Charge"), Torlatec.ClientTools.Localization.lookup("Distributor")); } }
        public static string AdminCharge { get { return String.Format("{0} {1}", Torlatec.ClientTools.Localization.lookup("Charge"), Torlatec.ClientTools.Localization.lookup("Admin")); } }
    
    }

    /// <summary>
    /// Non-generic comparer for SubscriptionInvoice instances. Both arguments must be
    /// SubscriptionInvoice objects or derived from it, because any other type makes the casts throw
    /// and null makes the field reads throw.
    /// </summary>
    public class SubscriptionInvoiceSort : IComparer
    {
        public int Compare(object x, object y)
        {
            // The subscription id decides first: with ids 7 and 4 the difference is 3, which is
            // positive, so x sorts after y.
            var cs = ((Torlatec.DataModel.SubscriptionInvoice)x)._Sid - ((Torlatec.DataModel.SubscriptionInvoice)y)._Sid;
            if (cs != 0)
                return cs;
            // Equal ids fall through to date order, with the earlier date first.
            return DateTime.Compare(((Torlatec.DataModel.SubscriptionInvoice)x)._Date, ((Torlatec.DataModel.SubscriptionInvoice)y)._Date);        
        }
    }

    /// <summary>
    /// The table flags disallow insert, update and delete, which is why every property below has
    /// only a getter.
    /// </summary>
    [ClientTable(LabelKey = "SubscriptionInvoices", Backup = false, CanDelete= false, CanInsert = false, CanUpdate = false)]
    public class SubscriptionInvoiceClient : Torlatec.DataModel.SubscriptionInvoice
    {

        /// <summary>
        /// Together with Date this forms the composite key, so there is one invoice per
        /// subscription per date.
        /// </summary>
        [Display(Name = "Subscriptionid", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public int Subscriptionid { get { return _Sid; } }

        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        public int Reseller { get { return _Pid; } }

        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string ResellerName { get { return ClientHelper.GetName(CompanyId, typeof(Reseller), _Pid); } }        

        [Display(Name = "Date", ResourceType = typeof(SubscriptionInvoiceClientText))]
        [Key]
        public DateTime Date { get { return _Date; } }
        [Display(Name = "Invoice", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int Invoice { get { return _Invoice; } }

        [Display(Name = "LineAmount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double LineAmount { get { return _LineAmount; } }
        [Display(Name = "DiscountPct", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double DiscountPct { get { return _DiscountPct; } }

        [Display(Name = "Amount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double Amount { get { return _Amount; } }
        /// <summary>
        /// The total is not stored; each read adds VAT to the net amount, for example 200 + 50 =
        /// 250.
        /// </summary>
        [Display(Name = "Total", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double Total { get { return _Amount + _VatAmount; } }
        [Display(Name = "VatAmount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double VatAmount { get { return _VatAmount; } }
        [Display(Name = "Send", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public DateTime Send { get { return _Send; } }
        [Display(Name = "AdminCharge", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double AdminCharge { get { return _AdminCharge; } } 
        
        [Display(Name = "DistributorCharge", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double DistributorCharge { get { return _DistributorCharge; } } 
        
        [Display(Name = "ResellerCharge", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double ResellerCharge { get { return _ResellerCharge; } }

        /// <summary>
        /// Taken from the subscription reference's KeyName; the null-conditional access gives null
        /// when no reference is returned.
        /// </summary>
        [Display(Name = "UserName", ResourceType = typeof(SubscriptionClientText))]
        [Torlatec.Common.NoSQL]
        public string UserName { get { return ClientHelper.GetRef(CompanyId, typeof(Subscription), _Sid)?.KeyName; } }


        /// <summary>
        /// Takes the subscription's key text from ClientHelper.GetKey rather than from a stored
        /// field.
        /// </summary>
        [Display(Name = "CompanyName", ResourceType = typeof(SubscriptionClientText))]
        [Torlatec.Common.NoSQL]
        public string CompanyName { get { return ClientHelper.GetKey(CompanyId, typeof(Subscription), _Sid); } }


        [Display(Name = "Users", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int Users { get { return _Users; } }
        [Display(Name = "Companies", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int Companies { get { return _Companies; } }
        [Display(Name = "TransCount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int TransCount { get { return _TransCount; } }
        [Display(Name = "Logistic", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleLogistic { get { return _ModuleLogistic; } }
        [Display(Name = "Project", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleProject { get { return _ModuleProject; } }
        [Display(Name = "Production", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleProduction { get { return _ModuleProduction; } }
        [Display(Name = "Crm", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleCrm { get { return _ModuleCrm; } }
        [Display(Name = "Order", ResourceType = typeof(SubscriptionClientText))]
        public bool ModuleOrder { get { return _ModuleOrder; } }

        /// <summary>
        /// JsonIgnore keeps both resolved references out of serialized invoices, and both are
        /// looked up again on each read.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public SubscriptionClient Subscription { get { return ClientHelper.GetRefClient<SubscriptionClient>(CompanyId, typeof(Subscription), _Sid); } }

        [JsonIgnore]
        [Reporting]
        public ResellerClient ResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _Pid); } }

        /// <summary>
        /// The detail lines are not loaded here and stay null until a caller assigns them.
        /// </summary>
        public IEnumerable<SubscriptionInvoiceLineClient> InvoiceLines { set; get; }
    }

    /// <summary>
    /// Partner invoices are keyed by reseller and date and are read-only in the same way as
    /// subscription invoices.
    /// </summary>
    [ClientTable(LabelKey = "PartnerInvoices", Backup = false, CanDelete = false, CanInsert = false, CanUpdate = false)]
    public class PartnerInvoiceClient : Torlatec.DataModel.PartnerInvoice
    {
        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        [Key]
        public int Reseller { get { return _Pid; } }

        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string ResellerName { get { return ClientHelper.GetName(CompanyId, typeof(Reseller), _Pid); } }

        [Display(Name = "Date", ResourceType = typeof(SubscriptionInvoiceClientText))]
        [Key]
        public DateTime Date { get { return _Date; } }
        [Display(Name = "Invoice", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int Invoice { get { return _Invoice; } }

        [Display(Name = "Clients", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public int Clients { get { return _Clients; } }

        [Display(Name = "LineAmount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double LineAmount { get { return _LineAmount; } }
        [Display(Name = "DiscountPct", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double DiscountPct { get { return _DiscountPct; } }

        [Display(Name = "Amount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double Amount { get { return _Amount; } }
        /// <summary>
        /// Computed the same way as the subscription invoice total: amount plus VAT on each read.
        /// </summary>
        [Display(Name = "Total", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double Total { get { return _Amount + _VatAmount; } }
        [Display(Name = "VatAmount", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public double VatAmount { get { return _VatAmount; } }
        [Display(Name = "Send", ResourceType = typeof(SubscriptionInvoiceClientText))]
        public DateTime Send { get { return _Send; } }

        
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country { get { return _Country; } }
        /// <summary>
        /// The setter converts text to a code with UtilFunctions.SetCountry, passing the current
        /// code as well. This class raises no change notification, so bound views are not told
        /// about the new value.
        /// </summary>
        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName(_Country); } set { _Country = UtilFunctions.SetCountry(value, _Country); } }

        /// <summary>
        /// Typed as subscription invoices, so a partner invoice's lines are whole subscription
        /// invoice rows.
        /// </summary>
        public IEnumerable<SubscriptionInvoiceClient> InvoiceLines { set; get; }

        [JsonIgnore]
        [Reporting]
        public ResellerClient ResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _Pid); } }
    }
}
