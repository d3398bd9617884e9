using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    /// <summary>Through TorlatecClient it is possible to track all changes to a row in CrudAPI. To enable tracking open UnitonaPro select debugmode in 'utilities', 'userlogin' on the ribbon.<br/>
    /// Indexes:Defualtindex FK0f which is combined with TableId and TableRowId.<br/>
    /// Unique index:
    /// FD 'TableId' ,'TableRowId', 'FieldId'.<br/>
    /// Default Sort By: TableId ascending.</summary>
    public class TableFieldChangeLog : TorlatecChildEntity
    {
        /// <summary>
        /// Primary key for table TableFieldChangeLog
        /// </summary>
        public const int CLASSID = 58;

        /// <summary>
        /// Stores the old row that has been changed
        /// </summary>
        public TorlatecBaseEntity oldRec;

        /// <summary>
        /// Stores the new row that has been changed
        /// </summary>
        public TorlatecBaseEntity newRec;

        internal int _CompanyId;
        /// <summary>
        /// Points to the Master key which is in TableId + TableRowId<br/>Constraint:FK0.
        /// </summary>
        public int _TableId;
        /// <summary>
        /// Points to the Child key which is in TableId and 'TableRowId.<br/>Constraint:FK0.
        /// </summary>
        public int _TableRowId;
        /// <summary>
        /// Torlatec assigns an unique id when the the table is loaded to identity the user the make the change in.
        /// </summary>
        public int _Uid;
        /// <summary>
        /// Shows when the change was made.
        /// </summary>
        public DateTime _Time;
        /// <summary>
        /// The fieldid that has been chaned.
        /// </summary>
        public int _FieldId;
        public string _UserName;
        /// <summary>
        /// Shows the Old value if the field was an integer.
        /// </summary>
        public long _OldInt;
        /// <summary>
        /// Shows the new value if the field was an integer.
        /// </summary>
        public long _NewInt;
        /// <summary>
        /// Shows the Old value if the field was an integer and the value was a float or decimal
        /// </summary>
        public double _OldDbl;
        /// <summary>
        /// Shows the new value if the field was an integer and the value was a float or decimal.
        /// </summary>
        public double _NewDbl;
        /// <summary>
        /// Shows the old string value if the field was a string.
        /// </summary>
        public string _OldStr;
        /// <summary>
        /// Shows the new string value if the field was a string.
        /// </summary>
        public string _NewStr;
        /// <summary>
        /// The name of the field that has been changed.
        /// </summary>
        public string _PropName;

        /// <summary>
        /// Is master primary key set, TableId is Primary Key for table TableFieldChangeLog
        /// </summary>
        /// <returns>Returns true if primary key is set</returns>
        public bool MasterIsSet()
        {
            return _TableId != 0;
        }

        public Type GetMaster()
        {
            return typeof(Company);
        }

        /// <summary>
        /// TableId takes the class id of the changed entity and TableRowId its row id; non-keyed
        /// entities leave TableRowId unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _TableId = MasterEntity.ClassId();
            _CompanyId = MasterEntity.CompanyId;
            oldRec = MasterEntity;
            var key = MasterEntity as Torlatec.Common.IdKey;
            if (key != null)
                _TableRowId = key.RowId;
            else
            {
                var keyRow = MasterEntity as Torlatec.Common.IRowId;
                if (keyRow != null)
                    _TableRowId = keyRow.RowId;
            }
        }

        public override bool Equals(object obj)
        {
            var rec = obj as TableFieldChangeLog;
            // Records with Uid 0 compare by reference only; otherwise the key is TableId,
            // TableRowId, FieldId and Time.
            if (rec != null && rec != null && rec._Uid != 0)
            {
                return _TableId == rec._TableId && _TableRowId == rec._TableRowId && _FieldId == rec._FieldId && _Time == rec._Time;
            }
            else
                return (obj == this);
        }

        public override int GetHashCode()
        {
            // Any zero id gives hash 0; equal records still share a hash because all three ids are
            // part of equality.
            return (_TableId * _TableRowId * _FieldId);
        }

        public Type BaseEntityType()
        {
            return typeof(TableFieldChangeLog);
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 89)
                return 1;
            return 2;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int flags;
            // Flags bits 0-1 pick the value kind (1 long, 2 double, 3 string, 0 none); the first
            // non-zero kind wins, so a change with both ints and strings set streams only the
            // ints.
            if (_OldInt != 0 || _NewInt != 0)
                flags = 1;
            else if (_OldDbl != 0 || _NewDbl != 0)
                flags = 2;
            else if (_OldStr != null || _NewStr != null)
                flags = 3;
            else
                flags = 0;

            TableFieldChangeLog BasedOnRec;
            // Version 2 streams keep their previous record in clientParm2 and older ones in
            // clientParm, so records written at different versions never diff against each other.
            if (SaveVersion >= 2)
                BasedOnRec = w.clientParm2 as TableFieldChangeLog;
            else
                BasedOnRec = w.clientParm as TableFieldChangeLog;

            // Each bit 4..64 marks a field that differs from the previous record and is written; a
            // cleared bit means the reader copies it from its own previous record.
            if (BasedOnRec != null)
            {
                if (_Time != BasedOnRec._Time)
                    flags |= 4;
                if (_FieldId != BasedOnRec._FieldId)
                    flags |= 8;
                if (_Uid != BasedOnRec._Uid)
                    flags |= 16;
                if (_TableRowId != BasedOnRec._TableRowId)
                    flags |= 32;
                if (_TableId != BasedOnRec._TableId)
                    flags |= 64;
            }
            else
                flags |= 4 + 8 + 16 + 32 + 64;

            // Write order must match loadFields exactly: TableId, Time, TableRowId, Uid and
            // UserName, values, then FieldId and PropName.
            w.writeByte((byte)flags);
            if ((flags & 64) != 0) w.writeNum(_TableId);
            if ((flags & 4) != 0) w.write(_Time.Ticks);
            if ((flags & 32) != 0) w.writeNum(_TableRowId);
            // UserName travels only with Uid, so a changed name under the same Uid is not
            // streamed.
            if ((flags & 16) != 0)
            {
                w.writeNum(_Uid);
                w.write(_UserName);
            }
            switch (flags & 3)
            {
                case 1:
                    w.writeNum(_OldInt);
                    w.writeNum(_NewInt);
                    break;
                case 2:
                    StreamingManager.writeDouble(_OldDbl, w);
                    StreamingManager.writeDouble(_NewDbl, w);
                    break;
                case 3:
                    Streaming.writeString(_OldStr, w);
                    Streaming.writeString(_NewStr, w);
                    break;
            }
            if ((flags & 8) != 0)
            {
                // FieldId is narrowed to short here; ids outside the short range do not survive
                // the round trip.
                StreamingManager.writeShortId((short)_FieldId, w);
                Streaming.writeString(_PropName, w);
            }
            // This record becomes the base for the next one written on the same writer.
            if (SaveVersion >= 2)
                w.clientParm2 = this;
            else
                w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 1 and 2 are readable.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            TableFieldChangeLog BasedOnRec;
            // Must pick the same slot the writer used for this version, or fields are copied from
            // the wrong record.
            if (SavedWithVersion >= 2)
                BasedOnRec = r.clientParm2 as TableFieldChangeLog;
            else
                BasedOnRec = r.clientParm as TableFieldChangeLog;

            var flags = r.readByte();
            _CompanyId = r.CompanyId;
            // When a flag bit is clear BasedOnRec is dereferenced, so a stream whose first record
            // omits fields needs a previous record on the reader.
            if ((flags & 64) != 0)
                _TableId = (int)r.readNum();
            else
                _TableId = BasedOnRec._TableId;
            if ((flags & 4) != 0)
                _Time = new DateTime(r.readInt64());
            else
                _Time = BasedOnRec._Time;
            if ((flags & 32) != 0)
                _TableRowId = (int)r.readNum();
            else
                _TableRowId = BasedOnRec._TableRowId;
            if ((flags & 16) != 0)
            {
                _Uid = (int)r.readNum();
                var UserName = r.readString();
                // A null name keeps the current name unless Uid is 0, in which case it is cleared.
                if (UserName != null)
                    _UserName = UserName;
                else if (_Uid == 0)
                    _UserName = null;
            }
            else
            {
                _Uid = BasedOnRec._Uid;
                _UserName = BasedOnRec._UserName;
            }
            // Value fields not named by bits 0-1 keep whatever this instance already held.
            switch (flags & 3)
            {
                case 1:
                    _OldInt = Streaming.readNum64Null(r);
                    _NewInt = Streaming.readNum64Null(r);
                    break;
                case 2:
                    _OldDbl = Streaming.readDoubleNull(r);
                    _NewDbl = Streaming.readDoubleNull(r);
                    break;
                case 3:
                    _OldStr = r.readString();
                    _NewStr = r.readString();
                    break;
            }
            if ((flags & 8) != 0)
            {
                _FieldId = StreamingManager.readShortId(r);
                _PropName = r.readString();
            }
            else
            {
                _FieldId = BasedOnRec._FieldId;
                _PropName = BasedOnRec._PropName;
            }
            // Bit 128 is never set by saveFields; when present, the old and new rows follow,
            // created from the row type of the previous record, this record or the UpdateInto
            // target, in that order, and skipped if none is known.
            if ((flags & 128) != 0)
            {
                var t = BasedOnRec?.oldRec?.GetType()
                    ?? this.oldRec?.GetType()
                    ?? (r.UpdateInto as TableFieldChangeLog)?.oldRec?.GetType();
                if (t != null)
                {
                    oldRec = (TorlatecBaseEntity)Activator.CreateInstance(t);
                    r.ToObject((TorlatecStreamableEntity)oldRec);
                    newRec = (TorlatecBaseEntity)Activator.CreateInstance(t);
                    r.ToObject((TorlatecStreamableEntity)newRec);
                }
            }
            // Keeps the reader's base record in step with the writer's.
            if (SavedWithVersion >= 2)
                r.clientParm2 = this;
            else
                r.clientParm = this;
        }

        public TableFieldChangeLog()
        {
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                /* only set value if not already set */
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
