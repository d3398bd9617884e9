/*
 * A top-level tag definition keyed by RowId, with a name and a document version and type. It
 * streams under class id 293. It has no attachments or timestamp: those members return fixed
 * values and ignore writes.
 */
using Torlatec.Common;
using System;
namespace Torlatec.DataModel
{
    public class eDeliveryTagType : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 293;
        private int _CompanyId;
        public int _RowId;
        public string _Name;
        public eDeliveryDocumentVersion _DocVersion;
        public eDeliveryDocumentType _DocType;
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr => "Name";
        /// <summary>
        /// The setters discard their value, so the getter always returns the constant.
        /// </summary>
        public DateTime UpdatedAt { get => DateTime.MinValue; set { } }
        public bool HasNotes { get => false; set { } }
        public bool HasDocs { get => false; set { } }
        public object Attachment { get => null; set { } }

        public override bool Equals(object obj)
        {
            eDeliveryTagType other = obj as eDeliveryTagType;
            // Row ids are compared only when the other record's id is nonzero. A zero id on the
            // other side falls back to base equality.
            if (other != null && other._RowId != 0)
                return this._RowId == other._RowId;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }
	public Type BaseEntityType() { return typeof(eDeliveryTagType); }
        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        
        /// <summary>
        /// The row id, version byte, type byte and name are written in this order, which loadFields
        /// mirrors.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._RowId);
        w.write((byte)this._DocVersion);
        w.write((byte)this._DocType);
        w.write(this._Name);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        this._RowId = (int)r.readNum();
        this._DocVersion = (eDeliveryDocumentVersion)r.readByte();
        this._DocType = (eDeliveryDocumentType)r.readByte();
        this._Name = r.readString();
    }

        /// <summary>
        /// Unlike eDeliveryMappingGroup, this setter overwrites the company id unconditionally.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }
        
        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }
    }
}
