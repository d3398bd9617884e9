/*
 * Streams company log entries as a delta against the previous entry on the same writer or reader.
 * saveFields builds a bit mask of the repeated fields that differ from the entry held in
 * clientParm, writes only those, and then stores itself as clientParm. loadFields mirrors this,
 * copying unchanged fields from the previously loaded entry. Entries must therefore be read in the
 * same order, and on one reader, as they were written. Equality and hash use log type and time.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class CompanyLog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public int _Uid;
        public byte _LogType;
        public DateTime _Time;
        public string _UserName;
        public string _MailServer;
        public string _SendTo;
        public string _Account;
        public string _Message;
        public long _Invoice;

        public override bool Equals(object obj)
        {
            CompanyLog arg = obj as CompanyLog;
            // A time of DateTime.MinValue marks an unkeyed entry, which is compared by reference.
            if ((arg != null) && (arg._Time != DateTime.MinValue))
                return (_LogType == (byte)arg._LogType
          && _Time == arg._Time
          ); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            // Adding 1 keeps log type 0 from turning every hash into 0.
            return (_LogType + 1) * Util.GetHashCode(_Time);
        }

        public System.Type BaseEntityType()
        {
            return typeof(CompanyLog);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 219;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            CompanyLog parms = w.clientParm as CompanyLog;
            // Mask bits: 1 account, 2 user id with user name, 4 mail server, 8 send-to, 16
            // non-zero invoice. For example, an entry that differs from the previous one only in
            // send-to and has invoice 0 writes mask 8.
            int mask;
            // With no previous entry, every repeatable field is written; this lets the first entry
            // on a stream load without a predecessor.
            if (parms != null)
            {
                mask = 0;
                if (this._Account != parms._Account)
                    mask |= 1;
                // The user name is not compared; it travels only with a changed user id, so the
                // reader takes the previous entry's name whenever bit 2 is clear.
                if ((int)this._Uid != parms._Uid)
                    mask |= 2;
                if (this._MailServer != parms._MailServer)
                    mask |= 4;
                if (this._SendTo != parms._SendTo)
                    mask |= 8; 
            }
            else
                mask = 1 | 2 | 4 | 8;
            if (Streaming.GetValueOrDefault(this._Invoice) != 0)
                mask |= 16;
            w.write((byte)mask);
            w.write(this._LogType);
            // Fixed fields (mask, log type, time, message) come first, then the optional ones in
            // bit order 16, 1, 4, 8, 2; loadFields reads them in this same sequence.
            StreamingManager.writeSmallDateTime(_Time, w);
            Streaming.writeString(_Message, w);
            if ((mask & 16) != 0)
                w.writeNum(Streaming.GetValueOrDefault(this._Invoice));
            if ((mask & 1) != 0)
                Streaming.writeString(_Account, w);
            if ((mask & 4) != 0)
                Streaming.writeString(_MailServer, w);
            if ((mask & 8) != 0)
                Streaming.writeString(_SendTo, w);
            if ((mask & 2) != 0)
            {
                StreamingManager.writeNum(_Uid, w);
                Streaming.writeString(_UserName, w);
            }
            // Stored after writing, so the next entry on this writer is delta-encoded against this
            // one.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            // Whenever any of bits 1, 2, 4 or 8 is clear, this must hold the previously loaded
            // entry, since the missing fields are copied from it.
            CompanyLog parms = r.clientParm as CompanyLog;
            byte mask = r.readByte();
            _LogType = r.readByte();
            _Time = StreamingManager.readSmallDateTime(r);
            _Message = r.readString();
            // Without bit 16 the invoice is set to 0.
            if ((mask & 16) != 0)
                _Invoice = Streaming.readNum64Null(r);
            else
                _Invoice = 0;
            if ((mask & 1) != 0)
                this._Account = r.readString();
            else
                this._Account = parms._Account;
            if ((mask & 4) != 0)
                this._MailServer = r.readString();
            else
                this._MailServer = parms._MailServer;
            if ((mask & 8) != 0)
                this._SendTo = r.readString();
            else
                this._SendTo = parms._SendTo;
            if ((mask & 2) != 0)
            {
                _Uid = (int)r.readNum();
                string userName = r.readString();
                // A null name keeps the current _UserName unless the id is 0, in which case the
                // name is cleared.
                if (userName != null)
                    _UserName = userName;
                else if ((int)_Uid == 0)
                    _UserName = null;
            }
            else
            {
                _Uid = parms._Uid;
                _UserName = parms._UserName;
            }

            // Stored so the next entry read from this reader can take its unchanged fields from
            // this one.
            r.clientParm = this;
        }

        [DoNotPutInCache]
        public int CompanyId
        {
            get
            {
                return this._CompanyId;
            }
            set
            {
                if (this._CompanyId == 0)
                    this._CompanyId = value;
            }
        }

        public int Uid { get { return _Uid; } }
        public byte LogType { get { return _LogType; } }
        public DateTime Time { get { return _Time; } }
    }
}
