/*
 * Holds two independent types: ProjectTaskClient, a bindable client view of a project task, and
 * ProjectBudgetLineSort, a comparer that orders budget lines. The task class re-exposes base
 * fields with display, key, length and foreign-key attributes. Its setters write the inherited
 * backing field and raise PropertyChanged; Group and PayrollCategory return early when the key is
 * unchanged, and Employee also announces EmployeeName. TimeFrom and TimeTo combine a stored date
 * with a minutes-of-day count. The comparer puts top-level lines ahead of child lines and, when
 * given the full line array, groups children by their parent's position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ProjectTask")]
    public class ProjectTaskClient : ProjectTask, System.ComponentModel.INotifyPropertyChanged
    {
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectBudgetClientText))]
        [Key]
        [Required]
        new public string Project
        {
            get { return _Project; }
            set
            {
                _Project = value;
                NotifyPropertyChanged("Project");
            }
        }

        /// <summary>
        /// The 30-character limit is only declared through the attribute; the setter itself stores
        /// a value of any length.
        /// </summary>
        [Display(Name = "Task", ResourceType = typeof(ProjectBudgetClientText))]
        [Key]
        [Required]
        [StringLength(30)]
        new public string Task
        {
            get { return _Task; }
            set
            {
                _Task = value;
                NotifyPropertyChanged("Task");
            }
        }

        [Display(Name = "Name", ResourceType = typeof(ProjectBudgetClientText))]
        [StringLength(30)]
        new public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        new public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        [Display(Name = "StartDate", ResourceType = typeof(CrmCampaignClientText))]
        new public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                _StartDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProjectTask))]
        [Display(Name = "Follows", ResourceType = typeof(ProjectBudgetClientText))]
        new public string Follows
        {
            get { return _Follows; }
            set
            {
                _Follows = value;
                NotifyPropertyChanged("Follows");
            }
        }

        [Display(Name = "EndDate", ResourceType = typeof(CrmFollowUpClientText))]
        new public DateTime EndDate
        {
            get { return _EndDate; }
            set
            {
                _EndDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        new public string Employee
        {
            get { return _Employee; }
            set
            {
                _Employee = value;
                NotifyPropertyChanged("Employee");
                // EmployeeName is derived from _Employee, so it is announced here as well, which
                // lets bound name columns refresh.
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
        [Torlatec.Common.NoSQL]
        new public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }

        [Display(Name = "Description", ResourceType = typeof(ProjectText))]
        [StringLength(1000)]
        new public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                NotifyPropertyChanged("Description");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrWorkSpace))]
        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
        new public string WorkSpace
        {
            get { return _WorkSpace; }
            set
            {
                _WorkSpace = value;
                NotifyPropertyChanged("WorkSpace");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrTaskGroup))]
        [Display(Name = "Group", ResourceType = typeof(ProjectBudgetClientText))]
        new public string Group
        {
            get { return _Group; }
            set
            {
                // KeyEqual is checked before assigning, so setting an equal key neither overwrites
                // the field nor raises PropertyChanged.
                if (ClientHelper.KeyEqual(_Group, value))
                    return;
                _Group = value; 
                NotifyPropertyChanged("Group");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.EmpPayrollCategory))]
        [Display(Name = "PayrollCategory", ResourceType = typeof(ProjectTransClientText))]
        new public string PayrollCategory
        {
            get { return _PayrollCategory; }
            set
            {
                if (ClientHelper.KeyEqual(_PayrollCategory, value))
                    return;
                _PayrollCategory = value;
                NotifyPropertyChanged("PayrollCategory");
            }
        }

        [Display(Name = "Qty", ResourceType = typeof(ProjectTransClientText))]
        new public double Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }

        [Display(Name = "Amount", ResourceType = typeof(ProjectBudgetClientText))]
        new public Double Amount { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("Amount"); } }

        [Display(Name = "Ended", ResourceType = typeof(ProjectBudgetClientText))]
        new public bool Ended { get { return _Ended; } set { _Ended = value; NotifyPropertyChanged("Ended"); } }

        [Display(Name = "TimeFrom", ResourceType = typeof(ProjectTransClientText))]
        [DataType(DataType.Time)]
        new public DateTime TimeFrom
        {
            get
            {
                // _FromTime holds minutes since midnight, and the date part comes from _StartDate,
                // or from today when no start date is set. For example, _FromTime 510 yields 08:30
                // on that date.
                var startDate = _StartDate;
                if (startDate == DateTime.MinValue)
                    startDate = DateTime.Now.Date;
                return startDate.AddMinutes(_FromTime);
            }
            set
            {
                // Only the hour and minute are kept; the date and seconds of value are dropped.
                // For example, 14:45 gives 14*60+45 = 885, and the largest possible result, 1439,
                // fits in a short.
                _FromTime = (short)(value.Hour * 60 + value.Minute);
                NotifyPropertyChanged(nameof(TimeFrom));
                NotifyPropertyChanged("TimeFrom");
            }
        }

        [Display(Name = "TimeTo", ResourceType = typeof(ProjectTransClientText))]
        [DataType(DataType.Time)]
        new public DateTime TimeTo
        {
            get
            {
                // This uses the same scheme as TimeFrom with _EndDate and _ToTime; an unset end
                // date falls back to today, so the result changes from day to day.
                var endDate = _EndDate;
                if (endDate == DateTime.MinValue)
                    endDate = DateTime.Now.Date;
                return endDate.AddMinutes(_ToTime);
            }
            set
            {
                // Only minutes since midnight are stored here, and EndDate is left unchanged.
                _ToTime = (short)(value.Hour * 60 + value.Minute);
                NotifyPropertyChanged("TimeTo");
            }
        }

        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public bool UserNote { get { return base.HasNotes; } }

        [Display(Name = "Attachment", ResourceType = typeof(UserDocsClientText))]
        public bool UserAttachment { get { return base.HasDocs; } }

        /// <summary>
        /// This is a read-only view of the public taskSource field, and the property is excluded
        /// from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public object TaskSource { get { return taskSource; } }
        public object taskSource;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public ProjectTaskClient ProjectTaskRef { get 
            { 
                // A task without a code has no lookup key, so the reference is null.
                if(_Task == null) return null;
                var Project = ClientHelper.GetRef(CompanyId, typeof(Torlatec.DataModel.Project), _Project);
                if (Project != null)
                {
                    // When the project lookup yields a Torlatec.DataModel.Project, the task is
                    // found through its FindTask. Any other non-null result is passed to
                    // GetServerRef together with the task code.
                    if (Project is Torlatec.DataModel.Project p)
                        return p.FindTask(_Task);

                    return ClientHelper.GetServerRef<ProjectTaskClient>(Project, typeof(Torlatec.DataModel.ProjectTask), _Task);
                }
                // A project that cannot be found also gives null.
                return null;
            } 
        }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public PrWorkSpaceClient WorkSpaceRef { get { return ClientHelper.GetRefClient<PrWorkSpaceClient>(CompanyId, typeof(Torlatec.DataModel.PrWorkSpace), _WorkSpace); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public PrTaskGroupClient TaskGroupRef { get { return ClientHelper.GetRefClient<PrTaskGroupClient>(CompanyId, typeof(Torlatec.DataModel.PrTaskGroup), _Group); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public EmpPayrollCategoryClient PayrollCategoryRef { get { return ClientHelper.GetRefClient<EmpPayrollCategoryClient>(CompanyId, typeof(Torlatec.DataModel.EmpPayrollCategory), _PayrollCategory); } }

        new public object CalculatedFields { get { return this; } }
    }

    /// <summary>
    /// Orders budget lines so that lines with _MasterId 0 come first and child lines after them.
    /// Children of different masters sort by their parents' _LineNumber, then by the parents'
    /// _RowId, but only when the lines array was passed in and both parents are found in it.
    /// Otherwise, and for siblings of one master, lines sort by their own _LineNumber, then _RowId.
    /// The parameterless constructor leaves lines null, which turns off the parent lookup.
    /// </summary>
    public class ProjectBudgetLineSort : System.Collections.IComparer, IComparer<ProjectBudgetLine>
    {
        ProjectBudgetLine[] lines;
        public ProjectBudgetLineSort() { }
        public ProjectBudgetLineSort(ProjectBudgetLine[] lines)
        {
            this.lines = lines;
        }
        
        /// <summary>
        /// This is the non-generic entry for IComparer; objects of any other type make the cast
        /// throw.
        /// </summary>
        public int Compare(object x, object y)
        {
            return Compare((ProjectBudgetLine)x, (ProjectBudgetLine)y);
        }
        public int Compare(ProjectBudgetLine x, ProjectBudgetLine y)
        {
            float floatDiff;

            // Top-level lines always sort before child lines, whichever argument each one is
            // passed as.
            if (x._MasterId != 0)
            {
                // A child line compared with a top-level line sorts after it.
                if (y._MasterId == 0)
                    return 1;
                
                // Each parent is found by a linear scan of lines matching _Id to the child's
                // _MasterId, so every such comparison costs time proportional to the array length.
                if (x._MasterId != y._MasterId && lines != null) 
                {
                    // find on x parent in lines
                    ProjectBudgetLine xParent = lines.Where(l => l._Id == x._MasterId).FirstOrDefault();
                    ProjectBudgetLine yParent = lines.Where(l => l._Id == y._MasterId).FirstOrDefault();
                    
                    if (xParent != null && yParent != null)
                    {
                        // The difference is kept as a float and tested by sign, so a gap such as
                        // 0.5 between line numbers still orders the parents instead of counting as
                        // equal.
                        floatDiff = xParent._LineNumber - yParent._LineNumber;
                        if (floatDiff > 0)
                            return 1;
                        else if (floatDiff < 0)
                            return -1;
                        else return xParent._RowId - yParent._RowId;
                    }
                }
            }
            else if (y._MasterId != 0)
                return -1;

            // This is reached for two top-level lines, for siblings, or for children whose parents
            // could not be looked up. For example, line numbers 3 and 2.5 give a difference of
            // 0.5, so the result is 1.
            floatDiff = x._LineNumber - y._LineNumber;
            if (floatDiff > 0)
                return 1;
            else if (floatDiff < 0)
                return -1;
            
            // Equal line numbers fall through to the RowId difference, where only the sign
            // matters; for example, RowIds 10 and 7 give 3, so the first line sorts later.
            return x._RowId - y._RowId;
        }
    }
}
