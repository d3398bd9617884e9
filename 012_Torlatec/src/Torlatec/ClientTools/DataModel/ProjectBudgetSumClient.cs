/*
 * Provides read-only client views of project budget totals, grouped either by project and category
 * type or by project and category, plus a comparer and a caption class. Both client classes derive
 * from ProjectBudgetSumBase, which exposes quantity, sales and cost along with the project's name
 * and client object. Each class reports its server entity type through BaseEntityType. The
 * ClientTable attributes turn off insert, update, delete and backup, and the getters have no
 * setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

#nullable enable

namespace Torlatec.ClientTools.DataModel
{
    #region Client
    /// <summary>
    /// Orders records by category, then by project, comparing text with culture-aware rules that
    /// ignore case. For example, ("a","P2") against ("A","P1") ties on category, and P1 sorts
    /// first, so the result is positive. Both arguments must be ProjectBudgetSum, or the cast
    /// throws.
    /// </summary>
    public class ProjectBudgetCategorySumClientSort : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            var a = (ProjectBudgetSum)x;
            var b = (ProjectBudgetSum)y;

            var cmp = String.Compare(a._PrCategory, b._PrCategory, StringComparison.CurrentCultureIgnoreCase);
            if (cmp != 0)
                return cmp;

            return String.Compare(a._Project, b._Project, StringComparison.CurrentCultureIgnoreCase);
        }
    }

    [ClientTable(LabelKey = "ProjectCategorySum", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class ProjectBudgetCategoryTypeSumClient : ProjectBudgetSumBase, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Links this client view to the ProjectBudgetCategoryTypeSum entity.
        /// </summary>
        public System.Type BaseEntityType() { return typeof(ProjectBudgetCategoryTypeSum); }

        /// <summary>
        /// Project and CatType both carry Key, so one row stands for one category type within one
        /// project.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Project)), Display(Name = nameof(Project), ResourceType = typeof(PrStandardCategoryText)), Key]
        public new string Project { get { return _Project; } }

        [AppEnum(EnumName = "CategoryType"), Display(Name = "CatType", ResourceType = typeof(PrCategoryText)), Key]
        public new string CatType { get { return AppEnums.CategoryType.ToString((int)this._CatType); } }
    }

    [ClientTable(LabelKey = "ProjectCategorySum", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class ProjectBudgetCategorySumClient : ProjectBudgetSumBase, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Links this client view to the ProjectBudgetCategorySum entity.
        /// </summary>
        public System.Type BaseEntityType() { return typeof(ProjectBudgetCategorySum); }

        /// <summary>
        /// Project and PrCategory form the key here, so one row stands for one category within one
        /// project.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Project)), Display(Name = nameof(Project), ResourceType = typeof(PrStandardCategoryText)), Key]
        public new string Project { get { return _Project; } }

        [ForeignKey(ForeignKeyTable = typeof(PrCategory)), Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText)), Key]
        public new string PrCategory { get { return _PrCategory; } }

        [Display(Name = "CategoryName", ResourceType = typeof(PrCategoryText)), NoSQL]
        public string? CategoryName { get { return ClientHelper.GetName(this.CompanyId, typeof(PrCategory), _PrCategory); } }

        [AppEnum(EnumName = "CategoryType"), Display(Name = "CatType", ResourceType = typeof(PrCategoryText))]
        public new string CatType { get { return AppEnums.CategoryType.ToString((int)this._CatType); } }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public PrCategoryClient? RefPrCategory
        {
            get
            {
                // Resolved anew on every read; nothing is cached.
                return ClientHelper.GetRefClient<PrCategoryClient>(CompanyId, typeof(PrCategory), this._PrCategory);
            }
        }
    }

    /// <summary>
    /// Shared read-only view of the budget amounts. The new keyword hides the base members, so
    /// callers using these client types get plain getters over the stored fields.
    /// </summary>
    public abstract class ProjectBudgetSumBase : ProjectBudgetSum
    {
        [Display(Name = "Qty", ResourceType = typeof(ProjectTransClientText))]
        public new double Qty { get { return _Qty; } }

        [Display(Name = "SalesAmount", ResourceType = typeof(ProjectTransClientText))]
        public new double Sales { get { return _Sales; } }

        [Display(Name = "CostAmount", ResourceType = typeof(ProjectTransClientText))]
        public new double Cost { get { return _Cost; } }

        [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string? ProjectName { get { return ClientHelper.GetName(this.CompanyId, typeof(Project), _Project); } }

        [Newtonsoft.Json.JsonIgnore, Reporting]
        public ProjectClient? RefProject
        {
            get
            {
                return ClientHelper.GetRefClient<ProjectClient>(CompanyId, typeof(Project), _Project);
            }
        }
    }
    #endregion

    #region text
    /// <summary>
    /// Each property calls Localization.lookup on every read, so captions follow the current
    /// language. Names must match the Display Name strings that use this class as ResourceType.
    /// </summary>
    public class ProjectBudgetClientText
    {
        public static string Project { get { return Torlatec.ClientTools.Localization.lookup("Project"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Created { get { return Torlatec.ClientTools.Localization.lookup("Created"); } }
        public static string Current { get { return Torlatec.ClientTools.Localization.lookup("Current"); } }
        public static string Task { get { return Torlatec.ClientTools.Localization.lookup("Task"); } }
        public static string Follows { get { return Torlatec.ClientTools.Localization.lookup("Follows"); } }
        public static string BudgetGroup { get { return Torlatec.ClientTools.Localization.lookup("BudgetGroup"); } }
        public static string Budget { get { return Torlatec.ClientTools.Localization.lookup("Budget"); } }
        public static string Group { get { return Torlatec.ClientTools.Localization.lookup("Group"); } }
        public static string Amount { get { return Torlatec.ClientTools.Localization.lookup("Amount"); } }
        public static string Ended { get { return Torlatec.ClientTools.Localization.lookup("Ended"); } }
        public static string AccountTypeHeader { get { return Torlatec.ClientTools.Localization.lookup("AccountTypeHeader"); } }
    }
    #endregion
}
