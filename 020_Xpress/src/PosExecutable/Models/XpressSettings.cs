/*
 * A key-value setting record whose properties read and write fixed, numbered user fields of the
 * inherited table data, with display labels for the UI; most setters also raise a property-change
 * notification so bound views refresh.
 */
using System.ComponentModel.DataAnnotations;

namespace PosExecutable.Models
{
    public class XpressSettings : Torlatec.DataModel.TableData
    {
        public override int UserDefinedId => 845868736;
        [Display(Name = "Lykill")]
        public string Key { get { return GetUserFieldString(0); } set { SetUserFieldString(0, value);NotifyPropertyChanged("Key");} }
        [Display(Name = "Gildi")]
        public string Value { get { return GetUserFieldString(1); } set { SetUserFieldString(1, value); NotifyPropertyChanged("Value"); } }
        [Display(Name = "Kerfisstilling")]
        public bool System { get { return GetUserFieldBoolean(2); } set { SetUserFieldBoolean(2, value); NotifyPropertyChanged("System"); } }
        [Display(Name = "Notendastilling")]
        public string User { get { return GetUserFieldString(3); } set { SetUserFieldString(3, value); NotifyPropertyChanged("User"); } }
        public string Group { get { return GetUserFieldString(4); } set { SetUserFieldString(4, value); } }
        [Display(Name = "Heiti tölvu")]
        public string Computer { get { return GetUserFieldString(5); } set { SetUserFieldString(5, value); NotifyPropertyChanged("Computer"); } }
    }
}
