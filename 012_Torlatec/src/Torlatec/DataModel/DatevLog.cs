/*
 * Log entry for one HTTP exchange, tied to a GLTransExported master through that master's to-date
 * and supplement version. The streaming writes each entry as a change against the previous one:
 * writer and reader both keep the last entry in clientParm. A leading bit mask marks which
 * optional fields differ and are written, and on load unmarked fields are copied from the previous
 * entry. Entries must therefore be read in the order they were written, on a reader that carries
 * the same chain.
 */
using Torlatec.Common;
using System;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DatevLog : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public int _Uid;
        public int _RowId;
        public byte _SuppVersion;
        public byte _HTTPRESPONSECode;
        public DateTime _Time;
        public DateTime _ToDate;
        public string _UserName;
        public string _HTTPHeader;
        public string _HTTPBody;
        public string _HTTPRESPONSEBody;
        public string _HTTPConnMethod;

        /// <summary>
        /// Counts as set once _ToDate has a value, which SetMaster copies from the master.
        /// </summary>
        public bool MasterIsSet()
        {
            return Util.HasValue(_ToDate);
        }

        public Type GetMaster()
        {
            return typeof(GLTransExported);
        }

        /// <summary>
        /// The company always comes from the master. The date and supplement version are copied
        /// only from a GLTransExported master.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var em = MasterEntity as GLTransExported;
            if (em != null)
            {
                _ToDate = em._ToDate;
                _SuppVersion = em._SuppVersion;
            }
        }

        /// <summary>
        /// When the other entry has a time, equality compares the supplement version and to-date
        /// only, not the row id or time.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as DatevLog;
            if (a != null && a._Time != DateTime.MinValue)
                return (_SuppVersion == a._SuppVersion && _ToDate == a._ToDate);
            return (object)this == (object)a;
        }

        public override int GetHashCode()
        {
            // Adding 1 keeps supplement version 0 from making every hash zero. For example,
            // version 0 gives 1 × the date hash, and version 2 gives 3 × the date hash.
            return (_SuppVersion + 1) * Util.GetHashCode(_ToDate);
        }

        public Type BaseEntityType()
        {
            return typeof(DatevLog);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 419;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Mask bits: 1 response code, 2 user id and name, 4 header, 8 body, 16 method, 32
            // response body.
            int bits;
            var def = w.clientParm as DatevLog;
            if (def != null)
            {
                bits = 0;
                if (_HTTPRESPONSECode != def._HTTPRESPONSECode)
                    bits |= 1;
                if (_Uid != def._Uid)
                    bits |= 2;
                if (_HTTPHeader != def._HTTPHeader)
                    bits |= 4;
                if (_HTTPBody != def._HTTPBody)
                    bits |= 8;
                if (_HTTPConnMethod != def._HTTPConnMethod)
                    bits |= 16;
                if (_HTTPRESPONSEBody != def._HTTPRESPONSEBody)
                    bits |= 32;
            }
            else
                bits = 1 + 2 + 4 + 8 + 16 + 32;

            // The mask goes first so the reader knows which optional fields follow.
            w.write((byte)bits);
            // Row id, to-date, supplement version and time are written for every entry, whatever
            // the mask says.
            w.writeNum(_RowId);
            Streaming.writeSmallDate(_ToDate, w);
            w.write(_SuppVersion);
            StreamingManager.writeSmallDateTime(_Time, w);
            if ((bits & 1) != 0)
                w.write(_HTTPRESPONSECode);
            if ((bits & 4) != 0)
                w.write(_HTTPHeader);
            if ((bits & 8) != 0)
                w.write(_HTTPBody);
            if ((bits & 16) != 0)
                w.write(_HTTPConnMethod);
            if ((bits & 32) != 0)
                w.write(_HTTPRESPONSEBody);
            // Bit 2 is tested last, so the user id and name come at the end of the entry even
            // though bit 2 is a low bit.
            if ((bits & 2) != 0)
            {
                w.writeNum(_Uid);
                w.write(_UserName);
            }
            // This entry becomes the baseline for the next entry's comparison.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            // Null for the first entry of a stream. Since that entry carries all six bits, def is
            // not used for it.
            var def = r.clientParm as DatevLog;

            var bits = r.readByte();
            _RowId = (int)r.readNum();
            _ToDate = Streaming.readSmallDate(r);
            _SuppVersion = r.readByte();
            _Time = StreamingManager.readSmallDateTime(r);
            if ((bits & 1) != 0)
                _HTTPRESPONSECode = r.readByte();
            else
                _HTTPRESPONSECode = def._HTTPRESPONSECode;

            if ((bits & 4) != 0)
                _HTTPHeader = Streaming.readString(r, 500);
            else
                _HTTPHeader = def._HTTPHeader;
            if ((bits & 8) != 0)
                _HTTPBody = Streaming.readString(r, 500);
            else
                _HTTPBody = def._HTTPBody;

            if ((bits & 16) != 0)
                _HTTPConnMethod = Streaming.readString(r, 500);
            else
                _HTTPConnMethod = def._HTTPConnMethod;
            if ((bits & 32) != 0)
                _HTTPRESPONSEBody = Streaming.readString(r, 4000);
            else
                _HTTPRESPONSEBody = def._HTTPRESPONSEBody;
            if ((bits & 2) != 0)
            {
                _Uid = (int)r.readNum();
                // A null name with a nonzero uid keeps the current _UserName. With uid 0 it clears
                // the name.
                var s = r.readString();
                if (s != null)
                    _UserName = s;
                else if (_Uid == 0)
                    _UserName = null;
            }
            else
            {
                _Uid = def._Uid;
                _UserName = def._UserName;
            }
            // Stores this entry as the baseline that the next loadFields call fills unmarked
            // fields from.
            r.clientParm = this;
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
