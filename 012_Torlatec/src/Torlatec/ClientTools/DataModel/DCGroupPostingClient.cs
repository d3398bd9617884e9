/*
 * Wraps one posting row for client-side editing: it ties a debtor or creditor group to an
 * inventory group and holds revenue, cost and VAT references for that pair. The record key has
 * three parts, Group, InvGroup and DCType, and DCType decides which table Group belongs to.
 * Setters write fields inherited from DCGroupPosting and raise PropertyChanged. Three read-only
 * properties resolve the referenced inventory, debtor or creditor group through
 * ClientHelper.GetRefClient, using the row's CompanyId. Those lookups are marked JsonIgnore, so
 * they stay out of Newtonsoft JSON output.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Localization = Torlatec.ClientTools.Localization;
using ZenmeTor.Service;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Labelled through the key DCGroupPosting.
    /// </summary>
    [ClientTable(LabelKey = "DCGroupPosting")]
    public class DCGroupPostingClient : DCGroupPosting, INotifyPropertyChanged
    {
        /// <summary>
        /// Group has no fixed foreign-key table and its validation is switched off, because the
        /// same value may name a debtor group or a creditor group, as the DebtorGroup and
        /// CreditorGroup getters show.
        /// </summary>
        [Key]
        [Required]
        [ForeignKey(ForeignKeyTable = null, IsValidate = false)]
        [Display(Name = "Group", ResourceType = typeof(DCGroupText))]
        public string? Group
        {
            get { return _Group; }
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }

        /// <summary>
        /// Second key part, checked against InvGroup.
        /// </summary>
        [Key]
        [Required]
        [ForeignKey(ForeignKeyTable = typeof(InvGroup))]
        [Display(Name = "InvGroup", ResourceType = typeof(DCGroupText))]
        public string? InvGroup
        {
            get { return _InvGroup; }
            set { _InvGroup = value; NotifyPropertyChanged("InvGroup"); }
        }

        /// <summary>
        /// Third key part, stored as a byte index into the DebtorCreditor app enum and shown as
        /// that enum's text.
        /// </summary>
        [AppEnum(EnumName = "DebtorCreditor")]
        [Required]
        [Key]
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string DCType
        {
            get { return AppEnums.DebtorCreditor.ToString(_DCType); }
            set
            {
                // The text is turned into its enum index and narrowed to a byte before it is
                // compared with the stored value.
                var i = (byte)AppEnums.DebtorCreditor.IndexOf(value);
                // Unlike the other setters, this one raises PropertyChanged only when the stored
                // index actually changes, so assigning the same type twice raises one event.
                if (i != _DCType)
                {
                    _DCType = i; NotifyPropertyChanged("DCType");
                }
            }
        }

        /// <summary>
        /// Revenue accounts 0 to 4 and cost accounts 0 to 4 are optional GLAccount references. The
        /// unnumbered CostAccount uses the label key CostAccount0.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(InvGroupText))]
        public string? RevenueAccount
        {
            get { return _RevenueAccount; }
            set { _RevenueAccount = value; NotifyPropertyChanged("RevenueAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount1", ResourceType = typeof(InvGroupText))]
        public string? RevenueAccount1
        {
            get { return _RevenueAccount1; }
            set { _RevenueAccount1 = value; NotifyPropertyChanged("RevenueAccount1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount2", ResourceType = typeof(InvGroupText))]
        public string? RevenueAccount2
        {
            get { return _RevenueAccount2; }
            set { _RevenueAccount2 = value; NotifyPropertyChanged("RevenueAccount2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount3", ResourceType = typeof(InvGroupText))]
        public string? RevenueAccount3
        {
            get { return _RevenueAccount3; }
            set { _RevenueAccount3 = value; NotifyPropertyChanged("RevenueAccount3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount4", ResourceType = typeof(InvGroupText))]
        public string? RevenueAccount4
        {
            get { return _RevenueAccount4; }
            set { _RevenueAccount4 = value; NotifyPropertyChanged("RevenueAccount4"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount0", ResourceType = typeof(InvGroupText))]
        public string? CostAccount
        {
            get { return _CostAccount; }
            set { _CostAccount = value; NotifyPropertyChanged("CostAccount"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount1", ResourceType = typeof(InvGroupText))]
        public string? CostAccount1
        {
            get { return _CostAccount1; }
            set { _CostAccount1 = value; NotifyPropertyChanged("CostAccount1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount2", ResourceType = typeof(InvGroupText))]
        public string? CostAccount2
        {
            get { return _CostAccount2; }
            set { _CostAccount2 = value; NotifyPropertyChanged("CostAccount2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount3", ResourceType = typeof(InvGroupText))]
        public string? CostAccount3
        {
            get { return _CostAccount3; }
            set { _CostAccount3 = value; NotifyPropertyChanged("CostAccount3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount4", ResourceType = typeof(InvGroupText))]
        public string? CostAccount4
        {
            get { return _CostAccount4; }
            set { _CostAccount4 = value; NotifyPropertyChanged("CostAccount4"); }
        }

        /// <summary>
        /// Vat to Vat4 reference GLVat codes. Their labels come from DCGroupText, unlike the
        /// account labels, which come from InvGroupText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(DCGroupText))]
        public string? Vat
        {
            get { return _Vat; }
            set { _Vat = value; NotifyPropertyChanged("Vat"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat1", ResourceType = typeof(DCGroupText))]
        public string? Vat1
        {
            get { return _Vat1; }
            set { _Vat1 = value; NotifyPropertyChanged("Vat1"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat2", ResourceType = typeof(DCGroupText))]
        public string? Vat2
        {
            get { return _Vat2; }
            set { _Vat2 = value; NotifyPropertyChanged("Vat2"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat3", ResourceType = typeof(DCGroupText))]
        public string? Vat3
        {
            get { return _Vat3; }
            set { _Vat3 = value; NotifyPropertyChanged("Vat3"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat4", ResourceType = typeof(DCGroupText))]
        public string? Vat4
        {
            get { return _Vat4; }
            set { _Vat4 = value; NotifyPropertyChanged("Vat4"); }
        }

        /// <summary>
        /// Resolves the InvGroupClient for _InvGroup again on every read, because no result is kept
        /// in this class.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public InvGroupClient InventoryGroup
        {
            get { return ClientHelper.GetRefClient<InvGroupClient>(
                CompanyId, typeof(InvGroup), _InvGroup); 
            }
        }
        /// <summary>
        /// Returns a debtor group only when _DCType is 1. For example, a row with type index 1 and
        /// Group G1 yields the DebtorGroupClient keyed G1 in CompanyId, and any other type yields
        /// null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public DebtorGroupClient? DebtorGroup
        {
            get
            {
                return _DCType == 1 ?
                        ClientHelper.GetRefClient<DebtorGroupClient>(
                            CompanyId, typeof(DebtorGroup), _Group) : null; 
            }
        }

        /// <summary>
        /// Mirrors DebtorGroup for index 2, so at most one of the two getters returns a value for a
        /// given row.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CreditorGroupClient? CreditorGroup
        {
            get
            {
                return _DCType == 2 ?
                        ClientHelper.GetRefClient<CreditorGroupClient>(
                            CompanyId, typeof(CreditorGroup), _Group) : null;
            }
        }
        #region "Notify Property"
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Public so callers can raise a notification directly; nothing happens when no handler is
        /// attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
