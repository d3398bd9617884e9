/*
 * Describes a posted general-ledger journal batch and streams it to and from a binary format.
 * saveFields writes a fixed sequence of fields, and from version 2 on it puts a bit mask in front
 * of them. loadFields reads the same sequence back. It takes each field from the stream only when
 * its mask bit is set, and otherwise copies it from the record that the previous load left in the
 * reader's clientParm. Both methods then store this record in clientParm, so the next call on the
 * same reader or writer sees it. Version maps the client's API level to a stream version, and
 * version 3 adds the order number.
 */
using System;
using System.Xml.Serialization;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Collections.Generic;

namespace Torlatec.DataModel
{
    public class GLDailyJournalPosted : IRowId, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        int _RowId;
        public int _ReferenceId;
        public string _NumberSerie;
        public int _ExternalNumber;
        public int _Lines;
        public DateTime _Posted;
        public int _PostedByUser;
        public byte _Reference;
        public DateTime _DateMin;
        public DateTime _DateMax;
        public int _Voucher;
        public int _InvoiceNumber;
        public int _OrderNumber;
        public string _Comment;
        public string _ReferenceName;
        public string _PostedBy;
        public int _DeletedByUser;
        public string _DeletedBy;
        public DateTime _Deleted;


        /// <summary>
        /// Typed view of the _Reference byte. The byte is what gets streamed, and the values 1–4,
        /// 6, 9 and 12 each add one key-string slot near the end of the stream.
        /// </summary>
        public GLDailyJournalPostedReference _ReferenceType { get { return (GLDailyJournalPostedReference)_Reference; } set { _Reference = (byte)value; } }
        public Type BaseEntityType()
        {
            return typeof(GLDailyJournalPosted);
        }

        /// <summary>
        /// When this record's _RowId is nonzero, two records compare by row id alone; otherwise
        /// only the same instance is equal. RowId returns _RowId, so both tests in the condition
        /// check the same field.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLDailyJournalPosted record = obj as GLDailyJournalPosted;
            if (record != null)
            {
                if ((RowId != 0 || this._RowId != 0))
                    return this._RowId == record._RowId;
            }
            return (object)this == (object)record;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Maps API level to stream version: 87 or lower gives 1, 88–93 give 2, and 94 and up give
        /// 3. Version 2 adds the mask header and version 3 adds _OrderNumber.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 88) return 1;
            if (ClientAPIVersion < 94) return 2;
            return 3;
        }
        public int ClassId()
        {
            return 48;
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            var mgr = w.clientParm;
            w.clientParm = this;
            // 2047 sets bits 0 through 10, so every optional field below is written; loadFields
            // relies on these bits to know which fields follow. Version 1 streams carry no header.
            const int flagStart = 2047;
            if (SaveVersion >= 2)
                w.writeNum(flagStart);
            w.writeNum(_RowId);
            w.writeNum(_ReferenceId);
            // _ExternalNumber, _Voucher, _InvoiceNumber, _OrderNumber and _DeletedByUser go
            // through GetValueOrDefault here and are read back with readNum32Null.
            w.writeNum(Streaming.GetValueOrDefault(_ExternalNumber));
            w.writeNum(_Lines);
            Torlatec.Common.StreamingManager.writeSmallDateTime(_Posted, w);
            w.writeNum(_PostedByUser);
            Streaming.writeSmallDate(_DateMin, w);
            Streaming.writeSmallDate(_DateMax, w);
            w.writeNum(Streaming.GetValueOrDefault(_Voucher));
            w.writeNum(Streaming.GetValueOrDefault(_InvoiceNumber));
            if (SaveVersion >= 3)
                w.writeNum(Streaming.GetValueOrDefault(_OrderNumber));
            w.write(_Comment);
            w.writeByte(_Reference);
            w.writeNum(Streaming.GetValueOrDefault(_DeletedByUser));
            Streaming.writeString(_PostedBy, w);
            // Deletion time and name are written only when a deleting user is set. loadFields
            // tests the field it has just read, so writer and reader stay aligned.
            if (_DeletedByUser != 0)
            {
                Torlatec.Common.StreamingManager.writeSmallDateTime(_Deleted, w);
                w.write(_DeletedBy);
            }
            // On load this slot is read with ReadKeyStr, using the type that _Reference selects,
            // and the result fills _ReferenceName. The value list here must match the one in
            // loadFields.
            if (this._Reference >= 1 && this._Reference <= 4 || this._Reference == 6 || this._Reference == 9 || this._Reference == 12)
                w.writeByte0(); // this is reserved for keystr name of the master

            Streaming.writeString(_NumberSerie, w);
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            // The record left in clientParm by the previous load supplies every field whose mask
            // bit is clear.
            var Orgrecord = r.clientParm as GLDailyJournalPosted;
            r.clientParm = this;
            const int flagStart = 1 * 2047;
            int fieldSet;
            // Version 1 streams have no header, so all eleven bits are treated as set.
            if (SavedWithVersion >= 2)
                fieldSet = (int)r.readNum();
            else if (SavedWithVersion == 1)
                fieldSet = flagStart;
            else
            {
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
                fieldSet = 0;
            }
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // Bit 8 covers _ReferenceId, _Reference and the reserved key-string slot, so these
            // three are present or absent together.
            if ((1 & (fieldSet >> 8)) != 0)
                _ReferenceId = (int)r.readNum();
            else
                _ReferenceId = Orgrecord._ReferenceId;
            if ((1 & (fieldSet >> 5)) != 0)
                _ExternalNumber = Streaming.readNum32Null(r);
            // The line count is read in every case, but it is decoded only at the end, after the
            // rest of the record.
            var linesTmp = (int)r.readNum();
            if ((1 & (fieldSet >> 7)) != 0)
                _Posted = Torlatec.Common.StreamingManager.readSmallDateTime(r);
            else
                _Posted = Orgrecord._Posted;
            if ((1 & (fieldSet >> 6)) != 0)
                _PostedByUser = (int)r.readNum();
            else
                _PostedByUser = Orgrecord._PostedByUser;
            if ((1 & (fieldSet >> 10)) != 0)
                _DateMin = Streaming.readSmallDate(r);
            else
                _DateMin = Orgrecord._DateMin;
            // When bit 1 is clear, the end date falls back to this record's start date, not to the
            // previous record's end date.
            if ((1 & (fieldSet >> 1)) != 0)
                _DateMax = Streaming.readSmallDate(r);
            else
                _DateMax = _DateMin;
            // A field read through readNum32Null whose bit is clear is not assigned, so it keeps
            // whatever this instance already held.
            if ((1 & (fieldSet >> 0)) != 0)
                _Voucher = Streaming.readNum32Null(r);
            if ((1 & (fieldSet >> 2)) != 0)
            {
                _InvoiceNumber = Streaming.readNum32Null(r);
                // _OrderNumber sits behind bit 2 together with _InvoiceNumber, and it is present
                // only from version 3.
                if (SavedWithVersion >= 3)
                    _OrderNumber = Streaming.readNum32Null(r);
            }
            if ((1 & (fieldSet >> 3)) != 0)
                _Comment = r.readString(Orgrecord == null ? null : Orgrecord._Comment);
            if ((1 & (fieldSet >> 8)) != 0)
                _Reference = r.readByte();
            else
                _Reference = Orgrecord._Reference;

            if ((1 & (fieldSet >> 4)) != 0)
                _DeletedByUser = Streaming.readNum32Null(r);
            if ((1 & (fieldSet >> 6)) != 0)
                _PostedBy = r.readString();
            else
                _PostedBy = Orgrecord._PostedBy;
            if (_DeletedByUser != 0)
            {
                _Deleted = Torlatec.Common.StreamingManager.readSmallDateTime(r);
                _DeletedBy = r.readString(this._PostedBy);
            }
            if ((1 & (fieldSet >> 8)) != 0)
            {
                if (this._Reference >= 1 && this._Reference <= 4 || this._Reference == 6 || this._Reference == 9 || this._Reference == 12)
                {
                    switch (this._Reference)
                    {
                        case 1: _ReferenceName = Streaming.ReadKeyStr(r, typeof(GLDailyJournal)); break;
                        case 2: _ReferenceName = Streaming.ReadKeyStr(r, typeof(Debtor)); break;
                        case 3: _ReferenceName = Streaming.ReadKeyStr(r, typeof(Creditor)); break;
                        case 4: _ReferenceName = Streaming.ReadKeyStr(r, typeof(GLClosingSheet)); break;
                        case 6: _ReferenceName = Streaming.ReadKeyStr(r, typeof(PrJournal)); break;
                        case 9: _ReferenceName = Streaming.ReadKeyStr(r, typeof(Employee)); break;
                        case 12: _ReferenceName = Streaming.ReadKeyStr(r, typeof(Project)); break;
                    }
                }
                else
                    _ReferenceName = null;
            }
            else
                _ReferenceName = Orgrecord._ReferenceName;
            // _NumberSerie is the last field in the stream, which matches its place after the
            // reserved slot in saveFields.
            if ((1 & (fieldSet >> 9)) != 0)
                _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            else
                _NumberSerie = Orgrecord._NumberSerie;
            // Non-negative counts are stored as they are. A negative value is read as an unsigned
            // 16-bit number: up to 65000 it is the count itself, and above that each step adds
            // 1000 lines. For example, -535 becomes 65001, giving 65000 + 1 * 1000 = 66000; -1
            // becomes 65535, giving 600000.
            if (linesTmp >= 0)
            {
                _Lines = linesTmp;
                return;
            }

            var unsigned = (ushort)linesTmp;
            if (unsigned > 65000)
                _Lines = 65000 + (unsigned - 65000) * 1000;
            else
                _Lines = unsigned;
        }

        /// <summary>
        /// The setter accepts a value only while _CompanyId is still 0, so the first company
        /// assigned stays. loadFields writes the field directly from the reader.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
