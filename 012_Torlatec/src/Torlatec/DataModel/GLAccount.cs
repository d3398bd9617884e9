using System;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System.Collections.Generic;
using static Torlatec.Script.parser;

namespace Torlatec.DataModel
{
    public class GLAccount : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
#if !SILVERLIGHT
        , IdKeyName
        , IToolTip
#endif
    {
        public long _CurBalance;
        public long _CurBalanceCur;
        public long _PrevBalance;

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId; _RowId = 0;
            }
        }

        public double CurBalance { get { return ((double)_CurBalance) / 100d; } }

        public double PrevBalance { get { return ((double)_PrevBalance) / 100d; } }

        public string KeyStr { get => _Account; set => _Account = value; }

        public string KeyName
        {
            get
            {
                if (_AccountType <= 2)
                    return "*** " + _Name + " ***";
                else
                    return _Name;

            }
        }

        public string PropertyOfKeyStr { get { return "Account"; } }

        public DateTime UpdatedAt { get; set; }

        byte AttachmentFlags;
        public object Attachment { get; set; }
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }

        public override bool Equals(object obj)
        {
            GLAccount a = obj as GLAccount;
            if (a != null && (a._RowId != 0 || _RowId != 0))
                return this._RowId == a._RowId;
            return (this == a);
        }

        public override int GetHashCode()
        {
            return this._RowId;
        }


        public const int CLASSID = 4;
        TableFieldDataRow userFields;

        int _CompanyId, _RowId;
        public string _Account;
        public string _Name;
        public byte _AccountType;
        public byte _SystemAccount;
        public short _Flags;
        public short _DimUsed;
        public string _DefaultOffsetAccount;
        public string _PrimoAccount;
        public string _PrCategory;
        public string _Vat;
        public string _Interest;
        public string _SumInfo;
        public int _SaveTotal;
        public Currencies _Currency;
        public string _VatOperation;
        public string _LegalIdent;
        public string _Withholding;
        public string _ExternalNo;
        public string _ExternalName;
        public string _Lookup;
        public string _StandardAccount;
        public string _ConsolidationAccount;
        public string _Comment;
        public DateTime _Reconciled;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;

        public float Exchangerate;
        byte[] _CustomFields;

        public GLAccountTypes AccountTypeEnum { get => (GLAccountTypes)_AccountType; set => _AccountType = (byte)value; }
        public SystemAccountTypes SystemAccountEnum { get => (SystemAccountTypes)_SystemAccount; set => _SystemAccount = (byte)value; }

        public bool _IsDCAccount { get => (_AccountType == 15 || _AccountType == 20); }
        public bool _IsVatAccount { get => _SystemAccount == 4 || _SystemAccount == 5 || _SystemAccount == 13; }
        public bool _PostingAccount { get => (_AccountType > 2); }
        public bool _IsRounding { get => _SystemAccount == 8 || _SystemAccount == 6 || _SystemAccount == 7 || _SystemAccount == 15; }
        public bool _IsBank { get => _AccountType == 17; }
        public bool _CanHaveVat { get => _AccountType < 15 || _AccountType == 18 || _AccountType >= 23; }
        public bool _IsCostAccount { get => (_AccountType >= 6 && _AccountType <= 8) || (_AccountType >= 11 && _AccountType <= 14); }
        public bool _IsSalesAccount { get => _AccountType >= 3 && _AccountType <= 5; }

        public bool _BlockedInJournal { get => (_Flags & 1) != 0; set => _Flags = (short)((_Flags & ~1) | (value == true ? 1 : 0)); }
        public bool _Blocked { get => (_Flags & 2) != 0; set => _Flags = (short)((_Flags & ~2) | (value ? 2 : 0)); }
        public bool _PageBreak { get => (_Flags & 4) != 0; set => _Flags = (short)((_Flags & ~4) | (value ? 4 : 0)); }
        public bool _Percentage { get => (_Flags & 8) != 0; set => _Flags = (short)((_Flags & ~8) | (value ? 8 : 0)); }
        public VatOptions _MandatoryTax { get => (VatOptions)((_Flags & (16 + 32)) >> 4); set => _Flags = (short)((_Flags & ~(16 + 32)) | (((byte)value & 3) << 4)); }
        public GLJournalAccountType _DefaultOffsetAccountType { get => (GLJournalAccountType)((_Flags & (64 + 128)) >> 6); set => _Flags = (short)((_Flags & ~(64 + 128)) | (((byte)value & 3) << 6)); }
        public DebitCreditPreference _DebetCredit { get => (DebitCreditPreference)((_Flags & (256 + 512)) >> 8); set => _Flags = (short)((_Flags & ~(256 + 512)) | (((byte)value & 3) << 8)); }
        public bool _HideInBalance { get => (_Flags & 1024) != 0; set => _Flags = (short)((_Flags & ~1024) | (value ? 1024 : 0)); }
        public bool _DATEVAuto { get => (_Flags & 2048) != 0; set => _Flags = (short)((_Flags & ~2048) | (value ? 2048 : 0)); }
        public bool _MandatoryCategory { get => (_DimUsed & 32768) != 0; set => _DimUsed = (short)((_DimUsed & ~32768) | (value ? 32768 : 0)); }

        bool GetBit(int index, int offset)
        {
            return (index >= 1 && index <= 5) ? (_DimUsed & (1 << (index + offset - 1))) != 0 : false;
        }

        void SetBit(int index, int offset, bool value)
        {
            if (index >= 1 && index <= 5)
            {
                var x = (short)(1 << (index + offset - 1));
                _DimUsed = (short)((_DimUsed & ~x) | (value ? x : 0));
            }
        }

        public string AccountNumber { get => _Account; set => _Account = value; }

        public bool GetDimUsed(int index)
        {
            return GetBit(index, 0);
        }

        public void SetDimUsed(int index, bool value)
        {
            SetBit(index, 0, value);
        }

        public bool GetDimMandatory(int index)
        {
            return GetBit(index, 8);
        }

        public void SetDimMandatory(int index, bool value)
        {
            SetBit(index, 8, value);
        }

        public int Version(int ClientAPIVersion)
        {
            return ClientAPIVersion >= 93 ? 10 : ClientAPIVersion >= 90 ? 9 : ClientAPIVersion >= 77 ? 8 : ClientAPIVersion >= 66 ? 7 : 6;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(this._RowId);
            w.write(this._Account);
            w.write(this._Name);
            w.writeByte(this._AccountType);
            w.writeNum(this._Flags);
            w.writeByte(this._SystemAccount);
            w.writeNum(this._DimUsed);

            int saveFlags = 0;
            if (Streaming.GetValueOrDefault(_SaveTotal) != 0) saveFlags |= 1;
            if (_SumInfo != null) saveFlags |= 2;
            if (_ExternalNo != null) saveFlags |= 4;
            if (_Vat != null) saveFlags |= 8;
            if (_DefaultOffsetAccount != null) saveFlags |= 16;
            if (_VatOperation != null) saveFlags |= 32;
            if (_AccountType == 15 || _AccountType == 20)
            {
                if (_LegalIdent != null) saveFlags |= 64;
                if (_Withholding != null) saveFlags |= 128;
            }
            if (_PrimoAccount != null) saveFlags |= 256;
            if (_PrCategory != null) saveFlags |= 512;
            if (_Currency != 0) saveFlags |= 1024;
            if (AttachmentFlags != 0) saveFlags |= 2048;
            if (Util.HasValue(Streaming.GetValueOrDefault(_Reconciled))) saveFlags |= 4096;
            if (_ExternalName != null) saveFlags |= 8192;
            if (_Lookup != null) saveFlags |= 16384;
            if (_Dim1 != null) saveFlags |= 65536;
            if (_Dim2 != null) saveFlags |= 131072;
            if (_Dim3 != null) saveFlags |= 262144;
            if (_Dim4 != null) saveFlags |= 524288;
            if (_Dim5 != null) saveFlags |= 1048576;
            if (_StandardAccount != null) saveFlags |= 2097152;
            if (_ConsolidationAccount != null) saveFlags |= 4194304;
            if (_Comment != null) saveFlags |= 8388608;
            if (_Interest != null) saveFlags |= 16777216;
            w.writeNum(saveFlags);

            if ((saveFlags & 1) != 0) w.writeNum(_SaveTotal);
            if ((saveFlags & 2) != 0) w.writeNotNullStr(_SumInfo);
            if ((saveFlags & 4) != 0) w.writeNotNullStr(_ExternalNo);
            if ((saveFlags & 8192) != 0) w.writeNotNullStr(_ExternalName);
            if ((saveFlags & 16384) != 0) w.writeNotNullStr(_Lookup);
            if ((saveFlags & 4194304) != 0) w.writeNotNullStr(_ConsolidationAccount);
            if ((saveFlags & 8388608) != 0) w.writeNotNullStr(_Comment);

            if ((saveFlags & 2048) != 0)
                w.writeByte(AttachmentFlags);

            w.writeNum(this._CurBalance);
            w.writeNum(this._PrevBalance);

            if ((saveFlags & 8) != 0) w.writeNotNullStr(_Vat);
            if ((saveFlags & 16) != 0) w.writeNotNullStr(_DefaultOffsetAccount);
            if ((saveFlags & 32) != 0) w.writeNotNullStr(_VatOperation);
            if ((saveFlags & 64) != 0) w.writeNotNullStr(_LegalIdent);
            if ((saveFlags & 128) != 0) w.writeNotNullStr(_Withholding);
            if ((saveFlags & 256) != 0) w.writeNotNullStr(_PrimoAccount);
            if ((saveFlags & 512) != 0) w.writeNotNullStr(_PrCategory);

            if ((saveFlags & 1024) != 0)
            {
                w.writeByte((byte)_Currency);
                if (SaveVersion >= 7)
                {
                    w.write(Exchangerate);
                    if (SaveVersion >= 9)
                        w.writeNum(_CurBalanceCur);
                }
            }

            if ((saveFlags & 4096) != 0) Streaming.writeSmallDate(_Reconciled, w);

            if ((saveFlags & 65536) != 0) w.writeNotNullStr(_Dim1);
            if ((saveFlags & 131072) != 0) w.writeNotNullStr(_Dim2);
            if ((saveFlags & 262144) != 0) w.writeNotNullStr(_Dim3);
            if ((saveFlags & 524288) != 0) w.writeNotNullStr(_Dim4);
            if ((saveFlags & 1048576) != 0) w.writeNotNullStr(_Dim5);
            if ((saveFlags & 2097152) != 0) w.writeNotNullStr(_StandardAccount);
            if ((saveFlags & 16777216) != 0) w.writeNotNullStr(_Interest);

            if (!_CanHaveVat || _AccountType <= 2)
                _MandatoryTax = VatOptions.NoVat;

            _CompanyId = w.CompanyId;

            if (SaveVersion >= 8 && userFields != null)
            {
                var mgr = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (mgr != null)
                {
                    w.writeBytes(mgr);
                    mgr.Release();
                }
                else
                    w.writeByte0(); // null
            }
            else if (SaveVersion >= 8)
                Streaming.writeBytes(this._CustomFields, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 6 || SavedWithVersion > 10)
                VersionException.Exit(this, SavedWithVersion);

            this._CompanyId = r.CompanyId;
            this._RowId = (int)r.readNum();

            var cacheData = Company.GetRecordFromCache(_CompanyId, typeof(GLAccount), _RowId) as GLAccount ?? this;

            _Account = Streaming.readString(r, cacheData._Account, 20);
            _Name = Streaming.readString(r, cacheData._Name, 150);
            _AccountType = r.readByte();
            _Flags = (short)r.readNum();
            _SystemAccount = r.readByte();
            _DimUsed = (short)r.readNum();
            if (_AccountType <= 2)
                _SystemAccount = 0;

            int saveFlags = (int)r.readNum();
            if ((saveFlags & 1) != 0)
                _SaveTotal = Streaming.readNum32Null(r);
            else
                _SaveTotal = 0;
            if ((saveFlags & 2) != 0)
                _SumInfo = Streaming.readString(r, cacheData._SumInfo, 500);
            else
                _SumInfo = null;
            if ((saveFlags & 4) != 0)
                _ExternalNo = Streaming.readString(r, cacheData._ExternalNo, 20);
            else
                _ExternalNo = null;
            if ((saveFlags & 8192) != 0)
                _ExternalName = Streaming.readString(r, cacheData._ExternalName, 150);
            else
                _ExternalName = null;
            if ((saveFlags & 16384) != 0)
                _Lookup = Streaming.readString(r, cacheData._Lookup, 10);
            else
                _Lookup = null;
            if ((saveFlags & 4194304) != 0)
                _ConsolidationAccount = Streaming.readString(r, cacheData._ConsolidationAccount, 20);
            else
                _ConsolidationAccount = null;
            if ((saveFlags & 8388608) != 0)
                _Comment = Streaming.readString(r, cacheData._Comment, 150);
            else
                _Comment = null;
            if ((saveFlags & 2048) != 0)
                AttachmentFlags = r.readByte();
            else
                AttachmentFlags = 0;
            this._CurBalance = r.readNum();
            this._PrevBalance = r.readNum();
            if ((saveFlags & 8) != 0)
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            else
                _Vat = null;

            if ((saveFlags & 16) != 0)
            {
                var type = _DefaultOffsetAccountType;
                var t = type == GLJournalAccountType.GLAccount ? typeof(GLAccount) : type == GLJournalAccountType.Debtor ? typeof(Debtor) : typeof(Creditor);
                _DefaultOffsetAccount = Streaming.ReadKeyStr(r, t);
            }
            else
                _DefaultOffsetAccount = null;

            if ((saveFlags & 32) != 0)
                _VatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType));
            else
                _VatOperation = null;
            if ((saveFlags & 64) != 0)
                _LegalIdent = Streaming.readString(r, cacheData._LegalIdent, 12);
            else
                _LegalIdent = null;

            if ((saveFlags & 128) != 0)
                _Withholding = Streaming.ReadKeyStr(r, typeof(Withholding));
            else
                _Withholding = null;

            if ((saveFlags & 256) != 0)
                _PrimoAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else
                _PrimoAccount = null;

            if ((saveFlags & 512) != 0)
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            else
                _PrCategory = null;

            if ((saveFlags & 1024) != 0)
            {
                _Currency = (Currencies)r.readByte();
                if (SavedWithVersion >= 7)
                {
                    Exchangerate = r.readSingle();
                    if (SavedWithVersion >= 9)
                        _CurBalanceCur = r.readNum();
                }
            }
            else
                _Currency = Currencies.XXX;
            if ((saveFlags & 4096) != 0)
                _Reconciled = Streaming.readSmallDateNull(r);
            else
                _Reconciled = DateTime.MinValue;

            if ((saveFlags & 65536) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = null;
            if ((saveFlags & 131072) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = null;
            if ((saveFlags & 262144) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = null;
            if ((saveFlags & 524288) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = null;
            if ((saveFlags & 1048576) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = null;

            if ((saveFlags & 2097152) != 0)
                _StandardAccount = Streaming.ReadKeyStr(r, typeof(GLStandardCharOfAccount));
            else
                _StandardAccount = null;

            if ((saveFlags & 16777216) != 0)
                _Interest = Streaming.ReadKeyStr(r, typeof(GLInterestGroup));
            else
                _Interest = null;

            if (SavedWithVersion >= 8)
            {
                bool empty;
                this._CustomFields = Streaming.readBytes(cacheData._CustomFields, r, out empty);
                if (!empty || r.InternalUse)
                    userFields = null; // force creation
                else
                    userFields = cacheData.userFields;
            }
        }

        public object GetUserFieldIdx(int index)
        {
            if (this.userFields != null) return this.userFields[index];
            return this._CustomFields == null ? null : this.UserField[index];
        }

        public long GetUserFieldInt64(int index)
        {
            return TableFieldDataRow._getInt64(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRow._getDateTime(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRow._getDateTimeNull(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRow._getDouble(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRow._getSingle(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRow._getBoolean(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

        public string GetUserFieldString(int index)
        {
            return TableFieldDataRow._getString(this.userFields != null ? this.userFields : this._CustomFields == null ? null : this.UserField, index);
        }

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
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != 0L || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != DateTime.MinValue || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != null || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != 0d || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != 0f || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldBoolean(int index, bool value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (value != false || this._CustomFields != null) UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, string value)
        {
            if (this.userFields != null) this.userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || this._CustomFields != null) UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return CLASSID;
        }

        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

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

        public void SetUserFields(Object[] Values)
        {
            this.userFields = new TableFieldDataRow(Values);
        }

        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set { userFields = value; }
        }

        public Type BaseEntityType() { return typeof(GLAccount); }

        public GLAccount()
        {
            _AccountType = 3;
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public string SumInfo { get { return _SumInfo; } }

        public int SaveTotalInIndex
        {
            get { return _SaveTotal; }
        }

        public string ToolTip()
        {
            return StringBuilderReuse.Create().Append(_Account).Append(' ').Append(_Name).Append('\n')
                .Append(AppEnums.GLAccountTypes.ToString((int)_AccountType))
                .AppendLine()
                .Append(_Vat)
                .ToStringAndRelease();
        }

        public void Copy(GLAccount o)
        {
            _CompanyId = o._CompanyId;
            _RowId = o._RowId;
            _Account = o._Account;
            _Name = o._Name;
            _AccountType = o._AccountType;
            _SystemAccount = o._SystemAccount;
            _Flags = o._Flags;
            _DimUsed = o._DimUsed;
            _PrimoAccount = o._PrimoAccount;
            _DefaultOffsetAccount = o._DefaultOffsetAccount;
            _Vat = o._Vat;
            _VatOperation = o._VatOperation;
            _Withholding = o._Withholding;
            _LegalIdent = o._LegalIdent;
            _SaveTotal = o._SaveTotal;
            _SumInfo = o._SumInfo;
            _ExternalNo = o._ExternalNo;
            _PrCategory = o._PrCategory;
            _Currency = o._Currency;
            _Reconciled = o._Reconciled;
            _ExternalName = o._ExternalName;
            _Lookup = o._Lookup;
            _Dim1 = o._Dim1;
            _Dim2 = o._Dim2;
            _Dim3 = o._Dim3;
            _Dim4 = o._Dim4;
            _Dim5 = o._Dim5;
            _StandardAccount = o._StandardAccount;
            _ConsolidationAccount = o._ConsolidationAccount;
            _CustomFields = o._CustomFields;
            _Comment = o._Comment;
            _Interest = o._Interest;
            _CurBalance = o._CurBalance;
            _CurBalanceCur = o._CurBalanceCur;
            _PrevBalance = o._PrevBalance;
        }
    }
}
