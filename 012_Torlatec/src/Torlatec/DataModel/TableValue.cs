/*
 * Holds one stored setting for a user table: a property name, its value text and a byte of flag
 * bits such as mandatory, hidden and blocked-on-edit. Identity is the table id plus the property
 * name, which Equals and GetHashCode use together. saveFields and loadFields stream the table id,
 * property, flags and value in that order under a single version, 1.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
public class TableValue : Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
{
private int _CompanyId;
protected int _TableId;
public string _Property;
public string _Value;
private byte _Flags;
public System.Reflection.PropertyInfo prop;
public bool MasterIsSet()
{
    return _TableId != 0;
}
public Type GetMaster()
{
    return typeof(TableData);
}
/// <summary>
/// A master whose table id is 1 leaves the current table id unchanged; the company id is taken from
/// every master.
/// </summary>
public void SetMaster(TorlatecBaseEntity MasterEntity)
{
    _CompanyId = MasterEntity.CompanyId;
    var id = TableData.GetTableId(MasterEntity);
    if (id != 1)
        _TableId = id;
}
public bool _Mandatory
{
    get { return ((_Flags & 1) != 0); }
    set { _Flags = (byte)((_Flags & ~1) | (value == true ? 1 : 0)); }
}
public bool _Hide
{
    get { return ((_Flags & 2) != 0); }
    set { _Flags = (byte)((_Flags & ~2) | (value == true ? 2 : 0)); }
}
public bool _MultiLine
{
    get { return ((_Flags & 4) != 0); }
    set { _Flags = (byte)((_Flags & ~4) | (value == true ? 4 : 0)); }
}
public bool _ShowInDropdown
{
    get { return ((_Flags & 8) != 0); }
    set { _Flags = (byte)((_Flags & ~8) | (value == true ? 8 : 0)); }
}
public bool _BlockedOnEdit
{
    get { return ((_Flags & 16) != 0); }
    set { _Flags = (byte)((_Flags & ~16) | (value == true ? 16 : 0)); }
}
public bool _RemoveCheckmarkInHeader
{
    get { return ((_Flags & 32) != 0); }
    set { _Flags = (byte)((_Flags & ~32) | (value == true ? 32 : 0)); }
}

/// <summary>
/// Compares table id and property name when the other value has a table id; otherwise it falls back
/// to reference identity.
/// </summary>
public override bool Equals(Object obj)
{
  	var o = obj as TableValue;
    if (o != null)
        if (o._TableId != 0)
            return this._TableId == o._TableId && this._Property == o._Property;
    return ((Object)this == (Object)o);
}
/// <summary>
/// Any value with table id 0 hashes to 0.
/// </summary>
public override int GetHashCode()
{
    return _TableId * Torlatec.Common.Utility.Util.GetHashCode(this._Property);
}
public Type BaseEntityType()
{
    return typeof(TableValue);
}

public int Version(int ClientAPIVersion)
{
	return 1;
}

public int ClassId() { return 157; }
public void saveFields(CustomWriter w, int SaveVersion)
{
    StreamingManager.writeNum(_TableId, w);
    Streaming.writeString(_Property, w);
    w.write(_Flags);
    Streaming.writeString(_Value, w);
}
/// <summary>
/// Only version 1 is accepted; the property and value are each read with a maximum length of 50.
/// </summary>
public void loadFields(CustomReader r, int SavedWithVersion)
{
    if (SavedWithVersion != 1)
        VersionException.Exit(this, SavedWithVersion);
    _CompanyId = r.CompanyId;
    _TableId = (int)r.readNum();
    _Property = Streaming.readString(r, 50);
    _Flags = r.readByte();
    _Value = Streaming.readString(r, 50);
}
/// <summary>Empty constructor, so it can be deserialized</summary>
public TableValue() {}

/// <summary>Gets or sets CompanyId.</summary>
public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

public int TableId { get { return _TableId; } }
}
}
