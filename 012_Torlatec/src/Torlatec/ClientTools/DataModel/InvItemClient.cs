/*
 * Wraps the inventory item record for client binding, exposing its fields as properties that store
 * the value and then raise PropertyChanged under the property's name. InventoryGroup is derived:
 * each read resolves the group row from the _Group key through ClientHelper.GetRefClient.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "InventoryItems")]
    public class InvItemClient : InvItem, INotifyPropertyChanged
    {
        public string Item { get { return _Item; } set { _Item = value; NotifyPropertyChanged("Item"); } }
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        public string EAN { get { return _EAN; } set { _EAN = value; NotifyPropertyChanged("EAN"); } }
        public string Group { get { return _Group; } set { _Group = value; NotifyPropertyChanged("Group"); } }
        public double SalesPrice1 { get { return _SalesPrice1; } set { _SalesPrice1 = value; NotifyPropertyChanged("SalesPrice1"); } }
        public double SalesPrice2 { get { return _SalesPrice2; } set { _SalesPrice2 = value; NotifyPropertyChanged("SalesPrice2"); } }
        public double SalesPrice3 { get { return _SalesPrice3; } set { _SalesPrice3 = value; NotifyPropertyChanged("SalesPrice3"); } }
        public ItemUnit SalesUnit { get { return _SalesUnit; } set { _SalesUnit = value; NotifyPropertyChanged("SalesUnit"); } }
        /// <summary>
        /// The setter narrows the int to byte and the getter widens it back, so only values from 0
        /// to 255 come back unchanged; for example, 2 is stored as 2 and read as 2.
        /// </summary>
        public int Decimals { get { return _Decimals; } set { _Decimals = (byte)value; NotifyPropertyChanged("Decimals"); } }
        public int UNSPSC { get { return _UNSPSC; } set { _UNSPSC = value; NotifyPropertyChanged("UNSPSC"); } }
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }
        public bool MandatoryVariant { get { return _MandatoryVariant; } set { _MandatoryVariant = value; NotifyPropertyChanged("MandatoryVariant"); } }
        public bool MandatorySerialBatch { get { return _MandatorySerialBatch; } set { _MandatorySerialBatch = value; NotifyPropertyChanged("MandatorySerialBatch"); } }

        /// <summary>
        /// Kept out of JSON output and recomputed on every read from _Group. Setting Group raises a
        /// notification for Group but not for InventoryGroup, so views bound to the group object
        /// need their own refresh.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public InvGroupClient InventoryGroup { get { return ClientHelper.GetRefClient<InvGroupClient>(CompanyId, typeof(InvGroup), _Group); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
