/*
 * Serves as the base for group records whose kind a subclass gives through __SetupType. Each
 * record is streamed as a fixed header (row number, setup type, flags and name) followed by the
 * byte block _Data. A subclass fills _Data before calling saveFields and parses it after
 * loadFields. Equality, hash and class id all combine the row number with the setup type, so
 * groups with the same row but different setup types stay distinct.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public abstract class CompanyGroup : TorlatecStreamableEntity
    {
        int _CompanyId;
        short _RowNo;
        public string _Name;
        /// <summary>
        /// The payload is written and read as a whole by Streaming; its inner layout belongs to the
        /// subclass.
        /// </summary>
        protected internal byte[] _Data;
        protected internal byte _Flags;

        /// <summary>
        /// The setter casts to short, so only values in the short range are stored unchanged.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return 
            _Name; } set { _Name = value; } }
        public string KeyName { get { return _Name; } } 
        
        public string PropertyOfKeyStr { 
            get { return 
            "Name"; } 
        }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { set { } get { return false; } }
        public bool HasDocs { set { } get { return false; } }
        public object Attachment { get; set; }
        /// <summary>
        /// Uses bit 0 of _Flags: setting it clears that bit and ORs in the new value, leaving other
        /// bits as they are, e.g. flags 6 set to true become 7.
        /// </summary>
        public bool _Default
        {
            set
            {
                _Flags = (byte)((_Flags & ~(1)) | (value ? (1) : 0));
            }
            get
            {
                return (_Flags & (1)) != 0;
            }
        }

        public override bool Equals(object obj)
        {
            CompanyGroup arg = obj as CompanyGroup;
            // Row number 0 on both sides means the group is not yet keyed, so only reference
            // equality applies; otherwise both row number and setup type must match.
            if ((arg != null) &&
                 (arg._RowNo != 0 || _RowNo != 0))
                return (_RowNo == arg._RowNo
          && this.__SetupType() == arg.__SetupType()
          ); // this is primery key or is same type with primery key(s)
            else
                return (object)this == (object)arg;
        }

        public override int GetHashCode()
        {
            // Example: row 3 with setup type 1 gives ClassId 161 and hash 483; every group with
            // row 0 hashes to 0.
            return _RowNo * (this.ClassId());
        }

        /// <summary>
        /// Maps the client API version to a save format: below 66 gives 5, 66–67 gives 6, 68–76
        /// gives 7, 77–80 gives 8, and 81 or more gives 9. For example, client 70 saves format 7.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 68)
            {
                if (ClientAPIVersion < 66)
                    return 5;
                return 6;
            }
            else if (ClientAPIVersion < 77)
                return 7;
            else if (ClientAPIVersion < 81)
                return 8;
            else
                return 9;
        }

        public int ClassId()
        {
            return this.__SetupType() + 160;
        }


        public virtual void saveFields(CustomWriter w, int SaveVersion)
        {
            Torlatec.Common.StreamingManager.writeShortId(_RowNo, w);
            w.write(__SetupType());
            w.write(_Flags);
            w.write(_Name);
            Streaming.writeBytes(_Data, w);
        }

        public virtual void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Accepts only formats 5 through 9, the range Version can return.
            if (SavedWithVersion < 5 || SavedWithVersion > 9)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            this._CompanyId = r.CompanyId;
            _RowNo = Torlatec.Common.StreamingManager.readShortId(r);
            // The stored setup type must match this instance's override, so a record of one group
            // kind cannot load into another.
            if (r.readByte() != this.__SetupType())
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _Flags = r.readByte();
            _Name = Streaming.readString(r, _Name, 30);
            _Data = Streaming.readBytes(r);
        }

        public virtual byte __SetupType()
        { return (byte)0; }

        [DoNotPutInCache]
        public int CompanyId
        {
            get
            {
                return this._CompanyId;
            }
            set
            {
                // The company id is set only once; later assignments are ignored while it is
                // non-zero, although loadFields writes the field directly.
                if (this._CompanyId == 0)
                    this._CompanyId = value;
            }
        }
    }
}
