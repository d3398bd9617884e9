/*
 * Holds one user's access record for a company and streams it in a versioned binary layout.
 * Version maps the client API version to a layout number. saveFields and loadFields must use that
 * same number, and each higher layout appends fields after the ones from the layout below it. The
 * boolean access properties all share the single _Flags integer, and role, user type and two
 * boolean values share one byte in the stream. The company id is not part of the stream: it comes
 * from the reader on load and can be set only once.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CompanyUserAccess : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public string _LoginId;
        public string _Name;
        /// <summary>
        /// Never written by saveFields; filled from the reader in loadFields or once through the
        /// CompanyId setter.
        /// </summary>
        int _CompanyId;
        public int _Uid;
        public long _Rights;
        /// <summary>
        /// Bit set behind the boolean properties below; from layout 2 it is streamed as one whole
        /// number.
        /// </summary>
        internal int _Flags;
        public byte _Menu;
        public byte _Role;
        public bool _ServerUser;
        public bool _HasTwoFactor;
        public UserType _UserType;
        public string _Employee;
        public DateTime _Expire;

        /// <summary>
        /// Records with a nonzero _Uid compare by _Uid alone. A record with _Uid 0 is equal only to
        /// itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var s = obj as CompanyUserAccess;
            if (s != null && s._Uid != 0)
                return this._Uid == s._Uid;
            return (Object.ReferenceEquals(this, s));
        }
        /// <summary>
        /// Consistent with Equals: equal records share a uid, and every record with uid 0 hashes to
        /// 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _Uid;
        }

        public Type BaseEntityType()
        {
            return typeof(CompanyUserAccess);
        }
        /// <summary>
        /// Below 85 gives layout 1, 85 to 91 gives 2, 92 and 93 give 3, and 94 or above gives 4.
        /// For example, 90 gives 2, so flags and the role byte are sent but not employee or expiry.
        /// </summary>
        public int Version(int ClientAPIVersion) { 
            if (ClientAPIVersion < 94)
                return ClientAPIVersion < 85 ? 1 : (ClientAPIVersion < 92 ? 2 : 3);
            else
                return 4;
        }

        public int ClassId()
        {
            return 1112;
        }

        #region Properties
        /// <summary>
        /// Reads true only when bit 1 is set.
        /// </summary>
        public bool _IsRequest { get { return ((_Flags & 1) != 0); } set { _Flags = (_Flags & ~1) | (value ? 1 : 0); } }
        /// <summary>
        /// From _Ledger to _Dashboard the sense is inverted: a cleared bit reads true, so a _Flags
        /// of 0 grants all these areas. Setting _Ledger to false sets bit 2.
        /// </summary>
        public bool _Ledger { get { return ((_Flags & 2) == 0); } set { _Flags = (_Flags & ~2) | (value ? 0 : 2); } }
        public bool _Debtor { get { return ((_Flags & 4) == 0); } set { _Flags = (_Flags & ~4) | (value ? 0 : 4); } }
        public bool _Creditor { get { return ((_Flags & 8) == 0); } set { _Flags = (_Flags & ~8) | (value ? 0 : 8); } }
        public bool _Inventory { get { return ((_Flags & 16) == 0); } set { _Flags = (_Flags & ~16) | (value ? 0 : 16); } }
        public bool _Project { get { return ((_Flags & 32) == 0); } set { _Flags = (_Flags & ~32) | (value ? 0 : 32); } }
        public bool _Company { get { return ((_Flags & 128) == 0); } set { _Flags = (_Flags & ~128) | (value ? 0 : 128); } }
        public bool _Tools { get { return ((_Flags & 256) == 0); } set { _Flags = (_Flags & ~256) | (value ? 0 : 256); } }
        public bool _Crm { get { return ((_Flags & 512) == 0); } set { _Flags = (_Flags & ~512) | (value ? 0 : 512); } }
        public bool _Dashboard { get { return ((_Flags & 1024) == 0); } set { _Flags = (_Flags & ~1024) | (value ? 0 : 1024); } }
        /// <summary>
        /// From here on a set bit reads true, so these options are off while _Flags is 0.
        /// </summary>
        public bool _IgnoreTwoFactor { get { return ((_Flags & 2048) != 0); } set { _Flags = (_Flags & ~2048) | (value ? 2048 : 0); } }
        public bool _HideCostPrice { get { return ((_Flags & 4096) != 0); } set { _Flags = (_Flags & ~4096) | (value ? 4096 : 0); } }
        public bool _BlockLayout { get { return ((_Flags & 8192) != 0); } set { _Flags = (_Flags & ~8192) | (value ? 8192 : 0); } }
        public bool _HideInternalProjects { get { return ((_Flags & 16384) != 0); } set { _Flags = (_Flags & ~16384) | (value ? 16384 : 0); } }
        public bool _AllowApproval { get { return ((_Flags & 32768) != 0); } set { _Flags = (_Flags & ~32768) | (value ? 32768 : 0); } }
        public bool _AllowSkipCreditMax { get { return ((_Flags & 65536) != 0); } set { _Flags = (_Flags & ~65536) | (value ? 65536 : 0); } }
        #endregion

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Uid);
            w.write(_LoginId);
            w.write(_Name);
            w.writeNum(_Rights);
            if (SaveVersion >= 2)
            {
                w.writeNum(_Flags);
                w.write(Streaming.GetValueOrDefault(_Menu));
                // Role goes in bits 0 to 3, user type from bit 4, server user in 0x40 and
                // two-factor in 0x80. For role 3, type 2 and a server user: 3 + 32 = 35, then 35 |
                // 0x40 = 99. Role must stay below 16 and type below 4 to keep the parts apart.
                int UserTypeRole = _Role + (((int)_UserType) << 4);
                if (_ServerUser)
                    UserTypeRole |= 0x40;
                if (_HasTwoFactor)
                    UserTypeRole |= 0x80;
                w.write((byte)UserTypeRole);
                if (SaveVersion >= 3)
                    w.write(_Employee);
                if (SaveVersion >= 4)
                    Streaming.writeSmallDate(_Expire, w);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // A layout newer than 4 cannot be read, so loading stops through VersionException.
            if (SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Uid = (int)r.readNum();
            _LoginId = r.readString();
            _Name = r.readString();
            _Rights = r.readNum();

            if (SavedWithVersion >= 2)
            {
                _Flags = (int)r.readNum();
                _Menu = r.readByteNull();
                // Reverses the packing in saveFields. For 99 this gives role 99 & 15 = 3, type (99
                // >> 4) & 3 = 2, server user true and two-factor false.
                var UserTypeRole = r.readByte();
                _Role = (byte)((UserTypeRole) & 15);
                _ServerUser = ((UserTypeRole & 0x40) != 0);
                _UserType = (UserType)((UserTypeRole >> 4) & 3);
                _HasTwoFactor = ((UserTypeRole & 0x80) != 0);
                if (SavedWithVersion >= 3)
                    _Employee = (string)r.ReadKeyStr(typeof(Torlatec.DataModel.Employee));
                if (SavedWithVersion >= 4)
                    _Expire = Streaming.readSmallDateNull(r);
            }
        }

        /// <summary>
        /// CompanyUserAccess
        /// </summary>
        public CompanyUserAccess() { }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                // Assignment takes effect only while the id is still 0; later values are ignored.
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
