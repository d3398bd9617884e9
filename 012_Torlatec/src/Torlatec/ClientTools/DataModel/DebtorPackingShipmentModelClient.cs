/*
 * Binds a debtor packing shipment model, the table that the shipment and shipment line Model
 * properties point to, and exposes its Code and Name as editable properties. Each setter raises a
 * change notice under the property name whether or not the value changed.
 */
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
    public class DebtorPackingShipmentModelClient : Torlatec.DataModel.DebtorPackingShipmentModel, System.ComponentModel.INotifyPropertyChanged
    {
        [Display(Name = "Code", ResourceType = typeof(Torlatec.ClientTools.DataModel.PaymentFormatText))]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code");  }
        }
        [Display(Name = "Name", ResourceType = typeof(Torlatec.ClientTools.DataModel.TableFieldsText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name");  }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            var p = PropertyChanged;
            if (p != null) p(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
