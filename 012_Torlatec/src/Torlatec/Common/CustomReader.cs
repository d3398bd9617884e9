using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;

namespace Torlatec.Common
{
    /// <summary>
    /// Reads records back from a stream. A record is its class id and version (writeNum each)
    /// followed by what its saveFields wrote; class id 0 is a null record. A list is a uint32
    /// count, a byte that is 1 when every record carries its own class id and version (with 0
    /// they come once, before the first), the records, and a trailing byte that is 0 when the
    /// server truncated the list.
    /// </summary>
    public class CustomReader : Unistream
    {
        public int _CompanyId;
        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }
        public int ClientAPIVersion;
        public byte ApiMethodVersion;
        /// <summary>
        /// Free slots that a record's saveFields/loadFields share with the next record of the same
        /// stream, e.g. the previous record for delta packing.
        /// </summary>
        public object clientParm, clientParm2;
        public object UnpackParm, UpdateInto, TableCache, BeforeRec, UserValues;
        public bool InternalUse, QueryTruncated, AcceptKeyErrors, HasKeyErrors;
        public int i1, AssumeMaxCapazity;
        public double r1;
        public DateTime d1;
        public Type type;

        public CustomReader() { }
        public CustomReader(byte[] buffer, int offset, int length) : base(buffer, offset, length) { }

        public string ReadKeyStr(Type table) { return readString(); }
        public double readMoney() { return StreamingManager.readMoney(this); }
        public double readMoney(double Divisor) { return StreamingManager.readMoney(this) / Divisor; }
        public double readMoneyNull() { return readMoney(); }
        public double readMoney16() { return readMoney(); }
        public double readMoney16Null() { return readMoney(); }
        public double readMoney32Null() { return readMoney(); }
        public byte readByteNull() { return readByte(); }
        public short readNum16Null() { return (short)readNum(); }
        public int readNum32Null() { return (int)readNum(); }
        public short readShortId() { return StreamingManager.readShortId(this); }
        public DateTime readSmallDate() { return StreamingManager.readSmallDate(this); }
        public DateTime readSmallDateNull() { return StreamingManager.readSmallDate(this); }
        public DateTime readSmallDateTime() { return StreamingManager.readSmallDateTime(this); }
        public DateTime readSmallDateTimeNull() { return StreamingManager.readSmallDateTime(this); }
        public byte[] readBytes() { return StreamingManager.readBytes(this); }
        public Unistream readMemory() { return StreamingManager.readMemory(this); }
        public string readStringClientOrg(string org, int MaxLength) { return readString(org, MaxLength); }

        public static bool ClassIdOk(TorlatecStreamableEntity t, int ClassId) { return t != null && t.ClassId() == ClassId; }

        public TorlatecStreamableEntity ToObject(Type objectType)
        {
            return ToObject((TorlatecStreamableEntity)Activator.CreateInstance(objectType));
        }

        /// <summary>
        /// Loads the next record into rec. A null record leaves rec as it is and gives null.
        /// </summary>
        public TorlatecStreamableEntity ToObject(TorlatecStreamableEntity rec)
        {
            int classId = (int)readNum();
            if (classId == 0)
                return null;
            int version = (int)readNum();
            if (!ClassIdOk(rec, classId))
                throw IdException.Raise(classId, rec, version, 1, position);
            if (version <= 0)
                VersionException.Exit(rec, version);
            rec.loadFields(this, version);
            return rec;
        }

        public TorlatecStreamableEntity[] ToArray(Type objectType)
        {
            QueryTruncated = false;
            uint num = readUInt32();
            bool mixed = readByte() > 0;
            var res = (TorlatecStreamableEntity[])Array.CreateInstance(objectType, (int)num);
            int classId = 0, version = 0;
            for (int i = 0; i < num; i++)
            {
                if (i == 0 || mixed)
                {
                    classId = (int)readNum();
                    version = (int)readNum();
                    if (version <= 0)
                        VersionException.Exit(objectType, version);
                }
                var t = (TorlatecStreamableEntity)Activator.CreateInstance(objectType);
                if (!ClassIdOk(t, classId))
                    throw IdException.Raise(classId, t, version, i + 1, position);
                t.loadFields(this, version);
                res[i] = t;
            }
            if (readByte() == 0)
            {
                QueryTruncated = true;
                StreamingManager.RaiseError();
            }
            return res;
        }
    }

    /// <summary>
    /// Reads a list written by CustomWriter.ToStream one record at a time and releases the stream
    /// when the last one is read.
    /// </summary>
    public class StreamingQueryReader<T> : IEnumerable<T> where T : class, TorlatecStreamableEntity, new()
    {
        readonly StreamingManagerReuse ms;

        public StreamingQueryReader(StreamingManagerReuse ms) { this.ms = ms; }

        public IEnumerator<T> GetEnumerator()
        {
            uint num = ms.readUInt32();
            bool mixed = ms.readByte() > 0;
            int classId = 0, version = 0;
            for (int i = 0; i < num; i++)
            {
                if (i == 0 || mixed)
                {
                    classId = (int)ms.readNum();
                    version = (int)ms.readNum();
                    if (version <= 0)
                        VersionException.Exit(typeof(T), version);
                }
                var t = new T();
                if (!CustomReader.ClassIdOk(t, classId))
                    throw IdException.Raise(classId, t, version, i + 1, ms.position);
                t.loadFields(ms, version);
                yield return t;
            }
            ms.Release();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
