/*
 * Represents a named folder of a company, identified by its row id, with a flag for whether it has
 * documents. saveFields and loadFields stream the row id, the name and the document flag at
 * version 1, in that order. Equality and hashing follow the row id.
 */
using System;
using Torlatec.Common;
using System.ServiceModel.Channels;

namespace Torlatec.DataModel
{
    public class CompanyFolder : TorlatecBaseEntity, TorlatecStreamableEntity, IRowId, IdKey
    {
        public bool _HasDocs;
        private int _CompanyId;

        /// <summary>
        /// Class identifier returned by ClassId.
        /// </summary>
        public const int CLASSID = 243;

        public CompanyFolder() : base()
        {
        }
        
        public Type BaseEntityType() { return typeof(CompanyFolder); }

        public override bool Equals(object obj)
        {
            var other = obj as CompanyFolder;
            if (other != null) return _RowId == other._RowId;
            return this == other;
        }
        
        /// <summary>
        /// Offset by one so row id 0 hashes to 1; equal row ids still give equal hashes, as Equals
        /// requires.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId + 1;
        }
        public int Version(int ClientAPIVersion) { return 1; }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Set-once: ignored once a nonzero id is stored, while loadFields writes the field
        /// directly from the reader.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        int _RowId;
        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }

        public string _Name;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Name);
            w.write(_HasDocs);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only stream version 1 is accepted; fields are read in the order saveFields writes
            // them.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Name = Streaming.readString(r, 200);
            _HasDocs = r.readBoolean();
        }

        public string KeyStr { get { return _Name; } set { _Name = value; } }

        public string KeyName { get { return _Name; } }

        public string PropertyOfKeyStr { get { return "Name"; } }

        public DateTime UpdatedAt { get; set; }

        public bool HasNotes { get { return false; } set { } }

        /// <summary>
        /// Backed by the streamed _HasDocs field, whereas Attachment is a plain property that is
        /// not streamed.
        /// </summary>
        public bool HasDocs { get { return _HasDocs; } set { _HasDocs = value; } }

        public Object Attachment { get; set; }
    }
}    
