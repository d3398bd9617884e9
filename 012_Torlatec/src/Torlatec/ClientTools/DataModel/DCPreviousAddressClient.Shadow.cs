/*
 * Client-side editable view of a previous-address record tied to a debtor account, where each
 * settable property writes the inherited backing field and raises PropertyChanged so bound views
 * refresh. DateChange and DCAccount both carry the Key attribute, so together they identify a
 * record. AccountName and the Debtor reference keep no state of their own. They are looked up from
 * CompanyId and _DCAccount on each read, which is why the DCAccount setter also announces
 * AccountName.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using System.ComponentModel;
using Torlatec.ClientTools;
using Newtonsoft.Json;
#nullable enable

namespace Torlatec.ClientTools.DataModel
{
    #region DCPreviousAddressClient

    [ClientTable(LabelKey = "PreviousAddresses")]
    public class DCPreviousAddressClient : DCPreviousAddress, INotifyPropertyChanged
    { 
        #region Properties 
        /// <summary>Gets or sets the property DateChange</summary>
        [Display(Name = "Changed", ResourceType = typeof(DCOrderText)), Key]
        public DateTime DateChange
        {
             get { return _DateChange; }
             set 
             {
                // The event is raised on every assignment, even when the new value equals the
                // stored one; ZipCode is the only property in this class that compares first.
                _DateChange = value;
                NotifyPropertyChanged("DateChange");
            }
        }

        /// <summary>Gets or sets the property Name</summary>
        [StringLength(60), Display(Name = "Name", ResourceType = typeof(DCGroupText))]
        public string Name
        {
             get { return _Name; }
             set 
             {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>Gets or sets the property Address1</summary>
        [StringLength(60), Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string Address1
        {
             get { return _Address1; }
             set 
             {
                _Address1 = value;
                NotifyPropertyChanged("Address1");
            }
        }

        /// <summary>Gets or sets the property Address2</summary>
        [StringLength(60), Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string Address2
        {
             get { return _Address2; }
             set 
             {
                _Address2 = value;
                NotifyPropertyChanged("Address2");
            }
        }

        /// <summary>Gets or sets the property Address3</summary>
        [StringLength(60), Display(Name = "Address3", ResourceType = typeof(DCAccountText))]
        public string Address3
        {
             get { return _Address3; }
             set 
             {
                _Address3 = value;
                NotifyPropertyChanged("Address3");
            }
        }

        /// <summary>Gets or sets the property City</summary>
        [StringLength(30), Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string City
        {
             get { return _City; }
             set 
             {
                _City = value;
                NotifyPropertyChanged("City");
            }
        }

        /// <summary>Gets or sets the property ZipCode</summary>
        [StringLength(12), Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                // Assigning the value already held raises no event; for example, setting "2100"
                // twice notifies only on the first set.
                if (_ZipCode != value)
                {
                    _ZipCode = value;
                    NotifyPropertyChanged("ZipCode");
                }
            }
        }

        /// <summary>Gets or sets the property GLN</summary>
        [StringLength(13), Display(Name = "EAN", ResourceType = typeof(DCAccountText))]
        public string GLN
        {
            get { return _GLN; }
            set
            {
                _GLN = value;
                NotifyPropertyChanged("GLN");
            }
        }

        /// <summary>
        /// Second key part alongside DateChange, marked as a foreign key into the Debtor table.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Debtor)),
         Display(Name = "DAccount", ResourceType = typeof(DCOrderText)), Key]
        public string DCAccount
        {
             get { return _DCAccount; }
             set
            {
                _DCAccount = value;
                NotifyPropertyChanged("DCAccount");
                // AccountName has no setter and is derived from _DCAccount, so it is announced
                // here; without this line a bound name column keeps showing the previous account's
                // name.
                NotifyPropertyChanged(nameof(AccountName));
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string AccountName
        {
            // Resolved through ClientHelper on every read rather than cached, using the Debtor
            // table and the current account value.
            get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); }
        }
    #endregion

        #region Methods
        public event PropertyChangedEventHandler? PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) 
        {
            // With no subscribers the null-conditional call does nothing, so setters work before
            // any view attaches.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        } 
        
        /// <summary>
        /// Returns the instance itself, so calculated members are read from this same object.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        #endregion

        #region References
        [Reporting]
        [JsonIgnore]
        public DebtorClient Debtor
        {
            // Looked up on each read from CompanyId and _DCAccount; JsonIgnore keeps this computed
            // reference out of Newtonsoft serialization.
            get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount); }
        }

        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
        #endregion
 
   }
    #endregion
}
