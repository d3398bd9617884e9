/*
 * Wraps a project budget row for client-side binding. Each editable field of the ProjectBudget
 * base is re-exposed under the same name with display, key and foreign-key attributes. Each setter
 * writes the inherited backing field and raises PropertyChanged with the property's name. Project
 * and Name are marked as keys alongside PrimaryKeyId, which maps onto RowId. The read-only members
 * compute display names and related client objects on every read from CompanyId and the stored
 * key, so they hold no state of their own.
 */
using System;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProjectBudget")]
    public class ProjectBudgetClient : ProjectBudget, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Reads and writes go through the inherited RowId rather than a backing field, and the
        /// change event names only PrimaryKeyId, not RowId.
        /// </summary>
        [Display(Name = "Budget", ResourceType = typeof(ProjectBudgetClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set { RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }


        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectBudgetClientText))]
        [Key]
        [Required]
        new public string Project
        {
            get { return _Project; }
            // There is no equality check, so assigning the same value again still raises
            // PropertyChanged.
            set
            {
                _Project = value;
                NotifyPropertyChanged("Project");
            }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        new public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        [Display(Name = "Name", ResourceType = typeof(ProjectBudgetClientText))]
        [Key]
        [Required]
        new public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [Display(Name = "Created", ResourceType = typeof(ProjectBudgetClientText))]
        new public DateTime Created
        {
            get { return _Created; }
            set
            {
                _Created = value;
                NotifyPropertyChanged("Created");
            }
        }

        [Display(Name = "Current", ResourceType = typeof(ProjectBudgetClientText))]
        new public bool Current
        {
            get { return _Current; }
            set
            {
                _Current = value;
                NotifyPropertyChanged("Current");
            }
        }

        [Display(Name = "Blocked", ResourceType = typeof(GLTableText))]
        new public bool Blocked
        {
            get { return _Blocked; }
            set
            {
                _Blocked = value;
                NotifyPropertyChanged("Blocked");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProjectBudgetGroup))]
        [Display(Name = "BudgetGroup", ResourceType = typeof(ProjectBudgetClientText))]
        new public string Group
        {
            get { return _Group; }
            set
            {
                _Group = value;
                NotifyPropertyChanged("Group");
            }
        }

        [Display(Name = "AnchorBudget", ResourceType = typeof(ProjectTransClientText))]
        new public bool AnchorBudget { get { return _AnchorBudget; } }

        [Display(Name = "AnchorBudgetRef", ResourceType = typeof(ProjectTransClientText))]
        new public int AnchorRowId { get { return _AnchorRowId; } }

        /// <summary>
        /// This returns the object itself, so code reading calculated fields sees this same
        /// instance and its properties.
        /// </summary>
        new public object CalculatedFields { get { return this; } }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and the call does nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// The reference properties are skipped by Json.NET serialization and run a fresh lookup
        /// each time they are read, using CompanyId plus the matching key field.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public ProjectBudgetGroupClient GroupRef { get { return ClientHelper.GetRefClient<ProjectBudgetGroupClient>(CompanyId, typeof(Torlatec.DataModel.ProjectBudgetGroup), _Group); } }

        /// <summary>
        /// This is a plain auto-property, so assigning it raises no PropertyChanged.
        /// </summary>
        public IEnumerable<ProjectBudgetLine> BudgetLines { get; set; }

    }
}
