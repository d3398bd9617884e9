/*
 * Holds a posted inventory journal record and serialises it as a fixed sequence of fields, without
 * an attribute mask. saveFields and loadFields must keep the same order. _Voucher is only present
 * from format 2, and the deletion date and name are only present when _DeletedByUser is nonzero.
 * Version picks format 1 or 2 from the client API version.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class InvJournalPosted : TorlatecBaseEntity
    {
        private int _CompanyId;
        private int _RowId;

// Columns
        public int _JournalId;
        public string _NumberSerie;
        public int _Lines;
        public DateTime _Posted;
        public int _PostedByUser;
        public DateTime _DateMin;
        public DateTime _DateMax;
        public int _JournalPostedId;
        public int _Voucher;
        public string _Comment;
        public string _PostedBy;
        public int _DeletedByUser;
        public string _DeletedBy;
        public DateTime _Deleted;

        /// <summary>
        /// Private range values that are only carried through serialisation here.
        /// </summary>
        private int _ItemMin;
        private int _ItemMax;

        #region Methods
        public Type BaseEntityType()
        {
            return typeof(InvJournalPosted);
        }

        /// <summary>
        /// Compares row ids when either side has one; otherwise it falls back to this == _obj.
        /// </summary>
        public override bool Equals(object obj)
        {
            var _obj = obj as InvJournalPosted;
            if (_obj != null && (_obj._RowId != 0 || _RowId != 0))
                return _RowId == _obj._RowId;
            return this == _obj;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }
       
        /// <summary>
        /// Client API versions below 77 get format 1, which omits _Voucher.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
                return 1;
            return 2;
        }
        public int ClassId() { return 27; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(this._RowId, w); 
            StreamingManager.writeNum(this._JournalId, w);
            StreamingManager.writeNum(this._Lines, w);
            StreamingManager.writeSmallDateTime(this._Posted, w);
            StreamingManager.writeNum(this._PostedByUser, w);
            Streaming.writeSmallDate(this._DateMin, w);
            Streaming.writeSmallDate(this._DateMax, w);
            StreamingManager.writeNum(this._ItemMin, w);
            StreamingManager.writeNum(this._ItemMax, w); 
            w.writeNum(Streaming.GetValueOrDefault(this._JournalPostedId));
            if (SaveVersion >= 2)
                w.writeNum(Streaming.GetValueOrDefault(this._Voucher));
            w.write(this._Comment); // a param can now contain nulls
            w.writeNum(Streaming.GetValueOrDefault(this._DeletedByUser));
            Streaming.writeString(this._PostedBy, w);
            // Deletion details are written only for records with a deleting user, and loadFields
            // uses the same test.
            if (_DeletedByUser != 0)
            {
                StreamingManager.writeSmallDateTime(this._Deleted, w);
                Streaming.writeString(this._DeletedBy, w);
            }
            Streaming.writeString(this._NumberSerie, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Format 1 records leave _Voucher at its previous value.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            this._CompanyId = r.CompanyId;
            this._RowId = (int)r.readNum();
            this._JournalId = (int)r.readNum();
            // Held in a local and decoded after all other fields have been read.
            var Lines = (int)r.readNum();
            this._Posted = StreamingManager.readSmallDateTime(r);
            this._PostedByUser = (int)r.readNum();
            this._DateMin = Streaming.readSmallDate(r);
            this._DateMax = Streaming.readSmallDate(r);
            this._ItemMin = (int)r.readNum();
            this._ItemMax = (int)r.readNum();
            this._JournalPostedId = Streaming.readNum32Null(r);
            if (SavedWithVersion >= 2)
                this._Voucher = Streaming.readNum32Null(r);
            this._Comment = r.readString();
            this._DeletedByUser = Streaming.readNum32Null(r);
            // A null name from the stream clears _PostedBy only when there is no posting user;
            // otherwise the existing value is kept.
            var value = r.readString();
            if (value != null)
                this._PostedBy = value;
            else if (_PostedByUser == 0)
                this._PostedBy = null;
            if (this._DeletedByUser == 0)
            {
                this._Deleted = DateTime.MinValue;
                this._DeletedBy = null;
            }
            else
            {
                this._Deleted = StreamingManager.readSmallDateTime(r);
                this._DeletedBy = r.readString();
            }
            this._NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));

            // A negative count is reinterpreted as a 16-bit value, and values above 65000 are
            // expanded in steps of 1000. For example, -535 becomes 65001, which gives 65000 + 1 *
            // 1000 = 66000.
            if (Lines >= 0)
                this._Lines = Lines;
            else
            {
                var LinesP = (ushort)Lines;
                if (LinesP > 65000)
                    this._Lines = 65000 + (LinesP - 65000) * 1000;
                else
                    this._Lines = LinesP;
            }
        }

        public InvJournalPosted() { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
    }
}
