/*
 * Represents a support ticket with a title, creation time, language, ticket type and two flag bits
 * for closed and viewed, identified by a row id. SupportLine objects point back to it through
 * RowId. The company id is set once, either through the property or from the reader on load.
 * _InCompanyId is a separate field that is streamed with the rest.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class SupportTicket : TorlatecStreamableEntity, IRowId
    {
        private int _CompanyId;
        private int _RowId;
        private int _Uid;

        public int _InCompanyId;
        public string _Title;
        public DateTime _Created;
        public byte _Language;
        public byte _Flags;
        public SupportType _TicketType;

        /// <summary>
        /// Bit 1 of _Flags means closed and bit 2 means viewed. Each setter changes only its own
        /// bit, so _Flags 1 with _Viewed = true becomes 3.
        /// </summary>
        public bool _Closed { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _Viewed { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }

        public override bool Equals(object obj)
        {
            var ticket = obj as SupportTicket;
            // Row ids decide equality when either ticket has one. Tickets that both lack a row id
            // are equal only to themselves, which is consistent with hashing on _RowId.
            if (ticket != null && (ticket._RowId != 0 || _RowId != 0))
                return _RowId == ticket._RowId;
            else
                return ((object)this == (object)ticket);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }
        public System.Type BaseEntityType() { return typeof(SupportTicket); }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 301; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The order written here must match loadFields: row id, uid, in-company id, creation
            // time, flags, language, ticket type, title. The company id is not written.
            w.writeNum(_RowId);
            w.writeNum(_Uid);
            w.writeNum(_InCompanyId);
            w.writeSmallDateTime(_Created);
            w.write(_Flags);
            w.write(_Language);
            w.write((byte)_TicketType);
            w.write(_Title);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            _RowId = (int)r.readNum();
            _Uid = (int)r.readNum();
            _InCompanyId = (int)r.readNum();
            _Created = r.readSmallDateTime();
            _Flags = r.readByte();
            _Language = r.readByte();
            // Taken from the reader, not from the stream.
            _CompanyId = r.CompanyId;
            _TicketType = (SupportType)r.readByte();
            _Title = r.readString(100);
        }

        /// <summary>
        /// Set-once: assignments are ignored while the company id is nonzero.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public int Uid { get { return _Uid; } }
    }
}
