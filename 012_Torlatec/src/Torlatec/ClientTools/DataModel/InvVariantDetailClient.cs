/*
 * Gives InvVariantDetail change notification and exposes its item, which is looked up by the _Item
 * key on each read.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "VariantDetails")]
    public class InvVariantDetailClient : InvVariantDetail, INotifyPropertyChanged
    {
        /// <summary>
        /// Kept out of JSON output; nothing notifies bound views when _Item changes.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(Torlatec.DataModel.InvItem), _Item); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
