/*
 * Describes a company's number series, with its key, name, prefix, value range and next value, and
 * with six booleans packed into one flag byte. It streams only in version 2 form. The filter class
 * keeps only cached series whose key-generation bit matches the requested value. Loading looks up
 * the cached record with the same row number so that the string reads get its values as a base.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class NumberSerieSQLCacheFilter : SQLCacheFilter
    {
        private readonly bool GenerateKey;

        public NumberSerieSQLCacheFilter(SQLCache cache, bool GenerateKey) : base(cache)
        {
            this.GenerateKey = GenerateKey;
        }

        /// <summary>
        /// Casts without a check, so the cache must hold only NumberSerie records.
        /// </summary>
        public override bool IsValid(object rec)
        {
            return ((NumberSerie)rec)._GenerateKey == GenerateKey;
        }
    }
    public class NumberSerie : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 41;
        int _CompanyId;
        short _RowNo;
        public string _Serie;
        public string _Name;
        public byte _Flags;
        public byte _Length; // use byteNull = 0 as null
        public int _FirstValue;
        public int _Next;
        public int _LastValue;
        public string _Prefix;
        public bool _IsInvoice;

        /// <summary>
        /// Row numbers are stored as short, so a RowId outside 16-bit range is truncated, e.g.
        /// 40000 becomes -25536.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Serie; } set { _Serie = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Serie"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// Each flag property reads or sets one bit of _Flags: 1 blocked, 2 manual, 4 continuous, 8
        /// keep aborted numbers, 16 in use, 32 generate key; bit 128 is used only in the stream,
        /// for _IsInvoice.
        /// </summary>
        public bool _Blocked { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _Manual { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _Continuous { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool _KeepAbortedNumbers { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        public bool _InUse { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
        public bool _GenerateKey { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }

        public Type BaseEntityType()
        {
            return typeof(NumberSerie);
        }

        /// <summary>
        /// When either series has a nonzero row number they compare by row number; two series that
        /// both have row 0 compare by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as NumberSerie;
            if (o != null && (o._RowNo != 0 || _RowNo != 0))
                return _RowNo == o._RowNo;
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            return 2;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Serie);
            w.write(_Name);
            w.write(_Prefix);
            // _IsInvoice rides in bit 128 of the flag byte, and loadFields strips it back out.
            w.writeByte(_IsInvoice ? (byte)(_Flags | 128) : _Flags);
            w.writeNum(_FirstValue);
            w.writeNum(_LastValue);
            w.writeByte(Streaming.GetValueOrDefault(_Length));
            w.writeNum(_Next);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;

            _RowNo = StreamingManager.readShortId(r);
            // The cached record with the same row number, or this object when none is cached, is
            // passed as the base for each string read, with the limits 20, 30 and 10.
            var org = (NumberSerie)Company.GetRecordFromCache(_CompanyId, typeof(NumberSerie), _RowNo) ?? this;

            _Serie = Streaming.readString(r, org._Serie, 20);
            _Name = Streaming.readString(r, org._Name, 30);
            _Prefix = Streaming.readString(r, org._Prefix, 10);

            _Flags = r.readByte();

            var FirstValue = (int)r.readNum();
            // A first value below 1 is raised to 1, e.g. 0 and -5 both become 1.
            _FirstValue = Math.Max(1, FirstValue);
            _LastValue = (int)r.readNum();

            _Length = Streaming.readByteNull(r);
            _Next = (int)r.readNum();
            if ((_Flags & 128) != 0)
            {
                // Clearing bit 128 leaves only the stored flag bits in _Flags.
                _Flags &= 127;
                _IsInvoice = true;
            }
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }

            // Assigned only while still 0.
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
