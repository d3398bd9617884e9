/*
 * Holds a note attached to another record, identified by a table id and a row id, and streams it
 * in a compact binary form. SetMaster derives that table and row pair from whichever entity the
 * note is attached to, with special cases for several master class ids. saveFields and loadFields
 * share a flag byte that marks which optional fields follow. They use the writer's and reader's
 * clientParm to remember the previous note, so a repeated user id and user name can be left out.
 * User-defined fields live either as packed bytes in _CustomFields or as a parsed
 * TableFieldDataRow in userFields, which is built on first use and dropped whenever the bytes are
 * replaced.
 */
using Torlatec.Common.User;
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class Note : TorlatecChildEntity, ITableFieldData
    {
        public const int CLASSID = 67;
        /// <summary>
        /// Parsed form of the user fields; null until UserField is read or a setter needs it, and
        /// set back to null whenever _CustomFields is replaced.
        /// </summary>
        TableFieldDataRow userFields;
        protected internal int _CompanyId;
        public int _TableId;
        public int _TableRowId;
        public int _Uid;
        public DateTime _Created;
        byte _Flags;
        public string _UserName;
        public string _Group;
        public string _Text;
        public string _Subject;
        public string _SendTo;
        public byte[] _Token;
        protected Type _reftype;
        /// <summary>
        /// Packed user-field bytes as read from the stream; UserField parses them on demand.
        /// </summary>
        byte[] _CustomFields;

        /// <summary>
        /// A master counts as set only when both the table id and the row id are nonzero.
        /// </summary>
        public bool MasterIsSet()
        {
            return _TableId != 0 && _TableRowId != 0;
        }

        public Type GetMaster()
        {
            return typeof(Company);
        }

        /// <summary>
        /// Derives _TableId and _TableRowId from the master entity, after taking the company id
        /// from it.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            int classid = MasterEntity.ClassId();
            // A master of class id 1 only fills an unset link, pointing the note at table 1 with
            // the company id as row id; an existing link is kept.
            if (classid == 1)
            {
                if (_TableId == 0)
                {
                    _TableId = 1;
                    _TableRowId = _CompanyId;
                }
            }
            else
            {
                // By default the master's class id becomes the table id, and the branches below
                // replace it for the listed class ids.
                _TableId = classid;
                if (_TableId == 61)
                {
                    var v = MasterEntity as TableData;
                    if (v != null)
                    {
                        // For these rows the table id comes from the row's own user-field table,
                        // not from class id 61; class id 400 is handled the same way below.
                        _TableId = v.UserFieldTableId();
                        _TableRowId = v.RowId;
                    }
                }
                else if (_TableId == 400)
                {
                    var v = MasterEntity as TableTrans;
                    if (v != null)
                    {
                        _TableId = v.UserFieldTableId();
                        _TableRowId = v.RowId;
                    }
                }
                else if (_TableId == 64)
                {
                    var v = MasterEntity as TableHeader;
                    // Only the table id changes here; the row id keeps whatever value it had.
                    if (v != null)
                        _TableId = v.ClassIdForTableData();
                }
                else if (_TableId == 383)
                {
                    var camp = MasterEntity as CrmCampaignMember;
                    if (camp != null)
                    {
                        _TableRowId = camp._DCRowId;
                        var dctype = (byte)camp._DCType;
                        // Maps the member's _DCType onto a table id, e.g. a _DCType of 3 gives
                        // table 184; any other value leaves _TableId at 383, while the row id is
                        // still taken from _DCRowId.
                        switch (dctype)
                        {
                            case 1: _TableId = 50; break;
                            case 2: _TableId = 51; break;
                            case 3: _TableId = 184; break;
                            case 4: _TableId = 60; break;
                        }
                    }
                }
                else
                {
                    // Any other master supplies its row id only when it implements IRowId;
                    // otherwise the row id is left unchanged.
                    var r = MasterEntity as IRowId;
                    if (r != null)
                        _TableRowId = r.RowId;
                }
            }
        }


        /// <summary>
        /// A Note whose _Uid is nonzero compares by table id, row id and creation time; a Note with
        /// _Uid 0 compares by reference, and null or a non-Note object is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as Note;
            if (o != null)
            {
                if (o._Uid != 0)
                    return _TableRowId == o._TableRowId && _Created == o._Created && _TableId == o._TableId;
            }
            else
            {
                if (obj != null)
                    return false;
            }
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            // Combines the same three values Equals uses; adding 1 keeps a creation-time hash of 0
            // from zeroing the product, and products past int range wrap in the default unchecked
            // context.
            return _TableId * _TableRowId * (_Created.GetHashCode() + 1);
        }

        public Type BaseEntityType()
        {
            return typeof(Note);
        }

        /// <summary>
        /// Clients below API version 92 get the version 2 layout, which has no flag byte and no
        /// optional fields; newer clients get version 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 92)
                return 2;
            return 3;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Writes the fixed fields, then only the optional ones whose flag bit is set; loadFields
        /// must read them in exactly this order.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int flags;
            Note lastNote = null;
            // Version 3 flag bits: 1 group, 2 subject, 4 send-to, 8 token, 16 user id and name
            // present, 32 user fields present. For example, a note with a group and a subject
            // whose user id matches the previous note gets flags 3, so its user id and name are
            // not written.
            if (SaveVersion >= 3)
            {
                flags = 0;
                if (_Group != null)
                    flags |= 1;
                if (_Subject != null)
                    flags |= 2;
                if (_SendTo != null)
                    flags |= 4;
                if (_Token != null)
                    flags |= 8;
                // The note written just before on this writer decides bit 16. Storing this note
                // afterwards lets the next one compare against it, so notes must be read back in
                // the same order they were written.
                lastNote = w.clientParm as Note;
                if (lastNote != null)
                {
                    if (lastNote._Uid != _Uid)
                        flags |= 16;
                }
                else
                    flags |= 16;
                if (userFields != null || _CustomFields != null)
                    flags |= 32;
                w.writeByte((byte)flags);
                w.clientParm = this;
            }
            else
            {
                lastNote = null;
                // The older layout always carries the user id, user name and group (16 + 1) and
                // never the subject, send-to, token or user fields.
                flags = 16 + 1;
            }

            w.writeNum(_TableId);
            w.writeNum(_TableRowId);
            if ((flags & 16) != 0)
                w.writeNum(_Uid);
            StreamingManager.writeSmallDateTime(_Created, w);
            w.write(_Flags);
            w.write(_Text);
            if ((flags & 16) != 0)
                w.write(_UserName);
            if ((flags & 1) != 0)
                w.write(_Group);
            if ((flags & 2) != 0)
                w.writeNotNullStr(_Subject);
            if ((flags & 4) != 0)
                w.writeNotNullStr(_SendTo);
            if ((flags & 8) != 0)
                Streaming.writeBytes(_Token, w);
            if ((flags & 32) != 0)
            {
                // UserFieldDef reads _CompanyId, so the company id is taken from the writer before
                // packing.
                _CompanyId = w.CompanyId;
                if (userFields != null)
                {
                    // A parsed row is packed afresh so that edits made through the setters are
                    // saved; if packing yields nothing, writeByte0 is written in place of the
                    // data, and the packed buffer is released once written.
                    var data = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (data != null)
                    {
                        w.writeBytes(data);
                        data.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }
        }

        /// <summary>
        /// Mirrors saveFields; for version 3 the note read just before on this reader supplies the
        /// user id and name when bit 16 is clear.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            int flags;
            Note lastNote;
            if (SavedWithVersion == 3)
            {
                lastNote = r.clientParm as Note;
                r.clientParm = this;
                flags = r.readByte();
            }
            else if (SavedWithVersion > 3)
            {
                lastNote = null;
                // Versions above 3 are passed to VersionException.Exit.
                VersionException.Exit(this, SavedWithVersion);
                flags = 0;
            }
            else
            {
                lastNote = null;
                // Versions below 3 use the fixed older layout, matching what saveFields writes for
                // them.
                flags = 16 + 1;
            }

            _CompanyId = r.CompanyId;
            _TableId = (int)r.readNum();
            _TableRowId = (int)r.readNum();
            if ((flags & 16) != 0)
                _Uid = (int)r.readNum();
            else
                _Uid = lastNote._Uid;
            _Created = StreamingManager.readSmallDateTime(r);
            _Flags = r.readByte();
            // The current text is passed in along with a 4000 character limit; subject and send-to
            // below use 200.
            _Text = Streaming.readStringClientOrg(r, _Text, 4000);
            if ((flags & 16) != 0)
            {
                // A null user name read from the stream keeps the existing name, unless the user
                // id is 0, in which case the name is cleared.
                var s = r.readString();
                if (s != null)
                    _UserName = s;
                else if (_Uid == 0)
                    _UserName = null;
            }
            else
                _UserName = lastNote._UserName;
            if ((flags & 1) != 0)
                _Group = Streaming.ReadKeyStr(r, typeof(NoteGroup));
            else
                _Group = null;
            // Older layouts never carry subject, send-to or token, so for them those fields keep
            // their current values instead of being cleared.
            if ((flags & 2) != 0)
                _Subject = Streaming.readStringClientOrg(r, _Subject, 200);
            else if (SavedWithVersion >= 3)
                _Subject = null;
            if ((flags & 4) != 0)
                _SendTo = Streaming.readStringClientOrg(r, _SendTo, 200);
            else if (SavedWithVersion >= 3)
                _SendTo = null;
            if ((flags & 8) != 0)
                _Token = Streaming.readBytes(r);
            else if (SavedWithVersion >= 3)
                _Token = null;
            if ((flags & 32) != 0)
            {
                bool unchanged;
                // The existing array is passed in so the reader can report whether the content is
                // unchanged; the parsed row is kept only in that case, and never when the reader
                // is for internal use.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out unchanged);
                if (r.InternalUse || !unchanged)
                    userFields = null;
            }
            else
            {
                _CustomFields = null;
                userFields = null;
            }
        }

        /// <summary>
        /// Reads by position without building a parsed row when there are no packed bytes, and
        /// returns null in that case.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields != null)
                    return UserField[index];
                return null;
            }
            else
                return userFields[index];
        }
        public Int64 GetUserFieldInt64(int index)
        {
            // Each typed getter passes the parsed row, building it from the packed bytes when they
            // exist, or passes null when there is no user-field data at all; the name overloads
            // below resolve the index first.
            return TableFieldDataRowBase._getInt64(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }

        public Int64 GetUserFieldInt64(string Name)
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
        public void SetUserFieldInt64(string Name, Int64 value)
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
        /// The index setters write into the parsed row when one exists. Otherwise, with no packed
        /// bytes, a default value (0, DateTime.MinValue, null, false or an empty string) is skipped
        /// so no row is created just to hold it; any other value builds the row through UserField.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != DateTime.MinValue || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != null || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                    UserField.setValue(index, value);
            }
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
        /// <summary>
        /// The definitions and index lookups below are keyed by _CompanyId and CLASSID, so the
        /// company id must be set first to get the right company's fields.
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
            // GetUserField, SetUserField and SetUserFieldIdx go through UserField, so they create
            // the parsed row even when the note has no packed bytes.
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
        /// Replaces the parsed row with one built from the given values; _CustomFields is left as
        /// it is, and the next save packs the parsed row instead.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            // Builds the parsed row from the packed bytes, company id and class id on first
            // access, then keeps returning that instance.
            get
            {
                return userFields ??
                    (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID));
            }
            set
            {
                userFields = value;
            }
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }

            // Assigns only while the company id is still 0; later assignments are ignored.
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        public void ClearRef()
        {
            _reftype = null;
        }

        public void SetFlags(byte _Flags)
        {
            this._Flags = _Flags;
        }

        /// <summary>
        /// Dropping the parsed row makes UserField parse the new bytes on next access.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

        /// <summary>
        /// Copies every stored field except the parsed row userFields; the _Token and _CustomFields
        /// arrays are shared by reference, not duplicated.
        /// </summary>
        public void Copy(Note o)
        {
            _CompanyId = o._CompanyId;
            _TableId = o._TableId;
            _TableRowId = o._TableRowId;
            _Created = o._Created;
            _Uid = o._Uid;
            _Flags = o._Flags;
            _Text = o._Text;
            _Group = o._Group;
            _Subject = o._Subject;
            _SendTo = o._SendTo;
            _Token = o._Token;
            _CustomFields = o._CustomFields;
            _UserName = o._UserName;
            _reftype = o._reftype;
        }
    }
}
