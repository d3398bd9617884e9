/*
 * Exposes a posted production record to the client mostly read-only: nearly every property only
 * returns an inherited underscore field. Only BatchNumber, Remark, Requisition and Comment have
 * setters, and those raise PropertyChanged. The ClientTable attribute marks the table as not
 * insertable. Display names for the debtor and project, and the item, debtor and project client
 * objects, are looked up through ClientHelper on each read, using CompanyId and the stored key.
 * Decimals reads the item's own decimal count and falls back to 2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProductionPosted", CanInsert = false)]
    public class ProductionPostedClient : ProductionPosted, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Item, Date and LineNumber all carry Key, so together they identify a record.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(InvItem)), Key, Display(Name = "Item", ResourceType = typeof(InventoryText))]
        public string Item
        {
            get { return this._Item; }
        }


        [Display(Name = "Qty", ResourceType = typeof(DCOrderText))]
        public double Qty
        {
            get { return this._Qty; }
        }

        [Key, Display(Name = "Date", ResourceType = typeof(DCOrderText))]
        public DateTime Date
        {
            get { return this._Date; }
        }

        [Key, Display(Name = "LineNumber", ResourceType = typeof(GLDailyJournalText))]
        public int LineNumber
        {
            get { return this._LineNumber; }
        }

        [Display(Name = "ProductionNumber", ResourceType = typeof(DCOrderText))]
        public int OrderNumber
        {
            get { return this._OrderNumber; }
        }
        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int JournalPostedId
        {
            get { return this._JournalPostedId; }
        }
        [Display(Name = "Voucher", ResourceType = typeof(GLDailyJournalText))]
        public int Voucher
        {
            get { return this._Voucher; }
        }

        [Display(Name = "BatchNumber", ResourceType = typeof(DCOrderText))]
        public string BatchNumber
        {
            get { return this._BatchNumber; }
            set { this._BatchNumber = value; this.NotifyPropertyChanged("BatchNumber"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Debtor)), Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account
        {
            get { return this._Account; }
        }

        [NoSQL, Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string AccountName { get { return ClientHelper.GetName(CompanyId, typeof(Debtor), _Account); } }

        [Display(Name = "Remark", ResourceType = typeof(DCOrderText))]
        public string Remark
        {
            get { return this._Remark; }
            set { this._Remark = value; this.NotifyPropertyChanged("Remark"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(Project)), Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        public string Project
        {
            get { return this._Project; }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)),NoSQL]
        public string ProjectName
        {
            get {
                // Looked up by the project key on every read, the same way as AccountName.
                return ClientHelper.GetName(CompanyId, typeof(Project), this._Project);
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(DebtorOrder)), Display(Name = "SalesOrder", ResourceType = typeof(DCOrderText))]
        public int RelatedOrder
        {
            get { return this._RelatedOrder; }
        }

        [Display(Name = "Created", ResourceType = typeof(DCOrderText))]
        public DateTime ProductionCreated
        {
            get { return this._ProductionCreated; }
        }

        [Display(Name = "CostValue", ResourceType = typeof(DCOrderText))]
        public double OrderTotal
        {
            get { return this._OrderTotal; }
        }

        [Display(Name = "Lines", ResourceType = typeof(DCOrderText))]
        public int NoLines
        {
            get { return this._Lines; }
        }

        [StringLength(30), Display(Name = "Requisition", ResourceType = typeof(DCOrderText))]
        public string Requisition
        {
            get { return this._Requisition; }
            set { this._Requisition = value; this.NotifyPropertyChanged("Requisition"); }
        }

        [StringLength(100), Display(Name = "Comment", ResourceType = typeof(GLDailyJournalText))]
        public string Comment
        {
            get { return this._Comment; }
            set { this._Comment = value; this.NotifyPropertyChanged("Comment"); }
        }
        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment
        {
            // Mirrors the inherited HasDocs flag.
            get { return HasDocs; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int Decimals
        {
            get
            {
                // With no item key, the lookup is skipped. With a key that matches no item, the
                // result is also 2; for example, an unknown item yields 2 and a found item with
                // _Decimals 0 yields 0.
                if (this._Item != null)
                {
                    var Item = ClientHelper.GetRef(CompanyId, typeof(InvItem), this._Item) as InvItem;

                    if (Item != null)
                        return Item._Decimals;
                }
                return 2;
            }
        }

        /// <summary>
        /// Lines and BOMs are plain holders that this class never fills.
        /// </summary>
        public IEnumerable<ProductionPostedTransClient> Lines { get; set; }

        public IEnumerable<InvBOMClient> BOMs { get; set; }
        [Newtonsoft.Json.JsonIgnore, Reporting]
        public InvTransClient Transaction { get { return Trans; } }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public InvItemClient ItemRef
        {
            get
            {
                // The as cast yields null for any result that is not an InvItemClient. Debtor and
                // ProjectRef below resolve their objects the same way.
                return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(InvItem), _Item) as InvItemClient;
            }
        }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public DebtorClient Debtor
        {
            get
            {
                return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _Account) as DebtorClient;
            }
        }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public ProjectClient ProjectRef
        {
            get
            {
                return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _Project) as ProjectClient;
            }
        }

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself, so calculated values are read from this object.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public CompanyClient CompanyRef
        {
            // Resolved from CompanyId on every read.
            get { return Global.CompanyRef(CompanyId); }
        }
    }
}
