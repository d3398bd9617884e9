/*
 * Declares the project reservation line and the abstract base that it shares with the debtor order
 * and invoice proposal lines. The base gets the master table from the abstract RefMaster, so Name
 * and Account resolve the parent through one code path for every subclass. It works out sales
 * value, margin and margin ratio, maps Storage between enum values and names, and looks up
 * project, category, task and employee details from the stored keys. On import, PostImport takes
 * the storage default from the company before it calls the inherited setImport.
 */
using System; 
using Torlatec.DataModel; 
using Torlatec.Common; 
using Newtonsoft.Json; 
using System.Threading.Tasks; 
using Torlatec.ClientTools; 
using System.ComponentModel.DataAnnotations; 
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common.Utility;
using ZenmeTor.DebtorCreditor;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Reservations")]
    public class ProjectReservationLineClient : DebtorCommonOrderLineClient, TorlatecChildEntity, TorlatecBaseEntity,TorlatecStreamableEntity
    {
        /// <summary>
        /// In a reservation line the order row id points at a project, so this Project looks up the
        /// project key through _OrderRowId and hides the base Project, which returns _Project.
        /// </summary>
        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText)),ForeignKey(ForeignKeyTable = typeof(Project))]
        public string Project { get { return ClientHelper.GetKey(CompanyId, typeof(Project), _OrderRowId); } }

        /// <summary>
        /// The name of the project found through _OrderRowId.
        /// </summary>
        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Project), _OrderRowId); } }

        /// <summary>
        /// The project client found through _OrderRowId, in line with Project above.
        /// </summary>
        [JsonIgnore, Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _OrderRowId); } }

        public System.Type BaseEntityType()
        {
            return typeof(Torlatec.DataModel.ProjectReservationLine);
        }

        public override byte __DCType()
        {
            // Fixed type code for this line kind.
            return (byte)5;
        }

        public System.Type GetMaster()
        {
            return typeof(ProjectClient);
        }

        public override System.Type RefMaster()
        {
            // The master is a Project, so the inherited Name and Account look up projects by
            // _OrderRowId.
            return typeof(Project);
        }
    }

    public abstract class DebtorCommonOrderLineClient : DCOrderLineClient, IDefaultValues
    {
        /// <summary>
        /// Each subclass names the server table of its master here, and Name and Account pass it to
        /// their lookups.
        /// </summary>
        public abstract System.Type RefMaster();

        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText)), NoSQL]
        public double SalesValue
        {
            get
            {
                // A zero sales value falls back to the line amount, for example 0 and 400 give
                // 400.
                if (_SalesValue == 0d)
                    return _Amount;
                else
                    return _SalesValue;
            }
        }

        [Display(Name = "CostValue", ResourceType = typeof(DCOrderText)), NoSQL]
        public double CostValue { get { return costvalue(); } }

        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double Margin
        {
            // Sales value less cost, for example 400 - 300 = 100. Assigning is passed to the
            // inherited setPriceOnMargin.
            get { return SalesValue - CostValue; }
            set { setPriceOnMargin(value); }
        }

        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double MarginRatio
        {
            get
            {
                var s = SalesValue;
                // Returns 0 for a zero sales value instead of dividing by zero.
                if (s == 0d)
                    return 0d;
                // For example (400 - 300) * 100 / 400 = 25, rounded to two decimals.
                return Math.Round(((s - CostValue) * 100d) / s, 2);
            }
            set { setPriceOnRatio(value); }
        }

        [Display(Name = "DeliverNow", ResourceType = typeof(DCOrderText))]
        public double QtyNow
        {
            get { return _QtyNow; }
            set
            {
                _QtyNow = value;
                NotifyPropertyChanged("QtyNow");
            }
        }

        [Display(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string PostingAccount
        {
            set
            {
               _PostingAccount = value;
               NotifyPropertyChanged("PostingAccount"); 
            }
            get { return _PostingAccount; }
        }

        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        [AppEnum(EnumName = "StorageRegister")] 
        public string Storage
        {
            set
            {
                // A null name is ignored. Otherwise the name's position in the StorageRegister
                // list becomes the enum value, and the notice is raised only when that value
                // changes.
                if (value != null)
                {
                    var newVal = (StorageRegister)AppEnums.StorageRegister.IndexOf(value);
                    if (newVal != _Storage)
                    {
                        _Storage = newVal;
                        NotifyPropertyChanged("Storage");
                    }
                }
            }
            get
            {
                // The getter maps the enum's integer back to its name in the same list.
                return AppEnums.StorageRegister.ToString((int)_Storage);
            }
        }

        [Display(Name = "QtyDelivered", ResourceType = typeof(DCOrderText))]
        public double QtyDelivered
        {
            get { return _QtyDelivered; }
            set
            {
                _QtyDelivered = value;
                NotifyPropertyChanged("QtyDelivered");
                // Remaining is announced because it changes with the delivered quantity.
                NotifyPropertyChanged("Remaining");
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public String Name
        {
            get
            {
                // RefMaster picks the table, for example DebtorOrder for order lines. The row id
                // is tried before the stored number, and null is returned when neither is set.
                if (OrderRowId != 0)
                    return ClientHelper.GetName(CompanyId, RefMaster(), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetName(CompanyId, RefMaster(), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText)),ForeignKey(ForeignKeyTable = typeof(Debtor)), NoSQL]
        public string Account
        {
            get
            {
                IdKey idKey;
                // Force-loads the master, by row id when known and otherwise by number, to read
                // its debtor account.
                if (OrderRowId != 0)
                    idKey = ClientHelper.GetRefForceLoad(CompanyId, RefMaster(), OrderRowId);
                else if (_OrderNumber != 0)
                    idKey = ClientHelper.GetRefForceLoad(CompanyId, RefMaster(), NumberConvert.ToString(_OrderNumber));
                else
                    return null;
                // Null when the lookup fails or the master is not a DCOrder, which holds for a
                // Project master.
                return (idKey as DCOrder)?._DCAccount;
            }
        }

        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(Employee))]
        public string Employee
        {
            get { return _Employee; }
            set
            {
                // Keys that KeyEqual treats as equal are skipped, so they raise no notices.
                if (ClientHelper.KeyEqual(_Employee, value))
                    return;
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Employee), _Employee); } }

        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        [ForeignKey(ForeignKeyTable = typeof(InvItem), CacheFilter = typeof(InvItemSalesCacheFilter))]
        public override string Item
        {
            set
            {
                // Assigning the same item again raises no notices.
                if (_Item == value)
                    return;
                _Item = value;
                NotifyPropertyChanged("Item");
                // Decimals is announced along with the item.
                NotifyPropertyChanged("Decimals");
            }
            get { return _Item; }
        }

        [Display(Name = "PurchaseAccount", ResourceType = typeof(InventoryText))]
        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        public string PurchaseAccount
        {
            set
            {
                _PurchaseAccount = value;
                NotifyPropertyChanged("PurchaseAccount"); 
                // PurchaseName depends on _PurchaseAccount.
                NotifyPropertyChanged("PurchaseName");
            }
            get { return _PurchaseAccount; }
        }

        [Display(Name = "Purchaser", ResourceType = typeof(InventoryText)), NoSQL]
        public string PurchaseName { get { return ClientHelper.GetName(CompanyId, typeof(Creditor), _PurchaseAccount); } }

        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        public string PrCategory
        {
            get { return _PrCategory; }
            set
            {
                // An equal key is skipped. Otherwise CategoryName, which is derived from the key,
                // is announced as well.
                if (ClientHelper.KeyEqual(_PrCategory, value))
                    return;
                _PrCategory = value;
                NotifyPropertyChanged("PrCategory");
                NotifyPropertyChanged("CategoryName");
            }
        }

        [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(ProjectTask))]
        public string Task
        {
            get { return _Task; }
            // Unlike the other key setters, Task has no equality check and notifies on every
            // assignment.
            set { _Task = value;
                NotifyPropertyChanged("Task");
            }
        }

        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get { return ClientHelper.GetName(CompanyId, typeof(PrCategory), _PrCategory); } }

        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText)),ForeignKey(ForeignKeyTable = typeof(Project))]
        public string Project { get { return _Project; } }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Project), _Project); } }

        /// <summary>
        /// Backing store for CustomerItemNumber.
        /// </summary>
        private string customerItemNumber;

        [Display(Name = "Number", ResourceType = typeof(InvItemAccountNameText))]
        public string CustomerItemNumber
        {
            get { return customerItemNumber; }
            set
            {
                customerItemNumber = value;
                NotifyPropertyChanged("CustomerItemNumber");
            }
        }

        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(PrWorkSpace))]
        public string WorkSpace
        {
            get { return _WorkSpace; }
            set
            {
                // Keys that KeyEqual treats as equal are skipped.
                if (ClientHelper.KeyEqual(_WorkSpace, value))
                    return;
                _WorkSpace = value;
                NotifyPropertyChanged("WorkSpace");
            }
        }

        [JsonIgnore, Reporting]
        public CreditorClient PurchaseAccountRef { get {return _PurchaseAccountRef;} }

        [JsonIgnore, Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _Project); } }

        [JsonIgnore, Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(CompanyId, typeof(PrCategory), _PrCategory); } }

        [JsonIgnore, Reporting]
        public ProjectTaskClient ProjectTaskRef
        {
            get
            {
                // With no task key there is nothing to find, so null is returned.
                if (_Task == null)
                    return null;
                // The task is found through its project, so the project is force-loaded by
                // _Project first.
                var R = ClientHelper.GetRefForceLoad(CompanyId, typeof(Project), _Project);
                if (R != null)
                {
                    var re = R as Project;
                    if (re != null)
                    {
                        // For a loaded Project, the task is searched in its own task list, and a
                        // null list gives null. When the reference is not a Project, it is passed
                        // to GetServerRef together with the task key.
                        if (re.Tasks != null)
                            return re.FindTask(_Task);
                    }
                    else
                        return ClientHelper.GetServerRef<ProjectTaskClient>(R, typeof(ProjectTask), _Task);
                }
                return null;
            }
        }

        /// <summary>
        /// No defaults are set on init.
        /// </summary>
        public void OnInit(DefaultValuesFiller parm)
        {
        }

        public void PostImport(DefaultValuesFiller parm)
        {
            // When the company is not found, nothing happens: neither the storage default is set
            // nor setImport is called.
            var comp = Company.Get(parm.api.CompanyId);
            if (comp != null)
            {
                // Imported lines take the company's default order line storage before the
                // inherited setImport runs.
                _Storage = comp._OrderLineStorage;
                setImport();
            }
        }
    }

}
