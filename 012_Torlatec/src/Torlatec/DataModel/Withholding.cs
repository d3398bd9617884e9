/*
 * Holds a withholding code and its name for one country, identified by country and row number.
 * Records stream in format version 1 as country, row, code and name, and loadFields reads them
 * back in that same order.
 */
using System;
using Torlatec.Common.User;
using Torlatec.Common;
using Torlatec.Common.Attributes;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Withholding codes per country, <see cref="Withholding"/>.
    /// </summary>
    public class Withholding : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 131;

        private int _CompanyId;
        public byte _CountryId;
        public byte _RowNo;
        public string _Code;
        public string _Name;

        /// <summary>
        /// Constructor of Withholding
        /// </summary>
        public Withholding()
        {
        }

        /// <summary> The Id of the Company/Database </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                // The company id can be set only while it is still zero.
                if (_CompanyId == 0) _CompanyId = value;
            }
        }

        public int RowId
        {
            get { return _RowNo; }
            // The setter keeps only the low byte of the value.
            set { _RowNo = (byte)value; }
        }

        public string KeyStr
        {
            get { return _Code; }
            set { _Code = value; }
        }

        public string KeyName { get { return _Name; } }

        public string PropertyOfKeyStr { get { return "Code"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public Type BaseEntityType() { return typeof(Withholding); }

        /// <summary>
        /// Compares country and row once either side has a row number; when both rows are zero only
        /// the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Withholding;
            if (other != null && ((other._RowNo != 0 || _RowNo != 0)))
                return _RowNo == other._RowNo && _CountryId == other._CountryId;
            return object.ReferenceEquals(this, other);
        }
        public override int GetHashCode()
        {
            // The hash multiplies the shifted row by the country, for example row 2 in country 3
            // gives 512 * 3 = 1536.
            return (_RowNo << 8) * _CountryId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_CountryId);
            w.write(_RowNo);
            Streaming.writeString(_Code, w);
            Streaming.writeString(_Name, w);
        }

        /// <summary>
        /// Only version 1 is accepted; the strings are read with the lengths 5 and 70 passed to
        /// readString.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CountryId = r.readByte();
            _RowNo = r.readByte();
            _Code = r.readString(5);
            _Name = r.readString(70);
        }
    }
}
