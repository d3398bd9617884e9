/*
 * Holds one stored VAT report for a company: the period up to _ToDate, journal ids, creator,
 * timestamps, a comment, an optional data blob and a transaction id. Records are compared by
 * _ToDate, and RowId packs that date. saveFields and loadFields use format version 2 with a
 * leading flag byte. Consecutive records on one stream share creator details through clientParm,
 * so they must be read in the order they were written.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Attributes;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    /// <summary>
    /// On Each VAT reformation a file is stored in table GLVatReported.
    /// </summary>
    public class GLVatReported : TorlatecBaseEntity, TorlatecStreamableEntity, IRowId
    {
        public const int CLASSID = 365;

        private int _CompanyId;
        public DateTime _ToDate;
        public DateTime _FromDate;
        public int _MaxJournalPostedId;
        public int _JournalPostedId;
        public int _CreatedBy;
        public DateTime _Created;
        public DateTime _UploadedAt;
        public string _CreatedByUser;
        public byte _Flags;
        public Guid _TransId;
        public string _Comment;
        public byte[] _Data;

        /// <summary> Constructor of GLVatReported</summary>
        public GLVatReported() { }

        /// <summary> The Id of the Company/Database </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0) _CompanyId = value;
            }
        }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }

        public Type BaseEntityType() { return typeof(GLVatReported); }

        /// <summary>
        /// Compares by _ToDate when either side has one; otherwise only the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as GLVatReported;
            if (other != null && (Streaming.HasValue(other._ToDate) || Streaming.HasValue(_ToDate)))
                return _ToDate == other._ToDate;
            return object.ReferenceEquals(this, other);
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_ToDate);
        }

        public int Version(int ClientAPIVersion)
        {
            return 2;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Flag bits: 1 when the creator is written, 2 when _Data is present, 4 when the
            // transaction id follows (always set here). The creator is left out when the record
            // saved just before on this writer has the same _CreatedBy.
            int flags = 1;
            var prev = w.clientParm as GLVatReported;
            if (prev != null && prev._CreatedBy == _CreatedBy)
                flags = 0;
            if (_Data != null)
                flags |= 2;
            flags |= 4;
            w.writeByte((byte)flags);
            // This record becomes the previous one for the next save on the same writer.
            w.clientParm = this;

            Streaming.writeSmallDate(_ToDate, w);
            Streaming.writeSmallDate(_FromDate, w);
            w.writeNum(_MaxJournalPostedId);
            w.writeNum(_JournalPostedId);
            StreamingManager.writeSmallDateTime(_Created, w);
            w.writeByte(_Flags);
            w.write(_Comment);
            StreamingManager.writeSmallDateTime(_UploadedAt, w);
            if ((flags & 1) != 0)
            {
                w.writeNum(_CreatedBy);
                w.write(_CreatedByUser);
            }
            if ((flags & 2) != 0)
                Streaming.writeBytes(_Data, w);
            if ((flags & 4) != 0)
                StreamingManager.write(_TransId, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 2 is accepted.
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);

            var prev = r.clientParm as GLVatReported;
            // Set before any field is read, so the next record on this reader can copy its creator
            // from this one.
            r.clientParm = this;
            var flags = r.readByte();
            _CompanyId = r.CompanyId;
            _ToDate = Streaming.readSmallDate(r);
            _FromDate = Streaming.readSmallDate(r);
            _MaxJournalPostedId = (int)r.readNum();
            _JournalPostedId = (int)r.readNum();
            _Created = StreamingManager.readSmallDateTime(r);
            _Flags = r.readByte();
            _Comment = Streaming.readString(r, 50);
            _UploadedAt = Streaming.readSmallDateTimeNull(r);
            if ((flags & 1) != 0)
            {
                _CreatedBy = (int)r.readNum();
                _CreatedByUser = r.readString();
            }
            else
            {
                // With bit 1 clear, both the creator id and the name are taken from the record
                // read just before.
                _CreatedBy = prev._CreatedBy;
                _CreatedByUser = prev._CreatedByUser;
            }
            if ((flags & 2) != 0)
                _Data = Streaming.readBytes(r);
            if ((flags & 4) != 0)
                _TransId = r.GetGuid();
        }

        public int RowId
        {
            get
            {
                // The row id is the packed _ToDate, so reports are keyed by their end date.
                return SmallDate.Pack(_ToDate);
            }
        }
    }
}
