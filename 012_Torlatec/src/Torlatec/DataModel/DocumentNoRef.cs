/*
 * Links to a Document by its row id. SetMaster copies the company and row id from the master. The
 * format version depends on the client API version. Version 1 writes 7 empty bytes after the
 * reference, and loadFields skips them for that version so later data stays aligned.
 */
using System;
using Torlatec.Common;
namespace Torlatec.DataModel
{
    public class DocumentNoRef : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public int _DocumentRef;

        public bool MasterIsSet() { return _DocumentRef != 0; }
        public Type GetMaster() { return typeof(Document); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // The company id is copied from any master, but the reference is set only when the
            // master is a Document; otherwise _DocumentRef keeps its previous value.
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as Document;
            if (master != null)
                _DocumentRef = master.RowId;
        }

        public override bool Equals(object obj)
        {
            var rec = obj as DocumentNoRef;
            // Only the argument's reference is checked for 0. When it is nonzero, equality is by
            // reference value alone; otherwise it falls back to instance identity.
            if (rec != null && rec._DocumentRef != 0)
                return this._DocumentRef == rec._DocumentRef;
            return this == rec;
        }
        public override int GetHashCode()
        {
            return _DocumentRef;
        }

        public Type BaseEntityType() { return typeof(DocumentNoRef); }

        public int Version(int ClientAPIVersion)
        {
            // version 2: 94 and higher
            return (ClientAPIVersion < 94) ? 1 : 2;
        }

        public int ClassId()
        {
            return 68;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_DocumentRef);
            // Version 1 pads with 7 empty bytes, which loadFields skips for the same version.
            if (SaveVersion <= 1)
                w.FillEmpty(7);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions 1 and 2 are accepted; a higher version throws here instead of calling
            // VersionException.Exit.
            if (SavedWithVersion > 2)
                throw new VersionException(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _DocumentRef = (int)r.readNum();
            if (SavedWithVersion <= 1)
                r.Skip(7);
        }

        public DocumentNoRef() {
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
