/*
 * Records one change to a row of another table: the table id and row, the user id and name, an
 * action byte, the time and, for action 2, a key string. SetMaster binds the log to the changed
 * entity. From version 3 on, saveFields and loadFields use a delta format: a one-byte mask marks
 * which of time, user, action and table id differ from the previous record in the stream's
 * clientParm. The reader copies the unmarked values from that previous record, so records must be
 * read in the order they were written.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
public class TableChangeLog : TorlatecChildEntity
{
    
    public const int CLASSID = 59;
public int _CompanyId;
    public int _TableId;
    public int _TableRowId;
    public int _Uid;
    public byte _Action;
    public DateTime _Time;
    public string _UserName;
    public string _KeyStr;
    public bool MasterIsSet() { return _TableId != 0; }
    
    public Type GetMaster() { return typeof(Company); }
    
    /// <summary>
    /// Takes the table id from the master's class id and the row from IdKey or, failing that, from
    /// IRowId; if neither applies, _TableRowId keeps its value.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity) 
    {
        _TableId = MasterEntity.ClassId();
        _CompanyId = MasterEntity.CompanyId;
        var it = MasterEntity as IdKey;
        if (it != null)
            _TableRowId = it.RowId;
        else
        {
            var it2 = MasterEntity as IRowId;
            if (it2 != null)
                _TableRowId = it2.RowId;
        }
    }
    /// <summary>
    /// When the other log has a non-zero _Uid, two logs are equal if they refer to the same table
    /// and row, regardless of user, time or action.
    /// </summary>
    public override bool Equals(object obj)
    {
        var d = obj as TableChangeLog;
        if (d != null && d._Uid != 0)
            return _TableId == d._TableId && _TableRowId == d._TableRowId;
        return Object.ReferenceEquals(this, d);
    }

    /// <summary>
    /// Product of table id and row id; e.g. table 5, row 7 gives 35. Equal logs share both values,
    /// so they share the hash.
    /// </summary>
    public override int GetHashCode()
    {
        return _TableId*_TableRowId;
    }
    
    public Type BaseEntityType()
    {
        return typeof(TableChangeLog);
    }

    /// <summary>
    /// Below 73 gives 2, 73–90 gives 3, and 91 or above gives 4.
    /// </summary>
    public int Version(int ClientAPIVersion)
    {
        if (ClientAPIVersion < 91)
        {
            if (ClientAPIVersion < 73)
                return 2;
            return 3;
        }
        return 4;
    }
    
    public int ClassId()
    {
        return CLASSID;
    }
    
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        int Fields;

        var UserLookup = w.clientParm as TableChangeLog;
        // Bit 1 is time, 2 is user id and name, 4 is action and 8 is table id; each is set only
        // when it differs from the previous record. Without a previous record, or below version 3,
        // all four are written (0x0F), and the mask itself is written only from version 3 on.
        if (UserLookup != null && SaveVersion >= 3)
        {
            Fields = 0;
            if (_Time != UserLookup._Time)
                Fields |= 1;
            if (_Uid != UserLookup._Uid)
                Fields |= 2;
            if (_Action != UserLookup._Action)
                Fields |= 4;
            if (_TableId != UserLookup._TableId)
                Fields |= 8;
        }
        else
            Fields = 0x0F;
        if (SaveVersion >= 3)
            w.writeByte((byte) Fields);
        if ((Fields & 0x08) != 0)
            w.writeNum(_TableId);
        // The row id has no mask bit and is always written.
        w.writeNum(_TableRowId);
        if ((Fields & 0x02) != 0)
            w.writeNum(_Uid);
        if ((Fields & 0x01) != 0)
            StreamingManager.writeSmallDateTime(_Time, w);
        if ((Fields & 0x04) != 0)
            w.writeByte(_Action);
        if ((Fields & 0x02) != 0)
            Streaming.writeString(_UserName, w);
        // The key string exists only for action 2 and from version 4 on; the reader applies the
        // same test to the action it has read.
        if (_Action == 2 && SaveVersion >= 4)
            w.write(_KeyStr);
        w.clientParm = this;
    }

    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion < 2 || SavedWithVersion > 4)
            VersionException.Exit(this, SavedWithVersion);
        // Must be present whenever a mask bit is clear, since those values are copied from it; the
        // writer sets all bits when it had no previous record.
        var UserLookup = r.clientParm as TableChangeLog;
        byte Fields;
        if (SavedWithVersion >= 3)
            Fields = r.readByte();
        else
            Fields = 0x0F;
        _CompanyId = r.CompanyId;
        if ((Fields & 0x08) != 0)
            _TableId = (int) r.readNum();
        else
            _TableId = UserLookup._TableId;
        _TableRowId = (int) r.readNum();
        if ((Fields & 0x02) != 0)
            _Uid = (int) r.readNum();
        else
            _Uid = UserLookup._Uid;
        if ((Fields & 0x01) != 0)
            _Time = StreamingManager.readSmallDateTime(r);
        else
            _Time = UserLookup._Time;
        if ((Fields & 0x04) != 0)
            _Action = r.readByte();
        else
            _Action = UserLookup._Action;
        // When the name is present but read as null, the current name is kept unless the user id
        // is 0, in which case it is cleared.
        if ((Fields & 0x02) != 0)
        {
            var n = r.readString();
            if (n != null)
                _UserName = n;
            else if (_Uid == 0)
                _UserName = null;
        }
        else
            _UserName = UserLookup._UserName;

        if (_Action == 2 && SavedWithVersion >= 4)
            _KeyStr = r.readString();

        // This record becomes the baseline for the next one read.
        r.clientParm = this;
    }

    public TableChangeLog() {}

    
    /* Property */
    public int CompanyId {
        get { return _CompanyId; }
        set { if (_CompanyId == 0) _CompanyId = value; }
    }
    /* Property */
    public int TableId {
        get { return _TableId; }
    }
    /* Property */
    public int TableRowId {
        get { return _TableRowId; }
    }
    /* Property */
    public int Uid {
        get { return _Uid; }
    }
    /* Property */
    public byte Action {
        get { return _Action; }
    }
    /* Property */
    public DateTime Time {
        get { return _Time; }
    }
}
}
