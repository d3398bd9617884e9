using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Locations")]
    public class InvLocationClient : InvLocation, IdKey, INotifyPropertyChanged
    {
        /// <summary>
        /// Finds a location of a warehouse through the warehouse's location list; null when either
        /// key is missing or not found.
        /// </summary>
        public static InvLocationClient Lookup(int CompanyId, string Warehouse, string Location)
        {
            if (Warehouse == null || Location == null)
                return null;
            return (ClientHelper.GetRef(CompanyId, typeof(InvWarehouse), Warehouse) as InvWarehouse)?.FindLocation(Location);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
