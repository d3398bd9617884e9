/*
 * Keeps one storage location inside a warehouse (InvWarehouse) as a child record, identified by a
 * short row number and keyed by its location string. SetMaster fills in the company and warehouse
 * from the parent. saveFields and loadFields stream the fields in a versioned binary layout:
 * version 2 adds sorting and version 3 adds packed user-defined fields. User-defined values are
 * held either as raw bytes in _CustomFields or as an unpacked TableFieldDataRow in userFields. The
 * UserField property turns the bytes into a row on first use, and the typed accessors read
 * whichever form exists.
 */
using Torlatec.Common;
using System;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class InvLocation : ITableFieldData, TorlatecChildEntity, IdKeyName
    {
        /// <summary>
        /// Returns true once a warehouse code has been set, either by SetMaster or by loading.
        /// </summary>
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Warehouse);
        }

        public Type GetMaster()
        {
            return typeof(InvWarehouse);
        }

        /// <summary>
        /// Copies the company from any master. Only an InvWarehouse master also supplies the
        /// warehouse code and resets _RowNo to 0, which marks the record as unsaved so Equals falls
        /// back to reference identity.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var Obj = MasterEntity as InvWarehouse;
            if (Obj != null)
            {
                _Warehouse = Obj._Warehouse;
                _RowNo = 0;
            }
        }

        public string KeyName
        {
            get { return _Name; }
        }

        public string PropertyOfKeyStr { get { return "Location"; } }

        public DateTime UpdatedAt { get; set; }

        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get { return null; } set { } }

        public Type BaseEntityType()
        {
            return typeof(InvLocation);
        }

        /// <summary>
        /// Records are compared by row number as soon as either side has one. For example, rows 5
        /// and 5 are equal and rows 5 and 0 are not. Two unsaved records (both 0) are equal only if
        /// they are the same instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var rec = obj as InvLocation;
            if (rec != null && (rec._RowNo != 0 || this._RowNo != 0))
                return this._RowNo == rec._RowNo;
            else
                return object.ReferenceEquals(this, obj);
        }

        /// <summary>
        /// Unsaved records all hash to 0, which still agrees with Equals because equal records
        /// always share a row number.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// Maps the client API version to a stream layout: below 68 gives 1, 68 to 76 gives 2, and
        /// 77 or above gives 3. For example, a client at 70 gets layout 2, so sorting is streamed
        /// but user fields are not.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 68)
                return 1;
            else if (ClientAPIVersion < 77)
                return 2;
            else
                return 3;
        }

        public int ClassId() { return CLASSID; }
        private TableFieldDataRow userFields;

        private int _CompanyId;
        /// <summary>
        /// RowId's setter casts to Int16, so a row id above 32767 wraps when stored here.
        /// </summary>
        private Int16 _RowNo;
        public string _Warehouse;
        public string _Location;
        public string _Name;
        public WarehouseType _UseFor;
        public int _Sorting;
        private byte[] _CustomFields;

        /// <summary>
        /// The write order is row id, warehouse, location, name, use-for byte, then sorting from
        /// version 2 and user-field bytes from version 3. It must stay in step with loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            Streaming.writeString(_Warehouse, w);
            Streaming.writeString(_Location, w);
            Streaming.writeString(_Name, w);
            w.write((byte)_UseFor);
            if (SaveVersion >= 2)
                w.writeNum(Streaming.GetValueOrDefault(_Sorting));
            // The company is taken from the writer here so that the UserFieldDef lookup just below
            // uses the writer's company.
            _CompanyId = w.CompanyId;

            // An unpacked row is re-packed against the current field definitions. With no row, or
            // when packing returns null, the stored _CustomFields bytes are written unchanged.
            var su = SaveVersion >= 3 ? userFields?.PackFieldsInStreamingManager(UserFieldDef()) : null;
            if (su != null)
            {
                w.writeBytes(su);
                su.Release();
            }
            else if (SaveVersion >= 3)
                Streaming.writeBytes(_CustomFields, w);
        }

        /// <summary>
        /// Reads fields in the same order saveFields writes them. Layouts newer than 3 are refused
        /// through VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            _Warehouse = (string)r.ReadKeyStr(typeof(InvWarehouse));
            _Location = (string)r.readStringClientOrg(_Location, 20);
            _Name = (string)r.readStringClientOrg(_Name, 40);
            _UseFor = (WarehouseType)r.readByte();
            if (SavedWithVersion >= 2)
                _Sorting = r.readNum16Null();

            if (SavedWithVersion >= 3)
            {
                // Once new bytes are read, an existing unpacked row is dropped so UserField
                // unpacks the new bytes. The row is kept only when the bytes are all null and the
                // reader is not marked for internal use.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out bool allNull);
                if (r.InternalUse || !allNull)
                    userFields = null;
            }
        }

        public object GetUserFieldIdx(int index)
        {
            // With neither a row nor bytes this returns null without creating an empty row;
            // otherwise UserField unpacks the bytes on demand.
            if (userFields == null)
                return _CustomFields == null ? null : UserField[index];
            return userFields[index];
        }
        public long GetUserFieldInt64(int index)
        {
            // When nothing is stored, a null row is passed to the shared helper rather than
            // creating an empty row; the same pattern repeats for each typed getter.
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// The name overloads resolve the index from the company's field definitions and then
        /// delegate to the index overloads.
        /// </summary>
        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }
        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }
        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }
        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// With no row and no bytes, a default value (0 here, MinValue, null, false or an empty
        /// string in the siblings) is skipped, so no empty row is created. Any other value makes
        /// UserField unpack and store it.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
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
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != null || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public int UserFieldTableId()
        {
            return CLASSID;
        }

        public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields
        {
            get
            {
                return UserFieldDef();
            }
        }

        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }
        /// <summary>
        /// The index lookup depends on _CompanyId, so the company must be set (through SetMaster,
        /// CompanyId or loading) before name-based calls.
        /// </summary>
        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }
        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }
        /// <summary>
        /// Replaces both storage forms. The bytes are cleared so that later reads and saveFields
        /// use only the new row.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Unpacks on first access and then clears the bytes, so from here on only the row
            // holds user-field values.
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }

        public int RowId { get { return _RowNo; } set { _RowNo = (Int16)value; } }

        public string KeyStr { get { return _Location; } set { _Location = value; } }
    public const int CLASSID = 133;
        public InvLocation()
        {
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set only once through this property; later assignments are
            // ignored while it is non-zero. SetMaster, saveFields and loadFields write the field
            // directly.
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
