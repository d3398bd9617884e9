/*
 * Represents an inventory group record. It holds a short row number, a group key and name, a flag
 * byte, and many keys into the ledger account, VAT, number series, duty group and project category
 * tables, plus optional user-defined fields. saveFields and loadFields stream the record in a
 * layout chosen by Version, with fields added at versions 5 through 9; loadFields passes versions
 * outside 4 to 9 to VersionException.Exit. User fields are kept either as raw bytes in
 * _CustomFields or as a parsed TableFieldDataRow in userFields. Readers and setters use the parsed
 * row first, and UserField builds that row lazily from the bytes. _CompanyId must be set before
 * user field definitions are looked up, because they are keyed by company and CLASSID.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class InvGroup : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 22;
        /// <summary>
        /// Parsed user fields. They stay null until UserField, SetUserFields or loadFields fills
        /// them, and once set they take priority over _CustomFields for reads, writes and saving.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        /// <summary>
        /// Takes the company from a non-null master and clears the row number; a null master leaves
        /// the record unchanged.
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
        /// The row id is held as a short, so the setter keeps only the low 16 bits of the value it
        /// is given.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr 
        {
            get => _Group;
            set => _Group = value;
        }
        public string KeyName { get { return _Name; } }
        /// <summary>
        /// Names the property that KeyStr maps to.
        /// </summary>
        public string PropertyOfKeyStr { get { return "Group"; } }

        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Notes and documents are not supported here: both read false and their setters discard
        /// the value.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public string _Group;
        short _RowNo;
        public string _Name;
        public string _TariffNumber;
        public CountryCode _CountryOfOrigin;
        /// <summary>
        /// Bits 1, 2 and 3 back _Default, _UseFirstIfBlank and _PostCostOfGoodSoldOnService; the
        /// whole byte is streamed as it is.
        /// </summary>
        byte _Flags;

        public string _InvReceipt;
        public string _RevenueAccount;
        public string _RevenueAccount1;
        public string _RevenueAccount2;
        public string _RevenueAccount3;
        public string _RevenueAccount4;
        public string _PurchaseAccount;
        public string _PurchaseAccount1;
        public string _PurchaseAccount2;
        public string _PurchaseAccount3;
        public string _PurchaseAccount4;
        public string _CostAccount;
        public string _InvAccount;
        public string _SalesVat;
        public string _SalesVat1;
        public string _SalesVat2;
        public string _SalesVat3;
        public string _SalesVat4;
        public string _PurchaseVat;
        public string _PurchaseVat1;
        public string _PurchaseVat2;
        public string _PurchaseVat3;
        public string _PurchaseVat4;
        public string _BomIssue;
        public string _BomReceipt;
        public string _BomIncreaseValue;
        public string _ProfitLossPurchase;
        public bool _Default
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        public bool _UseFirstIfBlank
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        public bool _PostCostOfGoodSoldOnService
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); }
        }
        public string _JournalOffset;
        public string _AutoNumber;
        public string _LossProfit;
        public string _Revaluation;
        public string _DutyGroup;
        public string _PrCategory;
        public double _VATExemptAmount;
        public string _VATExemptAccount;
        public string _VATExemptVat;
        /// <summary>
        /// Raw user field bytes as streamed; UserField parses them into userFields the first time
        /// it is used.
        /// </summary>
        byte[] _CustomFields;
        public Type BaseEntityType()
        {
            return typeof(InvGroup);
        }

        public override bool Equals(object obj)
        {
            var entiy = obj as InvGroup;
            if (entiy != null)
            {
                // Once either record has a nonzero row number, equality goes by row number alone;
                // when both are 0, only the same instance is equal.
                if (entiy._RowNo != 0 || _RowNo != 0)
                    return _RowNo == entiy._RowNo;
            }

            return System.Object.ReferenceEquals(this, entiy);
        }

        public override int GetHashCode()
        {
            // Records with row number 0 all share hash 0, which agrees with Equals treating them
            // by reference.
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            // Client API below 80 gets 4, 80-82 get 5, 83-85 get 6, 86-87 get 7, 88-91 get 8, and
            // 92 or above gets 9.
            if (ClientAPIVersion < 80)
                return 4;
            if (ClientAPIVersion < 83)
                return 5;
            if (ClientAPIVersion < 86)
                return 6;
            if (ClientAPIVersion < 88)
                return 7;
            if (ClientAPIVersion < 92)
                return 8;
            return 9;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            // loadFields reads the fields back in exactly this order, so inserting or moving a
            // field breaks every stream of that version.
            Torlatec.Common.StreamingManager.writeShortId(_RowNo, w);
            w.write(_Group);
            w.write(_Name);
            w.writeByte(_Flags);
            w.write(_TariffNumber);
            // The country enum is written as one byte, so only the low 8 bits of its value are
            // kept.
            w.writeByte((byte)_CountryOfOrigin);
            w.write(_RevenueAccount);
            w.write(_RevenueAccount1);
            w.write(_RevenueAccount2);
            w.write(_RevenueAccount3);
            w.write(_RevenueAccount4);
            w.write(_PurchaseAccount);
            w.write(_PurchaseAccount1);
            w.write(_PurchaseAccount2);
            w.write(_PurchaseAccount3);
            w.write(_PurchaseAccount4);
            w.write(_CostAccount);
            w.write(_InvAccount);
            w.write(_SalesVat);
            w.write(_SalesVat1);
            w.write(_SalesVat2);
            w.write(_SalesVat3);
            w.write(_SalesVat4);
            w.write(_PurchaseVat);
            w.write(_PurchaseVat1);
            w.write(_PurchaseVat2);
            w.write(_PurchaseVat3);
            w.write(_PurchaseVat4);
            w.write(_InvReceipt);
            w.write(_BomIssue);
            w.write(_BomReceipt);
            w.write(_BomIncreaseValue);
            w.write(_JournalOffset);
            w.write(_AutoNumber);
            // The version 6 duty group comes before the version 5 fields in the stream, and
            // loadFields reads them in the same order, so both methods must keep this sequence.
            if (SaveVersion >= 6)
                w.write(_DutyGroup);
            if (SaveVersion >= 5)
            {
                w.write(_LossProfit);
                w.write(_Revaluation);
            }
            if (SaveVersion >= 7)
                w.write(_PrCategory);
            if (SaveVersion >= 8)
                w.write(_ProfitLossPurchase);
            if (SaveVersion >= 9)
            {
                w.write(_VATExemptAccount);
                w.write(_VATExemptVat);
                Streaming.writeMoney(_VATExemptAmount, w);
            }
            // The company is taken from the writer before the user fields are packed, because
            // UserFieldDef looks up definitions by _CompanyId.
            _CompanyId = w.CompanyId;
            // User fields exist only from version 5 on. Parsed ones take priority and are packed
            // again from their definitions; an empty packing is written as one zero byte. Without
            // parsed values the raw bytes are written as loaded.
            if (SaveVersion >= 5 && userFields != null)
            {
                var sm = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (sm != null)
                {
                    w.writeBytes(sm);
                    // The packed buffer is released once it has been written.
                    sm.Release();
                }
                else
                    w.writeByte0();
            }
            else if (SaveVersion >= 5)
                Streaming.writeBytes(_CustomFields, w);
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 4 || SavedWithVersion > 9)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = Torlatec.Common.StreamingManager.readShortId(r);
            // A cached record with the same row number supplies the defaults passed to the string
            // and user-field readers; if there is none, this record's own current values are used.
            var cacheDefault = (InvGroup)Company.GetRecordFromCache(_CompanyId, typeof(InvGroup), _RowNo) ?? this;

            _Group = Streaming.readString(r, cacheDefault._Group, 20);
            _Name = Streaming.readString(r, cacheDefault._Name, 30);
            _Flags = r.readByte();
            _TariffNumber = Streaming.readString(r, cacheDefault._TariffNumber, 12);
            _CountryOfOrigin = (CountryCode)r.readByte();
            _RevenueAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount1 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _PurchaseAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _PurchaseAccount1 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _PurchaseAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _PurchaseAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _PurchaseAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _InvAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _SalesVat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _SalesVat1 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _SalesVat2 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _SalesVat3 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _SalesVat4 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _PurchaseVat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _PurchaseVat1 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _PurchaseVat2 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _PurchaseVat3 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _PurchaseVat4 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _InvReceipt = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _BomIssue = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _BomReceipt = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _BomIncreaseValue = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _JournalOffset = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _AutoNumber = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            // The nested checks below mirror the flat ones in saveFields; since each version
            // includes every lower one, both methods reach the same fields.
            if (SavedWithVersion >= 6)
                _DutyGroup = Streaming.ReadKeyStr(r, typeof(InvDutyGroup));
            if (SavedWithVersion >= 5)
            {
                _LossProfit = Streaming.ReadKeyStr(r, typeof(GLAccount));
                _Revaluation = Streaming.ReadKeyStr(r, typeof(GLAccount));
                if (SavedWithVersion >= 7)
                {
                    _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
                    if (SavedWithVersion >= 8)
                    {
                        _ProfitLossPurchase = Streaming.ReadKeyStr(r, typeof(GLAccount));
                        if (SavedWithVersion >= 9)
                        {
                            _VATExemptAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
                            _VATExemptVat = Streaming.ReadKeyStr(r, typeof(GLVat));
                            _VATExemptAmount = Streaming.readMoney32Null(r);
                        }
                    }
                }
            }
            if (SavedWithVersion >= 5)
            {
                bool userFieldsDefaultValue;
                // When the out flag reports that the cached default was used and the reader is not
                // internal, the cached record's parsed row is reused, so both records then point
                // to the same TableFieldDataRow object. Otherwise userFields is cleared and is
                // parsed again from _CustomFields when needed.
                _CustomFields = Streaming.readBytes(cacheDefault._CustomFields, r, out userFieldsDefaultValue);
                if (userFieldsDefaultValue && !r.InternalUse)
                    this.userFields = cacheDefault.userFields;
                else
                    this.userFields = null;
            }
        }
        /// <summary>
        /// Reads from the parsed row if there is one. With neither a row nor bytes it returns null
        /// without creating a row; otherwise UserField parses the bytes and keeps the resulting
        /// row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];

            return _CustomFields == null ? null : UserField[index];
        }

        public long GetUserFieldInt64(int index)
        {
            // Picks the source the same way as GetUserFieldIdx. When there is neither a row nor
            // bytes, a null row is handed to the TableFieldDataRowBase helper, which decides the
            // result.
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
        /// Each by-name accessor finds the index through GetUserFieldIndex, which depends on
        /// _CompanyId and CLASSID, and then calls the matching index overload.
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
        /// Without a parsed row or raw bytes, a default value is dropped instead of creating a row.
        /// Example: SetUserFieldInt64(2, 0) on a record with neither does nothing, while
        /// SetUserFieldInt64(2, 5) makes UserField build a row from the null bytes and stores 5 in
        /// it.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Same rule as the other typed setters, with DateTime.MinValue counting as the empty
        /// value.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// Here null is the empty value; a date that is set creates the row.
        /// </summary>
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

        /// <summary>
        /// Null and empty strings count as the empty value.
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

        public IEnumerable<Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Definitions are looked up by company and class id, so a record whose _CompanyId is still
        /// 0 queries company 0.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        /// <summary>
        /// This and SetUserField go through UserField, so they parse the bytes into a row even when
        /// they only read.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Always goes through UserField and creates the row if needed, unlike the typed setters,
        /// which may skip default values.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        /// <summary>
        /// Replaces any parsed row with one built from the given values; saveFields then packs this
        /// row instead of writing _CustomFields.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            // Write-once: this setter never replaces a nonzero company.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        /// <summary>
        /// Excluded from Json.NET serialization. The getter parses _CustomFields on first access
        /// and stores the result in userFields, so later edits go to that row and saveFields writes
        /// them out.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set
            {
                userFields = value;
            }
        }
    }
}
