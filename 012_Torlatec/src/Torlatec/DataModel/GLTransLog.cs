/*
 * Stores one entry of a transaction audit log and streams it with delta encoding against the entry
 * handled just before it on the same writer or reader. saveFields and loadFields both leave the
 * current entry in clientParm. A flag byte marks which of user, journal and posting id differ from
 * that previous entry; unchanged values are left out and copied back on load. Entries must
 * therefore be read in the order they were written, starting from the first one in the stream.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class GLTransLog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public int _JournalPostedId, _Voucher, _Invoice, _ByUser, _Journal;
        public DateTime _Time, _TransDate;
        public string _Comment;
        public string _TransText, _ByUserName;
        public TransLogActions _Action;
        public GLDailyJournalPostedReference _JournalType;
        public double _Amount;

        public Type BaseEntityType()
        {
            return typeof(GLTransLog);
        }
        public override bool Equals(Object obj)
        {
            GLTransLog obj2 = obj as GLTransLog;
            if (obj2 == null || _JournalPostedId == 0)
                return (Object)this == (Object)obj2;
            return (_JournalPostedId == obj2._JournalPostedId && _Time == obj2._Time);
        }
        public override int GetHashCode()
        {
            return _JournalPostedId * Util.GetHashCode(_Time);
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 92)
                return 2;
            return 1;
        }
        public int ClassId() { return 216; }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            int presence = 0;
            // clientParm holds the entry saved just before this one on the same writer. With none,
            // all three bits are set (value 7), so every field is written.
            GLTransLog cached = w.clientParm as GLTransLog;
            if (cached != null)
            {
                // Example: an entry that differs from its predecessor only in posting id gets
                // presence 4, so user and journal are left out.
                if (_ByUser != cached._ByUser)
                    presence |= 1 << 0;
                if (_Journal != cached._Journal)
                    presence |= 1 << 1;
                if (_JournalPostedId != cached._JournalPostedId)
                    presence |= 1 << 2;
            }
            else
            {
                presence = 7;
            }

            w.writeByte((byte)presence);
            w.writeNum(_Voucher);
            w.writeNum(Streaming.GetValueOrDefault(_Invoice));
            Streaming.writeMoney(_Amount, w);
            // Format 2 keeps the full tick count of the time and format 1 the small date-time
            // form; Version picks 2 for client API 92 or later.
            if (SaveVersion >= 2)
                w.write(_Time.Ticks);
            else
                StreamingManager.writeSmallDateTime(_Time, w);
            Streaming.writeSmallDate(_TransDate, w);
            w.write(_TransText);
            w.write(_Comment);
            w.writeByte((byte)_Action);
            w.writeByte((byte)_JournalType);

            if ((presence & 1) != 0)
            {
                w.writeNum(_ByUser);
                w.write(_ByUserName);
            }
            if ((presence & 2) != 0)
                w.writeNum(_Journal);
            if ((presence & 4) != 0)
                w.writeNum(_JournalPostedId);
            // Must come last, so that the next entry is compared with this one.
            w.clientParm = this;
        }
        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            // Whenever a flag bit is clear, a previous entry must be present in clientParm,
            // because the user, journal or posting id is taken from it.
            GLTransLog cached = r.clientParm as GLTransLog;
            var presence = r.readByte();
            _Voucher = (int)r.readNum();
            _Invoice = Streaming.readNum32Null(r);
            _Amount = Streaming.readMoney(r);
            if (SavedWithVersion >= 2)
                _Time = new DateTime(r.readInt64());
            else
                _Time = StreamingManager.readSmallDateTime(r);
            _TransDate = Streaming.readSmallDate(r);
            _TransText = r.readString();
            _Comment = r.readString();
            _Action = (TransLogActions)r.readByte();
            _JournalType = (GLDailyJournalPostedReference)r.readByte();
            if ((presence & 1) != 0)
            {
                _ByUser = (int)r.readNum();
                _ByUserName = r.readString();
            }
            else
            {
                _ByUser = cached._ByUser;
                _ByUserName = cached._ByUserName;
            }

            if ((presence & 2) != 0)
                _Journal = (int)r.readNum();
            else
                _Journal = cached._Journal;
            if ((presence & 4) != 0)
                _JournalPostedId = (int)r.readNum();
            else
                _JournalPostedId = cached._JournalPostedId;
            r.clientParm = this;
        }

        public GLTransLog()
        { }

        public int CompanyId
        {
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
            get
            {
                return _CompanyId;
            }
        }
    }
}
