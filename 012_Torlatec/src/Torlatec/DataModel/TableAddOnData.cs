/*
 * Holds an attachment-like record tied to one row of another table through _TableId and
 * _TableRowId. It carries text, a URL, document bytes, a byte of document flags and optional
 * packed custom fields. SetMaster derives that binding from the master entity's class id.
 * saveFields and loadFields form a versioned, delta-encoded pair: a bit mask says which fields
 * follow, and a field whose bit is clear is copied from the previous record kept in the stream's
 * clientParm, so both sides must handle records in the same order. Custom fields stay as raw bytes
 * until first read, when UserField parses them into a TableFieldDataRow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Newtonsoft.Json;

namespace Torlatec.DataModel
{
public class TableAddOnData : TorlatecChildEntity, ITableFieldData, IRowId
{
    public const int MaxDocSize = 20480000;
    const int CLASSID = 65;

    /// <summary>
    /// Parsed custom fields; when non-null they take precedence over _CustomFields in every getter
    /// and setter below.
    /// </summary>
    private TableFieldDataRow userFields;
    public byte[] _Data;
protected internal int _CompanyId;
    public int _TableId;
    public int _TableRowId;
    public int _RowId;
    public int _Uid;
    public string _UserName;
    public string _Group;
    public string _Text;
    public string _Url;
    public DateTime _Created;
    public DateTime _UpdatedAt;
    public FileextensionsTypes _DocumentType;
    /// <summary>
    /// Bits: 1 invoice, 2 offer, 4 confirmation, 8 pack note, 16 requisition, 32 no compression, 64
    /// save on invoice, 128 purchase order.
    /// </summary>
    private byte _Flags;
    /// <summary>
    /// Packed custom-field bytes as read from the stream; set to null once UserField parses them.
    /// </summary>
    private byte[] _CustomFields;
    public System.Guid _DocumentGuid;
    public short _SizeKB;
    internal bool IsEmpty;
    protected Type _reftype;
    /// <summary>
    /// Counts as bound only when both the table id and the row id are non-zero.
    /// </summary>
    public bool MasterIsSet() { return _TableId != 0 && _TableRowId != 0; }
    
    public Type GetMaster() { return typeof(Company); }
    
    /// <summary>
    /// Sets _TableId to the master's class id and then, for a few class ids, replaces it and
    /// _TableRowId with values taken from the typed master; when the cast for such an id fails, the
    /// class id stays as _TableId and _TableRowId is left unchanged.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity) 
    {
        _CompanyId = MasterEntity.CompanyId;
        var cid = MasterEntity.ClassId();
        // For class id 1 the record binds to table 1 with the company id as row, but only if no
        // table was set before; an existing binding is kept.
        if (cid == 1)
        {
            if (_TableId == 0)
            {
                _TableId = 1;
                _TableRowId = _CompanyId;
            }
        }
        else
        {
            _TableId = cid;
            // Both the table id and the row come from the table-data master, replacing the class
            // id.
            if (_TableId == 61)
            {
                var tableData = MasterEntity as TableData;
                if (tableData != null)
                {
                    _TableId = tableData.UserFieldTableId();
                    _TableRowId = tableData.RowId;
                }
                return;
            }
            if (_TableId == 400)
            {
                var table = MasterEntity as TableTrans;
                if (table != null)
                {
                    _TableId = table.UserFieldTableId();
                    _TableRowId = table.RowId;
                }
            }
            else if (_TableId == 64)
            {
                // Only the table id is replaced; _TableRowId keeps whatever it held before.
                var table = MasterEntity as TableHeader;
                if (table != null)
                {
                    _TableId = table.ClassIdForTableData();
                    return;
                }
            }
            else if (_TableId == 383)
            {
                var cm = MasterEntity as CrmCampaignMember;
                if (cm != null)
                {
                    _TableRowId = cm._DCRowId;
                    // _DCType values 1 to 4 map to fixed table ids; any other value leaves
                    // _TableId at 383, while the row id is still taken from _DCRowId.
                    switch ((byte)cm._DCType)
                    {
                        case 1:
                            _TableId = 50;
                            break;
                        case 2:
                            _TableId = 51;
                            break;
                        case 3:
                            _TableId = 184;
                            break;
                        case 4:
                            _TableId = 60;
                            break;
                    }
                    return;
                }
            }
            else if (_TableId == 23)
            {
                var inv = MasterEntity as InvItem;
                if (inv != null)
                {
                    _TableRowId = inv.RowId;
                    // Besides the row, _RowId is copied from the item's _Photo.
                    _RowId = inv._Photo;
                }
            }
            else if (_TableId == 156)
            {
                var inv = MasterEntity as InvVariantDetail;
                if (inv != null)
                {
                    _TableRowId = inv.RowId;
                    _RowId = inv._Photo;
                }
            }
            else
            {
                // Masters with class id 71, 72 or 73 mark the record as saved on the invoice (flag
                // bit 64).
                if (_TableId == 71 || _TableId == 73 || _TableId == 72)
                    _SaveOnInvoice = true;
                var it = MasterEntity as IRowId;
                if (it != null)
                    _TableRowId = it.RowId;
            }
        }
    }
    /// <summary>
    /// Each flag property reads one bit of _Flags; the setter clears that bit and then ORs it back
    /// in when true, e.g. _Flags 5 with _Offer = true gives (5 &amp; ~2) | 2 = 7.
    /// </summary>
    public bool _Invoice
    {
        get{return (_Flags & 1) != 0;}
        set{_Flags = (byte)((_Flags & ~1) | (value ? 1 : 0));}
    }
    public bool _Offer
    {
        get{return (_Flags & 2) != 0;}
        set{_Flags = (byte)((_Flags & ~2) | (value ? 2 : 0));}
    }
    public bool _Confirmation
    {
        get{return (_Flags & 4) != 0;}
        set{_Flags = (byte)((_Flags & ~4) | (value ? 4 : 0));}
    }
    public bool _PackNote
    {
        get{return (_Flags & 8) != 0;}
        set{_Flags = (byte)((_Flags & ~8) | (value ? 8 : 0));}
    }
    public bool _Requisition
    {
        get{return (_Flags & 16) != 0;}
        set{_Flags = (byte)((_Flags & ~16) | (value ? 16 : 0));}
    }
    public bool _NoCompression
    {
        get{return (_Flags & 32) != 0;}
        set{_Flags = (byte)((_Flags & ~32) | (value ? 32 : 0));}
    }
    public bool _SaveOnInvoice
    {
        get{return (_Flags & 64) != 0;}
        set{_Flags = (byte)((_Flags & ~64) | (value ? 64 : 0));}
    }
    // Indicate document should never be send/send by user
    public bool _InternalDoc
    {
        // Mask 0xff-32 = 223 ignores the no-compression bit, so _Flags 96 (64+32) gives 64 and
        // counts as internal, while 65 gives 65 and does not.
        get{return (_Flags &(0xff- 32)) == 64;} // only SaveOnInvoice is set, all document flags are off.
    }
    public bool _PurchaseOrder
    {
        get{return (_Flags & 128) != 0;}
        set{_Flags = (byte)((_Flags & ~128) | (value ? 128 : 0));}
    }
    /// <summary>
    /// When the other record has a table id, equality means the same _RowId, _Created, _TableId and
    /// _TableRowId; against a record with table id 0, only the same instance is equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        var d = obj as TableAddOnData;
        if (d != null && d._TableId != 0)
            return _RowId == d._RowId && _Created == d._Created && _TableId == d._TableId && _TableRowId == d._TableRowId;
        return Object.ReferenceEquals(this, d);
    }

    /// <summary>
    /// Uses only _RowId, which records that are equal under Equals always share, so the hash stays
    /// consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return _RowId;
    }
    
    public Type BaseEntityType()
    {
        return typeof(TableAddOnData);
    }

    /// <summary>
    /// Maps the client API version to the save format: below 74 gives 2, 74–82 gives 3, 83 gives 4,
    /// 84 gives 5, 85 gives 6, and 86 or above gives 7; loadFields accepts 2 to 7.
    /// </summary>
    public int Version(int ClientAPIVersion)
    {
        if (ClientAPIVersion < 86)
        {
            if (ClientAPIVersion < 85)
            {
                if (ClientAPIVersion < 84)
                {
                    if (ClientAPIVersion < 83)
                    {
                        if (ClientAPIVersion < 74)
                            return 2;
                        return 3;
                    }
                    return 4;
                }
                return 5;
            }
            return 6;
        }
        return 7;
    }
    
    public int ClassId()
    {
        return CLASSID;
    }
    
    /// <summary>
    /// Writes the fields in a fixed order that loadFields reads back field for field; any change to
    /// the order, the bit mask or the version checks must be made on both sides.
    /// </summary>
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        int Fields;
        // The record written just before this one on the same writer; fields equal to it are left
        // out of the stream.
        var UserLookup = w.clientParm as TableAddOnData;
        if (SaveVersion >= 5)
        {
            if (UserLookup != null)
            {
                // Bits 1, 2, 4, 8 and 16 are set only for fields that differ from the previous
                // record; bit 4 also covers _UserName and bit 16 covers _Group. Example: the same
                // table, row, document type and group but another _Uid gives 4, so of those only
                // _Uid and _UserName are written.
                Fields = 0;
                if (_TableId != UserLookup._TableId)
                    Fields |= 1;
                if (_TableRowId != UserLookup._TableRowId)
                    Fields |= 2;
                if (_Uid != UserLookup._Uid)
                    Fields |= 4;
                if (_DocumentType != UserLookup._DocumentType)
                    Fields |= 8;
                if (_Group != UserLookup._Group)
                    Fields |= 16;
            }
            else
            {
                // With no previous record every delta field is written, so the reader never needs
                // a baseline for the first record.
                Fields = 0x1f;
            }
            // Bits 32 (flags), 64 (URL) and 128 (custom fields, raw or parsed) depend only on this
            // record, not on the previous one.
            if (_Flags != 0)
                Fields |= 32;
            if (_Url != null)
                Fields |= 64;
            if (_CustomFields != null)
                Fields |= 128;
            else if (userFields != null)
                Fields |= 128;
            // Version 6 adds bit 256 for _UpdatedAt, which no longer fits in a byte, so the mask
            // is written as a number; version 5 writes it as one byte.
            if (SaveVersion >= 6)
            {
                if (Util.HasValue(_UpdatedAt))
                    Fields |= 256;
                w.writeNum(Fields);
            }
            else
                w.write((byte) Fields);
        }
        else
        {
            // Before version 5 no mask is written and the field set is fixed at 0x7F, which never
            // includes custom fields or _UpdatedAt; below version 3 bit 64 is removed as well, so
            // the URL is not written.
            Fields = 0x7F;
            if (SaveVersion < 3)
                Fields -= 64; // UpdatedAt
        }
        if ((Fields & 0x01) != 0)
            w.writeNum(_TableId);
        if ((Fields & 0x02) != 0)
            w.writeNum(_TableRowId);
        if (SaveVersion >= 4)
            w.writeNum(_RowId);
        if ((Fields & 0x04) != 0)
            w.writeNum(_Uid);
        // _Created has no mask bit and is written for every record.
        StreamingManager.writeSmallDateTime(_Created, w);

        if ((Fields & 256) != 0)
            Streaming.writeSmallDateTime(_UpdatedAt, w);
        if ((Fields & 32) != 0)
            w.write(_Flags);
        if ((Fields & 8) != 0)
            w.write((byte) _DocumentType);
        // _Text is written for every record, with no mask bit.
        w.write(_Text);
        if ((Fields & 0x40) != 0)
            w.write(_Url); 
        // _SizeKB is part of the format only from version 7 on.
        if (SaveVersion >= 7)
            w.writeNum(_SizeKB); 
        if ((Fields & 4) != 0)
            Streaming.writeString(_UserName, w);
        if ((Fields & 16) != 0)
            Streaming.writeString(_Group, w);
        StreamingManager.writeBytes(_Data, w);
        // This record becomes the baseline for the next record's delta; it is set before the
        // custom fields are written.
        w.clientParm = this;
        if ((Fields & 128) != 0)
        {
            // _CompanyId is taken from the writer first because UserFieldDef looks up the field
            // definitions by company.
            _CompanyId = w.CompanyId;
            // Parsed fields are packed against the current definitions and the packed buffer is
            // released once written; if nothing was parsed, the raw bytes are written unchanged.
            var data = userFields?.PackFieldsInStreamingManager(UserFieldDef());
            if (data != null)
            {
                w.writeBytes(data);
                data.Release();
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }
    }

    /// <summary>
    /// Reads back what saveFields wrote, in the same order; versions outside 2 to 7 are rejected
    /// through VersionException.Exit.
    /// </summary>
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion < 2 || SavedWithVersion > 7)
            VersionException.Exit(this, SavedWithVersion);
        // Whenever bit 1, 2, 4, 8 or 16 is clear, this previous record must be present, since the
        // value is copied from it; the writer ensures this by setting all those bits when it had
        // no previous record.
        var UserLookup = r.clientParm as TableAddOnData;
        int Fields;
        if (SavedWithVersion >= 6)
            Fields = (int)r.readNum();
        else if (SavedWithVersion >= 5)
            Fields = r.readByte();
        else
        {
            // Mirrors the writer's fixed pre-version-5 mask so the same fields are read.
            Fields = 0x7F;
            if (SavedWithVersion < 3)
                Fields -= 64; // UpdatedAt
        }
        _CompanyId = r.CompanyId;
        if ((Fields & 0x01) != 0)
            _TableId = (int) r.readNum();
        else
            _TableId = UserLookup._TableId;
        if ((Fields & 0x02) != 0)
            _TableRowId = (int) r.readNum();
        else
            _TableRowId = UserLookup._TableRowId;
        if (SavedWithVersion >= 4)
            _RowId = (int) r.readNum();
        if ((Fields & 0x04) != 0)
            _Uid = (int) r.readNum();
        else
            _Uid = UserLookup._Uid;
        _Created = StreamingManager.readSmallDateTime(r);
        if ((Fields & 256) != 0)
            _UpdatedAt = StreamingManager.readSmallDateTime(r);
        else
            _UpdatedAt = DateTime.MinValue;
        // Unlike the delta fields, missing flags, URL or update time are reset to their defaults
        // rather than copied from the previous record.
        if ((Fields & 32) != 0)
            _Flags = r.readByte();
        else
            _Flags = 0;
        if ((Fields & 8) != 0)
            _DocumentType = (FileextensionsTypes) r.readByte();
        else
            _DocumentType = UserLookup._DocumentType;
        _Text = Streaming.readStringClientOrg(r, _Text, 1000);
        if ((Fields & 64) != 0)
            _Url = Streaming.readStringClientOrg(r, _Url, 2048);
        else
             _Url = null;

        if (SavedWithVersion >= 7)
            _SizeKB = (short) r.readNum();
            
        if ((Fields & 4) != 0)
            _UserName = r.readString();
        else
            _UserName = UserLookup._UserName;
        if ((Fields & 16) != 0)
            _Group = Streaming.ReadKeyStr(r, typeof(AttachmentGroup));
        else
            _Group = UserLookup._Group;
        // _Data is read after _Group and before the custom fields, matching the write order.
        _Data = StreamingManager.readBytes(r);
        if ((Fields & 512) != 0)
            _DocumentGuid = r.GetGuid();
        // Sets this record as the baseline for the next record read from the stream.
        r.clientParm = this;
        if ((Fields & 128) != 0)
        {
            bool isEmpty;
            // Previously parsed userFields are discarded when the stream carried non-empty custom
            // fields or the reader is for internal use; otherwise they are kept next to the newly
            // read bytes and still win in the getters.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out isEmpty);
            if (r.InternalUse || !isEmpty)
                userFields = null;
        }
        else
        {
            // Without bit 128 both representations are cleared, so the record has no custom
            // fields.
            _CustomFields = null;
            userFields = null;
        }
    }
    
    /// <summary>
    /// Prefers parsed fields; if only raw bytes exist, UserField parses them on this call; with
    /// neither, returns null without creating a row.
    /// </summary>
    public object GetUserFieldIdx(int index)
    {
        if (userFields != null)
            return userFields[index];
        else if (_CustomFields != null)
            return UserField[index];
        return null;
    }

    public long GetUserFieldInt64(int index)
    {
      // Passes the parsed row, a row parsed from the raw bytes, or null when the record has no
      // custom fields; each typed getter below makes the same choice.
      return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public DateTime GetUserFieldDateTime(int index)
    {
      return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public DateTime? GetUserFieldDateTimeNull(int index)
    {
      return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public double GetUserFieldDouble(int index)
    {
      return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public float GetUserFieldSingle(int index)
    {
      return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public bool GetUserFieldBoolean(int index)
    {
      return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    public string GetUserFieldString(int index)
    {
      return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index);
    }

    /// <summary>
    /// Each name-based accessor resolves the name to an index through the company's field
    /// definitions for class 65, then delegates to the index-based overload.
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
    /// Writing a default value (0 here) to a record that has no custom fields at all does nothing,
    /// so no empty row is created; any other case goes through the parsed row, parsing raw bytes
    /// first if needed.
    /// </summary>
    public void SetUserFieldInt64(int index, long value)
    {
      if (userFields != null)
        userFields.setValue(index, value);
      else if (value != 0L || _CustomFields != null)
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
      else if (value != 0.0 || _CustomFields != null)
        UserField.setValue(index, value);
    }

    public void SetUserFieldSingle(int index, float value)
    {
      if (userFields != null)
        userFields.setValue(index, value);
      else if ((double) value != 0.0 || _CustomFields != null)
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
    /// Null and empty strings both count as the default here.
    /// </summary>
    public void SetUserFieldString(int index, string value)
    {
      if (userFields != null)
        userFields.setValue(index, value);
      else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
        UserField.setValue(index, value);
    }
    
    /// <summary>
    /// Custom-field definitions for this record are looked up under its own class id, 65.
    /// </summary>
    public int UserFieldTableId()
    {
        return CLASSID;
    }

    public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }
    /// <summary>
    /// Uses the current _CompanyId, so the company must be set before the fields are read or
    /// packed.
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
    /// Unlike the typed accessors, this always goes through UserField, so it parses raw bytes or
    /// creates a row even when none exists.
    /// </summary>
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
    /// Replaces any custom fields with a new row built from the given values and drops the raw
    /// bytes, so saveFields packs these parsed values.
    /// </summary>
    public void SetUserFields(object[] Values)
    {
        userFields = new TableFieldDataRow(Values);
        _CustomFields = null;
    }
    
    [JsonIgnore]
    public TableFieldDataRow UserField
    {
      get
      {
        // we do lazy parsing of custom fields. Suppose, user just want Name, but almost never custom-fields.
        // In memory custom-fields is held as a byte[] block. It is unpacked only when required.
        if (userFields == null)
        {
          userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
          // Raw bytes are dropped after parsing, so later reads and saveFields use the parsed row.
          _CustomFields = null;
        }
        return userFields;
      }
      set
      {
        userFields = value;
      }
    }
    public TableAddOnData() {}

    /* Property */
    public int RowId {
        get { return _RowId; }
        set { _RowId = value; }
    }
    /* Property */
    public int CompanyId {
        get { return _CompanyId; }
        // The company can be set only while it is still 0; later assignments are ignored.
        // SetMaster, loadFields and saveFields write _CompanyId directly and bypass this.
        set { if (_CompanyId == 0) _CompanyId = value; }
    }

    public void SetFlags(byte _Flags)
    {
        this._Flags = _Flags;
    }
    
    /// <summary>
    /// Installs new raw custom-field bytes and drops any parsed row, so the next read parses these
    /// bytes.
    /// </summary>
    public void SetCustomFields(byte[] _CustomFields)
    {
        this._CustomFields = _CustomFields;
        userFields = null;
    }
    
    /// <summary>
    /// True for a URL starting with "http" or "www" in any letter case; a null URL gives false.
    /// </summary>
    public bool IsWebUrl { get  { return _Url != null && (_Url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || _Url.StartsWith("www", StringComparison.OrdinalIgnoreCase)); } }
    
    public void ClearRef()
    {
        _reftype = null;
    }
    
    /// <summary>
    /// Copies only the ids, flags, document type, size, creation time, text and group; data, URL,
    /// user, update time, GUID and custom fields keep their current values.
    /// </summary>
    public void Copy(TableAddOnData o)
    {
        _CompanyId = o._CompanyId;
        _TableId = o._TableId;
        _TableRowId = o._TableRowId;
        _RowId = o._RowId;
        _Flags = o._Flags;
        _DocumentType = o._DocumentType;
        _SizeKB = o._SizeKB;
        _Created = o._Created;
        _Text = o._Text;
        _Group = o._Group;
    }
}
}
