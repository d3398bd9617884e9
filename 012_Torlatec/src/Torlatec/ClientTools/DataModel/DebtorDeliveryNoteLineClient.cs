using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
#if !SILVERLIGHT
using System.Data;
using DataRowView = System.Data.DataRowView;
#endif

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "DebtorDeliveryNoteLines")]
    public class DebtorDeliveryNoteLineClient : DebtorDeliveryNoteLine, INotifyPropertyChanged, IVariant
    {
        public IdKey _itm;
        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        public new string Item
        {
            get { return _Item; }
            set
            {
                _Item = value;
                NotifyPropertyChanged("Item");
            }
        }

        [Display(Name = "ItemName", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public string ItemName { get { return itm?.KeyName; } }

        [Display(Name = "Date", ResourceType = typeof(DeliveryNoteLineText))]
        [Key]
        public new DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                NotifyPropertyChanged("Date");
            }
        }

        [Display(Name = "LineNumber", ResourceType = typeof(DeliveryNoteLineText))]
        [Key]
        public new int LineNumber
        {
            get { return _LineNumber; }
        }

        [Display(Name = "Qty", ResourceType = typeof(DeliveryNoteLineText))]
        public new double Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }

        [Display(Name = "Week", ResourceType = typeof(DeliveryNoteLineText))]
        public new byte Week
        {
            get { return _Week; }
            set
            {
                _Week = value;
                NotifyPropertyChanged("Week");
            }
        }

        [Display(Name = "DateOnOrder", ResourceType = typeof(DeliveryNoteLineText))]
        public new DateTime DateOnOrder
        {
            get { return _DateOnOrder; }
            set
            {
                _DateOnOrder = value;
                NotifyPropertyChanged("DateOnOrder");
            }
        }

        [AppEnum(EnumName = "ItemUnit")]
        [Display(Name = "Unit", ResourceType = typeof(DeliveryNoteLineText))]
        public string Unit
        {
            get { return AppEnums.ItemUnit.ToString((int)_Unit); }
            set
            {
                _Unit = (ItemUnit)AppEnums.ItemUnit.IndexOf(value);
                NotifyPropertyChanged("Unit");
            }
        }

        [Display(Name = "OrderNumber", ResourceType = typeof(DeliveryNoteLineText))]
        public new int OrderNumber
        {
            get { return _OrderNumber; }
            set
            {
                _OrderNumber = value;
                NotifyPropertyChanged("OrderNumber");
            }
        }

        [Display(Name = "DeliveryNoteNumber", ResourceType = typeof(DeliveryNoteLineText))]
        public new int DeliveryNoteNumber
        {
            get { return _DeliveryNoteNumber; }
            set
            {
                _DeliveryNoteNumber = value;
                NotifyPropertyChanged("DeliveryNoteNumber");
            }
        }

        [Display(Name = "InvoiceRowId", ResourceType = typeof(DeliveryNoteLineText))]
        [Key]
        public new int InvoiceRowId
        {
            get { return _InvoiceRowId; }
            set
            {
                _InvoiceRowId = value;
                NotifyPropertyChanged("InvoiceRowId");
            }
        }

        [Display(Name = "Text", ResourceType = typeof(DeliveryNoteLineText))]
        public new string Text
        {
            get { return (_Text ?? itm?.KeyName); }
            set
            {
                _Text = value;
                NotifyPropertyChanged("Text");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant1))]
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        public new string Variant1
        {
            get { return _Variant1; }
            set
            {
                _Variant1 = value;
                NotifyPropertyChanged("Variant1");
                NotifyPropertyChanged("Variant1Name");
                NotifyPropertyChanged(nameof(Variant));
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant2))]
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        public new string Variant2
        {
            get { return _Variant2; }
            set
            {
                _Variant2 = value;
                NotifyPropertyChanged("Variant2");
                NotifyPropertyChanged("Variant2Name");
                NotifyPropertyChanged(nameof(Variant));
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant3))]
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        public new string Variant3
        {
            get { return _Variant3; }
            set
            {
                _Variant3 = value;
                NotifyPropertyChanged("Variant3");
                NotifyPropertyChanged("Variant3Name");
                NotifyPropertyChanged(nameof(Variant));
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant4))]
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        public new string Variant4
        {
            get { return _Variant4; }
            set
            {
                _Variant4 = value;
                NotifyPropertyChanged("Variant4");
                NotifyPropertyChanged("Variant4Name");
                NotifyPropertyChanged(nameof(Variant));
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant5))]
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        public new string Variant5
        {
            get { return _Variant5; }
            set
            {
                _Variant5 = value;
                NotifyPropertyChanged("Variant5");
                NotifyPropertyChanged("Variant5Name");
                NotifyPropertyChanged(nameof(Variant));
            }
        }

        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant
        {
            get { return InvVariant.VariantStr(this); }
            set { InvVariant.SetMultiVariant(this, value); }
        }

        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string VariantName
        {
            get { return InvVariant.VariantNameStr(this); }
        }

        [Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant1), _Variant1); } }

        [Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant2), _Variant2); } }

        [Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant3Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant3), _Variant3); } }

        [Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant4Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant4), _Variant4); } }

        [Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant5), _Variant5); } }

        [ForeignKey(ForeignKeyTable = typeof(InvWarehouse))]
        [Display(Name = "Warehouse", ResourceType = typeof(DCOrderText))]
        public new string Warehouse
        {
            get { return _Warehouse; }
            set
            {
                if (ClientHelper.KeyEqual(_Warehouse, value)) return;
                _Warehouse = value;
                NotifyPropertyChanged("Warehouse");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(InvLocation))]
        [Display(Name = "Location", ResourceType = typeof(DCOrderText))]
        public new string Location
        {
            get { return _Location; }
            set
            {
                if (ClientHelper.KeyEqual(_Location, value)) return;
                _Location = value;
                NotifyPropertyChanged("Location");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(EmployeeText))]
        public new string Employee
        {
            get { return _Employee; }
            set
            {
                _Employee = value;
                NotifyPropertyChanged("Employee");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public new string Dimension1
        {
            get { return _Dim1; }
            set
            {
                _Dim1 = value;
                NotifyPropertyChanged("Dimension1");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public new string Dimension2
        {
            get { return _Dim2; }
            set
            {
                _Dim2 = value;
                NotifyPropertyChanged("Dimension2");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public new string Dimension3
        {
            get { return _Dim3; }
            set
            {
                _Dim3 = value;
                NotifyPropertyChanged("Dimension3");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public new string Dimension4
        {
            get { return _Dim4; }
            set
            {
                _Dim4 = value;
                NotifyPropertyChanged("Dimension4");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public new string Dimension5
        {
            get { return _Dim5; }
            set
            {
                _Dim5 = value;
                NotifyPropertyChanged("Dimension5");
            }
        }

        [Display(Name = "ExpectedDate", ResourceType = typeof(DeliveryNoteLineText))]
        public new DateTime ExpectedDate
        {
            get { return _ExpectedDate; }
            set
            {
                _ExpectedDate = value;
                NotifyPropertyChanged("ExpectedDate");
            }
        }

        [Display(Name = "Remaining", ResourceType = typeof(DeliveryNoteLineText))]
        public new double Remaining
        {
            get { return _Remaining; }
            set
            {
                _Remaining = value;
                NotifyPropertyChanged("Remaining");
            }
        }

        [Display(Name = "Note", ResourceType = typeof(DeliveryNoteLineText))]
        public new string Note
        {
            get { return _Note; }
            set
            {
                _Note = value;
                NotifyPropertyChanged("Note");
            }
        }

        [Display(Name = "ReferenceNumber", ResourceType = typeof(DeliveryNoteLineText))]
        public new string ReferenceNumber
        {
            get { return _ReferenceNumber; }
            set
            {
                _ReferenceNumber = value;
                NotifyPropertyChanged("ReferenceNumber");
            }
        }

        [Display(Name = "DiscountPct", ResourceType = typeof(DCOrderText))]
        public new double? DiscountPct { get { return ClientHelper.DoubleTestNull(_DiscountPct); } }

        [Display(Name = "Discount", ResourceType = typeof(DCOrderText))]
        public double? Discount { get { return ClientHelper.DoubleTestNull(_Discount); } }

        [Display(Name = "QtyPrice", ResourceType = typeof(InvTransText))]
        [Price]
        public double SalesPrice { get { return _Price; } }

        [AppEnum(EnumName = "Currencies")]
        [Display(Name = "Currency", ResourceType = typeof(DCAccountText))]
        public string Currency { get { return AppEnums.Currencies.ToString((int)_Currency); } }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        public string DCAccount { get { return _DCAccount; } }

        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        [NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(Debtor), _DCAccount); } }

        protected internal IdKey itm {
            get {
                return (_itm?.KeyStr == _Item) ? _itm : (_itm = ClientHelper.GetRefForceLoad(_CompanyId, typeof(InvItem), _Item));
            }
        }

        [JsonIgnore]
        public int Decimals
        {
            get
            {
                var itm = this.itm;
                if (itm != null)
                {
                    if (itm is InvItem)
                        return ((InvItem)itm)._Decimals;
                    else
                        return Convert.ToByte(ClientHelper.GetProperty(itm, "Decimals"));
                }
                return 2;
            }
        }

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _DCAccount); } }

        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(Torlatec.DataModel.InvItem), _Item); } }

        [JsonIgnore]
        [Reporting]
        public EmployeeClient RefEmployee { get { return ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }

        [JsonIgnore]
        [Reporting]
        public InvVariantDetailClient VariantDetail
        {
            get
            {
                if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                    return ClientHelper.GetRecordClient<InvVariantDetailClient>(_CompanyId, typeof(Torlatec.DataModel.InvVariantDetail), InvVariantDetail.CreateKey(this));
                else if (ClientHelper.ReturnEmptyRecord)
                    return ClientHelper.GetEmptyRow<InvVariantDetailClient>(_CompanyId, typeof(Torlatec.DataModel.InvVariantDetail));
                else
                    return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvStandardVariantClient StandardVariant
        {
            get
            {
                var itm = this.itm;
                if (itm != null)
                {
                    if (itm is InvItem)
                        return ClientHelper.GetRefClient<InvStandardVariantClient>(_CompanyId, typeof(Torlatec.DataModel.InvStandardVariant), ((InvItem)itm)._StandardVariant);
                    else
                    {
                        var varId = Convert.ToInt16(ClientHelper.GetProperty(itm, "StandardVariant"));
                        return ClientHelper.GetRefClient<InvStandardVariantClient>(_CompanyId, typeof(Torlatec.DataModel.InvStandardVariant), varId);
                    }
                }
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvWarehouseClient WarehouseRef { get { return ClientHelper.GetRefClient<InvWarehouseClient>(_CompanyId, typeof(Torlatec.DataModel.InvWarehouse), _Warehouse); } }

        [JsonIgnore]
        [Reporting]
        public InvLocationClient LocationRef { get { return InvLocationClient.Lookup(_CompanyId, _Warehouse, _Location); } }

        [JsonIgnore]
        [Reporting]
        public DebtorOrderClient Order { get { return (_OrderNumber == 0 ? null : ClientHelper.GetRefClient<DebtorOrderClient>(CompanyId, typeof(Torlatec.DataModel.DebtorOrder), Common.Utility.NumberConvert.ToString(_OrderNumber))); } }

        public IEnumerable<InvSerieBatchClient> SerieBatches { get { return null; } }

        [JsonIgnore]
        [Reporting]
        public GLDimType1Client RefDimension1 { get { return ClientHelper.GetRefClient<GLDimType1Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType1), _Dim1); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType2Client RefDimension2 { get { return ClientHelper.GetRefClient<GLDimType2Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType2), _Dim2); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType3Client RefDimension3 { get { return ClientHelper.GetRefClient<GLDimType3Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType3), _Dim3); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType4Client RefDimension4 { get { return ClientHelper.GetRefClient<GLDimType4Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType4), _Dim4); } }

        [JsonIgnore]
        [Reporting]
        public GLDimType5Client RefDimension5 { get { return ClientHelper.GetRefClient<GLDimType5Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType5), _Dim5); } }
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
