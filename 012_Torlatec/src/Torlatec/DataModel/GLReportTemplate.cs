/*
 * Holds a company's report layout record: a name, a font name, one flag byte and four byte-sized
 * text, amount and spacing settings. saveFields writes row id, name, flags, font and the four
 * sizes in a fixed order, and loadFields reads them back in that same order, so the two methods
 * must change together. Equality and hashing go by row id, and fall back to instance identity
 * while both records are unsaved. The name serves as the key string.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    public class GLReportTemplate : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 87;
#region Properties
        int _CompanyId;
        /// <summary>
        /// Only the master's company id is copied; no other link to the master is kept.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; }
        int _RowId;
        public string _Name;
        public string _Font;
        public byte _FontSize;
        public byte _TextSize;
        public byte _AmountSize;
        public byte _LineSpace;
        byte _Flags;
        #endregion

        #region Object overrides
        public Type BaseEntityType() { return typeof(GLReportTemplate); }
        public override bool Equals(Object obj)
        {
            var e = obj as GLReportTemplate;
            if (e != null)
            {
                // Two records with row id 0 are equal only if they are the same instance. Once
                // either one has a row id, the ids decide, so a saved record never equals an
                // unsaved one.
                if (e._RowId != 0 || _RowId != 0)
                    return (_RowId == e._RowId);
                else
                    return (object)this == (object)e;
            }
            else
                return false;
        }
        /// <summary>
        /// The hash is the row id, which changes when RowId is assigned, so a record should not sit
        /// in a hashed collection while its id changes.
        /// </summary>
        public override int GetHashCode() { return (int)_RowId; } 
        #endregion

        #region Properties used for streaming functions and update info into card
        public int Version(int ClientAPIVersion)
        {
            // The version is fixed at 2 whatever the client API version is, and loadFields accepts
            // no other saved version.
            return 2;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            Streaming.writeString(_Name, w);
            // Flags are written between the name and the font, and loadFields reads them at that
            // same position.
            w.write(_Flags);
            Streaming.writeString(_Font, w);
            w.write(_FontSize);
            w.writeByte(_TextSize);
            w.writeByte(_AmountSize);
            w.writeByte(_LineSpace);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // Looks up the cached record for this company and row id, or uses this object if none
            // is found. Its name and font go to readString as the first argument, next to the
            // length 40, and the other fields get no such value.
            var cacheRecord = (GLReportTemplate)Company.GetRecordFromCache(_CompanyId, typeof(GLReportTemplate), _RowId) ?? this;

            _Name = r.readString(cacheRecord._Name, 40);
            _Flags = r.readByte();
            _Font = r.readString(cacheRecord._Font, 40);
            _FontSize = r.readByte();
            _TextSize = r.readByteNull();
            _AmountSize = r.readByteNull();
            _LineSpace = r.readByteNull();
        }

        #endregion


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


        public string KeyName
        { get { return String.Empty; } }


        public string PropertyOfKeyStr
        {
            get { return "Name"; }
        }


        #region Properties for Update.net support
        public DateTime UpdatedAt { get; set; }

        public bool HasNotes { get { return false; } set { } }

        public bool HasDocs { get { return false; } set { } }

        public object Attachment { get; set; }

        #endregion

        #region Get/Set
        
        /// <summary>
        /// The company id can be set only once: while it is nonzero, any later assignment is
        /// ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
    }
}
