/*
 * Gives DebtorMessage change notification for client binding; with no properties of its own, the
 * event fires only when other code calls NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Messages")]
    public class DebtorMessagesClient : DebtorMessage, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
