/*
 * Exposes IndustryCode's Code and Name fields as bindable properties that raise PropertyChanged on
 * every set, even when the value is unchanged. The ClientTable attribute allows insert and update
 * but not delete, and turns backup off. Both display labels come from PaymentFormatText.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "IndustryCode", CanDelete = false, CanInsert = true, CanUpdate = true, Backup = false)]
    public class IndustryCodeClient : Torlatec.DataModel.IndustryCode, INotifyPropertyChanged
    {
        /// <summary>
        /// Code is both the key and a required field.
        /// </summary>
        [DisplayAttribute(Name = "Code", ResourceType = typeof(PaymentFormatText)), Key, Required]
        public string Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }
        [DisplayAttribute(Name = "Name", ResourceType = typeof(PaymentFormatText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is read twice, so a subscriber removed on another thread between the check
        /// and the call could cause a null dereference.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
