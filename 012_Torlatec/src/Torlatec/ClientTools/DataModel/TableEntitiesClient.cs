/*
 * Client-side, change-notifying wrappers over the user-table data model: table definitions, their
 * fields, shares to other companies, scripted properties and triggers, plus a reader that walks
 * the stored values of one table. Each wrapper exposes backing fields of its base entity through
 * properties whose setters write the field and then raise PropertyChanged. Codes stored as enums,
 * bytes or ints are shown as strings: the getter calls AppEnums.X.ToString(index) and the setter
 * converts back with IndexOf(name). Display attributes take their labels from resource types such
 * as TableHeaderClientText, which asks Localization for each label. TableValueReader hands out
 * TableValueEnumerator instances that walk a contiguous run of one table's values, starting at a
 * given array position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Bindable description of one field of a user table. Every editable property writes a base
    /// field and then raises PropertyChanged under a property name, so bound editors and grids
    /// refresh.
    /// </summary>
    [ClientTable(LabelKey = "UserFields")]
    public class TableFieldsClient : Torlatec.DataModel.TableField, INotifyPropertyChanged
    {
        public TorlatecBaseEntity master;
        [Display(Name = "TableNo", ResourceType = typeof(TableFieldsText))]
        [Key]
        public int TableNo { get { return _TableId; } set { _TableId = value; NotifyPropertyChanged("TableNo"); } }
        [StringLength(40), Key()]
        [Display(Name = "Name", ResourceType = typeof(TableFieldsText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        [StringLength(50)]
        [Display(Name = "Prompt", ResourceType = typeof(TableFieldsText))]
        public string Prompt { get { return _Prompt; } set { _Prompt = value; NotifyPropertyChanged("Prompt"); } }
        [AppEnum(EnumName = "CustomTypeCodes", Enumtype = typeof(Torlatec.DataModel.CustomTypeCode), ValidIndexes = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })]
        [Display(Name = "Type", ResourceType = typeof(TableFieldsText))]
        public string Type { get { return AppEnums.CustomTypeCodes.ToString((int)_FieldType); } set { if (value != null) _FieldType = (Torlatec.DataModel.CustomTypeCode)AppEnums.CustomTypeCodes.IndexOf(value); NotifyPropertyChanged("Type"); } }
        [Display(Name = "FieldNumber", ResourceType = typeof(TableFieldsText))]
        public int FieldNumber { get { return FieldNo; } }
        [Display(Name = "Delete", ResourceType = typeof(TableFieldsText))]
        public bool Delete { get { return _Delete; } set { _Delete = value; NotifyPropertyChanged("Delete"); } }
        [Display(Name = "Mandatory", ResourceType = typeof(TableFieldsText))]
        public bool Mandatory { get { return _Mandatory; } set { _Mandatory = value; NotifyPropertyChanged("Mandatory"); } }
        [Display(Name = "Hide", ResourceType = typeof(TableFieldsText))]
        public bool Hide { get { return _Hide; } set { _Hide = value; NotifyPropertyChanged("Hide"); } }
        [Display(Name = "ReadOnly", ResourceType = typeof(TableFieldsText))]
        public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; NotifyPropertyChanged("ReadOnly"); } }
        [StringLength(2000)]
        [Display(Name = "Format", ResourceType = typeof(TableFieldsText))]
        public string Format { get { return _Format; } set { _Format = value; NotifyPropertyChanged("Format"); } }
        [StringLength(30)]
        [Display(Name = "GroupName", ResourceType = typeof(TableFieldsText))]
        public string GroupName { get { return _GroupName; } set { _GroupName = value; NotifyPropertyChanged("GroupName"); } }
        [Display(Name = "Index", ResourceType = typeof(TableFieldsText))]
        public int Index { get { return FieldNo - 1; } }
        [Display(Name = "RefTable", ResourceType = typeof(TableFieldsText))]
        public string RefTable { get { return _RefTable; } set { _RefTable = value; NotifyPropertyChanged("RefTable"); } }
        [Display(Name = "Multiline", ResourceType = typeof(TableFieldsText))]
        public bool MultiLine { get { return _MultiLine; } set { _MultiLine = value; NotifyPropertyChanged("MultiLine"); } }
        [Display(Name = "Length", ResourceType = typeof(TableFieldsText))]
        public int Length { get { return _Length; } set { _Length = value; NotifyPropertyChanged("Length"); } }
        [Display(Name = "Unicode")]
        public bool Unicode { get { return _Unicode; } set { _Unicode = value; NotifyPropertyChanged("Unicode"); } }
        [Display(Name = "Null values")]
        public bool NullValues { get { return _NullValues; } set { _NullValues = value; NotifyPropertyChanged("NullValues"); } }
        [AppEnum(EnumName = "IntSize")]
        [Display(Name = "Integer Size")]
        public string IntSize { get { return AppEnums.IntSize.ToString(_IntSize); } set { if (value != null) _IntSize = AppEnums.IntSize.IndexOf(value); NotifyPropertyChanged("IntSize"); } }
        [AppEnum(EnumName = "DateType")]
        [Display(Name = "Date type")]
        public string DateType { get { return AppEnums.DateType.ToString(_DateType); } set { if (value != null) _DateType = AppEnums.DateType.IndexOf(value); NotifyPropertyChanged("DateType"); } }
        [Display(Name = "Width", ResourceType = typeof(TableFieldsText))]
        public int MaxWidth { get { return _MaxWidth; } set { _MaxWidth = value; NotifyPropertyChanged("MaxWidth"); } }
        [Display(Name = "Math", ResourceType = typeof(TableFieldsText))]
        public bool Math { get { return _Math; } set { _Math = value; NotifyPropertyChanged("Math"); } }
        [Display(Name = "MultiSelection", ResourceType = typeof(TableFieldsText))]
        public bool MultiSelection { get { return _MultiSelection; } set { _MultiSelection = value; NotifyPropertyChanged("MultiSelection"); } }

        [Display(Name = "Order", ResourceType = typeof(TableFieldsText))]
        public int Order { get { return _Order; } set { _Order = (byte)value; NotifyPropertyChanged("Order"); } }
        [Display(Name = "ShowInGrid", ResourceType = typeof(TableFieldsText))]
        public bool ShowInGrid { get { return !_HideInGrid; } set { _HideInGrid = !value; NotifyPropertyChanged("ShowInGrid"); } }
        [Display(Name = "MasterType", ResourceType = typeof(TableFieldsText))]
        public string MasterType { get { return TableMaster?._Name; } }

        [AppEnum(EnumName = "CustomFieldMask")]
        [Display(Name = "Mask", ResourceType = typeof(TableFieldsText))]
        public string Mask { get { return AppEnums.CustomFieldMask.ToString((int)_Mask); } set { if (value != null) _Mask = (Torlatec.DataModel.CustomFieldMask)AppEnums.CustomFieldMask.IndexOf(value); NotifyPropertyChanged("CustomFieldMask"); } }

        /// <summary>
        /// JsonIgnore keeps this looked-up header out of JSON serialization of the field.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public TableHeaderClient TableMaster
        {
            // Nothing is cached. Each read resolves the company by CompanyId again and scans its
            // UserTables.
            get
            {
                var company = Torlatec.DataModel.Company.Get(CompanyId);
                // Finds the first header whose RowId equals this field's TableId.
                // TableHeaderClient exposes RowId as its TableId, which is how the two link. The
                // result is null if the company, its table list or a match is missing, or if the
                // match is not a TableHeaderClient.
                return company?.UserTables?.Where(u => u.RowId == TableId).FirstOrDefault() as TableHeaderClient;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event synchronously, on the caller's thread, only when a handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Returns the instance itself, so any consumer of CalculatedFields reads the same object's
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Resource type for the Display attributes on the header and share classes. Each static getter
    /// calls Localization.lookup at the moment it is read, and no text is cached here.
    /// </summary>
    public class TableHeaderClientText
    {
        public static string HasPrimaryKey { get { return Localization.lookup("PrimaryKey"); } }
        /// <summary>
        /// Combines two looked-up words separated by a single space.
        /// </summary>
        public static string PkPrompt { get { return $"{Localization.lookup("PrimaryKey")} {Localization.lookup("Name")}"; } }
        public static string Detail { get { return Localization.lookup("SubTable"); } }
        public static string Master { get { return Localization.lookup("Master"); } }
        public static string Attachment { get { return Localization.lookup("Attachments"); } }
        public static string AccessGroup { get { return Localization.lookup("AccessGroup"); } }
        public static string MenuPosition { get { return Localization.lookup("Position"); } }
        public static string TableId { get { return Localization.lookup("TableId"); } }
        public static string UserDefinedId { get { return Localization.lookup("UserDefinedId"); } }
        public static string EditLines { get { return Localization.lookup("EditLines"); } }
        public static string AutomaticAllocation { get { return Localization.lookup("AutomaticAllocation"); } }
        public static string MasterName { get { return Localization.lookup("Name"); } }
        public static string MasterKey { get { return Localization.lookup("Key"); } }
        public static string MandatoryMaster { get { return Localization.lookup("MandatoryMaster"); } }
        /// <summary>
        /// The shared-to-company label is looked up under the CompanyId key, not under a name of
        /// its own.
        /// </summary>
        public static string SharedToCompany { get { return Localization.lookup("CompanyId"); } }
        public static string CompanyName { get { return Localization.lookup("CompanyName"); } }
        public static string RowId { get { return Localization.lookup("RowId"); } }
        public static string SharedFromCompany { get { return Localization.lookup("SharedFromCompany"); } }
        public static string TableBaseType { get { return Localization.lookup("TableBaseType"); } }
        public static string OnlyMainCompanyCanEdit { get { return Localization.lookup("OnlyMainCompanyCanEdit"); } }
        public static string DataOnlyInMainCompany { get { return Localization.lookup("DataOnlyInMainCompany"); } }
    }

    /// <summary>
    /// Bindable definition of one user table: its naming, key allocation, master/detail link, menu
    /// placement and company sharing. Its field definitions are carried in Fields.
    /// </summary>
    [ClientTable(LabelKey = "Tables")]
    public class TableHeaderClient : Torlatec.DataModel.TableHeader, INotifyPropertyChanged
    {
        [StringLength(30)]
        [Display(Name = nameof(TableHeaderClientText.PkPrompt), ResourceType = typeof(TableHeaderClientText))]
        public string PKprompt { get { return _PKprompt; } set { _PKprompt = value; NotifyPropertyChanged("PKprompt"); } }
        [StringLength(40), Key(), Required]
        [Display(Name = "Name", ResourceType = typeof(TableFieldsText))]
        public string Name { get { return _Name; } set { _Name = value?.Replace(' ', '_'); NotifyPropertyChanged("Name"); } }
        [StringLength(50)]
        [Display(Name = "Prompt", ResourceType = typeof(TableFieldsText))]
        public string Prompt { get { return _Prompt; } set { _Prompt = value; NotifyPropertyChanged("Prompt"); } }
        [Display(Name = nameof(TableHeaderClientText.Detail), ResourceType = typeof(TableHeaderClientText))]
        public bool Detail { get { return _Detail; } set { _Detail = value; NotifyPropertyChanged("Detail"); } }
        [Display(Name = "Delete", ResourceType = typeof(TableFieldsText))]
        public bool Delete { get { return _Delete; } set { _Delete = value; NotifyPropertyChanged("Delete"); } }
        [Display(Name = "Hide", ResourceType = typeof(TableFieldsText))]
        public bool Hide { get { return _Hide; } set { _Hide = value; NotifyPropertyChanged("Hide"); } }
        [Display(Name = "ReadOnly", ResourceType = typeof(TableFieldsText))]
        public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; NotifyPropertyChanged("ReadOnly"); } }
        [Display(Name = nameof(TableHeaderClientText.Attachment), ResourceType = typeof(TableHeaderClientText))]
        public bool Attachment { get { return _Attachment; } set { _Attachment = value; NotifyPropertyChanged("Attachment"); } }
        [Display(Name = nameof(TableHeaderClientText.AccessGroup), ResourceType = typeof(TableHeaderClientText))]
        public byte AccessGroup { get { return _AccessGroup; } set { _AccessGroup = value; NotifyPropertyChanged("AccessGroup"); } }
        [Display(Name = nameof(TableHeaderClientText.TableId), ResourceType = typeof(TableHeaderClientText))]
        public int TableId { get { return RowId; } }
        [Display(Name = nameof(TableHeaderClientText.UserDefinedId), ResourceType = typeof(TableHeaderClientText))]
        public int UserDefinedId { get { return _UserDefinedId; } set { _UserDefinedId = value; NotifyPropertyChanged("UserDefinedId"); } }
        [Display(Name = nameof(TableHeaderClientText.EditLines), ResourceType = typeof(TableHeaderClientText))]
        public bool EditLines { get { return _EditLines; } set { _EditLines = value; NotifyPropertyChanged("EditLines"); } }
        [Display(Name = nameof(TableHeaderClientText.MenuPosition), ResourceType = typeof(TableHeaderClientText))]
        [AppEnum(EnumName = "Menus")]
        public string MenuPosition { get { return AppEnums.Menus.ToString(_MenuPosition); } set { if (value == null) return; _MenuPosition = (byte)AppEnums.Menus.IndexOf(value); NotifyPropertyChanged("MenuPosition"); } }
        [Display(Name = nameof(TableHeaderClientText.HasPrimaryKey), ResourceType = typeof(TableHeaderClientText))]
        public bool HasPrimaryKey { get { return _HasPrimaryKey; } set { _HasPrimaryKey = value; NotifyPropertyChanged("HasPrimaryKey"); } }
        [Display(Name = nameof(TableHeaderClientText.AutomaticAllocation), ResourceType = typeof(TableHeaderClientText))]
        public bool AutoKey { get { return _AutoKey; } set { _AutoKey = value; NotifyPropertyChanged("AutoKey"); } }
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.NumberSerie))]
        [Display(Name = "AutoNumber", ResourceType = typeof(DCGroupText))]
        public string AutoNumber { get { return _AutoNumber; } set { _AutoNumber = value; NotifyPropertyChanged("AutoNumber"); } }
        [Display(Name = "SQL Ident in RowId")]
        public bool SQLIdent { get { return _SQLIdent; } set { _SQLIdent = value; NotifyPropertyChanged("SQLIdent"); } }
        [Display(Name = nameof(TableHeaderClientText.Master), ResourceType = typeof(TableHeaderClientText))]
        public string MasterTable { get { return _MasterTable; } set { _MasterTable = value; NotifyPropertyChanged("MasterTable"); } }
        [Display(Name = nameof(TableHeaderClientText.MandatoryMaster), ResourceType = typeof(TableHeaderClientText))]
        public bool MandatoryMaster { get { return _MandatoryMaster; } set { _MandatoryMaster = value; NotifyPropertyChanged("MandatoryMaster"); } }

        /// <summary>
        /// Plain auto-property. Replacing the collection raises no PropertyChanged, unlike the
        /// other members.
        /// </summary>
        public IEnumerable<TableFieldsClient> Fields { get; set; }

        [Display(Name = nameof(TableHeaderClientText.SharedFromCompany), ResourceType = typeof(TableHeaderClientText))]
        public int SharedFromCompanyId { get { return _SharedFromCompanyId; } set { _SharedFromCompanyId = value; NotifyPropertyChanged("SharedFromCompanyId"); } }

        [AppEnum(EnumName = "TableBaseType")]
        [Display(Name = nameof(TableHeaderClientText.TableBaseType), ResourceType = typeof(TableHeaderClientText))]
        public string TableBaseType { get { return AppEnums.TableBaseType.ToString((int)_TableType); } set { if (value == null) return; _TableType = (Torlatec.DataModel.TableBaseType)(byte)AppEnums.TableBaseType.IndexOf(value); NotifyPropertyChanged(nameof(TableBaseType)); } }

        [Display(Name = nameof(TableHeaderClientText.DataOnlyInMainCompany), ResourceType = typeof(TableHeaderClientText))]
        public bool DataOnlyInMainCompany { get { return _DataOnlyInMainCompany; } set { _DataOnlyInMainCompany = value; NotifyPropertyChanged(nameof(DataOnlyInMainCompany)); } }
        [Display(Name = nameof(TableHeaderClientText.OnlyMainCompanyCanEdit), ResourceType = typeof(TableHeaderClientText))]
        public bool OnlyMainCompanyCanEdit { get { return _OnlyMainCompanyCanEdit; } set { _OnlyMainCompanyCanEdit = value; NotifyPropertyChanged(nameof(OnlyMainCompanyCanEdit)); } }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the class can raise a notification for any property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Returns the instance itself, as on the field wrapper.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Bindable record of one table shared to another company. SharedToCompany edits the base
    /// _CompanyId, and CompanyName is read-only.
    /// </summary>
    public class TableHeaderShareClient : Torlatec.DataModel.TableHeaderShare, INotifyPropertyChanged
    {
        [Display(Name = nameof(TableHeaderClientText.SharedToCompany), ResourceType = typeof(TableHeaderClientText))]
        public int SharedToCompany { get { return _CompanyId; } set { _CompanyId = value; NotifyPropertyChanged("SharedToCompany"); } }
        [Display(Name = nameof(TableHeaderClientText.CompanyName), ResourceType = typeof(TableHeaderClientText))]
        public string CompanyName { get { return _CompanyName; } }
        /// <summary>
        /// Editable here, and change-notified like the other setters.
        /// </summary>
        [Display(Name = nameof(TableHeaderClientText.RowId), ResourceType = typeof(TableHeaderClientText))]
        public int RowId { get { return _RowId; } set { _RowId = value; NotifyPropertyChanged("RowId"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
    }

    /// <summary>
    /// Bindable description of a table property defined by a script, with optional change hooks.
    /// </summary>
    public class TablePropertyClient : Torlatec.DataModel.TableProperty, INotifyPropertyChanged
    {
        public TorlatecBaseEntity master;
        [StringLength(20)]
        [Display(Name = "Name", ResourceType = typeof(TableFieldsText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        [StringLength(50)]
        [Display(Name = "Prompt", ResourceType = typeof(TableFieldsText))]
        public string Prompt { get { return _Prompt; } set { _Prompt = value; NotifyPropertyChanged("Prompt"); } }
        [AppEnum(EnumName = "CustomTypeCodes", Enumtype = typeof(Torlatec.DataModel.CustomTypeCode), MinSelectedIndex = 1)]
        [Display(Name = "Type", ResourceType = typeof(TableFieldsText))]
        public string Type { get { return AppEnums.CustomTypeCodes.ToString((int)_PropertyType); } set { if (value == null) return; _PropertyType = (Torlatec.DataModel.CustomTypeCode)AppEnums.CustomTypeCodes.IndexOf(value); NotifyPropertyChanged("Type"); } }
        [StringLength(20)]
        [Display(Name = "Format", ResourceType = typeof(TableFieldsText))]
        public string Format { get { return _Format; } set { _Format = value; NotifyPropertyChanged("Format"); } }
        [StringLength(30)]
        [Display(Name = "GroupName", ResourceType = typeof(TableFieldsText))]
        public string GroupName { get { return _GroupName; } set { _GroupName = value; NotifyPropertyChanged("GroupName"); } }
        [StringLength(2000)]
        [Display(Name = "Script", ResourceType = typeof(TableFieldsText))]
        public string Script { get { return _Script; } set { _Script = value; NotifyPropertyChanged("Script"); } }
        /// <summary>
        /// Holds up to 200 characters. It is paired with OnlyRunOnPropertyChange below.
        /// </summary>
        [StringLength(200)]
        [Display(Name = "OnPropertyChange", ResourceType = typeof(TableFieldsText))]
        public string OnPropertyChange { get { return _OnPropertyChange; } set { _OnPropertyChange = value; NotifyPropertyChanged("OnPropertyChange"); } }
        [Display(Name = "OnlyRunOnPropertyChange", ResourceType = typeof(TableFieldsText))]
        public bool OnlyRunOnPropertyChange { get { return _OnlyRunOnPropertyChange; } set { _OnlyRunOnPropertyChange = value; NotifyPropertyChanged("OnlyRunOnPropertyChange"); } }
        [Display(Name = "Hide", ResourceType = typeof(TableFieldsText))]
        public bool Hide { get { return _Hide; } set { _Hide = value; NotifyPropertyChanged("Hide"); } }
        [Display(Name = "IsCSharp", ResourceType = typeof(TableFieldsText))]
        public bool IsCSharp { get { return _IsCSharp; } set { _IsCSharp = value; NotifyPropertyChanged("IsCSharp"); } }
        [Display(Name = "Multiline", ResourceType = typeof(TableFieldsText))]
        public bool MultiLine { get { return _MultiLine; } set { _MultiLine = value; NotifyPropertyChanged("MultiLine"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Private here, unlike the other wrappers, so only this class's setters raise its events.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// JsonIgnore keeps the company reference out of serialized output.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Bindable definition of a script attached to a table event, chosen by TriggerType.
    /// </summary>
    [ClientTable(LabelKey = "Trigger")]
    public class TableTriggerClient : Torlatec.DataModel.TableTrigger, INotifyPropertyChanged
    {
        [AppEnum(EnumName = "TriggerType")]
        [Display(Name = "Trigger", ResourceType = typeof(TableFieldsText))]
        public string Trigger { get { return AppEnums.TriggerType.ToString((int)_Trigger); } set { if (value == null) return; _Trigger = (Torlatec.DataModel.TriggerType)AppEnums.TriggerType.IndexOf(value); NotifyPropertyChanged("Trigger"); } }

        /// <summary>
        /// Its label comes from PartnerDLLClientText, not from TableFieldsText.
        /// </summary>
        [Display(Name = "Disable", ResourceType = typeof(PartnerDLLClientText))]
        public bool Disable { get { return _Disable; } set { _Disable = value; NotifyPropertyChanged("Disable"); } }
        [Display(Name = "IsCSharp", ResourceType = typeof(TableFieldsText))]
        public bool IsCSharp { get { return _IsCSharp; } set { _IsCSharp = value; NotifyPropertyChanged("IsCSharp"); } }
        [StringLength(2000)]
        [Display(Name = "Script", ResourceType = typeof(TableFieldsText))]
        public string Script { get { return _Script; } set { _Script = value; NotifyPropertyChanged("Script"); } }
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
    }
    
    /// <summary>
    /// Walks a TableValue array from a start position and yields elements while their TableId
    /// equals the requested one. Elements before start are never visited, so one table's values
    /// must be stored contiguously from that position.
    /// </summary>
    public class TableValueEnumerator : IEnumerator<Torlatec.DataModel.TableValue>
    {
        Torlatec.DataModel.TableValue[] arr;
        int start;
        int TableId;
        int pos;
        /// <summary>
        /// Stays 0 when arr is null. MoveNext with a non-negative start then returns false without
        /// touching the array.
        /// </summary>
        int len;
        public TableValueEnumerator(Torlatec.DataModel.TableValue[] arr, int start, int TableId)
        {
            this.arr = arr;
            this.start = start;
            this.TableId = TableId;
            // -1 marks "not started", which MoveNext uses to jump to start on its first call.
            pos = -1;
            if (arr != null)
                len = arr.Length;
        }
        Torlatec.DataModel.TableValue IEnumerator<Torlatec.DataModel.TableValue>.Current
        {
            get
            {
                // No bounds check. Reading Current before the first MoveNext indexes arr[-1] and
                // throws IndexOutOfRangeException.
                return arr[pos];
            }
        }

        public object Current
        {
            get
            {
                // Non-generic Current, returning the same element boxed as object.
                return arr[pos];
            }
        }
        /// <summary>
        /// With start 5 and TableIds 7, 7, 8 at positions 5 to 7, asking for table 7 gives: the
        /// first call sets pos 5 and returns true, the second sets pos 6 and returns true, and the
        /// third reaches pos 7, finds 8 and returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (pos >= 0)
                pos++;
            else
                pos = start;
            // Stops at the end of the array before indexing, so a run that reaches the last
            // element ends cleanly.
            if (pos >= len)
                return false;
            // The first element with a different TableId ends the run. pos is not reset, so a
            // further call checks the next position.
            if (arr[pos].TableId != TableId)
                return false;
            return true;
        }
        public void Reset()
        {
            // Back to the sentinel, so the next MoveNext restarts at start.
            pos = -1;
        }
        /// <summary>
        /// Holds only a reference to the caller's array, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
    /// <summary>
    /// Enumerable view of one table's run of values. Each GetEnumerator call creates a new
    /// enumerator, so separate foreach loops do not share a position.
    /// </summary>
    public class TableValueReader : IEnumerable<Torlatec.DataModel.TableValue>
    {
        Torlatec.DataModel.TableValue[] arr;
        int start;
        /// <summary>
        /// Passed to the enumerator as its TableId filter.
        /// </summary>
        int ClassId;
        /// <summary>
        /// Leaves arr null and start 0, so enumeration ends on the first MoveNext and yields
        /// nothing.
        /// </summary>
        public TableValueReader()
        {
        }
        public TableValueReader(Torlatec.DataModel.TableValue[] arr, int start, int ClassId)
        {
            this.arr = arr;
            this.start = start;
            this.ClassId = ClassId;
        }
        public IEnumerator <Torlatec.DataModel.TableValue> GetEnumerator()
        {
            return new TableValueEnumerator(arr, start, ClassId);
        }
        /// <summary>
        /// The non-generic form returns the same kind of enumerator over the same arguments.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new TableValueEnumerator(arr, start, ClassId);
        }
    }
}
