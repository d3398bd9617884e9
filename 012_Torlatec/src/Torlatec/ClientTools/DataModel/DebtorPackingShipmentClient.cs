/*
 * Binds a debtor packing shipment to client views through two editable properties, Model and Qty.
 * Each setter stores the value and raises a change notice under its own name, even when the value
 * is unchanged.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
    public class DebtorPackingShipmentClient : Torlatec.DataModel.DebtorPackingShipment, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Model is marked as a key of the DebtorPackingShipmentModel table and is captioned with
        /// the Configuration resource.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.DebtorPackingShipmentModel))]
        [Display(Name = "Configuration", ResourceType = typeof(Torlatec.ClientTools.DataModel.ProjectTransClientText))]
        public string Model
        {
            get { return _Model; }
            set { _Model = value; NotifyPropertyChanged("Model"); }
        }

        [Display(Name = "Qty", ResourceType = typeof(Torlatec.ClientTools.DataModel.ProjectTransClientText))]
        public double Qty
        {
            get { return _Qty; }
            set { _Qty = value; NotifyPropertyChanged("Qty");  }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            var p = PropertyChanged;
            if (p != null) p(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
