/*
 * Records a user's subscription to a notification kind, with an optional comment and a disable
 * bit, attached to a User or CompanyUserAccess master. Subscriptions are streamed as a chain:
 * saveFields and loadFields keep the last record in clientParm on the writer or reader, and a
 * leading byte says which fields are present. User fields and flags that are absent are copied
 * from that previous record. Writer and reader must therefore handle the same records in the same
 * order.
 */
using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Notification events are only approved for all users if _Uid is 0
    /// </summary>
    public partial class NotificationSubscribe : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 358;
        private int _CompanyId;
        public int _Uid;
        public NotificationEventFlags _Notification;
        public string _Comment;

        public string _UserName;
        public string _LoginId;
        private byte _Flags;

         public bool MasterIsSet() { return _Uid != 0; }
         public new System.Type GetMaster() { return typeof(User); }
         public new void SetMaster(TorlatecBaseEntity MasterEntity) 
         { 
             // The company id is taken from any master. Uid, login id and user name are filled in
             // only when the master is a User or a CompanyUserAccess, and a User master sets only
             // _Uid.
             _CompanyId = MasterEntity.CompanyId;
             var user = MasterEntity as User;
             if (user != null)
                 _Uid = user.Uid;
            else
            {
                var cua = MasterEntity as CompanyUserAccess;
                if (cua != null)
                {
                    _Uid = cua._Uid;
                    _LoginId = cua._LoginId;
                    _UserName = cua._Name;
                }
            }
        }
 
         public bool _Disable { get { return 0 != (_Flags & 1); } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }

        public System.Type BaseEntityType()
        {
            return typeof(NotificationSubscribe);
        }

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion)
        {
            return 1;
           
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            int SaveFlags;
            NotificationSubscribe previous = w.clientParm as NotificationSubscribe;
            if (previous != null)
            {
                // Bit 1 = user fields, bit 2 = flag byte, bit 4 = comment. With a previous record
                // only changed parts are sent; without one, bits 1 and 2 are always set.
                SaveFlags = 0;
                if (previous._Uid != _Uid)
                    SaveFlags  |= 1;
                if (previous._Flags != _Flags)
                    SaveFlags |= 2;
            }
            else
                SaveFlags = 1+2;

            if (_Comment != null)
                SaveFlags |= 4;
            
            // A zero uid always forces the user fields to be written, so such records never depend
            // on the previous one for them. Example: previous uid 0, current uid 0, same flags and
            // no comment gives SaveFlags 1.
            if (_Uid == 0)
                SaveFlags |= 1;

            // Stored before writing so that the next record in the stream compares against this
            // one.
            w.clientParm = this;
            w.writeByte((byte)SaveFlags);
            if ((SaveFlags & 1) != 0)
            {
                w.writeNum(_Uid);
                w.write(_LoginId);
                w.write(_UserName);
            }
            w.write((byte)_Notification);
            if ((SaveFlags & 2) != 0)
                w.write(_Flags);
            if ((SaveFlags & 4) != 0)
                w.write(_Comment);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion > 1)
                VersionException.Exit(this, SavedWithVersion);

            var SaveFlags = r.readByte();
            NotificationSubscribe previous = r.clientParm as NotificationSubscribe;
            r.clientParm = this;

            _CompanyId = r.CompanyId; // normally no streaming of company id
            if ((SaveFlags & 1) != 0)
            {
                _Uid = (int)r.readNum();
                _LoginId = r.readString();
                _UserName = r.readString();
            }
            else
            {
                // A clear bit means the value equals the previous record's, so this branch needs a
                // previous record on the reader.
                _Uid = previous._Uid;
                _LoginId = previous._LoginId;
                _UserName = previous._UserName;
            }
            _Notification = (NotificationEventFlags)r.readByte();
            if ((SaveFlags & 2) != 0)
                _Flags = r.readByte();
            else
            {
                _Flags = previous._Flags;
            }
            if ((SaveFlags & 4) != 0)
                _Comment = Streaming.readStringClientOrg(r, _Comment, 200);
            else
                _Comment = null;
        }


        #endregion


        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
    }
}
