using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// <para>Posting tables stores posted payroll and project documents and reporting.</para>
    /// </summary>
    public class PrJournalPosted : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId,_RowId;

        /// <summary>
        /// The journaltype Spending or Income.
        /// </summary>
        public ProjectPostedJournalType _Reference;
        /// <summary>
        /// Manual text written in Reference ID field
        /// </summary>
        public String _ReferenceId;
        /// <summary>
        /// Numberseriecode, only relevant if ledger voucher numbering is manual input
        /// </summary>
        public String _NumberSerie;
        /// <summary>
        /// Id of the posted ledger journal.
        /// </summary>
        public int _GLJournalPostedId;
        /// <summary>
        /// Number of lines posted on this posting voucher.
        /// </summary>
        public Int16 _Lines;
        /// <summary>
        /// Set automatically by the software.
        /// </summary>
        public DateTime _Posted;
        /// <summary>
        /// Defines which User who posted the payroll and project voucher.
        /// </summary>
        public Int32 _PostedByUser;
        /// <summary>
        /// DateMin is the earliest transaction date in this posted document, and set automatically by the software.
        /// </summary>
        public DateTime _DateMin;
        /// <summary>
        /// DateMax is the newest transaction date in this posted document, and set automatically by the software.
        /// </summary>
        public DateTime _DateMax;
        /// <summary>
        /// The ledger voucher number posted, and set automatically by the software.
        /// </summary>
        public Int32 _Voucher;
        /// <summary>
        /// Comments are mandatory for payroll and project journals.
        /// </summary>
        public String _Comment;
        /// <summary>
        /// Name of the user who posted the document.
        /// </summary>
        public String _PostedBy;
        /// <summary>
        /// If a user with sufficient rights has deleted the posted document, this field states who performed the deletion.
        /// </summary>
        public Int32 _DeletedByUser;
        /// <summary>
        /// The name of the user who deleted the posted document.
        /// </summary>
        public String _DeletedBy;
        /// <summary>
        /// The date and time the document was deleted.
        /// </summary>
        public DateTime _Deleted;

        public Type BaseEntityType()
        {
            return typeof(PrJournalPosted);
        }
        /// <summary>
        /// Once either side has a row id, equality is by row id alone; otherwise it is reference
        /// equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var t = obj as PrJournalPosted;
            if (t != null && (t._RowId != 0 || _RowId != 0))
                return _RowId == t._RowId;
            return this == t;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// API levels below 81 use layout 1, and 81 or higher use layout 2, which adds the journal
        /// type byte.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 81)
                return 1;
            return 2;
        }
        /// <summary>
        /// Stream class id for posted journals; it must stay stable.
        /// </summary>
        public int ClassId()
        {
            return 115;
        }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_Lines);
            StreamingManager.writeSmallDateTime(_Posted, w);
            w.writeNum(_PostedByUser);
            Streaming.writeSmallDate(_DateMin, w);
            Streaming.writeSmallDate(_DateMax, w);
            w.writeNum(Streaming.GetValueOrDefault(_GLJournalPostedId));
            w.writeNum(Streaming.GetValueOrDefault(_Voucher));
            w.write(_Comment);
            w.writeNum(Streaming.GetValueOrDefault(_DeletedByUser));
            Streaming.writeString(_PostedBy, w);
            // Deletion time and name are written only for deleted documents, marked by a nonzero
            // deleting user. The reader uses the same test to decide whether to read them.
            if (_DeletedByUser != 0)
            {
                StreamingManager.writeSmallDateTime(_Deleted, w);
                Streaming.writeString(_DeletedBy, w);
            }

            if (SaveVersion >= 2)
                w.write((byte)_Reference);
            Streaming.writeString(_ReferenceId, w);
            Streaming.writeString(_NumberSerie, w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (Int32)r.readNum();
            _Lines = (Int16)r.readNum();
            _Posted = StreamingManager.readSmallDateTime(r);
            _PostedByUser = (Int32)r.readNum();
            _DateMin = Streaming.readSmallDate(r);
            _DateMax = Streaming.readSmallDate(r);
            _GLJournalPostedId = Streaming.readNum32Null(r);
            _Voucher = Streaming.readNum32Null(r);
            _Comment = r.readString();
            _DeletedByUser = Streaming.readNum32Null(r);
            // A null posted-by name keeps the current value when a posting user id exists. It is
            // cleared only when no user is recorded.
            var s = r.readString();
            if (s != null)
                _PostedBy = s;
            else if (_PostedByUser == 0)
                _PostedBy = null;
            if (_DeletedByUser != 0)
            {
                _Deleted = StreamingManager.readSmallDateTime(r);
                _DeletedBy = r.readString();
            }
            // The journal type byte is read only from layout 2; older streams leave _Reference
            // unchanged.
            if (SavedWithVersion >= 2)
                _Reference = (ProjectPostedJournalType)r.readByte();
            _ReferenceId = r.readString(_ReferenceId);
            // The number series is read as a lookup key for NumberSerie.
            _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
        }

        public PrJournalPosted()
        {
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public Int32 RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
