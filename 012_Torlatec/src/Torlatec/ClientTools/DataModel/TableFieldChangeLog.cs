/*
 * Wraps table change-log records for client grids and reports. Both log classes turn stored fields
 * into display properties. Times are shown in local time, and the field log picks its old and new
 * values from typed slots. Row keys and names are resolved on read by mapping the table id to a
 * type and asking ClientHelper for that row. The two comparers sort their respective log classes
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class TableFieldChangeLogText
    {
        public static string RowId { get { return Localization.lookup("RowId"); } }
        public static string OldClientValue { get { return Localization.lookup("OldValue"); } }
        public static string NewClientValue { get { return Localization.lookup("NewValue"); } }
        public static string PropertyName { get { return Localization.lookup("PropertyName"); } }
        public static string OldServerValue { get { return Localization.lookup("OldValue") + " (SQL)"; } }
        public static string NewServerValue { get { return Localization.lookup("NewValue") + " (SQL)"; } }
        public static string Operation { get { return Localization.lookup("Operation"); } }
    }

    /// <summary>
    /// Compares y against x, so a non-generic sort puts the latest change first. Both arguments
    /// must be TableFieldChangeLogClient or the casts throw.
    /// </summary>
    public class TableFieldChangeLogTimeSort : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            return DateTime.Compare(((TableFieldChangeLogClient)y)._Time, ((TableFieldChangeLogClient)x)._Time);
        }
    }

    public class TableFieldChangeLogClient : TableFieldChangeLog
    {
        /// <summary>
        /// TableId, TableRowId and Time are all marked Key, so one row is identified by the three
        /// together.
        /// </summary>
        [Display(Name = nameof(UserDocsClientText.TableId), ResourceType = typeof(UserDocsClientText))]
        [Key]
        public int TableId { get { return _TableId; } }

        [Display(Name = nameof(TableFieldChangeLogText.RowId), ResourceType = typeof(TableFieldChangeLogText))]
        [Key]
        public int TableRowId { get { return _TableRowId; } }

        [Display(Name = nameof(UserDocsClientText.KeyStr), ResourceType = typeof(UserDocsClientText))]
        public string KeyStr { get { var t = Global.ClassId2BaseType(_TableId); return (t == null) ? null : ClientHelper.GetRefForceLoad(_CompanyId, t, _TableRowId)?.KeyStr; } }

        [Display(Name = nameof(UserDocsClientText.KeyName), ResourceType = typeof(UserDocsClientText))]
        [Torlatec.Common.NoSQLAttribute]
        public string KeyName { get { var t = Global.ClassId2BaseType(_TableId); return (t == null) ? null : ClientHelper.GetRefForceLoad(_CompanyId, t, _TableRowId)?.KeyName; } }

        [Display(Name = nameof(DCOrderText.UpdatedAt), ResourceType = typeof(DCOrderText))]
        [Key]
        public DateTime Time { get { return _Time.ToLocalTime(); } }

        [Display(Name = nameof(TableFieldChangeLogClient.Uid))]
        public int Uid { get { return _Uid; } }

        [Display(Name = nameof(UserNotesClientText.UserName), ResourceType = typeof(UserNotesClientText))]
        public string UserName { get { return _UserName; } }

        [Display(Name = nameof(TableFieldChangeLogText.PropertyName), ResourceType = typeof(TableFieldChangeLogText))]
        public string PropName { get { return _PropName; } }

        /// <summary>
        /// Picks the first non-zero typed slot: integer, then double, then string. Example: _OldInt
        /// 0 and _OldDbl 12.5 give "12.5" in the current culture. A number that really is zero
        /// falls through to _OldStr.
        /// </summary>
        [Display(Name = nameof(TableFieldChangeLogText.OldServerValue), ResourceType = typeof(TableFieldChangeLogText))]
        [Torlatec.Common.NoSQLAttribute]
        public string OldValue { get { return _OldInt != 0 ? NumberConvert.ToString(_OldInt) : (_OldDbl != 0 ? Convert.ToString(_OldDbl) : _OldStr); } }

        [Display(Name = nameof(TableFieldChangeLogText.NewServerValue), ResourceType = typeof(TableFieldChangeLogText))]
        [Torlatec.Common.NoSQLAttribute]
        public string NewValue { get { return _NewInt != 0 ? NumberConvert.ToString(_NewInt) : (_NewDbl != 0 ? Convert.ToString(_NewDbl) : _NewStr); } }

        /// <summary>
        /// Returns the object itself, so the row serves as its own calculated-fields source.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        /// <summary>
        /// Excluded from JSON, so serializing a log row does not pull in the company object.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }
    }

    /// <summary>
    /// Same newest-first ordering as TableFieldChangeLogTimeSort, for TableChangeLogClient objects;
    /// other types fail the cast.
    /// </summary>
    public class TableChangeLogTimeSort : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            return DateTime.Compare(((TableChangeLogClient)y)._Time, ((TableChangeLogClient)x)._Time);
        }
    }

    public class TableChangeLogClient : TableChangeLog
    {
        [Display(Name = nameof(UserDocsClientText.TableId), ResourceType = typeof(UserDocsClientText))]
        [Key]
        public int TableId { get { return _TableId; } }

        [Display(Name = nameof(TableFieldChangeLogText.RowId), ResourceType = typeof(TableFieldChangeLogText))]
        [Key]
        public int TableRowId { get { return _TableRowId; } }

        [Display(Name = nameof(UserDocsClientText.KeyStr), ResourceType = typeof(UserDocsClientText))]
        public string KeyStr { get { if (_KeyStr == null) { var t = Global.ClassId2BaseType(_TableId); return (t == null) ? null : ClientHelper.GetKey(_CompanyId, t, _TableRowId); } else return _KeyStr; } }

        [Display(Name = nameof(UserDocsClientText.KeyName), ResourceType = typeof(UserDocsClientText))]
        [Torlatec.Common.NoSQLAttribute]
        public string KeyName { get { var t = Global.ClassId2BaseType(_TableId); return (t == null) ? null : ClientHelper.GetName(_CompanyId, t, _TableRowId); } }

        [Display(Name = nameof(DCOrderText.UpdatedAt), ResourceType = typeof(DCOrderText))]
        [Key]
        public DateTime Time { get { return _Time.ToLocalTime(); } }

        /// <summary>
        /// The display name is the bare property name with no resource type, so it is not
        /// localized.
        /// </summary>
        [Display(Name = nameof(TableFieldChangeLogClient.Uid))]
        public int Uid { get { return _Uid; } }

        [Display(Name = nameof(UserNotesClientText.UserName), ResourceType = typeof(UserNotesClientText))]
        public string UserName { get { return _UserName; } }

        [AppEnum(EnumName = "CrudAction")]
        [Display(Name = nameof(TableFieldChangeLogText.Operation), ResourceType = typeof(TableFieldChangeLogText))]
        public string Operation { get { return AppEnums.CrudAction.ToString(_Action); } }

        public object CalculatedFields { get { return this; } }
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }
    }
}
