/*
 * Holds one approval of a notification: who approved it (_Uid), when, the notification kind, a
 * data string and a _DCType/_DCAccount pair. saveFields and loadFields stream the same seven
 * fields in the same order, so a change to one must be mirrored in the other and, if it changes
 * the layout, in Version. _CompanyId is not part of the stream; it is set only through the
 * write-once CompanyId setter.
 */
using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public partial class NotificationApproved : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public int _Uid; // can be 0 if processed by system
        private byte _Flags;
        public DateTime _Approved;
        public NotificationEventFlags _Notification;
        public string _Data;
        public byte _DCType; public string _DCAccount;

        public NotificationApproved()
        {
        }
  

        public System.Type BaseEntityType()
        {
            return typeof(NotificationApproved);
        }

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId() { return 368; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            w.writeNum(_Uid);
            StreamingManager.writeSmallDateTime(_Approved, w);
            w.write(_Flags);
            w.write(_Data);
            w.write((byte)_Notification);
            w.write(_DCType);
            w.write(_DCAccount);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            // Only stream version 1 exists, so any newer version is handed to
            // VersionException.Exit before anything is read.
            if (SavedWithVersion > 1)
                VersionException.Exit(this, SavedWithVersion);

            _Uid = (int)r.readNum();
            _Approved = StreamingManager.readSmallDateTime(r);
            _Flags = r.readByte();
            _Data = Streaming.readString(r, 4000);
            _Notification = (NotificationEventFlags)r.readByte();
            _DCType = r.readByte();
            _DCAccount = r.readString();
        }
        #endregion


        /// <summary>
        /// The setter only takes effect while _CompanyId is 0, so the first nonzero value assigned
        /// sticks and later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
        #region Simple properties
        #endregion
        #region Evolve Properties
        #endregion

    }
}
