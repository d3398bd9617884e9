/*
 * Presents an accountant record for client-side display and editing. Each settable property reads
 * or writes a backing field of the base Accountant and then calls NotifyPropertyChanged. The name
 * properties and the Ref properties hold no state of their own: they call ClientHelper on each
 * read, keyed by CompanyId and a stored id, so setting an id also announces the name that depends
 * on it. Two ids point at the Reseller table: ResellerRef follows _Belongs2Pid, while
 * ClientResellerRef and ResellerName follow _ResellerPid.
 */
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    public class AccountantClient : Torlatec.DataModel.Accountant
    {
        [Display(Name = "Reseller", ResourceType = typeof(SubscriptionClientText))]
        public int Belongs2Pid
        {
            get { return _Belongs2Pid; }
            set { _Belongs2Pid = value; NotifyPropertyChanged("Belongs2Pid"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Accountant))]
        [Display(Name = "Master", ResourceType = typeof(SubscriptionClientText))]
        public string MasterPid
        {
            // Exposed as text for a foreign-key editor but stored as an int, with NumberConvert
            // converting in each direction. The setter also announces MasterName because that name
            // is read from _MasterPid.
            get { return NumberConvert.ToStringNull(_MasterPid); }
            set { _MasterPid = (int)NumberConvert.ToInt(value); NotifyPropertyChanged("MasterPid"); NotifyPropertyChanged("MasterName"); }
        }

        [Display(Name = "MasterName", ResourceType = typeof(SubscriptionClientText))]
        public string MasterName
        {
            // Calls ClientHelper on every read, so the result follows the current _MasterPid.
            get { return ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.Accountant), this._MasterPid); }
        }

        [Display(Name = "OwnerId", ResourceType = typeof(CompanyClientText))]
        public int OwnerUid
        {
            get { return _OwnerUid; }
            set { _OwnerUid = value; NotifyPropertyChanged("OwnerUid"); }
        }

        [Display(Name = "OwnCompany", ResourceType = typeof(SubscriptionClientText))]
        public int InvoiceCompanyId
        {
            get { return _InvoiceCompanyId; }
            set { _InvoiceCompanyId = value; NotifyPropertyChanged("InvoiceCompanyId"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Reseller))]
        [Display(Name = "ResellerPid", ResourceType = typeof(SubscriptionClientText))]
        public int ResellerPid
        {
            get { return _ResellerPid; }
            // Also announces ResellerName, since that property is derived from _ResellerPid.
            set { _ResellerPid = value; NotifyPropertyChanged("ResellerPid"); NotifyPropertyChanged("ResellerName"); }
        }

        [Display(Name = "ResellerName", ResourceType = typeof(SubscriptionClientText))]
        public string ResellerName
        {
            get { return ClientHelper.GetName(CompanyId, typeof(Reseller), _ResellerPid); }
        }

        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote => HasNotes;
        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment => HasDocs;

        [Display(Name = "AutoDeactivate", ResourceType = typeof(SubscriptionClientText))]
        public bool AutoDeactivate
        {
            get { return _AutoDeactivate; }
            set { _AutoDeactivate = value; NotifyPropertyChanged("AutoDeactivate"); }
        }

        [Display(Name = "PayAsStandard", ResourceType = typeof(SubscriptionClientText))]
        public bool PayAsStandard
        {
            get { return _PayAsStandard; }
            set { _PayAsStandard = value; NotifyPropertyChanged("PayAsStandard"); }
        }

        /// <summary>
        /// JsonIgnore keeps these resolved objects out of serialized output, and every read calls
        /// ClientHelper again.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public ResellerClient ResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _Belongs2Pid); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public ResellerClient ClientResellerRef { get { return ClientHelper.GetRefClient<ResellerClient>(CompanyId, typeof(Reseller), _ResellerPid); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public AccountantClient MasterRef { get { return ClientHelper.GetRefClient<AccountantClient>(CompanyId, typeof(Torlatec.DataModel.Accountant), _MasterPid); } }
    }
}
