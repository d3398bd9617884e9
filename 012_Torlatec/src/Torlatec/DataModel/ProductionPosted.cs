/*
 * Represents a posted production record with order, voucher, item, quantity and date fields, plus
 * user-defined fields and an optional embedded inventory transaction. It streams the record in a
 * binary format whose layout grows across eight versions. Version maps a client API level to a
 * format version, and saveFields and loadFields then write and read the same fields in the same
 * order, adding fields only when the version is high enough. User-defined fields live either as
 * raw bytes in _CustomFields or as a parsed TableFieldDataRow in userFields. The UserField
 * property turns the bytes into a row on first use, and the getters and setters work through
 * whichever form is present.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Torlatec.Common;
using Torlatec.DataModel;
using static Torlatec.Script.parser;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common.Attributes;
using System.Collections.Concurrent;

namespace Torlatec.DataModel
{
    public class ProductionPosted : TorlatecBaseEntity, TorlatecStreamableEntity, ITableFieldData, IRowId
    {
        public const int CLASSID = 222;
        /// <summary>
        /// Parsed user-field row; when set, it takes precedence over _CustomFields.
        /// </summary>
        TableFieldDataRow userFields;
        private int _CompanyId;
        public DateTime _Date;
        public DateTime _ProductionCreated;
        public int _LineNumber;
        public int _Lines;
        public int _OrderNumber;
        public int _JournalPostedId;
        public int _Voucher;
        public int _RelatedOrder;
        public string _BatchNumber;
        public double _Qty;
        public double _OrderTotal;
        public string _Item;
        public string _Account;
        public string _Project;
        public string _Remark;
        public string _Requisition;
        public string _Comment;
        bool _HasDoc;
        /// <summary>
        /// Raw packed user-field bytes as read from the stream; they are cleared once they are
        /// turned into a row.
        /// </summary>
        byte[] _CustomFields;
        
        /// <summary>
        /// Embedded inventory transaction, streamed after the user fields and only when it is
        /// non-null and has a nonzero line number.
        /// </summary>
        public InvTransClient Trans;

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }
        
        
        public int RowId { get { return _LineNumber; } }
        
        public Type BaseEntityType()
        {
            return typeof(ProductionPosted);
        }
        /// <summary>
        /// Two records with nonzero line numbers are equal when the numbers match. If either number
        /// is zero, only the same instance is equal, which keeps rows without a line number
        /// distinct.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = (obj as ProductionPosted);
            if (other != null && other._LineNumber != 0 && _LineNumber != 0)
                return this._LineNumber == other._LineNumber;
            return this == other;
        }
        public override int GetHashCode()
        {
            return _LineNumber;
        }
        /// <summary>
        /// Each else pairs with the nearest unmatched if, which gives these results: below 75
        /// returns 1, 75 to 76 returns 2, 77 to 83 returns 3, 84 to 89 returns 4, 90 to 91 returns
        /// 5, 92 returns 6, 93 returns 7, and 94 or more returns 8. For example, API level 80
        /// passes every test down to the one for 77, fails it, and returns 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            #pragma warning disable CS0162 // Unreachable code detected
            if (ClientAPIVersion < 94)
            if (ClientAPIVersion < 93)
            if (ClientAPIVersion < 92)
            if (ClientAPIVersion < 90)
            if (ClientAPIVersion < 84)
            if (ClientAPIVersion < 77)
                    if (ClientAPIVersion < 75)
                        return 1;
                    else return 2;
                else return 3;
            else return 4;
            else return 5;
            else return 6;
            else return 7;
            else return 8;
            #pragma warning restore CS0162 // Unreachable code detected
        }
        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_LineNumber);
            w.writeNum(_OrderNumber);
            w.writeNum(_JournalPostedId);
            w.writeNum(_Voucher);
            // Formats before 3 carry an extra placeholder value here, which loadFields reads and
            // discards.
            if (SaveVersion < 3)
                w.writeByte0();
            Streaming.writeSmallDate(_Date, w);
            w.write(_Remark);
            // From version 3 the quantity is a full double followed by the batch number, with more
            // fields nested behind versions 5, 6 and 8. Version 2 writes a plain double. Version 1
            // stores hundredths as an integer, so 2.5 is written as 250.
            if (SaveVersion >= 3)
            {
                StreamingManager.writeDouble(_Qty, w);
                w.write(_BatchNumber);
                if (SaveVersion >= 5)
                {
                    Streaming.writeSmallDate(_ProductionCreated, w);
                    Streaming.writeMoney(_OrderTotal, w);
                    w.writeNum(_Lines);
                    if (SaveVersion >= 6)
                    {
                        w.write(_Requisition);
                        if (SaveVersion >= 8)
                            w.write(_Comment);
                    }
                }
            }
            else if (SaveVersion >= 2)
                w.write(_Qty);
            else
                w.writeNum(NumberConvert.ToLong(_Qty * 100d));
            w.write(_Item);
            w.write(_Account);
            if (SaveVersion >= 4)
            {
                w.write(_Project);
                w.writeNum(_RelatedOrder);
                if (SaveVersion >= 7)
                    w.write(_HasDoc);
            }
            // The company is taken from the writer before packing, because UserFieldDef looks up
            // the field definitions by _CompanyId.
            _CompanyId = w.CompanyId;
            bool packed = false;
            // A parsed row is packed fresh, and its buffer is released after writing. If there is
            // no row, or packing yields nothing, the raw bytes are written as they are.
            if (userFields != null) {
                var Mgr = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (Mgr != null)
                {
                    w.writeBytes(Mgr);
                    Mgr.Release();
                    packed = true;
                }
            }
            if (!packed)
                Streaming.writeBytes(_CustomFields, w);
            // A flag byte says whether a transaction follows. The transaction is written at its
            // format for API level 94, the same level loadFields uses to read it.
            if (Trans != null && Trans._LineNumber != 0)
            {
                w.writeByte(1);
                var Trans_version = Trans.Version(94);
                Trans.saveFields(w, Trans_version);
            }
            else
                w.writeByte0();
        }
        
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions up to 8 are read; anything newer goes to VersionException.Exit.
            if (SavedWithVersion > 8)
                VersionException.Exit(this, SavedWithVersion);
            
            _CompanyId = r.CompanyId;
            _LineNumber = (int)r.readNum();
            _OrderNumber = (int)r.readNum();
            _JournalPostedId = (int)r.readNum();
            _Voucher = (int)r.readNum();
            // Skips the placeholder that older formats store before the date.
            if (SavedWithVersion < 3)
                r.readNum();
            _Date = Streaming.readSmallDate(r);
            _Remark = r.readString();
            if (SavedWithVersion >= 3)
            {
                _Qty = StreamingManager.readDouble(r);
                _BatchNumber = r.readString();
                if (SavedWithVersion >= 5)
                {
                    _ProductionCreated = Streaming.readSmallDate(r);
                    _OrderTotal = Streaming.readMoney(r);
                    // The line count is narrowed through short before being stored.
                    _Lines = (short)r.readNum();
                    if (SavedWithVersion >= 6)
                    {
                        _Requisition = r.readString();
                        if (SavedWithVersion >= 8)
                            _Comment = r.readString();
                    }
                }
            }
            else if (SavedWithVersion >= 2)
                _Qty = r.readDouble();
            else
                _Qty = StreamingManager.readNum(r) / 100d;
            _Item = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.InvItem));
            _Account = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Debtor));
            if (SavedWithVersion >= 4)
            {
                _Project = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project));
                _RelatedOrder = Streaming.readNum32Null(r);
                if (SavedWithVersion >= 7)
                    _HasDoc = r.readBoolean();
            }
            // A new transaction object is created on every load, even when the flag byte below
            // shows none was stored.
            Trans = new Torlatec.ClientTools.DataModel.InvTransClient();
            bool IsCustomFieldsGenerated;
            // Custom fields are read before the transaction flag, the same order saveFields writes
            // them.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out IsCustomFieldsGenerated);
            // When the reader is for internal use or the bytes were not generated, any existing
            // row is dropped, so UserField rebuilds it from the loaded bytes.
            if (r.InternalUse || !IsCustomFieldsGenerated)
                userFields = null;
            if (r.readByte() != 0)
            {
                var Trans_version = Trans.Version(94);
                Trans.loadFields(r, Trans_version);
            }
        }
        #pragma warning disable 1591 // no xml comment warnings
        
        /// <summary>
        /// Reads from the parsed row if present. Otherwise it returns null when there are no bytes,
        /// or builds the row through UserField.
        /// </summary>
        public object GetUserFieldIdx(int index) { if (userFields == null) return _CustomFields == null ? null : UserField[index]; else return userFields[index]; }
        
        /// <summary>
        /// Each typed getter passes one of three things to the shared TableFieldDataRowBase
        /// helpers: the existing row, the row built lazily through UserField, or null when neither
        /// a row nor bytes exist.
        /// </summary>
        public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }
        
        /// <summary>
        /// Name-based accessors resolve the index through GetUserFieldIndex for table 205 and the
        /// current company, then call the index overloads.
        /// </summary>
        public long GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        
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
        /// With no row and no bytes, storing the default value is skipped so that no row is built.
        /// For example, setting 0 on a fresh record leaves both fields null, while setting 5 builds
        /// a row through UserField and stores the value in it.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value != 0L || _CustomFields != null) UserField.setValue(index, value); 
        }
        /// <summary>
        /// The same rule applies to the other typed setters, which skip DateTime.MinValue, null,
        /// zero, false and null or empty strings.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value != DateTime.MinValue || _CustomFields != null) UserField.setValue(index, value); 
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value.HasValue || _CustomFields != null) UserField.setValue(index, value); 
        }
        public void SetUserFieldDouble(int index, double value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value != 0d || _CustomFields != null) UserField.setValue(index, value); 
        }
        public void SetUserFieldSingle(int index, float value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value != 0 || _CustomFields != null) UserField.setValue(index, value); 
        }
        public void SetUserFieldBoolean(int index, bool value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (value || _CustomFields != null) UserField.setValue(index, value); 
        }
        public void SetUserFieldString(int index, string value)
        { 
            if (userFields != null) userFields.setValue(index, value); 
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null) UserField.setValue(index, value); 
        }
        public int UserFieldTableId() { return 205; }
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
        /// <summary>
        /// Field definitions come from the company and table id 205, the same id that
        /// UserFieldTableId reports.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, 205); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, 205, Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, 205, UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, 205, UserField, Name, value); }
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replaces the user fields with a row built from the given values and drops the raw bytes,
        /// so saveFields packs the new row instead.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); _CustomFields = null; }
        [JsonIgnore]
        public TableFieldDataRow UserField 
        { 
            // On first access the raw bytes are parsed into a row and then cleared, so the row
            // becomes the only copy; later calls return it directly.
            get
            {
                if (userFields != null) return userFields;
                userFields = new TableFieldDataRow(_CustomFields, _CompanyId, 205);
                _CustomFields = null;
                return userFields; 
            }
            
            set 
            { 
                userFields = value; 
            } 
        }
        #pragma warning restore 1591 // xml comments
         
        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set here only once, while it is zero; loadFields, saveFields and
            // SetMaster assign the field directly.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public bool HasDocs { get => _HasDoc; set { _HasDoc = value; } }
        /// <summary>
        /// Installs raw bytes and drops any parsed row, the reverse of SetUserFields, so the
        /// getters and saveFields use the new bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }
    }
}
