/*
 * Stores the text, number, EAN and note attached to an item, optionally per variant level and per
 * item name group, together with user-defined fields, and streams them. The user fields exist in
 * one of two forms: the raw bytes in _CustomFields as read from the stream, or a decoded
 * TableFieldDataRow in userFields. The UserField property builds that decoded row on first use and
 * clears the bytes. Getters and setters work through whichever form exists, and saveFields packs
 * the decoded row when there is one. saveFields and loadFields must keep the same field order.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using static Torlatec.Script.parser;
using Newtonsoft.Json;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Itemtext is added on salesorders/salesinvoices/packnote when adding an item.
    /// </summary>
    public class InvItemText : ITableFieldData, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 135;

        /// <summary>
        /// Decoded user fields. This stays null until UserField or SetUserFields creates it, and
        /// SetCustomFields clears it again when new raw bytes arrive.
        /// </summary>
        TableFieldDataRow userFields;
        int _CompanyId;
        public string _Item;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public string _Text;
        public string _Note;
        public string _ItemNameGroup;
        public string _Number;
        public string _EAN;
        /// <summary>
        /// Raw packed user fields. They are set to null whenever a decoded row is built from them
        /// or replaces them.
        /// </summary>
        byte[] _CustomFields;
        /// <summary>
        /// A record counts as linked to its master only when both the name group and the item are
        /// set.
        /// </summary>
        public bool MasterIsSet() { return Streaming.HasValue(_ItemNameGroup) && Streaming.HasValue(_Item); }
        public Type GetMaster() { return typeof(InvItemNameGroup); }
        /// <summary>
        /// The company is always copied first. Then the first matching master type decides: an
        /// InvItem sets the item, an InvItemNameGroup sets the group from its name, and a DCAccount
        /// sets the group from the account's own group.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as InvItem;
            if (m != null)
            {
                _Item = m._Item;
                return;
            }
            var m2 = MasterEntity as InvItemNameGroup;
            if (m2 != null)
            {
                _ItemNameGroup = m2._Name;
                return;
            }
            var acc = MasterEntity as DCAccount;
            if (acc != null)
            {
                _ItemNameGroup = acc._ItemNameGroup;
            }
        }

        public Type BaseEntityType() { return typeof(InvItemText); }
        public override bool Equals(object obj)
        {
            var inv = obj as InvItemText;
            // Item, all five variants and the name group are compared when the other record has a
            // group or this one has an item; otherwise base equality applies.
            if (inv != null && (Streaming.HasValue(inv._ItemNameGroup) || Streaming.HasValue(_Item)))
                return _Item == inv._Item && _Variant1 == inv._Variant1 && _Variant2 == inv._Variant2 && _Variant3 == inv._Variant3 && _Variant4 == inv._Variant4 && _Variant5 == inv._Variant5 && _ItemNameGroup == inv._ItemNameGroup;
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            var hash = Util.GetHashCode(_ItemNameGroup);
            hash *= Util.GetHashCode(_Item);
            hash *= Util.GetHashCode(_Variant1);
            hash *= Util.GetHashCode(_Variant2);
            hash *= Util.GetHashCode(_Variant3);
            hash *= Util.GetHashCode(_Variant4);
            hash *= Util.GetHashCode(_Variant5);
            return hash;
        }
        public int Version(int ClientAPIVersion)
        {
            // ClientAPIVersion below 77 gets 4, 77 to 80 gets 5, and 81 and above gets 6.
            return ClientAPIVersion < 81 ? (ClientAPIVersion < 77 ? 4 : 5) : 6;
        }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The group and item keys go first, matching the two ReadKeyStr calls at the start of
            // loadFields.
            Streaming.writeString(_ItemNameGroup, w);
            Streaming.writeString(_Item, w);
            int l;
            if (_Variant5 != null)
                l = 5;
            else if (_Variant4 != null)
                l = 4;
            else if (_Variant3 != null)
                l = 3;
            else if (_Variant2 != null)
                l = 2;
            else if (_Variant1 != null)
                l = 1;
            else
                l = 0;
            // Level count: e.g. with only _Variant1 and _Variant3 set, l is 3 and _Variant2 is
            // written as null. Before version 5 there is no count and always two levels.
            if (SaveVersion >= 5)
                w.write((byte)l);
            else
                l = 2;
            // The nesting writes levels 1 to l in order, which is the order loadFields reads them
            // back.
            if (l >= 1)
            {
                Streaming.writeString(_Variant1, w);
                if (l >= 2)
                {
                    Streaming.writeString(_Variant2, w);
                    if (l >= 3)
                    {
                        Streaming.writeString(_Variant3, w);
                        if (l >= 4)
                        {
                            Streaming.writeString(_Variant4, w);
                            if (l >= 5)
                                Streaming.writeString(_Variant5, w);
                        }
                    }
                }
            }

            Streaming.writeString(_Text, w);
            Streaming.writeString(_Number, w);
            Streaming.writeString(_EAN, w);
            // The writer's company is taken before packing, so UserFieldDef looks up the
            // definitions of that company.
            _CompanyId = w.CompanyId;
            // In version 6 a decoded row is packed into a buffer. For older versions usedb is null
            // and neither branch below runs, so the note and user fields are not sent.
            var usedb = SaveVersion >= 6 ? userFields?.PackFieldsInStreamingManager(UserFieldDef()) : null;
            if (usedb != null)
            {
                Streaming.writeString(_Note, w);
                w.writeBytes(usedb);
                // The packed buffer is released after its bytes have been written.
                usedb.Release();
            }
            else if (SaveVersion >= 6)
            {
                Streaming.writeString(_Note, w);
                Streaming.writeBytes(_CustomFields, w);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions 2 to 6 are readable.
            if (SavedWithVersion < 2 || SavedWithVersion > 6)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;

            _ItemNameGroup = Streaming.ReadKeyStr(r, typeof(InvItemNameGroup));
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            int levelcount;
            if (SavedWithVersion >= 5)
                levelcount = r.readByte();
            else
                levelcount = 2; // InvVariant 1+2
            // Each level beyond the stored count is set to null, so a reused instance keeps no
            // stale variant.
            if (levelcount >= 1)
                _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
            else
                _Variant1 = null;
            if (levelcount >= 2)
                _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
            else
                _Variant2 = null;
            if (levelcount >= 3)
                _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
            else
                _Variant3 = null;
            if (levelcount >= 4)
                _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
            else
                _Variant4 = null;
            if (levelcount >= 5)
                _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
            else
                _Variant5 = null;
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            _Number = Streaming.readStringClientOrg(r, _Number, 40);
            _EAN = Streaming.readStringClientOrg(r, _EAN, 20);
            // The note and user fields exist only from version 6. Older streams leave the current
            // _Note and _CustomFields as they are.
            if (SavedWithVersion >= 6)
            {
                _Note = Streaming.readStringClientOrg(r, _Note, 4000);
                _CustomFields = Streaming.readBytes(_CustomFields, r, out var fromdb);
                // The decoded row is dropped for internal readers or when fromdb is false, so the
                // next UserField access rebuilds it from the new bytes. Otherwise an existing
                // decoded row is kept next to the bytes.
                if (r.InternalUse || !fromdb)
                    userFields = null;
            }
        }

        /// <summary>
        /// Reads from the decoded row, decoding the bytes on first use. When there are no bytes
        /// either, it returns null without creating a row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                return _CustomFields == null ? null : UserField[index];
            }
            return userFields[index];
        }
        /// <summary>
        /// Each typed getter passes the decoded row to the TableFieldDataRow helper. Failing that,
        /// it decodes through UserField when bytes exist, or passes null when neither form exists.
        /// </summary>
        public Int64 GetUserFieldInt64(int index) { return TableFieldDataRow._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRow._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRow._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public Double GetUserFieldDouble(int index) { return TableFieldDataRow._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRow._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRow._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRow._getString(userFields ?? (_CustomFields == null ? null : UserField), index); }

        /// <summary>
        /// Name-based overloads look up the index for this company and table, then call the
        /// matching index overload.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public Double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, Int64 value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

        /// <summary>
        /// With neither a decoded row nor bytes, a default value (0 here) is not stored, so no
        /// empty row gets created. Any other value goes through UserField, which builds the row.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// The same rule applies with DateTime.MinValue as the default that is skipped.
        /// </summary>
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// The same rule applies with null as the default that is skipped.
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
        /// <summary>
        /// The same rule applies with false as the default that is skipped.
        /// </summary>
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// The same rule applies with null or an empty string as the default that is skipped.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }
        /// <summary>
        /// CLASSID serves as the table id, the same id passed to every TableField lookup in this
        /// class.
        /// </summary>
        public int UserFieldTableId() { return CLASSID; }
        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// The definitions depend on _CompanyId, so they follow whichever company loadFields,
        /// saveFields or the CompanyId setter last set.
        /// </summary>
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }
        /// <summary>
        /// GetUserField and SetUserField go through UserField, so they decode the bytes even for a
        /// read.
        /// </summary>
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }
        /// <summary>
        /// This also decodes through UserField before it assigns the value.
        /// </summary>
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replaces both forms: the given values become the decoded row and the raw bytes are
        /// dropped.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); _CustomFields = null; }

        [JsonIgnore]
        public TableFieldDataRow UserField { get { if (userFields == null) { userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID); _CustomFields = null; } return userFields; } set { userFields = value; } }

        /// <summary>
        /// The company can be set only while it is still zero, and later values are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        /// <summary>
        /// New raw bytes discard any decoded row, so the next access decodes them.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; userFields = null; }
    }
}
