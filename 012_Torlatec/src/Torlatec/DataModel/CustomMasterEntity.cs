/*
 * Models rows of company-defined user tables and their link to a table header, a company and an
 * optional master record. Each row keeps its custom field values either as raw bytes or as a
 * decoded TableFieldDataRow; UserField decodes the bytes on first use and then drops them, and the
 * typed getters and setters work through whichever form is present. SetMaster, _setTableNo and
 * FindTableNo work out the table number, plus either the master's CLR type or its master table id,
 * from the company's list of user table headers. TableData adds a key, a name, attachment flags
 * and a versioned binary format. That format links consecutive records through the writer's or
 * reader's clientParm, so saveFields and loadFields must handle records in the same order.
 * TableDataWithKey exposes the key and name as IdKeyName properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools;
using Torlatec.Common.User;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Base for user-table rows. The master is identified either by a CLR type in _MasterType or,
    /// when the header names a master table but yields no type, by that table's header row id in
    /// _MasterTableId. In both cases _MasterRow holds the master record's row id.
    /// </summary>
    public abstract class BaseUserTable : ITableFieldData, IRowId, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Through CompanyId this is set only while it is zero, but saveFields and loadFields
        /// overwrite it directly from the writer or reader.
        /// </summary>
        public int _CompanyId;
        protected int _MasterRow;
        protected System.Type _MasterType;
        protected int _MasterTableId;
        protected int _RowId;
        /// <summary>
        /// Header row id of the user table this row belongs to; zero means it is not resolved yet.
        /// </summary>
        protected int _TableNo;
        /// <summary>
        /// Undecoded custom field bytes; set to null once UserField decodes them into userFields.
        /// </summary>
        protected byte[] _CustomFields;
        /// <summary>
        /// Decoded custom field values; when non-null they take precedence over _CustomFields in
        /// every getter and setter.
        /// </summary>
        protected TableFieldDataRow userFields;

        /// <summary>
        /// True when a table is known directly or can still be resolved from UserTableId or
        /// UserDefinedId.
        /// </summary>
        public bool MasterIsSet()
        {
            return (_TableNo != 0 || UserTableId != 0 || UserDefinedId != 0);
        }

        public Type GetMaster() { return typeof(TableHeader); }
        /// <summary>
        /// Copies the company from the master and resets _RowId to zero for each recognised master
        /// kind. A header sets the table. A TableData master sets only the master row, because it
        /// is tested before the IRowId branch that would also record its type. A Company sets
        /// neither master row nor type.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity == null)
                return;
            _CompanyId = MasterEntity.CompanyId;

            if (MasterEntity is TableHeader header)
            {
                _TableNo = header.RowId;
                _RowId = 0;
                // The master is resolved only when the header names a master table and no type is
                // known yet; the lookup by name runs only if the header yields no type.
                if (header._MasterTable != null && MasterType == null)
                {
                    SetMasterType(header);
                    if (_MasterType == null)
                    {
                        var UserTables = Company.Get(_CompanyId)?.UserTables;
                        if (UserTables != null)
                            SetMasterTableId(UserTables, header);
                    }
                }
            }
            else
            {
                if (MasterEntity is TableData table)
                {
                    _MasterRow = table._RowId;
                    _RowId = 0;
                }
                else if (MasterEntity is Company)
                {
                    _RowId = 0;
                }
                else if (MasterEntity is IRowId idvalue)
                {
                    _MasterType = MasterEntity.BaseEntityType();
                    _MasterRow = idvalue.RowId;
                    _RowId = 0;
                }
                else if (MasterEntity is IdKey idKeyvalue)
                {
                    _MasterType = MasterEntity.BaseEntityType();
                    _MasterRow = idKeyvalue.RowId;
                    _RowId = 0;
                }
            }

            // Falls back to UserTableId and UserDefinedId when the master did not supply a table.
            if (_TableNo == 0)
                _setTableNo();
        }

        /// <summary>
        /// _TableNo starts as UserTableId. When a derived class reports a nonzero UserDefinedId,
        /// the first company user table with a matching _UserDefinedId replaces it; otherwise
        /// UserTableId stays. Returns the user-defined id rather than the table number, so
        /// saveFields can flag and append it; zero means none.
        /// </summary>
        protected int _setTableNo()
        {
            _TableNo = UserTableId;
            var defTableId = UserDefinedId;
            if (defTableId != 0)
            {
                var UserTables = Company.Get(_CompanyId)?.UserTables;
                if (UserTables != null)
                    foreach (var rec in UserTables)
                        if (rec._UserDefinedId == defTableId)
                        {
                            _TableNo = rec.RowId;
                            break;
                        }
            }
            return defTableId;
        }

        /// <summary>
        /// Sets _MasterTableId to the row id of the first header whose _Name equals
        /// hdr._MasterTable; with no match the previous value is kept.
        /// </summary>
        protected void SetMasterTableId(List<TableHeader> UserTables, TableHeader hdr)
        {
            foreach (var table in UserTables)
                if (table._Name == hdr._MasterTable)
                {
                    _MasterTableId = table.RowId;
                    break;
                }
        }

        /// <summary>
        /// Resolves the master for a row whose table number is known but whose master type and
        /// master table id are both unset, using the header with that row id. Does nothing if the
        /// company's tables or that header are not found.
        /// </summary>
        protected void FindTableNo()
        {
            if (_TableNo != 0 && MasterType == null && MasterTableId == 0)
            {
                var UserTables = Company.Get(_CompanyId)?.UserTables;
                if (UserTables != null)
                {
                    var found = UserTables.Where(rec => rec.RowId == _TableNo).FirstOrDefault();
                    if (found != null && found._MasterTable != null)
                    {
                        SetMasterType(found);
                        if (_MasterType == null)
                            SetMasterTableId(UserTables, found);
                    }
                }
            }
        }

        /// <summary>
        /// Rows where either side has a nonzero row id are equal when row id and table number both
        /// match. Two rows with row id zero are equal only if they are the same instance, and any
        /// argument that is not a BaseUserTable compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var mastertable = obj as BaseUserTable;
            if (mastertable != null)
            {
                if (mastertable._RowId != 0 || _RowId != 0)
                    return _RowId == mastertable._RowId && _TableNo == mastertable._TableNo;
            }
            return this == mastertable;
        }

        /// <summary>
        /// Consistent with Equals, since equal saved rows share row and table. Example: row 5 in
        /// table 3 gives 5 * 4 = 20, and every row with row id 0 hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId * (_TableNo + 1);
        }

        /// <summary>
        /// User table class ids are offset by 65536, so table 12 gives 65548.
        /// </summary>
        public static int GetClassIdSpecial(int _TableNo) { return 65536 + _TableNo; }

        public int GetClassIdSpecial() { return GetClassIdSpecial(_TableNo); }
        protected void SetMasterType(TableHeader hdr)
        {
            _MasterType = hdr.GetMasterType();
        }
        /// <summary>
        /// Derived classes can override this to bind a fixed table; the base returns the stored
        /// number.
        /// </summary>
        public virtual int UserTableId { get { return _TableNo; } }
        public virtual int UserDefinedId { get { return 0; } }

        /// <summary>
        /// CompanyId and UserTableId are virtual, so any derived overrides run here, before the
        /// derived constructor body.
        /// </summary>
        public BaseUserTable()
        {
            _CompanyId = CompanyId;
            _TableNo = UserTableId;
        }

        public BaseUserTable(int TableId)
        {
            _CompanyId = CompanyId;
            _TableNo = TableId;
        }

        /// <summary>
        /// The setter takes effect only while the company is still zero; later assignments are
        /// ignored.
        /// </summary>
        public virtual int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int MasterRow { get { return _MasterRow; } }

        public void SetMasterRow(int _MasterRow) { this._MasterRow = _MasterRow; }
        public virtual System.Type MasterType { get { return _MasterType; } }

        public virtual int MasterTableId { get { return _MasterTableId; } }
        [Key]
        public int RowId
        {
            get
            {
                return _RowId;
            }
            set
            {
                _RowId = value;
            }
        }
        public int TableNo { get { return _TableNo; } }
        public void SetTableNo(int _TableNo) { this._TableNo = _TableNo; }

        /// <summary>
        /// Drops any decoded row so the next read decodes the new bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

        /// <summary>
        /// Returns null without allocating when there are neither decoded values nor bytes;
        /// otherwise UserField decodes the bytes on first use.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields != null)
                    return UserField[index];
                else
                    return null;
            }
            else
                return userFields[index];
        }

        /// <summary>
        /// Typed getters pass the decoded row, decoding the bytes first if they exist, or null when
        /// the row has no field data, so reading an empty row allocates nothing.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public System.Nullable<DateTime> GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public Double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public Single GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public Boolean GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index); }

        public String GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index); }

        /// <summary>
        /// The name-based accessors look up the field index through GetUserFieldIndex on every call
        /// and then delegate to the index-based versions.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public System.Nullable<DateTime> GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public Double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public Single GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public Boolean GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }

        public String GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }

        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, System.Nullable<DateTime> value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, Double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, Single value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, Boolean value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }

        public void SetUserFieldString(string Name, String value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

        /// <summary>
        /// Setters write to the decoded row when it exists. Otherwise they create one only when the
        /// value differs from the type's default or there are bytes to decode, so setting 0 on a
        /// row without field data leaves it empty. The setters below follow the same rule with
        /// DateTime.MinValue, null, false and an empty string.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, System.Nullable<DateTime> value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, Double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, Single value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }


        public void SetUserFieldBoolean(int index, Boolean value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, String value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Uses the same 65536 offset as GetClassIdSpecial, but takes UserTableId while _TableNo is
        /// still zero. This id keys the field definitions and index lookups below.
        /// </summary>
        public int UserFieldTableId()
        {
            if (_TableNo == 0)
                return UserTableId + 65536;
            return _TableNo + 65536;
        }

        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields
        {
            get { return UserFieldDef(); }
        }

        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, UserFieldTableId());
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, UserFieldTableId(), Name);
        }

        /// <summary>
        /// Name-based generic access always goes through UserField, so even a read leaves
        /// userFields populated.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, UserFieldTableId(), UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, UserFieldTableId(), UserField, Name, value);
        }

        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        /// <summary>
        /// Treats the string field at index as a key and resolves it to a record in user table
        /// TableId.
        /// </summary>
        public IdKey FieldUserMasterRef(int index, int TableId)
        {
            var key = GetUserFieldString(index);
            return ClientHelper.GetRefUserTable(_CompanyId, TableId, key);
        }

        /// <summary>
        /// Like FieldUserMasterRef, but looks the key up among records of RefType.
        /// </summary>
        public IdKey FieldMasterRef(int index, Type RefType)
        {
            var key = GetUserFieldString(index);
            return ClientHelper.GetRefForceLoad(_CompanyId, RefType, key);
        }

        /// <summary>
        /// Replaces the decoded values outright and discards the raw bytes, so the old bytes can
        /// never be decoded over the new values.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Decodes _CustomFields lazily using this row's company and field table id, then
            // clears the bytes so the decoded row is the only copy. The setter replaces the row
            // without touching any bytes.
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, UserFieldTableId());
                    _CustomFields = null;
                }
                return userFields;
            }
            set { userFields = value; }
        }

        [Display(Name = "MasterKey", ResourceType = typeof(TableHeaderClientText))]
        public string MasterKey
        {
            // Returns the master record's key string, or null when there is no master row.
            get
            {
                return (_MasterRow == 0) ? null : GetMasterRef()?.KeyStr;
            }
            // A blank value clears the master. Any other value is looked up by MasterType or, when
            // there is no type, in the user table cache for MasterTableId. An unknown key, for
            // example "A1" with no matching record, leaves _MasterRow unchanged.
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    IdKey masterRef;
                    var masterType = MasterType;
                    if (masterType != null)
                        masterRef = ClientHelper.GetRecord(_CompanyId, masterType, value) as IdKey;
                    else
                        masterRef = Company.Get(_CompanyId)?.GetUserTableCache(MasterTableId)?.Get(value);
                    if (masterRef != null)
                        _MasterRow = masterRef.RowId;
                }
                else
                    _MasterRow = 0;
            }
        }

        [Display(Name = "MasterName", ResourceType = typeof(TableHeaderClientText))]
        [NoSQL]
        public string MasterName
        {
            get
            {
                return (_MasterRow == 0) ? null : GetMasterRef()?.KeyName;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public TorlatecBaseEntity MasterRef
        {
            // With no master row, an empty record of the master type is returned only when
            // ClientHelper.ReturnEmptyRecord is set and the type is known; otherwise the result is
            // null.
            get
            {
                if (_MasterRow != 0)
                    return (TorlatecBaseEntity)GetMasterRef();
                else if (ClientHelper.ReturnEmptyRecord)
                {
                    var masterType = MasterType;
                    if (masterType != null)
                        return ClientHelper.GetEmptyRowType(_CompanyId, masterType) as TorlatecBaseEntity;
                }
                return null;
            }
        }

        /// <summary>
        /// Loads the master by _MasterRow, by type when known and otherwise by master table id.
        /// </summary>
        private IdKey GetMasterRef()
        {
            IdKey masterRef;
            var masterType = MasterType;
            if (masterType != null)
                masterRef = ClientHelper.GetRefForceLoad(_CompanyId, masterType, _MasterRow);
            else
                masterRef = ClientHelper.GetRefForceLoad(_CompanyId, MasterTableId, _MasterRow);
            return masterRef;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields
        {
            get { return this; }
        }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef
        {
            get { return Global.CompanyRef(_CompanyId); }
        }

    }

    /// <summary>
    /// Concrete user-table row with its own key string, key name and attachment flags, and the
    /// versioned binary format for these rows.
    /// </summary>
    public class TableData : BaseUserTable, TorlatecChildEntity, ITableFieldData
    {
        public const int CLASSID = 61;
        /// <summary>
        /// Bit 1 marks notes and bit 2 documents; the flags are written only for save version 3 and
        /// later.
        /// </summary>
        protected byte AttachmentFlags;
        public string _KeyStr;
        public string _KeyName;
        /// <summary>
        /// Returns the field table id for a master. A TableData, or class id 400 cast to
        /// TableTrans, gives its offset user field table id. Class id 64, cast to TableHeader,
        /// gives ClassIdForTableData. Any other master gives its own class id.
        /// </summary>
        public static int GetTableId(TorlatecBaseEntity MasterEntity)
        {
            var cid = MasterEntity.ClassId();
            if (cid == TableData.CLASSID)
                return ((TableData)MasterEntity).UserFieldTableId();
            if (cid == 400)
                return ((TableTrans)MasterEntity).UserFieldTableId();
            if (cid == 64)
                return ((TableHeader)MasterEntity).ClassIdForTableData();
            return cid;
        }

        public Type BaseEntityType()
        {
            return typeof(TableData);
        }

        /// <summary>
        /// A client API below 70 saves version 1, 70 to 77 saves version 2, and 78 and up saves
        /// version 3; for example, 75 gives 2.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return ClientAPIVersion < 78 ? ClientAPIVersion < 70 ? 1 : 2 : 3;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Flag bits in streaming: 8 means a table number follows, 1 a master row, 16 a key string,
        /// 32 a key name and 64 attachment flags. Bit 4 means a user-defined id is appended after
        /// them. The writer's clientParm holds the previously written record; when this row's table
        /// matches it, or can be taken from it, the table number is left out.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int streaming;
            var t = w.clientParm as TableData;
            int defTableId = 0;
            // First record on this writer: the table number is always written, after being
            // resolved if unknown, and a nonzero user-defined id sets bit 4.
            if (t == null)
            {
                streaming = 8;
                _CompanyId = w.CompanyId;
                if (_TableNo == 0)
                {
                    defTableId = _setTableNo();
                    if (defTableId != 0)
                        streaming |= 4;
                }
            }
            else if (t._TableNo != _TableNo)
            {
                // When this row's table is unknown it adopts the previous record's table, which is
                // also what loadFields will assume since no number is written.
                if (_TableNo == 0)
                {
                    _TableNo = t._TableNo;
                    streaming = 0;
                }
                else
                    streaming = 8;
            }
            else
                streaming = 0;

            if (_KeyStr != null)
                streaming |= 16;
            // The master row is written only when Streaming.GetValueOrDefault yields a nonzero
            // value for it.
            if (Streaming.GetValueOrDefault(_MasterRow) != 0)
                streaming |= 1;
            if (_KeyName != null)
                streaming |= 32;
            if (AttachmentFlags != 0 && SaveVersion >= 3)
                streaming |= 64;

            // Version 1 readers take the table number before the row id.
            if (SaveVersion == 1)
                w.writeNum(_TableNo);
            w.writeNum(_RowId);
            w.write((byte)streaming);
            if ((streaming & 8) != 0)
                w.writeNum(_TableNo);
            if ((streaming & 1) != 0)
                w.writeNum(_MasterRow);
            if ((streaming & 16) != 0)
                w.writeNotNullStr(_KeyStr);
            if ((streaming & 32) != 0)
                w.writeNotNullStr(_KeyName);
            if ((streaming & 64) != 0)
                w.write(AttachmentFlags);
            // Set before the field bytes so the next record compares against this one; loadFields
            // updates its clientParm at the same point.
            w.clientParm = this;
            if (defTableId != 0)
                w.writeNum(defTableId);

            // The company must come from the writer before UserFieldDef, which looks up
            // definitions by company.
            _CompanyId = w.CompanyId;
            // Decoded values are repacked against the current field definitions, and a single zero
            // byte is written when packing yields nothing. Otherwise the raw bytes are written
            // through Streaming.writeBytes.
            if (userFields != null)
            {
                var strm = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (strm != null)
                {
                    w.writeBytes(strm);
                    strm.Release();
                }
                else
                    w.writeByte0();
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }

        /// <summary>
        /// Must read fields in the exact order saveFields wrote them, following the same preceding
        /// records on the reader. Versions above 3 are rejected through VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            if (SavedWithVersion == 1)
                _TableNo = (int)r.readNum();
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            byte streaming = r.readByte();
            if ((streaming & 8) != 0)
                _TableNo = (int)r.readNum();
            // When no table number was written, the record read just before this one, if any,
            // supplies the table and the resolved master type and master table.
            var t = r.clientParm as TableData;
            if (t != null && (streaming & 8) == 0)
            {
                _TableNo = t._TableNo;
                _MasterType = t._MasterType;
                _MasterTableId = t._MasterTableId;
            }
            else
                FindTableNo();
            if ((streaming & 1) != 0)
                _MasterRow = Streaming.readNum32Null(r);
            if ((streaming & 16) != 0)
                _KeyStr = Streaming.readString(r, 20);
            if ((streaming & 32) != 0)
                _KeyName = Streaming.readString(r, 100);
            if ((streaming & 64) != 0)
                AttachmentFlags = r.readByte();
            // Bit 4 carries the user-defined id appended by saveFields; it is read only to step
            // past it.
            if ((streaming & 4) != 0)
                r.readNum();

            r.clientParm = this;
            bool isMarked;
            // The previous buffer is passed in. Decoded values are discarded for internal reads or
            // when the read is not marked; otherwise an earlier decoded row stays and takes
            // precedence over these bytes.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out isMarked);
            if (r.InternalUse || !isMarked)
                userFields = null;

        }

        public void SetPrimaryKey(int index, string value)
        {
            _KeyStr = value;
        }

        /// <summary>
        /// The index is ignored. Without a stored key, the row id's string form is used, for
        /// example "42" for row 42.
        /// </summary>
        public string GetPrimaryKey(int index)
        {
            return (_KeyStr != null) ? _KeyStr : NumberConvert.ToStringNull(_RowId);
        }

        public void SetPrimaryName(int index, string value)
        {
            _KeyName = value;
        }

        public string GetPrimaryName(int index)
        {
            return _KeyName;
        }

        public bool HasNotes
        {
            get
            {
                return (AttachmentFlags & 1) != 0;
            }
            // Clears bit 1, then sets it from value, leaving bit 2 alone; flags 3 set to false
            // become 2.
            set
            {
                AttachmentFlags = (byte)(AttachmentFlags & ~1 | (value ? 1 : 0));
            }
        }

        public bool HasDocs
        {
            get
            {
                return (AttachmentFlags & 2) != 0;
            }
            // Clears bit 2, then sets it from value, leaving bit 1 alone; flags 3 set to false
            // become 1.
            set
            {
                AttachmentFlags = (byte)(AttachmentFlags & ~2 | (value ? 2 : 0));
            }
        }

        public TableData() : base()
        {
        }

        public TableData(int TableId) : base(TableId)
        {
        }

    }

    /// <summary>
    /// Exposes TableData's key string and name as IdKeyName properties; KeyStr falls back to the
    /// row id just as GetPrimaryKey does.
    /// </summary>
    public class TableDataWithKey : TableData, IdKeyName
    {
        public string KeyStr
        {
            get
            {
                return (_KeyStr != null) ? _KeyStr : NumberConvert.ToStringNull(_RowId);
            }
            set
            {
                _KeyStr = value;
            }
        }
        public string KeyName
        {
            get
            {
                return _KeyName;
            }
            set
            {
                _KeyName = value;
            }
        }
        public TableDataWithKey(int TableId) : base(TableId) { }

        /// <summary>
        /// Names the property that holds the key string.
        /// </summary>
        public string PropertyOfKeyStr { get { return "KeyStr"; } }

        public DateTime UpdatedAt { get; set; }
        public object Attachment { get; set; }

        public TableDataWithKey() { }
    }

}
