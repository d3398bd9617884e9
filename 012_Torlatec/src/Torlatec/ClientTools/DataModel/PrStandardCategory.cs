/*
 * Represents a client-side link between a markup group (PrStandard) and a project category, and
 * shows the cost and sales charges stored on it as read-only columns. PrStandardCategorySort
 * orders these rows by category code. PrStandardCategoryText supplies localized captions that the
 * Display attributes find by property name. Changing either key raises PropertyChanged for that
 * key, and a category change also raises it for the lookup columns computed from it, so bound
 * views re-read the category name and type. The reference properties resolve related records
 * through ClientHelper, using CompanyId and the stored code.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Casts both arguments to PrStandardCategory, so passing any other type throws
    /// InvalidCastException.
    /// </summary>
    public class PrStandardCategorySort : System.Collections.IComparer
    {
        /// <summary>
        /// Compares only the category code with culture-sensitive string.Compare, where a null code
        /// sorts before any non-null code. Rows with the same category but different markup groups
        /// compare as equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            return string.Compare(((PrStandardCategory)x)._PrCategory, ((PrStandardCategory)y)._PrCategory);
        }
    }

    /// <summary>
    /// Each caption is looked up again on every read, so it follows the current localization. A
    /// Display(Name = "X", ResourceType = typeof(PrStandardCategoryText)) attribute reads the
    /// static property named X, so renaming a property here breaks those captions.
    /// </summary>
    public class PrStandardCategoryText
    {
        public static string Project { get { return Localization.lookup("Project"); } }
        public static string PrStandard { get { return Localization.lookup("MarkupGroup"); } }
        public static string PrCategory { get { return Localization.lookup("Category"); } }
        public static string Value { get { return Localization.lookup("Value"); } }
        public static string ChargeType { get { return Localization.lookup("ChargeType"); } }
        public static string CostPctCharge { get { return Localization.lookup("PctOnCost"); } }
        public static string CostAmountCharge { get { return Localization.lookup("AmountOnCost"); } }
        public static string SalesPctCharge { get { return Localization.lookup("PctOnSales"); } }
        public static string SalesAmountCharge { get { return Localization.lookup("AmountOnSales"); } }
        public static string Comment { get { return Localization.lookup("Comment"); } }
    }
    [ClientTable(LabelKey = "Category")]
    public class PrStandardCategoryClient : PrStandardCategory, INotifyPropertyChanged
    {
        [ForeignKey(ForeignKeyTable = typeof(PrStandard))]
        [Display(Name = "PrStandard", ResourceType = typeof(PrStandardCategoryText))]
        [Required]
        [Key]
        public string PrStandard
        {
            get { return _PrStandard; }
            set { _PrStandard = value; NotifyPropertyChanged("PrStandard"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "PrCategory", ResourceType = typeof(PrStandardCategoryText))]
        [Required]
        [Key]
        public string PrCategory
        {
            get { return _PrCategory; }
            // CategoryName and CatType have no fields of their own and are computed from
            // _PrCategory on every read, so they must be re-raised whenever the category changes.
            set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); NotifyPropertyChanged("CategoryName"); NotifyPropertyChanged("CatType"); }
        }
        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string CategoryName { get { return ClientHelper.GetName(this.CompanyId, typeof(PrCategory), _PrCategory); } }

        [AppEnum(EnumName = "CategoryType"), NoSQL]
        [Display(Name = "CatType", ResourceType = typeof(PrCategoryText))]
        public string CatType { get { var pr = (PrCategory)ClientHelper.GetRef(this.CompanyId, typeof(PrCategory), _PrCategory); return pr == null ? null : AppEnums.CategoryType.ToString((int)pr._CatType); } }

        /// <summary>
        /// The four charge columns have getters only, so this class shows the stored base-field
        /// values and cannot edit them.
        /// </summary>
        [Display(Name = "CostPctCharge", ResourceType = typeof(PrStandardCategoryText))]
        public double CostPctCharge { get { return _CostPctCharge; } }

        [Display(Name = "CostAmountCharge", ResourceType = typeof(PrStandardCategoryText))]
        public double CostAmountCharge { get { return _CostAmountCharge; } }

        [Display(Name = "SalesPctCharge", ResourceType = typeof(PrStandardCategoryText))]
        public double SalesPctCharge { get { return _SalesPctCharge; } }

        [Display(Name = "SalesAmountCharge", ResourceType = typeof(PrStandardCategoryText))]
        public double SalesAmountCharge { get { return _SalesAmountCharge; } }

        /// <summary>
        /// JsonIgnore keeps these lookups out of serialized output. Each read performs a new
        /// ClientHelper lookup.
        /// </summary>
        [JsonIgnore, Reporting]
        public PrStandardClient PrStandardRef { get { return ClientHelper.GetRefClient<PrStandardClient>(this.CompanyId, typeof(PrStandard), _PrStandard); } }
        [JsonIgnore, Reporting]
        public PrCategoryClient PrCategoryRef { get { return ClientHelper.GetRefClient<PrCategoryClient>(this.CompanyId, typeof(PrCategory), _PrCategory); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call means raising a change with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns the row itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
  }
