using System;
#if !SILVERLIGHT
#endif
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using System.Collections.Generic;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// This should never be used directly.
    /// It is the base class for CreditorGroup and DebtorGroup.
    /// </summary>
    public abstract class DCGroup : ITableFieldData, TorlatecStreamableEntity
    {
        private TableFieldDataRow userFields;
        private const byte _DCType = 0;
        private int _CompanyId;
        private short _RowNo;
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public string _Group;
        public string _Name;
        private byte _Flags;
        public byte _PriceGroup;
        public double _PaymentFee;
        public string _PriceList;
        public string _AutoNumber;
        public string _LayoutGroup;
        public string _ItemNameGroup;
        public string _InvoiceSerie;
        public string _BankMessage;
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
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

        public string KeyStr
        {
            get { return _Group; }
            set { _Group = value; }
        }

        public string KeyName
        {
            get { return _Name; }
        }

        public string PropertyOfKeyStr { get { return "Group"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public bool _RevenueFollowDC { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & 0xFE) | (value ? 1 : 0)); } }
        public bool _Default { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & 0xFD) | (value ? 2 : 0)); } }
        public bool _UseFirstIfBlank { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & 0xFB) | (value ? 4 : 0)); } }
        public bool _CompressPosting { get { return (_Flags & 8) == 0; } set { _Flags = (byte)((_Flags & 0xF7) | (value ? 0 : 8)); } }
        public bool _ExemptDuty { get { return (_Flags & 0x10) != 0; } set { _Flags = (byte)((_Flags & 0xEF) | (value ? 16 : 0)); } }
        public bool _MandatoryItem { get { return (_Flags & 0x20) != 0; } set { _Flags = (byte)((_Flags & 0xDF) | (value ? 32 : 0)); } }
        public string _SummeryAccount;
        public string _RevenueAccount;
        public string _RevenueAccount1;
        public string _RevenueAccount2;
        public string _RevenueAccount3;
        public string _RevenueAccount4;
        public string _EndDiscountAccount;
        public string _DiscountAccount;
        public string _DiscountAccountOffset;
        public string _SettlementDiscountAccount;
        public string _CurrencyAdjustment;
        public string _Vat;
        public string _Vat1;
        public string _Vat2;
        public string _Vat3;
        public string _Vat4;
        public string _VatOpr;
        public string _VatOpr1;
        public string _VatOpr2;
        public string _VatOpr3;
        public string _VatOpr4;
        private byte[] _CustomFields;

        override public bool Equals (object obj)
        {
            DCGroup other = obj as DCGroup;
            if (other != null)
            {
                if (other._RowNo == 0 && this._RowNo == 0)
                    return object.ReferenceEquals(this, other);
                return _RowNo == other._RowNo && __DCType() == other.__DCType();
            }
            return object.ReferenceEquals (this, other);
        }
        override public int GetHashCode ()
        {
            return _RowNo * (__DCType() << 10);
        }

        internal virtual byte __DCType() { return _DCType; }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 70) return 3;
            if (ClientAPIVersion < 73) return 4;
            if (ClientAPIVersion < 78) return 5;
            if (ClientAPIVersion < 80) return 6;
            if (ClientAPIVersion < 85) return 7;
            if (ClientAPIVersion < 87) return 8;
            if (ClientAPIVersion < 93) return 9;
            return 10;
        }
        public int ClassId() { return __DCType() == 2 ? CreditorGroup.CLASSID : DebtorGroup.CLASSID; }

        public void saveFields (CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Group);
            w.write(_Name);
            w.writeByte(_Flags);
            if (SaveVersion >= 7)
                    w.writeByte(Streaming.GetValueOrDefault(this._PriceGroup));
            // version 10 we are changing fields
            if (SaveVersion >= 10)
            {
                w.write(_BankMessage);
            }
            w.write(_SummeryAccount);
            w.write(_RevenueAccount);
            w.write(_RevenueAccount1);
            w.write(_RevenueAccount2);
            w.write(_RevenueAccount3);
            w.write(_RevenueAccount4);
            w.write(_EndDiscountAccount);
            w.write(_SettlementDiscountAccount);
            w.write(_Vat);
            w.write(_Vat1);
            w.write(_Vat2);
            w.write(_Vat3);
            w.write(_Vat4);
            w.write(_VatOpr);
            w.write(_VatOpr1);
            w.write(_VatOpr2);
            w.write(_VatOpr3);
            w.write(_VatOpr4);
            w.write(_PriceList);
            w.write(_AutoNumber);
            if (SaveVersion >= 4)
            {
                w.write(_LayoutGroup);
                w.write(_ItemNameGroup);
            }
            if (SaveVersion >= 5)
                w.write(_CurrencyAdjustment);
            if (SaveVersion >= 8)
            {
                w.write(_DiscountAccount);
                w.write(_DiscountAccountOffset);
            }
            if (SaveVersion >= 9)
                w.write(_InvoiceSerie);
            if (SaveVersion >= 6)
                Streaming.writeMoney(_PaymentFee, w);
            _CompanyId = w.CompanyId;

            if (SaveVersion >= 7 && userFields != null)
            {
                var ustream = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (ustream != null)
                {
                    w.writeBytes(ustream);
                    ustream.Release();
                }
                else
                    w.writeByte0();
            }
            else if (SaveVersion >= 7)
                Streaming.writeBytes(_CustomFields, w);
        }

        public void loadFields (CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 3 || SavedWithVersion > 10) VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);

            DCGroup DefaultInstance = (DCGroup)Company.GetRecordFromCache(_CompanyId, this.__DCType() == 1 ? typeof(DebtorGroup) : typeof(CreditorGroup), _RowNo) ?? this;

            this._Group = Streaming.readString(r, DefaultInstance._Group, 20);
            this._Name = Streaming.readString(r, DefaultInstance._Name, 40);
            _Flags = r.readByte();
            if (SavedWithVersion >= 7)
                _PriceGroup = Streaming.readByteNull(r);
            if (SavedWithVersion >= 10)
                _BankMessage = Streaming.readString(r, DefaultInstance._BankMessage, 120);
            _SummeryAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount1 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _EndDiscountAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _SettlementDiscountAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat1 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat2 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat3 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat4 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _VatOpr = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _VatOpr1 = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _VatOpr2 = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _VatOpr3 = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _VatOpr4 = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _PriceList = Streaming.ReadKeyStr(r, this.__DCType() == 2 ? typeof(CreditorPriceList) : typeof(DebtorPriceList));
            if (SavedWithVersion >= 3)
                _AutoNumber = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            if (SavedWithVersion >= 4)
            {
                _LayoutGroup = Streaming.ReadKeyStr(r, this.__DCType() == 2 ? typeof(CreditorLayoutGroup) : typeof(DebtorLayoutGroup));
                _ItemNameGroup = Streaming.ReadKeyStr(r, typeof(InvItemNameGroup));
            }
            if (SavedWithVersion >= 5)
                _CurrencyAdjustment = Streaming.ReadKeyStr(r, typeof(GLAccount));
            if (SavedWithVersion >= 8)
            {
                _DiscountAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
                _DiscountAccountOffset = Streaming.ReadKeyStr(r, typeof(GLAccount));
            }
            if (SavedWithVersion >= 9)
                _InvoiceSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            if (SavedWithVersion >= 6)
                this._PaymentFee = Streaming.readMoney32Null(r);
            if (SavedWithVersion >= 7)
            {
                bool eq;
                _CustomFields = Streaming.readBytes(DefaultInstance._CustomFields, r, out eq);
                if (eq && !r.InternalUse)
                    userFields = DefaultInstance.userFields;
                else
                    userFields = null;
            }
        }

        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];
            if (_CustomFields != null)
                return UserField[index];
            return null;
        }

        public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index); }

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
            else if (value.HasValue || _CustomFields != null)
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

        public int UserFieldTableId() { return ClassId(); }

        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }

        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, ClassId()); }

        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, ClassId(), Name); }

        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, ClassId(), UserField, Name); }

        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, ClassId(), UserField, Name, value); }

        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }

        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); }

        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get { return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, ClassId())); }
            set { userFields = value; }
        }
    }
} /* EOF namespace */
