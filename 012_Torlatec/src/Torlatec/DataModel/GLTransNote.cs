/*
 * Holds a free-text note attached to one ledger transaction line, identified by posting id,
 * voucher and voucher line. It streams these fields in a fixed order in a single format. SetMaster
 * copies those keys from a GLTrans, and MasterIsSet reports whether that has happened.
 */
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class GLTransNote : TorlatecChildEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public int _JournalPostedId, _Voucher;
        public int _VoucherLine;
        public DateTime _Date;
        public string _Note;

        /// This is used to validated if a user has opened the form to create new or from a master
        public bool MasterIsSet()
        {
            // A nonzero posting id shows that the keys came from a master; a new note that is not
            // attached still has 0.
            return _JournalPostedId != 0;
        }
        /// This method is returns type of the master
        public Type GetMaster()
        {
            return typeof(GLTrans);
        }
        /// This method is used to set Master in a child. It is called whenever a user opens a form from a master
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as GLTrans;
            // For a master that is not a GLTrans, only the company is set and the keys stay as
            // they were.
            if (m != null)
            {
                _JournalPostedId = m._JournalPostedId;
                _Voucher = m._Voucher;
                _VoucherLine = m._VoucherLine;
                _Date = m._Date;
            }
        }
        public Type BaseEntityType()
        {
            return typeof(GLTransNote);
        }
        public override bool Equals(Object obj)
        {
            GLTransNote obj2 = obj as GLTransNote;
            if (obj2 == null || _JournalPostedId == 0)
                return (Object)this == (Object)obj2;
            // Notes with posting id 0 equal only themselves; otherwise all three keys must agree.
            return (_JournalPostedId == obj2._JournalPostedId && _Voucher == obj2._Voucher && _VoucherLine == obj2._VoucherLine);
        }
        public override int GetHashCode()
        {
            return _JournalPostedId * _Voucher * (_VoucherLine + 1);
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 170; }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_JournalPostedId, w);
            StreamingManager.writeNum(_Voucher, w);
            // The voucher line is narrowed to Int16 for the short-id form, which matches
            // readShortId on load.
            StreamingManager.writeShortId((Int16)_VoucherLine, w);
            Streaming.writeSmallDate(_Date, w);
            Streaming.writeString(_Note, w);
        }
        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            _JournalPostedId = (int)r.readNum();
            _Voucher = (int)r.readNum();
            _VoucherLine = StreamingManager.readShortId(r);
            _Date = Streaming.readSmallDate(r);
            _Note = r.readString(300);
        }
		public GLTransNote()
        {

        }
        public int CompanyId
        {
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
            get
            {
                return _CompanyId;
            }
        }
    }
}
