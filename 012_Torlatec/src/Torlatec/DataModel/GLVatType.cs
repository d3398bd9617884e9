/*
 * A VAT code record identified by country and row number, holding a code, a name, two percentages,
 * a date, a flag byte and two 64-bit position fields. The flag byte packs several booleans: bit 0
 * is the sale/buy kind, bit 1 no offset account, bit 2 trans account, bit 3 EU sale without VAT
 * and bit 4 EU sales service. The position fields hold one value per byte. Stream version 4
 * (client API 90 and up) appends the standard code and name, and version 3 omits them. saveFields
 * writes defaults through GetValueOrDefault, and loadFields reads the matching nullable-aware
 * forms in the same order.
 */
using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    public class GLVatType : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 113;

        int _CompanyId;
        public byte _CountryId;
        public byte _RowNo;
        public string _Code;
        public string _Name;
        public byte _Flags;
        public double _Pct1;
        public double _Pct2;
        public DateTime _Date;
        public long _Positions;
        public long _PositionsB;
        public string _StdCode;
        public string _StdName;

        public Type BaseEntityType() { return typeof(GLVatType); }
        /// <summary>
        /// The row id is stored as a byte, so larger values wrap; for example 300 becomes 44.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr { get { return _Code; } set { _Code = value; } }
        public string PropertyOfKeyStr { get { return "Code"; } }
        public string KeyName { get { return _Name; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public GLVatSaleBuy _VatType
        {
            // Bit 0 yields GLVatSaleBuy value 0 or 1. The setter stores any nonzero enum value as
            // 1, so only two kinds round-trip.
            get { return (GLVatSaleBuy)(_Flags & 0x01); }
            set { _Flags = (byte)((_Flags & 0xfe) | ((int)value == 0 ? 0 : 0x01)); }
        }
        public bool _NoOffsetAccount
        {
            get { return (_Flags & 0x02) != 0; }
            // Mask 0xfd clears bit 1 before the new value is ORed in; the other flag setters
            // follow the same pattern for their own bits.
            set { _Flags = (byte)((_Flags & 0xfd) | (value ? 1 << 1 : 0)); }
        }
        /// <summary>
        /// Read-only inverse of _NoOffsetAccount, both based on bit 1.
        /// </summary>
        public bool _UseOffsetAccount
        {
            get { return (_Flags & 0x02) == 0; }
        }

        public bool _UseTransAccount
        {
            get { return (_Flags & 0x04) != 0; }
            set { _Flags = (byte)((_Flags & 0xfb) | (value ? 1 << 2 : 0)); }
        }

        public bool _EUSaleWithoutVAT
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (byte)((_Flags & 0xf7) | (value ? 1 << 3 : 0)); }
        }
        public bool _EUSalesService
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (byte)((_Flags & 0xef) | (value ? 1 << 4 : 0)); }
        }
        public override bool Equals(object obj)
        {
            var rec = obj as GLVatType;
            // When the argument's country is nonzero, records are equal on country and row number;
            // otherwise equality falls back to instance identity.
            if (rec != null && rec._CountryId != 0)
                return _CountryId == rec._CountryId && _RowNo == rec._RowNo;
            return this == rec;
        }
        public override int GetHashCode()
        {
            // Places the country above the row number; for example country 45 and row 3 give 45 <<
            // 16 plus 3, which is 2949123.
            return (_CountryId << 16) + _RowNo;
        }
        public int Version(int ClientAPIVersion)
        {
            // version 4: 90 and version 3 for lesser
            return (ClientAPIVersion < 90) ? 3 : 4;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_CountryId);
            w.write(_RowNo);
            w.write(_Flags);
            w.write(_Code);
            w.write(_Name);
            // _PositionsB comes before the percentages and _Positions after the date; loadFields
            // reads in exactly this order, so both must change together.
            w.writeNum(Streaming.GetValueOrDefault(_PositionsB));
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Pct1), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Pct2), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Date), w);
            w.writeNum(Streaming.GetValueOrDefault(_Positions));
            // The standard code and name exist only in version 4 streams.
            if (SaveVersion >= 4)
            {
                w.write(_StdCode);
                w.write(_StdName);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any version up to 4 passes this check, and only the trailing standard fields depend
            // on the version.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _CountryId = r.readByte();
            _RowNo = r.readByte();
            _Flags = r.readByte();
            _Code = Streaming.readString(r, 20);
            _Name = Streaming.readString(r, 300);
            _PositionsB = Streaming.readNum64Null(r);
            _Pct1 = Streaming.readMoney16Null(r);
            _Pct2 = Streaming.readMoney16Null(r);
            _Date = Streaming.readSmallDateNull(r);
            _Positions = Streaming.readNum64Null(r);
            // For version 3 streams, _StdCode and _StdName keep whatever they held before loading.
            if (SavedWithVersion >= 4)
            {
                _StdCode = Streaming.readString(r, 20);
                _StdName = Streaming.readString(r, 300);
            }
        }

        public GLVatType() { }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        /// <summary>
        /// Each position maps to one byte. The getter shifts and casts to sbyte, so 0xFF reads as
        /// -1. The setter clears that byte and ORs in the low 8 bits of the value; setting -1
        /// stores 0xFF there.
        /// </summary>
        public sbyte _Position1 { get { return (sbyte)_Positions; } set { _Positions = (_Positions & ~0xFFL) | (value & 0xFFL); } }
        public sbyte _Position2 { get { return (sbyte)(_Positions >> 8); } set { _Positions = (_Positions & ~0xFF00L) | ((value & 0xFFL) << 8); } }
        public sbyte _Position3 { get { return (sbyte)(_Positions >> 16); } set { _Positions = (_Positions & ~0xFF0000L) | ((value & 0xFFL) << 16); } }
        public sbyte _Position4 { get { return (sbyte)(_Positions >> 24); } set { _Positions = (_Positions & ~0xFF000000L) | ((value & 0xFFL) << 24); } }
        public sbyte _Position5 { get { return (sbyte)(_Positions >> 32); } set { _Positions = (_Positions & ~0xFF00000000L) | ((value & 0xFFL) << 32); } }
        public sbyte _Position6 { get { return (sbyte)(_Positions >> 40); } set { _Positions = (_Positions & ~0xFF0000000000L) | ((value & 0xFFL) << 40); } }
        /// <summary>
        /// _Position7 reads from bit 56 and _Position8 uses bits 48–55. The setter of _Position7
        /// clears and writes only bits 56–59, taking the low four bits of the value.
        /// </summary>
        public sbyte _Position7 { get { return (sbyte)(_Positions >> 56); } set { _Positions = (_Positions & ~0x0F00000000000000L) | ((value & 0xFL) << 56); } }
        public sbyte _Position8 { get { return (sbyte)(_Positions >> 48); } set { _Positions = (_Positions & ~0x00FF000000000000L) | ((value & 0xFFL) << 48); } }
        public sbyte _Position9 { get { return (sbyte)_PositionsB; } set { _PositionsB = (_PositionsB & ~0xFFL) | (value & 0xFFL); } }
        public sbyte _Position10 { get { return (sbyte)(_PositionsB >> 8); } set { _PositionsB = (_PositionsB & ~0xFF00L) | ((value & 0xFFL) << 8); } }
        public sbyte _Position11 { get { return (sbyte)(_PositionsB >> 16); } set { _PositionsB = (_PositionsB & ~0xFF0000L) | ((value & 0xFFL) << 16); } }
        public sbyte _Position12 { get { return (sbyte)(_PositionsB >> 24); } set { _PositionsB = (_PositionsB & ~0xFF000000L) | ((value & 0xFFL) << 24); } }
        public sbyte _Position13 { get { return (sbyte)(_PositionsB >> 32); } set { _PositionsB = (_PositionsB & ~0xFF00000000L) | ((value & 0xFFL) << 32); } }
        public sbyte _Position14 { get { return (sbyte)(_PositionsB >> 40); } set { _PositionsB = (_PositionsB & ~0xFF0000000000L) | ((value & 0xFFL) << 40); } }
        public sbyte _Position15 { get { return (sbyte)(_PositionsB >> 48); } set { _PositionsB = (_PositionsB & ~0x00FF000000000000L) | ((value & 0xFFL) << 48); } }
        /// <summary>
        /// Like _Position7, the setter writes only the low four bits of the value into bits 56–59
        /// of _PositionsB.
        /// </summary>
        public sbyte _Position16 { get { return (sbyte)(_PositionsB >> 56); } set { _PositionsB = (_PositionsB & ~0x0F00000000000000L) | ((value & 0xFL) << 56); } }
        /// <summary>
        /// Shares the low byte of _PositionsB with _Position9, so writing either one changes the
        /// other.
        /// </summary>
        public byte _ModelBoxId { get { return (byte)_PositionsB; } set { _PositionsB = (_PositionsB & ~0xFFL) | (value & 0xFFL); } }
    }
}
