/*
 * Provides client-side partner helpers. PartnerSort orders partners by _Pid, while
 * DistributorClient and ResellerClient add localized, change-notifying properties over base
 * invoice and hierarchy fields. ResellerClient stores its master as an int but exposes it as a
 * string key for editors. MasterName and MasterRef resolve that master on every read through
 * ClientHelper, using the record's CompanyId.
 */
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.Util;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Both interfaces use the same rule, so generic and non-generic sorts agree: ascending by
    /// _Pid. For _Pid 7 against 3 the result is 4, which places 3 first.
    /// </summary>
    public class PartnerSort : System.Collections.IComparer, IComparer<Partner>
    {
        public int Compare(object x, object y)
        {
            // This overload casts both arguments, so it accepts only Partner instances.
            return ((Partner)x)._Pid - ((Partner)y)._Pid;
        }
        public int Compare(Partner x, Partner y)
        {
            return x._Pid - y._Pid;
        }
    }

    public class DistributorClient : Distributor
    {
        /// <summary>
        /// Each setter writes the base field and then raises PropertyChanged under the property's
        /// own name.
        /// </summary>
        [Display(Name = "InvoiceCompanyId", ResourceType = typeof(DCAccountText))]
        public int InvoiceCompanyId { set { _InvoiceCompanyId = value; NotifyPropertyChanged("InvoiceCompanyId"); } get { return _InvoiceCompanyId; } }

        [Display(Name = "NextInvoice", ResourceType = typeof(DCAccountText))]
        public int NextInvoice { set { _NextInvoice = value; NotifyPropertyChanged("NextInvoice"); } get { return _NextInvoice; } }

        /// <summary>
        /// ForeignKey ties this account code to the Debtor table, so editors can offer debtor
        /// lookups for it.
        /// </summary>
        [Display(Name = "DebitorAccountIfBlank", ResourceType = typeof(DCAccountText)), ForeignKey(ForeignKeyTable = typeof(Debtor))]
        public string DebitorAccountIfBlank { set { _DebitorAccountIfBlank = value; NotifyPropertyChanged("DebitorAccountIfBlank"); } get { return _DebitorAccountIfBlank; } }

        [Display(Name = "InvoiceMessage", ResourceType = typeof(DCAccountText)), StringLength(30)]
        public string InvoiceMessage { set { _InvoiceMessage = value; NotifyPropertyChanged("InvoiceMessage"); } get { return _InvoiceMessage; } }

        /// <summary>
        /// Read-only indicators that mirror the base HasNotes and HasDocs values.
        /// </summary>
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote { get { return HasNotes; } }

        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment { get { return HasDocs; } }
    }

    public class ResellerClient : Reseller
    {
        [Display(Name = "Distributor", ResourceType = typeof(SubscriptionClientText))]
        public int Belongs2Distributor { set { _Belongs2Distributor = value; NotifyPropertyChanged("Belongs2Distributor"); } get { return _Belongs2Distributor; } }

        /// <summary>
        /// ForeignKey points at Reseller, so the master is picked from other resellers.
        /// </summary>
        [Display(Name = "Master", ResourceType = typeof(SubscriptionClientText)), ForeignKey(ForeignKeyTable = typeof(Reseller))]
        public string MasterPid
        {
            set
            {
                // Converts the text with NumberConvert.ToInt and casts the result to int.
                // MasterName is raised too, because it is derived from _MasterPid and would
                // otherwise still show the old name.
                _MasterPid = (int)NumberConvert.ToInt(value);
                NotifyPropertyChanged("MasterPid");
                NotifyPropertyChanged("MasterName");
            }
            // ToStringNull turns the stored number back into text for the editor.
            get { return NumberConvert.ToStringNull(_MasterPid); }
        }
        /// <summary>
        /// Looked up on every read from CompanyId and _MasterPid; nothing is cached.
        /// </summary>
        [Display(Name = "MasterName", ResourceType = typeof(SubscriptionClientText))]
        public string MasterName { get { return ClientHelper.GetName(CompanyId, typeof(Reseller), _MasterPid); } }

        [Display(Name = "InvoiceCompanyId", ResourceType = typeof(DCAccountText))]
        public int InvoiceCompanyId { set { _InvoiceCompanyId = value; NotifyPropertyChanged("InvoiceCompanyId"); } get { return _InvoiceCompanyId; } }

        [Display(Name = "NextInvoice", ResourceType = typeof(DCAccountText))]
        public int NextInvoice { set { _NextInvoice = value; NotifyPropertyChanged("NextInvoice"); } get { return _NextInvoice; } }

        [Display(Name = "DebitorAccountIfBlank", ResourceType = typeof(DCAccountText)), ForeignKey(ForeignKeyTable = typeof(Debtor))]
        public string DebitorAccountIfBlank { set { _DebitorAccountIfBlank = value; NotifyPropertyChanged("DebitorAccountIfBlank"); } get { return _DebitorAccountIfBlank; } }

        [Display(Name = "InvoiceMessage", ResourceType = typeof(DCAccountText)), StringLength(30)]
        public string InvoiceMessage { set { _InvoiceMessage = value; NotifyPropertyChanged("InvoiceMessage"); } get { return _InvoiceMessage; } }

        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote { get { return HasNotes; } }

        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment { get { return HasDocs; } }

        /// <summary>
        /// JsonIgnore keeps the resolved master reseller out of Newtonsoft.Json output, so
        /// serializing a reseller does not also serialize its master.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public ResellerClient MasterRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _MasterPid); } }
    }
}
