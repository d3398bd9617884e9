/*
 * Client-side row models for two kinds of order line: an inventory transfer order line and a
 * purchase line for a creditor order, both built on DCOrderLineClient. Each line refers to its
 * parent order in two ways, a numeric order number and a row id. The order-number setter tries to
 * fill both, and the getters for number, name and order fall back from one to the other. Property
 * setters raise change notifications for the property itself and for any display value derived
 * from it. After an import, the line takes the company's default purchase-line storage. The
 * purchase line also carries posting account, project, category, task and workspace keys, and
 * resolves each one to its related record.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Line of an inventory transfer order; its parent is InvTransferOrderClient and its stored
    /// entity type is InvTransferOrderLine.
    /// </summary>
    public class InvTransferOrderLineClient : DCOrderLineClient, TorlatecChildEntity, IDefaultValues
    {
        public override byte __DCType() { return (byte)DCType.InvReplenish; }
        public Type BaseEntityType() { return typeof(InvTransferOrderLine); }
        public Type GetMaster() { return typeof(InvTransferOrderClient); }
        public void OnInit(DefaultValuesFiller parm) { }

        /// <summary>
        /// Runs after a line is imported: when the importing company is found, the line takes that
        /// company's purchase-line storage and setImport is called; when Company.Get returns null,
        /// neither step happens.
        /// </summary>
        public void PostImport(DefaultValuesFiller parm)
        {
            var comp = Company.Get(parm.api.CompanyId);
            if (comp != null)
            {
                _Storage = comp._PurchaseLineStorage;
                setImport();
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvTransferOrderClient))]
        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public string OrderNumber
        {
            // Prefers the stored numeric order number; when that is 0, it asks ClientHelper for
            // the key of the order at OrderRowId; when both are 0, the result is null. Example:
            // _OrderNumber 0 and OrderRowId 57 give the key text of row 57.
            get
            {
                if (_OrderNumber != 0)
                    return NumberConvert.ToString(_OrderNumber);
                if (OrderRowId != 0)
                    return ClientHelper.GetKey(CompanyId, typeof(InvTransferOrderClient),OrderRowId);
                return null;
            }

            set
            {
                // The parsed number is stored before the lookup, so the getter returns it even if
                // no order is found below.
                _OrderNumber = (int)NumberConvert.ToInt(value);

                // Resolving the order here fills _OrderRowId, which Name and Order read before the
                // number; _OrderRowId is only written when the lookup returns an order.
                var order = ClientHelper.GetRefForceLoad(CompanyId, typeof(InvTransferOrderClient), value);
                if (order != null)
                    _OrderRowId = order.RowId;
                NotifyPropertyChanged("OrderNumber");
                // Name is raised as well because it is read from the order this number now points
                // to.
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Numeric order number: _OrderNumber when it is set, otherwise the OrderNumber text (the
        /// key found from OrderRowId) parsed to an int. For example, _OrderNumber 0 with key "1005"
        /// gives 1005.
        /// </summary>
        public int OrderNumberOrg { get { return _OrderNumber == 0 ? (int)NumberConvert.ToInt(OrderNumber) : _OrderNumber; } }

        [Display(Name = "ReceiveNow", ResourceType = typeof(DCOrderText))]
        public double QtyNow { get { return _QtyNow; } set { _QtyNow = value; NotifyPropertyChanged("QtyNow"); } }

        [Display(Name = "QtyReceived", ResourceType = typeof(DCOrderText))]
        public double QtyDelivered { get { return _QtyDelivered; } set { _QtyDelivered = value; NotifyPropertyChanged("QtyDelivered"); NotifyPropertyChanged("Remaining"); } }

        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        [AppEnum(EnumName = "StorageRegisterPurchage")]
        public string Storage
        {
            // _Storage holds an index into the StorageRegisterPurchage list, and the getter turns
            // it back into that list's text.
            get { return AppEnums.StorageRegisterPurchage.ToString((int)_Storage); }
            set
            {
                // A null value is ignored, and choosing the current storage again raises no
                // notification.
                if (value != null)
                {
                    var newW = (StorageRegister)AppEnums.StorageRegisterPurchage.IndexOf(value);
                    if (newW != _Storage)
                    {
                        _Storage = newW;
                        NotifyPropertyChanged("Storage");
                    }
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvItem), CacheFilter = typeof(InvItemPurchaseCacheFilter))]
        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        public override String Item
        {
            get
            {
                return _Item;
            }
            set
            {
                // Assigning the same item again returns early, so no notifications fire.
                if (_Item == value)
                    return;
                _Item = value;
                NotifyPropertyChanged("Item");
                // Decimals is raised together with Item, so views of that value refresh when the
                // item changes.
                NotifyPropertyChanged("Decimals");
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            // Row id is tried before the number here, the reverse of the OrderNumber getter; with
            // both at 0 the name is null.
            get
            {
                // The name is looked up in the transfer order table.
                if (OrderRowId != 0)
                    return ClientHelper.GetName(CompanyId, typeof(InvTransferOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetName(CompanyId, typeof(InvTransferOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        [Display(Name = "DeleteLine", ResourceType = typeof(DCOrderText))]
        public bool DeleteLine { get { return _DeleteLine; } set { _DeleteLine = value; NotifyPropertyChanged("DeleteLine"); } }

        /// <summary>
        /// Kept out of JSON by JsonIgnore; resolves the parent order client by row id, else by
        /// number, else returns null.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvTransferOrderClient Order
        {
            get
            {
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<InvTransferOrderClient>(CompanyId, typeof(InvTransferOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetRefClient<InvTransferOrderClient>(CompanyId, typeof(InvTransferOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }
    }

    /// <summary>
    /// Purchase line of a creditor order, with CreditorOrderClient as parent. It shares the
    /// transfer line's order-number, quantity, storage and item handling and adds posting account,
    /// project, category, task, workspace, sales price and a customer item number.
    /// </summary>
    [ClientTable(LabelKey = "PurchaseLines")]
    public class CreditorOrderLineClient : DCOrderLineClient, TorlatecChildEntity, IDefaultValues
    {
        public override byte __DCType() { return (byte)DCType.Creditor; }
        public Type BaseEntityType() { return typeof(CreditorOrderLine); }
        public Type GetMaster() { return typeof(CreditorOrderClient); }
        public void OnInit(DefaultValuesFiller parm) { }

        /// <summary>
        /// The company's purchase-line storage is applied before setImport; nothing happens when
        /// the company is not found.
        /// </summary>
        public void PostImport(DefaultValuesFiller parm)
        {
            var comp = Company.Get(parm.api.CompanyId);
            if (comp != null)
            {
                _Storage = comp._PurchaseLineStorage;
                setImport();
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(CreditorOrder))]
        [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public string OrderNumber
        {
            get
            {
                if (_OrderNumber != 0)
                    return NumberConvert.ToString(_OrderNumber);
                if (OrderRowId != 0)
                    return ClientHelper.GetKey(CompanyId, typeof(CreditorOrder), OrderRowId);
                return null;
            }

            set
            {
                // The text is stored as a number first; _OrderRowId changes only if a
                // CreditorOrder is found for it.
                _OrderNumber = (int)NumberConvert.ToInt(value);

                var order = ClientHelper.GetRefForceLoad(CompanyId, typeof(CreditorOrder), value);
                if (order != null)
                    _OrderRowId = order.RowId;
                NotifyPropertyChanged("OrderNumber");
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Same fallback as the transfer line: the stored number, or else the key resolved from
        /// OrderRowId, parsed to an int.
        /// </summary>
        public int OrderNumberOrg { get { return _OrderNumber == 0 ? (int)NumberConvert.ToInt(OrderNumber) : _OrderNumber; } }

        [Display(Name = "ReceiveNow", ResourceType = typeof(DCOrderText))]
        public double QtyNow { get { return _QtyNow; } set { _QtyNow = value; NotifyPropertyChanged("QtyNow"); } }

        [Display(Name = "QtyReceived", ResourceType = typeof(DCOrderText))]
        public double QtyDelivered { get { return _QtyDelivered; } set { _QtyDelivered = value; NotifyPropertyChanged("QtyDelivered"); NotifyPropertyChanged("Remaining"); } }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        [AppEnum(EnumName = "StorageRegisterPurchage")]
        public string Storage
        {
            get { return AppEnums.StorageRegisterPurchage.ToString((int)_Storage); }
            set
            {
                if (value != null)
                {
                    // The text is converted to its position in the StorageRegisterPurchage list,
                    // and that position is stored as the StorageRegister value.
                    var newW = (StorageRegister)AppEnums.StorageRegisterPurchage.IndexOf(value);
                    if (newW != _Storage)
                    {
                        _Storage = newW;
                        NotifyPropertyChanged("Storage");
                    }
                }
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvItem), CacheFilter = typeof(InvItemPurchaseCacheFilter))]
        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        public override String Item
        {
            get
            {
                return _Item;
            }
            set
            {
                if (_Item == value)
                    return;
                _Item = value;
                NotifyPropertyChanged("Item");
                NotifyPropertyChanged("Decimals");
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name
        {
            // Looked up by row id first, then by number; null when neither is set.
            get
            {
                if (OrderRowId != 0)
                    return ClientHelper.GetName(CompanyId, typeof(CreditorOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetName(CompanyId, typeof(CreditorOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        [Display(Name = "CAccount", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public string Account
        {
            // Read from the parent order, not stored on the line: the order is force-loaded by row
            // id, else by number, and its _DCAccount is returned. The result is null when neither
            // id is set, when no order comes back, or when the result is not a DCOrder.
            get
            {
                IdKey ord;

                if (OrderRowId != 0)
                    ord = ClientHelper.GetRefForceLoad(CompanyId, typeof(CreditorOrder), OrderRowId);
                else if (_OrderNumber != 0)
                    ord = ClientHelper.GetRefForceLoad(CompanyId, typeof(CreditorOrder), NumberConvert.ToString(_OrderNumber));
                else
                    return null;
                return (ord as DCOrder)?._DCAccount;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        public String PrCategory
        {
            get { return _PrCategory; }
            set
            {
                // KeyEqual decides whether the key changed, and a match returns without notifying;
                // a change also raises CategoryName, which is looked up from _PrCategory.
                if (ClientHelper.KeyEqual(_PrCategory, value))
                    return;
                _PrCategory = value;
                NotifyPropertyChanged("PrCategory");
                NotifyPropertyChanged("CategoryName");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(ProjectTask))]
        [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText))]
        public String Task { get { return _Task; } set { _Task = value; NotifyPropertyChanged("Task"); } }

        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText))]
        [NoSQL]
        public string CategoryName { get { return ClientHelper.GetName(CompanyId, typeof(PrCategory), _PrCategory); } }

        [ForeignKey(ForeignKeyTable = typeof(Project))]
        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText))]
        public string Project
        {
            get { return _Project; }
            set
            {
                // Uses plain string equality to skip unchanged values; a change also raises
                // ProjectName, which is looked up from _Project.
                if (_Project == value)
                    return;
                _Project = value;
                NotifyPropertyChanged("Project");
                NotifyPropertyChanged("ProjectName");
            }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }
        [Display(Name = "SalesPrice", ResourceType = typeof(DCOrderText))]
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }

        /// <summary>
        /// Backed by a field of this class, whereas the other values use inherited fields.
        /// </summary>
        string customerItemNumber;
        [Display(Name = "Number", ResourceType = typeof(InvItemAccountNameText))]
        public string CustomerItemNumber
        {
            get { return customerItemNumber; }
            set { customerItemNumber = value; NotifyPropertyChanged("CustomerItemNumber"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(PrWorkSpace))]
        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
        public string WorkSpace
        {
            get { return _WorkSpace; }
            set
            {
                // Compared with KeyEqual like PrCategory; only a real change is stored and
                // notified.
                if (ClientHelper.KeyEqual(_WorkSpace, value))
                    return;
                _WorkSpace = value;
                NotifyPropertyChanged("WorkSpace");
            }
        }

        [Display(Name = "DeleteLine", ResourceType = typeof(DCOrderText))]
        public bool DeleteLine { get { return _DeleteLine; } set { _DeleteLine = value; NotifyPropertyChanged("DeleteLine"); } }

        /// <summary>
        /// Public field exposed read-only through TaskSource, which JsonIgnore keeps out of
        /// serialized output.
        /// </summary>
        public object taskSource;
        [JsonIgnore]
        public object TaskSource => this.taskSource;

        #region relations
        [JsonIgnore]
        [Reporting]
        public CreditorOrderClient Order
        {
            get
            {
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<CreditorOrderClient>(CompanyId, typeof(CreditorOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetRefClient<CreditorOrderClient>(CompanyId, typeof(CreditorOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }
        /// <summary>
        /// Resolved from the project key on each read; ProjectName and PrCategoryRef below follow
        /// the same pattern.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _Project); } }
        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(CompanyId, typeof(PrCategory), _PrCategory); } }
        [JsonIgnore]
        [Reporting]
        public ProjectTaskClient ProjectTaskRef
        {
            // Null when no task key is set or no project is found. If the loaded key is a Project,
            // the task is searched in its Tasks, and the result is null when Tasks is null. If the
            // key is some other IdKey, the task is fetched through GetServerRef with that key
            // object.
            get
            {
                if (_Task == null)
                    return null;

                var idKey = ClientHelper.GetRefForceLoad(CompanyId, typeof(Project), _Project);
                if (idKey != null)
                {
                    var proj = idKey as Project;
                    if (proj != null)
                    {
                        if (proj.Tasks != null)
                            return proj.FindTask(_Task);
                    }
                    else
                        return ClientHelper.GetServerRef<ProjectTaskClient>(idKey, typeof(ProjectTask), _Task);
                }
                return null;
            }
        }
        #endregion
    }

}
