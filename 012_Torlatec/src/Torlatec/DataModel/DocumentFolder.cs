/*
 * A named folder record keyed by a short row number, streamed as row number then name. On load it
 * looks up a cached folder with the same company and row number. It passes that folder's current
 * name to Streaming.readString, or its own name when none is cached. Equality and hashing depend
 * only on the row number, and the name is not part of them.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DocumentFolder : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 236;
        int _CompanyId;
        short _RowNo;
        public string _Name;

        /// <summary>
        /// The row id is stored as a short, so values outside that range are truncated by the cast;
        /// for example 40000 becomes -25536.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Name"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public Type BaseEntityType() { return typeof(DocumentFolder); }

        public override bool Equals(object obj)
        {
            var rec = obj as DocumentFolder;
            // When either side has a nonzero row number, only row numbers are compared. Two
            // folders both at 0 are equal only if they are the same instance.
            if (rec != null && (rec._RowNo != 0 || this._RowNo != 0))
                return _RowNo == rec._RowNo;
            return this == rec;
        }

        public override int GetHashCode()
        {
            return _RowNo;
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
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Name);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // This must follow readShortId and the company assignment, because the cache lookup
            // needs both _CompanyId and _RowNo.
            var source = (DocumentFolder)Company.GetRecordFromCache(_CompanyId, typeof(DocumentFolder), _RowNo) ?? this;
            _Name = Streaming.readString(r, source._Name, 40);
        }

        public DocumentFolder()
        {
        }


        /// <summary>
        /// Set-once: assignments are ignored after the company id becomes nonzero.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
