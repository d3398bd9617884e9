/*
 * Binds a debtor account to a project task group for client-side editing, with both Account and
 * Group as key columns. Setters write the base-class backing fields and raise PropertyChanged.
 * AccountName and the two reference properties are resolved through ClientHelper from CompanyId
 * and the stored codes each time they are read.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class DebtorProjTaskGroupClient : DebtorProjTaskGroup, INotifyPropertyChanged
    {
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText))]
        [Key]
        public string Account
        {
            get { return _Account; }
            set
            {
                _Account = value;
                NotifyPropertyChanged("Account");
                // AccountName depends on _Account, so it is re-announced whenever the account
                // changes.
                NotifyPropertyChanged("AccountName");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(PrTaskGroup))]
        [Display(Name = "Group", ResourceType = typeof(DCGroupText))]
        [Key]
        public string Group
        {
            get { return _Group; }
            set
            {
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }

        [NoSQL]
        [Display(Name = "AccountName", ResourceType = typeof(DCOrderText))]
        public string AccountName => ClientHelper.GetName(CompanyId, typeof(Debtor), _Account);

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Excluded from JSON and looked up on each read; the lookup uses CompanyId, so it must be
        /// set first.
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public DebtorClient DebtorRef => ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Debtor), _Account);

        [Reporting]
        [JsonIgnore]
        public PrTaskGroupClient TaskGroupRef => ClientHelper.GetRefClient<PrTaskGroupClient>(CompanyId, typeof(PrTaskGroup), _Group);
    }
}
