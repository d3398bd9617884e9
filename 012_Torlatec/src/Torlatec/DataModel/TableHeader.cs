/*
 * Describes a company-defined table: its row id, a packed short of flags (including a two-bit
 * table type), and names, prompts, master-table and number-series settings. saveFields and
 * loadFields stream these in a fixed order, with the shared-company id present only from version 6
 * and the master-table name from version 5. BaseTable picks the base record class from the
 * primary-key flag and table type. UserType builds and caches the generated type for the table
 * through the owning company.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Crm;
using ZenmeTor.GeneralLedger;
using ZenmeTor.Inventory;
using ZenmeTor.Service;
using ZenmeTor.Project;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Inventory;
using ZenmeTor.Project;
using ZenmeTor.Project;

namespace Torlatec.DataModel
{
public class TableHeader : TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity
{
public int _MasterTableId;
public const int CLASSID = 64;
private int _CompanyId;
private int _RowId;
public byte _MenuPosition;
public byte _AccessGroup;
private short _Flags;
public string _Name;
public string _Prompt;
public string _PKprompt;
public string _AutoNumber;
public string _MasterTable;
public int _UserDefinedId;
public int _SharedFromCompanyId;
/// <summary>
/// Cache for UserType; it stays null until a company is found.
/// </summary>
internal Type _generatedType;
public bool MasterIsSet()
{
    return true;
}
public Type GetMaster()
{
    return typeof(Company);
}
/// <summary>
/// Resets the row id to 0, which switches Equals back to reference identity until a row id is
/// assigned.
/// </summary>
public void SetMaster(TorlatecBaseEntity MasterEntity)
{
    _CompanyId = MasterEntity.CompanyId;
    _RowId = 0;
}

/// <summary>
/// Tables with a primary key use TableDataWithKey; without one, transaction tables use TableTrans
/// and every other type uses TableData.
/// </summary>
public Type BaseTable
{
    get
    {
        if (!_HasPrimaryKey)
        {
            if (_TableType != TableBaseType.Transaction)
                return typeof(TableData);
            return typeof(TableTrans);
        }
        return typeof(TableDataWithKey);
    }
}
public bool _Delete
{
    get { return ((_Flags & 1) != 0); }
    set { _Flags = (short)((_Flags & ~1) | (value == true ? 1 : 0)); }
}
public bool _Detail
{
    get { return ((_Flags & 2) != 0); }
    set { _Flags = (short)((_Flags & ~2) | (value == true ? 2 : 0)); }
}
public bool _Hide
{
    get { return ((_Flags & 4) != 0); }
    set { _Flags = (short)((_Flags & ~4) | (value == true ? 4 : 0)); }
}
public bool _ReadOnly
{
    get { return ((_Flags & 8) != 0); }
    set { _Flags = (short)((_Flags & ~8) | (value == true ? 8 : 0)); }
}
public bool _Attachment
{
    get { return ((_Flags & 16) != 0); }
    set { _Flags = (short)((_Flags & ~16) | (value == true ? 16 : 0)); }
}
public bool _EditLines
{
    get { return ((_Flags & 32) != 0); }
    set { _Flags = (short)((_Flags & ~32) | (value == true ? 32 : 0)); }
}
public bool _HasPrimaryKey
{
    // Reads as true only when bit 64 is set and both table-type bits (1024, 2048) are clear; the
    // setter changes bit 64 alone.
    get { return ((_Flags & (1024 + 2048 + CLASSID)) == CLASSID); }
    set { _Flags = (short)((_Flags & ~CLASSID) | (value == true ? CLASSID : 0)); }
}
public bool _AutoKey
{
    // Like _HasPrimaryKey, this reads as true only while the table-type bits are clear.
    get { return ((_Flags & (1024 + 2048 + 128)) == 128); }
    set { _Flags = (short)((_Flags & ~128) | (value == true ? 128 : 0)); }
}
public bool _SQLIdent
{
    get { return ((_Flags & 256) != 0); }
    set { _Flags = (short)((_Flags & ~256) | (value == true ? 256 : 0)); }
}
public bool _MandatoryMaster
{
    get { return ((_Flags & 512) != 0); }
    set { _Flags = (short)((_Flags & ~512) | (value == true ? 512 : 0)); }
}
public TableBaseType _TableType
{
    // Two-bit type in bits 10-11, masked with 3 on write; a stored 2048 reads back as type value
    // 2.
    get { return (TableBaseType)(byte)((_Flags & (1024 + 2048)) >> 10); }
    set { _Flags = (short)((_Flags & ~(1024 + 2048)) | (((byte)value & 3) << 10)); }
}
public bool _DataOnlyInMainCompany
{
    get { return ((_Flags & 4096) != 0); }
    set { _Flags = (short)((_Flags & ~4096) | (value == true ? 4096 : 0)); }
}
public bool _OnlyMainCompanyCanEdit
{
    get { return ((_Flags & 8192) != 0); }
    set { _Flags = (short)((_Flags & ~8192) | (value == true ? 8192 : 0)); }
}

/// <summary>
/// Compares by row id as soon as either side has one, so a saved header never equals an unsaved
/// one; two unsaved headers compare by reference.
/// </summary>
public override bool Equals(Object obj)
{
  	var o = obj as TableHeader;
    if (o != null)
        if (o._RowId != 0 || this._RowId != 0)
            return this._RowId == o._RowId;
    return ((Object)this == (Object)o);
}
public override int GetHashCode()
{
    return _RowId;
}
public Type BaseEntityType()
{
    return typeof(TableHeader);
}

/// <summary>
/// Below 70 gives stream version 4, 70-76 gives 5, and 77 or above gives 6.
/// </summary>
public int Version(int ClientAPIVersion)
{
	if (ClientAPIVersion < 77)
	{
		if (ClientAPIVersion < 70)
			return 4;
		else
			return 5;
	}
	else
		return 6;
}

public int ClassId() { return CLASSID; }
/// <summary>
/// Offsets the row id past 65536, so row 3 gives class id 65539.
/// </summary>
public int ClassIdForTableData()
{
    return _RowId + 65536;
}

/// <summary>
/// Clears the Delete flag on this instance before writing, so the delete bit is never streamed. The
/// shared-company id is written and read only from version 6.
/// </summary>
public void saveFields(CustomWriter w, int SaveVersion)
{
    _Delete = false;
    w.writeNum(_RowId);
    w.writeNum(_Flags);
    w.write(_AutoNumber);
    if (SaveVersion >= 6)
        w.writeNum(_SharedFromCompanyId);
    // Older versions keep the slot with a zero byte, which loadFields skips with readNum.
    if (SaveVersion >= 5)
        w.write(_MasterTable);
    else
        w.writeByte0();
    w.write(_Name);
    w.write(_Prompt);
    w.write(_AccessGroup);
    w.write(_MenuPosition);
    w.writeNum(Streaming.GetValueOrDefault(_UserDefinedId));
    w.write(_PKprompt);
}
/// <summary>
/// Must read in exactly the order saveFields writes. Versions outside 4-6 are rejected. The current
/// field values are passed to the string readers alongside the stream.
/// </summary>
public void loadFields(CustomReader r, int SavedWithVersion)
{
    if (SavedWithVersion < 4 || SavedWithVersion > 6)
        VersionException.Exit(this, SavedWithVersion);
    _CompanyId = r.CompanyId;
    _RowId = (int)r.readNum();
    var df = this;
    _Flags = (short)r.readNum();
    // The delete bit is cleared again after loading, so a stream carrying it never marks a header
    // as deleted.
    _Delete = false;
    _AutoNumber = Streaming.ReadKeyStr(r, typeof(NumberSerie));
    if (SavedWithVersion >= 6)
        _SharedFromCompanyId = (int)r.readNum();
    if (SavedWithVersion >= 5)
        _MasterTable = Streaming.readString(r, df._MasterTable, 40);
    else
        r.readNum();
    _Name = Streaming.readString(r, df._Name, 40);
    _Prompt = Streaming.readString(r, df._Prompt, 50);
    var accessGroup = r.readByte();
    // Access groups above 3 are ignored and the previous value is kept.
    if (accessGroup <= 3)
        _AccessGroup = accessGroup;
    _MenuPosition = r.readByte();
    _UserDefinedId = Streaming.readNum32Null(r);
    _PKprompt = Streaming.readString(r, df._PKprompt, 30);
}
/// <summary>
/// Resolves the master by name in the Torlatec.DataModel namespace. Returns null if no name is set,
/// the name is unknown, or resolution throws.
/// </summary>
public Type GetMasterType()
{
    try
    {
        return _MasterTable != null ? Type.GetType("Torlatec.DataModel." + _MasterTable) : null;
    }
    catch
    {
        return null;
    }
}

/// <summary>Empty constructor, so it can be deserialized</summary>
public TableHeader() {}

/// <summary>Gets or sets CompanyId.</summary>
public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

public int RowId { get { return _RowId; } set { _RowId = value; } }

/// <summary>
/// Returns null without caching when the company is not found, so a later call tries again.
/// </summary>
public Type UserType
{
  get
  {
    if (_generatedType != null)
      return _generatedType;
    var Comp = Company.Get(_CompanyId);
    if (Comp != null)
      return _generatedType = Torlatec.ClientTools.DataModel.Global.GetUserTable(Comp, this);
    return null;
  }
 }
}
}
