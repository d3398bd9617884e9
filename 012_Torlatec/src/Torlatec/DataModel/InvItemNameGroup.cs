/*
 * Holds one item name group record, keyed by its name and identified by a short row number, and
 * moves it to and from the binary stream. saveFields and loadFields must keep the same field
 * order: row number, name, one packed flags byte, language, and from version 2 the inherit key.
 * The packed byte holds _Flags in its low six bits and the attachment flags in its top two bits.
 */
using System;
using Torlatec.Common;


namespace Torlatec.DataModel
{
    /// <summary>
    /// Table For Item groups. To cluster items into groups
    /// </summary>
    public class InvItemNameGroup : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        /// <summary>
        /// Bit 0x1 backs HasNotes and bit 0x2 backs HasDocs. Only these two bits survive streaming,
        /// because they are shifted into the top of the flags byte.
        /// </summary>
        byte AttachmentFlags;
        public const int CLASSID = 43;

        int _CompanyId;
        short _RowNo;
        public string _Name;
        public string _Inherit;
        byte _Flags;
        public Language _Language;
        /// <summary>
        /// The row number is stored as a short, so RowId narrows any int it is given.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }

        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string PropertyOfKeyStr { get { return "Name"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return (AttachmentFlags & 0x1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~0x1) | (value ? 0x1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 0x2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~0x2) | (value ? 0x2 : 0)); } }
        public object Attachment { get; set; }

        public Type BaseEntityType() { return typeof(InvItemNameGroup); }
        public override bool Equals(object obj)
        {
            var inv = obj as InvItemNameGroup;
            // Row number identity applies once either side has a nonzero row. When both rows are
            // zero, the check falls back to base equality.
            if (inv != null && (inv._RowNo != 0 || _RowNo != 0))
                return _RowNo == inv._RowNo;
            return base.Equals(obj);
        }
        public override int GetHashCode() { return _RowNo; }
        public int Version(int ClientAPIVersion)
        {
            // ClientAPIVersion below 91 gets version 1, which has no _Inherit; 91 and above gets
            // version 2.
            return ClientAPIVersion < 91 ? 1 : 2;
        }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Name);
            // Example: _Flags 0x05 with HasDocs set gives 0x05 | (0x2 << 6) = 0x85. loadFields
            // splits it back with & 0x3F and >> 6.
            w.writeByte((byte)(_Flags | (AttachmentFlags << 6)));
            w.writeByte((byte)_Language);
            if (SaveVersion >= 2)
                w.write(_Inherit);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // When this row is cached, the cached copy's name is the prior value handed to the
            // string reader; otherwise this instance's own name is used.
            var oldrow = (InvItemNameGroup)(Company.GetRecordFromCache(_CompanyId, typeof(InvItemNameGroup), _RowNo) ?? this);
            _Name = Streaming.readString(r, oldrow._Name, 30);
            var flags = r.readByte();
            _Flags = (byte)(flags & 0x3F);
            AttachmentFlags = (byte)(flags >> 6);
            _Language = (Language)r.readByte();
            if (SavedWithVersion >= 2)
                _Inherit = Streaming.ReadKeyStr(r, typeof(InvItemNameGroup));
        }

        public string KeyName { get { return _Language.ToString(); } }

        /// <summary>
        /// The company can be set only while it is still zero, and later values are ignored.
        /// loadFields bypasses this and assigns the field directly.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
