/*
 * Client-side data-binding wrappers for exchange rates, fiscal years, finance periods and number
 * series, plus static caption classes and two sort comparers. Most wrapper properties read and
 * write underscore fields inherited from their base types, raise PropertyChanged after each write,
 * and translate stored numeric codes to display names through AppEnums lists by index. Each
 * Display attribute names a property on a ResourceType class such as ExchangeRateText or
 * NumberSerieText, whose static getter returns the localized caption. The comparers order
 * exchange-rate rows by currency pair and then newest date, and fiscal years by latest end date.
 */
using System;
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools.DataModel;
using System.Collections;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;
using Torlatec.Common;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// All three edit flags are false, so this table is exposed for viewing only, and Backup is
    /// off. Date, CCY1 and CCY2 each carry Key, so together they form the composite key of a rate
    /// row.
    /// </summary>
    [ClientTable(LabelKey = "ExchangeRatesActual", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class ExchangeRateClient : ExchangeRate, INotifyPropertyChanged
    {
        #region Properties
        [Display(Name = "Date", ResourceType = typeof(ExchangeRateText)), Key, Required]
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; NotifyPropertyChanged("Date"); }
        }
        [AppEnum(EnumName = "Currencies"), Key, Display(Name = "CCY1", ResourceType = typeof(ExchangeRateText))]
        public string CCY1
        {
            // The stored currency is a numeric code in _CCY1; the getter turns it into its name in
            // the Currencies list, so grids and filters see names, not numbers.
            get { return AppEnums.Currencies.ToString(_CCY1); }
            // The setter looks the name up in the same list and stores its position. The byte cast
            // keeps only the low eight bits of the returned index.
            set { _CCY1 = (byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("CCY1"); }
        }
        [AppEnum(EnumName = "Currencies"), Key, Display(Name = "CCY2", ResourceType = typeof(ExchangeRateText))]
        public string CCY2
        {
            get { return AppEnums.Currencies.ToString(_CCY2); }
            set { _CCY2 = (byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("CCY2"); }
        }
        /// <summary>
        /// Four decimals suit the float rate here; the company rate below uses a double with ten
        /// decimals.
        /// </summary>
        [Display(Name = "Rate", ResourceType = typeof(ExchangeRateText)), Required, DisplayFormat(DataFormatString = "{0:N4}", ApplyFormatInEditMode = true)] // NOTE: ApplyFormatInEditMode nedded for format to become active on EditValue.
        public float Rate
        {
            get { return _Rate; }
            set { _Rate = value; NotifyPropertyChanged("Rate"); }
        }
#endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// The null-conditional call reads the handler once, so a subscriber removed between the
        /// check and the call cannot cause a null reference.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        #endregion
    }

    /// <summary>
    /// Non-generic comparer for ExchangeRateCompany rows, for use with sorting APIs that take
    /// IComparer. Both arguments are cast directly, so passing any other type throws
    /// InvalidCastException.
    /// </summary>
    public class ExchangeExchangeRateCompanySort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (ExchangeRateCompany)_x;
            var y = (ExchangeRateCompany)_y;
            // Currencies are compared by their names, not their numeric codes, so the order is
            // alphabetical by currency name under the current culture's string comparison.
            int result = string.Compare(AppEnums.Currencies.ToString(x._CCY1), AppEnums.Currencies.ToString(y._CCY1));
            if (result != 0) return result;
            result = string.Compare(AppEnums.Currencies.ToString(x._CCY2), AppEnums.Currencies.ToString(y._CCY2));
            if (result != 0) return result;
            // Dates are compared in reverse: within the same currency pair a later date returns -1
            // and sorts first, so the newest rate heads each pair.
            if (x._Date > y._Date) return -1;
            if (x._Date < y._Date) return 1;
            // Equal pair and equal date count as equal rows, so their relative order depends on
            // the sort algorithm used.
            return 0;
        }
    }

    /// <summary>
    /// Unlike the read-only rate table above, no edit flags are set here, so this company-owned
    /// rate table keeps whatever defaults ClientTable has.
    /// </summary>
    [ClientTable(LabelKey = "ExchangeRatesOwn")]
    public class ExchangeRateCompanyClient : ExchangeRateCompany, INotifyPropertyChanged
    {
        #region Properties
        [Display(Name = "Date", ResourceType = typeof(ExchangeRateText)), Key, Required]
        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; NotifyPropertyChanged("Date"); }
        }
        [AppEnum(EnumName = "Currencies"), Key, Display(Name = "CCY1", ResourceType = typeof(ExchangeRateText))]
        public string CCY1
        {
            get { return AppEnums.Currencies.ToString(_CCY1); }
            set { _CCY1 = (byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("CCY1"); }
        }
        [AppEnum(EnumName = "Currencies"), Key, Display(Name = "CCY2", ResourceType = typeof(ExchangeRateText))]
        public string CCY2
        {
            get { return AppEnums.Currencies.ToString(_CCY2); }
            set { _CCY2 = (byte)AppEnums.Currencies.IndexOf(value); NotifyPropertyChanged("CCY2"); }
        }
        /// <summary>
        /// A double with ten decimals; ApplyFormatInEditMode makes the editor show the same format
        /// as the grid.
        /// </summary>
        [Display(Name = "Rate", ResourceType = typeof(ExchangeRateText)), Required, DisplayFormat(DataFormatString = "{0:N10}", ApplyFormatInEditMode = true)]	// NOTE: ApplyFormatInEditMode nedded for format to become active on EditValue.
        public double Rate
        {
            get { return _Rate; }
            set { _Rate = value; NotifyPropertyChanged("Rate"); }
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        #endregion
        /// <summary>
        /// Returns the row itself, so bindings that look under CalculatedFields resolve against
        /// this object's own properties.
        /// </summary>
        public object CalculatedFields => this;

        /// <summary>
        /// Excluded from Newtonsoft.Json serialization; the company is fetched through
        /// Global.CompanyRef on each read and not stored on the row.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef => Global.CompanyRef(CompanyId);
    }

    /// <summary>
    /// Caption source for the finance year and period Display attributes. Each getter calls
    /// Localization.lookup on every read, so nothing here is cached.
    /// </summary>
    public class CompanyFinancePeriodText
    {
        public static string FromDate { get { return Torlatec.ClientTools.Localization.lookup("FromDate"); } }
        public static string ToDate { get { return Torlatec.ClientTools.Localization.lookup("ToDate"); } }
        /// <summary>
        /// The caption returned for Current comes from the "Closed" key, not a key named Current.
        /// </summary>
        public static string Current { get { return Torlatec.ClientTools.Localization.lookup("Closed"); } }
        public static string PeriodState { get { return Torlatec.ClientTools.Localization.lookup("PeriodStatus"); } }
        /// <summary>
        /// Joins two looked-up captions with a comma and space, giving the localized text for
        /// PeriodStatus followed by Year; the next line does the same with MonthView.
        /// </summary>
        public static string PeriodStateYear { get { return String.Format("{0}, {1}", Torlatec.ClientTools.Localization.lookup("PeriodStatus"), Torlatec.ClientTools.Localization.lookup("Year")); } }
        public static string PeriodStateMonth { get { return String.Format("{0}, {1}", Torlatec.ClientTools.Localization.lookup("PeriodStatus"), Torlatec.ClientTools.Localization.lookup("MonthView")); } }
        public static string Period { get { return Torlatec.ClientTools.Localization.lookup("Period"); } }
        public static string FiscalYearShown { get { return Torlatec.ClientTools.Localization.lookup("FiscalYearShown"); } }
        /// <summary>
        /// ConcatParenthesis combines the CurBalance caption with the Text caption; the exact
        /// layout is decided by that utility.
        /// </summary>
        public static string BalanceName { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("CurBalance"), Torlatec.ClientTools.Localization.lookup("Text")); } }
        public static string PLText { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("TransferPL"), Torlatec.ClientTools.Localization.lookup("Text")); } }
        public static string Voucher { get { return Torlatec.ClientTools.Localization.lookup("LedgerVoucher"); } }
        public static string NumberserieText { get { return Torlatec.ClientTools.Localization.lookup("NumberSeries"); } }
    }

    /// <summary>
    /// A standalone bindable period row with its own public fields rather than a base entity.
    /// Period has no setter and raises no notification, so it is filled only by writing _Period
    /// directly.
    /// </summary>
    public class CompanyFinancePeriodClient : INotifyPropertyChanged
    {
        public DateTime _ToDate;
        public DateTime _FromDate;
        public FinancePeriodeState _State;
        public int _Period;

        [Display(Name = "Period", ResourceType = typeof(CompanyFinancePeriodText))]
        public int Period => _Period;

        [Display(Name = "FromDate", ResourceType = typeof(CompanyFinancePeriodText)), Required]
        public DateTime FromDate { get { return _FromDate; } set { _FromDate = value; NotifyPropertyChanged("FromDate"); } }
        [Display(Name = "ToDate", ResourceType = typeof(CompanyFinancePeriodText)), Required]
        public DateTime ToDate { get { return _ToDate; } set { _ToDate = value; NotifyPropertyChanged("ToDate"); } }

        [Display(Name = "PeriodStateMonth", ResourceType = typeof(CompanyFinancePeriodText)), AppEnum(EnumName = "GLFinancePeriodeState")]
        public string PeriodState
        {
            // The stored enum is cast to int and used as an index into the GLFinancePeriodeState
            // name list, so enum values and list positions must stay aligned.
            get { return AppEnums.GLFinancePeriodeState.ToString((int)_State); }
            // A null value is ignored. The name is mapped back to an index and cast to the enum,
            // and PropertyChanged fires only when the state actually changes.
            set { if (value == null) return; var p = (FinancePeriodeState)AppEnums.GLFinancePeriodeState.IndexOf(value); if (p != _State) { _State = p; NotifyPropertyChanged("PeriodState"); } }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Same notification as the other classes, using an explicit null check instead of the
        /// null-conditional operator.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        #endregion
    }

    /// <summary>
    /// Sorts fiscal years by end date, latest first: the arguments are passed to DateTime.Compare
    /// as (y, x), which reverses the normal ascending order.
    /// </summary>
    public class CompanyFinanceYearSort : IComparer<CompanyFinanceYear>, IComparer
    {
        public int Compare(CompanyFinanceYear x, CompanyFinanceYear y)
        {
            return DateTime.Compare(y._ToDate, x._ToDate);
        }
        public int Compare(object x, object y)
        {
            // The non-generic overload casts and delegates, so both interfaces give the same
            // order; arguments of another type throw InvalidCastException.
            return Compare((CompanyFinanceYear)x, (CompanyFinanceYear)y);
        }
    }

    /// <summary>
    /// Deletion is disabled for fiscal years. ToDate is the only Key, so the end date identifies a
    /// year row.
    /// </summary>
    [ClientTable(LabelKey = "FinancialYear", CanDelete = false)]
    public class CompanyFinanceYearClient : CompanyFinanceYear, INotifyPropertyChanged
    {
        [Display(Name = "FromDate", ResourceType = typeof(CompanyFinancePeriodText)), Required]
        public DateTime FromDate { get { return _FromDate; } set { _FromDate = value; NotifyPropertyChanged("FromDate"); } }

        [Display(Name = "ToDate", ResourceType = typeof(CompanyFinancePeriodText)), Required, Key]
        public DateTime ToDate { get { return _ToDate; } set { _ToDate = value; NotifyPropertyChanged("ToDate"); } }

        [Display(Name = "FiscalYearShown", ResourceType = typeof(CompanyFinancePeriodText))]
        public bool Current { get { return _Current; } set { _Current = value; NotifyPropertyChanged("Current"); } }

        [Display(Name = "PeriodStateYear", ResourceType = typeof(CompanyFinancePeriodText)), AppEnum(EnumName = "GLFinancePeriodeState")]
        public string PeriodState
        {
            get { return AppEnums.GLFinancePeriodeState.ToString((int)_State); } 
            // Sets the year-level state only, ignoring nulls and raising the event only on a real
            // change; the per-period states are handled separately by PeriodStateMonth.
            set { if (value == null) return; var p = (FinancePeriodeState)AppEnums.GLFinancePeriodeState.IndexOf(value); if (p != _State) { _State = p; NotifyPropertyChanged("PeriodState"); } }
        }

        [Display(Name = "PeriodStateMonth", ResourceType = typeof(CompanyFinancePeriodText)), AppEnum(EnumName = "GLFinancePeriodeState")]
        public string PeriodStateMonth
        {
            get 
            {
                // Shows the state of the last period in the year. The count is raised to at least
                // 1 so the index is never negative: 12 periods read index 11, and 0 periods read
                // index 0.
                var cnt = NumberOfPeriods;
                if (cnt < 1) cnt = 1;
                return AppEnums.GLFinancePeriodeState.ToString((int)PeriodStateGet(cnt - 1)); 
            }

            set 
            {
                // A non-null name is converted to its state and passed to SetAll with the period
                // states. The event fires on every non-null assignment, even if the state is
                // unchanged, and no event is raised for PeriodState.
                if (value != null)
                {
                    var stateInt = AppEnums.GLFinancePeriodeState.IndexOf(value);
                    SetAll((FinancePeriodeState)stateInt);
                    NotifyPropertyChanged("PeriodStateMonth");
                }
            }
        }

        [Display(Name = "BalanceName", ResourceType = typeof(CompanyFinancePeriodText))]
        public string BalanceName { get { return _BalanceText; } set { _BalanceText = value; NotifyPropertyChanged("BalanceName"); } }
        [Display(Name = "PLText", ResourceType = typeof(CompanyFinancePeriodText))]
        public string PLText { get { return _PLText; } set { _PLText = value; NotifyPropertyChanged("PLText"); } }
        [Display(Name = "Voucher", ResourceType = typeof(CompanyFinancePeriodText))]
        public int Voucher { get { return _PrimoVoucher; } set { _PrimoVoucher = value; NotifyPropertyChanged("Voucher"); } }
        /// <summary>
        /// ForeignKey ties this text to the NumberSerie table, so the value is expected to be an
        /// existing series key.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        [Display(Name = "NumberserieText", ResourceType = typeof(CompanyFinancePeriodText))]
        public string NumberserieText { get { return _PrimoSerie; } set { _PrimoSerie = value; NotifyPropertyChanged("NumberserieText"); } }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
        #endregion
    }

    public class NumberSerieText
    {
        public static string MenuName { get { return Torlatec.ClientTools.Localization.lookup("NumberSerie"); } }
        public static string Serie { get { return Torlatec.ClientTools.Localization.lookup("Serie"); } }
        public static string OffsetAccount { get { return Torlatec.ClientTools.Localization.lookup("OffsetAccount"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Prefix { get { return Torlatec.ClientTools.Localization.lookup("Prefix"); } }
        public static string FirstValue { get { return Torlatec.ClientTools.Localization.lookup("FirstNumber"); } }
        public static string LastValue { get { return Torlatec.ClientTools.Localization.lookup("LastNumber"); } }
        public static string NextValue { get { return Torlatec.ClientTools.Localization.lookup("NextNumber"); } }
        public static string Blocked { get { return Torlatec.ClientTools.Localization.lookup("Blocked"); } }
        public static string Manual { get { return Torlatec.ClientTools.Localization.lookup("Manual"); } }
        public static string InUse { get { return Torlatec.ClientTools.Localization.lookup("InUse"); } }
        public static string Usage { get { return Torlatec.ClientTools.Localization.lookup("Usage"); } }
        public static string Length { get { return Torlatec.ClientTools.Localization.lookup("Length"); } }
    }

    /// <summary>
    /// Number series rows are keyed by Serie, which is required and limited to 20 characters.
    /// </summary>
    [ClientTable(LabelKey = "NumberSeries")]
    public class NumberSerieClient : NumberSerie, INotifyPropertyChanged
    {
        [Display(Name = "Serie", ResourceType = typeof(NumberSerieText)), StringLength(20), Key, Required]
        public string Serie { get { return _Serie; } set { _Serie = value; NotifyPropertyChanged("Serie"); } }

        [Display(Name = "Name", ResourceType = typeof(NumberSerieText)), StringLength(30)]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        [Display(Name = "FirstValue", ResourceType = typeof(NumberSerieText))]
        public int FirstValue { get { return _FirstValue; } set { _FirstValue = value; NotifyPropertyChanged("FirstValue"); } }
        [Display(Name = "LastValue", ResourceType = typeof(NumberSerieText))]
        public int LastValue { get { return _LastValue; } set { _LastValue = value; NotifyPropertyChanged("LastValue"); } }
        [Display(Name = "NextValue", ResourceType = typeof(NumberSerieText))]
        public int Next { get { return _Next; } set { _Next = value; NotifyPropertyChanged("Next"); } }
        [Display(Name = "Prefix", ResourceType = typeof(NumberSerieText)), StringLength(10)]
        public string Prefix { get { return _Prefix; } set { _Prefix = value; NotifyPropertyChanged("Prefix"); } }
        [Display(Name = "Blocked", ResourceType = typeof(NumberSerieText))]
        public bool Blocked { get { return _Blocked; } set { _Blocked = value; NotifyPropertyChanged("Blocked"); } }
        [Display(Name = "Manual", ResourceType = typeof(NumberSerieText))]
        public bool Manual { get { return _Manual; } set { _Manual = value; NotifyPropertyChanged("Manual"); } }
        [Display(Name = "InUse", ResourceType = typeof(NumberSerieText))]
        public bool InUse { get { return _InUse; } }
        [Display(Name = "Usage", ResourceType = typeof(NumberSerieText)), AppEnum(EnumName = "NumberSerieType")]
        public string Usage { get { return AppEnums.NumberSerieType.ToString(_GenerateKey ? 1 : 0); } set { if (value != null) _GenerateKey = AppEnums.NumberSerieType.IndexOf(value) != 0; NotifyPropertyChanged("Usage"); } }
        [Display(Name = "Length", ResourceType = typeof(NumberSerieText))]
        public int Length { get { return _Length; } set { _Length = (byte)value; NotifyPropertyChanged("Length"); } }

#region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
#endregion
    }
    /// <summary>
    /// Captions for table-field settings, each looked up on every read through the
    /// expression-bodied getters.
    /// </summary>
    public class TableFieldsText
    {
        public static string Name => Localization.lookup("Name");
        public static string Prompt => Localization.lookup("Prompt");
        public static string Type => Localization.lookup("Type");
        public static string Format => Localization.lookup("Format");
        public static string Delete => Localization.lookup("Delete");
        public static string Mandatory => Localization.lookup("Mandatory");
        public static string Hide => Localization.lookup("Hide");
        public static string FieldNumber => Localization.lookup("FieldNumber");
        public static string GroupName => Localization.lookup("GroupName");
        public static string ReadOnly => Localization.lookup("ReadOnly");
        public static string IsSelected => Localization.lookup("Select");
        public static string Index => Localization.lookup("Index");
        public static string RefTable => Localization.lookup("Reference");
        public static string Script => Localization.lookup("Script");
        public static string Multiline => Localization.lookup("MultiLine");
        public static string OnPropertyChange => Localization.lookup("OnPropertyChange");
        public static string OnlyRunOnPropertyChange => Localization.lookup("OnlyRunOnPropertyChange");
        public static string Length => Localization.lookup("Length");
        public static string TableNo => Localization.lookup("TableNo");
        public static string Property => Localization.lookup("Property");
        public static string Value => Localization.lookup("Value");
        public static string ShowInDropdown => Localization.lookup("ShowInDropdown");
        public static string IsCSharp => Localization.lookup("IsCSharp");
        public static string BlockedOnEdit => Localization.lookup("BlockedOnEdit");
        public static string Width => Localization.lookup("Width");
        public static string RemoveCheckmarkInHeader => Localization.lookup("RemoveCheckmarkInHeader");
        public static string Math => Localization.lookup("Math");
        public static string MultiSelection => Localization.lookup("MultiSelection");
        public static string Trigger => Localization.lookup("Trigger");
        /// <summary>
        /// Order reads its caption from the "Fieldsetting" key rather than a key matching the
        /// property name.
        /// </summary>
        public static string Order => Localization.lookup("Fieldsetting");
        /// <summary>
        /// The ViewInOBJ caption is used as a composite format string, and the DataGrid caption is
        /// inserted into its {0} placeholder.
        /// </summary>
        public static string ShowInGrid => string.Format(Localization.lookup("ViewInOBJ"), Localization.lookup("DataGrid"));
        public static string MasterType => Localization.lookup("MasterType");
        public static string Mask => Localization.lookup("Mask");
    }
}
#nullable disable
