/*
 * Client record linking one employee to one project, with Project and Employee together marked as
 * the key. Setting either code raises PropertyChanged for the code and for its name property,
 * because ProjectName and EmployeeName hold no state and are recomputed through
 * ClientHelper.GetName from CompanyId and the current code on each read. The Ref properties
 * resolve the full project, employee and company objects in the same on-demand way and are left
 * out of JSON.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Dynamic;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Use project employee to define a list of employees limited to their project.
    /// </summary>
    [ClientTable(LabelKey = "EmployeeProject")]
    public class ProjectEmployeeClient : Torlatec.DataModel.ProjectEmployee, INotifyPropertyChanged
    {
        /// <summary>
        /// No of the project.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        [Key]
        public string Project
        {
            get { return _Project; }
            set
            {
                // A null or unchanged project code is ignored with no assignment and no events, so
                // the project can't be cleared through this setter. For example, setting "P1"
                // twice raises Project and ProjectName only on the first set.
                if (_Project == value || value == null)
                    return;
                _Project = value;
                NotifyPropertyChanged("Project");
                NotifyPropertyChanged("ProjectName");
            }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Project), _Project); } }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        [Key]
        public string Employee
        {
            get { return _Employee; }
            set
            {
                // Unlike Project there is no guard: null and repeated values are stored, and both
                // events are raised every time.
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Employee), _Employee); } }

        /// <summary>
        /// Text to describe the purpose, or a comment.
        /// </summary>
        [StringLength(200)]
        [Display(Name = "Comment", ResourceType = typeof(UserReportDevExpressClientText))]
        public string Comment { get { return _Comment; } set { _Comment = value; NotifyPropertyChanged("Comment"); } }

        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef
        {
            // Looked up on each read from CompanyId and the current employee code; nothing is
            // cached in this object.
            get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Employee), _Employee); }
        }
        [JsonIgnore]
        [Reporting]
         public ProjectClient ProjectRef
        {
            get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _Project); }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            // The ?. operator skips the call when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields
        {
            get { return this; }
        }

        [Reporting]
        [JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
