using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Client base of all order lines: the line fields as properties, and the pricing helpers the
    /// line clients use (cost value, price from margin or margin ratio).
    /// </summary>
    public abstract class DCOrderLineClient : DCOrderLine, IVariant, INotifyPropertyChanged
    {
        public virtual string Item { get { return _Item; } set { _Item = value; NotifyPropertyChanged("Item"); } }
        public double Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("Total"); } }
        public double Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); NotifyPropertyChanged("Total"); } }
        public double DiscountPct { get { return _DiscountPct; } set { _DiscountPct = value; NotifyPropertyChanged("DiscountPct"); NotifyPropertyChanged("Total"); } }
        [NoSQL]
        public double Total { get { return _Amount; } }
        public string Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }
        public string EAN { get { return _EAN; } set { _EAN = value; NotifyPropertyChanged("EAN"); } }
        public string SerieBatch { get { return _SerieBatch; } set { _SerieBatch = value; NotifyPropertyChanged("SerieBatch"); } }
        public string Note { get { return _Note; } set { _Note = value; NotifyPropertyChanged("Note"); } }
        public string Vat { get { return _Vat; } set { _Vat = value; NotifyPropertyChanged("Vat"); } }
        public ItemUnit Unit { get { return _Unit; } set { _Unit = value; NotifyPropertyChanged("Unit"); } }
        public string Warehouse { get { return _Warehouse; } set { _Warehouse = value; NotifyPropertyChanged("Warehouse"); NotifyPropertyChanged("Location"); } }
        public string Location { get { return _Location; } set { _Location = value; NotifyPropertyChanged("Location"); } }
        public string Variant1 { get { return _Variant1; } set { _Variant1 = value; NotifyPropertyChanged("Variant1"); NotifyPropertyChanged("Variant"); } }
        public string Variant2 { get { return _Variant2; } set { _Variant2 = value; NotifyPropertyChanged("Variant2"); NotifyPropertyChanged("Variant"); } }
        public string Variant3 { get { return _Variant3; } set { _Variant3 = value; NotifyPropertyChanged("Variant3"); NotifyPropertyChanged("Variant"); } }
        public string Variant4 { get { return _Variant4; } set { _Variant4 = value; NotifyPropertyChanged("Variant4"); NotifyPropertyChanged("Variant"); } }
        public string Variant5 { get { return _Variant5; } set { _Variant5 = value; NotifyPropertyChanged("Variant5"); NotifyPropertyChanged("Variant"); } }
        [NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant1), _Variant1); } }
        [NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant2), _Variant2); } }
        [NoSQL]
        public string Variant3Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant3), _Variant3); } }
        [NoSQL]
        public string Variant4Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant4), _Variant4); } }
        [NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant5), _Variant5); } }
        [NoSQL]
        public string Variant { get { return InvVariant.VariantStr(this); } set { InvVariant.SetMultiVariant(this, value); } }
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }

        protected CreditorClient _PurchaseAccountRef { get { return ClientHelper.GetRefClient<CreditorClient>(CompanyId, typeof(Creditor), _PurchaseAccount); } }

        /// <summary>
        /// Set by PostImport once an imported line got its defaults.
        /// </summary>
        protected bool _Imported;
        protected void setImport() { _Imported = true; }

        /// <summary>
        /// The cost of the line: cost price times quantity.
        /// </summary>
        protected double costvalue() { return Math.Round(_CostPrice * _Qty, 2); }

        /// <summary>
        /// Sets the price that gives this line value, undoing the discount percent and amount.
        /// A line without quantity, or a discount of 100%, keeps its price.
        /// </summary>
        void setPriceOnValue(double value)
        {
            if (_Qty == 0d || _DiscountPct >= 100d)
                return;
            if (_DiscountPct != 0d)
                value = value * 100d / (100d - _DiscountPct);
            Price = Math.Round(value / _Qty + _Discount, 2);
        }
        protected void setPriceOnMargin(double margin) { setPriceOnValue(costvalue() + margin); }
        /// <summary>
        /// Margin ratio is the margin in percent of the sales value, so cost 60 and 25% give 80.
        /// </summary>
        protected void setPriceOnRatio(double ratio) { if (ratio < 100d) setPriceOnValue(costvalue() * 100d / (100d - ratio)); }

        /// <summary>
        /// Takes item, cost price and (when asked) unit from the item, the storage only for items
        /// kept on stock, and the item's warehouse and location when the line has none.
        /// </summary>
        public void SetItemValues(InvItem item, StorageRegister storage, bool setUnit = true)
        {
            _Item = item._Item;
            _CostPrice = item._CostPrice;
            if (setUnit)
                _Unit = item._SalesUnit;
            _Storage = item._UseStorage ? storage : 0;
            if (_Warehouse == null)
            {
                _Warehouse = item._Warehouse;
                _Location = item._Location;
            }
            NotifyPropertyChanged("Item");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
