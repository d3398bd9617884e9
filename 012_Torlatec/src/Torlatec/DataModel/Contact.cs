/*
 * Contact is a persisted child record tied to an owning account through SetMaster. It carries a
 * byte of document flags, attachment bits and optional per-company user fields. SetMaster copies
 * the owner's company and account key. saveFields and loadFields stream the fields in one fixed
 * order, and the optional parts depend on the format version that Version picks. User fields live
 * either as raw bytes in _CustomFields or as a decoded TableFieldDataRow in userFields. UserField
 * builds that row lazily, and the row takes precedence whenever it exists.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;

namespace Torlatec.DataModel
{
    public class Contact : TorlatecChildEntity, ITableFieldData
    {
        /// <summary>
        /// These are bit masks into _Flags, which is a single byte, so all eight masks use its low
        /// eight bits. Each bool property below clears its own bit and then sets it from the value.
        /// </summary>
        public const int InvoiceFlag = 0x0001;
        public const int AccountStatementFlag = 0x0002;
        public const int InterestNoteFlag = 0x0004;
        public const int CollectionLetterFlag = 0x0008;
        public const int PacknoteFlag = 0x0010;
        public const int ConfirmationFlag = 0x0020;
        public const int OfferFlag = 0x0040;
        /// <summary>
        /// Unlike the other masks, this bit stores the inverse: a set bit means _GetEmailIfContact
        /// is false, so a zeroed _Flags reads as true.
        /// </summary>
        public const int GetEmailIfContactFlag = 0x0080;

        /// <summary>
        /// Bit 1 backs HasNotes and bit 2 backs HasDocs. saveFields and loadFields write and read
        /// the byte whole.
        /// </summary>
        byte AttachmentFlags;

        /// <summary>
        /// Returns true unconditionally, so a Contact counts as having its master whether or not
        /// SetMaster ran.
        /// </summary>
        public bool MasterIsSet() { return true; }
        public Type GetMaster() { return typeof(DCAccount); }

        /// <summary>
        /// Copies the company and the owning account from whichever master type is given, and
        /// clears _RowId in every branch, including the fallback. For a CrmProspect, _DCAccount is
        /// its RowId converted by NumberConvert.ToString, and _DCType is Prospect.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCAccount dcMaster)
            {
                _DCAccount = dcMaster._Account;
                _DCType = dcMaster.__DCType();
                _RowId = 0;
            }
            else if (MasterEntity is DCOrder dcOrder)
            {
                _DCAccount = dcOrder._DCAccount;
                _DCType = dcOrder.__DCType();
                _RowId = 0;
            }
            else if (MasterEntity is CrmProspect prospect)
            {
                _DCAccount = NumberConvert.ToString(prospect.RowId);
                _DCType = (byte)DCType.Prospect;
                _RowId = 0;
            }
            else if (MasterEntity is Project project)
            {
                // A project always maps to the Debtor type here and supplies its own _DCAccount.
                _DCAccount = project._DCAccount;
                _DCType = (byte)DCType.Debtor;
                _RowId = 0;
            }
            else
                _RowId = 0;
        }

        /// <summary>
        /// Example: with _Flags 0x05, setting _Invoice false computes (0x05 &amp; ~0x01) | 0 =
        /// 0x04, so _InterestNote stays set.
        /// </summary>
        public bool _Invoice { get { return (_Flags & InvoiceFlag) != 0; } set { _Flags = (byte)((_Flags & ~InvoiceFlag) | (value ? InvoiceFlag : 0)); } }
        public bool _AccountStatement { get { return (_Flags & AccountStatementFlag) != 0; } set { _Flags = (byte)((_Flags & ~AccountStatementFlag) | (value ? AccountStatementFlag : 0)); } }
        public bool _InterestNote { get { return (_Flags & InterestNoteFlag) != 0; } set { _Flags = (byte)((_Flags & ~InterestNoteFlag) | (value ? InterestNoteFlag : 0)); } }
        public bool _CollectionLetter { get { return (_Flags & CollectionLetterFlag) != 0; } set { _Flags = (byte)((_Flags & ~CollectionLetterFlag) | (value ? CollectionLetterFlag : 0)); } }
        public bool _Packnote { get { return (_Flags & PacknoteFlag) != 0; } set { _Flags = (byte)((_Flags & ~PacknoteFlag) | (value ? PacknoteFlag : 0)); } }
        public bool _Confirmation { get { return (_Flags & ConfirmationFlag) != 0; } set { _Flags = (byte)((_Flags & ~ConfirmationFlag) | (value ? ConfirmationFlag : 0)); } }
        public bool _Offer { get { return (_Flags & OfferFlag) != 0; } set { _Flags = (byte)((_Flags & ~OfferFlag) | (value ? OfferFlag : 0)); } }
        /// <summary>
        /// Setting true computes (_Flags &amp; ~0x80) | 0, which clears bit 0x80. Setting false
        /// sets that bit, and the getter tests for zero.
        /// </summary>
        public bool _GetEmailIfContact { get { return (_Flags & GetEmailIfContactFlag) == 0; } set { _Flags = (byte)((_Flags & ~GetEmailIfContactFlag) | (value ? 0 : GetEmailIfContactFlag)); } }
        /// <summary>
        /// The key is the row id as text; the setter parses the string back and casts it to int.
        /// </summary>
        public string KeyStr { get { return NumberConvert.ToStringNull(_RowId); } set { _RowId = (int)NumberConvert.ToInt(value);}}
        public String KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Name"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
        public object Attachment { get; set; }

        /// <summary>
        /// Two contacts are equal by row id as soon as either one has a nonzero id; when both are
        /// 0, only the same instance matches. Example: ids 5 and 5 are equal, 5 and 0 are not, and
        /// two distinct objects with id 0 are not.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Contact e)
            {
                if (e._RowId != 0 || this._RowId != 0)
                    return this._RowId == e._RowId;
            }
            return this == obj;
        }
        /// <summary>
        /// Hashes by row id, which stays consistent with Equals; every contact with row id 0 shares
        /// hash 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }
        public Type BaseEntityType()
        {
            return typeof(Contact);
        }
        /// <summary>
        /// Maps the client API level to a stream format: 90 and above gives 8, 77 to 89 gives 7,
        /// and anything lower gives 6. This matches the 6 to 8 range that loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 90) return 8;
            if (ClientAPIVersion >= 77)
                return 7;
            return 6;
        }
        public int ClassId() { return CLASSID; }
        public const int CLASSID = 60;

        #region NET Attached properties
        private int _CompanyId;
        protected internal int _RowId;
        public byte _DCType;
        public string _DCAccount;
        public string _Name;
        public string _Email;
        public string _Mobil;
        public string _EAN;
        public string _ReferenceId;

        public ContactTitle _Title;
        public ContactTitle _ContactType;
        private byte _Flags;
        public long _Interests;
        public long _Products;
        private byte[] _CustomFields;

        private TableFieldDataRow userFields;

        /// <summary>
        /// Write-once: the setter only takes effect while the company is still 0, so a loaded or
        /// mastered contact keeps its company.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public byte Flags { get { return _Flags; } }
        public void SetFlags(byte Flags) { _Flags = Flags; }
        /// <summary>
        /// Replaces the raw user-field bytes and drops any decoded row, so the next UserField
        /// access rebuilds the row from the new bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            this.userFields = null;
        }

        /// <summary>
        /// Writes the fields in the exact order loadFields reads them. The reference id is added
        /// from version 7 and the contact type from version 8. The account string is written only
        /// when _DCType is nonzero.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Name);
            w.write(_Email);
            w.write(_Mobil);
            w.write((byte)_Title);
            w.write(_Flags);
            w.writeNum((long)_Interests);
            w.writeNum((long)_Products);
            w.write(_EAN);
            w.write(AttachmentFlags);
            if (SaveVersion >= 7)
                w.write(_ReferenceId);
            w.writeByte((byte)_DCType);
            if (_DCType != 0)
                w.write(_DCAccount);
            if (SaveVersion >= 8)
                w.writeByte((byte)_ContactType);

            // The company is taken from the writer before the user fields are packed, because
            // UserFieldDef looks up the field definitions by _CompanyId.
            _CompanyId = w.CompanyId;
            // A decoded row wins over the raw bytes, since edits through UserField or the setters
            // reach only userFields. Without a row, the stored bytes are written as they are.
            if (userFields != null)
            {
                var ms = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (ms != null)
                {
                    w.writeBytes(ms);
                    // The packed buffer is released once its bytes have been written.
                    ms.Release();
                }
                else
                    w.writeByte(0);  // no user fields
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }

        /// <summary>
        /// Rejects versions outside 6 to 8, then reads in saveFields' order. A cached record with
        /// the same company and row id supplies the default values passed to each readString call;
        /// this object does so when nothing is cached.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 8) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            var def = (Contact)Company.GetRecordFromCache(_CompanyId, typeof(Contact), _RowId) ?? this;
            _Name = Streaming.readString(r, def._Name, CLASSID);
            _Email = Streaming.readString(r, def._Email, 200);
            _Mobil = Streaming.readString(r, def._Mobil, 20);
            _Title = (ContactTitle)r.readByte();
            _Flags = r.readByte();
            _Interests = (long)Streaming.readNum64Null(r);
            _Products = (long)Streaming.readNum64Null(r);
            _EAN = Streaming.readString(r, def._EAN, 13);
            AttachmentFlags = r.readByte();
            if (SavedWithVersion >= 7)
                _ReferenceId = Streaming.readString(r, def._ReferenceId, 20);
            _DCType = Streaming.readByteNull(r);
            if (_DCType != 0)
            {
                // Type 1 reads a Debtor key and type 2 a Creditor key. Any other nonzero type
                // reads a plain string with 20 as its limit.
                if (_DCType == 1)
                    _DCAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
                else if (_DCType == 2)
                    _DCAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
                else
                    _DCAccount = Streaming.readString(r, def._DCAccount, 20);
            }
            if (SavedWithVersion >= 8)
                _ContactType = (ContactTitle)r.readByte();

            bool hasUserFields;
            // hasUserFields reports whether the stream carried user fields. Outside internal use,
            // the decoded row is borrowed from the cached record. Otherwise it is cleared, so
            // UserField rebuilds it from _CustomFields.
            _CustomFields = Streaming.readBytes(def._CustomFields, r, out hasUserFields);
            if (!r.InternalUse && hasUserFields)
                this.userFields = def.userFields;
            else
                this.userFields = null;
        }

        /// <summary>
        /// Readers prefer the decoded row. When there is no row and no raw bytes, they pass null
        /// rather than create an empty row through UserField.
        /// </summary>
        public object GetUserFieldIdx(int index) { return userFields != null ? userFields[index] : _CustomFields != null ? UserField[index] : null; }
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public Double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public Single GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }
        /// <summary>
        /// The name-based overloads resolve the index through GetUserFieldIndex, which depends on
        /// _CompanyId being set.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public Double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public Single GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, Double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, Single value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// Setters skip creating a row when the value is the type's default and no bytes are
        /// stored. Example: SetUserFieldInt64(3, 0) does nothing on a contact with neither
        /// userFields nor _CustomFields, while the value 7 builds the row through UserField and
        /// stores 7 in it.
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
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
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
            else if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, Single value)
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
        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }
        /// <summary>
        /// Field definitions and name lookups are keyed by the company and CLASSID 60.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replaces the decoded row with one built from the given values. _CustomFields keeps its
        /// bytes but is bypassed while userFields is set.
        /// </summary>
        public void SetUserFields(object[] Values) { this.userFields = new TableFieldDataRow(Values); }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField { get { return this.userFields ?? (this.userFields = new TableFieldDataRow(this._CustomFields, this._CompanyId, CLASSID)); } set { this.userFields = value; } }
        #endregion
    }
}
