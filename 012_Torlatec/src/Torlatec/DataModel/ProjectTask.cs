/*
 * Represents a task under a project with dates, times, quantities, attachment markers and
 * company-defined user fields, and reads and writes it in a versioned binary format. From format 5
 * on, project, payroll category, workspace, employee and group are only written when they differ
 * from the task written just before on the same writer. The reader restores skipped values from
 * the previously read task, so tasks must be read in the order they were written. Older formats
 * use a fixed field set instead of a stored mask. User fields live either as raw bytes or as a
 * parsed row, and the row is built from the bytes on first use.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
/// <summary>
/// Project task with a record id, a task key, flag bits and user-definable fields.
/// </summary>
public class ProjectTask : ITableFieldData, Common.TorlatecChildEntity, Common.TorlatecBaseEntity, Common.TorlatecStreamableEntity, Common.IdKeyName, Common.IdKey, Common.IRowId
{
    /// <summary>
    /// Bit 1 marks notes and bit 2 marks documents; from format 5 these two bits travel in bits
    /// 14–15 of the stream mask.
    /// </summary>
    private byte AttachmentFlags;
    public const int CLASSID = 198;
    /// <summary>
    /// Parsed user-field row. When present it takes precedence over the raw `_CustomFields` bytes
    /// in every getter and setter.
    /// </summary>
    private TableFieldDataRow userFields;
    private int _CompanyId;
    /// <summary>
    /// Record id; 0 means the task has not been stored yet, which changes how `Equals` behaves.
    /// </summary>
    protected internal int _RowId;
    public string _Project;
    public string _Employee;
    public string _WorkSpace;
    public string _Group;
    public string _PayrollCategory;
    public string _Task;
    /// <summary>
    /// Bit 1 is `_Blocked` and bit 2 is `_Ended`; the whole byte is always streamed.
    /// </summary>
    private byte _Flags;
    public string _Name;
    public System.DateTime _StartDate;
    public System.DateTime _EndDate;
    public string _Follows;
    public string _Description;
    public double _Qty;
    public double _Amount;
    public short _FromTime;
    public short _ToTime;
    private byte[] _CustomFields;

    public bool MasterIsSet() { return Streaming.HasValue(this._Project); }
    public System.Type GetMaster() { return typeof(Project);}
    /// <summary>
    /// Attaching copies the company and, for a `Project` master, the project number, and resets the
    /// row id to 0.
    /// </summary>
    public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
        _CompanyId = MasterEntity.CompanyId;
        var _ref = MasterEntity as Project;
        if (_ref != null) {
            this._Project = _ref._Number; this._RowId = 0; }
        }
    public string KeyName { get { return _Name; } }
    public string PropertyOfKeyStr { get { return "Task"; } }
    public System.DateTime UpdatedAt { get; set; }
    public bool HasNotes {
        // Each setter clears only its own bit and then sets it from the value, leaving the other
        // attachment bit untouched.
        get { return AttachmentFlags != 0 && (AttachmentFlags & 1) != 0; }
        set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (byte)(value ? 1 : 0)); }
    }
    public bool HasDocs {
        get { return AttachmentFlags != 0 && (AttachmentFlags & 2) != 0; }
        set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); }
    }
    public object Attachment { get; set; }
    /// <summary>
    /// Both properties read and write single bits of `_Flags` in the same clear-then-set way.
    /// </summary>
    public bool _Blocked { get { return (_Flags & 1) != 0;} set { _Flags = (byte)((_Flags & ~1) | (byte)((value)?1:0));} }
    public bool _Ended { get { return (_Flags & 2) != 0;} set { _Flags = (byte)((_Flags & ~2) | (byte)((value)?2:0));} }
    public System.Type BaseEntityType() { return typeof(ProjectTask); }

    /// <summary>
    /// If either task has a row id, the row ids decide. Only when both are 0 does the comparison
    /// fall back to `this == instance`.
    /// </summary>
    public override bool Equals(object obj)
    {
        var instance = obj as ProjectTask;
        if (instance != null)
        {
            if (instance._RowId != 0 || _RowId != 0)
                return (_RowId == instance._RowId);
        }
        return (this == instance);
    }

    /// <summary>
    /// The row id is the hash, so tasks that are equal by row id hash alike, and all unsaved tasks
    /// share hash 0.
    /// </summary>
    public override int GetHashCode()
    {
        return (_RowId);
    }

    /// <summary>
    /// Maps the client API level to the newest format it understands. API 87 gets format 4, API 92
    /// or higher gets 6, and anything below 70 gets 1.
    /// </summary>
    public int Version(int ClientAPIVersion) { return ClientAPIVersion >= 92 ? 6 : ClientAPIVersion >= 88 ? 5 : ClientAPIVersion >= 86 ? 4 : ClientAPIVersion >= 82 ? 3 : ClientAPIVersion >= 70 ? 2 : 1; }
    public int ClassId() { return CLASSID; }
    /// <summary>
    /// For format 5 and up, a mask is built, written and then drives the optional fields. For older
    /// formats the mask is fixed, never written, and `loadFields` rebuilds it from the version.
    /// </summary>
    public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
        int __mask;
        ProjectTask d;
        if (SaveVersion >= 5) {
            // `clientParm` holds the task written just before on this writer. It is replaced by
            // this one, so the next task compares against it.
            d = w.clientParm as ProjectTask; w.clientParm = this;
            __mask = 0; if (Torlatec.Common.Utility.Util.HasValue(Streaming.GetValueOrDefault(this._StartDate))) __mask += 1;
            // A key field sets its bit only when it differs from the previous task's value; equal
            // values are left out of the stream.
            if (d != null)
            {
                if (this._Project != d._Project) __mask += 2;
                if (this._PayrollCategory != d._PayrollCategory) __mask += 4;
                if (this._WorkSpace != d._WorkSpace) __mask += 8;
                if (this._Employee != d._Employee) __mask += 16;
                if (this._Group != d._Group) __mask += 32;
            }
            else __mask += 62;
            // Zero quantities, amounts and times and null texts leave their bits clear. Attachment
            // bits are shifted into bits 14–15, so `AttachmentFlags` 3 adds 3 << 14 = 0xC000.
            if (Torlatec.Common.Utility.Util.HasValue(Streaming.GetValueOrDefault(this._EndDate))) __mask += 0x40; if (Streaming.GetValueOrDefault(this._Qty) != 0d) __mask += 0x80; if (Streaming.GetValueOrDefault(this._Amount) != 0d) __mask += 0x100; if (null != this._Follows) __mask += 0x200; if (null != this._Description) __mask += 0x400; if (null != this._CustomFields || null != userFields) __mask += 0x800; if (0 != this._FromTime) __mask += 0x1000; if (0 != this._ToTime) __mask += 0x2000; if (AttachmentFlags != 0) __mask += (AttachmentFlags & 3) << 14; w.writeNum(__mask);
        }
        else {
            // Older formats always carry start date, project and end date (0x43). Format 3, for
            // example, adds follows (0x200) and employee (0x10), giving 0x253, and format 4 also
            // adds description and user fields (0xC00).
            d = null; __mask = 0x43; if (SaveVersion >= 2) __mask += 0x200; if (SaveVersion >= 3) __mask += 0x10; if (SaveVersion >= 4) __mask += 0xC00;
        }
        // Row id, task key, name and flags are written for every format.
        w.writeNum(_RowId);
        // Format 1 has no task key, so a zero byte holds its place; `loadFields` skips it with
        // `readNum`.
        if (SaveVersion >= 2) w.write(_Task); else w.writeByte0();
        w.write(_Name);
        w.write(_Flags);
        if ((__mask & 0x1) != 0) { Streaming.writeSmallDate(Streaming.GetValueOrDefault(this._StartDate), w); }
        if ((__mask & 0x40) != 0) { Streaming.writeSmallDate(Streaming.GetValueOrDefault(this._EndDate), w); }
        if ((__mask & 0x80) != 0) { Torlatec.Common.StreamingManager.writeDouble(Streaming.GetValueOrDefault(_Qty), w); }
        if ((__mask & 0x100) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w); }
        if ((__mask & 0x1000) != 0) { w.writeNum(Streaming.GetValueOrDefault(_FromTime)); }
        if ((__mask & 0x2000) != 0) { w.writeNum(Streaming.GetValueOrDefault(_ToTime)); }
        if ((__mask & 0x8) != 0) { w.write(_WorkSpace); }
        if ((__mask & 0x20) != 0) { w.write(_Group); }
        if ((__mask & 0x4) != 0) { w.write(_PayrollCategory); }
        if ((__mask & 0x2) != 0) { w.write(_Project); }
        if ((__mask & 0x200) != 0) { w.write(_Follows); }
        if ((__mask & 0x10) != 0) { w.write(_Employee); }
        if ((__mask & 0x400) != 0) { w.write(_Description); }
        // The company is set from the writer before `UserFieldDef` looks up definitions by
        // company. A parsed row is packed into a stream and released; otherwise the raw bytes are
        // written unchanged.
        if ((__mask & 0x800) != 0) { _CompanyId = w.CompanyId; var ms = userFields?.PackFieldsInStreamingManager(UserFieldDef()); if (ms != null) { w.writeBytes(ms); ms.Release(); } else Streaming.writeBytes(_CustomFields, w); }
    }
    /// <summary>
    /// Mirrors `saveFields`. Format 5 and 6 read the mask from the stream, formats 1–4 rebuild it
    /// from the version, and anything above 6 or below 1 is handed to `VersionException.Exit`.
    /// </summary>
    public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
        ProjectTask d; int __mask;
        if (SavedWithVersion >= 5) {
            if (SavedWithVersion > 6) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            // The previous task read on this reader supplies values for skipped key fields. When
            // there is none, the task falls back to itself and those fields keep their current
            // values.
            d = r.clientParm as ProjectTask ?? this; r.clientParm = this;
            __mask = (int)r.readNum();
            // Bits 14–15 of the mask restore the notes and documents markers.
            AttachmentFlags = (byte)((__mask >> 14) & 3);
        }
        else {
            if (SavedWithVersion < 1) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            // Without a stored mask, `d` is this task, so fields outside the fixed set keep their
            // existing values; before format 3 that includes the employee.
            d = this; __mask = 0x43; if (SavedWithVersion >= 2) __mask += 0x200; if (SavedWithVersion >= 3) __mask += 0x10; if (SavedWithVersion >= 4) __mask += 0xC00;
        }
        _CompanyId = r.CompanyId;
        _RowId = (int)r.readNum();
        // Task key and name are read through `readStringClientOrg` with the current value and a
        // limit of 30.
        if (SavedWithVersion >= 2) _Task = Streaming.readStringClientOrg(r, _Task, 30);
        else r.readNum();
        _Name = Streaming.readStringClientOrg(r, _Name, 30);
        _Flags = r.readByte();
        if ((__mask & 0x1) != 0) { this._StartDate = Streaming.readSmallDateNull(r); }
        if ((__mask & 0x40) != 0) { this._EndDate = Streaming.readSmallDateNull(r); }
        if ((__mask & 0x80) != 0) { _Qty = Torlatec.Common.StreamingManager.readDouble(r); }
        if ((__mask & 0x100) != 0) { _Amount = Streaming.readMoney(r); }
        if ((__mask & 0x1000) != 0) { _FromTime = Streaming.readNum16Null(r); }
        if ((__mask & 0x2000) != 0) { _ToTime = Streaming.readNum16Null(r); }
        // An absent bit means the value equals the previous task's, so it is copied from `d`.
        if ((__mask & 0x8) != 0) { _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace)); } else _WorkSpace = d._WorkSpace;
        if ((__mask & 0x20) != 0) { _Group = Streaming.ReadKeyStr(r, typeof(PrTaskGroup)); } else _Group = d._Group;
        if ((__mask & 0x4) != 0) { _PayrollCategory = Streaming.ReadKeyStr(r, typeof(EmpPayrollCategory)); } else _PayrollCategory = d._PayrollCategory;
        if ((__mask & 0x2) != 0) { _Project = Streaming.ReadKeyStr(r, typeof(Project)); } else _Project = d._Project;
        // Unlike the key fields, an absent follows value is cleared to null rather than inherited.
        if ((__mask & 0x200) != 0) { _Follows = r.readString(_Follows); } else _Follows = null;
        if ((__mask & 0x10) != 0) { _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); } else _Employee = d._Employee;
        // An absent description or user-field block leaves the current value in place.
        if ((__mask & 0x400) != 0) { _Description = Streaming.readStringClientOrg(r, _Description, 1000); }
        // When the reader is for internal use, or the bytes carry no client values, the parsed row
        // is dropped so the next access parses the new bytes. Otherwise the existing row stays and
        // still overrides those bytes.
        if ((__mask & 0x800) != 0) { _CustomFields = Streaming.readBytes(this._CustomFields, r, out var hasClientValues); if (r.InternalUse || !hasClientValues) this.userFields = null; }
    }
    /// <summary>
    /// Reads from the parsed row if there is one, parses the raw bytes through `UserField` if only
    /// they exist, and returns null when the task has no user data.
    /// </summary>
    public object GetUserFieldIdx(int index) { return userFields != null ? userFields[index] : _CustomFields != null ? UserField[index] : null; }
    /// <summary>
    /// Each typed getter hands the helper the parsed row, the row built from raw bytes, or null
    /// when neither exists.
    /// </summary>
    public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
    public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }
    /// <summary>
    /// Name-based accessors resolve the index through `GetUserFieldIndex` for this company and
    /// class, then delegate to the index overloads.
    /// </summary>
    public long GetUserFieldInt64(string Name) {
        return GetUserFieldInt64(GetUserFieldIndex(Name));
    }
    public DateTime GetUserFieldDateTime(string Name) {
        return GetUserFieldDateTime(GetUserFieldIndex(Name));
    }
    public DateTime? GetUserFieldDateTimeNull(string Name) {
        return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
    }
    public double GetUserFieldDouble(string Name) {
        return GetUserFieldDouble(GetUserFieldIndex(Name));
    }
    public float GetUserFieldSingle(string Name) {
        return GetUserFieldSingle(GetUserFieldIndex(Name));
    }
    public bool GetUserFieldBoolean(string Name) {
        return GetUserFieldBoolean(GetUserFieldIndex(Name));
    }
    public string GetUserFieldString(string Name) {
        return GetUserFieldString(GetUserFieldIndex(Name));
    }
    public void SetUserFieldInt64(string Name, long value) {
        SetUserFieldInt64(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldDateTime(string Name, DateTime value) {
        SetUserFieldDateTime(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldDateTimeNull(string Name, DateTime? value) {
        SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldDouble(string Name, double value) {
        SetUserFieldDouble(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldSingle(string Name, float value) {
        SetUserFieldSingle(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldBoolean(string Name, bool value) {
        SetUserFieldBoolean(GetUserFieldIndex(Name), value);
    }
    public void SetUserFieldString(string Name, string value) {
        SetUserFieldString(GetUserFieldIndex(Name), value);
    }
    /// <summary>
    /// Without a parsed row, a default value (0, `MinValue`, null, false or empty) is not stored
    /// when there are no raw bytes either, so no row is created just to hold a default. Every
    /// non-default value forces the row into being.
    /// </summary>
    public void SetUserFieldInt64(int index, long value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value != 0 || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldDateTime(int index, DateTime value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value != DateTime.MinValue || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldDateTimeNull(int index, DateTime? value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value != null || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldDouble(int index, double value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value != 0 || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldSingle(int index, float value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value != 0 || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldBoolean(int index, bool value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (value || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public void SetUserFieldString(int index, string value) {
        if (userFields != null)
            userFields.setValue(index, value);
        else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
            UserField.setValue(index, value);
    }
    public int UserFieldTableId() { return CLASSID; }
    public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }
    /// <summary>
    /// Definitions are looked up by company and CLASSID, so the company id must be set before user
    /// fields can be packed or parsed.
    /// </summary>
    public TableField[] UserFieldDef() {
        return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
    }

    public int GetUserFieldIndex(string Name) {
        return TableField.GetUserFieldIndex(this._CompanyId, CLASSID, Name);
    }
    public object GetUserField(string Name) {
        return TableField.GetUserField(this._CompanyId, CLASSID, UserField, Name);
    }
    public bool SetUserField(string Name, object value) {
        return TableField.SetUserField(this._CompanyId, CLASSID, UserField, Name, value);
    }
    /// <summary>
    /// Goes through `UserField`, so the row is built from raw bytes first if needed.
    /// </summary>
    public void SetUserFieldIdx(int index, object value) {
        UserField[index] = value;
    }
    /// <summary>
    /// Replaces all user values with a new row and drops the raw bytes, which from then on are
    /// ignored.
    /// </summary>
    public void SetUserFields(object[] Values) {
        userFields = new TableFieldDataRow(Values);
        _CustomFields = null;
    }
    /// <summary>
    /// Built lazily from the raw bytes on first access, after which the bytes are discarded and the
    /// row is the only copy.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public TableFieldDataRow UserField { get { if (userFields == null) { userFields = new TableFieldDataRow(_CustomFields, this._CompanyId, CLASSID); _CustomFields = null; } return userFields; } set { userFields = value; } }


    public ProjectTask() {}
    /// <summary>
    /// The task key doubles as the entity's key string, while `KeyName` exposes the name.
    /// </summary>
    public string KeyStr
    {
        get { return _Task;  }
        set { _Task = value; }
    }
    /// <summary>
    /// Write-once: only takes a value while the company id is still zero.
    /// </summary>
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    public int RowId { get { return _RowId; } set { this._RowId = value; } }
}

}
