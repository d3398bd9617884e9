/*
 * Carries one notification event for a company: creation time, kind, level, text, data, reference
 * and a _DCType/_DCAccount pair, plus a flag byte whose bit 1 marks the event as needing approval.
 * saveFields writes the fields in a fixed order and loadFields reads them back in that same order.
 * The company id comes from the reader rather than from the stream.
 */
using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public partial class NotificationEvent : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public int _RowId;
        private byte _Flags;
        public DateTime _Created;
        public NotificationEventFlags _Notification;
        public NotificationLevel _Level;
        public string _Text;
        public string _Data;
        public string _Reference;
        public byte _DCType; public string _DCAccount;
        /// <summary>
        /// Bit 1 of _Flags. Setting it clears only that bit and ORs the new value in, so with
        /// _Flags = 6, setting true gives 7 and setting false gives 6 again.
        /// </summary>
        public bool _Approval { get { return 0 != (_Flags & 1); } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }

 
        public System.Type BaseEntityType()
        {
            return typeof(NotificationEvent);
        }

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId() { return 350; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            w.writeNum(_RowId);
            Streaming.writeSmallDateTime(_Created, w);
            w.write(_Flags);
            w.write(_Text);
            w.write(_Data);
            w.write(_Reference);
            w.write((byte)_Notification);
            w.write((byte)_Level);
            w.write(_DCType);
            w.write(_DCAccount);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion > 1)
                VersionException.Exit(this, SavedWithVersion);

            // The company id comes from the reader's context because saveFields never writes it.
            _CompanyId = r.CompanyId; // normally no streaming of company id
            _RowId = (int)r.readNum();
            _Created = Streaming.readSmallDateTime(r);
            _Flags = r.readByte();
            _Text = Streaming.readString(r,8000);
            _Data = Streaming.readString(r, 4000);
            _Reference = Streaming.readString(r,1000);
            _Notification = (NotificationEventFlags)r.readByte();
            _Level = (NotificationLevel)r.readByte();
            _DCType = r.readByte();
            _DCAccount = r.readString();
        }
        #endregion
        public NotificationEvent()
        {
        }

        /// <summary>
        /// Write-once while 0: once a nonzero value is set, later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Replaces the whole flag byte, including the bit behind _Approval.
        /// </summary>
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
        #region Simple properties
        #endregion
        #region Evolve Properties
        #endregion
    }
}
