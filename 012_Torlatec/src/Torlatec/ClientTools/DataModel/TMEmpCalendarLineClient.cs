#if !SILVERLIGHT
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.DataModel;
using System;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
	[ClientTable(LabelKey="Lines")]
	public class TMEmpCalendarLineClient : Torlatec.DataModel.TMEmpCalendarLine, INotifyPropertyChanged

    {
        [Display(Name = "Calendar", ResourceType = typeof(EmployeeText))]
        [Key]
        [Required]
        public string Calendar { get { return _Calendar; } set {  _Calendar = value; NotifyPropertyChanged("Calendar"); } }

        [Display(Name = "Description", ResourceType = typeof(EmployeeText))]
        public string Description { get { return _Description; } set {  _Description = value; NotifyPropertyChanged("Description"); } }

        [Display(Name = "Date", ResourceType = typeof(EmployeeText))]
        [Key]
        public DateTime Date
        {
            get
            {
                return _Date;
            }
            set
            {
                _Date = value;
                NotifyPropertyChanged("Date");
                NotifyPropertyChanged("Week");
                NotifyPropertyChanged("Month");
            }
        }

        [Display(Name = "Hours", ResourceType = typeof(EmployeeText))]
        public double Hours { get { return _Hours; } set {  _Hours = value; NotifyPropertyChanged("Hours"); } }

        public DateTime WeekMonday
        {
            get
            {
                var days = ((7 + (_Date.DayOfWeek - DayOfWeek.Monday)) % 7);
                return _Date.AddDays(-1 * days);
            }
        }

        public DateTime FirstDayOfMonth
        {
            get
            {
                return new DateTime(_Date.Year, _Date.Month, 1);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public TMEmpCalendarClient CalendarRef { get { return ClientHelper.GetRefClient<TMEmpCalendarClient>(this.CompanyId, typeof(Torlatec.DataModel.TMEmpCalendar), this._Calendar); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }
    }
}
#endif
