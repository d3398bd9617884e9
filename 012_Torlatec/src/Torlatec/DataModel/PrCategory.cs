/*
 * Holds one category record: its key, names, linked item and accounts, type, unit, prices and sort
 * order, plus a 16-bit flag word that bool and enum properties read and write bit by bit.
 * saveFields and loadFields stream the fields in one fixed order, and the format version that
 * Version picks decides which fields are included. loadFields also takes earlier values and the
 * user-field row from a cached record with the same company and row number. User fields live
 * either as raw bytes in _CustomFields or as a TableFieldDataRow in userFields, which UserField
 * builds on demand. Reads prefer the row, and saving packs the row when there is one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class PrCategory : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 94;

        /// <summary>
        /// Parsed user-field row. It stays null until UserField or SetUserFields creates it, and
        /// loadFields resets it to null unless it reuses the cached record's row.
        /// </summary>
        private TableFieldDataRow userFields;
        private int _CompanyId;
        private Int16 _RowNo;

        public string _Number;
        public string _Name;
        public string _Sum;
        public string _Item;
        public string _Account;
        public string _OffsetAccount;
        public CategoryType _CatType;
        public ItemUnit _Unit;
        private Int16 _Flags;
        public double _CostPrice;
        public double _SalesPrice;
        public Int16 _Sorting;

        /// <summary>
        /// Raw user-field bytes as last loaded. UserField builds userFields from them on demand,
        /// and saveFields writes them back as they are when no row was built.
        /// </summary>
        private byte[] _CustomFields;


        /// <summary>
        /// Takes the company from the master record and resets the row number to 0. A null master
        /// leaves both untouched.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId;
                _RowNo = 0;
            }
        }


        /// <summary>
        /// The key is held as a 16-bit row number, so the setter narrows the int to Int16.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (Int16)value; } }
        /// <summary>
        /// Gets or sets the the key of the record, when the key is a string
        /// </summary>
        public string KeyStr { get { return _Number; } set { _Number = value; } }
        /// <summary>
        /// Gets the name of the key of the record, when the key is a string
        /// </summary>
        public string KeyName { get { return _Name;} }
        /// <summary>
        /// Gets the name of the property, when the key is a string
        /// </summary>
        public string PropertyOfKeyStr { get { return "Number"; } }

        public DateTime UpdatedAt { get; set; }
   
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// The result depends on the declaration order of CategoryType: each type after Revenue
        /// counts as a cost, except Header.
        /// </summary>
        public bool _IsCost { get { return _CatType > CategoryType.Revenue && _CatType != CategoryType.Header; } }

        public CostRecognitionType _CostRecognition {
            // Bit 0 of _Flags. The setter keeps only the low bit of the value, so an enum value of
            // 2 would be stored as 0.
            get { return (CostRecognitionType)(_Flags & 1); }
            set { _Flags = (Int16)((_Flags & ~1) | ((int)value & 1)); }
        }

        public RevenueRecognitionType _RevenueRecognition {
            // Bits 2–3 of _Flags. For example, setting value 2 clears both bits and ORs in (2 & 3)
            // << 2 = 8. With _Flags = 13, the getter returns (13 >> 2) & 3 = 3.
            get { return (RevenueRecognitionType)((_Flags >> 2) & 0x3); }
            set { _Flags = (Int16)((_Flags & ~(0x3 << 2)) | (((int)value & 0x3) << 2)); }
        }

        public bool _CanAggregate {
            // An inverted bit: a clear bit 16 means true, so a zeroed flag word reads as
            // aggregatable. _AggregateCategory, _Invoiceable and _ProjectOrder follow the same
            // rule.
            get { return (_Flags & 16) == 0; }
            set { _Flags = (Int16)((_Flags & ~16) | (value ? 0 : 16)); }
        }

        public bool _Default {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (Int16)((_Flags & ~32) | (value ? 32 : 0)); }
        }

        public bool _Summation {
            get { return (_Flags & 64) != 0; }
            set { _Flags = (Int16)((_Flags & ~64) | (value ? 64 : 0)); }
        }

        public bool _AggregatePayroll {
            get { return (_Flags & 128) != 0; }
            set { _Flags = (Int16)((_Flags & ~128) | (value ? 128 : 0)); }
        }

        public bool _AggregateItem {
            get { return (_Flags & 256) != 0; }
            set { _Flags = (Int16)((_Flags & ~256) | (value ? 256 : 0)); }
        }

        public bool _AggregateEmployee {
            get { return (_Flags & 512) != 0; }
            set { _Flags = (Int16)((_Flags & ~512) | (value ? 512 : 0)); }
        }

        public bool _AggregateCategory {
            get { return (_Flags & 1024) == 0; }
            set { _Flags = (Int16)((_Flags & ~1024) | (value ? 0 : 1024)); }
        }

        /// <summary>
        /// True if any of the payroll, item or employee aggregation bits (128, 256, 512) is set.
        /// </summary>
        public bool _AutoAggregateAny { get { return (_Flags & (128 + 256 + 512)) != 0; } }

        public bool _Invoiceable {
            get { return (_Flags & 4096) == 0; }
            set { _Flags = (Int16)((_Flags & ~4096) | (value ? 0 : 4096)); }
        }

        public bool _Forward {
            get { return (_Flags & 8192) != 0; }
            set { _Flags = (Int16)((_Flags & ~8192) | (value ? 8192 : 0)); }
        }

        public bool _ProjectOrder {
            get { return (_Flags & 16384) == 0; }
            set { _Flags = (Int16)((_Flags & ~16384) | (value ? 0 : 16384)); }
        }

        public System.Type BaseEntityType() { return typeof(PrCategory); }

        /// <summary>
        /// When either record has a nonzero row number, equality compares only row numbers. When
        /// both are 0, only the same instance is equal.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            var o = obj as PrCategory;
            if (o != null) {
                if (o._RowNo != 0 || _RowNo != 0)
                    return _RowNo == o._RowNo;
            }
            return (Object)this == (Object)o;
        }
        public override int GetHashCode()
        {
            // Matches Equals: equal row numbers give equal hashes, and every unsaved record with
            // row 0 hashes to 0.
            return (int)_RowNo;
        }

        /// <summary>
        /// Maps a client API version to the stream format written for it. For example, 70 passes
        /// the &lt; 90, &lt; 80 and &lt; 78 checks but fails &lt; 68, so it returns 5; 66 returns
        /// 3; 67 returns 4. The result range 2–8 is the same range loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion) {
            if (ClientAPIVersion < 90)  {
                if (ClientAPIVersion < 80) {
                    if (ClientAPIVersion < 78) {
                        if (ClientAPIVersion < 68) {
                            if (ClientAPIVersion < 67) {
                                if (ClientAPIVersion < 65) {
                                    return 2;
                                } else {
                                    return 3;
                                }
                            }
                            return 4;
                        }
                        return 5;
                    }
                    return 6;
                }
                return 7;
            }
            return 8;
        }

        public int ClassId() { return CLASSID; }

        /// <summary>
        /// The write order must match the read order in loadFields exactly. Any field added or
        /// moved needs matching changes in both methods and a new branch in Version.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Number);
            w.write(_Name);
            w.write(_Sum);
            // Formats below 6 write only the low byte of _Flags, so bits from 256 upward are not
            // kept in those formats.
            if (SaveVersion >= 6)
                StreamingManager.writeShortId(_Flags, w);
            else
                w.writeByte((byte)_Flags);
            w.writeByte((byte)_CatType);
            Streaming.writeString(_Item, w);
            Streaming.writeString(_Account, w);
            Streaming.writeString(_OffsetAccount, w);
            w.writeByte((byte)_Unit);
            // Prices are written only from format 5, and sort order and user fields only from
            // format 7. This matches the same version checks in loadFields.
            if (SaveVersion >= 5) {
                Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
                Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
            }
            if (SaveVersion >= 7) {
                w.writeNum(Streaming.GetValueOrDefault(_Sorting));

                // Takes the company from the writer before packing, because UserFieldDef looks up
                // field definitions by _CompanyId.
                _CompanyId = w.CompanyId;
               if (userFields != null) {
                   // A built row is packed against the current field definitions and released
                   // after writing. If packing yields null, a single zero byte is written instead.
                   var bytes = userFields.PackFieldsInStreamingManager(UserFieldDef());
                   if (bytes != null) {
                       w.writeBytes(bytes);
                       bytes.Release();
                   }
                   else
                       w.writeByte0();
               }
               else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }


        /// <summary>
        /// Reads fields in the same order saveFields wrote them. Fields missing from older formats
        /// keep whatever value this object already held.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Formats outside 2–8 are rejected through VersionException.Exit before anything is
            // read.
            if (SavedWithVersion < 2 || SavedWithVersion > 8)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);

            // Falls back to this object when the cache has no record for the row, so the reads
            // always have a previous record to pass along.
            var prev = (PrCategory)Company.GetRecordFromCache(_CompanyId, typeof(PrCategory), _RowNo ) ?? this;

            _Number = Streaming.readString(r, prev._Number, 20);
            _Name = Streaming.readString(r, prev._Name, 40);
            _Sum = Streaming.readString(r, prev._Sum, 50);
            if (SavedWithVersion >= 6)
                _Flags = StreamingManager.readShortId(r);
            else
                _Flags = r.readByte();
            _CatType = (CategoryType)r.readByte();
            _Item = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.InvItem));
            _Account = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.GLAccount));
            _Unit = (ItemUnit)r.readByte();
            if (SavedWithVersion >= 5) {
                _CostPrice = Streaming.readMoney32Null(r);
                _SalesPrice = Streaming.readMoney32Null(r);
            }
            if (SavedWithVersion >= 7) {
                _Sorting = Streaming.readNum16Null(r);
                bool isSet;
                // The cached record's parsed row is kept only when isSet is true and the reader is
                // not for internal use. Otherwise userFields is cleared so that UserField rebuilds
                // it from the bytes just read.
                _CustomFields = Streaming.readBytes(prev._CustomFields, r, out isSet);
                if (isSet && !r.InternalUse)
                    userFields = prev.userFields;
                else
                    userFields = null;
            }
        }

#region "UserFields"
        /// <summary>
        /// Prefers the parsed row. If only bytes exist, UserField builds and caches the row first.
        /// With neither, the result is null.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];
            else if (_CustomFields != null)
                return UserField[index];
            else
                return null;
        }

        public long GetUserFieldInt64(int index)
        {
            // Passes null to the helper when no user fields exist, rather than creating an empty
            // row.
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getInt64(data, index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getDateTime(data, index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getDateTimeNull(data, index);
        }

        public double GetUserFieldDouble(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getDouble(data, index);
        }

        public float GetUserFieldSingle(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getSingle(data, index);
        }

        public bool GetUserFieldBoolean(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getBoolean(data, index);
        }

        public string GetUserFieldString(int index)
        {
            var data = userFields ?? (_CustomFields != null ? UserField : null);
            return TableFieldDataRowBase._getString(data, index);
        }

        /// <summary>
        /// Each name-based overload resolves the name to an index through the company's field
        /// definitions for CLASSID on every call, then delegates to the index overload.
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
        /// With no row and no bytes, writing the default value (0 here; MinValue, null, false or
        /// empty string in the other setters) is skipped, so no empty row is created. Any other
        /// value makes UserField build a row first.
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
        
        public int UserFieldTableId() { return CLASSID; }
        
        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields {
            get {
                return this.UserFieldDef();
            }
        }

        /// <summary>
        /// Field definitions depend on _CompanyId, so they are empty or wrong until the company is
        /// set.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }

        public int GetUserFieldIndex(string Name)  { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }

        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
        
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }

        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }

        /// <summary>
        /// Replaces the row outright. _CustomFields stays, but reads and saves use the new row.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); }

        [JsonIgnore]
        public TableFieldDataRow UserField {
            get {
                // Builds the row from _CustomFields and the company once, then returns the same
                // instance on later calls.
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set { userFields = value; }
        }
#endregion
        public PrCategory()
        {
        }
        /// <summary>
        /// Only the first nonzero assignment takes effect. SetMaster, saveFields and loadFields
        /// change _CompanyId directly.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
