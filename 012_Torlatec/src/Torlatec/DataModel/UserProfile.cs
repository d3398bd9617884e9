/*
 * Defines the stored entities for user rights: a profile, the rows that hang under it by profile
 * number, per-user field rights, and records keyed only by a row id. Each class reports a fixed
 * class id and its own type as base entity type. Each streams itself through saveFields and
 * loadFields, which must read fields back in exactly the order they were written. UserProfileChild
 * and RowEntity write their key first and then pass the rest to saveRest and loadRest in the
 * subclass, so a subclass streams only its own fields. SetMaster copies the company id and the key
 * from a parent entity into a child row.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// A user profile: a named set of table, field, function and report rights that users are
    /// given. Its children refer to it by its number (_Profile).
    /// </summary>
    public class UserProfile : TableGroup
    {
        /// <summary>
        /// The child rows below use class ids 511 to 517 and the row entities use 518 and 519.
        /// </summary>
        public const int CLASSID = 510;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(UserProfile); }
    }

    /// <summary>
    /// Base of the rows under a user profile: the profile key is written first.
    /// </summary>
    public abstract class UserProfileChild : CompanyEntity, TorlatecChildEntity
    {
        /// <summary>
        /// Number of the owning profile, copied from UserProfile._Number by SetMaster. Null means
        /// no master has been set yet, which is what MasterIsSet tests.
        /// </summary>
        public string _Profile;
        public bool MasterIsSet() { return _Profile != null; }
        public Type GetMaster() { return typeof(UserProfile); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // Any master supplies the company id, but only a UserProfile sets _Profile. Another
            // entity type leaves _Profile as it was, so MasterIsSet can still be false afterwards.
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is UserProfile p)
                _Profile = p._Number;
        }
        /// <summary>
        /// The profile key is written before everything else and saveRest follows it. loadFields
        /// reads in the same order, so a subclass must keep its saveRest and loadRest in step with
        /// each other.
        /// </summary>
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeString(_Profile, w);
            saveRest(w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            // The key is read as a key string for UserProfile, which matches the writeString in
            // saveFields.
            _Profile = Streaming.ReadKeyStr(r, typeof(UserProfile));
            loadRest(r);
        }
        /// <summary>
        /// Subclasses stream only their own fields here, because the profile key is already handled
        /// by the base.
        /// </summary>
        protected abstract void saveRest(CustomWriter w);
        protected abstract void loadRest(CustomReader r);
    }

    /// <summary>Table rights of a profile.</summary>
    public class UserProfileTableAccess : UserProfileChild
    {
        public int _TableId;
        public byte _Rights;
        public override int ClassId() { return 511; }
        public override Type BaseEntityType() { return typeof(UserProfileTableAccess); }
        /// <summary>
        /// Two entries are equal when profile and table match. _Rights is left out, so a second
        /// entry for the same table with other rights counts as the same row.
        /// </summary>
        public override bool Equals(object obj) { return obj is UserProfileTableAccess o ? o._Profile == _Profile && o._TableId == _TableId : false; }
        /// <summary>
        /// The hash uses only the fields that Equals compares. The +1 keeps table id 0 from zeroing
        /// the product: table 0 gives hash(profile) * 1, and table 4 gives hash(profile) * 5.
        /// </summary>
        public override int GetHashCode() { return Util.GetHashCode(_Profile) * (_TableId + 1); }
        /// <summary>
        /// The table id is written as a number, then the rights as one raw byte; loadRest reads
        /// them back in this order.
        /// </summary>
        protected override void saveRest(CustomWriter w) { StreamingManager.writeNum(_TableId, w); w.writeByte(_Rights); }
        protected override void loadRest(CustomReader r) { _TableId = (int)StreamingManager.readNum(r); _Rights = r.readByte(); }
    }

    /// <summary>Field rights of a profile on one table.</summary>
    public class UserProfileTableFieldAccess : UserProfileChild
    {
        public int _TableId;
        public string _Field;
        public Torlatec.Common.User.CompanyPermissions _Rights;
        public override int ClassId() { return 512; }
        public override Type BaseEntityType() { return typeof(UserProfileTableFieldAccess); }
        /// <summary>
        /// Identity is profile, table and field name; the rights do not take part.
        /// </summary>
        public override bool Equals(object obj) { return obj is UserProfileTableFieldAccess o ? o._Profile == _Profile && o._TableId == _TableId && o._Field == _Field : false; }
        /// <summary>
        /// Table id 0 becomes a factor of 1, so the profile and field hashes still count; e.g.
        /// table 2 gives hash(profile) * 3 * hash(field).
        /// </summary>
        public override int GetHashCode() { return Util.GetHashCode(_Profile) * (_TableId + 1) * Util.GetHashCode(_Field); }
        /// <summary>
        /// The rights are cast to a byte for storage and cast back to CompanyPermissions on load,
        /// so they take up a single byte in the stream.
        /// </summary>
        protected override void saveRest(CustomWriter w) { StreamingManager.writeNum(_TableId, w); StreamingManager.writeString(_Field, w); w.writeByte((byte)_Rights); }
        protected override void loadRest(CustomReader r) { _TableId = (int)StreamingManager.readNum(r); _Field = StreamingManager.readString(r); _Rights = (Torlatec.Common.User.CompanyPermissions)r.readByte(); }
    }

    /// <summary>Functions a profile may not call.</summary>
    public class UserProfileRestrictedMethod : UserProfileChild
    {
        public string _Method;
        public override int ClassId() { return 513; }
        public override Type BaseEntityType() { return typeof(UserProfileRestrictedMethod); }
        /// <summary>
        /// Equal when profile and method name match; the names are compared with ordinary,
        /// case-sensitive string equality.
        /// </summary>
        public override bool Equals(object obj) { return obj is UserProfileRestrictedMethod o ? o._Profile == _Profile && o._Method == _Method : false; }
        public override int GetHashCode() { return Util.GetHashCode(_Profile) * Util.GetHashCode(_Method); }
        protected override void saveRest(CustomWriter w) { StreamingManager.writeString(_Method, w); }
        protected override void loadRest(CustomReader r) { _Method = StreamingManager.readString(r); }
    }

    /// <summary>Reports a profile may not run.</summary>
    public class UserProfileRestrictedReport : UserProfileChild
    {
        public string _Name;
        public override int ClassId() { return 514; }
        public override Type BaseEntityType() { return typeof(UserProfileRestrictedReport); }
        /// <summary>
        /// Equal when profile and report name match, and the hash combines the same two values.
        /// </summary>
        public override bool Equals(object obj) { return obj is UserProfileRestrictedReport o ? o._Profile == _Profile && o._Name == _Name : false; }
        public override int GetHashCode() { return Util.GetHashCode(_Profile) * Util.GetHashCode(_Name); }
        protected override void saveRest(CustomWriter w) { StreamingManager.writeString(_Name, w); }
        protected override void loadRest(CustomReader r) { _Name = StreamingManager.readString(r); }
    }

    /// <summary>A user that has the profile.</summary>
    public class UserProfileUser : UserProfileChild
    {
        public int _Uid;
        /// <summary>
        /// Unlike the classes above, this class and UserProfileControl override neither Equals nor
        /// GetHashCode, so equality is whatever the base classes define.
        /// </summary>
        public override int ClassId() { return 515; }
        public override Type BaseEntityType() { return typeof(UserProfileUser); }
        protected override void saveRest(CustomWriter w) { StreamingManager.writeNum(_Uid, w); }
        protected override void loadRest(CustomReader r) { _Uid = (int)StreamingManager.readNum(r); }
    }

    /// <summary>A screen control the profile hides.</summary>
    public class UserProfileControl : UserProfileChild
    {
        public string _Name;
        public override int ClassId() { return 516; }
        public override Type BaseEntityType() { return typeof(UserProfileControl); }
        protected override void saveRest(CustomWriter w) { StreamingManager.writeString(_Name, w); }
        protected override void loadRest(CustomReader r) { _Name = StreamingManager.readString(r); }
    }

    /// <summary>Field rights of one user on one table, as UserTableAccess holds table rights.</summary>
    public class UserTableFieldAccess : CompanyEntity, TorlatecChildEntity
    {
        /// <summary>
        /// User id. It is set from a User or CompanyUserAccess master, or through the Uid property,
        /// and it is the first value in the stream.
        /// </summary>
        internal int _Uid;
        public int _TableId;
        public string _Field;
        public Torlatec.Common.User.CompanyPermissions _Rights;
        /// <summary>
        /// A row counts as having its master once the table id is non-zero. The user id is not
        /// checked, so table id 0 reads as no master whatever the user.
        /// </summary>
        public bool MasterIsSet() { return _TableId != 0; }
        public Type GetMaster() { return typeof(Torlatec.DataModel.Company); }
        /// <summary>
        /// The user id comes from a User or a CompanyUserAccess. Any other master sets only the
        /// company id and leaves _Uid as it was.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is Torlatec.DataModel.User u) _Uid = u.Uid;
            else if (MasterEntity is CompanyUserAccess a) _Uid = a._Uid;
        }
        public override bool Equals(object obj) { return obj is UserTableFieldAccess o ? o._Uid == _Uid && o._TableId == _TableId && o._Field == _Field : false; }
        /// <summary>
        /// Each id is shifted by one so that a zero id does not zero the product; e.g. user 0 and
        /// table 2 give 1 * 3 * hash(field).
        /// </summary>
        public override int GetHashCode() { return (_Uid + 1) * (_TableId + 1) * Util.GetHashCode(_Field); }
        public override Type BaseEntityType() { return typeof(UserTableFieldAccess); }
        public override int ClassId() { return 517; }
        /// <summary>
        /// No base class writes a shared key here. User, table, field and rights are written in
        /// this order, and loadFields must read them in the same order.
        /// </summary>
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Uid, w);
            StreamingManager.writeNum(_TableId, w);
            StreamingManager.writeString(_Field, w);
            w.writeByte((byte)_Rights);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Uid = (int)StreamingManager.readNum(r);
            _TableId = (int)StreamingManager.readNum(r);
            _Field = StreamingManager.readString(r);
            _Rights = (Torlatec.Common.User.CompanyPermissions)r.readByte();
        }
        public int Uid { get { return _Uid; } set { _Uid = value; } }
    }

    /// <summary>
    /// Base of the records that are only identified by a row id within the company.
    /// </summary>
    public abstract class RowEntity : CompanyEntity, IRowId
    {
        /// <summary>
        /// Row id within the company. 0 means the row has no id yet, which Equals handles
        /// separately.
        /// </summary>
        protected int _RowId;
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public override bool Equals(object obj)
        {
            var o = obj as RowEntity;
            // Once either side has a non-zero row id, rows are equal by row id and class id, so a
            // PartnerDLL and a UserPlugin that both have row id 7 differ. When both ids are 0,
            // only the same instance is equal, so two new unsaved rows never match.
            if (o != null && (o._RowId != 0 || _RowId != 0))
                return o._RowId == _RowId && o.ClassId() == ClassId();
            return ReferenceEquals(this, obj);
        }
        /// <summary>
        /// Equal rows share a row id, so the row id alone is a consistent hash; every unsaved row
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode() { return _RowId; }
        /// <summary>
        /// The row id goes first; subclasses add their fields through saveRest, which writes
        /// nothing by default.
        /// </summary>
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_RowId, w);
            saveRest(w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _RowId = (int)StreamingManager.readNum(r);
            loadRest(r);
        }
        protected virtual void saveRest(CustomWriter w) { }
        protected virtual void loadRest(CustomReader r) { }
    }

    /// <summary>
    /// A library a partner uploads: file bytes, type, two version numbers and the reseller (Pid).
    /// It is shared to companies through PartnerDLLShare.
    /// </summary>
    public class PartnerDLL : RowEntity
    {
        public DateTime _Updated;
        public string _Name, _Comment;
        public byte _DLLType;
        public byte[] _Data;
        public bool _Disable;
        public short _VersionDLL1, _VersionDLL2;
        public int _Pid;
        public override int ClassId() { return 518; }
        public override Type BaseEntityType() { return typeof(PartnerDLL); }
        /// <summary>
        /// loadRest must read these values in the same order, with the file bytes last after the
        /// small fields.
        /// </summary>
        protected override void saveRest(CustomWriter w)
        {
            StreamingManager.writeSmallDateTime(_Updated, w);
            StreamingManager.writeString(_Name, w);
            StreamingManager.writeString(_Comment, w);
            w.writeByte(_DLLType);
            // The flag is stored as a byte 0 or 1; on load, any non-zero byte reads as true.
            w.writeByte((byte)(_Disable ? 1 : 0));
            // The short versions go through writeNum and are cast back to short when read.
            StreamingManager.writeNum(_VersionDLL1, w);
            StreamingManager.writeNum(_VersionDLL2, w);
            StreamingManager.writeNum(_Pid, w);
            StreamingManager.writeBytes(_Data, w);
        }
        protected override void loadRest(CustomReader r)
        {
            _Updated = StreamingManager.readSmallDateTime(r);
            _Name = StreamingManager.readString(r);
            _Comment = StreamingManager.readString(r);
            _DLLType = r.readByte();
            _Disable = r.readByte() != 0;
            _VersionDLL1 = (short)StreamingManager.readNum(r);
            _VersionDLL2 = (short)StreamingManager.readNum(r);
            _Pid = (int)StreamingManager.readNum(r);
            _Data = StreamingManager.readBytes(r);
        }
    }

    /// <summary>A plugin a user has installed.</summary>
    public class UserPlugin : RowEntity
    {
        public int _Uid;
        public string _Name;
        public override int ClassId() { return 519; }
        public override Type BaseEntityType() { return typeof(UserPlugin); }
        /// <summary>
        /// User id, then plugin name, both after the row id written by RowEntity.
        /// </summary>
        protected override void saveRest(CustomWriter w) { StreamingManager.writeNum(_Uid, w); StreamingManager.writeString(_Name, w); }
        protected override void loadRest(CustomReader r) { _Uid = (int)StreamingManager.readNum(r); _Name = StreamingManager.readString(r); }
    }
}
