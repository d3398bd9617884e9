/*
 * Represents one weekly time-registration line for bound client views, layering change-notifying
 * properties over the base TMJournalLine fields. The Date setter moves every start date to a
 * Monday, and the seven Day fields, the Period label, the per-day status and the totals are all
 * counted from that Monday. Key fields such as Project, Employee and PayrollCategory resolve names
 * and reference objects through ClientHelper for CompanyId, and their setters also announce the
 * derived properties that depend on them. Per-day status comes from the referenced employee's
 * hire, approve and close dates, and it feeds IsFieldEditable, AllSevenDaysStatus and finally
 * IsEditable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Journallines")]
    public class TMJournalLineClient : TMJournalLine, System.ComponentModel.INotifyPropertyChanged
    {
        private string _period;
        private double _Total;
        private string _ErrorInfo;
        public LogTypeEnum LogType;
        public bool InsidePropChange;
        /// <summary>
        /// This public field is what ProjectSource returns, so callers assign the field itself.
        /// </summary>
        public object _projectSource;

        /// <summary>
        /// Surfaces the base row id under the Key attribute; IsEditable treats a value above zero
        /// as a stored row.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText)), Key]
        public int PrimaryKeyId { get { return _RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [Display(Name = "StartDate", ResourceType = typeof(ProjectText))]
        public DateTime Date
        {
            get { return _Date; }
            // Every stored start date is the Monday of its week, with the time of day kept,
            // because StatusDay1..7, Period and the day fields all count forward from _Date.
            set
            {
                var date = value;
                DayOfWeek dayOfWeek = date.DayOfWeek;
                if (dayOfWeek == DayOfWeek.Monday)
                    _Date = date;
                else
                {
                    // Adding 7 before the modulo keeps Sunday (0) from going negative: Sunday
                    // gives 6 and Wednesday (3) gives 2, so a Sunday belongs to the week that
                    // began the Monday before.
                    int daysSinceMonday = (((int)dayOfWeek - 1) + 7) % 7;
                    _Date = date.AddDays(-daysSinceMonday);
                }
                NotifyPropertyChanged("Date");
            }
        }

        [Display(Name = "LineNumber", ResourceType = typeof(GLDailyJournalText))]
        public float LineNumber { get { return _LineNumber; } set { _LineNumber = value; NotifyPropertyChanged("LineNumber"); } }

        [Display(Name = "Day1", ResourceType = typeof(TMJournalLineText))]
        public double Day1 { get { return _Day1; } set { _Day1 = value; NotifyPropertyChanged("Day1"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day2", ResourceType = typeof(TMJournalLineText))]
        public double Day2 { get { return _Day2; } set { _Day2 = value; NotifyPropertyChanged("Day2"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day3", ResourceType = typeof(TMJournalLineText))]
        public double Day3 { get { return _Day3; } set { _Day3 = value; NotifyPropertyChanged("Day3"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day4", ResourceType = typeof(TMJournalLineText))]
        public double Day4 { get { return _Day4; } set { _Day4 = value; NotifyPropertyChanged("Day4"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day5", ResourceType = typeof(TMJournalLineText))]
        public double Day5 { get { return _Day5; } set { _Day5 = value; NotifyPropertyChanged("Day5"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day6", ResourceType = typeof(TMJournalLineText))]
        public double Day6 { get { return _Day6; } set { _Day6 = value; NotifyPropertyChanged("Day6"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "Day7", ResourceType = typeof(TMJournalLineText))]
        public double Day7 { get { return _Day7; } set { _Day7 = value; NotifyPropertyChanged("Day7"); NotifyPropertyChanged("Total"); } }

        [Display(Name = "RegistrationType", ResourceType = typeof(TMJournalLineText))]
        [AppEnum(EnumName = "RegistrationType")]
        public string RegistrationType
        {
            get
            {
                // Turns the stored enum into its display text, using its integer value as the
                // index into AppEnums.RegistrationType.
                return AppEnums.RegistrationType.ToString((int)_RegistrationType);
            }
            set
            {
                // Null is ignored and the current type is kept. Otherwise the text is looked up by
                // its position in the same list, and the event fires only when the resulting value
                // differs.
                if (value == null) return;
                var idx = (Torlatec.DataModel.RegistrationType)AppEnums.RegistrationType.IndexOf(value);
                if (idx != _RegistrationType)
                {
                    _RegistrationType = idx;
                    NotifyPropertyChanged("RegistrationType");
                }
            }
        }

        [Display(Name = "Period", ResourceType = typeof(TMJournalLineText)), NoSQL]
        public string Period
        {
            get
            {
                // Builds a "year_week" label from the Thursday of the week, so the week number and
                // the year both come from the same day and a week that spans New Year gets one
                // label. From a Monday, daysToThursday is 4 - 1 = 3. Week 7 prints as "07" after
                // PadLeft.
                var date = _Date;
                var daysToThursday = (int)DayOfWeek.Thursday - (int)date.DayOfWeek;
                if (daysToThursday > 0)
                    date = Date.AddDays(daysToThursday);
                var week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                var weekText = NumberConvert.ToString(week);
                return NumberConvert.ToString(date.Year) + "_" + weekText.PadLeft(2, '0');
            }
            set
            {
                // The assigned value goes into _period, which the getter does not read; the label
                // is always derived from _Date.
                _period = value;
            }
        }

        [Display(Name = "Total", ResourceType = typeof(TMJournalLineText)), NoSQL]
        public double Total
        {
            get
            {
                // Recomputes from the seven _DayN fields on every read and overwrites _Total, so a
                // value set through the setter is replaced on the next read. Example: 8, 8 and 7.5
                // with zeros elsewhere give 23.5.
                _Total = _Day1 + _Day2 + _Day3 + _Day4 + _Day5 + _Day6 + _Day7;
                return _Total;
            }
            set
            {
                _Total = value;
                NotifyPropertyChanged("Total");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        public string Project
        {
            get
            {
                return _Project;
            }
            set
            {
                // A null assignment is ignored, so this setter cannot clear the project. An
                // unchanged value is skipped too, and ProjectName is raised because it is looked
                // up from _Project.
                if (_Project == value || value == null)
                    return;
                _Project = value;
                NotifyPropertyChanged("Project");
                NotifyPropertyChanged("ProjectName");
            }
        }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string ProjectName => ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Project), _Project);

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.EmpPayrollCategory))]
        [Display(Name = "PayrollCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PayrollCategory
        {
            get
            {
                return _PayrollCategory;
            }
            set
            {
                // KeyEqual decides whether the key really changed. On a change, InternalType is
                // raised as well, because it is read from the payroll category reference.
                if (ClientHelper.KeyEqual(_PayrollCategory, value))
                    return;
                _PayrollCategory = value;
                NotifyPropertyChanged("PayrollCategory");
                NotifyPropertyChanged("PayrollCategoryName");
                NotifyPropertyChanged("InternalType");
            }
        }

        [Display(Name = "PayrollCategoryName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string PayrollCategoryName => ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.EmpPayrollCategory), _PayrollCategory);

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        public string Employee
        {
            get
            {
                return _Employee;
            }
            set
            {
                // Keys that KeyEqual treats as the same are skipped; otherwise EmployeeName is
                // raised as well, since it is resolved from _Employee.
                if (ClientHelper.KeyEqual(_Employee, value))
                    return;
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName => ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee);

        [StringLength(1000)]
        [Display(Name = "Text", ResourceType = typeof(ProjectTransClientText))]
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
                NotifyPropertyChanged("Text");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLTransType))]
        [Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText))]
        public string TransType
        {
            get
            {
                return _TransType;
            }
            set
            {
                _TransType = value;
                NotifyPropertyChanged("TransType");
            }
        }

        [Display(Name = "Invoiceable", ResourceType = typeof(ProjectTransClientText))]
        public bool Invoiceable
        {
            get
            {
                return _Invoiceable;
            }
            set
            {
                _Invoiceable = value;
                NotifyPropertyChanged("Invoiceable");
            }
        }

        /// <summary>
        /// Per-day sales and cost prices are plain auto-properties with no notification. They are
        /// multiplied by the matching day's hours in TotalSalesPrice and TotalCostPrice, and read
        /// per day through GetPricesDayN.
        /// </summary>
        public double SalesPriceDay1 { get; set; }
        public double SalesPriceDay2 { get; set; }
        public double SalesPriceDay3 { get; set; }
        public double SalesPriceDay4 { get; set; }
        public double SalesPriceDay5 { get; set; }
        public double SalesPriceDay6 { get; set; }
        public double SalesPriceDay7 { get; set; }
        public double CostPriceDay1 { get; set; }
        public double CostPriceDay2 { get; set; }
        public double CostPriceDay3 { get; set; }
        public double CostPriceDay4 { get; set; }
        public double CostPriceDay5 { get; set; }
        public double CostPriceDay6 { get; set; }
        public double CostPriceDay7 { get; set; }

        /// <summary>
        /// Each day's hours times that day's cost price, summed. For example, 8 hours at 100 on day
        /// 1 and 4 hours at 90 on day 2 give 800 + 360 = 1160.
        /// </summary>
        public double TotalCostPrice =>
            _Day1 * CostPriceDay1 +
            _Day2 * CostPriceDay2 +
            _Day3 * CostPriceDay3 +
            _Day4 * CostPriceDay4 +
            _Day5 * CostPriceDay5 +
            _Day6 * CostPriceDay6 +
            _Day7 * CostPriceDay7;

        /// <summary>
        /// The same day-by-day product as TotalCostPrice, using the sales prices.
        /// </summary>
        public double TotalSalesPrice =>
               _Day1 * SalesPriceDay1 +
               _Day2 * SalesPriceDay2 +
               _Day3 * SalesPriceDay3 +
               _Day4 * SalesPriceDay4 +
               _Day5 * SalesPriceDay5 +
               _Day6 * SalesPriceDay6 +
               _Day7 * SalesPriceDay7;

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.ProjectTask))]
        [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText))]
        public string Task
        {
            get
            {
                return _Task;
            }
            set
            {
                // Assigns without an equality check and also raises WorkSpace; WorkSpace's setter
                // raises Task in turn, so views bound to either field refresh together.
                _Task = value;
                NotifyPropertyChanged("Task");
                NotifyPropertyChanged("WorkSpace");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrWorkSpace))]
        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
        public string WorkSpace
        {
            get
            {
                return _WorkSpace;
            }
            set
            {
                if (ClientHelper.KeyEqual(_WorkSpace, value))
                    return;
                _WorkSpace = value;
                NotifyPropertyChanged("WorkSpace");
                NotifyPropertyChanged("Task");
            }
        }

        [NoSQL]
        public InternalType _InternalType => this.PayrollCategoryRef?._InternalType ?? Torlatec.DataModel.InternalType.Hours;

        [Display(Name = "InternalType", ResourceType = typeof(EmpPayrollCategoryText)), NoSQL]
        [AppEnum(EnumName = "InternalType")]
        public string InternalType => this.PayrollCategoryRef == null ? AppEnums.InternalType.ToString((int)Torlatec.DataModel.InternalType.Hours) : AppEnums.InternalType.ToString((int)this.PayrollCategoryRef._InternalType);

        [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
        public int JournalPostedId { get { return _JournalPostedId; } }

        [Display(Name = "CopyLine", ResourceType = typeof(TMJournalLineText))]
        public bool CopyLine
        {
            get
            {
                return _CopyLine;
            }
            set
            {
                _CopyLine = value;
                NotifyPropertyChanged("CopyLine");
            }
        }

        [Display(Name = "SystemInfo", ResourceType = typeof(DCTransText)), NoSQL]
        public string ErrorInfo
        {
            get
            {
                return _ErrorInfo;
            }
            set
            {
                _ErrorInfo = value;
                NotifyPropertyChanged("ErrorInfo");
            }
        }

        [Display(Name = "VechicleRegNo", ResourceType = typeof(TMJournalLineText)), StringLength(20)]
        public string VechicleRegNo
        {
            // Prefers the line's own registration number and falls back to the linked mileage
            // line's number when the own value is null.
            get => _VechicleRegNo ?? _Mileage?._VechicleRegNo;
            set
            {
                // For Hours registrations any assigned number is stored as null, so hour lines
                // keep no number of their own; the getter may still show one from _Mileage.
                if (_RegistrationType == Torlatec.DataModel.RegistrationType.Hours)
                    _VechicleRegNo = null;
                else
                    _VechicleRegNo = value;
                NotifyPropertyChanged("VechicleRegNo");
            }
        }

        [Display(Name = "AddressFrom", ResourceType = typeof(TMJournalLineText)), StringLength(200), NoSQL]
        public string MileageAddressFrom
        {
            get
            {
                // With a linked mileage line the text is composed as "Name, Line1 Line2, Zip
                // City". Null parts concatenate as empty strings, so the separators still appear.
                // Without a mileage line, the stored _AddressFrom is returned.
                if (_Mileage != null)
                {
                    var etr = _Mileage;
                    return etr._FromName + ", " + etr._FromAddress1 + " " + etr._FromAddress2 + ", " + etr._FromZipCode + " " + etr._FromCity;
                }
                return _AddressFrom;
            }
        }

        [Display(Name = "AddressTo", ResourceType = typeof(TMJournalLineText)), StringLength(200), NoSQL]
        public string MileageAddressTo
        {
            get
            {
                // Uses the same composition as MileageAddressFrom, built from the mileage line's
                // To fields, and falls back to _AddressTo.
                if (_Mileage != null)
                {
                    var etr = _Mileage;
                    return etr._ToName + ", " + etr._ToAddress1 + " " + etr._ToAddress2 + ", " + etr._ToZipCode + " " + etr._ToCity;
                }
                return _AddressTo;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType1))]
        public string Dimension1
        {
            get { return _Dim1; }
            set
            {
                // The dimension setters compare with plain string equality and raise a
                // notification only on a real change; none of them raises a name property.
                if (_Dim1 == value) return;
                _Dim1 = value;
                NotifyPropertyChanged("Dimension1");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType2))]
        public string Dimension2
        {
            get { return _Dim2; }
            set
            {
                if (_Dim2 == value) return;
                _Dim2 = value;
                NotifyPropertyChanged("Dimension2");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType3))]
        public string Dimension3
        {
            get { return _Dim3; }
            set
            {
                if (_Dim3 == value) return;
                _Dim3 = value;
                NotifyPropertyChanged("Dimension3");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType4))]
        public string Dimension4
        {
            get { return _Dim4; }
            set
            {
                if (_Dim4 == value) return;
                _Dim4 = value;
                NotifyPropertyChanged("Dimension4");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.GLDimType5))]
        public string Dimension5
        {
            get { return _Dim5; }
            set
            {
                if (_Dim5 == value) return;
                _Dim5 = value;
                NotifyPropertyChanged("Dimension5");
            }
        }

        /// <summary>
        /// Maps 1..7 to the matching day's hours, where 1 is the Monday in _Date; any other number
        /// yields 0 rather than an exception.
        /// </summary>
        public double GetHoursDayN(int day)
        {
            switch(day)
            {
                case 1: return _Day1;
                case 2: return _Day2;
                case 3: return _Day3;
                case 4: return _Day4;
                case 5: return _Day5;
                case 6: return _Day6;
                case 7: return _Day7;
            }
            return 0d;
        }

        /// <summary>
        /// Returns the prices for day 1..7, with Item1 the sales price and Item2 the cost price;
        /// out-of-range days give (0, 0). GetCostPricesDayN and GetSalesPricesDayN each pick one
        /// item from this tuple.
        /// </summary>
        public Tuple<double, double> GetPricesDayN(int day)
        {
            switch (day)
            {
                case 1: return new Tuple<double, double>(this.SalesPriceDay1, this.CostPriceDay1);
                case 2: return new Tuple<double, double>(this.SalesPriceDay2, this.CostPriceDay2);
                case 3: return new Tuple<double, double>(this.SalesPriceDay3, this.CostPriceDay3);
                case 4: return new Tuple<double, double>(this.SalesPriceDay4, this.CostPriceDay4);
                case 5: return new Tuple<double, double>(this.SalesPriceDay5, this.CostPriceDay5);
                case 6: return new Tuple<double, double>(this.SalesPriceDay6, this.CostPriceDay6);
                case 7: return new Tuple<double, double>(this.SalesPriceDay7, this.CostPriceDay7);
            }
            return new Tuple<double, double>(0d, 0d);
        }

        public double GetCostPricesDayN(int day)
        {
            return GetPricesDayN(day).Item2;
        }

        public double GetSalesPricesDayN(int day)
        {
            return GetPricesDayN(day).Item1;
        }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public ProjectClient ProjectRef => ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Torlatec.DataModel.Project), _Project);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public ProjectTaskClient ProjectTaskRef
        {
            get
            {
                // A task is found under its project, so both a task key and a project record are
                // needed. When the cached record is a Project, Project.FindTask is used; otherwise
                // a server reference is built, keyed by the record as IdKey. Without a task key or
                // a project record, null is returned.
                if (_Task == null)
                    return null;
                var parentRecord = ClientHelper.GetRecord(CompanyId, typeof(Torlatec.DataModel.Project), _Project);
                if (parentRecord != null)
                {
                    var PRJ = parentRecord as Torlatec.DataModel.Project;
                    if (PRJ != null)
                        return PRJ.FindTask(_Task);
                    else
                        return ClientHelper.GetServerRef<ProjectTaskClient>(parentRecord as IdKey, typeof(Torlatec.DataModel.ProjectTask), _Task);
                }
                return null;
            }
        }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public EmployeeClient EmployeeRef => ClientHelper.GetRefClient<EmployeeClient>(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public EmpPayrollCategoryClient PayrollCategoryRef => ClientHelper.GetRefClient<EmpPayrollCategoryClient>(CompanyId, typeof(Torlatec.DataModel.EmpPayrollCategory), _PayrollCategory);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get
            {
                // Zero means there is no posted journal. The per-company GLPosted cache is built
                // on first use and kept on the Company object, so later lines of the same company
                // reuse it. While GlobalSession is null nothing is loaded and null is returned,
                // and the next call tries again.
                if (_JournalPostedId != 0)
                {
                    var comp = Torlatec.DataModel.Company.Get(CompanyId);
                    if (comp != null)
                    {
                        if (comp.GLPosted == null)
                        {
                            if (ZenmeTor.Service.Session.GlobalSession == null) // in server integration case it is null
                                return null;
                            comp.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            comp.GLPosted.Load(new ZenmeTor.System.QueryAPI(ZenmeTor.Service.Session.GlobalSession, comp));
                        }
                        return comp.GLPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public PrWorkSpaceClient WorkSpaceRef => ClientHelper.GetRefClient<PrWorkSpaceClient>(CompanyId, typeof(Torlatec.DataModel.PrWorkSpace), _WorkSpace);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public EmployeeRegistrationLineClient MileageRef => _Mileage;

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDimType1Client RefDimension1 => ClientHelper.GetRefClient<GLDimType1Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType1), _Dim1);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDimType2Client RefDimension2 => ClientHelper.GetRefClient<GLDimType2Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType2), _Dim2);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDimType3Client RefDimension3 => ClientHelper.GetRefClient<GLDimType3Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType3), _Dim3);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDimType4Client RefDimension4 => ClientHelper.GetRefClient<GLDimType4Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType4), _Dim4);

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public GLDimType5Client RefDimension5 => ClientHelper.GetRefClient<GLDimType5Client>(CompanyId, typeof(Torlatec.DataModel.GLDimType5), _Dim5);

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when any handler is attached. Setters call it
        /// for themselves and for derived properties such as Total or ProjectName.
        /// </summary>
        public void NotifyPropertyChanged(String propertyName) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Returns the line itself, so consumers of CalculatedFields read the derived properties
        /// straight from this object.
        /// </summary>
        public object CalculatedFields => this;

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public CompanyClient CompanyRef => Global.CompanyRef(CompanyId);

        /// <summary>
        /// Adds one "prompt: value" entry to sb, starting a new line when sb already holds text;
        /// null values add nothing. Line breaks inside the value (\r\n, \r or \n) become ", ", so
        /// "a\r\nb" is written as "a, b" and each entry stays on one line.
        /// </summary>
        static void AppendText(StringBuilderReuse sb, string value, string prompt)
        {
            if (value != null)
            {
                if (sb.Length != 0)
                    sb.Append(System.Environment.NewLine);
                sb.Append(prompt).Append(':').Append(' ');
                sb.Append(System.Text.RegularExpressions.Regex.Replace(value, "\\r\\n?|\\n", ", "));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public object ProjectSource => _projectSource;

        [Newtonsoft.Json.JsonIgnore]
        public object PayrollSource { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public object ProjectTaskSource { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public object MileageProjectTaskSource { get; set; }

        /// <summary>
        /// StatusDay1 to StatusDay7 run GetStatus for _Date plus 0 to 6 days, that is, the Monday
        /// through the Sunday of this line's week.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay1
        {
            get
            {
                return GetStatus(_Date);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay2
        {
            get
            {
                return GetStatus(_Date.AddDays(1));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay3
        {
            get
            {
                return GetStatus(_Date.AddDays(2));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay4
        {
            get
            {
                return GetStatus(_Date.AddDays(3));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay5
        {
            get
            {
                return GetStatus(_Date.AddDays(4));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay6
        {
            get
            {
                return GetStatus(_Date.AddDays(5));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int StatusDay7
        {
            get
            {
                return GetStatus(_Date.AddDays(6));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int IsEditable
        {
            get
            {
                // Returns 1 only for a stored row (_RowId > 0) for which AllSevenDaysStatus is
                // false. That happens either when no employee resolves, or when the week starts on
                // or before the close date with a nonzero Total and hours on a day of status 1 or
                // 2. New rows and every other case give 0.
                if (_RowId > 0 && !AllSevenDaysStatus(Date, true))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Checks a day against the employee's dates, in this order: 0 with no employee reference;
        /// 3 before a hire date that is set; 0 when no close date is set or the day is after it; 2
        /// on or before the approve date; 1 between the approve and close dates. Example with
        /// approve date A and a later close date C: a day at A gives 2, a day after A up to C gives
        /// 1, and a day after C gives 0.
        /// </summary>
        private int GetStatus(DateTime date)
        {
            var EmployeeRefrence = EmployeeRef;
            if (_Employee == null || EmployeeRefrence == null)
            {
                return 0;
            }
            if (EmployeeRefrence._Hired != DateTime.MinValue && date < EmployeeRefrence._Hired)
            {
                return 3;
            }
            else if (EmployeeRefrence._TMCloseDate == DateTime.MinValue || date > EmployeeRefrence._TMCloseDate)
            {
                return 0;
            }
            else if (date <= EmployeeRefrence._TMApproveDate)
            {
                return 2;
            }
            else if (date <= EmployeeRefrence._TMCloseDate)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns false unless an employee resolves and isStartdate is true. A start after the
        /// close date gives true; a start on or before it gives true only when Total is 0 or
        /// IsFieldEditable finds no hours on days of status 1 or 2. The parameter Date hides the
        /// property of the same name.
        /// </summary>
        private bool AllSevenDaysStatus(DateTime Date, bool isStartdate = false)
        {
            var EmployeeRefrence = EmployeeRef;
            if (_Employee != null && EmployeeRefrence != null)
            {
                if (isStartdate && Date > EmployeeRefrence._TMCloseDate)
                {
                    return true;
                }
                else if (isStartdate && Date <= EmployeeRefrence._TMCloseDate)
                {
                    if (Total == 0 || IsFieldEditable())
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Uses the same Monday arithmetic as the Date setter, but .Date also drops the time of
        /// day, so the result is midnight of that Monday.
        /// </summary>
        private DateTime FirstDayOfWeek(DateTime selectedDate)
        {
            DateTime date = selectedDate;
            int daysSinceMonday = (7 + ((int)date.DayOfWeek - 1)) % 7;
            return date.AddDays(-daysSinceMonday).Date;
        }

        /// <summary>
        /// Adds up hours only on days whose status is 1 or 2 and returns true when that sum is 0.
        /// For example, 8 hours on a status-2 Monday make it false, while hours on status-0 or
        /// status-3 days are ignored.
        /// </summary>
        private bool IsFieldEditable()
        {
            double dayTotal = 0;

            int status = StatusDay1;
            if (status == 1 || status == 2)
                dayTotal += this._Day1;

            status = StatusDay2;
            if (status == 1 || status == 2)
                dayTotal += this._Day2;

            status = StatusDay3;
            if (status == 1 || status == 2)
                dayTotal += this._Day3;

            status = StatusDay4;
            if (status == 1 || status == 2)
                dayTotal += this._Day4;

            status = StatusDay5;
            if (status == 1 || status == 2)
                dayTotal += this._Day5;

            status = StatusDay6;
            if (status == 1 || status == 2)
                dayTotal += this._Day6;

            status = StatusDay7;
            if (status == 1 || status == 2)
                dayTotal += this._Day7;

            return dayTotal == 0;
        }

        /// <summary>
        /// True only for an Hours registration that has a payroll category key and a non-empty
        /// InternalType text; other registration types never match.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsMatched => (_RegistrationType == Torlatec.DataModel.RegistrationType.Hours && !string.IsNullOrEmpty(PayrollCategory) && !string.IsNullOrEmpty(InternalType)) ? true : false;
    }
}
