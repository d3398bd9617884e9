/*
 * Defines three child entities for serial or batch tracking of items. InvSerieBatch holds one
 * serial or batch row with its item, warehouse, location, quantities, dates, cost price and
 * company-defined user fields. InvSerieBatchOpen links an item to a batch row id, and
 * InvSerieBatchStorage holds a quantity of a batch at a warehouse and location. Each type gets its
 * key from a master entity in SetMaster, compares by those key fields, and writes and reads itself
 * with saveFields and loadFields in one fixed field order per format version. InvSerieBatch keeps
 * its user fields either as packed bytes or as an unpacked row, and converts them on demand.
 */
using Torlatec.Common;
using System.Collections.Generic;
using Newtonsoft.Json;
using Torlatec.Common.Utility;
using ZenmeTor.System;
using static Torlatec.Script.parser;
using System;
using System.Collections;
namespace Torlatec.DataModel
{
    public class InvSerieBatch : TorlatecChildEntity, ITableFieldData, IRowId
    {
		public const int CLASSID = 148;
        #region Constructor
        public InvSerieBatch(): base() {}
        /// <summary>
        /// The unpacked user-field row. The code keeps either this or _CustomFields populated, and
        /// the UserField property turns the bytes into this row when first accessed.
        /// </summary>
        TableFieldDataRow userFields;
        #endregion
        #region Properties
        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            // Write-once: only the first non-zero assignment takes effect.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        int _RowId;
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public byte _Flags;
        public string _Item;
        public string _Warehouse;
        public string _Location;
        public DateTime _Date;
        public DateTime _Expire;
        public string _Number;
        public string _Comment;
        public double _Qty;
        public double _QtySold;
        public double _QtyInitial;
        public double _CostPrice;
        public double _QtyMarked;
        /// <summary>
        /// Determines whether the set master described by Key properties has a value
        /// </summary>
        /// <returns>returns true if master is set. returns false if master is missing or null</returns>
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Item);
        }

        public Type GetMaster()
        {
            return typeof(InvItem);
        }

        /// <summary>
        /// The company is copied from any master. For an item, order line or open-batch master the
        /// item key is taken and RowId is reset to 0; any other master type leaves the item and row
        /// id as they were.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            this._CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is InvItem im) {
                this._Item = im._Item;
                this._RowId = 0;
            } else if (MasterEntity is DCOrderLine ln) {
                this._Item = ln._Item;
                this._RowId = 0;
            } else if (MasterEntity is InvSerieBatchOpen op) {
                this._Item = op._Item;
                this._RowId = 0;
            }
        }

        public Type BaseEntityType()
        {
            return typeof(InvSerieBatch);
        }

        public override bool Equals(object obj)
        {
            // When the other record has an item, equality uses the four key fields RowId, item,
            // warehouse and location; without an item, only the same instance is equal.
            if (obj is InvSerieBatch rec && Streaming.HasValue(rec._Item))
                return this._RowId == rec._RowId && this._Item == rec._Item && this._Warehouse == rec._Warehouse && this._Location == rec._Location;
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            // Combines the hashes of the same four fields that Equals compares, so records that
            // are equal get equal hash codes.
            return Util.GetHashCode(_Item) * Util.GetHashCode(_RowId) * Util.GetHashCode(_Warehouse) * Util.GetHashCode(_Location);
        }
        #endregion
        #region Backup and restore
        /// <summary>
        /// API versions below 67 give format 2, 67 to 75 give 3, exactly 76 gives 4, and 77 or
        /// later gives 5.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
            {
                if (ClientAPIVersion < 76)
                {
                    if (ClientAPIVersion < 67)
                        return 2;
                    else
                        return 3;
                }
                else
                    return 4;
            }
            else
                return 5;
        }
        public int ClassId()
        {
            return CLASSID;
		}
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Item);
            var location = _Location; var warehouse = _Warehouse;
            // With no warehouse, a single zero byte replaces both strings and the location is not
            // written at all; loadFields reads the location only when a warehouse came back.
            if (!string.IsNullOrEmpty(warehouse)) {
                Streaming.writeString(warehouse, w);
                Streaming.writeString(location, w);
            }
            else
                w.writeByte0();
            // From format 5 quantities are stored as doubles. Older formats scale by 100, convert
            // to long with NumberConvert.ToLong and store the result as money, so 2.5 is stored as
            // 250 and loadFields divides by 100 to get 2.5 back.
            if (SaveVersion >= 5) {
                StreamingManager.writeDouble(_Qty, w);
                StreamingManager.writeDouble(_QtySold, w);
            }
            else {
                Streaming.writeMoney((float)NumberConvert.ToLong(100d * _Qty), w);
                Streaming.writeMoney((float)NumberConvert.ToLong(100d * _QtySold), w);
            }
            w.write(_Number);
            w.write(_Comment);
            w.writeByte(this._Flags);
            Streaming.writeSmallDate(this._Date, w);
            Streaming.writeSmallDate(this._Expire, w);
            // Cost price is written as money without the 100 scaling used for the quantities.
            Streaming.writeMoney(_CostPrice, w);
            if (SaveVersion >= 5) {
                StreamingManager.writeDouble(_QtyMarked, w);
                StreamingManager.writeDouble(_QtyInitial, w);
            }
            else {
                Streaming.writeMoney((float)NumberConvert.ToLong(100d * _QtyMarked), w);
                // Format 4 is the first to carry the initial quantity; format 3 omits it.
                if (SaveVersion >= 4)
                   Streaming.writeMoney((float)NumberConvert.ToLong(100 * _QtyInitial), w);
            }

            // The record takes on the company of the writer it was saved through.
            _CompanyId = w.CompanyId;
            // Only format 5 appends the user fields, so older formats end here.
            if (SaveVersion < 5)
                return;
            // An unpacked row is packed again with the current field definitions and its buffer is
            // released after writing; otherwise the stored bytes, possibly null, are written
            // unchanged.
            var packed = userFields?.PackFieldsInStreamingManager(UserFieldDef());
            if (packed != null)
            {
                w.writeBytes(packed);
                packed.Release();
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 2 to 5 are accepted; any other version goes to VersionException.Exit.
            if (SavedWithVersion < 2 || SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
            // The location is present only when a warehouse was read, which matches the zero-byte
            // branch of saveFields.
            if (_Warehouse != null)
                _Location = r.readString(_Location);
            else
                _Location = null;
            if (SavedWithVersion >= 5) {
                _Qty = StreamingManager.readDouble(r);
                _QtySold = StreamingManager.readDouble(r);
            }
            else {
                _Qty = Streaming.readMoney(r) / 100d;
                _QtySold = Streaming.readMoney(r) / 100d;
            }
            // The string reads take the current values and maximum lengths 40 and 60, and they run
            // in the same order that saveFields writes.
            _Number = Streaming.readStringClientOrg(r, _Number, 40);
            _Comment = Streaming.readStringClientOrg(r, _Comment, 60);
            _Flags = Streaming.readByteNull(r);
            _Date = Streaming.readSmallDateNull(r);
            _Expire = Streaming.readSmallDateNull(r);
            _CostPrice = Streaming.readMoney(r);
            if (SavedWithVersion >= 5) {
                _QtyMarked = StreamingManager.readDouble(r);
                _QtyInitial = Streaming.readDoubleNull(r);
                // The stored bytes replace _CustomFields. The unpacked row is discarded for
                // internal-use readers or unpacked data, so the next UserField access rebuilds it
                // from the new bytes; otherwise any existing row is kept.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out bool packedData);
                if (r.InternalUse || !packedData)
                    userFields = null;
            }
            else {
                _QtyMarked = Streaming.readMoney(r) / 100d;
                // Below format 4 the stream has no initial quantity, so _QtyInitial keeps its
                // current value.
                if (SavedWithVersion >= 4)
                    _QtyInitial = Streaming.readMoneyNull(r) / 100d;
            }
        }
        #endregion
        #region UserField
        public object GetUserFieldIdx(int index)
        {
            // The unpacked row is read first; failing that, the packed bytes are unpacked through
            // UserField; with neither present the result is null and nothing is allocated.
            return userFields != null ? userFields[index] : (_CustomFields == null ? null : UserField[index]);
        }
        public long GetUserFieldInt64(int index)
        {
            // When there are no user fields at all, null is passed to the shared helper, and
            // touching UserField is avoided so no empty row is created.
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
        /// Name overloads resolve the index through the company's field definitions for CLASSID, so
        /// _CompanyId must already be set.
        /// </summary>
        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64( GetUserFieldIndex(Name) );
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
        /// Writes into an existing row. When no row exists, one is created through UserField only
        /// if the value is not the type's default or packed bytes are present, so
        /// SetUserFieldInt64(2, 0) on a record without user fields allocates nothing.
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
            else if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!String.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Exposes the field definitions for this company and class.
        /// </summary>
        public IEnumerable<UserDefinedField> UserFields
        {
            get { return UserFieldDef(); }
        }

        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        public object GetUserField(string Name)
        {
            // Goes through UserField, so any packed bytes are unpacked into a row first.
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
        /// Replaces the user fields with a new row built from the given values and drops the packed
        /// bytes, so saveFields packs these values.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // Lazy conversion: the packed bytes become a row for this company and class and
                // are then cleared, so the data lives in only one form.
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
        /// <summary>
        /// The opposite of SetUserFields: new packed bytes replace any unpacked row, which is
        /// rebuilt on the next UserField access.
        /// </summary>
        public void SetCustomFields(byte[] CustomFields)
        {
            this._CustomFields = CustomFields;
            userFields = null;
        }
        /// <summary>
        /// Looks only at the packed form, so it returns false once the fields have been unpacked
        /// into a row, even when they hold values.
        /// </summary>
        public bool HasCustomFields()
        {
            return _CustomFields != null;
        }

        private byte[] _CustomFields;
        #endregion
    }

    public class InvSerieBatchOpen : TorlatecChildEntity
    {
        #region Constructor
		public InvSerieBatchOpen() : base() {}
        #endregion
        #region Properties
        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int _InvSerieBatchRowId;
		public string _Item;
        /// <summary>
        /// Determines whether the set master described by Key properties has a value
        /// </summary>
        /// <returns>returns true if master is set. returns false if master is missing or null</returns>
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Item);
        }

        public Type GetMaster()
        {
            return typeof(InvItem);
        }

        /// <summary>
        /// An item or batch master supplies the company and item and resets the batch row id to 0;
        /// any other non-null master only supplies the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity is InvItem im)
            {
                _CompanyId = im.CompanyId;
                _Item = im._Item;
                _InvSerieBatchRowId = 0;
            }
            else if (MasterEntity is InvSerieBatch sn)
            {
                _CompanyId = sn.CompanyId;
                _Item = sn._Item;
                _InvSerieBatchRowId = 0;
            }
            else if (MasterEntity != null)
                _CompanyId = MasterEntity.CompanyId;
        }

        public override bool Equals(object obj)
        {
            // Records with an item compare by batch row id and item; otherwise only the same
            // instance is equal.
            if (obj is InvSerieBatchOpen rec && Streaming.HasValue(rec._Item))
                return this._InvSerieBatchRowId == rec._InvSerieBatchRowId && this._Item == rec._Item;
            return ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_Item) * Util.GetHashCode(_InvSerieBatchRowId);
        }
        #endregion
        #region Overrides
        public Type BaseEntityType()
        {
            return typeof(InvSerieBatchOpen);
        }

        #region Backup and restore
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 149;
		}
        /// <summary>
        /// Only format 1 exists: the item key, then the batch row id; loadFields reads them back in
        /// the same order.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(_Item, w);
            w.writeNum(_InvSerieBatchRowId);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _InvSerieBatchRowId = (int)r.readNum();
        }
        #endregion
        #endregion
    }

    public class InvSerieBatchStorage : TorlatecChildEntity
    {
        #region Properties
        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        int _RowId;
        /// <summary>
        /// Read-only from outside; it changes only through SetRowId or through SetMaster copying a
        /// batch's row id.
        /// </summary>
        public int RowId { get { return _RowId; } }
        public void SetRowId(int RowId) { _RowId = RowId; }
        public string _Item;
        public string _Warehouse;
        public string _Location;
        public double _Qty;
        #endregion
        #region Methods

        /// <summary>
        /// Determines whether the set master described by Key properties has a value
        /// </summary>
        /// <returns>returns true if master is set. returns false if master is missing or null</returns>
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Item);
        }

        public Type GetMaster()
        {
            return typeof(InvSerieBatch);
        }

        /// <summary>
        /// A batch master links this storage row to that batch by copying its item and RowId; other
        /// masters only supply the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            this._CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is InvSerieBatch im)
            {
                this._Item = im._Item;
                this._RowId = im.RowId;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is InvSerieBatchStorage rec && Streaming.HasValue(rec._Item))
                return this._RowId == rec._RowId && this._Item == rec._Item && this._Warehouse == rec._Warehouse && this._Location == rec._Location;
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return Util.GetHashCode(_Item) * Util.GetHashCode(_RowId) * Util.GetHashCode(_Warehouse) * Util.GetHashCode(_Location);
        }

        public Type BaseEntityType()
        {
            return typeof(InvSerieBatchStorage);
        }
        #region Backup and restore
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 342;
		}
		/// <summary>
		/// The item, warehouse and location are always written, so loadFields reads the location
		/// unconditionally, unlike in InvSerieBatch.
		/// </summary>
		public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_Item);
            w.write(_Warehouse);
            w.write(_Location);
            w.writeNum(_RowId);
            StreamingManager.writeDouble(_Qty, w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any version other than 1 goes to VersionException.Exit before anything is read.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
            _Location = r.readString(_Location);
            _RowId = (int)r.readNum();
            _Qty = StreamingManager.readDouble(r);
        }
        #endregion
        #endregion
    }
}
