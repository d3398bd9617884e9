/*
 * Exposes a voucher's fields for data binding. Each setter stores its value and then raises
 * PropertyChanged with that property's name, so anything bound to the record sees every change.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// An attached document (voucher) in the inbox or on a posting.
    /// </summary>
    [ClientTable(LabelKey = "Vouchers")]
    public class VouchersClient : Document, INotifyPropertyChanged
    {
        public string Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }
        public double Amount { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("Amount"); } }
        public DateTime DocumentDate { get { return _DocumentDate; } set { _DocumentDate = value; NotifyPropertyChanged("DocumentDate"); } }
        public FileextensionsTypes Fileextension { get { return _Fileextension; } set { _Fileextension = value; NotifyPropertyChanged("Fileextension"); } }
        /// <summary>
        /// Content shows the enum as its label in the AppEnums.ContentTypes list. The getter looks
        /// up the label at _Content's number, and the setter stores the label's index cast back to
        /// the enum. A null label is ignored and raises no notice.
        /// </summary>
        [AppEnum(EnumName = "ContentTypes")]
        public string Content { get { return AppEnums.ContentTypes.ToString((int)_Content); } set { if (value != null) { _Content = (ContentTypes)AppEnums.ContentTypes.IndexOf(value); NotifyPropertyChanged("Content"); } } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no handler attached, PropertyChanged is null and the ?. call skips the invoke.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
