/*
 * Wraps project category records for the client: PrCategoryText supplies localized captions, four
 * SQLCacheFilter subclasses pick category records by their category type, and PrCategoryClient
 * exposes the base record's fields as bindable properties. Captions reach the grid and forms
 * through the Display attributes, which name a PrCategoryText property via ResourceType.
 * Enum-valued fields are shown as strings: getters turn the stored value into text by index
 * through AppEnums, and setters map text back with IndexOf. The invoicing item record is resolved
 * lazily into _itemRec, and setting Item clears that cache and raises change events for the
 * properties shown beside the item.
 */
using Torlatec.Common;
using Torlatec.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using Localization = Torlatec.ClientTools.Localization;
using Torlatec.ClientTools.Controls;
using Torlatec.Common.Utility;
using System.Collections.Generic;
using Torlatec.ClientTools.Util;
using System.Collections;

#nullable enable

namespace Torlatec.ClientTools.DataModel
{
/// <summary>
/// Every property calls Localization.lookup on each read, so captions follow the current language.
/// Property names must match the Display Name strings used with ResourceType =
/// typeof(PrCategoryText).
/// </summary>
public class PrCategoryText {
    public static string Number { get { return Localization.lookup("Category"); } }
    public static string Name { get { return Localization.lookup("Name"); } }
    public static string CatType { get { return Localization.lookup("Type"); } }
    public static string CategoryName { get { return Localization.lookup("CategoryName"); } }
    public static string InvoicingItemNumber { get { return Localization.lookup("InvoicingItemNumber"); } }
    public static string Account { get { return Localization.lookup("WIP"); } }
    /// <summary>
    /// Builds the offset account caption from the WIP text with the OffsetAccount text attached
    /// through ConcatParenthesis.
    /// </summary>
    public static string OffsetAccount { get { return Localization.lookup("WIP").ConcatParenthesis(Localization.lookup("OffsetAccount")); } }
    public static string CostRecognition { get { return Localization.lookup("Cost"); } }
    public static string RevenueRecognition { get { return Localization.lookup("Revenue"); } }
    public static string CanAggregate { get { return Localization.lookup("Aggregate"); } }
    /// <summary>
    /// PerOBJ is a format string, and its placeholder receives the Payroll caption; the Item and
    /// Employee captions below follow the same pattern.
    /// </summary>
    public static string AggregatePayroll { get { return string.Format(Localization.lookup("PerOBJ"), Localization.lookup("Payroll")); } }
    public static string AggregateItem { get { return string.Format(Localization.lookup("PerOBJ"), Localization.lookup("Item")); } }
    public static string AggregateEmployee { get { return string.Format(Localization.lookup("PerOBJ"), Localization.lookup("Employee")); } }
    public static string Summation { get { return Localization.lookup("AutoAggregate"); } }
    /// <summary>
    /// CopyOBJ is used as a format string with the ProjectOrder caption as its argument.
    /// </summary>
    public static string ProjectOrder { get { return string.Format(Localization.lookup("CopyOBJ"), Localization.lookup("ProjectOrder")); } }
}

/// <summary>
/// Accepts both Revenue and OnAccountInvoicing categories. Every record passed in must be a
/// PrCategory, or the cast throws InvalidCastException.
/// </summary>
public class PrCategoryRevenueFilter : SQLCacheFilter
{
    public PrCategoryRevenueFilter(SQLCache cache) : base(cache) { }
    public override bool IsValid(object rec)
    {
        var cat = ((PrCategory)rec)._CatType;
        return cat == CategoryType.Revenue || cat == CategoryType.OnAccountInvoicing;
    }
}

/// <summary>
/// Narrower than PrCategoryRevenueFilter: OnAccountInvoicing categories are rejected here.
/// </summary>
public class PrCategoryRevenueOnlyFilter : SQLCacheFilter
{
    public PrCategoryRevenueOnlyFilter(SQLCache cache) : base(cache) { }
    public override bool IsValid(object rec)
    {
        return ((PrCategory)rec)._CatType == CategoryType.Revenue;
    }
}

public class PrCategoryCostFilter : SQLCacheFilter
{
    public PrCategoryCostFilter(SQLCache cache) : base(cache) { }
    public override bool IsValid(object rec)
    {
        var cat = ((PrCategory)rec)._CatType;
        // The byte cast compares the raw enum value, so records whose type is still the zero value
        // are rejected along with Revenue ones.
        return cat != CategoryType.Revenue && (byte)cat != 0;
    }
}

public class PrCategoryRegulationFilter : SQLCacheFilter
{
    public PrCategoryRegulationFilter(SQLCache cache) : base(cache) { }
    public override bool IsValid(object rec)
    {
        // Passes only Adjustment categories.
        return ((PrCategory)rec)._CatType == CategoryType.Adjustment;
    }
}

/// <summary>
/// Bindable client view of a PrCategory. Setters write the inherited underscore fields and raise
/// PropertyChanged under the property's own name, so bound views refresh.
/// </summary>
[ClientTable(LabelKey = "Category")]
public class PrCategoryClient : PrCategory, global::System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Cache for the item named by _Item. Item's setter resets it to null.
    /// </summary>
    private InvItem? _itemRec;

    private InvItem? itemRec
    {
        get
        {
            // The lookup runs on the first read and is stored. If GetRef finds nothing, the cache
            // stays null and every later read repeats the lookup.
            return _itemRec ?? (_itemRec = ClientHelper.GetRef(CompanyId, typeof(InvItem), _Item) as InvItem);
        }
    }

    [StringLength(20), Display(Name = "Number", ResourceType = typeof(PrCategoryText)), Key, Required]
    public string Number
    {
        get { return this._Number; }
        set
        {
            this._Number = value; this.NotifyPropertyChanged(nameof(Number));
        }
    }

    [StringLength(40), Display(Name = "Name", ResourceType = typeof(PrCategoryText))]
    public string Name
    {
        get { return this._Name; }
        set
        {
            this._Name = value;
            this.NotifyPropertyChanged(nameof(Name));
        }
    }

    [AppEnum(EnumName = "CategoryType"), Display(Name = "CatType", ResourceType = typeof(PrCategoryText))]
    public string CatType
    {
        // Converts the stored enum into its display text by using the enum's integer value as the
        // index into AppEnums.CategoryType.
        get { return AppEnums.CategoryType.ToString((int)_CatType); }
        set {
            // A null value leaves the current type unchanged.
            if (value == null) return;
            _CatType = (CategoryType)AppEnums.CategoryType.IndexOf(value);
        }
    }

    [StringLength(50), Display(Name = "Sum", ResourceType = typeof(GLTableText))]
    public string Sum
    {
        get { return this._Sum; }
        set { this._Sum = value; this.NotifyPropertyChanged(nameof(Sum)); }
    }

    [ForeignKey(ForeignKeyTable = typeof(InvItem)), Display(Name = "InvoicingItemNumber", ResourceType = typeof(PrCategoryText))]
    public string Item
    {
        get { return this._Item; }
        set
        {
            this._Item = value;
            // Clears the cached item so the next ItemName read resolves the new key. ItemName and
            // Unit are then announced so views bound to them refresh.
            _itemRec = null;
            NotifyPropertyChanged(nameof(Item));
            NotifyPropertyChanged(nameof(ItemName));
            NotifyPropertyChanged(nameof(Unit));
        }
    }

    [Display(Name = "ItemName", ResourceType = typeof(InvTransText)), NoSQL]
    public string? ItemName
    {
        // Null when no item matches _Item.
        get { return itemRec?._Name; }
    }

    [AppEnum(EnumName = "ItemUnit"), Display(Name = "Unit", ResourceType = typeof(InventoryText))]
    public string Unit
    {
        get { return AppEnums.ItemUnit.ToString((int)this._Unit); }
        set
        {
            // The text is mapped back to its index in AppEnums.ItemUnit, and that index is stored
            // as the ItemUnit value.
            this._Unit = (ItemUnit)AppEnums.ItemUnit.IndexOf(value);
            NotifyPropertyChanged(nameof(Unit));
        }
    }

    [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "Account", ResourceType = typeof(PrCategoryText))]
    public string Account
    {
        get { return this._Account; }
        set { this._Account = value; this.NotifyPropertyChanged(nameof(Account)); }
    }
    [ForeignKey(ForeignKeyTable = typeof(GLAccount)), Display(Name = "OffsetAccount", ResourceType = typeof(PrCategoryText))]
    public string OffsetAccount
    {
        get { return this._OffsetAccount; }
        set { this._OffsetAccount = value; this.NotifyPropertyChanged(nameof(OffsetAccount)); }
    }

    [AppEnum(EnumName = "CostRecognitionType"), Display(Name = "CostRecognition", ResourceType = typeof(PrCategoryText))]
    public string CostRecognition
    {
        get { return AppEnums.CostRecognitionType.ToString((int)this._CostRecognition); }
        set {
            // As with CatType, a null value is ignored and no change event is raised.
            if (value == null) return;
            this._CostRecognition = (CostRecognitionType)AppEnums.CostRecognitionType.IndexOf(value);
            NotifyPropertyChanged(nameof(CostRecognition));
        }
    }

    [AppEnum(EnumName = "RevenueRecognitionType"), Display(Name = "RevenueRecognition", ResourceType = typeof(PrCategoryText))]
    public string RevenueRecognition
    {
        get { return AppEnums.RevenueRecognitionType.ToString((int)this._RevenueRecognition); }
        set {
            if (value == null) return;
            this._RevenueRecognition = (RevenueRecognitionType)AppEnums.RevenueRecognitionType.IndexOf(value); NotifyPropertyChanged(nameof(RevenueRecognition));
        }
    }

    [Display(Name = "CanAggregate", ResourceType = typeof(PrCategoryText))]
    public bool CanAggregate
    {
        get { return _CanAggregate; }
        set
        {
            this._CanAggregate = value;
            this.NotifyPropertyChanged(nameof(CanAggregate));
        }
    }

    [Display(Name = "CostPrice", ResourceType = typeof(ProjectTransClientText))]
    public double CostPrice
    {
        get { return this._CostPrice; }
        set
        {
            // The event fires only when the value actually differs, so assigning the current price
            // again raises nothing. SalesPrice below works the same way.
            if (this._CostPrice != value)
            {
                this._CostPrice = value;
                this.NotifyPropertyChanged(nameof(CostPrice));
            }
        }
    }

    [Display(Name = "SalesPrice", ResourceType = typeof(ProjectTransClientText))]
    public double SalesPrice
    {
        get { return this._SalesPrice; }
        set
        {
            if (this._SalesPrice != value)
            {
                this._SalesPrice = value;
                this.NotifyPropertyChanged(nameof(SalesPrice));
            }
        }
    }

    [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
    public bool IsDefault
    {
        get { return this._Default; }
        set { this._Default = value; this.NotifyPropertyChanged(nameof(IsDefault)); }
    }

    [Display(Name = "Summation", ResourceType = typeof(PrCategoryText))]
    public new bool Summation
    {
        get { return this._Summation; }
        set { this._Summation = value; this.NotifyPropertyChanged(nameof(Summation)); }
    }

    [Display(Name = "AggregateEmployee", ResourceType = typeof(PrCategoryText))]
    public new bool AggregateEmployee
    {
        get { return this._AggregateEmployee; }
        set { this._AggregateEmployee = value; this.NotifyPropertyChanged(nameof(AggregateEmployee)); }
    }

    [Display(Name = "AggregateItem", ResourceType = typeof(PrCategoryText))]
    public new bool AggregateItem
    {
        get { return this._AggregateItem; }
        set { this._AggregateItem = value; this.NotifyPropertyChanged(nameof(AggregateItem)); }
    }

    [Display(Name = "AggregatePayroll", ResourceType = typeof(PrCategoryText))]
    public new bool AggregatePayroll
    {
        get { return this._AggregatePayroll; }
        set { this._AggregatePayroll = value; this.NotifyPropertyChanged(nameof(AggregatePayroll)); }
    }

    [Display(Name = "Invoiceable", ResourceType = typeof(ProjectTransClientText))]
    public bool Invoiceable
    {
        get { return this._Invoiceable; }
        set { this._Invoiceable = value; this.NotifyPropertyChanged(nameof(Invoiceable)); }
    }
     
    [Display(Name = "Sorting", ResourceType = typeof(InvWarehouseClientText))]
    public new int Sorting
    {
        get { return this._Sorting; }
        // The value is stored as a short. In the default unchecked context, out-of-range input
        // wraps; for example, 40000 is stored as -25536.
        set { this._Sorting = (short)value; this.NotifyPropertyChanged(nameof(Sorting)); }
    }

    [Display(Name = "ProjectForward", ResourceType = typeof(ProjectTransClientText))]
    public bool Forward
    {
        get { return this._Forward; }
        set { this._Forward = value; this.NotifyPropertyChanged(nameof(Forward)); }
    }

    [Display(Name = "ProjectOrder", ResourceType = typeof(PrCategoryText))]
    public bool ProjectOrder
    {
        get => _ProjectOrder;
        set { _ProjectOrder = value; NotifyPropertyChanged(nameof(ProjectOrder)); }
    }

    [Newtonsoft.Json.JsonIgnore, Reporting]
    public InvItemClient? InvItem
    {
        get
        { 
            // Unlike itemRec, this is not cached: every read asks ClientHelper for the client
            // object again.
            return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(InvItem), _Item);
        }
    }

    /// <summary>
    /// A plain holder that nothing in this class fills. Its contents come from whoever sets it.
    /// </summary>
    public IEnumerable<EmployeePriceClient>? EmployeePrices { get; set; }

    public event global::System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// The event is raised only when at least one handler is attached.
    /// </summary>
    public void NotifyPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null) PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns the instance itself, so calculated values are read from this object's own
    /// properties.
    /// </summary>
    public object CalculatedFields { get { return this; } }

    [Newtonsoft.Json.JsonIgnore, Reporting]
    public CompanyClient CompanyRef
    {
        // Resolved from CompanyId on every read, not stored.
        get { return Global.CompanyRef(CompanyId); }
    }
}
}
