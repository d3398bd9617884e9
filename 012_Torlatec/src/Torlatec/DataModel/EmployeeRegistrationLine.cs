/*
 * Holds one employee registration line: a trip or activity with from and to times, quantity,
 * project, addresses at both ends, approval bits and optional user-defined fields. Records are
 * streamed as a delta. saveFields and loadFields keep the previous record in the stream's
 * clientParm and send only the fields that differ, led by a bit mask that says which fields
 * follow, so lines must be read back in the order they were written. User fields live either as
 * packed bytes in _CustomFields or unpacked in userFields. UserField converts the bytes on first
 * use, and the accessors pick whichever form is present.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class EmployeeRegistrationLine : TorlatecChildEntity, ITableFieldData
    {
        /// <summary>
        /// Unpacked user-field row; when it is non-null it takes precedence over _CustomFields in
        /// every accessor and in saveFields.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        protected internal int _RowId;
        public string _Text, _Employee, _Project, _ToAccount, _FromAccount, _ToCompanyAddress, _FromCompanyAddress;
        public DateTime _FromTime, _ToTime;
        public double _Qty;
        public InternalType _Activity;
        /// <summary>
        /// Bit set behind the six boolean properties below (1 FromHome, 2 ToHome, 4 FromWork, 8
        /// ToWork, 16 ApprovedEmp, 32 ApprovedAdm), streamed whole.
        /// </summary>
        short _Flags;
        /// <summary>
        /// Each setter clears its own bit and ORs it back in; for example, _Flags 6 with _FromHome
        /// = true gives (6 &amp; ~1) | 1 = 7, leaving the other bits untouched.
        /// </summary>
        public bool _FromHome { get { return (_Flags & 1) != 0; } set { _Flags = (short)((_Flags & (~1)) | (value ? 1 : 0)); } }
        public bool _ToHome { get { return (_Flags & 2) != 0; } set { _Flags = (short)((_Flags & (~2)) | (value ? 2 : 0)); } }
        public bool _FromWork { get { return (_Flags & 4) != 0; } set { _Flags = (short)((_Flags & (~4)) | (value ? 4 : 0)); } }
        public bool _ToWork { get { return (_Flags & 8) != 0; } set { _Flags = (short)((_Flags & (~8)) | (value ? 8 : 0)); } }
        public bool _ApprovedEmp { get { return (_Flags & 16) != 0; } set { _Flags = (short)((_Flags & (~16)) | (value ? 16 : 0)); } }
        public bool _ApprovedAdm { get { return (_Flags & 32) != 0; } set { _Flags = (short)((_Flags & (~32)) | (value ? 32 : 0)); } }
        public string _ToName, _ToAddress1, _ToAddress2, _ToZipCode, _ToCity, _VechicleRegNo;
        public CountryCode _ToCountry;
        public string _FromName, _FromAddress1, _FromAddress2, _FromZipCode, _FromCity;
        public CountryCode _FromCountry;
        public int _LineNumber;
        public DateTime _Date;
        /// <summary>
        /// Packed user-field bytes as read from the stream; they are cleared once UserField unpacks
        /// them into userFields.
        /// </summary>
        byte[] _CustomFields;

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Employee);
        }

        public global::System.Type GetMaster() { return typeof(Torlatec.DataModel.Employee); }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as Torlatec.DataModel.Employee;
            if (m != null)
            {
                _Employee = m._Number;
                // Any employee master resets the row id, even when it is the same employee, so the
                // line counts as unsaved.
                _RowId = 0;
            }
        }

        public Type BaseEntityType() { return typeof(EmployeeRegistrationLine); }
        public override bool Equals(object obj)
        {
            var comp = obj as EmployeeRegistrationLine;
            // Stored lines match on row id and employee together, so row 7 for employee A differs
            // from row 7 for employee B; unsaved pairs compare by reference.
            if (comp != null && (comp._RowId != 0 || _RowId != 0))
                return _RowId == comp._RowId && this._Employee == comp._Employee;
            else
                return object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            // Only the row id is hashed, so lines that are equal under Equals always share a hash.
            return _RowId;
        }


public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        /// <summary>
        /// new hides an inherited CLASSID; this value also keys the user-field definitions and the
        /// index lookups.
        /// </summary>
        public new const int CLASSID = 376;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int changed;
            // The record written previously to this writer becomes the baseline, and this record
            // replaces it for the next call.
            var mas = w.clientParm as EmployeeRegistrationLine;
            w.clientParm = this;
            if (mas != null)
            {
                // One bit per diffed field, set when the value differs from the previous record;
                // for example, a record equal to the previous one except for _Qty gets 1 from this
                // expression, so of these fields only _Qty is sent.
                changed =
                    (_Qty != mas._Qty ? 1 : 0) |
                    (_Activity != mas._Activity ? 2 : 0) |
                    (_Project != mas._Project ? 4 : 0) |
                    (_Employee != mas._Employee ? 16 : 0) |
                    (_FromAccount != mas._FromAccount ? 32 : 0) |
                    (_ToAccount != mas._ToAccount ? 64 : 0) |
                    (_FromCompanyAddress != mas._FromCompanyAddress ? 128 : 0) |
                    (_ToCompanyAddress != mas._ToCompanyAddress ? 256 : 0) |
                    (_ToName != mas._ToName ? 512 : 0) |
                    (_ToAddress1 != mas._ToAddress1 ? 1024 : 0) |
                    (_ToAddress2 != mas._ToAddress2 ? 2048 : 0) |
                    (_ToZipCode != mas._ToZipCode ? 4096 : 0) |
                    (_ToCity != mas._ToCity ? 8192 : 0) |
                    (_FromName != mas._FromName ? 16384 : 0) |
                    (_FromAddress1 != mas._FromAddress1 ? 32768 : 0) |
                    (_FromAddress2 != mas._FromAddress2 ? 65536 : 0) |
                    (_FromZipCode != mas._FromZipCode ? 131072 : 0)|
                    (_FromCity != mas._FromCity ? 262144 : 0) |
                    (_VechicleRegNo != mas._VechicleRegNo ? 4194304 : 0);
            }
            else
            {
                // With no baseline every diffed field is sent: 524279 is 524287 (all values 1
                // through 262144) minus 8, and the text bit 8 is decided below as for any record.
                changed = 524279;
                // The vehicle registration is outside that mask, so with no baseline it is sent
                // only when it holds a value.
                if (_VechicleRegNo != null)
                    changed |= 4194304;
            }
            // Text, line number with date, both countries and custom fields are not diffed against
            // the baseline; their bits depend only on this record having a value.
            if (_Text != null)
                changed |= 8;
            if (Streaming.GetValueOrDefault(_LineNumber) != 0)
                changed |= 0x200000;
            // An Unknown country is never written, and loadFields restores Unknown when the bit is
            // clear.
            if (_ToCountry != CountryCode.Unknown)
                changed |= 0x80000;
            if (_FromCountry != CountryCode.Unknown)
                changed |= 0x100000;
            if (_CustomFields != null || userFields != null) changed |= 0x800000;

            // The mask goes first so that loadFields can decide for each field whether to read it
            // or copy it from its own baseline; the write order below must match the read order
            // exactly.
            w.writeNum(changed);
            w.writeNum(_RowId);
            w.writeNum(_Flags);
            StreamingManager.writeSmallDateTime(_FromTime, w);
            StreamingManager.writeSmallDateTime(_ToTime, w);
            if ((changed & 8) != 0)
                w.writeNotNullStr(_Text);
            if ((changed & 512) != 0)
                w.write(_ToName);
            if ((changed & 1024) != 0)
                w.write(_ToAddress1);
            if ((changed & 2048) != 0)
                w.write(_ToAddress2);
            if ((changed & 4096) != 0)
                w.write(_ToZipCode);
            if ((changed & 8192) != 0)
                w.write(_ToCity);
            if ((changed & 16384) != 0)
                w.write(_FromName);
            if ((changed & 32768) != 0)
                w.write(_FromAddress1);
            if ((changed & 65536) != 0)
                w.write(_FromAddress2);
            if ((changed & 131072) != 0)
                w.write(_FromZipCode);
            if ((changed & 262144) != 0)
                w.write(_FromCity);
            if ((changed & 4194304) != 0)
                w.write(_VechicleRegNo);
            // Line number and date share one bit, which is set only by a nonzero line number, so a
            // date paired with line number 0 is not written.
            if ((changed & 0x200000) != 0)
            {
                w.writeNum(Streaming.GetValueOrDefault(_LineNumber));
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Date), w);
            }

            // Activity is narrowed to one byte on the wire, and loadFields reads it back as one
            // byte.
            if ((changed & 2) != 0)
                w.writeByte((byte)_Activity);
            if ((changed & 1) != 0)
                StreamingManager.writeDouble(_Qty, w);
            if ((changed & 4) != 0)
                w.write(_Project);
            if ((changed & 16) != 0)
                w.write(_Employee);
            if ((changed & 32) != 0)
                w.write(_FromAccount);
            if ((changed & 64) != 0)
                w.write(_ToAccount);
            if ((changed & 128) != 0)
                w.write(_FromCompanyAddress);
            if ((changed & 256) != 0)
                w.write(_ToCompanyAddress);
            if ((changed & 0x80000) != 0)
                w.writeByte((byte)_ToCountry);
            if ((changed & 0x100000) != 0)
                w.writeByte((byte)_FromCountry);
            if ((changed & 0x800000) != 0)
            {
                _CompanyId = w.CompanyId; // some editors does not call SetMaster, so we have to initialize _CompanyId here
                // A packed user-field row takes precedence over raw bytes, and the packed buffer
                // is released right after it is written.
                var m = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (m != null) { w.writeBytes(m); m.Release(); } else Streaming.writeBytes(_CustomFields, w);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            // Mirrors saveFields: the record read just before is the baseline, and this record
            // becomes the baseline for the next read.
            var mas = r.clientParm as EmployeeRegistrationLine;
            r.clientParm = this;

            int hasValueFlags = (int)r.readNum();
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Flags = (short)r.readNum();
            _FromTime = StreamingManager.readSmallDateTime(r);
            _ToTime = StreamingManager.readSmallDateTime(r);
            // A clear text bit leaves _Text with whatever value it already had, whereas the diffed
            // fields below take the baseline's value.
            if ((hasValueFlags & 8) != 0) _Text = Streaming.readStringClientOrg(r, _Text, 100);
            // A clear bit means the value is unchanged since the previous record, so it is copied
            // from the baseline; two trips to the same address send _ToName only once.
            if ((hasValueFlags & 512) != 0) _ToName = Streaming.readStringClientOrg(r, _ToName, 60); else _ToName = mas._ToName;
            if ((hasValueFlags & 1024) != 0) _ToAddress1 = Streaming.readStringClientOrg(r, _ToAddress1, 60); else _ToAddress1 = mas._ToAddress1;
            if ((hasValueFlags & 2048) != 0) _ToAddress2 = Streaming.readStringClientOrg(r, _ToAddress2, 60); else _ToAddress2 = mas._ToAddress2;
            if ((hasValueFlags & 4096) != 0) _ToZipCode = Streaming.readStringClientOrg(r, _ToZipCode, 12); else _ToZipCode = mas._ToZipCode;
            if ((hasValueFlags & 8192) != 0) _ToCity = Streaming.readStringClientOrg(r, _ToCity, 30); else _ToCity = mas._ToCity;
            if ((hasValueFlags & 16384) != 0) _FromName = Streaming.readStringClientOrg(r, _FromName, 60); else _FromName = mas._FromName;
            if ((hasValueFlags & 32768) != 0) _FromAddress1 = Streaming.readStringClientOrg(r, _FromAddress1, 60); else _FromAddress1 = mas._FromAddress1;
            if ((hasValueFlags & 65536) != 0) _FromAddress2 = Streaming.readStringClientOrg(r, _FromAddress2, 60); else _FromAddress2 = mas._FromAddress2;
            if ((hasValueFlags & 131072) != 0) _FromZipCode = Streaming.readStringClientOrg(r, _FromZipCode, 12); else _FromZipCode = mas._FromZipCode;
            if ((hasValueFlags & 262144) != 0) _FromCity = Streaming.readStringClientOrg(r, _FromCity, 30); else _FromCity = mas._FromCity;
            if ((hasValueFlags & 4194304) != 0) _VechicleRegNo = Streaming.readStringClientOrg(r, _VechicleRegNo, 20); else  _VechicleRegNo = mas?._VechicleRegNo;
            // Line number and date are left as they were when their bit is clear.
            if ((hasValueFlags & 0x200000) != 0)
            {
                _LineNumber = (int)r.readNum();
                _Date = Streaming.readSmallDate(r);
            }
            if ((hasValueFlags & 2) != 0) _Activity = (InternalType)r.readByte(); else _Activity = mas._Activity;
            if ((hasValueFlags & 1) != 0) _Qty = StreamingManager.readDouble(r); else _Qty = mas._Qty;
            if ((hasValueFlags & 4) != 0) _Project = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project)); else _Project = mas._Project;
            if ((hasValueFlags & 16) != 0) _Employee = Streaming.ReadKeyStr(r,typeof(Torlatec.DataModel.Employee)); else _Employee = mas._Employee;
            if ((hasValueFlags & 32) != 0) _FromAccount = Streaming.ReadKeyStr(r,typeof(Torlatec.DataModel.Debtor)); else _FromAccount =mas._FromAccount;
            if ((hasValueFlags & 64) != 0) _ToAccount = Streaming.ReadKeyStr(r,typeof(Torlatec.DataModel.Debtor)); else _ToAccount = mas._ToAccount;
            if ((hasValueFlags & 128) != 0) _FromCompanyAddress = Streaming.ReadKeyStr(r,typeof(Torlatec.DataModel.CompanyAddress)); else _FromCompanyAddress = mas._FromCompanyAddress;
            if ((hasValueFlags & 256) != 0) _ToCompanyAddress = Streaming.ReadKeyStr(r,typeof(Torlatec.DataModel.CompanyAddress)); else _ToCompanyAddress = mas._ToCompanyAddress;
            // Countries are not diffed; a clear bit means Unknown.
            if ((hasValueFlags & 0x80000) != 0) _ToCountry = (CountryCode)r.readByte(); else _ToCountry = CountryCode.Unknown;
            if ((hasValueFlags & 0x100000) != 0) _FromCountry = (CountryCode)r.readByte(); else _FromCountry = CountryCode.Unknown;
            if ((hasValueFlags & 0x800000) != 0)
            {
                // The raw bytes replace _CustomFields. Any unpacked row is dropped when the reader
                // is for internal use or the payload lacks user fields, so UserField then rebuilds
                // the row from the new bytes.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out var IncludesUserFields);
                if (r.InternalUse || !IncludesUserFields)
                    userFields = null;
            }
            else
            {
                // Without the custom-field bit the record carries neither form of user fields.
                _CustomFields = null;
                userFields = null;
            }
        }

        /// <summary>
        /// With no unpacked row, any raw bytes are unpacked through UserField on demand; with
        /// neither form present the result is null.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields != null ? UserField[index] : null;
            return userFields[index];
        }
        public long GetUserFieldInt64(int index)
        {
            // The typed getters pass userFields, or the lazily unpacked row when only bytes exist,
            // or null when there are none, and leave the handling of that case to the
            // TableFieldDataRowBase helper.
            return TableFieldDataRowBase._getInt64(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields == null ? (_CustomFields != null ? UserField : null) : userFields, index);
        }

        /// <summary>
        /// The name-based overloads resolve the index from the definitions for this company and
        /// CLASSID, then delegate to the index versions.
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
        public void SetUserFieldSingle(string Name, Single value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

        public void SetUserFieldInt64(int index, long value)
        {
            // A default value with no user-field data yet is skipped, so no row is created just to
            // store 0; otherwise UserField unpacks the bytes into a row or builds a new one.
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != null || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null) UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, Single value)
        {
            if (userFields != null) userFields.setValue(index, value);
            else if (value != 0F || _CustomFields != null) UserField.setValue(index, value);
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

        /// <summary>
        /// User fields are defined per class id, so the table id is this type's CLASSID.
        /// </summary>
        public int UserFieldTableId() { return CLASSID; }

        public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields
        {
            get
            {
                return UserFieldDef();
            }
        }
        /// <summary>
        /// Definitions are looked up with whatever _CompanyId holds, which is 0 until SetMaster,
        /// loadFields, the CompanyId setter or saveFields with custom fields assigns it.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }

        /// <summary>
        /// The indexed set goes through UserField, so any raw bytes are unpacked first.
        /// </summary>
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replacing the values discards any packed bytes, so the two forms never disagree.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); _CustomFields = null; }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // First access builds the row from _CustomFields and drops the bytes, so from then
                // on only the row is read and saved.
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

        public int CompanyId {
            get { return _CompanyId; }
            // Write-once: ignored unless the company is still 0.
            set {if(_CompanyId == 0) _CompanyId = value; }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public void SetFlags(short Flags) { _Flags = Flags; }
        /// <summary>
        /// Assigning raw bytes drops any unpacked row, so the new bytes are what the accessors and
        /// saveFields see.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; userFields = null; }
    }
}
