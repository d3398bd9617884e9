#if !SILVERLIGHT
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
	[ClientTable(LabelKey="Calendars")]
	public class TMEmpCalendarClient : Torlatec.DataModel.TMEmpCalendar, INotifyPropertyChanged

    {
        [StringLength(20)]
        [Display(Name = "Calendar", ResourceType = typeof(EmployeeText))]
        [Key]
        public string Calendar { get { return _Calendar; } set {  _Calendar = value; NotifyPropertyChanged("Calendar"); } }

        [StringLength(40)]
        [Display(Name = "Name", ResourceType = typeof(EmployeeText))]
        public string Name { get { return _Name; } set {  _Name = value; NotifyPropertyChanged("Name"); } }

        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault { get { return _Default; } set { _Default = value; NotifyPropertyChanged("IsDefault"); } }

        [Display(Name = "Blocked", ResourceType = typeof(GLDailyJournalText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

     
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
}
#endif
