/*
 * Holds a country-specific standard chart-of-accounts entry: reference code, lookup code, sorting,
 * reference number, short and long descriptions, and a version number. One int flag word packs
 * boolean markers in bits 1 to 15 and a four-bit level in bits 16 to 19. The streaming version
 * depends on the client API: below 69 the record goes out as version 1 without the version number,
 * otherwise as version 2 with it. After loading, a Netherlands entry without a version number gets
 * version 3. The reference code is the key string and the short description is the key name.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    public class GLStandardCharOfAccount : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName, IdKey, IRowId
    {
        public const int CLASSID = 194;
        #region Properties
        int _CompanyId;
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; }
        public CountryCode _Country;
        public int _RowId;
        public int _Flags;
        /// <summary>
        /// A four-bit level stored in bits 16 to 19 of _Flags. The setter keeps only the low four
        /// bits of the value: setting 18 (0x12) stores 2, and _Flags 0x10002 reads back as level 1.
        /// </summary>
        public int _Nivo
        {
            get { return ((_Flags & 0xF0000) >> 16); }
            set { _Flags = (_Flags & ~0xF0000) | ((value & 0xF) << 16); }
        }
        /// <summary>
        /// Bit 1 (value 2); bit 0 is not used by any of these accessors. Each boolean below owns
        /// one bit, doubling from 4 up to 0x8000, and uses the same clear-then-set pattern.
        /// </summary>
        public bool _Nwe
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (_Flags & ~2) | (value ? 2 : 0); }
        }
        public bool _Ongew
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (_Flags & ~4) | (value ? 4 : 0); }
        }
        public bool _Aangep
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (_Flags & ~8) | (value ? 8 : 0); }
        }
        public bool _Ctrl
        {
            get { return (_Flags & 0x10) != 0; }
            set { _Flags = (_Flags & ~0x10) | (value ? 0x10 : 0); }
        }
        public bool _BB
        {
            get { return (_Flags & 0x20) != 0; }
            set { _Flags = (_Flags & ~0x20) | (value ? 0x20 : 0); }
        }
        public bool _ZZP
        {
            get { return (_Flags & 0x40) != 0; }
            set { _Flags = (_Flags & ~0x40) | (value ? 0x40 : 0); }
        }
        public bool _Agro
        {
            get { return (_Flags & 0x80) != 0; }
            set { _Flags = (_Flags & ~0x80) | (value ? 0x80 : 0); }
        }
        public bool _WKR
        {
            get { return (_Flags & 0x100) != 0; }
            set { _Flags = (_Flags & ~0x100) | (value ? 0x100 : 0); }
        }
        public bool _EZVOF
        {
            get { return (_Flags & 0x200) != 0; }
            set { _Flags = (_Flags & ~0x200) | (value ? 0x200 : 0); }
        }
        public bool _BV
        {
            get { return (_Flags & 0x400) != 0; }
            set { _Flags = (_Flags & ~0x400) | (value ? 0x400 : 0); }
        }
        public bool _WoCo
        {
            get { return (_Flags & 0x800) != 0; }
            set { _Flags = (_Flags & ~0x800) | (value ? 0x800 : 0); }
        }
        public bool _Bank
        {
            get { return (_Flags & 0x1000) != 0; }
            set { _Flags = (_Flags & ~0x1000) | (value ? 0x1000 : 0); }
        }
        public bool _OZW
        {
            get { return (_Flags & 0x2000) != 0; }
            set { _Flags = (_Flags & ~0x2000) | (value ? 0x2000 : 0); }
        }
        public bool _Nivo5
        {
            get { return (_Flags & 0x4000) != 0; }
            set { _Flags = (_Flags & ~0x4000) | (value ? 0x4000 : 0); }
        }
        public bool _Uitbr5
        {
            get { return (_Flags & 0x8000) != 0; }
            set { _Flags = (_Flags & ~0x8000) | (value ? 0x8000 : 0); }
        }
        public string _RefCode;
        public string _RefLookupCode;
        public string _Sorting;
        public string _RefNumber;
        public string _DescriptionShort;
        public string _Description;
        /// <summary>
        /// Stored as a double and streamed as a money value. Data loaded as version 1 leaves it at
        /// 0 unless the Netherlands default below applies.
        /// </summary>
        public double _VersionNo;
        #endregion

        #region Properties for Update.net support
        public string KeyStr
        {
            get
            {
                // The reference code is the key, and PropertyOfKeyStr names it.
                return _RefCode;
            }
            set
            {
                _RefCode = value;
            }
        }

        public string KeyName
        {
            get
            {
                return _DescriptionShort;
            }
        }

        public string PropertyOfKeyStr
        {
            get { return "RefCode"; }
        }

        public DateTime UpdatedAt { get; set; }

        public bool HasNotes { get { return false; } set { } }

        public bool HasDocs { get { return false; } set { } }

        public object Attachment { get; set; }
        #endregion
        #region Object overrides
        public Type BaseEntityType() { return typeof(GLStandardCharOfAccount); }
        public override bool Equals(Object obj)
        {
            var e = obj as GLStandardCharOfAccount;
            if (e != null)
            {
                if (e._RowId != 0 || _RowId != 0)
                    return (_RowId == e._RowId);
                else
                    return (object)this == (object)e;
            }
            else
                return false;
        }
        public override int GetHashCode() { return (int)_RowId; } 
        #endregion

        #region Properties used for streaming functions and update info into card
        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 69 get version 1 and all others get version 2; for
            // example, 68 gives 1 and 69 gives 2.
            return (ClientAPIVersion < 69) ? 1 : 2;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The country code is cast to a byte here and read back with readByte.
            w.write((byte)_Country);
            StreamingManager.writeNum(_RowId, w);
            // The whole flag word, level included, is streamed as one number.
            StreamingManager.writeNum(_Flags, w);
            Streaming.writeString(_RefCode, w);
            Streaming.writeString(_RefLookupCode, w);
            Streaming.writeString(_Sorting, w);
            Streaming.writeString(_RefNumber, w);
            Streaming.writeString(_DescriptionShort, w);
            Streaming.writeString(_Description, w);
            // The version number is written only for version 2, matching the read further down.
            if (SaveVersion >= 2)
                Streaming.writeMoney(_VersionNo, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions above 2 are rejected, so both 1 and 2 load.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _Country = (CountryCode)r.readByte();
            _RowId = (int)r.readNum();
            _Flags = (int)r.readNum();
            // Each text field is read in write order, with lengths of 20, 20, 10, 10, 100 and 200
            // passed to readString.
            _RefCode = r.readString(20);
            _RefLookupCode = r.readString(20);
            _Sorting = r.readString(10);
            _RefNumber = r.readString(10);
            _DescriptionShort = r.readString(100);
            _Description = r.readString(200);
            if (SavedWithVersion >= 2)
                _VersionNo = r.readMoney16Null();
            // This runs after the version branch, so a Netherlands entry gets 3 whether it came
            // from version 1 data or from version 2 data holding 0. Other countries keep 0.
            if (_Country == CountryCode.Netherlands && _VersionNo == 0)
                _VersionNo = 3;
        }

        #endregion

        #region Get/Set
        
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// The company id keeps its first nonzero value, and later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion
    }
}
