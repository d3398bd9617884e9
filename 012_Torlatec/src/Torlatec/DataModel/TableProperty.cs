/*
 * Describes a scripted property attached to a user table. It holds identity (table id and row id),
 * a byte of flag bits, texts such as prompt, format, script and on-change handler, and the
 * property's type code. The public expr, LastType, LastValue and HasException members are kept
 * with the instance and are not streamed. saveFields and loadFields use a single stream version,
 * 2. ScriptType maps the type code onto the script engine's value types.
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
public class TableProperty : Torlatec.Common.TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
{
public object expr;
public Type LastType;
public object LastValue;
public bool HasException;
private int _CompanyId;
private int _TableId;
private int _RowId;
private byte _Flags;
public CustomTypeCode _PropertyType;
public string _Name;
public string _Prompt;
public string _Format;
public string _GroupName;
public string _Script;
public string _OnPropertyChange;
/// <summary>
/// A property counts as attached once it has a nonzero table id.
/// </summary>
public bool MasterIsSet()
{
    return _TableId != 0;
}
public Type GetMaster()
{
    return typeof(TableData);
}
/// <summary>
/// Clears the row id, so the property is compared by reference until a row id is assigned.
/// </summary>
public void SetMaster(TorlatecBaseEntity MasterEntity)
{
    _CompanyId = MasterEntity.CompanyId;
    _RowId = 0;
    _TableId = TableData.GetTableId(MasterEntity);
}
public bool _Hide
{
    get { return ((_Flags & 4) != 0); }
    set { _Flags = (byte)((_Flags & ~4) | (value == true ? 4 : 0)); }
}
public bool _OnlyRunOnPropertyChange
{
    get { return ((_Flags & 8) != 0); }
    set { _Flags = (byte)((_Flags & ~8) | (value == true ? 8 : 0)); }
}
public bool _IsCSharp
{
    get { return ((_Flags & 16) != 0); }
    set { _Flags = (byte)((_Flags & ~16) | (value == true ? 16 : 0)); }
}
public bool _Trigger
{
    get { return ((_Flags & 32) != 0); }
    set { _Flags = (byte)((_Flags & ~32) | (value == true ? 32 : 0)); }
}
public bool _MultiLine
{
    get { return ((_Flags & 64) != 0); }
    set { _Flags = (byte)((_Flags & ~64) | (value == true ? 64 : 0)); }
}

/// <summary>
/// Compares by table id and row id only when the other property has both set; otherwise it falls
/// back to reference identity.
/// </summary>
public override bool Equals(Object obj)
{
  	var o = obj as TableProperty;
    if (o != null)
        if (o._TableId != 0 && o._RowId != 0)
            return this._TableId == o._TableId && this._RowId == o._RowId;
    return ((Object)this == (Object)o);
}
public override int GetHashCode()
{
    // Combines the two key parts; for example table 5, row 2 gives 5 * 3 = 15.
    return _TableId * (_RowId + 1);
}
public Type BaseEntityType()
{
    return typeof(TableProperty);
}

public int Version(int ClientAPIVersion)
{
	return 2;
}

public int ClassId() { return 151; }
public void saveFields(CustomWriter w, int SaveVersion)
{
    w.writeNum(_TableId);
    w.writeNum(_RowId);
    w.write(_Flags);
    // Spaces in the name are stored as underscores; a missing name becomes a single zero byte.
    if (_Name != null)
        w.writeNotNullStr(_Name.Replace(' ', '_'));
    else
        w.writeByte0();
    w.write(_Prompt);
    w.write(_Format);
    w.write(_GroupName);
    w.write(_Script);
    w.write(_OnPropertyChange);
    w.write((byte)_PropertyType);
}
/// <summary>
/// Only version 2 is accepted. Reads in saveFields' order, passing each string's current value and
/// a maximum length (20 for name and format, 2000 for the script).
/// </summary>
public void loadFields(CustomReader r, int SavedWithVersion)
{
    if (SavedWithVersion != 2)
        VersionException.Exit(this, SavedWithVersion);
    _CompanyId = r.CompanyId;
    _TableId = (int)r.readNum();
    _RowId = (int)r.readNum();
    _Flags = r.readByte();
    _Name = Streaming.readStringClientOrg(r, _Name, 20);
    _Prompt = Streaming.readStringClientOrg(r, _Prompt, 50);
    _Format = Streaming.readStringClientOrg(r, _Format, 20);
    _GroupName = Streaming.readStringClientOrg(r, _GroupName, 30);
    _Script = Streaming.readStringClientOrg(r, _Script, 2000);
    _OnPropertyChange = Streaming.readStringClientOrg(r, _OnPropertyChange, 200);
    _PropertyType = (CustomTypeCode)r.readByte();
}
internal byte fieldtype
{
    get
    {
        return (byte)this._PropertyType;
    }
}
/// <summary>
/// Codes 1 and 9 give String, 4, 7 and 8 give Double, 5 and 6 give Date, and every other code,
/// including 2 and 3, gives Int.
/// </summary>
public Torlatec.Script.ValueType ScriptType
{
    get
    {
        switch ((byte)_PropertyType)
        {
            case 9:
            case 1: return Torlatec.Script.ValueType.String;
            case 7:
            case 8:
            case 4: return Torlatec.Script.ValueType.Double;
            case 5:
            case 6: return Torlatec.Script.ValueType.Date;
            default: return Torlatec.Script.ValueType.Int;
        }
    }
}
/// <summary>Empty constructor, so it can be deserialized</summary>
public TableProperty() {}

/// <summary>Gets or sets CompanyId.</summary>
public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

/// <summary>
/// TableId and RowId together form the key.
/// </summary>
[System.ComponentModel.DataAnnotations.Key]
public int TableId { get { return _TableId; } set { _TableId = value; } }

[System.ComponentModel.DataAnnotations.Key]
public int RowId { get { return _RowId; } set { _RowId = value; } }
}
}
