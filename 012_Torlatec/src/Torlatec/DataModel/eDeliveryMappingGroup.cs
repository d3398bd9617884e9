/*
 * A top-level record keyed by RowId, with its name as key string and a document version and type.
 * It carries a default flag and note/document attachment flags. It streams under class id 292, and
 * the two flag bytes share one byte on the wire.
 */
using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    public class eDeliveryMappingGroup : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        private byte AttachmentFlags;
        public const int CLASSID = 292;
        private int _RowId;
        private int _CompanyId;
        public string _Name;
        public eDeliveryDocumentVersion _DocVersion;
        public eDeliveryDocumentType _DocType;
        private byte _Flags;
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr => "Name";
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// AttachmentFlags uses bit 0 for notes and bit 1 for documents. These bits are packed into
        /// the top of the streamed flag byte.
        /// </summary>
        public bool HasNotes { get { return (AttachmentFlags & 0x01) != 0; } set { AttachmentFlags = (byte)(AttachmentFlags & ~0x01 | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 0x02) != 0; } set { AttachmentFlags = (byte)(AttachmentFlags & ~0x02 | (value ? 2 : 0)); } }
        public object Attachment { get; set; }
        public bool _Default { get { return (_Flags & 0x01) != 0; } set { _Flags = (byte)(_Flags & ~0x01 | (value ? 1 : 0)); } }
    public Type BaseEntityType() { return typeof(eDeliveryMappingGroup); }

        public override bool Equals(object obj)
        {
            eDeliveryMappingGroup other = obj as eDeliveryMappingGroup;
            // Row ids are compared when either side has one. Two records with row id 0 fall back
            // to base equality.
            if (other != null && (other._RowId != 0 || _RowId != 0))
                return this._RowId == other._RowId;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._RowId);
        w.write(this._Name);
        // _Flags fills the low six bits and AttachmentFlags the top two. For example, _Default set
        // plus HasDocs gives 1 | (2 << 6) = 129.
        w.writeByte((byte)(_Flags | (AttachmentFlags << 6)));
        w.write((byte)this._DocVersion);
        w.write((byte)this._DocType);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        this._RowId = (int)r.readNum();
        // Passes the cached record's name, or this object's own when nothing is cached, as the
        // existing value to Streaming.readString, with a limit of 50.
        var record = (eDeliveryMappingGroup)Company.GetRecordFromCache(this._CompanyId, typeof(eDeliveryMappingGroup), this._RowId) ?? this;
        this._Name = Streaming.readString(r, record._Name, 50);
        var packed = r.readByte();
        this._DocVersion = (eDeliveryDocumentVersion)r.readByte();
        this._DocType = (eDeliveryDocumentType)r.readByte();
        // Unpacks 129 back into _Flags 1 and AttachmentFlags 2. Any _Flags bit above bit 5 is
        // dropped by the 0x3F mask.
        _Flags = (byte)(packed & 0x3F);
        AttachmentFlags = (byte)(packed >> 6);
    }

        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }

        /// <summary>
        /// The company id can only be set once, while it is still zero.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
