/*
 * SubscriptionSort puts Subscription objects in descending _Sid order for APIs that take a
 * non-generic IComparer. SubscriptionClientText holds static caption properties. Most of them
 * return Localization.lookup for a fixed key, and a few combine two lookups. The lookup runs on
 * every read, so the captions follow whatever language the Localization class currently serves.
 */
using System.Collections;
using System.Collections.Generic;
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
    public class SubscriptionSort : IComparer
    {
        /// <summary>
        /// Both arguments are cast to Subscription, so any other type throws InvalidCastException
        /// and a null argument throws NullReferenceException.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Subtracting x from y reverses the usual order. For example, with x._Sid 5 and y._Sid
            // 9 the result is 4, which is positive, so x sorts after y and higher ids come first.
            return ((Torlatec.DataModel.Subscription)y)._Sid - ((Torlatec.DataModel.Subscription)x)._Sid;
        }
    }

    /// <summary>
    /// Property names do not always match their lookup keys. For example, OwnerUid reads Owner,
    /// Start reads StartDate and DeleteOnInvoice reads Delete, so search by key when tracing a
    /// caption.
    /// </summary>
    public class SubscriptionClientText
    {
        public static string CompanyName {  get { return Torlatec.ClientTools.Localization.lookup("InvoiceCompany"); } }
        public static string Package { get { return Torlatec.ClientTools.Localization.lookup("BasePackage"); } }
        public static string Logistic { get { return Torlatec.ClientTools.Localization.lookup("LogisticModule"); } }
        public static string Project { get { return Torlatec.ClientTools.Localization.lookup("Project"); } }
        public static string Crm { get { return Torlatec.ClientTools.Localization.lookup("CRM"); } }
        public static string Order { get { return Torlatec.ClientTools.Localization.lookup("SalesAndPurchage"); } }
        public static string Production { get { return Torlatec.ClientTools.Localization.lookup("Production"); } }
        public static string Users { get { return Torlatec.ClientTools.Localization.lookup("Users"); } }
        public static string Companies { get { return Torlatec.ClientTools.Localization.lookup("Companies"); } }
        public static string Subscriptionid { get { return Torlatec.ClientTools.Localization.lookup("Subscriptionid"); } }
        public static string OwnerUid { get { return Torlatec.ClientTools.Localization.lookup("Owner"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string Account { get { return Torlatec.ClientTools.Localization.lookup("Account"); } }
        public static string Comment { get { return Torlatec.ClientTools.Localization.lookup("Comment"); } }
        public static string Reseller { get { return Torlatec.ClientTools.Localization.lookup("Reseller"); } }
        public static string Cancel { get { return Torlatec.ClientTools.Localization.lookup("Cancel"); } }
        public static string Start { get { return Torlatec.ClientTools.Localization.lookup("StartDate"); } }
        public static string UnivisorOwner { get { return Torlatec.ClientTools.Localization.lookup("UnivisorOwner"); } }
        public static string Region { get { return Torlatec.ClientTools.Localization.lookup("Region"); } }
        public static string AutomationPackage { get { return Torlatec.ClientTools.Localization.lookup("AutomationPackage"); } }
        public static string Distributor { get { return Torlatec.ClientTools.Localization.lookup("Distributor"); } }

        public static string Line { get { return Torlatec.ClientTools.Localization.lookup("Line"); } }
        public static string ChargeType { get { return Torlatec.ClientTools.Localization.lookup("ChargeType"); } }
        public static string Disabled { get { return Torlatec.ClientTools.Localization.lookup("Disabled"); } }
        public static string DeleteOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("Delete"); } }
        public static string Product { get { return Torlatec.ClientTools.Localization.lookup("Product"); } }
        /// <summary>
        /// Joins the localized Name and Reseller captions through Util.ConcatParenthesis, so the
        /// result depends on both lookups.
        /// </summary>
        public static string ResellerName {  get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Name"), Localization.lookup("Reseller")); } }
        /// <summary>
        /// Only the Reseller part is localized; Pid is passed as a literal and appears the same in
        /// every language.
        /// </summary>
        public static string ResellerPid { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Reseller"), "Pid"); } } 
        public static string FreeTime { get { return Torlatec.ClientTools.Localization.lookup("FreeTime"); } }
        public static string FixedPrice { get { return Torlatec.ClientTools.Localization.lookup("FixedPrice"); } }
        public static string Master { get { return Torlatec.ClientTools.Localization.lookup("Master"); } }
        public static string MasterName { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Name"), Localization.lookup("Master")); } }
        /// <summary>
        /// The AD properties read keys that begin with Azure, not AD.
        /// </summary>
        public static string ADClientId { get { return Torlatec.ClientTools.Localization.lookup("AzureClientId"); } }
        public static string ADTenantId { get { return Torlatec.ClientTools.Localization.lookup("AzureTenantId"); } }
        public static string OwnCompany { get { return Torlatec.ClientTools.Localization.lookup("OwnCompany"); } }
        public static string NoCPU { get { return Torlatec.ClientTools.Localization.lookup("NoCPU"); } }
        /// <summary>
        /// The AutoOBJ text is used as a format string, with the DeactivateCompany text as argument
        /// {0}. A translation of AutoOBJ that refers to {1} or higher makes string.Format throw
        /// FormatException.
        /// </summary>
        public static string AutoDeactivate { get { return string.Format(Torlatec.ClientTools.Localization.lookup("AutoOBJ"), Torlatec.ClientTools.Localization.lookup("DeactivateCompany")); } }
        public static string PayAsStandard { get { return Torlatec.ClientTools.Localization.lookup("PayAsStandard"); } }


    }
}
