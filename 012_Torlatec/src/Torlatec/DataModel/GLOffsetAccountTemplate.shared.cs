/*
 * Names an offset-account template by a 16-bit row number and a name, and streams both in a single
 * format version. GLOffsetAccountLine.SetMaster copies this row number into its lines.
 */
using System;
using System.Xml.Serialization;
using Torlatec.Common;


namespace Torlatec.DataModel
{
    public class GLOffsetAccountTemplate : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 163;
        int _CompanyId;
        Int16 _RowNo;
        public string _Name;

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowNo; } set { _RowNo = (Int16)value; } }
        /// <summary>
        /// The name doubles as the key string, and KeyName returns an empty string.
        /// </summary>
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return String.Empty; } }
        public string PropertyOfKeyStr { get { return "Name"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public Type BaseEntityType()
        {
            return typeof(GLOffsetAccountTemplate);
        }
        /// <summary>
        /// Records with a nonzero row number compare by value; row 0 matches only the same
        /// instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLOffsetAccountTemplate record = obj as GLOffsetAccountTemplate;
            if (record != null)
            {
                if ((RowId != 0 || this._RowNo != 0))
                    return this._RowNo == record._RowNo;
            }
            return (object)this == (object)record;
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

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            Streaming.writeString(_Name, w);
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1) { VersionException.Exit(this, SavedWithVersion); }
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // The lookup comes after the row number is read, since the row number is its key. The
            // cached name, or this record's own name when the cache has none, is handed to
            // readString with a 40-character limit.
            var recordOnCache = (GLOffsetAccountTemplate)Company.GetRecordFromCache(_CompanyId, typeof(GLOffsetAccountTemplate), _RowNo) ?? this;
            _Name = Streaming.readString(r, recordOnCache._Name, 40);
        }
    }
}
