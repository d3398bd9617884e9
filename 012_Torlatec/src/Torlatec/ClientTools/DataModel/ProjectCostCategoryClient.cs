/*
 * Client-side wrappers around the project cost category record and the cost category group record,
 * exposing inherited backing fields as annotated properties for display, validation, foreign-key
 * lookup and data binding. The DataAnnotations attributes supply length limits, key and required
 * markers, and a Display label that is read from the static property of the ResourceType whose
 * name matches Display.Name. The group class raises PropertyChanged from every setter, while the
 * category class's setters only store values. Both classes return the instance itself from
 * CalculatedFields and look up the owning company on demand from CompanyId.
 */
using Torlatec;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools;
using ZenmeTor.Service;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    public class ProjectCostCategoryClient : PrCategory, INotifyPropertyChanged
    {
        [StringLength(20)]
        [Display(Name = "Number", ResourceType = typeof(InventoryText))]
        [Key]
        [Required]
        public string Number
        {
            get { return _Number; }
            // The setter only stores the value and raises no PropertyChanged event, so bound
            // listeners hear of a change only if NotifyPropertyChanged("Number") is called
            // separately.
            set { _Number = value;}
        }
        
        [StringLength(40)]
        [Display(Name = "Name", ResourceType = typeof(InventoryText))]
        public string Name
        {
            get { return _Name; }
            // As with Number, the value is stored without any change notification.
            set { _Name = value;}
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscribers the null check skips the
        /// call and nothing happens. The name is passed on as given and is not checked against real
        /// property names.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields
        {
            // Returns this same instance typed as object, so code that reads calculated values
            // through this property sees the record's own properties.
            get { return this; }
        }

        /// <summary>
        /// Resolved through Global.CompanyRef from the current CompanyId on every read rather than
        /// stored. JsonIgnore keeps the company object out of Newtonsoft.Json serialization of the
        /// record.
        /// </summary>
        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Group record for cost categories holding default GL accounts and VAT codes. Each setter
    /// stores the value and raises PropertyChanged with its own property name, even when the new
    /// value equals the old one.
    /// </summary>
    public class ProjectCostCategoryGroupClient : ProjectCostCategoryGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// The group code is the key, required and limited to 10 characters; Name below allows 30.
        /// </summary>
        [StringLength(10)]
        [Display(Name = "Group", ResourceType = typeof(InvGroupText))]
        [Key]
        [Required]
        public string Group
        {
            get { return _Group; }
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }
        
        [StringLength(30)]
        [Display(Name = "Name", ResourceType = typeof(InvGroupText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault
        {
            // IsDefault is backed by the inherited _Default field, so the public name and the
            // field name differ.
            get { return _Default; }
            set { _Default = value; NotifyPropertyChanged("IsDefault"); }
        }

        /// <summary>
        /// CostAccount, OffsetCostAccount and the four revenue accounts below each hold a GLAccount
        /// key as a string, not the account object; the ForeignKey attribute only names the table
        /// the key belongs to.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount", ResourceType = typeof(ProjectCostCategoryText))]
        public string CostAccount
        {
            get { return _CostAccount; }
            set { _CostAccount = value; NotifyPropertyChanged("CostAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "OffsetCostAccount", ResourceType = typeof(ProjectCostCategoryText))]
        public string OffsetCostAccount
        {
            get { return _OffsetCostAccount; }
            set { _OffsetCostAccount = value; NotifyPropertyChanged("OffsetCostAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount
        {
            get { return _RevenueAccount; }
            set { _RevenueAccount = value; NotifyPropertyChanged("RevenueAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount1", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount1
        {
            get { return _RevenueAccount1; }
            set { _RevenueAccount1 = value; NotifyPropertyChanged("RevenueAccount1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount2", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount2
        {
            get { return _RevenueAccount2; }
            set { _RevenueAccount2 = value; NotifyPropertyChanged("RevenueAccount2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount3", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount3
        {
            get { return _RevenueAccount3; }
            set { _RevenueAccount3 = value; NotifyPropertyChanged("RevenueAccount3"); }
        }

        /// <summary>
        /// The sales VAT properties use the same numbering as the revenue accounts (no suffix, then
        /// 1 to 3) but hold GLVat keys.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat", ResourceType = typeof(InvGroupText))]
        public string SalesVat
        {
            get { return _SalesVat; }
            set { _SalesVat = value; NotifyPropertyChanged("SalesVat"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat1", ResourceType = typeof(InvGroupText))]
        public string SalesVat1
        {
            get { return _SalesVat1; }
            set { _SalesVat1 = value; NotifyPropertyChanged("SalesVat1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat2", ResourceType = typeof(InvGroupText))]
        public string SalesVat2
        {
            get { return _SalesVat2; }
            set { _SalesVat2 = value; NotifyPropertyChanged("SalesVat2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat3", ResourceType = typeof(InvGroupText))]
        public string SalesVat3
        {
            get { return _SalesVat3; }
            set { _SalesVat3 = value; NotifyPropertyChanged("SalesVat3"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the instance itself as object, as in ProjectCostCategoryClient.
        /// </summary>
        public object CalculatedFields
        {
            get { return this; }
        }

        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
