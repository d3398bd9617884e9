#if !SILVERLIGHT
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class EmployeeJournalLineClientText
    {
        public static string Employee { get { return Torlatec.ClientTools.Localization.lookup("Employee"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
        public static string CostCategory { get { return Torlatec.ClientTools.Localization.lookup("CostCategory"); } }
        public static string Project { get { return Torlatec.ClientTools.Localization.lookup("Project"); } }
        public static string FromTime { get { return Torlatec.ClientTools.Localization.lookup("FromTime"); } }
        public static string ToTime { get { return Torlatec.ClientTools.Localization.lookup("ToTime"); } }
        public static string CostPrice { get { return Torlatec.ClientTools.Localization.lookup("CostPrice"); } }
        public static string SalesPrice { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice"); } }
        public static string DiscountPct { get { return Torlatec.ClientTools.Localization.lookup("DiscountPct"); } }
        public static string Qty { get { return Torlatec.ClientTools.Localization.lookup("Qty"); } }
    }

    [ClientTable(LabelKey = "EmployeeJournalLine")]
    public class EmployeeJournalLineClient : EmployeeJournalLine, INotifyPropertyChanged
    {
        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText))]
        [Key]
        public int PrimaryKeyId { get { return RowId; } set { _RowId = value; NotifyPropertyChanged("PrimaryKeyId"); } }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Display(Name = "Employee", ResourceType = typeof(EmployeeJournalLineClientText))]
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }

        [StringLength(40)]
        [Display(Name = "Text", ResourceType = typeof(EmployeeJournalLineClientText))]
        public string Text { get { return _Text; } set { _Text = value; NotifyPropertyChanged("Text"); } }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
        [Display(Name = "CostCategory", ResourceType = typeof(EmployeeJournalLineClientText))]
        public string CostCategory { get { return _CostCategory; } set { _CostCategory = value; NotifyPropertyChanged("CostCategory"); } }

        [Torlatec.Common.ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Project))]
        [Display(Name = "Project", ResourceType = typeof(EmployeeJournalLineClientText))]
        public string Project { get { return _Project; } set { _Project = value; NotifyPropertyChanged("Project"); } }

        [Display(Name = "FromTime", ResourceType = typeof(EmployeeJournalLineClientText))]
        public DateTime FromTime { get { return _FromTime; } set { _FromTime = value; NotifyPropertyChanged("FromTime"); } }

        [Display(Name = "ToTime", ResourceType = typeof(EmployeeJournalLineClientText))]
        public DateTime ToTime { get { return _ToTime; } set { _ToTime = value; NotifyPropertyChanged("ToTime"); } }

        [Display(Name = "Qty", ResourceType = typeof(EmployeeJournalLineClientText))]
        public double Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }

        [Display(Name = "CostPrice", ResourceType = typeof(EmployeeJournalLineClientText))]
        public double CostPrice { get { return _CostPrice; } set { _CostPrice = value; NotifyPropertyChanged("CostPrice"); } }

        [Display(Name = "SalesPrice", ResourceType = typeof(EmployeeJournalLineClientText))]
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }

        [Display(Name = "DiscountPct", ResourceType = typeof(EmployeeJournalLineClientText))]
        public double DiscountPct { get { return _DiscountPct; } set { _DiscountPct = value; NotifyPropertyChanged("DiscountPct"); } }

        public int CostCategoryId { get; set; }

        public int ProjectId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

#endif
