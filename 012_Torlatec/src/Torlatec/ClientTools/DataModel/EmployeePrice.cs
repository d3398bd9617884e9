#if !SILVERLIGHT
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.Common;
using Newtonsoft.Json;


namespace Torlatec.ClientTools.DataModel
{
    public class EmployeePriceText
    {
        public static string Creditor { get { return Torlatec.ClientTools.Localization.lookup("Creditor"); } }
        public static string CreditorName { get { return Torlatec.ClientTools.Localization.lookup("CreditorName"); } }
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("PayrollCategory"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string ExternCode { get { return Torlatec.ClientTools.Localization.lookup("ExternalPayType"); } }
        public static string Rate { get { return Torlatec.ClientTools.Localization.lookup("Rate"); } }
        public static string PayrollType { get { return Torlatec.ClientTools.Localization.lookup("SalaryType"); } }
        public static string CostPrice { get { return Torlatec.ClientTools.Localization.lookup("CostPrice"); } }
        public static string SalesPrice { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice"); } }
        public static string InvoiceText { get { return Torlatec.ClientTools.Localization.lookup("InvoiceText"); } }
        public static string ATP { get { return "ATP"; } }
    }
    [ClientTable(LabelKey = "EmployeeCategoryPrices")]
    public class EmployeePriceClient : Torlatec.DataModel.EmployeePrice, INotifyPropertyChanged

    {
        [StringLength(50)]
        [Display(Name = "InvoiceText", ResourceType = typeof(EmpPayrollCategoryText))]
        public string InvoiceText { get { return _InvoiceText; } set { _InvoiceText = value; NotifyPropertyChanged("InvoiceText"); } }


        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Employee))]
        [Key]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        [Required]
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); NotifyPropertyChanged("EmployeeName"); } }

        [Display(Name="EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName { get => ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.Employee), this._Employee); }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
        [Key]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        [Required]
        public string PrCategory { get { return _PrCategory; } set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); NotifyPropertyChanged("CategoryName"); } }

        [Display(Name="CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get => ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.PrCategory), this._PrCategory); }

        [Display(Name = "SalesPrice", ResourceType = typeof(EmpPayrollCategoryText))]
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }

        [Display(Name = "CostPrice", ResourceType = typeof(EmpPayrollCategoryText))]
        public double CostPrice { get { return _CostPrice; } set { _CostPrice = value; NotifyPropertyChanged("CostPrice"); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(Torlatec.DataModel.PrCategory), this._PrCategory); } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(this.CompanyId, typeof(Torlatec.DataModel.Employee), this._Employee); } }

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

    [ClientTable(LabelKey = "CreditorCategoryPrices")]
    public class CreditorPriceClient : Torlatec.DataModel.CreditorPrice, INotifyPropertyChanged

    {
        [StringLength(50)]
        [Display(Name = "InvoiceText", ResourceType = typeof(EmpPayrollCategoryText))]
        public string InvoiceText { get { return _InvoiceText; } set { _InvoiceText = value; NotifyPropertyChanged("InvoiceText"); } }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Creditor))]
        [Key]
        [Required]
        [Display(Name = "Creditor", ResourceType = typeof(EmployeePriceText))]
        public string Creditor 
        { 
            get 
            { 
                return _Creditor; 
            } 
            set 
            {
                if (_Creditor == value)
                    return;
                _Creditor = value;
                NotifyPropertyChanged("Creditor");  
                NotifyPropertyChanged("CreditorName");  
            }
        }

        [Display(Name = "CreditorName", ResourceType = typeof(EmployeePriceText)), NoSQL]
        public string CreditorName { get => ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.Creditor), this._Creditor); }

        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
        [Key]
        [Required]
        [Display(Name="PrCategory", ResourceType = typeof(ProjectTransClientText))]
        public string PrCategory { get { return _PrCategory; } set { _PrCategory = value; NotifyPropertyChanged("PrCategory");  NotifyPropertyChanged("CategoryName"); } }

        [Display(Name="CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get => ClientHelper.GetName(this.CompanyId, typeof(Torlatec.DataModel.PrCategory), this._PrCategory); }

        [Display(Name = "SalesPrice", ResourceType = typeof(EmpPayrollCategoryText))]
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }

        [Display(Name = "CostPrice", ResourceType = typeof(EmpPayrollCategoryText))]
        public double CostPrice { get { return _CostPrice; } set { _CostPrice = value; NotifyPropertyChanged("CostPrice"); } }

        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(Torlatec.DataModel.PrCategory), this._PrCategory); } }

        [JsonIgnore]
        [Reporting]
        public CreditorClient CreditorRef { get { return ClientHelper.GetRefClient<CreditorClient>(this.CompanyId, typeof(Torlatec.DataModel.Creditor), this._Creditor); } }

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
