/*
 * Represents one VAT code of a company: its two rates, a switch date from which replacement rates
 * apply, an exempt percentage, posting accounts, reporting codes and packed flag bits, plus
 * optional custom field values. saveFields and loadFields stream the record in a layout that
 * depends on the format version chosen by Version, and both must keep the same field order and
 * version checks. A loaded record takes prior values from the cached record with the same row
 * number. Custom fields stay as raw bytes until UserField first parses them. VatAmount1 and
 * VatAmount2 compute the VAT for each rate from a gross or net amount, and Round applies the
 * shared rounding to both.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.Common.Attributes;
using Torlatec.Common.Utility;
using Newtonsoft.Json;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Table GLVat/VAT on Companies.
    /// </summary>
    public class GLVat : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName, ITableFieldData
    {
        /// <summary>
        /// Class id used for streaming and as the table id when custom field definitions are looked
        /// up.
        /// </summary>
        public const int CLASSID = 8;

        private int _CompanyId;
        private byte _RowNo;
        public string _Vat;
        public string _Name;
        /// <summary>
        /// Packed bits read and written by the boolean, _VatType and _Method properties below.
        /// </summary>
        private int _Flags;
        public byte _VatOperationCode;
        public double _Rate;
        public double _Rate2;
        /// <summary>
        /// Percentage of the VAT that is exempt, used by the VAT amount methods; streamed only from
        /// version 9.
        /// </summary>
        public double _Exempt;
        public double _RateAfterDate;
        public double _Rate2AfterDate;
        /// <summary>
        /// Switch date from which _RateAfterDate and _Rate2AfterDate replace _Rate and _Rate2;
        /// DateTime.MinValue means there is no switch.
        /// </summary>
        public DateTime _Date;
        public string _Account;
        public string _UnrealizedAccount;
        public string _OffsetAccount;
        public string _AccountRate2;
        public string _OffsetAccountRate2;
        public string _TypeSales;
        public string _TypeBuy;
        public string _Rate1Vat;
        public string _Rate2Vat;
        public string _OffsetVatOperation;
        public string _ExternalCode;
        public string _Id;
        /// <summary>
        /// Raw custom field bytes as loaded; parsed on demand into userFields.
        /// </summary>
        private byte[] _CustomFields;
        public CountryCode _VatCountry;
        public CountryCode _BusinessCountry;
        public CountryCode _ShipmentCountry;
        public byte _MOSSType;
        public byte _RateType;
        public byte _Box;

        /// <summary>
        /// Construct GLVat
        /// </summary>
        public GLVat() {}

        /// <summary> The Id of the Company/Database </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                // The company id can be set only while it is still zero; later assignments are
                // ignored.
                if (_CompanyId == 0) _CompanyId = value;
            }
        }
        /// <summary>
        /// Attaches the record to the master's company and clears the row number; a null master
        /// leaves both unchanged.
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
        /// Records compare by row number once either side has one, and the company is not compared;
        /// two records with row 0 are equal only if they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as GLVat;
            if (other != null && (other._RowNo !=0 || _RowNo !=0))
                return _RowNo == other._RowNo;
            return object.ReferenceEquals(this, other);
        }
        public override int GetHashCode()
        {
            // Using the row number as hash keeps records that are equal by row on the same hash.
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            // Maps the client API version to a save format version from 3 to 10; for example API
            // 80 is below 82 and gives 6, API 91 gives 9, and 92 or more gives 10.
            return (ClientAPIVersion < 68 ? 3 : (ClientAPIVersion < 75) ? 4 : (ClientAPIVersion < 77) ? 5 : (ClientAPIVersion < 82) ? 6 : (ClientAPIVersion < 88) ? 7 : (ClientAPIVersion < 90) ? 8 : (ClientAPIVersion < 92) ? 9 : 10);
        }
        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Writes the fields in the order loadFields reads them; every version test here has a
        /// matching one there.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeByte(_RowNo);
            w.write(_Vat);
            w.write(_Name);
            // Version 10 writes all flag bits as a number; older versions write one byte, so only
            // the low eight bits are kept and _VATExempt (256) and _Blocked (512) are not stored.
            if (SaveVersion >= 10)
            {
                w.writeNum(_Flags);
                w.write(_ExternalCode);
            }
            else
            {
                w.writeByte((byte)_Flags);
                if (SaveVersion >= 7)
                    w.write(_ExternalCode);
            }
            Streaming.writeString(_Account, w);
            Streaming.writeString(_OffsetAccount, w);
            Streaming.writeString(_AccountRate2, w);
            Streaming.writeString(_OffsetAccountRate2, w);
            // Rates are stored as fixed point times 10000 from version 9, times 200 in version 8
            // and times 100 before that. For example, 25% is written as 250000 in version 9.
            double rateScale = SaveVersion >= 9 ? 10000d : (SaveVersion >= 8 ? 200d : 100d);
            // The scaled rate is written as a whole number, for example 12.5% in version 8 becomes
            // 12.5 * 200 = 2500.
            w.writeNum(NumberConvert.ToLong(_Rate * rateScale));
            w.writeNum(NumberConvert.ToLong(_Rate2 * rateScale));
            if (SaveVersion >= 9)
                Streaming.writeMoney(_Exempt, w);
            // The after-date rates are written only when a switch date exists, matching the check
            // loadFields makes after reading the date; without a date a single zero byte is
            // written.
            if (_Date != DateTime.MinValue)
            {
                Streaming.writeSmallDate(_Date, w);
                w.writeNum(NumberConvert.ToLong(_RateAfterDate * rateScale));
                w.writeNum(NumberConvert.ToLong(_Rate2AfterDate * rateScale));
            }
            else
                w.writeByte0();
            w.writeByte(_VatOperationCode);
            // The type string written depends on the VAT type bit in _Flags, which was written
            // above, so the reader knows the type before it reaches this string.
            if (_VatType == GLVatSaleBuy.Sales)
                Streaming.writeString(_TypeSales, w);
            else if (_VatType == GLVatSaleBuy.Buy)
                Streaming.writeString(_TypeBuy, w);
            else
                w.writeByte0();
            Streaming.writeString(_Rate1Vat, w);
            Streaming.writeString(_Rate2Vat, w);
            if (SaveVersion >= 8)
            {
                w.writeByte(_Box);
                w.writeByte((byte)_VatCountry);
                w.writeByte((byte)_BusinessCountry);
                w.writeByte((byte)_ShipmentCountry);
                w.writeByte(_MOSSType);
                w.writeByte(_RateType);
                w.write(_Id);
            }
            else
                w.writeByte0(); // before version 8 one number stands here, which loadFields skips
            // Fields from versions 4 and 5 are appended only when the save version includes them.
            if (SaveVersion >= 4)
                Streaming.writeString(_OffsetVatOperation, w);
            if (SaveVersion >= 5)
                Streaming.writeString(_UnrealizedAccount, w);
            // The writer's company is taken before UserFieldDef runs, because UserFieldDef looks
            // up definitions by _CompanyId.
            _CompanyId = w.CompanyId;
            // Custom fields exist only for version 6 and up. Those already parsed are repacked
            // with the current definitions; otherwise the raw bytes are passed through.
            if (SaveVersion >= 6 && userFields != null)
            {
                // The packed buffer is released after it has been written; a null result is
                // written as a zero byte.
                var sm = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (sm != null)
                {
                    w.writeBytes(sm);
                    sm.Release();
                }
                else
                    w.writeByte0();
            }
            else if (SaveVersion >= 6)
                Streaming.writeBytes(_CustomFields, w);
        }

        /// <summary>
        /// Reads a record written by saveFields for versions 3 to 10; any other version goes to
        /// VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 3 || SavedWithVersion > 10)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            // The cached record with the same row number, or this instance if there is none,
            // supplies the prior values passed to the string and byte readers below.
            var cached = (GLVat)Company.GetRecordFromCache(_CompanyId, typeof(GLVat), _RowNo) ?? this;
            _Vat = Streaming.readString(r, cached._Vat, 20);
            _Name = Streaming.readString(r, cached._Name, 50);
            if (SavedWithVersion >= 10)
            {
                _Flags = (int)r.readNum();
                _ExternalCode = Streaming.readString(r, cached._ExternalCode, 20);
            }
            else
            {
                _Flags = r.readByte();
                if (SavedWithVersion >= 7)
                    _ExternalCode = Streaming.readString(r, cached._ExternalCode, 20);
            }
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _AccountRate2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccountRate2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            // Each version divides by its own scale, so a stored 250000 in version 9 and a stored
            // 5000 in version 8 both give 25.
            if (SavedWithVersion >= 9)
            {
                _Rate = r.readNum() / 10000d;
                _Rate2 = r.readNum() / 10000d;
                _Exempt = Streaming.readMoney(r);
            }
            else if (SavedWithVersion >= 8)
            {
                _Rate = r.readNum() / 200d;
                _Rate2 = r.readNum() / 200d;
            }
            else
            {
                _Rate = r.readNum() / 100d;
                _Rate2 = r.readNum() / 100d;
            }
            // The after-date rates follow only when the date is set, mirroring saveFields; with no
            // date, _RateAfterDate and _Rate2AfterDate keep the values this instance already had.
            _Date = Streaming.readSmallDate(r);
            if (_Date != DateTime.MinValue)
            {
                if (SavedWithVersion >= 9)
                {
                    _RateAfterDate = r.readNum() / 10000d;
                    _Rate2AfterDate = r.readNum() / 10000d;
                }
                else if (SavedWithVersion >= 8)
                {
                    _RateAfterDate = r.readNum() / 200d;
                    _Rate2AfterDate = r.readNum() / 200d;
                }
                else
                {
                    _RateAfterDate = r.readNum() / 100d;
                    _Rate2AfterDate = r.readNum() / 100d;
                }
            }
            _VatOperationCode = r.readByte();
            // _VatType comes from the _Flags value read above; the type string that does not match
            // is cleared, and any other type skips the stored string.
            if (_VatType == GLVatSaleBuy.Sales)
            {
                _TypeSales = r.readString(cached._TypeSales);
                _TypeBuy = null;
            }
            else if (_VatType == GLVatSaleBuy.Buy)
            {
                _TypeBuy = r.readString(cached._TypeBuy);
                _TypeSales = null;
            }
            else
            {
                r.SkipString();
                _TypeBuy = _TypeSales = null;
            }
            _Rate1Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Rate2Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            if (SavedWithVersion >= 8)
            {
                _Box = r.readByte();
                _VatCountry = (CountryCode)r.readByte();
                _BusinessCountry = (CountryCode)r.readByte();
                _ShipmentCountry = (CountryCode)r.readByte();
                _MOSSType = r.readByte();
                _RateType = r.readByte();
                _Id = r.readString(cached._Id);
            }
            else
                r.readNum();
            if (SavedWithVersion >= 4)
                _OffsetVatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType));
            if (SavedWithVersion >= 5)
                _UnrealizedAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            // When the bytes match the cached record's and the reader is not internal, the cached
            // parsed row is reused; otherwise userFields is cleared so UserField parses the new
            // bytes on first use.
            if (SavedWithVersion >= 6)
            {
                bool unchanged;
                _CustomFields = Streaming.readBytes(cached._CustomFields, r, out unchanged);
                if (unchanged && !r.InternalUse)
                    userFields = cached.userFields;
                else
                    userFields = null;
            }
        }

        /// <summary>
        /// RowId is the one-byte row number; the setter keeps only the low byte, so 256 becomes 0.
        /// </summary>
        public int RowId
        {
            get { return _RowNo; }
            set { _RowNo = (byte)value; }
        }

        public string KeyStr
        {
            get { return _Vat; }
            set { _Vat = value; }
        }

        public string KeyName { get { return _Name; } }

        public string PropertyOfKeyStr { get { return "Vat"; } }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// Notes and documents are not supported: both report false and ignore assignment.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        /// <summary> If true, the second VAT rate is part of the gross amount. </summary>
        public bool _Rate2PartOfBrutto
        {
            // _Flags layout: bit 0 is this flag, bit 1 the VAT type, bit 2 used sales VAT, bit 3
            // show zero on invoice, bits 4 and 5 the follow account flags, bits 6 and 7 the
            // calculation method, bit 8 VAT exempt and bit 9 blocked; each setter clears its own
            // bits before setting the new value.
            get { return ((_Flags & 1) != 0); }
            set { _Flags = (_Flags & ~1) | (value ? 1 : 0); }
        }

        /// <summary> Type of VAT </summary>
        public GLVatSaleBuy _VatType
        {
            // The VAT type occupies only bit 1, so the setter keeps just the low bit of the value:
            // 1 stores 2 in _Flags, and a value of 2 would store as 0.
            get { return (GLVatSaleBuy)((_Flags & 2) >> 1); }
            set { _Flags = (_Flags & ~2) | (((byte)value & 1) << 1); }
        }

        public bool _UsedSalesVat
        {
            get { return ((_Flags & 4) != 0); }
            set { _Flags = (_Flags & ~4) | (value ? 4 : 0); }
        }

        /// <summary> If true, 0% VAT is shown on invoice for this VAT type </summary>
        public bool _ShowZeroOnInvoice
        {
            get { return ((_Flags & 8) != 0); }
            set { _Flags = (_Flags & ~8) | (value ? 8 : 0); }
        }

        public bool _FollowAccount
        {
            get { return ((_Flags & 16) != 0); }
            set { _Flags = (_Flags & ~16) | (value ? 16 : 0); }
        }
        public bool _FollowAccount2
        {
            get { return ((_Flags & 32) != 0); }
            set { _Flags = (_Flags & ~32) | (value ? 32 : 0); }
        }
        public GLVatCalculationMethod _Method
        {
            // The method uses the two bits 64 and 128, so it holds 0 to 3; for example value 2 is
            // stored as 128 and read back as 128 >> 6 = 2.
            get { return (GLVatCalculationMethod)((_Flags & (128 + 64)) >> 6); }
            set { _Flags = (_Flags & ~(128 + 64)) | (((byte)value & 3) << 6); }
        }
        public bool _VATExempt
        {
            get { return ((_Flags & 256) != 0); }
            set { _Flags = (_Flags & ~256) | (value ? 256 : 0); }
        }
        public bool _Blocked
        {
            get { return ((_Flags & 512) != 0); }
            set { _Flags = (_Flags & ~512) | (value ? 512 : 0); }
        }

        #region UserField
        /// <summary>
        /// Parsed custom field row; null until UserField, SetUserFields or loadFields (from the
        /// cached record) sets it.
        /// </summary>
        private TableFieldDataRow userFields;

        /// <summary>
        /// The typed setters write to the parsed row if it exists; otherwise they create it only
        /// when the value is not the type's default or raw bytes exist, so setting a default on a
        /// record without custom fields creates no row.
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
        public void SetUserFieldDouble(int index, double value)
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

        public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Returns the definitions of the custom fields
        /// </summary>
        /// <returns>List of fields</returns>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }

        /// <summary>
        /// Get the Index of a specific custom field of this entity
        /// </summary>
        /// <param name="Name">Name of the custom field</param>
        /// <returns>Index of the custom field. -1 if none found</returns>
        public int GetUserFieldIndex(String Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }

        /// Returns value of a specific custom field based on the name
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }

        /// <summary>
        /// Reads through the parsed row, parsing the raw bytes first if needed; with neither a row
        /// nor bytes, returns null.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];
            else if (_CustomFields != null)
                return UserField[index];
            return null;
        }

        // Always use UserField when setting..
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Replaces any parsed row with one built from the given values; _CustomFields is not
        /// changed, but saveFields then packs this row instead of the raw bytes.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); }

        /// Create the UserField object and create it according to fields of this entity
        [JsonIgnoreAttribute]
        public TableFieldDataRow UserField
        {
            get
            {
                // Parses _CustomFields for this company and table on first access and keeps the
                // result for later calls.
                if (userFields == null)
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }

        /// <summary>
        /// The typed getters use the parsed row, parse raw bytes only when they exist, and
        /// otherwise pass null to the TableFieldDataRowBase helper.
        /// </summary>
        public Int64 GetUserFieldInt64(int index)
        {
            return TableFieldDataRowBase._getInt64(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public Double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? ((_CustomFields != null) ? UserField : null), index);
        }

        /// <summary>
        /// Name-based accessors resolve the index first; per GetUserFieldIndex an unknown name
        /// gives -1, which is passed on unchanged.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldInt64(idx);
        }
        public DateTime GetUserFieldDateTime(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldDateTime(idx);
        }
        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldDateTimeNull(idx);
        }
        public Double GetUserFieldDouble(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldDouble(idx);
        }
        public Single GetUserFieldSingle(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldSingle(idx);
        }
        public bool GetUserFieldBoolean(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldBoolean(idx);
        }
        public string GetUserFieldString(string Name)
        {
            var idx = GetUserFieldIndex(Name);
            return GetUserFieldString(idx);
        }

        public void SetUserFieldInt64(string Name, Int64 value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldInt64(idx, value);
        }
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldDateTime(idx, value);
        }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldDateTimeNull(idx, value);
        }
        public void SetUserFieldDouble(string Name, double value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldDouble(idx, value);
        }
        public void SetUserFieldSingle(string Name, Single value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldSingle(idx, value);
        }
        public void SetUserFieldBoolean(string Name, bool value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldBoolean(idx, value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            var idx = GetUserFieldIndex(Name);
            SetUserFieldString(idx, value);
        }
        #endregion

        /// <summary>
        /// The replacement rate applies when a switch date is set and the given date is on or after
        /// it, so the switch date itself already uses the new rate.
        /// </summary>
        public double VatPct1(DateTime Date)
        {
            if (_Date != DateTime.MinValue && Date >= _Date)
                return _RateAfterDate;
            else
                return _Rate;
        }
        public double VatPct2(DateTime Date) 
        {
            if (_Date != DateTime.MinValue && Date >= _Date)
                return _Rate2AfterDate;
            else
                return _Rate2;
        }

        /// <summary>
        /// The total is the two rates' amounts added together, each rounded separately first.
        /// </summary>
        public double VatAmount(double Amount, DateTime Date, bool RoundTo100, GLVatCalculationMethod? ForcedMethod)
        {
            return VatAmount1(Amount, Date, RoundTo100, ForcedMethod) + VatAmount2(Amount, Date, RoundTo100, ForcedMethod);
        }
        /// <summary> VAT in amount </summary>
        public double VatAmount(double Amount, DateTime Date, bool RoundTo100)
        {
            return VatAmount1(Amount, Date, RoundTo100, null as GLVatCalculationMethod?) + VatAmount2(Amount, Date, RoundTo100, null as GLVatCalculationMethod?);
        }
        /// <summary>
        /// VAT for the first rate, using the rate in force on the given date.
        /// </summary>
        public double VatAmount1(double Amount, DateTime Date, bool RoundTo100, GLVatCalculationMethod? ForcedMethod)
        {
            double pct;
            if (_Date != DateTime.MinValue && Date >= _Date)
                pct = _RateAfterDate;
            else
                pct = _Rate;
            // The gross formula is used when ForcedMethod is Gross, or when no method is forced
            // and the record's own method is Gross.
            if ((ForcedMethod.HasValue && ForcedMethod == GLVatCalculationMethod.Gross) || (!ForcedMethod.HasValue && _Method == GLVatCalculationMethod.Gross))
            {
                double vat;
                // From a gross amount: 125 at 25% gives 125 * 25 / 125 = 25. When the second rate
                // is also in the gross amount, the combined VAT is found and then split: 130 at
                // 25% plus 5% gives 130 * 30 / 130 = 30, of which 30 * 25 / 30 = 25 belongs to the
                // first rate.
                if (_Rate2PartOfBrutto)
                {
                    double pctSecond = VatPct2(Date);
                    if (pctSecond == 0d)
                        vat = Amount * pct / (100d + pct);
                    else
                    {
                        double pct3 = pct + pctSecond;
                        vat = Amount * pct3 / (100d + pct3);
                        vat = vat * pct / pct3;
                    }
                }
                else
                    vat = Amount * pct / (100d + pct);

                // An exempt percentage keeps only the non-exempt part of the VAT, for example 40%
                // exempt turns 25 into 25 * 60 / 100 = 15.
                if (_Exempt == 0d)
                    return Round(vat, RoundTo100);
                else
                    return Round(vat * (100d - _Exempt) / 100d, RoundTo100);
            }
            else
            {
                // From a net amount: 100 at 25% gives 25; with 40% exempt the formula gives 100 *
                // 25 * 60 / (10000 + 25 * 40) = 13.64 after rounding.
                if (_Exempt == 0d)
                    return Round(Amount * pct / 100d, RoundTo100);
                else
                    return Round(Amount * pct * (100d - _Exempt) / (10000d + pct * _Exempt), RoundTo100);
            }
        }
        /// <summary>
        /// VAT for the second rate, using the rate in force on the given date.
        /// </summary>
        public double VatAmount2(double Amount, DateTime Date, bool RoundTo100, GLVatCalculationMethod? ForcedMethod)
        {
            double pct;
            if (_Date != DateTime.MinValue && Date >= _Date)
                pct = _Rate2AfterDate;
            else
                pct = _Rate2;
            // A zero second rate returns zero before any method is checked.
            if (pct == 0d)
                return 0d;

            if ((ForcedMethod.HasValue && ForcedMethod == GLVatCalculationMethod.Gross) || (!ForcedMethod.HasValue && _Method == GLVatCalculationMethod.Gross))
            {
                double vat;
                double pct1 = VatPct1(Date);
                if (_Rate2PartOfBrutto)
                {
                    if (pct1 == 0d)
                        vat = Amount * pct / (100d + pct);
                    else
                    {
                        // Combined with the first rate: 130 at 5% plus 25% gives 30 in total,
                        // minus the first rate's share of 25, leaving 5.
                        double pct3 = pct + pct1;
                        vat = Amount * pct3 / (100d + pct3);
                        vat = vat - vat * pct1 / pct3;
                    }
                }
                else
                {
                    // When the second rate is not part of the gross amount, it is taken on the
                    // amount net of the first rate: 125 with rates 25% and 5% gives 125 * 5 / 125
                    // = 5.
                    vat = Amount * pct / (100d + pct1);
                }

                if (_Exempt == 0d)
                    return Round(vat, RoundTo100);
                else
                    return Round(vat * (100d - _Exempt) / 100d, RoundTo100);
            }
            else
            {
                if (_Exempt == 0d)
                    return Round(Amount * pct / 100d, RoundTo100);
                else
                    return Round(Amount * pct * (100d - _Exempt) / (10000d + pct * _Exempt), RoundTo100);
            }
        }

        /// <summary>
        /// Zero stays zero; other values are multiplied by 1.00000000000001 before rounding, so a
        /// value stored just under a half cent, such as 2.675, rounds up to 2.68.
        /// </summary>
        public static double Round(double Amount)
        {
            if (Amount == 0d)
                return 0d;
            return Math.Round(Amount * 1.00000000000001, 2);
        }
        /// <summary>
        /// Rounds to whole units when RoundTo100 is true and to two decimals otherwise, with the
        /// same small factor applied first.
        /// </summary>
        public static double Round(double Amount, bool RoundTo100)
        {
            if (Amount == 0d)
                return 0d;
            Amount = Amount * 1.00000000000001;
            return Math.Round(Amount, RoundTo100 ? 0 : 2);
        }

        public Type BaseEntityType() { return typeof(GLVat); }

    }
    /// <summary>
    ///  Filter for GLVat cache on the type of VAT
    /// </summary>
    public class VatCacheFilter : SQLCacheFilter
    {
        readonly GLVatSaleBuy FilterValue;
        public VatCacheFilter(SQLCache cache, GLVatSaleBuy FilterValue) : base(cache)
        {
            this.FilterValue = FilterValue;
        }
        /// <summary>
        /// Keeps only cached records of the requested VAT type; every record passed in is cast to
        /// GLVat.
        /// </summary>
        public override bool IsValid(object rec)
        {
            return ((GLVat)rec)._VatType == FilterValue;
        }
    }
}
