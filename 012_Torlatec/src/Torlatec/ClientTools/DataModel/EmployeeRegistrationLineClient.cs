/*
 * Presents an employee registration line as bindable client properties over the base class fields.
 * A line holds a date, from and to times, a quantity, an activity type, two approval flags and two
 * endpoints. Each endpoint is given by a debtor account, a company address, home and work flags
 * and a postal address. Most setters write the field and raise PropertyChanged, and many first
 * compare with the stored value and return early, so reassigning an equal value notifies nobody.
 * Names and Ref objects are looked up from CompanyId and the key fields on each read, and
 * WorkingHours turns Qty into a signed hour count by activity.
 */
using System;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.ComponentModel;

namespace Torlatec.ClientTools.DataModel
{
    public class EmployeeRegistrationLineClient : EmployeeRegistrationLine, INotifyPropertyChanged
    {
        /// <summary>
        /// The getter goes through the base RowId, while the setter writes _RowId directly.
        /// PrimaryKeyId and Employee are both marked Key.
        /// </summary>
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [StringLength(1000), Display(Name = "Text", ResourceType = typeof(GLDailyJournalText))]
        public string Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }
        [Display(Name = "VechicleRegNo", ResourceType = typeof(TMJournalLineText))]
        public string VechicleRegNo { get { return _VechicleRegNo; } set { _VechicleRegNo = value; NotifyPropertyChanged("VechicleRegNo"); } }
        /// <summary>
        /// Required and part of the key. The setter also notifies EmployeeName, which is computed
        /// from this field.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee)), Key, Required]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        public string Employee
        {
            get { return _Employee; }
            set
            {
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        /// <summary>
        /// Only Project itself is notified here. ProjectName is recomputed from the key whenever it
        /// is read.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
        public string Project { get { return _Project; } set { _Project = value; NotifyPropertyChanged("Project"); } }
        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Project), _Project); } }

        /// <summary>
        /// Uses string value equality: assigning the same text, or null over null, returns before
        /// any notification.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "ToAccount", ResourceType = typeof(StandardReportClientText))]
        public string ToAccount { get { return _ToAccount; } set { if (_ToAccount == value) return; _ToAccount = value; NotifyPropertyChanged("ToAccount"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor))]
        [Display(Name = "FromAccount", ResourceType = typeof(StandardReportClientText))]
        public string FromAccount { get { return _FromAccount; } set { if (_FromAccount == value) return; _FromAccount = value; NotifyPropertyChanged("FromAccount"); } }

        /// <summary>
        /// Both company address properties share the CompanyAddress caption, as the To and From
        /// name and address columns below share theirs, so paired columns get identical captions.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyAddress))]
        [Display(Name = "CompanyAddress", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public string ToCompanyAddress { get { return _ToCompanyAddress; } set { if (_ToCompanyAddress == value) return; _ToCompanyAddress = value; NotifyPropertyChanged("ToCompanyAddress"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.CompanyAddress))]
        [Display(Name = "CompanyAddress", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public string FromCompanyAddress { get { return _FromCompanyAddress; } set { if (_FromCompanyAddress == value) return; _FromCompanyAddress = value; NotifyPropertyChanged("FromCompanyAddress"); } }

        /// <summary>
        /// Both time setters notify on every assignment, even when the time is unchanged, unlike
        /// the address fields.
        /// </summary>
        [Display(Name = "FromTime", ResourceType = typeof(EmployeeJournalLineClientText))]
        public DateTime FromTime { get { return _FromTime; } set { _FromTime = value; NotifyPropertyChanged("FromTime"); } }
        [Display(Name = "ToTime", ResourceType = typeof(EmployeeJournalLineClientText))]
        public DateTime ToTime { get { return _ToTime; } set { _ToTime = value; NotifyPropertyChanged("ToTime"); } }

        /// <summary>
        /// Compared with exact double equality, so an equal value raises no notification. NaN never
        /// equals itself, so assigning NaN always stores and notifies. Qty feeds WorkingHours.
        /// </summary>
        [Display(Name = "Qty", ResourceType = typeof(ProjectTransClientText))]
        public double Qty { get { return _Qty; } set { if (_Qty == value) return; _Qty = value; NotifyPropertyChanged("Qty"); } }

        /// <summary>
        /// Stored as InternalType and shown by name through AppEnums.InternalType. The setter
        /// ignores null and raises no PropertyChanged, neither for itself nor for WorkingHours,
        /// which reads it. For example, setting this to the Pause name makes a Qty of 2 count as -2
        /// hours.
        /// </summary>
        [AppEnum(EnumName = "InternalType")]
        [Display(Name = "Type", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public string Activity { get { return AppEnums.InternalType.ToString((int)_Activity); } set { if (value != null) _Activity = (Torlatec.DataModel.InternalType)AppEnums.InternalType.IndexOf(value); } }

        [Display(Name = "Name", ResourceType = typeof(ContactClientText))]
        public string ToName { get { return _ToName; } set { if (_ToName == value) return; _ToName = value; NotifyPropertyChanged("ToName"); } }
        [Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string ToAddress1 { get { return _ToAddress1; } set { if (_ToAddress1 == value) return; _ToAddress1 = value; NotifyPropertyChanged("ToAddress1"); } }
        [Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string ToAddress2 { get { return _ToAddress2; } set { if (_ToAddress2 == value) return; _ToAddress2 = value; NotifyPropertyChanged("ToAddress2"); } }
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ToZipCode { get { return _ToZipCode; } set { if (_ToZipCode == value) return; _ToZipCode = value; NotifyPropertyChanged("ToZipCode"); } }
        [Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string ToCity { get { return _ToCity; } set { if (_ToCity == value) return; _ToCity = value; NotifyPropertyChanged("ToCity"); } }
                
        /// <summary>
        /// Country is an enum value and is notified on every assignment, equal or not.
        /// </summary>
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode ToCountry { get { return _ToCountry; } set { _ToCountry = value; NotifyPropertyChanged("ToCountry"); } }

        /// <summary>
        /// The From block mirrors the To block field for field, with the same setters that return
        /// early on an equal value.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(ContactClientText))]
        public string FromName { get { return _FromName; } set { if (_FromName == value) return; _FromName = value; NotifyPropertyChanged("FromName"); } }
        [Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string FromAddress1 { get { return _FromAddress1; } set { if (_FromAddress1 == value) return; _FromAddress1 = value; NotifyPropertyChanged("FromAddress1"); } }
        [Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string FromAddress2 { get { return _FromAddress2; } set { if (_FromAddress2 == value) return; _FromAddress2 = value; NotifyPropertyChanged("FromAddress2"); } }
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string FromZipCode { get { return _FromZipCode; } set { if (_FromZipCode == value) return; _FromZipCode = value; NotifyPropertyChanged("FromZipCode"); } }
        [Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string FromCity { get { return _FromCity; } set { if (_FromCity == value) return; _FromCity = value; NotifyPropertyChanged("FromCity"); } }

        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode FromCountry { get { return _FromCountry; } set { _FromCountry = value; NotifyPropertyChanged("FromCountry"); } }

        [Display(Name = "Date", ResourceType = typeof(ProjectTransClientText))]
        public DateTime Date { get { return _Date; } set { _Date = value; NotifyPropertyChanged("Date"); } }
        /// <summary>
        /// Resolved from the employee key on every read. The Employee setter raises this name's
        /// change.
        /// </summary>
        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
        [NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Employee), _Employee); } }

        /// <summary>
        /// The home and work flags for each end are independent booleans. Nothing here keeps
        /// FromHome and FromWork, or ToHome and ToWork, mutually exclusive.
        /// </summary>
        [Display(Name = "FromHome", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool FromHome { get { return _FromHome; } set { _FromHome = value; NotifyPropertyChanged("FromHome"); } }
        [Display(Name = "ToHome", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool ToHome { get { return _ToHome; } set { _ToHome = value; NotifyPropertyChanged("ToHome"); } }

        [Display(Name = "FromWork", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool FromWork { get { return _FromWork; } set { _FromWork = value; NotifyPropertyChanged("FromWork"); } }
        [Display(Name = "ToWork", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool ToWork { get { return _ToWork; } set { _ToWork = value; NotifyPropertyChanged("ToWork"); } }

        /// <summary>
        /// Employee and administrator approvals are separate flags, each set and notified on its
        /// own.
        /// </summary>
        [Display(Name = "ApprovedEmp", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool ApprovedEmp { get { return _ApprovedEmp; } set { _ApprovedEmp = value; NotifyPropertyChanged("ApprovedEmp"); } }
        [Display(Name = "ApprovedAdm", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public bool ApprovedAdm { get { return _ApprovedAdm; } set { _ApprovedAdm = value; NotifyPropertyChanged("ApprovedAdm"); } }

        /// <summary>
        /// Computed on read and never stored. Pause lines subtract, Hours lines add, and every
        /// other activity counts 0. For example, Pause with Qty 0.5 gives -0.5 and Hours with Qty
        /// 8 gives 8, so summing a day's lines yields 7.5.
        /// </summary>
        [Display(Name = "WorkingHours", ResourceType = typeof(EmployeeRegistrationLineClientText))]
        public double WorkingHours { get { if (_Activity == Torlatec.DataModel.InternalType.Pause) return -Qty; if (_Activity == Torlatec.DataModel.InternalType.Hours) return Qty; return 0d; } }

        /// <summary>
        /// Looked up on each read from CompanyId and the key. JsonIgnore leaves these out of
        /// Newtonsoft output.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(this.CompanyId, typeof(Torlatec.DataModel.Employee), this._Employee); } }
        [JsonIgnore]
        [Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(this.CompanyId, typeof(Torlatec.DataModel.Project), this._Project); } }

        /// <summary>
        /// Resolved through Global.CompanyRef on each read.
        /// </summary>
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
