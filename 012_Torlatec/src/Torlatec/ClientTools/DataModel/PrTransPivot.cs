/*
 * Provides read-only pivot rows built from summed project transactions, with actual, budget,
 * anchor-budget, previous-period and norm-hour figures side by side. ProjectTransPivotClientText
 * builds composite column captions from localized words. ProjectTransPivotClientSort orders
 * ProjectTransSum rows by project, category type, category, employee and payroll category.
 * ProjectTransPivotBase adds the actual totals, project and employee lookups and their dimension
 * columns. ProjectTransPivotClient adds category and payroll keys and read-only views of budget
 * fields that are filled from outside. PrTypeText and PrTypeClient are a separate, editable
 * code-and-name record for project types.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Every caption is rebuilt on each read from Localization.lookup results, and all words after
    /// the first are lowercased with the current culture.
    /// </summary>
    public class ProjectTransPivotClientText
    {
        public static string Purchase { get { return Localization.lookup("Purchase"); } }
        /// <summary>
        /// The pattern "{0} {1}" joins a qualifier and a measure. For example, lookups returning
        /// "Actual" and "Cost price" give "Actual cost price".
        /// </summary>
        public static string Cost { get { return String.Format("{0} {1}", Localization.lookup("Actual"), Localization.lookup("CostPrice").ToLower()); } }
        public static string Sales { get { return String.Format("{0} {1}", Localization.lookup("Actual"), Localization.lookup("SalesPrice").ToLower()); } }
        public static string Employee { get { return Localization.lookup("Employee"); } }
        public static string Qty { get { return String.Format("{0} {1}", Localization.lookup("Actual"), Localization.lookup("Qty").ToLower()); } }

        public static string NormQty { get { return String.Format("{0} {1}", Localization.lookup("NormHours"), Localization.lookup("Qty").ToLower()); } }
        public static string BudgetQty { get { return String.Format("{0} {1}", Localization.lookup("Budget"), Localization.lookup("Qty").ToLower()); } }
        public static string BudgetSales { get { return String.Format("{0} {1}", Localization.lookup("Budget"), Localization.lookup("SalesPrice").ToLower()); } }
        public static string BudgetCost { get { return String.Format("{0} {1}", Localization.lookup("Budget"), Localization.lookup("CostPrice").ToLower()); } }

        public static string AnchorBudgetQty { get { return String.Format("{0} {1}", Localization.lookup("AnchorBudget"), Localization.lookup("Qty").ToLower()); } }
        public static string AnchorBudgetSales { get { return String.Format("{0} {1}", Localization.lookup("AnchorBudget"), Localization.lookup("SalesPrice").ToLower()); } }
        public static string AnchorBudgetCost { get { return String.Format("{0} {1}", Localization.lookup("AnchorBudget"), Localization.lookup("CostPrice").ToLower()); } }

        /// <summary>
        /// The pattern "{0}({1}) {2}" puts the period in parentheses. For example, "Actual",
        /// "Previous" and "Qty" give "Actual(previous) qty".
        /// </summary>
        public static string QtyPrev { get { return String.Format("{0}({1}) {2}", Localization.lookup("Actual"), Localization.lookup("Previous").ToLower(), Localization.lookup("Qty").ToLower()); } }
        public static string SalesPrev { get { return String.Format("{0}({1}) {2}", Localization.lookup("Actual"), Localization.lookup("Previous").ToLower(), Localization.lookup("SalesPrice").ToLower()); } }
        public static string CostPrev { get { return String.Format("{0}({1}) {2}", Localization.lookup("Actual"), Localization.lookup("Previous").ToLower(), Localization.lookup("CostPrice").ToLower()); } }

        /// <summary>
        /// The pattern "{0} ({1}-{2})" names a difference column, for example "Qty
        /// (actual-budget)". These properties build captions only; the differences themselves are
        /// not computed in this class.
        /// </summary>
        public static string QtyActualBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("Actual").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string QtyNormBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("NormHours").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string QtyActualNormDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("Actual").ToLower(), Localization.lookup("NormHours").ToLower()); } }
        public static string SalesActualBudgetDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("SalesPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string CostActualBudgetDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("CostPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Budget").ToLower()); } }

        public static string QtyActualAnchorBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("Actual").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string QtyNormAnchorBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("NormHours").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string SalesActualAnchorBudgetDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("SalesPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string CostActualAnchorBudgetDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("CostPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string QtyAnchorBudBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("Qty"), Localization.lookup("AnchorBudget").ToLower(), Localization.lookup("Budget").ToLower()); } }

        /// <summary>
        /// The four-part pattern nests the period inside the minuend, for example "Qty
        /// (actual(previous)-budget)".
        /// </summary>
        public static string QtyActualPrevBudDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("Qty"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string SalesActualPrevBudgetDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("SalesPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string CostActualPrevBudgetDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("CostPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("Budget").ToLower()); } }

        public static string QtyActualPrevAnchorBudDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("Qty"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string SalesActualPrevAnchorBudgetDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("SalesPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }
        public static string CostActualPrevAnchorBudgetDiff { get { return String.Format("{0} ({1}({2})-{3})", Localization.lookup("CostPrice"), Localization.lookup("Actual").ToLower(), Localization.lookup("Previous").ToLower(), Localization.lookup("AnchorBudget").ToLower()); } }


        /// <summary>
        /// Same "{0} ({1}-{2})" pattern, for the sales and cost differences between anchor budget
        /// and budget.
        /// </summary>
        public static string SalesAnchorBudBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("SalesPrice"), Localization.lookup("AnchorBudget").ToLower(), Localization.lookup("Budget").ToLower()); } }
        public static string CostAnchorBudBudDiff { get { return String.Format("{0} ({1}-{2})", Localization.lookup("CostPrice"), Localization.lookup("AnchorBudget").ToLower(), Localization.lookup("Budget").ToLower()); } }
    }

    /// <summary>
    /// Casts both arguments to ProjectTransSum, so passing any other type throws
    /// InvalidCastException.
    /// </summary>
    public class ProjectTransPivotClientSort : System.Collections.IComparer
    {
        /// <summary>
        /// Sorts hierarchically: each later key is compared only when all earlier keys are equal.
        /// The string keys use culture-sensitive string.Compare, where null sorts first.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            var x = (ProjectTransSum)_x;
            var y = (ProjectTransSum)_y;
            var val = string.Compare(x._Project, y._Project);
            if (val != 0)
                return val;
            // Category type is compared by subtracting its integer values, and only the sign of
            // the result matters. For example, types 1 and 3 give -2, so the first row sorts
            // ahead.
            val = (int)x._CatType - (int)y._CatType;
            if (val != 0)
                return val;
            val = string.Compare(x._PrCategory, y._PrCategory);
            if (val != 0)
                return val;
            val = string.Compare(x._Employee, y._Employee);
            if (val != 0)
                return val;
            // Rows that match on every key, including payroll category, compare as equal.
            return string.Compare(x._PayrollCategory, y._PayrollCategory);
        }
    }
    /// <summary>
    /// The ClientTable flags turn off insert, update, delete and backup, and every column here has
    /// a getter only, so the pivot is view-only.
    /// </summary>
    [ClientTable(LabelKey = "ProjectTransBudgetPivot", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class ProjectTransPivotClient : ProjectTransPivotBase
    {
        /// <summary>
        /// CalendarId and Text are public fields with no property wrapper, so no Display caption or
        /// column is attached to them here.
        /// </summary>
        public string CalendarId;
        public string Text;
        /// <summary>
        /// The budget, anchor-budget, previous-period and norm fields are public so the code that
        /// builds the pivot can assign them directly. The properties below expose them read-only
        /// with captions.
        /// </summary>
        public double _BudgetQty;
        public double _BudgetSales;
        public double _BudgetCost;
        public double _AnchorBudgetQty;
        public double _AnchorBudgetSales;
        public double _AnchorBudgetCost;
        public double _QtyPrev;
        public double _SalesPrev;
        public double _CostPrev;
        public double _NormQty;

        public override int SumVersion { get { return 20; } }
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
        [Key]
        public string PrCategory { get { return _PrCategory; } }

        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get { return ClientHelper.GetName(_CompanyId, typeof(PrCategory), _PrCategory); } }

        [ForeignKey(ForeignKeyTable = typeof(EmpPayrollCategory))]
        [Display(Name = "PayrollCategory", ResourceType = typeof(ProjectTransClientText))]
        [Key]
        public string PayrollCategory { get { return _PayrollCategory; } }

        [Display(Name = "PayrollCategoryName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string PayrollCategoryName { get { return ClientHelper.GetName(_CompanyId, typeof(EmpPayrollCategory), _PayrollCategory); } }

        [ForeignKey(ForeignKeyTable = typeof(PrWorkSpace))]
        [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
        public string WorkSpace { get { return _Workspace; } }

        [ForeignKey(ForeignKeyTable = typeof(ProjectTask))]
        [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText))]
        public string Task { get { return _Task; } }

        /// <summary>
        /// Budget, anchor-budget, previous and norm columns take their captions from
        /// ProjectTransPivotClientText. The key and lookup columns above take theirs from
        /// ProjectTransClientText.
        /// </summary>
        [Display(Name = "BudgetQty", ResourceType = typeof(ProjectTransPivotClientText))]
        public double BudgetQty { get { return _BudgetQty; } }

        [Display(Name = "BudgetSales", ResourceType = typeof(ProjectTransPivotClientText))]
        public double BudgetSales { get { return _BudgetSales; } }

        [Display(Name = "BudgetCost", ResourceType = typeof(ProjectTransPivotClientText))]
        public double BudgetCost { get { return _BudgetCost; } }

        [Display(Name = "AnchorBudgetQty", ResourceType = typeof(ProjectTransPivotClientText))]
        public double AnchorBudgetQty { get { return _AnchorBudgetQty; } }

        [Display(Name = "AnchorBudgetSales", ResourceType = typeof(ProjectTransPivotClientText))]
        public double AnchorBudgetSales { get { return _AnchorBudgetSales; } }

        [Display(Name = "AnchorBudgetCost", ResourceType = typeof(ProjectTransPivotClientText))]
        public double AnchorBudgetCost { get { return _AnchorBudgetCost; } }


        [Display(Name = "QtyPrev", ResourceType = typeof(ProjectTransPivotClientText))]
        public double QtyPrev { get { return _QtyPrev; } }

        [Display(Name = "SalesPrev", ResourceType = typeof(ProjectTransPivotClientText))]
        public double SalesPrev { get { return _SalesPrev; } }

        [Display(Name = "CostPrev", ResourceType = typeof(ProjectTransPivotClientText))]
        public double CostPrev { get { return _CostPrev; } }

        [Display(Name = "NormQty", ResourceType = typeof(ProjectTransPivotClientText))]
        public double NormQty { get { return _NormQty; } }

        [Display(Name = "Date", ResourceType = typeof(ProjectTransClientText))]
        public DateTime Date { get { return _Date; } }

        /// <summary>
        /// Each read performs a new ClientHelper lookup. JsonIgnore keeps these references out of
        /// serialized output.
        /// </summary>
        [JsonIgnore, Reporting]
        public PrCategoryClient CategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(PrCategory), _PrCategory); } }
        [JsonIgnore, Reporting]
        public EmpPayrollCategoryClient PayrollCategoryRef { get { return ClientHelper.GetRefClient<EmpPayrollCategoryClient>(this.CompanyId, typeof(EmpPayrollCategory), _PayrollCategory); } }

        public object CalculatedFields { get { return this; } }

    }

    /// <summary>
    /// Abstract base for pivot rows over ProjectTransSum. It exposes the actual totals and the
    /// project and employee keys, plus columns computed from the referenced project and employee
    /// records.
    /// </summary>
    public abstract class ProjectTransPivotBase : ProjectTransSum
    {
        /// <summary>
        /// Actual quantity, purchase, cost and sales come straight from the summed base fields and
        /// cannot be set here.
        /// </summary>
        [Display(Name = "Qty", ResourceType = typeof(ProjectTransPivotClientText))]
        public double Qty { get { return _Qty; } }
          
        [Display(Name = "Purchase", ResourceType = typeof(ProjectTransPivotClientText))]
        public double Purchase { get { return _Purchase; } }

        [Display(Name = "Cost", ResourceType = typeof(ProjectTransPivotClientText))]
        public double Cost { get { return _Cost; } }

        [Display(Name = "Sales", ResourceType = typeof(ProjectTransPivotClientText))]
        public double Sales { get { return _Sales; } }

        /// <summary>
        /// The Project key takes its caption from PrStandardCategoryText, the same "Project" lookup
        /// used in the first class.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Project))]
        [Display(Name = "Project", ResourceType = typeof(PrStandardCategoryText))]
        [Key]
        public string Project { get { return _Project; } }
        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string ProjectName { get { return ClientHelper.GetName(_CompanyId, typeof(Project), _Project); } }

        [ForeignKey(ForeignKeyTable = typeof(Employee))]
        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
        [Key]
        public string Employee { get { return _Employee; } }
        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(_CompanyId, typeof(Employee), _Employee); } }

        /// <summary>
        /// Returns null when the employee cannot be resolved, or when _Terminated is
        /// DateTime.MinValue, which is treated as no termination date. Otherwise it returns the
        /// date. EmployeeRef may be evaluated up to three times, and each evaluation is a separate
        /// lookup.
        /// </summary>
        [Display(Name = "Terminated", ResourceType = typeof(EmployeeText)), NoSQL]
        public DateTime? Terminated { get { return EmployeeRef == null ? null : EmployeeRef._Terminated == DateTime.MinValue ? null : (DateTime?)EmployeeRef._Terminated; } }

        /// <summary>
        /// Each dimension column is null when the employee is not found, because of the
        /// null-conditional access.
        /// </summary>
        [NoSQL]
        public string EmplDim1 { get { return EmployeeRef?.Dimension1; } }
        [NoSQL]
        public string EmplDim2 { get { return EmployeeRef?.Dimension2; } }
        [NoSQL]
        public string EmplDim3 { get { return EmployeeRef?.Dimension3; } }
        [NoSQL]
        public string EmplDim4 { get { return EmployeeRef?.Dimension4; } }
        [NoSQL]
        public string EmplDim5 { get { return EmployeeRef?.Dimension5; } }

        /// <summary>
        /// Project dimensions work the same way and are null when the project is not found.
        /// </summary>
        [NoSQL]
        public string ProjDim1 { get { return ProjectRef?.Dimension1; } }
        [NoSQL]
        public string ProjDim2 { get { return ProjectRef?.Dimension2; } }
        [NoSQL]
        public string ProjDim3 { get { return ProjectRef?.Dimension3; } }
        [NoSQL]
        public string ProjDim4 { get { return ProjectRef?.Dimension4; } }
        [NoSQL]
        public string ProjDim5 { get { return ProjectRef?.Dimension5; } }

        /// <summary>
        /// These lookups use the _CompanyId field; CompanyRef goes through the CompanyId property.
        /// </summary>
        [JsonIgnore, Reporting]
        public ProjectClient ProjectRef { get { return ClientHelper.GetRefClient<ProjectClient>(this._CompanyId, typeof(Project), _Project); } }
        [JsonIgnore, Reporting]
        public EmployeeClient EmployeeRef { get { return ClientHelper.GetRefClient<EmployeeClient>(this._CompanyId, typeof(Employee), _Employee); } }
        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }

    /// <summary>
    /// Captions for PrTypeClient, each looked up again on every read.
    /// </summary>
    public class PrTypeText
    {
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string Code { get { return Localization.lookup("Code"); } }
    }

    /// <summary>
    /// An editable project-type record whose Code is the required key and whose Name is optional.
    /// Both are limited to 40 characters by StringLength.
    /// </summary>
    [ClientTable(LabelKey = "ProjectType")]
    public class PrTypeClient : PrType, INotifyPropertyChanged
    {
        [StringLength(40)]
        [Display(Name = "Code", ResourceType = typeof(PrTypeText))]
        [Key]
        [Required]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }
        [StringLength(40)]
        [Display(Name = "Name", ResourceType = typeof(PrTypeText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // Reads the delegate into a check and then a call; raising with no subscribers does
            // nothing.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
