/*
 * Holds a warehouse record (code, name, use type, sort order and user-defined fields), identified
 * by a short row number, and streams it to and from the server. loadFields treats the cached
 * record with the same row number as the old state: it passes that record's strings and custom
 * field bytes to the reads and, for user-defined data, shares its unpacked row. User fields are
 * kept as packed bytes or as an unpacked TableFieldDataRow, unpacked on first use. The warehouse's
 * locations come from the company's location cache when one exists and are queried otherwise.
 * FindLocation blocks on that query, while LoadLocations hands every caller the same task while a
 * query is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using static Torlatec.Script.parser;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.System;
using ZenmeTor.Service;
using System.Threading.Tasks;

namespace Torlatec.DataModel
{
    public class InvWarehouse : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {

        /// <summary>
        /// Serves both as the streaming class id and as the table id for user field definitions.
        /// </summary>
        public const int CLASSID = 132;

        #region Properties
        /// <summary>
        /// Unpacked user field row; when it is set, saveFields packs it instead of writing
        /// _CustomFields.
        /// </summary>
        private TableFieldDataRow userFields;

        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            // Assignments take effect only while the company id is still zero.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        /// <summary>
        /// The row number is the identity used by Equals, GetHashCode and RowId; being a short, the
        /// RowId setter truncates larger values.
        /// </summary>
        short _RowNo;
        public string _Warehouse;
        public string _Name;
        public WarehouseType _UseFor;
        public int _Sorting;
        byte[] _CustomFields;
        #endregion

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // A null master is ignored. Otherwise the company comes from the master and the row
            // number is reset to 0, so Equals falls back to reference equality unless the other
            // record has a row number.
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId;

                _RowNo = 0;
            }
        }

        public int RowId
        {
            get { return _RowNo; }
            set { _RowNo = (short)value; }
        }

        /// <summary>
        /// KeyStr is the warehouse code and KeyName its display name.
        /// </summary>
        public string KeyStr
        {
            get
            {
                return _Warehouse;
            }
            set
            {
                _Warehouse = value;
            }
        }

        public string KeyName
        {
            get
            {
                return _Name;
            }
        }

        public string PropertyOfKeyStr
        {
            get
            {
                return "Warehouse";
            }
        }

        public DateTime UpdatedAt { get; set; }

        public bool HasNotes
        {
            get
            {
                return false;
            }
            set { }
        }

        public bool HasDocs
        {
            get
            {
                return false;
            }
            set { }
        }
        public object Attachment { get; set; }

        public Type BaseEntityType()
        {
            return typeof(InvWarehouse);
        }

        public override bool Equals(object obj)
        {
            var rec = obj as InvWarehouse;
            // When either record has a row number, equality is by row number alone; two records
            // without one are equal only if they are the same instance.
            if (rec != null && (rec._RowNo != 0 || _RowNo != 0))
                return rec._RowNo == _RowNo;
            else
                return this == rec;
        }

        public override int GetHashCode()
        {
            // The row number is the hash, which agrees with Equals, since every record without a
            // row number hashes to 0.
            return _RowNo;
        }

        #region Load and Save methods

        public int Version(int ClientAPIVersion)
        {
            // Below 68 gives version 1, 68 to 76 gives 2, and 77 or above gives 3. Version 2 adds
            // the sort order and version 3 the custom fields.
            return (ClientAPIVersion < 77) ?
                    ((ClientAPIVersion < 68) ? ((int)1) : ((int)2)) :
                    ((int)3);
        }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Saves the fields to the writer necessary to serialize the data to the server.
        /// </summary>
        /// <param name="w">The writer</param>
        /// <param name="SaveVersion">The version to save with</param>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Fields are written in the fixed order loadFields reads them: row id, code, name, use
            // type, then the versioned fields.
            StreamingManager.writeShortId(_RowNo, w);
            Streaming.writeString(_Warehouse, w);
            Streaming.writeString(_Name, w);
            w.write((byte)_UseFor);
            if (SaveVersion >= 2)
                w.writeNum(_Sorting);
            // The company id is taken from the writer before packing, because UserFieldDef looks
            // up definitions by it.
            _CompanyId = w.CompanyId;
            // An unpacked row is written only from version 3, and an empty pack becomes a single zero
            // byte. Raw bytes are written only from version 3, which matches loadFields reading
            // custom fields only from version 3.
            if (SaveVersion >= 3 && userFields != null)
            {
                var pack = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (pack != null)
                {
                    w.writeBytes(pack);
                    pack.Release();
                }
                else
                    w.writeByte0();
            }
            else if (SaveVersion >= 3)
                Streaming.writeBytes(this._CustomFields, w);
        }

        /// <summary>
        /// Loads the fields from the reader
        /// </summary>
        /// <param name="r">The reader containing the data</param>
        /// <param name="SavedWithVersion">The version the data was saved with</param>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Streams newer than version 3 are rejected before anything is read.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // The cached record with the same row number, or this record when none is cached,
            // supplies the previous values passed to the string and byte reads.
            var old = (InvWarehouse)(Company.GetRecordFromCache(_CompanyId, typeof(InvWarehouse), _RowNo) ?? this);
            // Code and name are read with lengths 20 and 40.
            _Warehouse = Streaming.readString(r, old._Warehouse, 20);
            _Name = Streaming.readString(r, old._Name, 40);
            _UseFor = (WarehouseType)r.readByte();
            if (SavedWithVersion >= 2)
                _Sorting = Streaming.readNum16Null(r);
            // Streams older than version 3 carry no custom fields, so both forms keep whatever
            // this instance already held.
            if (SavedWithVersion >= 3)
            {
                bool isUserDef;
                this._CustomFields = Streaming.readBytes(old._CustomFields, r, out isUserDef);
                // For user-defined data outside internal use, the cached record's unpacked row is
                // reused, so one row object is then held by both records. Otherwise the row is
                // dropped and rebuilt from the bytes on the next read of UserField.
                if (isUserDef && !r.InternalUse)
                    userFields = old.userFields;
                else
                    userFields = null;
            }
        }
        #endregion

        #region UserFields
        /// <summary>
        /// Returns null without unpacking when neither form is stored.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields == null)
                    return null;
                return UserField[index];
            }
            return userFields[index];
        }
        /// <summary>
        /// Typed getters pass null to the TableFieldDataRowBase helpers when nothing is stored, so
        /// no empty row is created.
        /// </summary>
        public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString((userFields == null) ? (_CustomFields == null ? null : UserField) : userFields, index); }

        /// <summary>
        /// Name overloads resolve the index through the company's field definitions for CLASSID,
        /// then call the index overloads.
        /// </summary>
        public long GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }

        public void SetUserFieldInt64(string Name, long value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

        /// <summary>
        /// A setter creates a row only when one already exists, packed bytes are present, or the
        /// value is not the default; for example, setting false or an empty string on a record with
        /// no user fields stores nothing.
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
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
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
        public System.Collections.Generic.IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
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
        /// The packed bytes stay in place, but saveFields writes the row whenever one is set.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }


        /// <summary>
        /// Unpacks the bytes on first read and keeps them as well; the setter replaces only the
        /// row.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public TableFieldDataRow UserField {
            get { return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID)); }
            set { userFields = value; }
        }
        #endregion

        /// <summary>
        /// Locations of this warehouse, kept sorted with KeyStrSorter when filled here.
        /// FindLocation searches this value only when it holds an array.
        /// </summary>
        IEnumerable<InvLocationClient> _Locations;
        public IEnumerable<InvLocationClient> Locations
        {
            get { return _Locations; }
            set { _Locations = value; }
        }

        /// <summary>
        /// Set while a LoadLocations query is running; any call made meanwhile receives its task.
        /// </summary>
        TaskCompletionSource<IEnumerable<InvLocationClient>> tcs;
        public bool IsLoading() { return tcs != null; }

        /// <summary>
        /// Returns true when locations are already set, or fills them from the company's
        /// InvLocation cache by matching the warehouse code. It returns false only when no cache
        /// exists, leaving the query to the caller.
        /// </summary>
        bool CheckTaskLoaded()
        {
            if (_Locations != null)
                return true;
            var cache = Company.Get(_CompanyId)?.GetCache(typeof(InvLocation));
            if (cache != null)
            {
                var warehouseKey = _Warehouse;
                var locationArr = new List<InvLocationClient>();
                foreach (InvLocation l in cache.GetNotNullArray)
                {
                    if (l?._Warehouse == warehouseKey)
                        locationArr.Add((InvLocationClient)l);
                }
                // Sorted so FindLocation can search the array in the same key order.
                locationArr.Sort(SQLCache.KeyStrSorter);
                _Locations = locationArr.ToArray();
                return true;
            }
            return false;
        }

        public InvLocationClient FindLocation(string Id)
        {
            // Without a cache, the locations are queried and waited for synchronously through the
            // global session. If that session or the company is missing, _Locations stays unset
            // and null is returned.
            if (!CheckTaskLoaded())
            {
                var comp = Company.Get(_CompanyId);
                if (comp != null && Session.GlobalSession != null)
                {
                    var qapi = new QueryAPI(Session.GlobalSession, comp);
                    var location = comp.CreateUserType<InvLocationClient>();
                    var locations = qapi.Query<InvLocationClient>(location, new InvWarehouse[] { this }).GetAwaiter().GetResult();
                    _Locations = locations;
                    if (locations != null)
                        Array.Sort(locations, SQLCache.KeyStrSorter);
                }
            }
            // A Locations value set from outside that is not an array is not searched, so the
            // lookup returns null.
            var array = _Locations as InvLocationClient[];
            if (array != null)
            {
                // A nonnegative index from Find is a hit; any other result means no location has
                // that id.
                var index = SQLCacheTemplate<InvLocationClient>.Find(Id, array, array.Length);
                if (index >= 0)
                    return array[index];
            }
            return null;
        }

        public Task<IEnumerable<InvLocationClient>> LoadLocations(QueryAPI qapi)
        {
            // A load already running is joined by returning its task.
            var tcs = this.tcs;
            if (tcs != null)
                return tcs.Task;
            // A new source is created for each load, and the continuation completes this local
            // copy even after the field has been cleared.
            tcs = new TaskCompletionSource<IEnumerable<InvLocationClient>>();
            // When the cache can answer, the task completes at once and the field stays null, so
            // IsLoading stays false.
            if (CheckTaskLoaded())
                tcs.TrySetResult(_Locations);
            else
            {
                this.tcs = tcs;
                var location = qapi.CompanyEntity.CreateUserType<InvLocationClient>();
                qapi.Query<InvLocationClient>(location, new[] { this }).ContinueWith((locations) =>
                {
                    // If the query faults or is cancelled, the pending marker is cleared and
                    // waiters on the task receive the same outcome.
                    if (locations.IsFaulted || locations.IsCanceled)
                    {
                        this.tcs = null;
                        if (locations.IsFaulted)
                            tcs.TrySetException(locations.Exception.InnerExceptions);
                        else
                            tcs.TrySetCanceled();
                        return;
                    }
                    // Results are sorted before being stored, so both Locations and FindLocation
                    // see the sorted order.
                    var arr = locations.Result;
                    if (arr != null)
                        Array.Sort(arr, SQLCache.KeyStrSorter);
                    _Locations = arr;
                    // The locations are stored and the marker cleared before the task completes,
                    // so a later LoadLocations call finds them through CheckTaskLoaded.
                    this.tcs = null;
                    tcs.TrySetResult(arr);
                });
            }
            return tcs.Task;
        }

    }
}
