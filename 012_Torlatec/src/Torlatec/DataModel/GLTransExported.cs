/*
 * Records one export of posted ledger transactions over a date range: the line count, the span of
 * posting ids, who exported it and when. It streams the record in one of three formats chosen from
 * the client API version. The fixed fields come first in every format. Format 3 then stores a
 * supplement version, the lowest posting id, a service byte and two send-to strings. Formats 1 and
 * 2 store supplement details only when a last-supplement time exists. Equality and hashing use the
 * end date together with the supplement version.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class GLTransExported : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public string _Comment;
        public DateTime _ToDate, _FromDate;
        public int _Lines, _MaxJournalPostedId, _MinJournalPostedId;
        public DateTime _Exported, _LastSupplement;
        public int _ExportedBy, _SuppLines, _SuppJournalPostedId, _SupplementBy;
        public DateTime _TokenValidTo;
        public string _ExportedByUser, _SupplementByUser;
        public byte _DatevService;

        public string _SendToDatevEXTF;
        public string _SendToDatevDOC;

        public byte _SuppVersion;

        /// This method is used to set Master in a detail. It is called whenever a user opens a form from a master
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // Only the company is taken from the master; no other field is copied.
            _CompanyId = MasterEntity.CompanyId;
        }

        public Type BaseEntityType()
        {
            return typeof(GLTransExported);
        }
        public override bool Equals(Object obj)
        {
            GLTransExported obj2 = obj as GLTransExported;
            // When the other record has no end date but this one has one, the two compare by
            // reference; otherwise the end date and supplement version decide.
            if (obj2 == null || (!Streaming.HasValue(obj2._ToDate) && Streaming.HasValue(_ToDate)))
                return (Object)this == (Object)obj2;
            return (_ToDate == obj2._ToDate && _SuppVersion == obj2._SuppVersion);
        }
        public override int GetHashCode()
        {
            // Adding 1 keeps a supplement version of 0 from zeroing the hash; for example, version
            // 2 multiplies the date hash by 3.
            return Util.GetHashCode(_ToDate) * (_SuppVersion + 1);
        }

        public int Version(int ClientAPIVersion)
        {
            // Example: client API 92 or higher gets format 3, API 91 gets format 2, and anything
            // older gets format 1.
            if (ClientAPIVersion >= 92)
                return 3;
            else if (ClientAPIVersion >= 91)
                return 2;
            return 1;
        }
        public int ClassId() { return 252; }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            Streaming.writeSmallDate(_ToDate, w);
            Streaming.writeSmallDate(_FromDate, w);
            w.writeNum(_Lines);
            w.writeNum(_MaxJournalPostedId);
            StreamingManager.writeSmallDateTime(_Exported, w);
            w.write(_Comment);
            w.writeNum(_ExportedBy);
            w.write(_ExportedByUser);

            // From format 3 the supplement time, lines, user and posting id are not written at
            // all; loadFields reads the format-3 group in the same order.
            if (SaveVersion >= 3)
            {
                w.write(_SuppVersion);
                w.writeNum(Streaming.GetValueOrDefault(_MinJournalPostedId));
                w.writeByte(Streaming.GetValueOrDefault(_DatevService));
                w.write(_SendToDatevEXTF);
                w.write(_SendToDatevDOC);
            }
            else
            {
                StreamingManager.writeSmallDateTime(Streaming.GetValueOrDefault(_LastSupplement), w);
                // The four supplement fields are written only when a supplement time has a value,
                // which mirrors the check loadFields makes after reading that time.
                if (Util.HasValue(Streaming.GetValueOrDefault(_LastSupplement)))
                {
                    w.writeNum(Streaming.GetValueOrDefault(_SuppLines));
                    w.writeNum(Streaming.GetValueOrDefault(_SupplementBy));
                    w.writeNum(Streaming.GetValueOrDefault(_SuppJournalPostedId));
                    w.write(_SupplementByUser);
                }
                if (SaveVersion >= 2)
                {
                    w.write((int)0);        // no longer used and not field in object
                    w.writeByte(0);          // no longer used and not field in object
                    w.writeByte(Streaming.GetValueOrDefault(_DatevService));
                }
            }
        }

        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            // Formats 1 to 3 are read; anything above 3 is handed to VersionException.Exit.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _ToDate = Streaming.readSmallDate(r);
            _FromDate = Streaming.readSmallDate(r);
            _Lines = (int)r.readNum();
            _MaxJournalPostedId = (int)r.readNum();
            _Exported = StreamingManager.readSmallDateTime(r);
            // The comment read passes 50, and the two send-to strings below pass 200.
            _Comment = Streaming.readString(r, 50);
            _ExportedBy = (int)r.readNum();
            _ExportedByUser = r.readString();

            if (SavedWithVersion >= 3)
            {
                _SuppVersion = r.readByte();
                _MinJournalPostedId = Streaming.readNum32Null(r);
                _DatevService = Streaming.readByteNull(r);
                _SendToDatevEXTF = Streaming.readString(r, 200);
                _SendToDatevDOC = Streaming.readString(r, 200);
            }
            else
            {
                _LastSupplement = Streaming.readSmallDateTimeNull(r);
                // The supplement block is present only when the stored supplement time has a
                // value, so this test must use the field that was just read.
                if (Util.HasValue(Streaming.GetValueOrDefault(_LastSupplement)))
                {
                    _SuppLines = (int)r.readNum();
                    _SupplementBy = (int)r.readNum();
                    _SuppJournalPostedId = (int)r.readNum();
                    _SupplementByUser = r.readString();
                }
                if (SavedWithVersion >= 2)
                {
                    r.SkipString();
                    r.SkipString();
                    r.SkipString();
                    r.SkipString();
                    Streaming.readSmallDateNull(r);
                    _DatevService = Streaming.readByteNull(r);
                }
            }
        }


		public GLTransExported()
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
