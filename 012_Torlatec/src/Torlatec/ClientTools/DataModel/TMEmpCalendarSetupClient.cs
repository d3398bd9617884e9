#if !SILVERLIGHT
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.Common;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
	[ClientTable(LabelKey="CalendarSetup")]
	public class TMEmpCalendarSetupClient : Torlatec.DataModel.TMEmpCalendarSetup, INotifyPropertyChanged

    {
        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.TMEmpCalendar))]
        [Key]
        [Display(Name = "Calendar", ResourceType = typeof(EmployeeText))]
        [Required]
        public string Calendar { get { return _Calendar; } set {  _Calendar = value; NotifyPropertyChanged("Calendar"); } }

        [Display(Name = "ValidFrom", ResourceType = typeof(InvPriceListClientText))]
        [Key]
        [Required]
        public DateTime ValidFrom { get { return _ValidFrom; } set {  _ValidFrom = value; NotifyPropertyChanged("ValidFrom"); } }

        [Display(Name = "ValidTo", ResourceType = typeof(InvPriceListClientText))]
        public DateTime ValidTo { get { return _ValidTo; } set {  _ValidTo = value; NotifyPropertyChanged("ValidTo"); } }

        [ForeignKey(ForeignKeyTable=typeof(Torlatec.DataModel.Employee))]
        [Key]
        [Required]
        [Display(Name="Employee", ResourceType=typeof(ProjectTransClientText))]
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); NotifyPropertyChanged("EmployeeName"); } }

        [Display(Name="EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName { get => ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.Employee), this._Employee); }


        [JsonIgnore]
        [Reporting]
        public TMEmpCalendarClient CalendarRef { get { return ClientHelper.GetRefClient<TMEmpCalendarClient>(this.CompanyId, typeof(Torlatec.DataModel.TMEmpCalendar), this._Calendar); } }

        [JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(this.CompanyId, typeof(Torlatec.DataModel.Employee), this._Employee); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

     
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
}
#endif
