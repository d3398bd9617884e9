/*
 * A work installation record belongs to a company and can be tied to a debtor or creditor account,
 * whose account, country and type it copies in SetMaster. saveFields writes it as a binary stream:
 * a bitmask that marks which optional fields are present, then the row id, code and name, then
 * each present field. loadFields reads that stream back in the same order and passes values from
 * any cached record with the same row id to each read. User-defined fields are kept either as
 * packed bytes or as a row built from them, and every getter and setter works from whichever one
 * exists. AccountCacheFilter selects cached installations by account type and account.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class WorkInstallation : ITableFieldData, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName, IToolTip
    {
        /// <summary>
        /// Bit 1 backs HasNotes and bit 2 backs HasDocs; the byte is streamed only when it is
        /// nonzero (mask bit 16384).
        /// </summary>
        private byte AttachmentFlags;
        public const int CLASSID = 180;
        /// <summary>
        /// Row of user-field values built from the packed bytes; while it is null, _CustomFields is
        /// the only source, and the UserField property builds it on first access.
        /// </summary>
        private TableFieldDataRow userFields;
        int _CompanyId, _RowId;
        public string _Code;
        public String _Name;
        public String _Address1;
        public String _Address2;
        public String _Address3;
        public String _City;
        public CountryCode _Country;
        public String _ZipCode;
        public String _Phone;
        public string _Group;

        /// <summary>
        /// Bit 1 backs _Blocked; the byte is streamed only when it is nonzero (mask bit 1).
        /// </summary>
        byte _Flags;

        public string _LegalIdent;
        public String _GLN;
        public String _DCAccount;
        public String _Contact;
        public String _DeliveryTerm;
        public String _DeliveryId;
        public string _IndustryCode;
        public byte _DCType;
        public string _ContactPerson;
        public string _ContactEmail;
        /// <summary>
        /// Packed user-field bytes as read by loadFields; saveFields writes them back unchanged
        /// when no row has been built from them.
        /// </summary>
        byte[] _CustomFields;

        public bool MasterIsSet()
        {
            return true;
        }
        public Type GetMaster()
        {
            return typeof(Company);
        }
        /// <summary>
        /// A null master is ignored; any other master supplies the company id, and a DCAccount
        /// master also supplies account, country and type and resets _RowId to 0, so Equals then
        /// compares this record by reference rather than by row id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity == null)
                return;
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCAccount dc)
            {
                _DCAccount = dc._Account;
                _Country = dc._Country;
                _DCType = dc.__DCType();
                _RowId = 0;
            }
        }
        public Type BaseEntityType()
        {
            return typeof(WorkInstallation);
        }
        public string KeyStr { get { return _Code; } set { _Code = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }

        public DateTime UpdatedAt { get; set; }
        public object Attachment { get; set; }
        /// <summary>
        /// The setter clears bit 1 and then sets it from value, leaving bit 2 untouched; e.g. flags
        /// 3 set to false gives 2, and flags 2 set to true gives 3.
        /// </summary>
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (Byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (Byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
        /// <summary>
        /// When either side has a nonzero row id, equality is decided by row id alone: two objects
        /// with row id 5 are equal, and 0 against 5 is unequal; when both are 0 it falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is WorkInstallation other)
            {
                if (other._RowId != 0 || _RowId != 0)
                    return _RowId == other._RowId;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Matches Equals: equal row ids give equal hashes, and unsaved records all hash to 0 and
        /// are told apart by reference.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }


        public int ClassId() { return WorkInstallation.CLASSID; }

        public bool _Blocked { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }

        /// <summary>
        /// Returns 1 whatever the client API version is; loadFields rejects any other saved
        /// version.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1; // SavedWithVersion
        }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // One bit per optional field that differs from its default; e.g. only City and Country
            // set gives 16 | 128 = 144, and the stream is 144, row id, code, name, city string,
            // country byte.
            int SaveMask = 0;
            if (_Flags != 0) SaveMask |= 1;
            if (_Address1 != null) SaveMask |= 2;
            if (_Address2 != null) SaveMask |= 4;
            if (_Address3 != null) SaveMask |= 8;
            if (_City != null) SaveMask |= 16;
            if (_Phone != null) SaveMask |= 32;
            if (_ZipCode != null) SaveMask |= 64;
            if (_Country != CountryCode.Unknown) SaveMask |= 128;
            if (_DCAccount != null) SaveMask |= 256;
            if (_Group != null) SaveMask |= 512;
            if (_LegalIdent != null) SaveMask |= 1024;
            if (_ContactPerson != null) SaveMask |= 2048;
            if (_ContactEmail != null) SaveMask |= 4096;
            if (_GLN != null) SaveMask |= 8192;
            if (AttachmentFlags != 0) SaveMask |= 16384;
            if (_Contact != null) SaveMask |= 32768;
            if (_DeliveryTerm != null) SaveMask |= 65536;
            if (_DeliveryId != null) SaveMask |= 131072;

            w.writeNum(SaveMask);
            w.writeNum(_RowId);
            Streaming.writeString(this._Code, w);
            Streaming.writeString(this._Name, w);
            // Write order is not bit order: after Group (512) come Contact (32768) and
            // DeliveryTerm (65536), then LegalIdent (1024) onward, and AttachmentFlags comes last;
            // loadFields reads in exactly this order, so both methods must change together.
            if ((SaveMask & 1) != 0) w.write(this._Flags);
            if ((SaveMask & 2) != 0) w.writeNotNullStr(this._Address1);
            if ((SaveMask & 4) != 0) w.writeNotNullStr(this._Address2);
            if ((SaveMask & 8) != 0) w.writeNotNullStr(this._Address3);
            if ((SaveMask & 16) != 0) w.writeNotNullStr(this._City);
            if ((SaveMask & 32) != 0) w.writeNotNullStr(this._Phone);
            if ((SaveMask & 64) != 0) w.writeNotNullStr(this._ZipCode);
            // The country is cast to a single byte here, and loadFields casts the byte back to
            // CountryCode.
            if ((SaveMask & 128) != 0) w.write((byte)this._Country);
            // The type is stored only together with the account; a record without an account loads
            // with type 0.
            if ((SaveMask & 256) != 0)
            {
                w.write(this._DCType);
                w.writeNotNullStr(this._DCAccount);
            }
            if ((SaveMask & 512) != 0) w.writeNotNullStr(this._Group);
            if ((SaveMask & 32768) != 0) w.writeNotNullStr(this._Contact);
            if ((SaveMask & 65536) != 0) w.writeNotNullStr(this._DeliveryTerm);
            if ((SaveMask & 1024) != 0) w.writeNotNullStr(this._LegalIdent);
            if ((SaveMask & 2048) != 0) w.writeNotNullStr(this._ContactPerson);
            if ((SaveMask & 4096) != 0) w.writeNotNullStr(this._ContactEmail);
            if ((SaveMask & 8192) != 0) w.writeNotNullStr(this._GLN);
            if ((SaveMask & 131072) != 0) w.writeNotNullStr(this._DeliveryId);
            if ((SaveMask & 16384) != 0) w.write(this.AttachmentFlags);
            _CompanyId = w.CompanyId;


            // A row that has been built is packed against the current field definitions, and a
            // zero byte is written when packing returns nothing; otherwise the raw bytes from
            // loading are passed through, so user fields that were never touched survive a load
            // and save without being decoded.
            if (userFields != null)
            {
                var UDLAccessor = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (UDLAccessor != null)
                {
                    w.writeBytes(UDLAccessor);
                    UDLAccessor.Release();
                }
                else w.writeByte0();
            }
            else
              Streaming.writeBytes(_CustomFields, w);
        }
        /// <summary>
        /// The version is checked before anything is read; the row id read next selects the cached
        /// record whose values are handed to each string read along with a length limit, and when
        /// none is cached, this object's own previous values are used.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            int LoadMask = (int)r.readNum();
            _RowId = (int)r.readNum();
            // The lookup needs both the company id from the reader and the row id just read, so
            // these two reads must stay ahead of it.
            var orgRec = (WorkInstallation)Company.GetRecordFromCache(_CompanyId, typeof(WorkInstallation), _RowId) ?? this;
            this._Code = Streaming.readString(r, orgRec._Code, 20);
            this._Name = Streaming.readString(r, orgRec._Name, 60);
            // Each absent field is reset to its default, so loading into a reused object leaves no
            // values from an earlier load.
            if ((LoadMask & 1) != 0) this._Flags = r.readByte(); else this._Flags = 0;
            if ((LoadMask & 2) != 0) this._Address1 = Streaming.readString(r, orgRec._Address1, 60); else this._Address1 = null;
            if ((LoadMask & 4) != 0) this._Address2 = Streaming.readString(r, orgRec._Address2, 60); else this._Address2 = null;
            if ((LoadMask & 8) != 0) this._Address3 = Streaming.readString(r, orgRec._Address3, 60); else this._Address3 = null;
            if ((LoadMask & 16) != 0) this._City = Streaming.readString(r, orgRec._City, 30); else this._City = null;
            if ((LoadMask & 32) != 0) this._Phone = Streaming.readString(r, orgRec._Phone, 30); else this._Phone = null;
            if ((LoadMask & 64) != 0) this._ZipCode = Streaming.readString(r, orgRec._ZipCode, 12); else this._ZipCode = null;
            if ((LoadMask & 128) != 0) this._Country = (CountryCode)r.readByte(); else this._Country = CountryCode.Unknown;
            if ((LoadMask & 256) != 0)
            {
                this._DCType = r.readByte();
                // Types 0 and 1 read the account as a Debtor key and any higher type as a Creditor
                // key; e.g. type 2 reads a Creditor key.
                this._DCAccount = Streaming.ReadKeyStr(r, _DCType <= 1 ? typeof(Debtor) : typeof(Creditor));
            }
            else
            {
                this._DCType = 0;
                this._DCAccount = null;
            }
            if ((LoadMask & 512) != 0) this._Group = Streaming.ReadKeyStr(r, typeof(WorkInstallationGroup)); else this._Group = null;
            if ((LoadMask & 32768) != 0) this._Contact = Streaming.readString(r, orgRec._Contact, 100); else this._Contact = null;
            if ((LoadMask & 65536) != 0) this._DeliveryTerm = Streaming.ReadKeyStr(r, typeof(DeliveryTerm)); else this._DeliveryTerm = null;
            if ((LoadMask & 1024) != 0) this._LegalIdent = Streaming.readString(r, orgRec._LegalIdent, 20); else this._LegalIdent = null;
            if ((LoadMask & 2048) != 0) this._ContactPerson = Streaming.readString(r, orgRec._ContactPerson, 50); else this._ContactPerson = null;
            if ((LoadMask & 4096) != 0) this._ContactEmail = Streaming.readString(r, orgRec._ContactEmail, 200); else this._ContactEmail = null;
            if ((LoadMask & 8192) != 0) this._GLN = Streaming.readString(r, orgRec._GLN, 13); else this._GLN = null;
            if ((LoadMask & 131072) != 0) this._DeliveryId = Streaming.readString(r, orgRec._DeliveryId, 20); else this._DeliveryId = null;
            if ((LoadMask & 16384) != 0) AttachmentFlags = r.readByte(); else AttachmentFlags = 0;
            bool DataExist;
            // DataExist reports whether the stream carried user-field data; the cached record's
            // bytes are passed along for the read.
            _CustomFields = Streaming.readBytes(orgRec._CustomFields, r, out DataExist);
            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&. The cached record's row object is shared by reference, so changes through either
            // record show in both; otherwise the row is cleared so the next UserField access
            // rebuilds it from _CustomFields.
            if (!r.InternalUse & DataExist)
                this.userFields = orgRec.userFields;
            else this.userFields = null;
        }

        /// <summary>
        /// The built row is preferred; with no row and no packed bytes it returns null without
        /// creating a row, and otherwise UserField builds one.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null) return userFields[index];
            return _CustomFields == null ? null : UserField[index];
        }

        public long GetUserFieldInt64(int index)
        {
            // Typed getters pass null when neither a row nor packed bytes exist, leaving the
            // result for that case to TableFieldDataRowBase.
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
        /// The name overloads resolve the index for this company and class id, then delegate to the
        /// index overloads.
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
        /// An existing row always takes the value; without one, a row is created only for a nonzero
        /// value or when packed bytes exist, so writing 0 to a record with no user-field data
        /// creates nothing.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0L || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// DateTime.MinValue counts as the default here, the same as 0 does for the numeric
        /// setters.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// A null value on a record with neither a row nor packed bytes is skipped.
        /// </summary>
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null)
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
            else if (value != 0f || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Only true can create a row when none exists and no packed bytes are present.
        /// </summary>
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Both null and empty strings count as the default and do not create a row.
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
            return WorkInstallation.CLASSID;
        }

        /// <summary>
        /// Exposes the same TableField definitions as UserFieldDef, typed as UserDefinedField.
        /// </summary>
        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return this.UserFieldDef(); } }

        /// <summary>
        /// Definitions are looked up by _CompanyId and CLASSID, so the company id must be set
        /// first.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, WorkInstallation.CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, WorkInstallation.CLASSID, Name);
        }

        /// <summary>
        /// Goes through UserField, which builds a row even when the record has no user-field data.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, WorkInstallation.CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, WorkInstallation.CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Unlike the typed setters, this builds the row even for default values.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            this.UserField[index] = value;
        }

        /// <summary>
        /// Replaces the row with one built from the array; from then on saveFields packs this row
        /// instead of writing _CustomFields.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            this.userFields = new TableFieldDataRow(Values);
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // Builds the row from the packed bytes, which may be null, and keeps it for later
                // calls and for saveFields.
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, WorkInstallation.CLASSID));
            }
            set
            {
                this.userFields = value;
            }
        }

        /// <summary>
        /// The setter takes effect only while the id is 0, after which it is ignored; SetMaster,
        /// saveFields and loadFields assign the field directly and bypass this check.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        /// <summary>
        /// Returns only the first address line.
        /// </summary>
        public string Address 
        {
            get { return _Address1; }
        }

        /// <summary>
        /// Code and name form the first line, followed by each non-null address line, a zip and
        /// city line when either is set, and the legal identifier with a localized label; e.g. code
        /// A1, name Site, zip 1000 and city Town give "A1 Site\n1000 Town".
        /// </summary>
        public string ToolTip()
        {
            var sb = Torlatec.Common.Utility.StringBuilderReuse.Create();
            sb.Append(_Code).Append(' ').Append(_Name);
            if (_Address1 != null)
                sb.Append("\n").Append(_Address1);
            if (_Address2 != null)
                sb.Append("\n").Append(_Address2);
            if (_Address3 != null)
                sb.Append("\n").Append(_Address3);

            if (_ZipCode != null || _City != null)
                sb.Append("\n").Append(_ZipCode).Append(" ").Append(_City);

            if (_LegalIdent != null)
                sb.Append("\n").Append(ClientTools.Localization.lookup("CompanyRegNo")).Append(':', ' ').Append(_LegalIdent);
            return sb.ToStringAndRelease();
        }
    }

    /// <summary>
    /// Accepts an installation when its account type matches and its account is either unset or
    /// equal to the filter's account. For a filter of type 1 and account 100, a record of type 1
    /// with no account passes, type 1 with account 100 passes, and type 2 with account 100 fails.
    /// </summary>
    public class AccountCacheFilter : SQLCacheFilter
    {
        readonly byte DCType;
        readonly string DCAccount;
        public AccountCacheFilter(SQLCache cache, byte DCType, string DCAccount) : base(cache)
        {
            this.DCType = DCType; this.DCAccount = DCAccount;
        }
        public override bool IsValid(object rec)
        {
            // rec must be a WorkInstallation, because the cast throws InvalidCastException for any
            // other type.
            var wi = (WorkInstallation)rec;
            return wi._DCType == this.DCType && (wi._DCAccount == null || wi._DCAccount == this.DCAccount);
        }
    }

}
