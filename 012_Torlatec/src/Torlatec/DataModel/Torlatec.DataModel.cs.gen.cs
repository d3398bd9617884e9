/*
 * Defines several persisted entity classes and how each one writes itself to a CustomWriter and
 * reads itself back from a CustomReader in the same field order. Identity comes from a row id or a
 * key, and that identity drives Equals and GetHashCode. Some classes delta-encode a record against
 * the previous one kept in the stream's clientParm, writing only the key fields that changed.
 * Their records must therefore be read in the same sequence they were written. The five InvVariant
 * subclasses only fix a variant type number; the base InvVariant uses that number for class ids,
 * equality and cache lookups.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using System.Xml.Serialization;
namespace Torlatec.DataModel
{
public partial class InvTransSerieBatch : TorlatecBaseEntity
{
    public const int CLASSID = 344;
    /// <summary>
    /// Write-once: the CompanyId setter assigns only while this is 0, but loadFields sets the field
    /// directly from the reader.
    /// </summary>
    private int _CompanyId;
    public int _InvSerieBatchRowId;
    public int _LineNumber;
    public string _Item;
    public DateTime _Date;
    public double _Qty;

    public Type BaseEntityType()
    {
        return typeof(InvTransSerieBatch);
    }

    /// <summary>
    /// When the other record has an item key, equality compares row id, date, line number and item,
    /// and ignores _Qty. Without an item key on the other record, equality falls back to reference
    /// identity.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as InvTransSerieBatch;
        if (o != null && Streaming.HasValue(o._Item))
            return _InvSerieBatchRowId == o._InvSerieBatchRowId && _Date == o._Date &&  _LineNumber == o._LineNumber &&  _Item == o._Item;
        return ReferenceEquals(this, obj);
    }

    /// <summary>
    /// Multiplies the four part hashes, so if any part hash is 0 the whole result is 0.
    /// </summary>
    public override int GetHashCode()
    {
        return (Util.GetHashCode(_Item)) * (Util.GetHashCode(_InvSerieBatchRowId)) * (Util.GetHashCode(_LineNumber)) * (Util.GetHashCode(_Date));
    }
    public int Version(int ClientAPIVersion) { return 1;}
    public int ClassId() { return CLASSID; }
    /// <summary>
    /// A single flag byte says whether _Item follows. The item is written only if it differs from
    /// the previous record in w.clientParm, or if there is no previous record. Example: two
    /// consecutive rows with the same item write flags 0 on the second row and skip the string.
    /// </summary>
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        const int _ItemDB = 1;
        InvTransSerieBatch _defaultparent = w.clientParm as InvTransSerieBatch;
        int flags;
        if (_defaultparent != null)
        {
           flags = 0;
           if (_Item != _defaultparent._Item) flags += _ItemDB;
       }
       else flags = _ItemDB;
       // The previous record is replaced before any field is written, so the next call compares
       // against this row.
       w.clientParm = this;
       w.writeByte((byte)flags);
       w.writeNum(this._InvSerieBatchRowId);
       w.writeNum(this._LineNumber);
       // The field order here (row id, line number, date, qty, then the optional item) must match
       // loadFields exactly.
       Streaming.writeSmallDate(this._Date, w);
       StreamingManager.writeDouble(this._Qty, w);
       if ((flags & _ItemDB) != 0) w.write(this._Item);
    }

    /// <summary>
    /// Mirrors saveFields. A clear item bit means the item is copied from the record read just
    /// before, taken from r.clientParm.
    /// </summary>
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        var _defaultparent = r.clientParm as InvTransSerieBatch;
        int flags = r.readByte();
        // Becomes the previous record for the next row read from this stream.
        r.clientParm = this;
        _CompanyId = r.CompanyId;
        _InvSerieBatchRowId = (int)r.readNum();
        _LineNumber = (int)r.readNum();
        _Date = Streaming.readSmallDate(r);
        _Qty = StreamingManager.readDouble(r);
        if ((flags & 1) != 0)
        { this._Item =  Streaming.ReadKeyStr(r, typeof(InvItem));}
        else _Item = _defaultparent._Item;
    }

    public InvTransSerieBatch() {}
    
    /// <summary>
    /// Once a non-zero company is set through the property, later assignments are ignored.
    /// </summary>
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
}
}
namespace Torlatec.DataModel
{
public partial class InvUnitGroup : TorlatecBaseEntity, IdKeyName, IdKey, IRowId
{
        public const int CLASSID = 226;
    private int _CompanyId;
    private short _RowNo;
    public string _UnitGroup;
    public string _Name;
    public ItemUnit _FixedUnit;
    /// <summary>
    /// Bit 1 backs _Default and bit 2 backs _Blocked. Only the low six bits are kept on load.
    /// </summary>
    private byte _Flags;
    /// <summary>
    /// Two bits are packed into the top of the same stored byte as _Flags: bit 1 is HasNotes and
    /// bit 2 is HasDocs.
    /// </summary>
    private byte AttachmentFlags;

    /// <summary>
    /// Stored as a short, so only ids in the short range round-trip through RowId unchanged.
    /// </summary>
    public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
    public string KeyStr { get { return _UnitGroup; } set { _UnitGroup = value; } }
    public string KeyName { get { return _Name; } }
    public string PropertyOfKeyStr { get { return "UnitGroup"; } }
    public DateTime UpdatedAt { get; set; }
    public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } }
    public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
    public object Attachment { get; set; }
    public bool _Default { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
    public bool _Blocked { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
    
    public Type BaseEntityType()
    {
        return typeof(InvUnitGroup);
    }

    /// <summary>
    /// Records with a row number compare by row number alone. Two records that both have row number
    /// 0 are equal only if they are the same instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as InvUnitGroup;
        if (o != null && (o._RowNo != 0 || _RowNo != 0))
            return _RowNo == o._RowNo;
        return ReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
        return _RowNo;
    }
    /// <summary>
    /// Clients below API version 94 get stream version 1, others get 2. loadFields accepts versions
    /// up to 2.
    /// </summary>
    public int Version(int ClientAPIVersion) { return ClientAPIVersion < 94 ? 1 : 2; }
    public int ClassId() { return CLASSID;  }
    /// <summary>
    /// The same layout is written whatever SaveVersion is.
    /// </summary>
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        StreamingManager.writeShortId(this._RowNo, w);
        w.write(this._UnitGroup);
        w.write(this._Name);
        // Packs both flag sets into one byte. Example: _Flags 3 with HasNotes set gives 3 | (1 <<
        // 6) = 67.
        w.writeByte((byte)(_Flags | (AttachmentFlags << 6)));
        w.writeByte((byte)this._FixedUnit);
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion > 2) VersionException.Exit(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        _RowNo = StreamingManager.readShortId(r);
        // Looks up an already cached record with the same row number. That record's strings are
        // passed to readString along with the length limits. If none is cached, this record's own
        // fields are passed instead.
        var _defaultparent = (InvUnitGroup)Company.GetRecordFromCache(_CompanyId, typeof(InvUnitGroup), _RowNo) ?? this;
        _UnitGroup = Streaming.readString(r, _defaultparent._UnitGroup, 20); 
        _Name = Streaming.readString(r, _defaultparent._Name, 40); 
        // Unpacks the byte from saveFields. Example: 67 & 63 = 3 restores _Flags, and 67 >> 6 = 1
        // restores AttachmentFlags.
        byte flags = r.readByte();
        this._Flags = (byte)(flags & 63);
        AttachmentFlags = (byte)(flags >> 6);
               this._FixedUnit = (ItemUnit)r.readByte();
    }

    public InvUnitGroup() {}
    
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

    /// <summary>
    /// Forwards to the byte overload using the enum's numeric value.
    /// </summary>
    public static double ConvertStaticUnits(ItemUnit FromUnit, ItemUnit ToUnit)
    {
        return ConvertStaticUnits((byte)FromUnit, (byte)ToUnit);
    }

    /// <summary>
    /// Returns the factor for a fixed table of unit-code pairs, listed only in one direction. Any
    /// pair not in the table yields 0, including the reverse direction and a unit paired with
    /// itself. Example: (19, 18) gives 1000 and (18, 17) gives 100, but (18, 19) gives 0. Callers
    /// must treat 0 as no known conversion rather than as a factor.
    /// </summary>
    public static double ConvertStaticUnits(byte FromUnit, byte ToUnit)
    {
        switch (FromUnit)
        {
            case 19:
                switch (ToUnit) { case 18: return 1000d; case 17: return 100000d; case 16: return 1e6; }
                break;
            case 18:
                switch (ToUnit) { case 17: return 100d; case 16: return 1000d; }
                break;
            case 17:
                if (ToUnit == 16) return 10d;
                break;
            case 20:
                switch (ToUnit) { case 78: return 10d; case 92: return 100d; case 13: return 1000d; case 34: return 1e6; case 12: return 1e9; }
                break;
            case 92:
                switch (ToUnit) { case 13: return 10d; case 34: return 10000d; case 12: return 1e7; }
                break;
            case 13:
                switch (ToUnit) { case 34: return 1000d; case 12: return 1e6; }
                break;
            case 34:
                if (ToUnit == 12) return 1000d;
                break;
            case 78:
                switch (ToUnit) { case 13: return 100d; case 92: return 10d; }
                break;
            case 11:
                switch (ToUnit) { case 10: return 10d; case 9: return 100d; case 8: return 1000d; }
                break;
            case 10:
                switch (ToUnit) { case 9: return 10d; case 8: return 100d; }
                break;
            case 9:
                if (ToUnit == 8) return 10d;
                break;
            case 60:
                switch (ToUnit) { case 23: return 10000d; case 22: return 1e8; case 21: return 1e10; }
                break;
            case 23:
                switch (ToUnit) { case 22: return 10000d; case 21: return 1e6; }
                break;
            case 22:
                if (ToUnit == 21) return 100d;
                break;
            // Codes 26 and 96 share the same row of factors.
            case 26:
            case 96:
                switch (ToUnit) { case 119: return 1000d; case 25: return 1e6; case 24: return 1e9; }
                break;
            case 119:
                switch (ToUnit) { case 25: return 1000d; case 24: return 1e6; }
                break;
            case 25:
                if (ToUnit == 24) return 1000d;
                break;
            case 50:
                switch (ToUnit) { case 49: return 1000d; case 48: return 1e6; }
                break;
            case 49:
                if (ToUnit == 48) return 1000d;
                break;
            case 85:
                switch (ToUnit) { case 86: return 10d; case 87: return 100d; case 1: return 1000d; }
                break;
            case 86:
                switch (ToUnit) { case 87: return 10d; case 1: return 100d; }
                break;
            case 87:
                if (ToUnit == 1) return 10d;
                break;
            case 45:
                if (ToUnit == 11) return 100d;
                break;
            case 54:
                if (ToUnit == 1) return 12d;
                break;
            case 33:
                switch (ToUnit) { case 6: return 365d; case 32: return 12d; case 46: return 4d; case 105: return 2d; }
                break;
            case 105:
                switch (ToUnit) { case 6: return 183d; case 32: return 6d; case 46: return 2d; }
                break;
            case 46:
                switch (ToUnit) { case 32: return 3d; case 6: return 92d; }
                break;
            case 32:
                if (ToUnit == 6) return 31d;
                break;
            case 31:
                if (ToUnit == 6) return 7d;
                break;
            case 6:
                switch (ToUnit) { case 4: return 24d; case 5: return 1440d; case 97: return 86400d; }
                break;
            case 4:
                switch (ToUnit) { case 5: return 60d; case 97: return 3600d; }
                break;
            case 5:
                if (ToUnit == 97) return 60d;
                break;
            case 109:
                switch (ToUnit) { case 89: return 1000d; case 88: return 1e6; }
                break;
            case 89:
                if (ToUnit == 88) return 1000d;
                break;
            case 64:
                switch (ToUnit) { case 63: return 1000d; case 62: return 1e6; }
                break;
            case 63:
                if (ToUnit == 62) return 1000d;
                break;
            case 115:
                switch (ToUnit) { case 40: return 1760d; case 101: return 5280d; case 61: return 63360d; }
                break;
            case 40:
                switch (ToUnit) { case 101: return 3d; case 61: return 36d; }
                break;
            case 101:
                if (ToUnit == 61) return 12d;
                break;
            case 120:
                if (ToUnit == 93) return 1000d;
                break;
        }
        // Reached when FromUnit has no case, or when ToUnit is not listed for it.
        return 0d;
    }
}
}
namespace Torlatec.DataModel
{
public partial class InvUnitGroupLine : TorlatecChildEntity
{
    public const int CLASSID = 227;
    private int _CompanyId;
    public string _UnitGroup;
    public double _Factor;
    public byte _FromUnit;
    public byte _ToUnit;

    /// <summary>
    /// A line counts as attached to a master once it carries a unit-group key.
    /// </summary>
    public bool MasterIsSet() { return Streaming.HasValue(_UnitGroup); }

    public Type GetMaster() { return typeof(InvUnitGroup); }

    /// <summary>
    /// Always copies the master's company id. The group key is copied only when the master really
    /// is an InvUnitGroup.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity)
    {
        _CompanyId = MasterEntity.CompanyId;
        var master = MasterEntity as InvUnitGroup;
        if (master != null)
            this._UnitGroup = master._UnitGroup;
    }

    public Type BaseEntityType()
    {
        return typeof(InvUnitGroupLine);
    }

    /// <summary>
    /// Identity is the group key plus the from/to unit pair; _Factor is not compared. This only
    /// applies when this line has a group key, otherwise reference identity is used.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as InvUnitGroupLine;
        if (o != null && Streaming.HasValue(_UnitGroup))
           return _UnitGroup == o._UnitGroup && _FromUnit == o._FromUnit &&  _ToUnit == o._ToUnit;
    return ReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
        return (Util.GetHashCode(_UnitGroup)) * (Util.GetHashCode(_FromUnit)) * (Util.GetHashCode(_ToUnit));
    }
    public int Version(int ClientAPIVersion) { return 1;}
    public int ClassId() { return CLASSID; }
    /// <summary>
    /// Writes group key, from unit, to unit, then factor. loadFields reads them back in that order.
    /// </summary>
    public void saveFields(CustomWriter w, int SaveVersion)
    {

       Streaming.writeString(this._UnitGroup, w);
               w.write(this._FromUnit);
               w.write(this._ToUnit);
       w.write(this._Factor);
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        // Only stream version 1 is accepted; any other version throws.
        if (SavedWithVersion != 1) throw new VersionException(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        this._UnitGroup = Streaming.ReadKeyStr(r, typeof(InvUnitGroup)); 
       this._FromUnit = r.readByte();
       this._ToUnit = r.readByte();
       this._Factor = r.readDouble();
    }

    public InvUnitGroupLine() {}
    
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant5 : InvVariant, TorlatecBaseEntity, IdKey, IRowId, IdKeyName
{
    public const int CLASSID = 265;
    public override byte __VariantType { get { return 5; } }
    public Type BaseEntityType() { return typeof(InvVariant5); }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant4 : InvVariant, TorlatecBaseEntity, IdKey, IRowId, IdKeyName
{
    public const int CLASSID = 264;
    public override byte __VariantType { get { return 4; } }
    public Type BaseEntityType() { return typeof(InvVariant4); }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant3 : InvVariant, TorlatecBaseEntity, IdKey, IRowId, IdKeyName
{
    public const int CLASSID = 263;
    public override byte __VariantType { get { return 3; } }
    public Type BaseEntityType() { return typeof(InvVariant3); }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant2 : InvVariant, TorlatecBaseEntity, IdKey, IRowId, IdKeyName
{
    public const int CLASSID = 262;
    public override byte __VariantType { get { return 2; } }
    public Type BaseEntityType() { return typeof(InvVariant2); }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant1 : InvVariant, TorlatecBaseEntity, IdKey, IRowId, IdKeyName
{
    public const int CLASSID = 261;
    public override byte __VariantType { get { return 1; } }
    public Type BaseEntityType() { return typeof(InvVariant1); }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariant : TorlatecStreamableEntity
{
    /// <summary>
    /// Upper bound on the variant slots that SetMultiVariant fills. It matches the five Variant
    /// properties it assigns.
    /// </summary>
    public const int MaxVariantensions = 5;
    /// <summary>
    /// Returned as the type number when a subclass does not override __VariantType, which makes
    /// ClassId 260.
    /// </summary>
    private const byte _VariantType = 0;
    private int _CompanyId;
    public string _Variant;
    private int _RowId;
    public string _Name;
    public float _LineNumber;
    /// <summary>
    /// Variants of different types can share a row id, so both the type number and the row id must
    /// match. Two zero row ids fall back to reference identity.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as InvVariant;
        if (o != null && (o._RowId != 0 || _RowId != 0))
          return (this.__VariantType == o.__VariantType && _RowId == o._RowId);
        return ReferenceEquals(this, obj);
    }

    /// <summary>
    /// Example: row id 7 with type 3 hashes to 7 * 4 = 28. The +1 keeps type 0 from zeroing every
    /// hash.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)_RowId * (__VariantType + 1);
    }

    public virtual byte __VariantType {  get { return _VariantType; } }
    public string KeyStr { get { return _Variant; } set { _Variant = value; } }
    public string KeyName { get { return _Name; } }
    public string PropertyOfKeyStr { get { return "Variant"; } }
    public DateTime UpdatedAt { get; set; }
    public bool HasNotes { get { return false; } set {} }
    public bool HasDocs { get { return false; } set {} }
    public object Attachment { get; set; }
    /// <summary>
    /// Clients below API version 87 get version 2, which stores the row id as a short. Newer
    /// clients get version 3 with a full number.
    /// </summary>
    public int Version(int ClientAPIVersion) { return ClientAPIVersion < 87 ? 2 : 3;}
    /// <summary>
    /// Derives the id from the type, so InvVariant3 yields 263, matching its CLASSID constant.
    /// </summary>
    public int ClassId() { return 260 + __VariantType;  }
    public void saveFields(CustomWriter w, int SaveVersion)
    {

        if (SaveVersion >= 3) w.writeNum(this._RowId);
        else
        {
            // Version 2 has room only for a short id. A larger row id goes to
            // VersionException.Exit instead of being truncated.
            if (_RowId > short.MaxValue)
                VersionException.Exit(this, SaveVersion);
            StreamingManager.writeShortId((short)this._RowId, w);
        }
        w.write(this._Variant);
        w.write(this._Name);
        w.write(this._LineNumber);
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        // Only versions 2 and 3 are readable. The version decides how wide the row id is.
        if (SavedWithVersion < 2 || SavedWithVersion > 3) VersionException.Exit(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        if (SavedWithVersion >= 3)
            _RowId = (int)r.readNum();
        else
            _RowId = StreamingManager.readShortId(r);
        // Goes through BaseEntityType so the cache is searched under the concrete subclass, such
        // as InvVariant2, not the base class.
        var _defaultparent = (InvVariant)Company.GetRecordFromCache(_CompanyId, ((TorlatecBaseEntity)this).BaseEntityType(), _RowId) ?? this;
        _Variant = Streaming.readString(r, _defaultparent._Variant, 20); 
        _Name = Streaming.readString(r, _defaultparent._Name, 100); 
       _LineNumber = r.readSingle();
    }

    protected InvVariant() {}
    
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    public int RowId { get { return _RowId; } set { _RowId = value; } }
    /// <summary>
    /// Joins Variant1 onward with ';' up to the highest slot that is not null, checking from
    /// Variant5 down. Example: slots "A", "B", "C" with 4 and 5 null give "A;B;C".
    /// </summary>
    internal static string VariantStr(IVariant v)
    {
       if (v.Variant5 != null)
          return StringBuilderReuse.Create(v.Variant1).Append(';').Append(v.Variant2).Append(';').Append(v.Variant3).Append(';').Append(v.Variant4).Append(';').Append(v.Variant5).ToStringAndRelease();
       if (v.Variant4 != null)
          return StringBuilderReuse.Create(v.Variant1).Append(';').Append(v.Variant2).Append(';').Append(v.Variant3).Append(';').Append(v.Variant4).ToStringAndRelease();
       if (v.Variant3 != null)
          return StringBuilderReuse.Create(v.Variant1).Append(';').Append(v.Variant2).Append(';').Append(v.Variant3).ToStringAndRelease();
       if (v.Variant2 != null)
          return v.Variant1 + ';' + v.Variant2;
       return v.Variant1;
    }
    /// <summary>
    /// Same joining rule as VariantStr, applied to the name properties.
    /// </summary>
    internal static string VariantNameStr(IVariant v)
    {
       if (v.Variant5Name != null)
          return StringBuilderReuse.Create(v.Variant1Name).Append(';').Append(v.Variant2Name).Append(';').Append(v.Variant3Name).Append(';').Append(v.Variant4Name).Append(';').Append(v.Variant5Name).ToStringAndRelease();
       if (v.Variant4Name != null)
          return StringBuilderReuse.Create(v.Variant1Name).Append(';').Append(v.Variant2Name).Append(';').Append(v.Variant3Name).Append(';').Append(v.Variant4Name).ToStringAndRelease();
       if (v.Variant3Name != null)
          return StringBuilderReuse.Create(v.Variant1Name).Append(';').Append(v.Variant2Name).Append(';').Append(v.Variant3Name).ToStringAndRelease();
       if (v.Variant2Name != null)
          return v.Variant1Name + ';' + v.Variant2Name;
       return v.Variant1Name;
    }
    /// <summary>
    /// Splits value on ';' into at most MaxVariantensions slots. Empty or whitespace-only pieces
    /// become null, and slots with no piece left are set to null. Example: "A;;C" sets Variant1
    /// "A", Variant2 null, Variant3 "C", and clears 4 and 5. A null value clears all five slots.
    /// </summary>
    internal static void SetMultiVariant(IVariant v, string value)
    {
        string vr;
        // -1 marks that no text remains, so every later slot receives null.
        var idx = value != null ? 0 : -1;
        for (int i = 0; i < MaxVariantensions; i++)
        {
            if (idx >= 0)
            {
                var pos = value.IndexOf(';', idx);
                if (pos >= 0)
                {
                    vr = value.Substring(idx, pos - idx);
                    idx = pos + 1;
                }
                else
                {
                    // The last piece has no trailing separator. Any text after a fifth separator
                    // is never stored, because the loop stops after five slots.
                    vr = value.Substring(idx);
                    idx = -1;
                }
                if (String.IsNullOrWhiteSpace(vr))
                    vr = null;
            }
            else
                vr = null;

            switch (i)
            {
                case 0: v.Variant1 = vr; break;
                case 1: v.Variant2 = vr; break;
                case 2: v.Variant3 = vr; break;
                case 3: v.Variant4 = vr; break;
                case 4: v.Variant5 = vr; break;
            }
        }
    }
}
}
namespace Torlatec.DataModel
{
public partial class InvVariantCombi : TorlatecChildEntity
{
    public const int CLASSID = 137;
    private int _CompanyId;
    private int _RowId;
    public byte _Flags;
    public string _Item;
    public string _Variant1;
    public float _LineNumber1;
    public string _Variant2;
    public float _LineNumber2;
    public string _Variant3;
    public float _LineNumber3;
    public string _Variant4;
    public float _LineNumber4;
    public string _Variant5;
    public float _LineNumber5;
    public double _Qty;

    public bool MasterIsSet() { return Streaming.HasValue(_Item); }

    public Type GetMaster()
    {
        return typeof(InvItem);
    }

    /// <summary>
    /// Always takes the master's company id. An InvItem master sets the item key. An InvVariant
    /// master fills only the slot matching its type number. Both reset _RowId to 0, and any other
    /// master type changes nothing else.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity)
    {
        _CompanyId = MasterEntity.CompanyId;
        var master = MasterEntity as InvItem;
        if (master != null)
        {
           _Item = master._Item;
           _RowId = 0;
           return;
        }
        var vr = MasterEntity as InvVariant;
        if (vr != null)
        {
           switch (vr.__VariantType)
           {
              case 1: _Variant1 = vr._Variant; break;
              case 2: _Variant2 = vr._Variant; break;
              case 3: _Variant3 = vr._Variant; break;
              case 4: _Variant4 = vr._Variant; break;
              case 5: _Variant5 = vr._Variant; break;
           }
           _RowId = 0;
           return;
        }
    }

    public Type BaseEntityType()
    {
        return typeof(InvVariantCombi);
    }

    /// <summary>
    /// Compares by row id when either side has one; otherwise reference identity is used.
    /// </summary>
    public override bool Equals(object obj)
    {
        var o = obj as InvVariantCombi;
        if (o != null && (o._RowId != 0 || _RowId != 0))
           return _RowId == o._RowId;
    return ReferenceEquals(this, obj);
    }

    public override int GetHashCode()
    {
        return _RowId;
    }
    /// <summary>
    /// Clients below API version 77 get version 2, where only the item and the first two variant
    /// slots are streamed.
    /// </summary>
    public int Version(int ClientAPIVersion) { return ClientAPIVersion < 77 ? 2 : 3;}
    public int ClassId() { return CLASSID; }
    /// <summary>
    /// Delta-encodes against the previous record in w.clientParm. One bit per key is set when it
    /// differs from the previous record, or for all keys the version supports when there is no
    /// previous record. Example: same item, Variant1 changed from "Red" to "Blue" gives flags 2
    /// under version 3, so only Variant1 and _LineNumber1 are written.
    /// </summary>
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        const int _ItemDB = 1;
        const int _Variant1DB = 2;
        const int _Variant2DB = 4;
        const int _Variant3DB = 8;
        const int _Variant4DB = 16;
        const int _Variant5DB = 32;
        InvVariantCombi _defaultparent;
        int flags;
        if ((_defaultparent = w.clientParm as InvVariantCombi) != null)
           {
             flags = 0;
             if (_Item != _defaultparent._Item) flags += _ItemDB;
             if (_Variant1 != _defaultparent._Variant1) flags += _Variant1DB;
             if (_Variant2 != _defaultparent._Variant2) flags += _Variant2DB;
             // In version 2 the bits for slots 3 to 5 are never set, so those values are not
             // written.
             if (SaveVersion >= 3)
             {
             if (_Variant3 != _defaultparent._Variant3) flags += _Variant3DB;
             if (_Variant4 != _defaultparent._Variant4) flags += _Variant4DB;
             if (_Variant5 != _defaultparent._Variant5) flags += _Variant5DB;
             }
           }
        else
        {
             flags = _ItemDB+_Variant1DB+_Variant2DB;
             if (SaveVersion >= 3)
                 flags+=_Variant3DB+_Variant4DB+_Variant5DB;
        }
       w.write((byte)flags);
       w.writeNum(this._RowId);
       if ((flags & _ItemDB) != 0) Streaming.writeString(this._Item, w);
       // A slot's line number travels with its key and is only present when the key's bit is set.
       if ((flags & _Variant1DB) != 0) { Streaming.writeString(this._Variant1, w); w.write(this._LineNumber1); }
       if ((flags & _Variant2DB) != 0) { Streaming.writeString(this._Variant2, w); w.write(this._LineNumber2); }
       if ((flags & _Variant3DB) != 0) { Streaming.writeString(this._Variant3, w); w.write(this._LineNumber3); }
       if ((flags & _Variant4DB) != 0) { Streaming.writeString(this._Variant4, w); w.write(this._LineNumber4); }
       if ((flags & _Variant5DB) != 0) { Streaming.writeString(this._Variant5, w); w.write(this._LineNumber5); }
               // The quantity is passed to writeMoney scaled by 100. loadFields reads it back with
               // readNum divided by 10000, so these two lines must change together.
               Streaming.writeMoney(this._Qty * 100, w);
       w.write(this._Flags);
       // Unlike InvTransSerieBatch, the previous-record pointer is updated only after all fields
       // are written.
       w.clientParm = this;
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion < 2 || SavedWithVersion > 3) VersionException.Exit(this, SavedWithVersion);
        // With no previous record in the stream, this instance stands in, so any slot whose bit is
        // clear keeps its current value.
        var _defaultparent = (r.clientParm as InvVariantCombi) ?? this;
        int flags = r.readByte();
        _CompanyId = r.CompanyId;
        _RowId = (int)r.readNum();
        if ((flags & 1) != 0)
        { this._Item =  Streaming.ReadKeyStr(r, typeof(InvItem));}
        else _Item = _defaultparent._Item;
        // A clear bit copies both the key and its line number from the previous record, mirroring
        // how saveFields pairs them.
        if ((flags & 2) != 0)
        { this._Variant1 =  Streaming.ReadKeyStr(r, typeof(InvVariant1)); this._LineNumber1 = r.readSingle(); }
        else { _Variant1 = _defaultparent._Variant1; _LineNumber1 = _defaultparent._LineNumber1; }
        if ((flags & 4) != 0)
        { this._Variant2 =  Streaming.ReadKeyStr(r, typeof(InvVariant2)); this._LineNumber2 = r.readSingle(); }
        else { _Variant2 = _defaultparent._Variant2; _LineNumber2 = _defaultparent._LineNumber2; }
        if ((flags & 8) != 0)
        { this._Variant3 =  Streaming.ReadKeyStr(r, typeof(InvVariant3)); this._LineNumber3 = r.readSingle(); }
        else { _Variant3 = _defaultparent._Variant3; _LineNumber3 = _defaultparent._LineNumber3; }
        if ((flags & 16) != 0)
        { this._Variant4 =  Streaming.ReadKeyStr(r, typeof(InvVariant4)); this._LineNumber4 = r.readSingle(); }
        else { _Variant4 = _defaultparent._Variant4; _LineNumber4 = _defaultparent._LineNumber4; }
        if ((flags & 32) != 0)
        { this._Variant5 =  Streaming.ReadKeyStr(r, typeof(InvVariant5)); this._LineNumber5 = r.readSingle(); }
        else { _Variant5 = _defaultparent._Variant5; _LineNumber5 = _defaultparent._LineNumber5; }
               this._Qty = (double)r.readNum() / 10000;
               this._Flags = r.readByte();
        // Becomes the baseline that the next InvVariantCombi on this reader is decoded against.
        r.clientParm = this;
    }

    public InvVariantCombi() {}
    
    public int RowId { get { return _RowId; } set { _RowId = value; } }
    public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
}
}
