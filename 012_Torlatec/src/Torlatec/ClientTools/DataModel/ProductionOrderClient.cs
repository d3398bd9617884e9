using System;
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.ComponentModel.DataAnnotations;
using static Torlatec.ClientTools.Localization;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProductionOrders")]
    public class ProductionOrderClient : ProductionOrder, TorlatecChildEntity, IVariant
    {
        public object locationSource;

#if SILVERLIGHT
        public override string KeyName { get { return Name; } }
#else
        public override string KeyName { get { return Name; } }
#endif
        public override string PropertyOfKeyStr { get { return "ProductionNumber"; } }
        [Key][NoSQL]
        public int PrimaryKeyId
        {
            get { return this.RowId; }
        }
        [Key]
        [Display(Name = "ProductionNumber", ResourceType = typeof(DCOrderText))]
        public int ProductionNumber
        {
            get { return this._OrderNumber; }
            set { this._OrderNumber = value; NotifyPropertyChanged("ProductionNumber"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItem))]
        [Display(Name = "ProdItem", ResourceType = typeof(DCOrderText)), Required]
        public string ProdItem { get { return _ProdItem; } set { _ProdItem = value; NotifyPropertyChanged("ProdItem"); NotifyPropertyChanged("Name"); NotifyPropertyChanged("Item"); NotifyPropertyChanged("Decimals"); } }
        [Display(Name = "ProdQty", ResourceType = typeof(DCOrderText))]
        public double ProdQty
        {
            get
            {
                return _ProdQty;
            }
            set
            {
                _ProdQty = value;
                NotifyPropertyChanged("ProdQty");
                NotifyPropertyChanged("Remaining");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant1))]
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        public string Variant1
        {
            get
            {
                return _Variant1;
            }
            set
            {
                _Variant1 = value;
                NotifyPropertyChanged("Variant1");
                NotifyPropertyChanged("Variant1Name");
                NotifyPropertyChanged("Variant");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant2))]
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        public string Variant2
        {
            get
            {
                return _Variant2;
            }
            set
            {
                _Variant2 = value;
                NotifyPropertyChanged("Variant2");
                NotifyPropertyChanged("Variant2Name");
                NotifyPropertyChanged("Variant");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant3))]
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        public string Variant3
        {
            get
            {
                return _Variant3;
            }
            set
            {
                _Variant3 = value;
                NotifyPropertyChanged("Variant3");
                NotifyPropertyChanged("Variant3Name");
                NotifyPropertyChanged("Variant");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant4))]
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        public string Variant4
        {
            get
            {
                return _Variant4;
            }
            set
            {
                _Variant4 = value;
                NotifyPropertyChanged("Variant4");
                NotifyPropertyChanged("Variant4Name");
                NotifyPropertyChanged("Variant");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant5))]
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        public string Variant5
        {
            get
            {
                return _Variant5;
            }
            set
            {
                _Variant5 = value;
                NotifyPropertyChanged("Variant5");
                NotifyPropertyChanged("Variant5Name");
                NotifyPropertyChanged("Variant");
            }
        }

        public string Item
        {
            get
            {
                return _ProdItem;
            }
        }
#if !APP
        [NoSQL][Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText))]
        public string Variant1Name
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant1), _Variant1);
            }
        }
        [NoSQL][Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText))]
        public string Variant2Name
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant2), _Variant2);
            }
        }
        [NoSQL][Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText))]
        public string Variant3Name
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant3), _Variant3);
            }
        }
        [NoSQL][Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText))]
        public string Variant4Name
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant4), _Variant4);
            }
        }
        [NoSQL][Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText))]
        public string Variant5Name
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant5), _Variant5);
            }
        }
        [NoSQL][Display(Name = "WarehouseName", ResourceType = typeof(InvTransText))]
        public string WarehouseName
        {
            get
            {
                return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvWarehouse), _Warehouse);
            }
        }
#endif
        [NoSQL][Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        public string Variant
        {
            get { return InvVariant.VariantStr(this); }
            set { InvVariant.SetMultiVariant(this, value); }
        }
        [NoSQL]
        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        public string VariantName
        {
            get { return InvVariant.VariantNameStr(this); }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvWarehouse))]
        [Display(Name = "Warehouse", ResourceType = typeof(DCOrderText))]
        public string Warehouse
        {
            get { return _Warehouse; }
            set
            {
                if (ClientHelper.KeyEqual(_Warehouse, value))
                    return;
                this._Warehouse = value;
                NotifyPropertyChanged("Warehouse");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvLocation))]
        [Display(Name = "Location", ResourceType = typeof(DCOrderText))]
        public string Location
        {
            get { return _Location; }
            set
            {
                if (ClientHelper.KeyEqual(_Location, value))
                    return;
                this._Location = value;
                NotifyPropertyChanged("Location");
            }
        }

#if !APP
        [NoSQL][Display(Name = "Name", ResourceType = typeof(InventoryText))]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvItem), this._ProdItem); } }
#endif
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProductionOrderGroup))]
        [Display(Name = "Group", ResourceType = typeof(DCOrderText))]
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); NotifyPropertyChanged("GroupName"); } }
#if !APP
        [NoSQL]
        [Display(Name = "GroupName", ResourceType = typeof(DCOrderGroupText))]
        public string GroupName { get { return ClientHelper.GetNameKey(CompanyId, typeof(Torlatec.DataModel.ProductionOrderGroup), this._Group); } }

#endif
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string Account { get { return _DCAccount; } set { _DCAccount = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); } }
#if !APP
        [NoSQL]
        [Display(Name = "AccountName", ResourceType = typeof(DCOrderText))]
        public string AccountName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), this._DCAccount); } }
#endif

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorOrder))]
        [Display(Name = "SalesOrder", ResourceType = typeof(DCOrderText))]
        public string RelatedOrder
        {
            get { return (_RelatedOrder != 0) ? NumberConvert.ToString(this._RelatedOrder) : null; }
            set
            {
                _RelatedOrder = (int)NumberConvert.ToInt(value);
                NotifyPropertyChanged("RelatedOrder");
            }
        }


        [StringLength(40)]
        [Display(Name = "BatchNumber", ResourceType = typeof(DCOrderText))]
        public string BatchNumber
        {
            get { return _BatchNumber; }
            set
            {
                _BatchNumber = value;
                NotifyPropertyChanged("BatchNumber");
            }
        }

        [Display(Name = "Expire", ResourceType = typeof(InvSerieBatchText))]
        public DateTime Expire { get { return _DueDate; } set { _DueDate = value; NotifyPropertyChanged("Expire"); } }

        [Display(Name = "PutOnStock", ResourceType = typeof(DCOrderText))]
        public double ProducedQty
        {
            get
            {
                return _ProducedQty;
            }
            set
            {
                _ProducedQty = value;
                NotifyPropertyChanged("ProducedQty");
                NotifyPropertyChanged("Remaining");
            }
        }
        [AppEnum(EnumName="StorageRegisterPurchage")]
        [Display(Name = "Storage", ResourceType = typeof(DCOrderText))]
        public string Storage
        {
            get { return AppEnums.StorageRegisterPurchage.ToString((int)_Storage); }
            set
            {
                if (value != null)
                {
                    var val = (StorageRegister)AppEnums.StorageRegisterPurchage.IndexOf(value);
                    if (val != _Storage)
                    {
                        _Storage = val;
                        NotifyPropertyChanged("Storage");
                    }
                }
            }
        }
        [Display(Name = "Remaining", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public double Remaining
        {
            get
            {
                return _ProdQty - _ProducedQty;
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [Display(Name = "LastReportedFinished", ResourceType = typeof(DCOrderText))]
        public DateTime LastReportedFinished
        {
            get { return _LastInvoice; }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int Decimals
        {
            get
            {
                if (_ProdItem != null)
                {
                    var item = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.InvItem), _ProdItem);
                    if (item != null)
                    {
                        var invItem = item as InvItem;
                        if (invItem != null)
                            return invItem._Decimals;
                        var prop = ClientHelper.GetProperty(item, "Decimals");
                        return Convert.ToByte(prop);
                    }
                }
                return 2;
            }
        }

        public System.Collections.Generic.IEnumerable<ProductionOrderLineClient> Lines
        {
            get { return (IEnumerable<ProductionOrderLineClient>)getRef(4); }
            set { this.setRef(value, 4); }
        }

        public System.Collections.Generic.IEnumerable<InvBOMClient> BOMs
        {
            get { return (IEnumerable<InvBOMClient>)getRef(5); }
            set { this.setRef(value, 5); }
        }
#if !SILVERLIGHT
        [Newtonsoft.Json.JsonIgnore][Reporting]
        public InvItemClient ProdItemRef
        {
            get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(Torlatec.DataModel.InvItem), this._ProdItem); }
        }
        [Newtonsoft.Json.JsonIgnore][Reporting]
        public DebtorClient Debtor
        {
            get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), this._DCAccount); }
        }
        [Newtonsoft.Json.JsonIgnore][Reporting]
        public DebtorOrderClient RelatedOrderRef
        {
            get { return ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrder), NumberConvert.ToStringNull(this._RelatedOrder)); }
        }
#endif

        [Newtonsoft.Json.JsonIgnore]
        public object LocationSource { get { return locationSource; } }
    }
}
