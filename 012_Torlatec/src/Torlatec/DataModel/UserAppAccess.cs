/*
 * Links a user to an app entry, carrying login id and user name for display. SetMaster fills the
 * app id from an AppIdent master or the uid from a User master, so both masters must be applied to
 * complete a record, while MasterIsSet checks only the app id. Records are equal by app id and uid
 * once either side has a nonzero app id.
 */
using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public partial class UserAppAccess : TorlatecChildEntity, TorlatecBaseEntity , TorlatecStreamableEntity
    {
        private int _Uid, _AppId;
        /// <summary>
        /// Always reports company 1 and ignores any assignment.
        /// </summary>
        public int CompanyId { get { return 1; } set { } }

        public string _UserName, _LoginId;

        public int Uid { get { return _Uid; } }
        public int AppId { get { return _AppId; } }

        public bool MasterIsSet() { return _AppId != 0; }
        public new System.Type GetMaster() { return typeof(AppIdent); }
        public new void SetMaster(TorlatecBaseEntity MasterEntity) 
        {
            var appId = MasterEntity as AppIdent;
            if (appId != null) { _AppId = appId.RowId; return; }
            var user = MasterEntity as User;
            // Any other master type leaves both ids unchanged.
            if (user != null) { _Uid = user.Uid; return; }
        }

        public System.Type BaseEntityType()
        {
            return typeof(UserAppAccess);
        }

       #region Id and Hash Methods
        public override bool Equals(object obj)
        {
            var other = obj as UserAppAccess;
            return (other != null && (_AppId != 0 || other._AppId != 0)) ? (_AppId == other._AppId && _Uid == other._Uid) : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            // Hashing on _AppId alone stays consistent with Equals, since equal records always
            // share an app id.
            return _AppId;
        }
        #endregion

        #region StreamVersion Load & Save methods
        public int Version(Int32 ClientAPIVersion) { return 1; }

        public int ClassId() { return 316; }

        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            // The field order here must match the reads in loadFields: app id, uid, login id, user
            // name.
            StreamingManager.writeNum(_AppId, w);
            StreamingManager.writeNum(_Uid, w);
            Streaming.writeString(_LoginId, w);
            Streaming.writeString(_UserName, w);
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _AppId = (int)r.readNum();
            _Uid = (int)r.readNum();
            _LoginId = r.readString();
            _UserName = r.readString();
        }
        #endregion

    }
}
