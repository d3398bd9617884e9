/*
 * Exposes a contact's name, email, Mobil and reference id as properties. Each setter writes the
 * stored field first and then raises PropertyChanged with the property's name. It raises the event
 * even when the value is unchanged.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Contacts")]
    public class ContactClient : Contact, IdKey, INotifyPropertyChanged
    {
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        public string Email { get { return _Email; } set { _Email = value; NotifyPropertyChanged("Email"); } }
        public string Mobil { get { return _Mobil; } set { _Mobil = value; NotifyPropertyChanged("Mobil"); } }
        public string ReferenceId { get { return _ReferenceId; } set { _ReferenceId = value; NotifyPropertyChanged("ReferenceId"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The ?. operator skips the call when no handler is attached. Otherwise every handler runs
        /// before the setter returns.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
