/*
 * Holds one item variant record (an item key, up to five variant keys, EAN, cost price, photo
 * number, a flag byte and user-defined fields) and streams it to and from the server in a delta
 * format. saveFields and loadFields each keep the last record they handled in the writer's or
 * reader's clientParm. The item key and flags are sent only when they differ from that record, so
 * records must be read back in the order they were written. User fields are held either as packed
 * bytes in _CustomFields or as an unpacked TableFieldDataRow in userFields, and the UserField
 * property turns the first into the second on demand. Equality, hashing and KeyStr are all built
 * from the item plus the five variant keys.
 */
using System;
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;
using Torlatec.ClientTools.DataModel;
namespace Torlatec.DataModel
{
    public class InvVariantDetail : TorlatecBaseEntity, TorlatecStreamableEntity, ITableFieldData, IRowId, IdKey
    {
        /// <summary>
        /// The same id serves as the streaming class id and as the table id for looking up user
        /// field definitions.
        /// </summary>
        public const int CLASSID = 156;
        #region Properties

        /// <summary>
        /// Unpacked user field row. While it is null, _CustomFields holds the packed bytes; once it
        /// is set, saveFields packs it in place of those bytes.
        /// </summary>
        private TableFieldDataRow userFields;

        int _CompanyId;
        public int CompanyId
        {
            get { return _CompanyId; }
            // The setter assigns only while the id is still zero, whereas SetMaster and the load
            // and save methods write the field directly.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        byte _Flags;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public string _Item;
        public string _EAN;
        public double _CostPrice;
        public int _Photo;
        /// <summary>
        /// Row id returned by RowId; it is streamed only from version 4 on.
        /// </summary>
        internal int _Variant;

        byte[] _CustomFields;
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
        /// <summary>
        /// Dropping the unpacked row makes the new bytes the source the next time UserField is
        /// read.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; this.userFields = null; }
        #endregion

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }

        public Type BaseEntityType()
        {
            return typeof(InvVariantDetail);
        }

        public override bool Equals(object obj)
        {
            var rec = obj as InvVariantDetail;
            // When Streaming.HasValue reports an item key on the argument, records compare by item
            // and all five variant keys, so two separately loaded instances can be equal;
            // otherwise only the same instance is equal.
            if (rec != null && Streaming.HasValue(rec._Item))
                return (_Item == rec._Item &&
                        _Variant1 == rec._Variant1 &&
                        _Variant2 == rec._Variant2 &&
                        _Variant3 == rec._Variant3 &&
                        _Variant4 == rec._Variant4 &&
                        _Variant5 == rec._Variant5);
            else
                return this == rec;
        }

        public int RowId { get { return _Variant; } }

        public override int GetHashCode()
        {
            // Multiplies the hashes of the same six fields that Equals compares, so records that
            // Equals treats as equal hash alike.
            return Util.GetHashCode(_Item)* Util.GetHashCode(_Variant1) * Util.GetHashCode(_Variant2) * Util.GetHashCode(_Variant3) * Util.GetHashCode(_Variant4) * Util.GetHashCode(_Variant5);
        }

        #region Load and Save methods
        public int Version(int ClientAPIVersion)
        {
            // Maps the client API version to a stream version: below 77 gives 2, 77 to 85 gives 3,
            // and 86 or above gives 4. For example, 80 gives 3, which adds the variant count byte
            // but not the row id or photo.
            return (ClientAPIVersion < 86) ?
                    ((ClientAPIVersion < 77) ? 2 : 3) :
                    4;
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
            int filter;
            // The writer's clientParm holds the record written before this one; comparing against
            // it lets an unchanged item key and flags be left out of the stream.
            var old = w.clientParm as InvVariantDetail;
            if (old != null)
            {
                filter = 0;
                if (_Item != old._Item)
                    filter |= 1;
                if (_Flags != old._Flags)
                    filter |= 2;
            }
            else
                filter = 1 | 2;
            // Stored before any data is written, so the next record saved through this writer
            // compares against this one.
            w.clientParm = this;
            // Bit 4 marks a nonzero cost price and bit 16 a nonzero photo; loadFields sets a value
            // to zero when its bit is clear, so a zero costs no bytes.
            if ((this._CostPrice) != 0d)
                filter |= 4;
            // The photo bit is used only from version 4 on, so older streams never carry it.
            if (this._Photo != 0 && SaveVersion >= 4)
                filter |= 16;
            if (_CustomFields != null || userFields != null)
                filter |= 8;
            // The filter byte comes first because loadFields reads it before anything else to
            // learn which optional fields follow.
            w.writeByte((byte)filter);
            if (SaveVersion >= 4)
                w.writeNum(_Variant);
            if (0 != (filter & 1))
                Streaming.writeString(this._Item, w);
            int cnt;
            // cnt is the position of the last non-null variant key. For example, with Variant1 and
            // Variant2 set and the rest null it is 2, so two strings follow the count byte.
            if (this._Variant5 != null)
                cnt = 5;
            else if (this._Variant4 != null)
                cnt = 4;
            else if (this._Variant3 != null)
                cnt = 3;
            else if (this._Variant2 != null)
                cnt = 2;
            else if (this._Variant1 != null)
                cnt = 1;
            else
                cnt = 0;
            // The count byte is written only from version 3 on, as loadFields reads it then.
            // Before version 3 the reader assumes exactly 2 variant strings.
            if (SaveVersion >= 3)
                w.write((byte)cnt);
            else
                cnt = 2;
            // Variants are written in order up to cnt, the same nesting loadFields uses to read
            // them back.
            if (cnt >= 1)
            {
                Streaming.writeString(this._Variant1, w);
                if (cnt >= 2)
                {
                    Streaming.writeString(this._Variant2, w);
                    if (cnt >= 3)
                    {
                        Streaming.writeString(this._Variant3, w);
                        if (cnt >= 4)
                        {
                            Streaming.writeString(this._Variant4, w);
                            if (cnt >= 5)
                                Streaming.writeString(this._Variant5, w);
                        }
                    }
                }
            }
            // The EAN is written every time, whatever the filter bits.
            Streaming.writeString(this._EAN, w);
            if (0 != (filter & 2))
                w.writeByte(this._Flags);
            if (0 != (filter & 4))
                Streaming.writeMoney(this._CostPrice, w);
            if (0 != (filter & 16))
                w.writeNum(this._Photo);
            if (0 != (filter & 8))
            {
                // The company id is taken from the writer before packing, because UserFieldDef
                // looks up field definitions by _CompanyId.
                _CompanyId = w.CompanyId;
                // An unpacked row is packed, written, and its buffer released afterwards; without
                // a packed result the raw bytes are written as they are.
                var p = userFields?.PackFieldsInStreamingManager(UserFieldDef());
                if (p != null)
                {
                    w.writeBytes(p);
                    p.Release();
                }
                else
                    Streaming.writeBytes(this._CustomFields, w);
            }
        }

        /// <summary>
        /// Loads the fields from the reader
        /// </summary>
        /// <param name="r">The reader containing the data</param>
        /// <param name="SavedWithVersion">The version the data was saved with</param>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Streams newer than version 4 are rejected before anything is read.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            // The record read before this one through the same reader supplies the item key and
            // flags when their filter bits are clear. This record then becomes the one the next
            // read compares against.
            var old = r.clientParm as InvVariantDetail;
            r.clientParm = this;
            var filter = r.readByte();
            if (SavedWithVersion >= 4)
                _Variant = (int)r.readNum();
            if (0 != (filter & 1))
                _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            else
                this._Item = old._Item;
            // All variant keys are cleared first, so keys beyond the streamed count end up null
            // rather than keeping values from an earlier load.
            this._Variant1 = this._Variant2 = this._Variant3 = this._Variant4 = this._Variant5 = null;
            int cnt;
            // Streams before version 3 carry no count byte and hold exactly two variant keys.
            if (SavedWithVersion >= 3)
                cnt = r.readByte();
            else
                cnt = 2;
            if (cnt >= 1)
            {
                this._Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
                if (cnt >= 2)
                {
                    this._Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
                    if (cnt >= 3)
                    {
                        this._Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
                        if (cnt >= 4)
                        {
                            this._Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
                            if (cnt >= 5)
                            {
                                this._Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
                            }

                        }
                    }
                }
            }
            // The EAN is read with the current value passed in and a length of 20.
            _EAN = Streaming.readStringClientOrg(r, _EAN, 20);
            if (0 != (filter & 2))
                _Flags = Streaming.readByteNull(r);
            else
                this._Flags = old._Flags;
            // A clear bit for cost or photo means zero, mirroring saveFields, which sets the bit
            // for any nonzero value.
            if (0 != (filter & 4))
                this._CostPrice = Streaming.readMoney32(r);
            else
                this._CostPrice = 0;
            if (0 != (filter & 16))
                this._Photo = (int)r.readNum();
            else
                this._Photo = 0;
            if (0 != (filter & 8))
            {
                bool isUserDef;
                // The current bytes are passed to the read. The unpacked row is dropped for
                // internal use or when the data is not user-defined, so UserField rebuilds it from
                // the new bytes on its next read.
                this._CustomFields = Streaming.readBytes(this._CustomFields, r, out isUserDef);
                if (r.InternalUse || isUserDef == false)
                    userFields = null;
            }
            else
            {
                // Without the custom field bit the record has no user fields, so both forms are
                // cleared.
                this._CustomFields = null;
                userFields = null;
            }
        }
        #endregion

        #region UserFields
        /// <summary>
        /// Returns null without unpacking when neither form is stored; otherwise the first read of
        /// UserField unpacks the bytes, and later calls use that row.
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
        /// Each typed getter passes null to the TableFieldDataRowBase helper when nothing is
        /// stored, so no row is created just to read a default.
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
        /// value is not the type's default (zero, MinValue, null, false or an empty string); for
        /// example, setting 0 on a record with no user fields stores nothing.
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
        /// <summary>
        /// Definitions are looked up by _CompanyId, so they are found only once the company id has
        /// been set by load, save, SetMaster or the CompanyId setter.
        /// </summary>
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
        /// The new row replaces the packed bytes, which are dropped so saveFields cannot write them
        /// in its place.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        /// <summary>
        /// The getter unpacks the bytes into a row on first read and clears them, so from then on
        /// the row is the only copy. The setter replaces the row but leaves any bytes.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public TableFieldDataRow UserField {
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set { userFields = value; }
        }
        #endregion

        /// <summary>
        /// Joins the item and five variant keys with semicolons, with null parts formatted as
        /// empty; item A with Variant1 Red and Variant2 L gives A;Red;L;;;.
        /// </summary>
        public static string CreateKey(string Item, string Variant1, string Variant2, string Variant3, string Variant4, string Variant5)
            {
                return string.Format("{0};{1};{2};{3};{4};{5}", Item, Variant1, Variant2, Variant3, Variant4, Variant5);
            }

            public static string CreateKey(IVariant rec)
            {
                return string.Format("{0};{1};{2};{3};{4};{5}", rec.Item, rec.Variant1, rec.Variant2, rec.Variant3, rec.Variant4, rec.Variant5);
            }

            /// <summary>
            /// KeyName and KeyStr both return the composite key; the KeyStr setter ignores its
            /// value because the key is derived from the fields.
            /// </summary>
            [Newtonsoft.Json.JsonIgnoreAttribute]
            public string KeyName { get { return KeyStr; } }

            [Newtonsoft.Json.JsonIgnoreAttribute]
            public string PropertyOfKeyStr { get { return "Item"; } }

            /// <summary>
            /// Update time, notes, docs and attachment return fixed values, and their setters
            /// discard input.
            /// </summary>
            [Newtonsoft.Json.JsonIgnoreAttribute]
            public DateTime UpdatedAt { get { return DateTime.MinValue; } set { } }
            [Newtonsoft.Json.JsonIgnoreAttribute]
            public bool HasNotes { get { return false; } set { } }
            [Newtonsoft.Json.JsonIgnoreAttribute]
            public bool HasDocs { get { return false; } set { } }
            public object Attachment { get { return null; } set { } }
            [Newtonsoft.Json.JsonIgnoreAttribute]
            public string KeyStr
            {
                get { return CreateKey(_Item, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5); }
                set {  }
            }

    }
}
