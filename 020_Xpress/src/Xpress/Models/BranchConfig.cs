using Torlatec.DataModel;

namespace Xpress.Models
{
    /// <summary>
    /// A shop's settings (user table BranchConfig), one row per server user: its name, address and
    /// dimension, the SaltPay merchant and the quick-item layouts as JSON.
    /// </summary>
    public class BranchConfig : NamedUserTable
    {
        public string ServerUser { get => GetUserFieldString("ServerUser"); set { SetUserFieldString("ServerUser", value); NotifyPropertyChanged("ServerUser"); } }
        public string Name { get => GetUserFieldString("Name"); set { SetUserFieldString("Name", value); NotifyPropertyChanged("Name"); } }
        public string Address { get => GetUserFieldString("Address"); set { SetUserFieldString("Address", value); NotifyPropertyChanged("Address"); } }
        public string Dimension { get => GetUserFieldString("Dimension"); set { SetUserFieldString("Dimension", value); NotifyPropertyChanged("Dimension"); } }
        public string SaltMerchandId { get => GetUserFieldString("SaltMerchandId"); set { SetUserFieldString("SaltMerchandId", value); NotifyPropertyChanged("SaltMerchandId"); } }
        public string QuickItems { get => GetUserFieldString("QuickItems"); set { SetUserFieldString("QuickItems", value); NotifyPropertyChanged("QuickItems"); } }
        public string QuickJson { get => GetUserFieldString("QuickJson"); set { SetUserFieldString("QuickJson", value); NotifyPropertyChanged("QuickJson"); } }
    }
}
