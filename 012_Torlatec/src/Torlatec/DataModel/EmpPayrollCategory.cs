/*
 * Holds one payroll category record for a company: its key number and name, flag bits, money
 * amounts, linked item, dimension, category and project keys, and an optional block of
 * user-defined field values. saveFields and loadFields write and read the fields in one fixed
 * order, and the user-field bytes appear only from format 6. loadFields also reuses previous
 * strings and the decoded user-field row from a cached copy of the same row. User-field values are
 * held either as raw bytes or as a lazily decoded row, and every getter and setter chooses between
 * the two. LoadRates fetches the related per-employee rate rows once and shares one pending task
 * among concurrent callers.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Torlatec.Common;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using static Torlatec.Script.parser;
using ZenmeTor.Service;
using System.Threading.Tasks;

namespace Torlatec.DataModel
{
public class EmpPayrollCategory : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        /// <summary>
        /// Returned by ClassId, and also the table id under which this company's user-field
        /// definitions and indexes are looked up.
        /// </summary>
        public const int CLASSID = 98;
        /// <summary>
        /// Decoded user-field row, null until UserField, SetUserFields or loadFields fills it; when
        /// set, it takes precedence over _CustomFields for reads and for saving.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        protected internal short _RowNo;
        public string _Number;
        public string _Name;
        public string _Item;
        public string _PrCategory;
        public string _InternalProject;
        public string _ExternCode;
        public string _InvoiceText;
        /// <summary>
        /// Bit set behind _ATP (bit 1), _Invoiceable (bit 2, inverted) and _Blocked (bit 4),
        /// streamed as a single byte.
        /// </summary>
        byte _Flags;
        public ItemUnit _Unit;
        public PayrollType _PayrollType;
        public InternalType _InternalType;
        public double _Rate;
        public double _SalesPrice;
        public double _Factor;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        /// <summary>
        /// Non-null only while LoadRates has a query in flight; callers arriving then receive the
        /// same task.
        /// </summary>
        TaskCompletionSource<IEnumerable<EmpPayrollCategoryEmployeeClient>> tcs;

        /// <summary>
        /// Only copies the company id; no key is taken from the master.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }

        /// <summary>
        /// The setter narrows to short, so values outside -32768..32767 wrap, e.g. 70000 becomes
        /// 4464.
        /// </summary>
        public int RowId { 
            get { return _RowNo; } 
            set { _RowNo = (short)value; }
        }
        public string KeyStr
        {
            get
            {
                return _Number;
            }
            set
            {
                _Number = value;
            }
        }
        public string KeyName
        {
            get
            {
                return _Name;
            }
        }
        public string PropertyOfKeyStr { get { return "Number"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// Each flag property clears its own bit and ORs in the new value, leaving the other bits
        /// untouched; e.g. _Flags 5 reads as ATP and Blocked set, and still invoiceable.
        /// </summary>
        public bool _ATP { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((int)_Flags & ~1 | (value ? 1 : 0)); } }
        /// <summary>
        /// Stored inverted: a clear bit 2 means invoiceable, so a new record with _Flags 0 is
        /// invoiceable, and setting false is what sets the bit.
        /// </summary>
        public bool _Invoiceable { get { return (_Flags & 2) == 0; } set { _Flags = (byte)((int)_Flags & ~2 | (!value ? 2 : 0)); } }
        public bool _Blocked { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((int)_Flags & ~4 | (value ? 4 : 0)); } }

        public Type BaseEntityType()
        {
            return typeof(EmpPayrollCategory);
        }

        /// <summary>
        /// Once either side has a row number, equality is by row number alone; two rows that both
        /// have 0 are equal only when they are the same object, and a non-EmpPayrollCategory
        /// argument compares by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as EmpPayrollCategory;
            if (other == null)
                return ReferenceEquals(this, obj);
            if (other._RowNo != 0 || _RowNo != 0)
                return _RowNo == other._RowNo;

            return (ReferenceEquals(this, other));
        }

        /// <summary>
        /// Consistent with Equals: equal row numbers give equal hashes, and all rows with number 0
        /// hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)_RowNo;
        }

        /// <summary>
        /// Maps the client API version to a stream format, e.g. 75 gives 3, 80 gives 4 and 94 or
        /// above gives 6; loadFields accepts only formats 3 to 6.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 94)
            {
                if (ClientAPIVersion < 81)
                {
                    if (ClientAPIVersion < 76)
                        return 3;
                    return 4;
                }
                return 5;
            }
            return 6;
        }

        public int ClassId() { return CLASSID; }
        /// <summary>
        /// The field order here must match loadFields exactly; the three money values go through
        /// writeMoney and each enum is written as one byte.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Number);
            w.write(_Name);
            w.write(_Flags);
            w.write(_ExternCode);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Rate), w);
            w.write(_InvoiceText);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
            w.write((byte)_PayrollType);
            w.write((byte)_Unit);
            w.write(_Item);
            w.write(_Dim1);
            w.write(_Dim2);
            w.write(_Dim3);
            w.write(_Dim4);
            w.write(_Dim5);
            w.write(_PrCategory);
            w.write(_InternalProject);
            w.write((byte)_InternalType);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Factor), w);

            // The company id is taken from the writer first so that UserFieldDef resolves this
            // company's definitions.
            if (SaveVersion >= 6)
            {
                _CompanyId = w.CompanyId;
                // A decoded row is repacked against the current definitions and its buffer
                // released after being written; a null pack result is written as a single zero
                // byte, and with no decoded row the raw bytes from the last load are written back
                // unchanged.
                if (userFields != null)
                {
                    var m = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (m != null)
                    {
                        w.writeBytes(m);
                        m.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }

        }

        /// <summary>
        /// Rejects formats outside 3 to 6 before reading anything.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 3 || SavedWithVersion > 6)
                VersionException.Exit(this, SavedWithVersion);

            // The company id has to be set before the cache lookup, which is keyed by company,
            // type and row number.
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);

            // A cached copy of the same row, or this object when none is cached, supplies the
            // previous values handed to the string readers and to readBytes below.
            var arg = (EmpPayrollCategory)(Company.GetRecordFromCache(_CompanyId, typeof(EmpPayrollCategory), _RowNo) ?? this);
            _Number = Streaming.readString(r, arg._Number, 20);
            _Name = Streaming.readString(r, arg._Name, 40);
            _Flags = r.readByte();
            _ExternCode = Streaming.readString(r, arg._ExternCode, 10);
            _Rate = Streaming.readMoney32Null(r);
            _InvoiceText = Streaming.readString(r, arg._InvoiceText, 60);
            _SalesPrice = Streaming.readMoney32Null(r);
            _PayrollType = ((PayrollType)r.readByte());
            _Unit = (ItemUnit)r.readByte();
            // Key fields are read with the entity type each one refers to, from the item through
            // the five dimensions to the category and project.
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            _InternalProject = Streaming.ReadKeyStr(r, typeof(Project));
            _InternalType = (InternalType)r.readByte();
            // Factor is read at the same 32-bit money width as rate and price, so the reader
            // must stay in step with writeMoney's encoding for each field.
            _Factor = Streaming.readMoney32Null(r);

            // Older formats carry no user-field bytes, so _CustomFields and userFields keep
            // whatever they held before this load.
            if (SavedWithVersion >= 6)
            {
                // same reports whether the bytes equal the cached copy's; the decoded row from the
                // cache is reused only then and only outside internal use. Otherwise it is cleared
                // and rebuilt lazily from the new bytes.
                _CustomFields = Streaming.readBytes(arg._CustomFields, r, out var same);
                if (same && !r.InternalUse)
                    userFields = arg.userFields;
                else
                    userFields = null;
            }

        }

        /// <summary>
        /// Returns null when there is neither a decoded row nor raw bytes; otherwise UserField
        /// decodes the bytes once and keeps the row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields == null ? null : UserField[index];
            return userFields[index];
        }
        public long GetUserFieldInt64(int index)
        {
            // When no user data exists, the typed getters pass null to the TableFieldDataRowBase
            // helpers instead of creating a row just to read it.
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
        public Double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Boolean GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public String GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        /// <summary>
        /// The name overloads resolve the index through this company's field definitions, so
        /// CompanyId must already be set.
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
        /// With no decoded row and no raw bytes, writing the default value is skipped so that no
        /// empty row is created; e.g. 0 is ignored on a fresh record, while 5 makes UserField build
        /// a row and store the value.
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
        /// <summary>
        /// For strings, null and empty both count as the default that is skipped.
        /// </summary>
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
        public IEnumerable<UserDefinedField> UserFields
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
        /// <summary>
        /// Goes through UserField, so unlike the typed setters it always creates the row when none
        /// exists.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }
        /// <summary>
        /// Replaces the decoded row outright; saveFields then writes this row instead of the old
        /// raw bytes.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }
        byte[] _CustomFields;
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // Decodes lazily with the current company id and caches the row, so later reads
                // and sets work on the same object.
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set
            {
                 userFields = value;
            }
        }

        /// <summary>
        /// The setter only fills an unset (0) id; SetMaster, loadFields and saveFields assign the
        /// field directly and can change it.
        /// </summary>
        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        /// <summary>
        /// Filled by a successful LoadRates; while non-null, LoadRates returns it without running a
        /// query.
        /// </summary>
        public IEnumerable<EmpPayrollCategoryEmployeeClient> Rates { get; set; }

        public bool IsLoading()
        {
            return tcs != null;
        }

        /// <summary>
        /// A pending load returns its task, already loaded Rates return a completed task without
        /// touching tcs, and otherwise one query is started with tcs stored so that concurrent
        /// callers share it.
        /// </summary>
        public Task<IEnumerable<EmpPayrollCategoryEmployeeClient>> LoadRates(QueryAPI qapi)
        {
            var source = this.tcs;
            if (source != null)
                return source.Task;

            source = new TaskCompletionSource<IEnumerable<EmpPayrollCategoryEmployeeClient>>();
            if (Rates != null)
                source.TrySetResult(Rates);
            else
            {
                this.tcs = source;
                // If the query faults or is cancelled, tcs is cleared and the shared task ends
                // with the same outcome, so later callers start a new load.
                qapi.Query<EmpPayrollCategoryEmployeeClient>(this).ContinueWith(e =>
                {
                    if (e.IsFaulted || e.IsCanceled)
                    {
                        this.tcs = null;
                        if (e.IsFaulted)
                            source.TrySetException(e.Exception.InnerExceptions);
                        else
                            source.TrySetCanceled();
                        return;
                    }
                    // Rates is stored before tcs is cleared and the task completed, so a caller
                    // arriving after completion finds the cached list.
                    var rates = e.Result;
                    Rates = rates;
                    this.tcs = null;
                    source.TrySetResult(rates);
                });
            }
            return source.Task;
        }
    }
}
