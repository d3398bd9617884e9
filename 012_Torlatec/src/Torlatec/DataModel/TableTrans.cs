using Torlatec.Common;
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.GeneralLedger;
#if !SILVERLIGHT
#endif
namespace Torlatec.DataModel
{
    public class TableTrans : BaseUserTable, TorlatecChildEntity, TorlatecStreamableEntity, ITableFieldData, IRowId
    {
        public const int CLASSID = 400;
        public System.DateTime _Date;
        public Type BaseEntityType() { return typeof(Torlatec.DataModel.TableTrans); }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        int base2 = 0;
        int tableid = 0;
        TableTrans bitClient = w.clientParm as TableTrans;
        if (bitClient != null)
        {
            base2 = 0;
            if (bitClient._TableNo !=  this._TableNo) base2 = base2 | 4;
            if (bitClient._MasterRow !=  this._MasterRow) base2 = base2 | 2;
            if (bitClient._Date !=  this._Date) base2 = base2 | 1;
        }
        else
        {
            base2 = 7;
            this._CompanyId = w.CompanyId;
            if (_TableNo == 0) { tableid = _setTableNo(); if (tableid != 0) base2 = base2 | 8; }
        }
        w.write((byte)base2);
        w.writeNum(this._RowId);
        if ((base2 & 4) != 0) w.writeNum(this._TableNo);
        if ((base2 & 2) != 0) w.writeNum(this._MasterRow);
        if ((base2 & 1) != 0) Streaming.writeSmallDate(this._Date, w);
        w.clientParm = this;
        if (tableid != 0) w.writeNum(tableid);

        if (userFields != null)
        {
            var s = userFields.PackFieldsInStreamingManager(UserFieldDef());
            if (s != null)
            {
                w.writeBytes(s);
                s.Release();
                return;
            }
        }

        Streaming.writeBytes(this._CustomFields, w);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        var flags = r.readByte();
        this._RowId = (int)r.readNum();
        var _p2= r.clientParm as TableTrans;
        if ((flags & 4) != 0) this._TableNo = (int)r.readNum();
        else _TableNo = _p2._TableNo;
        if ((flags & 2) != 0) this._MasterRow = (int)r.readNum();
        else _MasterRow = _p2._MasterRow;
        if ((flags & 1) != 0) _Date = Streaming.readSmallDate(r);
        else _Date = _p2._Date;
        if ((flags & 8) != 0) r.readNum();
        if (_p2 != null && (flags & 4) == 0)
        {
            this._MasterType = _p2._MasterType;
            this._MasterTableId = _p2._MasterTableId;
        }
        else
            FindTableNo();

        r.clientParm = this;
        this._CustomFields = Streaming.readBytes(this._CustomFields, r, out var set);
        if (r.InternalUse || !set)
            userFields = null;
    }
        public TableTrans()
        {
        }

        public TableTrans(int TableId) : base(TableId) { }       
        [DisplayAttribute(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                this._Date = value;
            }
        }
    }
}
