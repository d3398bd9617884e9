/*
 * Describes one user-defined field of a company table. It holds the field's identity (table id and
 * 1-based field number), a packed short of flag bits exposed as boolean and small-integer
 * properties, and display metadata such as prompt, format and referenced table. saveFields and
 * loadFields stream it, and from version 4 an options byte decides which optional members are
 * present. Static helpers map a field name to an index in a TableFieldDataRow, first through the
 * company and then through dlgGetUserFieldIndex, and copy matching user-field values between
 * records. The GetInstance helpers translate between keys, indices and entries of a list taken
 * from EnumLst or the Format text.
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
public class TableField : TorlatecChildEntity, Torlatec.Common.TorlatecBaseEntity, Torlatec.Common.TorlatecStreamableEntity, Torlatec.Script.parser.UserDefinedField
{
/// <summary>
/// Holds a value left here for callers and not read by the code in this class.
/// </summary>
internal object LastValue;
public delegate int GetUserFieldIndexDl(int CompanyId, int TableId, string Name);
/// <summary>
/// Fallback used by GetUserFieldIndex when the company lookup finds nothing or gives a negative
/// index; it may be left null, in which case the lookup yields -1.
/// </summary>
public static GetUserFieldIndexDl dlgGetUserFieldIndex;

public const int CLASSID = 63;
/// <summary>
/// When set, this takes precedence over the Format text as the list used by the GetInstance and
/// GetInstanceInt helpers.
/// </summary>
public string[] EnumLst;
private int _CompanyId;
internal int _TableId;
private short _FieldNo;
/// <summary>
/// Packed bit set behind the flag properties below: single bits for the booleans, bits 8-9 for
/// _IntSize and bits 10-11 for _DateType.
/// </summary>
private short _Flags;
public CustomTypeCode _FieldType;
public CustomFieldMask _Mask;
public int _Length;
public int _MaxWidth;
public byte _Order;
public string _Name;
public string _Prompt;
public string _Format;
public string _GroupName;
public string _RefTable;
internal Type _RefTableType;
internal byte FieldTypeInternal() { return (byte)_FieldType; }

public string PropName { get { return this._Name; } }

/// <summary>
/// Field numbers start at 1, so field 1 maps to index 0; a field whose SetMaster has just reset the
/// number to 0 reports -1.
/// </summary>
public int Index { get {return this._FieldNo - 1;} }

public bool MasterIsSet()
{
    return _TableId != 0;
}
public Type GetMaster()
{
    return typeof(TableData);
}
/// <summary>
/// Takes the company and table from the master and resets the field number, so the field no longer
/// counts as identified for Equals.
/// </summary>
public void SetMaster(TorlatecBaseEntity MasterEntity)
{
    _CompanyId = MasterEntity.CompanyId;
    _TableId = TableData.GetTableId(MasterEntity);
    _FieldNo = 0;
}

/// <summary/>This looks up CompanyId up in Company table. If company has user defined fields that are not available as core fields, this index tries to find them.<param name="CompanyId">CompanyId</param><param name="TableId">TableId</param><param name="Name">Property Name of userfield</param><returns>If not found -1.</returns>
public static int GetUserFieldIndex(int CompanyId, int TableId, string Name)
{
    if (CompanyId == 0)
        throw new TorlatecException(string.Format("CompanyId not set for TableId={0}, Field={1} in call GetUserFieldIndex(). Call SetMaster(api) first", TableId, Name));
    var Comp = DataModel.Company.Get(CompanyId);
	if (Comp != null)
	{
		var index = Comp.GetUserFieldIndex(TableId, Name);
		if (index >= 0)
			return index;
	}
	if (dlgGetUserFieldIndex != null)
		return dlgGetUserFieldIndex(CompanyId, TableId, Name);
	return -1;
}

/// <summary/><returns>If not found returns null.</returns>
public static object GetUserField(int CompanyId, int TableId, TableFieldDataRow UserField, string Name)
{
    var index = GetUserFieldIndex(CompanyId, TableId, Name);
    if (index < 0)
        return null;
    return UserField[index];
}
/// <summary/><returns>Retusn true if set</returns>
public static bool SetUserField(int CompanyId, int TableId, TableFieldDataRow UserField, string Name, object obj)
{
    var index = GetUserFieldIndex(CompanyId, TableId, Name);
    if (index >= 0)
    {
        UserField[index] = obj;
        return true;
    }
    return false;
}
/// <summary>
/// False as soon as any of Delete (1), Hide (4) or ReadOnly (8) is set; for example flags 2
/// (Mandatory only) still give true.
/// </summary>
public bool _IsEditable { get { return (_Flags & (1 + 4 + 8)) == 0; } }
public bool _Delete
{
    get { return ((_Flags & 1) != 0); }
    set { _Flags = (short)((_Flags & ~1) | (value == true ? 1 : 0)); }
}
public bool _Mandatory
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
public bool _PrimaryKey
{
    get { return ((_Flags & 16) != 0); }
    set { _Flags = (short)((_Flags & ~16) | (value == true ? 16 : 0)); }
}
public bool _MultiLine
{
    get { return ((_Flags & 32) != 0); }
    set { _Flags = (short)((_Flags & ~32) | (value == true ? 32 : 0)); }
}
public bool _Unicode
{
    get { return ((_Flags & 64) != 0); }
    set { _Flags = (short)((_Flags & ~64) | (value == true ? 64 : 0)); }
}
/// <summary>
/// Stored inverted: a cleared bit 128 means nulls are allowed, so a new field with flags 0 reports
/// true.
/// </summary>
public bool _NullValues
{
    get { return ((_Flags & 128) == 0); }
    set { _Flags = (short)((_Flags & ~128) | (value == true ? 0 : 128)); }
}
/// <summary>
/// Two-bit value in bits 8-9, masked with 3 before shifting; setting 2 stores 512, and setting 5
/// stores 1 because only the low two bits survive.
/// </summary>
public int _IntSize
{
    get { return ((_Flags & (512 + 256)) >> 8); }
    set { _Flags = (short)((_Flags & ~(512 + 256)) | ((value & 3) << 8)); }
}
/// <summary>
/// Two-bit value in bits 10-11; setting 3 stores 1024+2048.
/// </summary>
public int _DateType
{
    get { return ((_Flags & (1024 + 2048)) >> 10); }
    set { _Flags = (short)((_Flags & ~(1024 + 2048)) | ((value & 3) << 10)); }
}
public bool _Math
{
    get { return ((_Flags & 4096) != 0); }
    set { _Flags = (short)((_Flags & ~4096) | (value == true ? 4096 : 0)); }
}
public bool _MultiSelection
{
    get { return ((_Flags & 8192) != 0); }
    set { _Flags = (short)((_Flags & ~8192) | (value == true ? 8192 : 0)); }
}
/// <summary>
/// The getter also reports true when _Hide (bit 4) is set, but the setter only changes bit 16384,
/// so clearing this does not unhide a hidden field.
/// </summary>
public bool _HideInGrid
{
    get { return ((_Flags & (16384 + 4)) != 0); }
    set { _Flags = (short)((_Flags & ~16384) | (value == true ? 16384 : 0)); }
}

/// <summary>
/// Compares by table id and field number only when the other field has both set; otherwise it falls
/// back to reference identity.
/// </summary>
public override bool Equals(Object obj)
{
  	var o = obj as TableField;
    if (o != null && o._TableId != 0 && o._FieldNo != 0)
        return this._TableId == o._TableId && this._FieldNo == o._FieldNo;
    else
	    return ((Object)this == (Object)o);
}
public override int GetHashCode()
{
    // A field with table id 0 always hashes to 0; for example table 12, field 3 gives 12 * 4 = 48.
    return _TableId * (_FieldNo + 1);
}
public Type BaseEntityType()
{
    return typeof(TableField);
}

/// <summary>
/// Maps the client API version to the stream version: below 80 gives 3, 80-87 gives 4, 88-91 gives
/// 5, and 92 or above gives 6.
/// </summary>
public int Version(int ClientAPIVersion)
{
	if (ClientAPIVersion < 92)
	{
		if (ClientAPIVersion < 88)
		{
			if (ClientAPIVersion < 80)
				return 3;
			else
				return 4;
		}
		else
			return 5;
	}
	else
		return 6;
}

public int ClassId() { return CLASSID; }
/// <summary>
/// From version 4 an options byte records which optional members follow: 1 Prompt, 2 Format, 4
/// GroupName, 8 RefTable, 16 Length, 32 MaxWidth, 64 Order (version 5 and later only) and 128 Mask.
/// For example, with only a prompt and length 10 at version 5 the byte is 1+16 = 17. Older versions
/// write no byte and always emit the first five members.
/// </summary>
public void saveFields(CustomWriter w, int SaveVersion)
{
    int options=0;
    if (SaveVersion >= 4) {
        if (_Prompt != null)
            options |= 1;
        if (_Format != null)
            options |= 2;
        if (_GroupName != null)
            options |= 4;
        if (_RefTable != null)
            options |= 8;
        if (Streaming.GetValueOrDefault(_Length) != 0)
            options |= 16;
        if (Streaming.GetValueOrDefault(_MaxWidth) != 0)
            options |= 32;
        if (Streaming.GetValueOrDefault(_Order) != 0 && SaveVersion >= 5)
            options |= 64;
        if (_Mask != 0)
            options |= 128;
        w.write((byte)options);
    }
    else
        options = (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 4);

    w.writeNum(_TableId);
    StreamingManager.writeShortId(_FieldNo, w);
    w.writeNum(_Flags);
    if ((options & 16) != 0)
        w.writeNum(Streaming.GetValueOrDefault(_Length));
    // Spaces in the name are stored as underscores, and a missing name is written as a single zero
    // byte.
    if (_Name != null)
        w.write(_Name.Replace(' ', '_'));
    else
        w.writeByte0();

    if ((options & 1) != 0)
        w.write(_Prompt);
    if ((options & 2) != 0)
        w.write(_Format);
    if ((options & 4) != 0)
        w.write(_GroupName);
    if ((options & 8) != 0)
        w.write(_RefTable);
    if ((options & 32) != 0)
        w.writeNum(Streaming.GetValueOrDefault(_MaxWidth));
    if ((options & 64) != 0)
        w.write(Streaming.GetValueOrDefault(_Order));
    if ((options & 128) != 0)
        w.write((byte)_Mask);
    // The field type is always written last and is present in every version.
    w.write((byte)_FieldType);
}
/// <summary>
/// Mirrors saveFields member by member and must stay in the same order. Versions outside 3-6 are
/// rejected through VersionException.Exit. Strings are read with maximum lengths (40 for the name,
/// 2000 for the format).
/// </summary>
public void loadFields(CustomReader r, int SavedWithVersion)
{
    if (SavedWithVersion < 3 || SavedWithVersion > 6)
        VersionException.Exit(this, SavedWithVersion);
    int options = 0;
    if (SavedWithVersion >= 4)
        options = r.readByte();
    else
        options = (1 << 0) + (1 << 1) + (1 << 2) + (1 << 3) + (1 << 4);
    _CompanyId = r.CompanyId;
    _TableId = (int)r.readNum();
    _FieldNo = StreamingManager.readShortId(r);
    _Flags = (short)r.readNum();
    if ((options & 16) != 0)
        _Length = Streaming.readNum16Null(r);
    _Name = Streaming.readString(r, 40);
    if ((options & 1) != 0)
        _Prompt = Streaming.readString(r, 50);
    if ((options & 2) != 0)
        _Format = Streaming.readString(r, 2000);
    if ((options & 4) != 0)
        _GroupName = Streaming.readString(r, 30);
    if ((options & 8) != 0)
        _RefTable = Streaming.readString(r, 30);
    if ((options & 32) != 0)
        _MaxWidth = Streaming.readNum16Null(r);
    if ((options & 64) != 0)
        _Order = Streaming.readByteNull(r);
    if ((options & 128) != 0)
        _Mask = (CustomFieldMask)r.readByte();
    _FieldType = (CustomTypeCode)r.readByte();
}

internal byte fieldtype
{
    get
    {
        return (byte)this._FieldType;
    }
}

/// <summary>
/// Maps the stored type code to a CLR type: 1 and 9 give string, 4 and 7 double, 2 bool, 5 and 6
/// DateTime, 3 and 10 long, 8 float, and any other code falls back to string.
/// </summary>
public Type PropertyType
{
    get
    {
        switch ((byte)_FieldType)
        {
            case 9:
            case 1: return typeof(string);
            case 7: // doube
            case 4: return typeof(double);
            case 2: return typeof(bool);
            case 5:
            case 6: return typeof(DateTime);
            case 3:
            case 10: return typeof(long);
            case 8: return typeof(float);
            default:return typeof(string);
        }
    }
}
/// <summary>
/// Checks if user fields on two records from types are the same and if so copies from one record to the other
/// </summary>
public static bool SetUserFieldsFromRecord(ITableFieldData fromRecord, ITableFieldData ToRecord)
{
    var from = fromRecord.UserFieldDef();
    if (from == null)
        return false;
    var to = ToRecord.UserFieldDef();
    if (to == null)
        return false;

    bool modified = false;
    System.Reflection.MethodInfo notifyMethod = null;
    object[] param = null;
    for (int i = 0; i < to.Length; i++)
    {
        var ToField = to[i];
        for (int j = 0; j < from.Length; j++)
        {
            var FromField = from[j];
            if ((FromField._FieldType == ToField._FieldType && FromField._Name == ToField._Name) ||
                (FromField._Prompt != null && FromField._Prompt == ToField._Prompt))
            { // same user field
                var obj = fromRecord.GetUserFieldIdx(j);
                if (obj == null)
                    break;
                ToRecord.SetUserFieldIdx(i, obj);
                modified = true;
                // The reflection lookup runs only until a method is found; param is allocated only
                // when one exists, which the null check below relies on.
                if (notifyMethod == (System.Reflection.MethodInfo)null)
                {
                    notifyMethod = ToRecord.GetType().GetMethod("NotifyPropertyChanged");
                    if (notifyMethod != null)
                         param = new object[1];
                }

                if (notifyMethod != null)
                {
                    param[0] = "UserField";
                    notifyMethod.Invoke(ToRecord, param);
                    param[0] = ToField._Name;
                    notifyMethod.Invoke(ToRecord, param);
                }

                break;
            }
        }
    }
    return modified;
}
private string[] getArray()
{
	// Returns null when neither EnumLst nor Format is set.
	return (EnumLst != null) ? EnumLst : _Format?.Split(IdObject.SemicolonArr);
}
/// <summary>
/// An exact entry match returns that entry; otherwise a string made only of digits is read as an
/// index, so with entries Red;Green the key "1" yields "Green". Out-of-range indices and non-digit
/// keys come back unchanged. An empty key parses as 0 and yields the first entry when one exists.
/// </summary>
internal string GetInstance(string keystr)
{
    var arr = getArray();
    if (arr != null)
    {
        foreach (var s in arr)
            if (s == keystr)
                return s;
    }
    int index = 0;
    foreach (var ch in keystr)
    {
        if (ch >= '0' && ch <= '9')
            index = index * 10 + (ch - '0');
        else
            return keystr;
    }
    // The unsigned comparison also rejects negative index values.
    if (arr != null && (uint)index < (uint)arr.Length)
        return arr[index];
    return keystr;
}
/// <summary>
/// Reads the entry's text from the stream and resolves it as GetInstance(string) does.
/// </summary>
internal string GetInstance(Torlatec.Common.Unistream st)
{
    var keystr = st.readString();
    return keystr == null ? null : GetInstance(keystr);
}
/// <summary>
/// An index outside the list, or no list at all, yields "#" followed by the index's text instead of
/// throwing.
/// </summary>
internal string GetInstance(int Index)
{
    var arr = getArray();
    if (arr != null && (uint)Index < (uint)arr.Length)
        return arr[Index];
    return "#" + NumberConvert.ToString(Index);
}
/// <summary>
/// Returns the position of the first exact match, or -1 when there is no list or no match.
/// </summary>
internal int GetInstanceInt(string keystr)
{
    var arr = getArray();
    if (arr != null)
    {
        for (int i = 0; i < arr.Length; i++)
            if (arr[i] == keystr)
                return i;
    }
    return -1;
}
/// <summary>Empty constructor, so it can be deserialized</summary>
public TableField() {}

/// <summary>Gets or sets CompanyId.</summary>
public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
/// <summary>Gets TableId. This is read-only and cannot be set.</summary>
public int TableId { get { return _TableId; } }

/// <summary>Gets FieldNo. This is read-only and cannot be set.</summary>
public int FieldNo { get { return _FieldNo; } }
/// <summary>SetPrivate</summary>
public void SetPrivate(int TableId, short FieldNo, short Flags)
{
    this._TableId = TableId;
    this._FieldNo = FieldNo;
    this._Flags = Flags;
}

/// <summary>
/// Resolves and caches the type of the referenced table, once. A global type lookup comes first,
/// then a search of the company's user tables by name. typeof(object) is stored when neither
/// matches, so later calls do not search again.
/// </summary>
internal void SetTableType()
{
    if (_RefTable != null && _RefTableType == null)
    {
        _RefTableType = Torlatec.ClientTools.DataModel.Global.GetType(_RefTable);
        if (_RefTableType == null)
        {
            var Comp = Company.Get(_CompanyId);
            var userTables = Comp?.UserTables;
            if (userTables != null)
            {
                foreach (var table in userTables)
                    if (table._Name == _RefTable)
                    {
                        this._RefTableType = table.UserType;
                        return;
                    }
            }
            this._RefTableType = typeof(object);
        }
    }
}
}
}
