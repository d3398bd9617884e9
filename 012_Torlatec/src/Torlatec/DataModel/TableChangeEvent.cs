/*
 * Stores one configured change event for a company: a URL with an argument, and either a table id
 * or, when the table id is 0, a job name, plus the last error and the last event time. saveFields
 * and loadFields serialize it in a versioned format where each version appends fields at the end,
 * so a reader of an older version stops earlier in the same order.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.DataModel
{
public class TableChangeEvent : TorlatecBaseEntity
{
    
    public bool _HasError;
    public DateTime _Time;
    public string _ErrorMessage;
    public DateTime _LastEvent;
private int _CompanyId;
    private int _RowId;
    private byte _Flags;
    public string _Url;
    public string _Arg;
    public string _Job;
    public int _TableId;
    public bool MasterIsSet() { return _CompanyId != 0; }
    
    public Type GetMaster() { return typeof(Company); }
    
    public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; }
    
    /// <summary>
    /// Bit 1 of _Flags; the setter keeps the other bits.
    /// </summary>
    public bool _UsePost
    {
        get{return (Streaming.GetValueOrDefault(_Flags) & 1) != 0;}
        set{_Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~1) | (value ? 1 : 0));}
    }
    public Type BaseEntityType()
    {
        return typeof(TableChangeEvent);
    }
    /// <summary>
    /// If either record has a non-zero _RowId, equality is by _RowId alone; two records with _RowId
    /// 0 are equal only when they are the same instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        var d = obj as TableChangeEvent;
        if (d != null)
            if (d._RowId != 0 || _RowId != 0)
               return _RowId == d._RowId;
        return Object.ReferenceEquals(this, d);
    }

    public override int GetHashCode()
    {
        return _RowId;
    }

    /// <summary>
    /// Below 70 gives 1, 70–88 gives 2, 89–92 gives 3, and 93 or above gives 4.
    /// </summary>
    public int Version(int ClientAPIVersion)
    {
        if (ClientAPIVersion < 93)
        {
            if (ClientAPIVersion < 89)
            {
                if (ClientAPIVersion < 70)
                    return 1;
                return 2;
            }
            return 3;
        }
        return 4;
    }
    
    public int ClassId()
    {
        return 168;
    }
    
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(_RowId);
        w.write(_Url);
        w.write(_Arg);
        w.writeNum(Streaming.GetValueOrDefault(_TableId));
        if (SaveVersion >= 2)
        {
            // The job name is written only from version 3 on and only when no table id is set;
            // loadFields applies the same test to the table id it has just read.
            if (SaveVersion >= 3 && _TableId == 0)
                w.write(_Job);
            w.write(_HasError);
            if (_HasError)
                w.write(_ErrorMessage+". Time:"+_Time.ToString());
            if (SaveVersion >= 4)
            {
                w.writeByte(Streaming.GetValueOrDefault(_Flags));
                Streaming.writeSmallDateTime(_LastEvent, w);
            }
        }
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        // Only versions above 4 are rejected; a version-1 stream stops after the table id and
        // leaves _HasError false.
        if (SavedWithVersion > 4)
            VersionException.Exit(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        _RowId = (int) r.readNum();
        _Url = Streaming.readStringClientOrg(r, _Url, 300);
        _Arg = Streaming.readStringClientOrg(r, _Arg, 300);
        _TableId = Streaming.readNum32Null(r);
        if (_TableId == 0 && SavedWithVersion >= 3)
            _Job = r.readString(_Job);
        
        _HasError = SavedWithVersion >= 2 && r.readBoolean();
        if (_HasError)
            _ErrorMessage = r.readString();
        if (SavedWithVersion >= 4)
        {
            _Flags = Streaming.readByteNull(r);
            _LastEvent = Streaming.readSmallDateTime(r);
        }
    }

    public TableChangeEvent() {}

    
    /* Property */
    public int CompanyId {
        get { return _CompanyId; }
        set { if (_CompanyId == 0) _CompanyId = value; }
    }
    /* Property */
    [Key()]
    public int RowId {
        get { return _RowId; }
        set { _RowId = value; }
    }
}
}
