/*
 * Holds a named split template for a company; GLSplitLine stores this record's row id to link its
 * lines to it. Under version 1, streaming writes the row id, the name and the flags, and
 * loadFields reads them in the same order. Equality and hashing go by row id, with instance
 * identity used while both records are unsaved.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    public class GLSplitTemplate : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 83;
#region Properties
        int _CompanyId;
        /// <summary>
        /// Only the company id is taken from the master.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; }
 
        int _RowId;
        public string _Name;
        byte _Flags;
        #endregion

        #region Properties for Update.net support
        public string KeyStr
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// KeyName is always empty; the name is exposed through KeyStr instead.
        /// </summary>
        public string KeyName
        { get { return String.Empty; } }

        public string PropertyOfKeyStr
        {
            get { return "Name"; }
        }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Notes and documents always report false, and assignments to them are ignored.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }

        public bool HasDocs { get { return false; } set { } }

        public object Attachment { get; set; }
        #endregion
        #region Object overrides
        public Type BaseEntityType() { return typeof(GLSplitTemplate); }
        public override bool Equals(Object obj)
        {
            var e = obj as GLSplitTemplate;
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
            return 1;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The row id goes out through StreamingManager.writeNum and comes back through
            // readNum.
            StreamingManager.writeNum(_RowId, w);
            Streaming.writeString(_Name, w);
            w.write(_Flags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // The name is read with a length of 40, without the cached-record value that
            // GLReportTemplate passes.
            _Name = r.readString(40);
            _Flags = r.readByte();
        }

        #endregion

        #region Get/Set
        
        /// <summary>
        /// The company id can be set only once; later assignments are ignored while it is nonzero.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
    }
}
