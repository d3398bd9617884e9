/*
 * Represents a general-ledger budget with a date range, comment, base budget and two flag bytes,
 * and streams it in a fixed field order. RowId identifies the budget and _Name is its key.
 * Equality and hashing rest on RowId once it is set. When loading, it looks up a cached budget
 * with the same row id and passes that budget's name and comment to the string reads, using itself
 * when none is cached. Version 2 adds one byte of attachment flags after the fixed fields.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class GLBudget : TorlatecBaseEntity, IdKey, IRowId
    {
        public const int CLASSID = 123;
        #region Private fields
        private int _CompanyId;
        private int _RowId;
        #endregion

        #region Standard properties
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion

        #region Class properties
        /// <summary>
        /// The key string is the budget name. Setting KeyStr changes _Name.
        /// </summary>
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return string.Empty; } }
        public string PropertyOfKeyStr => "Name";
        public DateTime _FromDate;
        public DateTime _ToDate;
        public string _Name;
        public string _Comment;
        public string _BaseBudget;
        private Byte _Flags;
        public DateTime UpdatedAt { get; set; }
        private Byte AttachmentFlags;
        /// <summary>
        /// Bit 1 of AttachmentFlags marks notes and bit 2 marks documents. This byte is streamed
        /// only in version 2.
        /// </summary>
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)(IntValue.ChangeValueBits(AttachmentFlags, 1, value)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)(IntValue.ChangeValueBits(AttachmentFlags, 2, value)); } }

        public object Attachment { get; set; }
        public bool _Active { get { return (_Flags & (byte)GLBudgetFlags.Active) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)GLBudgetFlags.Active, value); } }
        #endregion

        #region method implementation
        #endregion

        #region serialize support
        public Type BaseEntityType() { return typeof(GLBudget); }

        public override bool Equals(object obj)
        {
            var ob = obj as GLBudget;
            // Once either side has a row id, only the ids are compared. Two unsaved budgets with
            // zero ids are equal only when they are the same object.
            if (ob != null && (ob._RowId != 0 || _RowId != 0))
                return _RowId == ob._RowId;
            return object.ReferenceEquals(this, obj); ;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 87 get version 1, which has no attachment byte.
            return ClientAPIVersion < 87 ? 1 : 2;
        }
        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Name);
            w.write(_Comment);
            // The flags go out here as one byte, and loadFields reads them with readByte at the
            // same position.
            w.write(_Flags);
            Streaming.writeSmallDate(_FromDate, w);
            Streaming.writeSmallDate(_ToDate, w);
            Streaming.writeString(_BaseBudget, w);
            if (SaveVersion >= 2)
                w.write(AttachmentFlags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // If the cache has a budget with this row id, its name and comment go to the string
            // reads; otherwise this object's own current values are used.
            var obj = (GLBudget)Company.GetRecordFromCache(_CompanyId, typeof(GLBudget), _RowId) ?? this;
            _Name = Streaming.readString(r, obj._Name, 40);
            _Comment = Streaming.readString(r, obj._Comment, 60);
            _Flags = r.readByte();
            _FromDate = Streaming.readSmallDateNull(r);
            _ToDate = Streaming.readSmallDateNull(r);
            _BaseBudget = Streaming.ReadKeyStr(r, typeof(GLBudget));
            // Read only for version 2 and later, matching saveFields, which writes this byte only
            // for those versions.
            if (SavedWithVersion >= 2)
                AttachmentFlags = r.readByte();
        }
        #endregion
    }
}
