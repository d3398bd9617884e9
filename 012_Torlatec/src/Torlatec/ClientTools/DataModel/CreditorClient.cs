/*
 * Gives a creditor's account and name the same write-then-notify properties as ContactClient. It
 * also carries an array of invoices marked for reporting.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Creditors")]
    public class CreditorClient : Creditor, INotifyPropertyChanged
    {
        public string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); } }
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        /// <summary>
        /// InventoryTransInvoice is a plain auto-property, so assigning it raises no
        /// PropertyChanged, and it stays null until set.
        /// </summary>
        [Reporting]
        public InvTransInvoice[] InventoryTransInvoice { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
