/*
 * Wraps the Employee record for client binding, exposing its fields as properties that store the
 * value and then raise PropertyChanged under the property's name. CompanyRef is computed on each
 * read from CompanyId and has no setter, so it never raises a notification.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Employees")]
    public class EmployeeClient : Employee, INotifyPropertyChanged
    {
        public string Number { get { return _Number; } set { _Number = value; NotifyPropertyChanged("Number"); } }
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        public string Email { get { return _Email; } set { _Email = value; NotifyPropertyChanged("Email"); } }
        public string Mobil { get { return _Mobil; } set { _Mobil = value; NotifyPropertyChanged("Mobil"); } }
        /// <summary>
        /// The five Dimension properties map to the shorter fields _Dim1 to _Dim5, while the event
        /// uses the longer public name.
        /// </summary>
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }
        /// <summary>
        /// Resolved again on every read through Global.CompanyRef, so a changed CompanyId shows up
        /// on the next read, but bound views are not told.
        /// </summary>
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
