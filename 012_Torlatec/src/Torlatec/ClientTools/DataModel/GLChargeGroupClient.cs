/*
 * Wraps the charge group record for client-side editing and data binding. Each editable property
 * reads or writes the inherited backing field and then raises PropertyChanged. Attributes supply
 * length limits, the key, the foreign-key target and localized column labels. The account name and
 * the company and account reference objects are not stored: they are computed from CompanyId and
 * the account key on every read.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey="Fees")]
    public class GLChargeGroupClient : GLChargeGroup, INotifyPropertyChanged
    {
        [StringLength(10), Key, Display(Name = "FeeCode", ResourceType = typeof(GLDailyJournalText))]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        [StringLength(40), Display(Name = "Name", ResourceType = typeof(GLDailyJournalText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string Account
        {
            get { return _Account; }
            // Also raises AccountName, because its value is derived from _Account; without this, a
            // bound view would keep showing the old account's name after the key changes.
            set { _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string AccountName
        {
            // There is no backing field: the name is fetched through ClientHelper on every read,
            // using the company and the GLAccount table.
            get { return ClientHelper.GetName(CompanyId, typeof(GLAccount), _Account); }
        }

        [Display(Name = "Amount", ResourceType = typeof(GLDailyJournalText))]
        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("Amount"); }
        }

        [Display(Name = "%")]
        public double Pct
        {
            get { return _Pct; }
            set { _Pct = value; NotifyPropertyChanged("Pct"); }
        }

        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault
        {
            get { return _Default; }
            set { _Default = value; NotifyPropertyChanged("IsDefault"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when at least one handler is attached. Setters call it after
        /// assigning, so handlers already see the new value.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the record itself, so anything that binds through CalculatedFields sees the same
        /// computed properties as the record.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public GLAccountClient AccountRef { get { return ClientHelper.GetRefClient<GLAccountClient>(CompanyId, typeof(GLAccount), _Account); } }
    }
}
