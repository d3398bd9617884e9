/*
 * Represents one message in a support ticket's thread. It is tied to its ticket by the ticket's
 * row id and identified by its own row id. Two bits in _Flags record whether the message is an
 * answer and whether it has an attachment. SetMaster attaches the line to a SupportTicket.
 * saveFields and loadFields write and read row id, ticket row id, creation time, flags and text,
 * in that order.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class SupportLine : TorlatecChildEntity, TorlatecStreamableEntity, IRowId
    {
        private int _RowId;
        private int _SupportRowId;
        public string _Text;
        public DateTime _Created;
        public byte _Flags;

        public bool MasterIsSet() { return _SupportRowId != 0; }
        public System.Type GetMaster() { return typeof(SupportTicket); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // Masters other than SupportTicket are ignored. Attaching clears _RowId, so until a
            // row id is set again, Equals treats the line as equal only to itself and its hash is
            // 0.
            var master = MasterEntity as SupportTicket;
            if (master != null)
            {
                _SupportRowId = master.RowId;
                _RowId = 0;
            }
        }
        /// <summary>
        /// Each bool setter clears its bit and then ORs it back in, leaving the other bits of
        /// _Flags untouched. For example, _Flags 2 with _Answer = true becomes 3.
        /// </summary>
        public bool _Answer { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _HasAttachment { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }

        public override bool Equals(object obj)
        {
            var line = obj as SupportLine;
            // If either side has a row id, row ids decide, so a line with row id 0 never equals
            // one with row id 5. If neither has one, only the same instance is equal.
            if (line != null && (line._RowId != 0 || _RowId != 0))
                return _RowId == line._RowId;
            else
                return ((object)this == (object)line);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }
        public System.Type BaseEntityType() { return typeof(SupportLine); }
        public int CompanyId {get;set; }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 302; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_SupportRowId);
            w.writeSmallDateTime(_Created);
            w.write(_Flags);
            w.write((string)_Text);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            _RowId = (int)r.readNum();
            _SupportRowId = (int)r.readNum();
            _Created = r.readSmallDateTime();
            // _Flags is read whole, so the _Answer and _HasAttachment bits round-trip together.
            _Flags = r.readByte();
            _Text = r.readString(1000);
        }

        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int SupportRowId { get { return _SupportRowId; } }
   }
}
