/*
 * Client row model for a production order line, whose quantities are labelled as consumed. As with
 * purchase lines, the parent production order is tracked by number and by row id; the number
 * setter fills both, and the getters fall back between them. Several shown values are read from
 * related records rather than stored: the order name, the produced item, and the employee and
 * purchaser names. Storage text maps to positions in the ProductionRegister list.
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
    [ClientTable(LabelKey = "ProductionLines")]
    public class ProductionOrderLineClient : DCOrderLineClient, TorlatecChildEntity, IDefaultValues
    {
        public override byte __DCType() { return (byte)DCType.Production; }
        public Type BaseEntityType() { return typeof(ProductionOrderLine); }
        public Type GetMaster() { return typeof(ProductionOrderClient); }

        public void OnInit(DefaultValuesFiller parm) { }

        /// <summary>
        /// No company default storage is applied here; importing only calls setImport.
        /// </summary>
        public void PostImport(DefaultValuesFiller parm)
        {
            setImport();
        }

        [ForeignKey(ForeignKeyTable = typeof(ProductionOrder))]
        [Display(Name = "ProductionNumber", ResourceType = typeof(DCOrderText))]
        [Key]
        public string OrderNumber
        {
            // Returns the stored number first, then the key of the order at OrderRowId, and null
            // when both are 0.
            get
            {
                if (_OrderNumber != 0)
                    return NumberConvert.ToString(_OrderNumber);
                if (OrderRowId != 0)
                    return ClientHelper.GetKey(CompanyId, typeof(ProductionOrder), OrderRowId);
                return null;
            }

            set
            {
                // The number is stored before the lookup, and _OrderRowId is only replaced when a
                // ProductionOrder is found.
                _OrderNumber = (int)NumberConvert.ToInt(value);

                var prod = ClientHelper.GetRefForceLoad(CompanyId, typeof(ProductionOrder), value);
                if (prod != null)
                    _OrderRowId = prod.RowId;

                NotifyPropertyChanged("OrderNumber");
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Falls back to parsing the OrderNumber text, for example a key "2040" resolved from the
        /// row id gives 2040 when _OrderNumber is 0.
        /// </summary>
        public int OrderNumberOrg { get { return _OrderNumber == 0 ? (int)NumberConvert.ToInt(OrderNumber) : _OrderNumber; } }

        [Display(Name = "CostValue", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public double CostValue { get { return costvalue(); } }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "ItemIssueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        [AppEnum(EnumName = "ProductionRegister")]
        public string Storage
        {
            // Storage is an index into the ProductionRegister list rather than the purchase list
            // used by the other line types.
            get { return AppEnums.ProductionRegister.ToString((int)_Storage); }
            set
            {
                if (value != null)
                {
                    var newW = (StorageRegister)AppEnums.ProductionRegister.IndexOf(value);
                    if (newW != _Storage)
                    {
                        _Storage = newW;
                        NotifyPropertyChanged("Storage");
                    }
                }
            }
        }

        [Display(Name = "Consumed", ResourceType = typeof(DCOrderText))]
        public double QtyDelivered { get { return _QtyDelivered; } set { _QtyDelivered = value; NotifyPropertyChanged("QtyDelivered"); NotifyPropertyChanged("Remaining"); } }

        [Display(Name = "ConsumeNow", ResourceType = typeof(DCOrderText))]
        public double QtyNow { get { return _QtyNow; } set { _QtyNow = value; NotifyPropertyChanged("QtyNow"); } }

        [Display(Name = "Name", ResourceType = typeof(InventoryText))]
        [NoSQL]
        public string Name
        {
            get
            {
                if (OrderRowId != 0)
                    return ClientHelper.GetName(CompanyId, typeof(ProductionOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetName(CompanyId, typeof(ProductionOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Display(Name = "ProdItem", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public string ProdItem
        {
            get
            {
                // The produced item comes from the parent order's _ProdItem. The order is
                // force-loaded by row id, else by number, and the result is null when neither is
                // set or when the result is not a ProductionOrder.
                IdKey prod;
                if (OrderRowId != 0)
                    prod = ClientHelper.GetRefForceLoad(CompanyId, typeof(ProductionOrder), OrderRowId);
                else if (_OrderNumber != 0)
                    prod = ClientHelper.GetRefForceLoad(CompanyId, typeof(ProductionOrder), NumberConvert.ToString(_OrderNumber));
                else
                    return null;
                return (prod as ProductionOrder)?._ProdItem;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        public string Employee
        {
            get { return _Employee; }
            set
            {
                // KeyEqual skips unchanged keys; a change also raises EmployeeName, which is
                // looked up from _Employee.
                if (ClientHelper.KeyEqual(_Employee, value))
                    return;
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Employee), _Employee); } }

        [Display(Name = "ReportAsFinished", ResourceType = typeof(InvJournalLineLineText))]
        public bool ReportAsFinished
        {
            get { return _ReportAsFinished; }
            set
            {
                // There is no equality check, so every assignment raises the notification,
                // including one with the current value.
                _ReportAsFinished = value;
                NotifyPropertyChanged("ReportAsFinished");
            }
        }

        [Display(Name = "ReportAsFinishedDeep", ResourceType = typeof(InvJournalLineLineText))]
        public bool ReportAsFinishedDeep
        {
            get { return _ReportAsFinishedDeep; }
            set
            {
                _ReportAsFinishedDeep = value;
                NotifyPropertyChanged("ReportAsFinishedDeep");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        [Display(Name = "PurchaseAccount", ResourceType = typeof(InventoryText))]
        public string PurchaseAccount
        {
            get { return _PurchaseAccount; }
            set
            {
                // Every assignment raises both PurchaseAccount and PurchaseName, because the name
                // is looked up from this key.
                _PurchaseAccount = value;
                NotifyPropertyChanged("PurchaseAccount");
                NotifyPropertyChanged("PurchaseName");
            }
        }

        [Display(Name = "Purchaser", ResourceType = typeof(InventoryText))]
        [NoSQL]
        public string PurchaseName { get { return ClientHelper.GetName(CompanyId, typeof(Creditor), _PurchaseAccount); } }

        [JsonIgnore]
        [Reporting]
        public CreditorClient PurchaseAccountRef => _PurchaseAccountRef;

        [JsonIgnore]
        [Reporting]
        public ProductionOrderClient Production
        {
            // Resolves the parent production order client by row id, else by number, else returns
            // null.
            get
            {
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<ProductionOrderClient>(CompanyId, typeof(ProductionOrder), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetRefClient<ProductionOrderClient>(CompanyId, typeof(ProductionOrder), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }
    }
}
