/*
 * Keeps one packaging line attached to an item, an item variant detail or a variant combination:
 * its weight, category, packaging type, waste sorting, rate level, flag bits and user-defined
 * fields. saveFields writes a delta against the record previously written through the same
 * writer's clientParm: a bitmask says which fields follow, and unchanged fields are left out.
 * loadFields mirrors this, taking omitted values from the reader's clientParm. Both methods then
 * put the current record into clientParm, so records must be read in the order they were written.
 * After loading, SetReporting derives _Reporting from _Category.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class InvPackagingProduct : TorlatecChildEntity, ITableFieldData
    {
        public const int CLASSID = 363;
        private TableFieldDataRow userFields;

        private int _RowId, _CompanyId;
        public double _Weight;
        public int _Variant;
        public InvPackagingCategoryEnum _Category;
        public InvPackagingType _Packaging;
        public InvPackagingWasteSortingType _WasteSorting;
        public InvPackagingRateLevel _PackagingRateLevel;
        public ReportingType _Reporting;
        /// <summary>
        /// Packs two settings into one byte: bits 0–1 hold _PaymentGrouping and bit 2 holds
        /// _NoReporting.
        /// </summary>
        private byte _Flags;
        public string _Item;
        public string _Text;
        private byte[] _CustomFields;

        public bool MasterIsSet() { return Torlatec.Common.Utility.Util.HasValue(_Item); }

        public System.Type GetMaster()
        {
            return typeof(InvItem);
        }

        /// <summary>
        /// The master types are tried in order: InvItem, then InvVariantDetail, then
        /// InvVariantCombi. For a combination, its RowId becomes the variant. For any other master
        /// type only the company is copied.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var Obj = MasterEntity as InvItem;
            if (Obj != null)
            {
                _Item = Obj._Item;
                _RowId = 0;
                _Variant = 0;
                return;
            }
            var v1 = MasterEntity as InvVariantDetail;
            if (v1 != null)
            {
                _Item = v1._Item;
                _Variant = v1._Variant;
                _RowId = 0;
                return;
            }
            var v2 = MasterEntity as InvVariantCombi;
            if (v2 != null)
            {
                _Item = v2._Item;
                _Variant = v2.RowId;
                _RowId = 0;
            }
        }

        /// <summary>
        /// The value is expected to fit in two bits (0–3). For example, flags 4 (no reporting) with
        /// grouping 2 stored gives flags 6.
        /// </summary>
        public PackagingConsumer _PaymentGrouping
        {
            get { return (PackagingConsumer)(_Flags & 3); }
            set { _Flags = (byte)((_Flags & ~3) | (int)value); }
        }

        /// <summary>
        /// Setting or clearing this bit leaves the payment-grouping bits unchanged.
        /// </summary>
        public bool _NoReporting
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }

        public System.Type BaseEntityType()
        {
            return typeof(InvPackagingProduct);
        }

        /// <summary>
        /// Uses the same row-id rule as the other child records: compare by _RowId when either side
        /// is non-zero, otherwise by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as InvPackagingProduct;
            if (rec != null && (rec._RowId != 0 || _RowId != 0))
                return _RowId == rec._RowId;
            else
                return object.ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Clients below API version 94 get layout 1, which has a one-byte mask and no user fields;
        /// all others get layout 2.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 94)
                return 1;
            return 2;
        }

        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Mask bits: 1 item, 2 variant, 4 category, 8 packaging, 16 waste sorting, 32 rate level,
        /// 64 text, 128 flags, 256 user fields. Row id and weight are always written, whatever the
        /// mask says.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int modified;
            var org = w.clientParm as InvPackagingProduct;
            if (org != null)
            {
                modified = 0;
                if (org._Item != _Item)
                    modified |= 1;
                if (org._Variant != _Variant)
                    modified |= 2;
                if (org._Category != _Category)
                    modified |= 4;
                if (org._Packaging != _Packaging)
                    modified |= 8;
                if (org._WasteSorting != _WasteSorting)
                    modified |= 16;
                if (org._PackagingRateLevel != _PackagingRateLevel)
                    modified |= 32;
                if (org._Flags != _Flags)
                    modified |= 128;
            }
            else
                modified = 0xFF - 64;
            // Text is never compared with the previous record: it is sent whenever it is non-null,
            // and the loader sets it to null when the bit is clear.
            if (_Text != null)
                modified |= 64;
            if (SaveVersion >= 2)
            {
                // Bit 256 exists only in layout 2, because layout 1 writes the mask as a single
                // byte.
                if (userFields != null || _CustomFields != null)
                    modified |= 256;
                // A record with no category but a reporting type gets a category derived here:
                // reporting 1 gives BB, 2 gives Temp and 3 gives FoodContainers. This changes the
                // record itself, and bit 4 is forced so the new category is written. Reporting
                // values other than 1–3 leave the category at 0 but still set the bit.
                if (_Category == 0 && _Reporting > 0)
                {
                    modified |= 4; // since this is being converted
                    switch ((int)_Reporting)
                    {
                        case 1: _Category = InvPackagingCategoryEnum.BB; break;
                        case 2: _Category = InvPackagingCategoryEnum.Temp; break;
                        case 3: _Category = InvPackagingCategoryEnum.FoodContainers; break;
                    }
                }
                w.writeNum(modified);
            }
            else
                w.writeByte((byte)modified);

            w.writeNum(_RowId);
            if ((modified & 1) != 0)
                w.write(_Item);
            // Weight is stored as a whole number of ten-thousandths, so 1.25 is written as 12500,
            // and loadFields divides by 10000 again.
            w.writeNum(NumberConvert.ToLong(_Weight * 10000));
            if ((modified & 2) != 0)
                w.writeNum(_Variant);
            if ((modified & 4) != 0)
                w.writeByte((byte)_Category);
            if ((modified & 8) != 0)
                w.writeByte((byte)_Packaging);
            if ((modified & 16) != 0)
                w.writeByte((byte)_WasteSorting);
            if ((modified & 32) != 0)
                w.writeByte((byte)_PackagingRateLevel);
            if ((modified & 64) != 0)
                w.writeNotNullStr(_Text);
            if ((modified & 128) != 0)
                w.writeByte(_Flags);
            // This record becomes the comparison base for the next record written through this
            // writer. The user-field bytes below are not part of that delta.
            w.clientParm = this;

            if ((modified & 256) != 0)
            {
                // The company comes from the writer so that UserFieldDef looks up this company's
                // definitions.
                _CompanyId = w.CompanyId;
                if (userFields != null)
                {
                    // If packing returns null, a single zero byte is written in its place.
                    var su = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (su != null)
                    {
                        w.writeBytes(su);
                        su.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }

        /// <summary>
        /// Layouts newer than 2 are refused. With no previous record in clientParm, the record
        /// itself is the base, so any field whose bit is clear keeps its current value.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            var org = (r.clientParm as InvPackagingProduct) ?? this;
            _CompanyId = r.CompanyId;
            int modified;
            if (SavedWithVersion >= 2)
                modified = (int)r.readNum();
            else
                modified = r.readByte();
            _RowId = (int)r.readNum();
            if ((modified & 1) != 0)
                _Item = (string)r.ReadKeyStr(typeof(InvItem));
            else
                _Item = org._Item;
            // Weight is always present in the stream; for example, 12500 reads back as 1.25.
            _Weight = r.readNum() / 10000d;
            if ((modified & 2) != 0)
                _Variant = (int)r.readNum();
            else
                _Variant = org._Variant;
            if ((modified & 4) != 0)
                _Category = (InvPackagingCategoryEnum)r.readByte();
            else
                _Category = org._Category;

            if ((modified & 8) != 0)
                _Packaging = (InvPackagingType)r.readByte();
            else
                _Packaging = org._Packaging;
            if ((modified & 16) != 0)
                _WasteSorting = (InvPackagingWasteSortingType)r.readByte();
            else
                _WasteSorting = org._WasteSorting;
            if ((modified & 32) != 0)
                _PackagingRateLevel = (InvPackagingRateLevel)r.readByte();
            else
                _PackagingRateLevel = org._PackagingRateLevel;
            // Text is read only when its bit is set (at most 100 characters are requested) and
            // otherwise cleared rather than inherited.
            if ((modified & 64) != 0)
                _Text = Streaming.readString(r, 100);
            else
                _Text = null;
            if ((modified & 128) != 0)
                _Flags = Streaming.readByteNull(r);
            else
                _Flags = org._Flags;
            // The next record read from this reader inherits its omitted fields from this one.
            r.clientParm = this;
            // _Reporting is never streamed; it is recomputed from the category that was just
            // loaded.
            SetReporting();

            // When bit 256 is set, a stale unpacked row is dropped unless the new bytes are all
            // null and the reader is not marked for internal use. When the bit is clear, both
            // forms are cleared.
            if ((modified & 256) != 0)
            {
                _CustomFields = Streaming.readBytes(_CustomFields, r, out bool allNull);
                if (r.InternalUse || !allNull)
                    userFields = null;
            }
            else
            {
                _CustomFields = null;
                userFields = null;
            }
        }

        /// <summary>
        /// Returns null without creating a row when nothing is stored; otherwise UserField unpacks
        /// the bytes on demand.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields == null ? null : UserField[index];
            return userFields[index];
        }
        /// <summary>
        /// When nothing is stored, a null row is handed to the shared helper; the same pattern
        /// repeats for each typed getter.
        /// </summary>
        public long GetUserFieldInt64(int index)
        {
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public System.DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public System.DateTime? GetUserFieldDateTimeNull(int index)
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

        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }
        public System.DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }
        public System.DateTime? GetUserFieldDateTimeNull(string Name)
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
        public void SetUserFieldDateTime(string Name, System.DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTimeNull(string Name, System.DateTime? value)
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
        /// With no row and no bytes, a default value is skipped so no empty row is created; any
        /// other value unpacks and stores it.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, System.DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != System.DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTimeNull(int index, System.DateTime? value)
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

        public System.Collections.Generic.IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields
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
        /// <summary>
        /// The index comes from the definitions for _CompanyId, so the company must be set before
        /// calling by name.
        /// </summary>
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
        /// The bytes are left in place, but the new non-null row takes precedence for reading and
        /// in saveFields.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // The row is unpacked once and cached; the bytes are kept, but the row takes
                // precedence from then on.
                return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set
            {
                userFields = value;
            }
        }

        public InvPackagingProduct()
        {
        }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        /// <summary>
        /// Overwrites both packed settings, payment grouping and no-reporting, at once.
        /// </summary>
        public void SetFlags(byte Flags)
        {
            _Flags = Flags;
        }

        /// <summary>
        /// The unpacked row is dropped so that the next access to UserField unpacks the new bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

        /// <summary>
        /// Chooses the reporting type by where the category falls in the enum's numeric order:
        /// below BBShopperBags gives packing, below SeaShippingContainers20 gives batteries, below
        /// MedicalBags gives electronic, and everything from MedicalBags up gives one-time-use
        /// plastic.
        /// </summary>
        public void SetReporting()
        {
            if (_Category < InvPackagingCategoryEnum.BBShopperBags)
                _Reporting = ReportingType.Packing;
            else if (_Category < InvPackagingCategoryEnum.SeaShippingContainers20)
                _Reporting = ReportingType.Batteries;
            else if (_Category < InvPackagingCategoryEnum.MedicalBags)
                _Reporting = ReportingType.Electronic;
            else
                _Reporting = ReportingType.OneTimeUsePlastic;
        }
    }
}
