/*
 * Holds a pooled buffer that serializes Torlatec entities to bytes and reads them back, plus
 * static helpers for the wire formats these records use. StreamingManagerReuse instances come from
 * one static pool through the Create overloads, which reset state and size or attach the buffer.
 * The buffer is then filled by writing, Fill or Append; SwapFromWriteToRead rewinds it for
 * reading, and Release hands it back. StreamingManager carries per-message fields and static
 * routines that clone or copy entities by streaming them out and back in, decode entity arrays
 * from byte arrays, and use compact encodings for money, doubles, short ids, dates, guids and
 * length-prefixed byte blocks. Init must run before any Create, because ObjectList stays null
 * until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Torlatec.Common;
using System.Runtime.CompilerServices;
using Torlatec.Common.Utility;

namespace Torlatec.Common
{
    /// <summary>
    /// Pooled form of StreamingManager: callers get instances from the Create overloads and return
    /// them with Release, instead of constructing them directly.
    /// </summary>
    public class StreamingManagerReuse : StreamingManager, IReuseClass<StreamingManagerReuse>
    {
        /// <summary>
        /// Member required by IReuseClass; nothing in this class reads or writes it.
        /// </summary>
        public UniLinkedListNode<StreamingManagerReuse> node { get; set; }

        /// <summary>
        /// The single pool shared by every instance, assigned only by Init.
        /// </summary>
        static ReuseObject<StreamingManagerReuse> ObjectList;

        internal static void Init()
        {
            // Repeated Init calls keep the existing pool, so only the first call creates it.
            if (ObjectList == null)
            {
                ObjectList = new ReuseObject<StreamingManagerReuse>(false, true);
            }
        }

        public StreamingManagerReuse() : base() { }

        public void Release()
        {
            ObjectList.Release(this, false);
        }

        public static int Count
        {
            get { return ObjectList.CountDisposed; }
        }

        /// <summary>
        /// The overloads without arguments leave CompanyId and Capacity at 0.
        /// </summary>
        public static StreamingManagerReuse Create()
        {
            return ObjectList.Create().init(0, 0);
        }

        public static StreamingManagerReuse Create(int CompanyId)
        {
            return ObjectList.Create().init(CompanyId, 0);
        }

        public static StreamingManagerReuse Create(int CompanyId, int Capacity)
        {
            return ObjectList.Create().init(CompanyId, Capacity);
        }

        public static StreamingManagerReuse Create(int CompanyId, int Capacity, byte[] useBuffer)
        {
            // When a caller array is given, capacity -1 makes init skip AllocateBuffer. The array
            // is then assigned as buf and its full length becomes the stream length, so a 100-byte
            // array yields a 100-byte stream with no extra room after the data.
            var obj = ObjectList.Create().init(CompanyId, useBuffer != null ? -1 : Capacity);
            if (useBuffer != null)
            {
                obj.buf = useBuffer;
                obj.setLength(useBuffer.Length);
            }
            return obj;
        }

        /// <summary>
        /// Sets the company, puts the two API versions back to their defaults after Clear zeroed
        /// them, resets the stream and allocates only for a capacity of zero or more. It returns
        /// this so that each Create can chain onto the pooled object.
        /// </summary>
        private StreamingManagerReuse init(int CompanyId, int Capacity)
        {
            _CompanyId = CompanyId;
            ClientAPIVersion = 94;
            ApiMethodVersion = 255;
            Reset();
            if (Capacity >= 0)
                AllocateBuffer(Capacity);
            return this;
        }

        #region create

        /// <summary>
        /// Copies length bytes of buf, starting at offset, into the stream and leaves the stream
        /// rewound for reading.
        /// </summary>
        internal void Fill(byte[] buf, int offset, int length)
        {
            // LengthOfBuffer is the copied length, and the bytes written start at position 0.
            // setLength then uses that same length.
            LengthOfBuffer = length;
            write(buf, offset, length);
            // This appends 16 bytes through FillEmpty after the data, which is why the byte-array
            // Create overloads request length + 16 of capacity.
            SwapFromWriteToRead();
            setLength((int)LengthOfBuffer);
        }

        /// <summary>
        /// Decrypts buf into this buffer at offset without moving the read cursor. With offset 10
        /// and a 50-byte buf, the data length becomes 60, room for 76 bytes is secured, and the 16
        /// bytes after the data, at 60..75, are filled through FillEmpty.
        /// </summary>
        public void AppendDecrypt(byte[] buf, int offset, long EncryptionKey)
        {
            LengthOfBuffer = offset + buf.Length;
            int curPos = position;
            // The buffer must hold the data plus the 16 trailing bytes before Decrypt writes into
            // GetBuffer() directly.
            SecureSize(buf.Length + offset + 16);
            Encryption.Decrypt(buf, GetBuffer(), offset, EncryptionKey);
            SetPosition(LengthOfBuffer);
            FillEmpty(16);
            // Restoring curPos keeps an ongoing read undisturbed by the appended bytes.
            SetPosition(curPos);
            setLength((int)LengthOfBuffer);
        }

        /// <summary>
        /// Copies the first bufLenght bytes of buf into this stream at offset, then places 16 bytes
        /// through FillEmpty after them and sets the length to offset + bufLenght. For example,
        /// offset 20 with 30 bytes gives length 50. The cursor goes back to where it was.
        /// </summary>
        public void Append(byte[] buf, int bufLenght, int offset)
        {
            LengthOfBuffer = offset + bufLenght;
            int curPos = position;
            SetPosition(offset);
            write(buf, 0, bufLenght);
            FillEmpty(16);
            SetPosition(curPos);
            setLength((int)LengthOfBuffer);
        }

        /// <summary>
        /// Turns a written stream into a readable one and returns the number of bytes written. When
        /// nothing was written it returns 0 and leaves the position and length as they were. In
        /// both cases the two client parameters are cleared.
        /// </summary>
        public int SwapFromWriteToRead()
        {
            clientParm = null;
            clientParm2 = null;
            int size = position;
            if (size > 0)
            {
                FillEmpty(16);
                // The length is set to the written size, so the 16 bytes placed by FillEmpty fall
                // outside the readable data.
                setLength(size);
                SetPosition(0);
                return size;
            }
            return 0;
        }

        /// <summary>
        /// Releases the buffer and resets every per-message field, including ClientAPIVersion and
        /// the company, to its empty value.
        /// </summary>
        public void Clear()
        {
            WorkingCs = null;
            ReleaseBuffer();
            ownerObject = null;
            LengthOfBuffer = 0;
            NoCompression = false;
            Err = ErrorCodes.Succes;
            MessageNumber = 0;
            LogCount = 0;
            ConnectionId = 0;
            StartPos = 0;
            InternalUse = false;
            AssumeMaxCapazity = 0;
            AcceptKeyErrors = false;
            HasKeyErrors = false;
            ClientAPIVersion = 0;
            _CompanyId = 0;
            UpdateInto = null;
            BeforeRec = null;
            clientParm = null;
            clientParm2 = null;
            TableCache = null;
            UnpackParm = null;
            UserValues = null;
            i1 = 0;
            r1 = 0;
            type = null;
            d1 = DateTime.MinValue;
        }

        /// <summary>
        /// The bytes are copied out before Release, because ToByteArray reads from the pooled
        /// buffer. The returned array starts with offset zero bytes.
        /// </summary>
        public byte[] ToByteArrayAndExit(byte offset)
        {
            var data = ToByteArray(offset);
            Release();
            return data;
        }

        public byte[] ToByteArrayAndExit()
        {
            return ToByteArrayAndExit(0);
        }

        /// <summary>
        /// Writes the ok flag, copies the stream out and releases it. It then stores count
        /// little-endian in the first four bytes of the result, overwriting the first four written
        /// bytes, so the writer must have left room for them there. For example, count 258 gives 2,
        /// 1, 0, 0.
        /// </summary>
        public byte[] ToByteArrayAndExit(int count, bool ok)
        {
            write(ok);
            var data = ToByteArray(0);
            Release();
            data[0] = (byte)count;
            data[1] = (byte)(count >> 8);
            data[2] = (byte)(count >> 16);
            data[3] = (byte)(count >> 24);
            return data;
        }

        /// <summary>
        /// These overloads copy the given bytes and size the buffer at 16 bytes past the data, so
        /// that Fill can append its trailing bytes.
        /// </summary>
        public static StreamingManagerReuse Create(byte[] buf)
        {
            return Create(buf, 0, buf.Length);
        }

        public static StreamingManagerReuse Create(byte[] buf, int CompanyId)
        {
            var ret = Create(CompanyId, buf.Length + 16);
            ret.Fill(buf, 0, buf.Length);
            return ret;
        }

        public static StreamingManagerReuse Create(byte[] buf, int offset, int length)
        {
            var ret = Create(0, length + 16);
            ret.Fill(buf, offset, length);
            return ret;
        }

        /// <summary>
        /// Only the st.Length bytes starting at st's buffer offset are copied.
        /// </summary>
        public static StreamingManagerReuse Create(Unistream st, int CompanyId)
        {
            var ret = Create(CompanyId, (int)st.Length + 16);
            ret.Fill(st.GetBuffer(), st.GetBufferOffset(), (int)st.Length);
            return ret;
        }

        #endregion
    }

    /// <summary>
    /// One object serves as both writer and reader over the same buffer; WriteStream and ReadStream
    /// only return this, typed for each role.
    /// </summary>
    public class StreamingManager : CustomWriter
    {
        public long Rights, CallCounter, key;
        public int MessageNumber, n1, LogCount, ConnectionId, StartPos;
        public byte CallType;
        public string logArg;
        public int logArgId;
        public bool NoCompression, _doDispose;
        public ErrorCodes Err;
        /// <summary>
        /// Raised by RaiseError; ToArray raises it when a decoded array ends with a zero trailer
        /// byte.
        /// </summary>
        public static event OnMellezaStreamingError MellezaStreamingError;
        public object ownerObject;
        public StreamingManagerReuse WorkingCs;

        /// <summary>
        /// Number of valid data bytes; GetRemainingSize and GetRemainingBuffer measure against it
        /// rather than against the buffer capacity.
        /// </summary>
        protected internal int LengthOfBuffer;
        public CustomWriter WriteStream
        {
            get { return this; }
        }

        public CustomReader ReadStream
        {
            get { return this; }
        }

        protected StreamingManager() : base() { }

        /// <summary>
        /// Records the current position in StartPos, for the caller to read back later.
        /// </summary>
        public void MarkStart()
        {
            StartPos = position;
        }

        internal static void RaiseError()
        {
            MellezaStreamingError?.Invoke();
        }

        public void DisposeBuf()
        {
            ReleaseBuffer();
        }

        /// <summary>
        /// Creates an empty object of the same runtime type through its parameterless constructor,
        /// then fills it by streaming obj out and back in.
        /// </summary>
        public static TorlatecBaseEntity Clone(TorlatecBaseEntity obj)
        {
            return Copy(obj, (TorlatecBaseEntity)Activator.CreateInstance(obj.GetType()));
        }

        /// <summary>
        /// A null source returns null and leaves to untouched. Otherwise the copy runs under the
        /// source's CompanyId.
        /// </summary>
        public static TorlatecBaseEntity Copy(TorlatecBaseEntity from, TorlatecBaseEntity to)
        {
            if (from == null)
                return null;
            Copy(from.CompanyId, from, to);
            return to;
        }

        /// <summary>
        /// Round-trips from through a temporary pooled stream: write, rewind, then read into to.
        /// Mismatched class ids are passed to IdException.Raise before any streaming. InternalUse
        /// is set on the stream before the write.
        /// </summary>
        public static void Copy(int CompanyId, TorlatecStreamableEntity from, TorlatecStreamableEntity to)
        {
            if (from.ClassId() != to.ClassId())
                IdException.Raise(from.ClassId(), to, -1, 1, 0);

            var buf = StreamingManagerReuse.Create(CompanyId);
            buf.InternalUse = true;
            buf.ToStream(from);
            buf.SwapFromWriteToRead();
            buf.ToObject(to);
            buf.Release();
        }

        /// <summary>
        /// An empty sequence gives an empty array. Otherwise the whole list is written under the
        /// first item's CompanyId and read back with CreateNewRecords true, so the result holds new
        /// objects and the source items are not overwritten.
        /// </summary>
        public static TorlatecBaseEntity[] Clone(IEnumerable<TorlatecBaseEntity> lst)
        {
            var first = lst.FirstOrDefault();
            if (first == null)
                return new TorlatecBaseEntity[0];
            var buf = StreamingManagerReuse.Create(first.CompanyId);
            buf.InternalUse = true;
            buf.ToStream(lst, true);
            buf.SwapFromWriteToRead();
            var ret = buf.ToArray(lst, true);
            buf.Release();
            return ret;
        }

        /// <summary>
        /// Attaches buf directly, without copying or trailing room. A null buffer, or one of 0 or 1
        /// bytes, yields a default instance instead.
        /// </summary>
        public static TorlatecStreamableEntity CreateClass(Type objectType, byte[] buf, int ClientAPIVersion, int CompanyId)
        {
            if ((buf != null) && (buf.Length > 1))
            {
                var streamBuf = StreamingManagerReuse.Create(CompanyId, 0, buf);
                streamBuf.ClientAPIVersion = ClientAPIVersion;
                var ret = streamBuf.ToObject(objectType);
                streamBuf.Release();
                return ret;
            }
            return (TorlatecStreamableEntity)Activator.CreateInstance(objectType);
        }

        /// <summary>
        /// Unlike the overload above, this one copies buf with 16 bytes of trailing room and uses
        /// company 0.
        /// </summary>
        public static TorlatecStreamableEntity CreateClass(Type objectType, byte[] buf, int ClientAPIVersion)
        {
            if ((buf != null) && (buf.Length > 1))
            {
                var streamBuf = StreamingManagerReuse.Create(buf);
                streamBuf.ClientAPIVersion = ClientAPIVersion;
                var ret = streamBuf.ToObject(objectType);
                streamBuf.Release();
                return ret;
            }
            return (TorlatecStreamableEntity)Activator.CreateInstance(objectType);
        }

        /// <summary>
        /// Decodes the bytes from offset to the end of buf from a padded copy, with the caller's
        /// company and client parameter applied before reading.
        /// </summary>
        public static TorlatecStreamableEntity[] ToArray(Type objectType, byte[] buf, int offset, int ClientAPIVersion, int CompanyId, object ClientParm)
        {
            var streamBuf = StreamingManagerReuse.Create(buf, offset, buf.Length - offset);
            streamBuf.ClientAPIVersion = ClientAPIVersion;
            streamBuf._CompanyId = CompanyId;
            streamBuf.clientParm = ClientParm;
            var ret = streamBuf.ToArray(objectType);
            streamBuf.Release();
            return ret;
        }

        /// <summary>
        /// The first attempt reads straight from the caller's array, which has no room after the
        /// data. If that throws IndexOutOfRangeException, the read is retried once on a copy, which
        /// Create(buf, CompanyId) sizes 16 bytes larger and pads through Fill. Other exceptions,
        /// and any failure on the retry, propagate to the caller.
        /// </summary>
        public static TorlatecStreamableEntity[] ToArray(Type objectType, byte[] buf, int ClientAPIVersion, int CompanyId)
        {
            if ((buf != null) && (buf.Length > 1))
            {
                var streamBuf = StreamingManagerReuse.Create(CompanyId, 0, buf);
                streamBuf.ClientAPIVersion = ClientAPIVersion;
                try
                {
                    var arr1 = streamBuf.ToArray(objectType);
                    streamBuf.Release();
                    return arr1;
                }
                catch (IndexOutOfRangeException)
                {
                    streamBuf.Release();
                }
                streamBuf = StreamingManagerReuse.Create(buf, CompanyId);
                streamBuf.ClientAPIVersion = ClientAPIVersion;
                var arr2 = streamBuf.ToArray(objectType);
                streamBuf.Release();
                return arr2;
            }
            // For a missing or 1-byte buffer it returns an empty array of objectType; the cast
            // requires objectType to derive from TorlatecStreamableEntity.
            return (TorlatecStreamableEntity[])Array.CreateInstance(objectType, 0);
        }

        /// <summary>
        /// The items of typelist serve as templates and are loaded in place, because
        /// CreateNewRecords is false.
        /// </summary>
        public static TorlatecBaseEntity[] ToArray(IEnumerable<TorlatecBaseEntity> typelist, byte[] buf, int ClientAPIVersion, int CompanyId)
        {
            if ((buf != null) && (buf.Length > 1))
            {
                var streamBuf = StreamingManagerReuse.Create(CompanyId, 0, buf);
                streamBuf.ClientAPIVersion = ClientAPIVersion;
                streamBuf._CompanyId = CompanyId;
                var ret = streamBuf.ToArray(typelist, false);
                streamBuf.Release();
                return ret;
            }
            // The empty result keeps the element type of the first template when there is one.
            var first = typelist.FirstOrDefault();
            if (first != null)
                return (TorlatecBaseEntity[])Array.CreateInstance(first.GetType(), 0);
            return new TorlatecBaseEntity[0];
        }

        /// <summary>
        /// Equals the current position, so it reports the written size only while the stream is
        /// still being written.
        /// </summary>
        public long WrittenBufSize { get { return position; } }

        /// <summary>
        /// Returns the manager still in write mode and not released; the caller owns it. LogCount
        /// keeps the value returned by the instance ToStream.
        /// </summary>
        public static StreamingManagerReuse ToStream(IEnumerable<TorlatecStreamableEntity> lst, int ClientAPIVersion, int CompanyId)
        {
            var manager = StreamingManagerReuse.Create(CompanyId);
            manager.ClientAPIVersion = ClientAPIVersion;
            manager.LogCount = manager.ToStream(lst, false);
            return manager;
        }

        /// <summary>
        /// The cast works for reference types whose sequence is covariant to
        /// IEnumerable&lt;TorlatecStreamableEntity&gt;; any other T throws InvalidCastException.
        /// </summary>
        public static StreamingManagerReuse ToStream<T>(IEnumerable<T> lst, int ClientAPIVersion, int CompanyId)
        {
            var manager = StreamingManagerReuse.Create(CompanyId);
            manager.ClientAPIVersion = ClientAPIVersion;
            manager.LogCount = manager.ToStream((IEnumerable<TorlatecStreamableEntity>)lst, false);
            return manager;
        }

        /// <summary>
        /// Reads a 32-bit record count, a flag byte, the records, then one trailer byte. Each
        /// record is loaded into the next template from typelist, or into a new object once the
        /// templates run out. The class id and version header comes before the records and is
        /// parsed with readNum.
        /// </summary>
        TorlatecBaseEntity[] ToArray(IEnumerable<TorlatecBaseEntity> typelist, bool CreateNewRecords)
        {
            QueryTruncated = false;
            uint num = readUInt32();
            bool same = readByte() > 0;
            TorlatecBaseEntity[] res = null;

            if (num != 0)
            {
                var e = typelist.GetEnumerator();
                Type lastClassType = null;
                bool first = true;
                int lastClassId = -2;
                int Version = -2;

                for (uint i = 0; i < num; i++)
                {
                    var hasNext = e.MoveNext();
                    TorlatecBaseEntity t;
                    if (hasNext) t = e.Current;
                    else t = (TorlatecBaseEntity)Activator.CreateInstance(lastClassType);
                    if (first)
                    {
                        if (i == 0)
                        {
                            // After the first record, a zero flag byte ends header reading, so one
                            // class id and version apply to every record. A nonzero flag keeps
                            // first true, and each record then reads its own header.
                            first = same;
                            // A company set beforehand wins; otherwise the first template's
                            // company is used.
                            if (_CompanyId == 0)
                                _CompanyId = t.CompanyId;
                        }

                        lastClassId = (int)readNum();
                        Version = (int)readNum();

                        if (hasNext)
                        {
                            lastClassType = t.GetType();
                            // The typed array is created only when the records are mixed.
                            // Shared-class results fall back to a plain TorlatecBaseEntity array
                            // below.
                            if ((res == null) && (!same))
                                res = (TorlatecBaseEntity[])Array.CreateInstance(lastClassType, (int)num);
                        }
                        // A version of zero or less is handed to VersionException.Exit before any
                        // fields are loaded.
                        if (Version <= 0)
                            VersionException.Exit(lastClassType, Version);
                        if (res == null)
                            res = new TorlatecBaseEntity[num];
                    }

                    // Records whose class id fails ClassIdOk throw, giving the 1-based record
                    // number and the current stream position.
                    if (ClassIdOk(t, lastClassId))
                    {
                        if (CreateNewRecords)
                            t = (TorlatecBaseEntity)Activator.CreateInstance(lastClassType);
                        t.loadFields(this, Version);
                        res[i] = t;
                    }
                    else
                        throw IdException.Raise(lastClassId, t, Version, (int)(i + 1), position);
                }
            }

            if (res == null)
                res = new TorlatecBaseEntity[0];
            // A zero trailer byte marks the result as truncated and fires MellezaStreamingError,
            // but the records read so far are still returned.
            if (readByte() == 0)
            {
                QueryTruncated = true;
                RaiseError();
            }

            return res;
        }

        /// <summary>
        /// Copies the written bytes, from 0 to position, into an array with offset leading zero
        /// bytes. With position 1000 and offset 4, the data lands at 4..1003. From 85000 bytes, the
        /// .NET large object heap size, a pooled array is tried first and may be longer than
        /// needed, so callers cannot rely on its Length. The cursor is rewound to 0 for the copy.
        /// </summary>
        public byte[] ToByteArray(int offset)
        {
            int size = position;
            int allocSize = size + offset;
            byte[] buf;

            if (allocSize >= 85000)
            {
                buf = ReuseBuffer.Get(allocSize, ShiftMatch);
                if (buf != null)
                {
                    // Pooled arrays can hold earlier data, so the tail past the result and the
                    // leading offset bytes are zeroed.
                    if (buf.Length > allocSize)
                        Array.Clear(buf, allocSize, buf.Length - allocSize);
                    // Counts i down from offset - 1 to 0, zeroing the leading bytes.
                    for (int i = offset; --i >= 0;)
                        buf[i] = 0;
                }
                else if (allocSize > 150 * 1048576)
                    return null;
            }
            else
                buf = null;

            if (buf == null)
                buf = new byte[allocSize];
            SetPosition(0);
            read(buf, offset, size);
            return buf;
        }

        /// <summary>
        /// The setter changes only the field; it does not call setLength.
        /// </summary>
        public int ReadBufferSize
        {
            get { return LengthOfBuffer; }
            set { LengthOfBuffer = value; }
        }

        /// <summary>
        /// Negative when the cursor has moved past LengthOfBuffer.
        /// </summary>
        public int GetRemainingSize()
        {
            return LengthOfBuffer - position;
        }

        /// <summary>
        /// Copies everything from the cursor to LengthOfBuffer into a new array, or returns null
        /// when the cursor is past the end. The array can be longer than the data, so the size must
        /// be taken from GetRemainingSize before the call.
        /// </summary>
        public byte[] GetRemainingBuffer()
        {
            var size = LengthOfBuffer - position;
            if (size >= 0)
            {
                var buf = GetRemainingSize();
                byte[] arr;
                // Small remainders get an exact array with 8 spare bytes. Larger ones try a pooled
                // array of at least 85000 bytes.
                if (buf < 200)
                    arr = new byte[buf + 8];
                else
                {
                    // Up to 16 bytes are cleared, starting at the data size rounded down to a
                    // multiple of 8. For a remainder of 1003 bytes, clearing starts at 1000.
                    arr = ReuseBuffer.Get(Math.Max(buf, 85000), 3);
                    if (arr != null)
                        Array.Clear(arr, buf & ~7, Math.Min(16, arr.Length - buf));
                    else
                        arr = new byte[buf + 8];
                }
                read(arr, 0, buf);
                return arr;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SkipIdent()
        {
            // 16 bytes is the width that both Guid writers produce.
            Skip(16);
        }

        /// <summary>
        /// Stores cents as an integer. Nudging by 0.1 away from zero before truncation absorbs
        /// binary error: 1.15 * 100 is 114.99999999999999, plus 0.1 truncates to 115. Zero is
        /// stored as a single zero byte.
        /// </summary>
        public static void writeMoney(double val, CustomWriter m)
        {
            if (val == 0)
                m.writeByte0();
            else if (val > 0)
                m.writeNum((long)(val * 100 + 0.1));
            else
                m.writeNum((long)(val * 100 - 0.1));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double readMoney(CustomReader m)
        {
            return (double)m.readNum() / 100.0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void writeNum(long val, CustomWriter m)
        {
            m.writeNum(val);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long readNum(CustomReader m)
        {
            return m.readNum();
        }

        /// <summary>
        /// Always 16 bytes. The nullable form fills 16 bytes through FillEmpty for null, so readers
        /// can skip a fixed width either way.
        /// </summary>
        public static void write(Guid val, CustomWriter m)
        {
            m.write(val.ToByteArray(), 0, 16);
        }

        public static void write(Guid? val, CustomWriter m)
        {
            if (val.HasValue)
                m.write(val.Value.ToByteArray(), 0, 16);
            else
                m.FillEmpty(16);
        }

        /// <summary>
        /// A length prefix from writeNum followed by the bytes. Null and empty arrays both become a
        /// single zero byte, which readBytes returns as null.
        /// </summary>
        public static void writeBytes(byte[] buf, Unistream m)
        {
            if (buf != null)
            {
                int len = buf.Length;
                if (len > 0)
                {
                    m.writeNum(len);
                    m.write(buf, 0, len);
                    return;
                }
            }
            m.writeByte0();
        }

        /// <summary>
        /// Copies the first length bytes of from's underlying buffer, starting at index 0.
        /// </summary>
        public static void writeBytes(Unistream from, Unistream m)
        {
            int len = from.length;
            if (len > 0)
            {
                m.writeNum(len);
                m.write(from.GetBuffer(), 0, len);
            }
            else
                m.writeByte0();
        }

        /// <summary>
        /// Lengths of zero or less return null. Lengths of 300 MiB or more set eof and return null
        /// without consuming the payload.
        /// </summary>
        public static byte[] readBytes(Unistream m)
        {
            long len = m.readNum();
            if (len <= 0)
                return null;
            if (len < 300 * 1048576)
                return m.readBytes((int)len);
            m.eof = true;
            return null;
        }

        /// <summary>
        /// Copies the block into a new pooled UnistreamReuse, rewound to 0; the caller owns the
        /// result.
        /// </summary>
        public static UnistreamReuse readStream(Unistream m)
        {
            long len = m.readNum();
            if (len <= 0)
                return null;
            if (len < 300 * 1048576)
            {
                var res = UnistreamReuse.Create((int)len);
                m.CopyTo(res, (int)len);
                res.SetPosition(0);
                return res;
            }
            m.eof = true;
            return null;
        }

        /// <summary>
        /// These readers share readBytes' limits but return a view or reader produced by the source
        /// stream rather than a copied array.
        /// </summary>
        public static Unistream readMemory(Unistream m)
        {
            int len = (int)m.readNum();
            if (len <= 0)
                return null;
            if (len < 300 * 1048576)
                return m.GetStream(len);
            m.eof = true;
            return null;
        }

        public static CustomReader readCustomReader(Unistream m)
        {
            int len = (int)m.readNum();
            if (len <= 0)
                return null;
            if (len < 300 * 1048576)
                return m.GetStreamReader(len);
            m.eof = true;
            return null;
        }

        public static MemoryStream readMemoryStream(Unistream m)
        {
            long len = m.readNum();
            if (len <= 0)
                return null;
            if (len < 300 * 1048576)
                return m.GetMemoryStream((int)len);
            m.eof = true;
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string readString(CustomReader r, int MaxLength)
        {
            return r.readString(MaxLength);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string readString(CustomReader r)
        {
            return r.readString();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void writeString(string s, CustomWriter w)
        {
            w.write(s);
        }

        /// <summary>
        /// Any nonzero byte reads as true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool readBoolean(CustomReader m)
        {
            return m.readByte() > 0;
        }

        /// <summary>
        /// Write the value as a 7-bit encoded integer.
        /// </summary>
        /// <param name="value">Value to write</param>
        /// <param name="w">Stream to write to</param>
        public static void Write7BitEncodedInt(int value, CustomWriter w)
        {
            // Emits 7 bits per byte, low group first, with the high bit set on every byte except
            // the last. For example, 300 becomes 172 then 2. Negative values go through uint and
            // therefore take five bytes.
            uint num = (uint)value;
            while (num >= 0x80)
            {
                w.writeByte((byte)(num | 0x80));
                num >>= 7;
            }
            w.writeByte((byte)num);
        }

        public static bool equal(string s1, string s2)
        {
            if (s1 == null)
                return s2 == null;
            if (s2 == null)
                return false;
            return s1 == s2;
        }

        /// <summary>
        /// Two nulls are equal; one null, or a length difference, is not. Otherwise the bytes are
        /// compared one by one through pinned pointers.
        /// </summary>
        public unsafe static bool equal(byte[] s1, byte[] s2)
        {
            if (s1 == null && s2 == null)
                return true;
            if (s1 == null && s2 != null || s1 != null && s2 == null || s1.Length != s2.Length)
                return false;
            int len = s1.Length;
            fixed (byte* p1 = s1, p2 = s2)
            {
                for (int i = 0; i < len; i++)
                {
                    if (p1[i] != p2[i])
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares length bytes, starting at each stream's own buffer offset.
        /// </summary>
        public unsafe static bool equal(Unistream s1, Unistream s2)
        {
            if (s1 == null && s2 == null)
                return true;
            if (s1 == null && s2 != null || s1 != null && s2 == null || s1.length != s2.length)
                return false;
            int len = s1.length;
            var b1 = s1.GetBuffer();
            var o1 = s1.GetBufferOffset();
            var b2 = s2.GetBuffer();
            var o2 = s2.GetBufferOffset();

            fixed (byte* p1 = &b1[o1], p2 = &b2[o2])
            {
                for (int i = 0; i < len; i++)
                {
                    if (p1[i] != p2[i])
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Null writes a 32-bit zero, the same width that readSmallDateTime reads with readUInt32.
        /// </summary>
        public static void writeSmallDateTime(DateTime? d, CustomWriter w)
        {
            if (d != null)
                w.write(SmallDateTime.Pack(d.Value));
            else
                w.write((uint)0);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void writeSmallDateTime(DateTime d, CustomWriter w)
        {
            w.write(SmallDateTime.Pack(d));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTime readSmallDateTime(CustomReader r)
        {
            return SmallDateTime.Unpack(r.readUInt32());
        }

        /// <summary>
        /// A zero first byte means no date and consumes only that byte. Otherwise the first byte is
        /// the low half and the second the high half of the packed Int16.
        /// </summary>
        public static DateTime readSmallDate(Unistream m)
        {
            int fb = m.readByte();
            if (fb == 0)
                return DateTime.MinValue;
            int sb = m.readByte();
            sb <<= 8;
            return SmallDate.Unpack((Int16)(fb + sb));
        }

        /// <summary>
        /// Same layout as readSmallDate, but it returns the raw packed value and 0 for no date.
        /// </summary>
        public static Int16 readSmallDateInt(CustomReader m)
        {
            int fb = m.readByte();
            if (fb == 0)
                return 0;
            int sb = m.readByte();
            sb <<= 8;
            return (Int16)(fb + sb);
        }

        /// <summary>
        /// Both null and a date that packs to 0 write the single zero byte that readSmallDateNull
        /// turns into null.
        /// </summary>
        public static void writeSmallDateNull(DateTime? d, CustomWriter m)
        {
            if (d == null)
                m.writeByte0();
            else
            {
                var val = SmallDate.Pack(d.Value);
                if (val == 0)
                    m.writeByte0();
                else
                    m.write(val);
            }
        }

        public static DateTime? readSmallDateNull(CustomReader m)
        {
            int fb = m.readByte();
            if (fb == 0)
                return null;
            int sb = m.readByte();
            sb <<= 8;
            return SmallDate.Unpack((Int16)(fb + sb));
        }

        public static void writeShortId(Int16 val, CustomWriter m)
        {
            // 0..127 fit in one byte, read back directly because readShortId treats any first byte
            // up to 127 as the value.
            if (val <= 127 && val >= 0)
                m.writeByte((byte)val);
            else if (val < 0)
            {
                // Negative values are a 255 marker followed by the magnitude. -32768 has no
                // positive Int16 counterpart, so it is written as 32767 and reads back as -32511.
                m.writeByte(255);
                if (val > -32768)
                    writeShortId((Int16)(-val), m);
                else
                    writeShortId(32767, m);
            }
            else
            {
                // Values 128..32767 use two bytes: first byte is (val >> 8) + 128, clamped to 254
                // so it never collides with the 255 negative marker. Example: 300 gives 129, 44.
                // The format has no room above 32511, so 32512..32767 read back 256 lower.
                var msb = (val >> 8) + 128;
                m.writeByte(msb < 255 ? (byte)msb : (byte)254);
                m.writeByte((byte)val);
            }
        }

        /// <summary>
        /// A first byte of 255 means negate the id that follows. For example, -5 is written as 255,
        /// 5 and read back as -(5). Any other first byte above 127 starts a two-byte value, with
        /// the high part taken as the first byte minus 128.
        /// </summary>
        public static Int16 readShortId(CustomReader m)
        {
            int fb = m.readByte();
            if (fb <= 127)
                return (Int16)fb;
            if (fb == 255)
                return (Int16)(-readShortId(m));
            int sb = m.readByte();
            return (Int16)(sb + ((fb - 128) << 8));
        }

        /// <summary>
        /// A null value counts as 0 and so has no decimals.
        /// </summary>
        public static bool HasDecimals(double val)
        {
            return val != Math.Floor(val);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasDecimals(double? val)
        {
            return HasDecimals(val.GetValueOrDefault());
        }

        /// <summary>
        /// Null writes the same single byte as 0.0, so it reads back as 0.0 rather than null.
        /// </summary>
        public static void writeDouble(double? d, CustomWriter w)
        {
            if (d == null)
                w.writeByte0();
            else
                writeDouble((double)d, w);
        }

        /// <summary>
        /// Writes a tag byte. Tag 0, 1 or 2 alone stands for 0, 1 or -1; tag 3 is followed by a
        /// whole number, tag 4 by cents through writeMoney, and tag 5 by the raw double. For
        /// example, 2.5 * 100 is exactly 250, so it is written as tag 4 then 250, while 1.15 * 100
        /// is not whole and is written as tag 5.
        /// </summary>
        public static void writeDouble(double d, CustomWriter m)
        {
            double pos;

            if (d < 0)
            {
                if (d == -1.0d)
                {
                    m.writeByte(2);  // -1
                    return;
                }
                else
                    pos = -d;
            }
            else
            {
                if (d == 0)
                {
                    m.writeByte0();
                    return;
                }
                else if (d == 1.0d)
                {
                    m.writeByte(1);
                    return;
                }
                else
                    pos = d;
            }

            // pos is the magnitude, but the sign comes back because d itself is what gets written.
            if (pos == Math.Floor(pos))
            {
                m.writeByte(3);
                m.writeNum(NumberConvert.ToLong(d));
            }
            else
            {
                pos *= 100;
                if (pos == Math.Floor(pos))
                {
                    m.writeByte(4);
                    writeMoney(d, m);
                }
                else
                {
                    m.writeByte(5);
                    m.write(d);
                }
            }
        }

        /// <summary>
        /// Reverses writeDouble. Any tag above 4 is read as a raw double, and a tag 3 whole number
        /// is widened from long.
        /// </summary>
        public static double readDouble(CustomReader r)
        {
            int typeD = r.readByte();

            switch (typeD)
            {
                case 0: /* number 0 */
                    return 0.0d;
                case 1: /* number 1 */
                    return 1.0d;
                case 2: /* number -1 */
                    return -1.0d;
                case 3: /* number is integer */
                    return r.readNum();
                case 4: /* number is money */
                    return readMoney(r);
                default: /* number is a rare double with decimals */
                    return r.readDouble();
            }
        }
    }
}
