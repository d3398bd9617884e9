/*
 * Describes a web page entry: its URL, description and language, a display window from start to
 * end date, show limits, like counts and audience flags. The class is split into two partial
 * parts. One holds the fields and the five flag properties over _Flags; the other holds the
 * streaming methods, the constructor and the id properties. saveFields and loadFields use the same
 * field order, and the company id comes from the reader rather than the stream.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public partial class Webpage : TorlatecBaseEntity
    {
        private int _CompanyId;
        private int _RowId;
        public Language _Language;
        public float _LineNumber;
        public DateTime _StartDate;
        public DateTime _EndDate;
        public int _MaxShow;
        public int _ShowFirstMonth;
        public int _ShowLastMonth;
        public int _Likes;
        public int _NoLikes;
        public string _Description;
        public string _Url;
        private byte _Flags;

        public System.Type BaseEntityType() { return typeof(Webpage); }

        /// <summary>
        /// Bits 1, 2, 4, 8 and 16 of _Flags hold standard, accountant, reseller, distributor and
        /// active. Each setter replaces only its own bit.
        /// </summary>
        public bool _Standard { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _Accountant { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _Reseller { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool _Distributor { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        public bool _Active { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
    }

    public partial class Webpage : TorlatecStreamableEntity
    {
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 360; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            // _LineNumber is written as a float, and loadFields reads it back with readSingle.
            w.write(_LineNumber);
            // Writing _Flags as one byte carries all five flag properties at once.
            w.write(_Flags);
            w.writeSmallDate(_StartDate);
            w.writeSmallDate(_EndDate);
            w.writeNum(_ShowFirstMonth);
            w.writeNum(_ShowLastMonth);
            w.writeNum(_MaxShow);
            w.writeNum(_Likes);
            w.writeNum(_NoLikes);
            w.write(_Url);
            w.write(_Description);
            w.write((byte)_Language);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _RowId = (int)r.readNum();
            _LineNumber = (float)r.readSingle();
            _Flags = r.readByte();
            _StartDate = r.readSmallDate();
            _EndDate = r.readSmallDate();
            _ShowFirstMonth = (short)r.readNum();
            _ShowLastMonth = (short)r.readNum();
            _MaxShow = (short)r.readNum();
            _Likes = (short)r.readNum();
            _NoLikes = (short)r.readNum();
            _Url = r.readString(255);
            _Description = r.readString(100);
            // Not in the stream; taken from the reader.
            _CompanyId = r.CompanyId;
            _Language = (Language)r.readByte();
        }
        public Webpage()
        {
            // 15 sets bits 1, 2, 4 and 8. A new page therefore starts with _Standard, _Accountant,
            // _Reseller and _Distributor true and _Active false.
            _Flags = 15;
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
