using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    /// <summary>
    /// User account; settings are packed as bits of _Flags, attachment state as bits of
    /// AttachmentFlags.
    /// </summary>
    public class User : TorlatecBaseEntity, IRowId
    {
        byte AttachmentFlags;

        /// Login is limited to 50 characters.<br/>
        public const int MaxLengthLogin = 50;
        public const bool _IncludeFilterInLayout = true;
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)(AttachmentFlags & ~1 | (value ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)(AttachmentFlags & ~2 | (value ? 2 : 0)); } }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            var picoAPI = MasterEntity as Partner;
            if (picoAPI != null)
                _Pid = picoAPI.Pid;
        }

        /// <summary>
        /// User 
        /// Is the primary key for table 'User' also used to identify the user who creat or any mutations to a record.
        /// </summary>
        public const int CLASSID = 2;

        private int _CompanyId;
        private int _Uid;
        private int _Pid;

        /// <summary>
        /// LoginId 
        /// Is the user's login id and also the primary key for 'User'<br/>
        /// If you create a new user you can assign 'LoginId'. Torlatec will not allow two users with the same name, so you should be sure if the login is not already is use.<br/>
        /// 'LoginId' can be changed at any time and will become effective after exiting the program, to be sure use logout() and then login().<br/>
        /// 'LoginId' is limited to alphanumeric and space with a max lenght of 50 characters.
        /// </summary>
        public string _LoginId;
        /// <summary>
        /// Name is Users displayed name.<br/>
        /// If 'Name' is not sent then 'LoginId' us then assigned to 'Name'
        /// </summary>
        public string _Name;
        /// <summary>
        /// Users licensed company name and is limited to alphanumeric and space with a max lenght of 50 characters.<br/>
        /// Torlatec licensee from Torlatec will have 125 character in the company name.
        /// </summary>
        public string _CompanyName;
        public string _Printer;
        public string _StoragePath;
        public string _AppDocPath;
        /// <summary>
        /// If the user need Email allert form torlatec.
        /// </summary>
        public string _Email;
        /// <summary>
        /// Status can be 0 is Normal, 1 is inactive and 2 is blocked.<br/>
        /// You cannot release 'Status'.
        /// </summary>
        public byte _Status;
        /// <summary>
        /// _Role<br/>
        /// 1 = Administrator<br/>
        /// You can only assign access to companies if you are administrator.
        /// </summary>
        public byte _Role;
        /// <summary>
        /// When the user was created.
        /// </summary>
        public DateTime _Created;

        public DateTime _ExitAsPartner;
        /// <summary>
        /// The Users Nationally.
        /// </summary>
        public CountryCode _Nationality;
        /// <summary>
        /// The phone country code used to detmine which country the user is all.
        /// </summary>
        public short _CountryCode;
        /// <summary>
        /// The user phone number.
        /// </summary>
        public long _Phone;

        private int _Flags;

        public byte _Theme;
        public byte _Language;
        public byte _DelayUser;
        public int _DefaultCompany;
        public int _Belongs2Pid;
        public int _CreatedBy;

        /// <summary>
        /// Bits 1, 2, 4 and 0x10000 are inverted: a clear bit means true, so a zeroed _Flags reads
        /// these as enabled.
        /// </summary>
        public bool _AutoDropDown
        {
            get { return (_Flags & 1) == 0; }
            set { _Flags = (_Flags & ~1) | (!value ? 1 : 0); }
        }
        /// <summary>
        /// Default close page on escape key. <br/>Used to prevent accident loss of data if using shortkey 'ESC' is used when they should have been pressed arrow key on keyboards to copy cell below. 
        /// </summary>
        public bool _ClosePageOnEsc
        {
            get { return (_Flags & 2) == 0; }
            set { _Flags = (_Flags & ~2) | (value ? 0 : 2); }
        }
        /// <summary>
        /// Default is True. Used by clients to determine if multi client login is allowed.
        /// </summary>
        public bool _MultiplyLogin
        {
            get { return (_Flags & 4) == 0; }
            set { _Flags = (_Flags & ~4) | (value ? 0 : 4); }
        }
        /// <summary>
        /// Default False
        /// </summary>
        public bool _AllowMathExpression
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (_Flags & ~8) | (value ? 8 : 0); }
        }

        /// <summary>
        /// Terms and Conditions are Accepted by the licensee to sign two password less, for each login 
        /// </summary>
        public bool _TermsAccepted
        {
            get { return (_Flags & 0x10) != 0; }
            set { _Flags = (_Flags & ~0x10) | (value ? 0x10 : 0); }
        }
        /// <summary>
        /// Used by Torlatec to auto save data to avoid user loss of data when a user logout or if the program crash.
        /// </summary>
        public bool _AutoSave
        {
            get { return (_Flags & 0x20) != 0; }
            set { _Flags = (_Flags & ~0x20) | (value ? 0x20 : 0); }
        }

        public bool _ColumnFilter
        {
            get { return (_Flags & 0x40) != 0; }
            set { _Flags = (_Flags & ~0x40) | (value ? 0x40 : 0); }
        }

        public bool _ServerUser
        {
            // Bits 7-8 hold _UserType (0-3); ServerUser is true only for type 1 (0x80), and
            // setting it overwrites the whole type.
            get { return (_Flags & 0x180) == 0x80; }
            set { _Flags = (_Flags & ~0x180) | (value ? 0x80 : 0); }
        }

        public UserType _UserType
        {
            get { return (UserType)((_Flags >> 7) & 3); }
            // Only the low two bits of the value are kept; e.g. 5 is stored as 1.
            set { _Flags = (_Flags & ~0x180) | (((int)value & 3) << 7); }
        }

        public bool _UnlimitedSpeed
        {
            get { return (_Flags & 0x200) != 0; }
            set { _Flags = (_Flags & ~0x200) | (value ? 0x200 : 0); }
        }

        public bool _ShowGridLines
        {
            get { return (_Flags & 0x400) != 0; }
            set { _Flags = (_Flags & ~0x400) | (value ? 0x400 : 0); }
        }

        public bool _Delay
        {
            get { return (_Flags & 0x800) != 0; }
            set { _Flags = (_Flags & ~0x800) | (value ? 0x800 : 0); }
        }
        public bool _ConfirmDelete
        {
            get { return (_Flags & 0x1000) != 0; }
            set { _Flags = (_Flags & ~0x1000) | (value ? 0x1000 : 0); }
        }
        public bool _UseDefaultBrowser
        {
            get { return (_Flags & 0x2000) != 0; }
            set { _Flags = (_Flags & ~0x2000) | (value ? 0x2000 : 0); }
        }
        /// <summary>
        /// If true then the overview page is set as the default page onLogin for the given user.
        /// </summary>
        public bool _CompaniesOverview
        {
            get { return (_Flags & 0x4000) != 0; }
            set { _Flags = (_Flags & ~0x4000) | (value ? 0x4000 : 0); }
        }
        /// <summary>
        /// If True User Marketing is Enabled, is used to fetch the community bar.
        /// </summary>
        public bool _Marketing
        {
            get { return (_Flags & 0x8000) != 0; }
            set { _Flags = (_Flags & ~0x8000) | (value ? 0x8000 : 0); }
        }

        /// <summary>
        /// Default is empty - Highlight cell and heading and show arrow in header
        /// </summary>
        public bool _HighlightRow
        {
            get { return (_Flags & 0x10000) == 0; }
            set { _Flags = (_Flags & ~0x10000) | (value ? 0 : 0x10000); }
        }

        public bool _AutoDropDownBigData
        {
            get { return (_Flags & 0x20000) != 0; }
            set { _Flags = (_Flags & ~0x20000) | (value ? 0x20000 : 0); }
        }

        public bool _LimitOdata
        {
            get { return (_Flags & 0x40000) != 0; }
            set { _Flags = (_Flags & ~0x40000) | (value ? 0x40000 : 0); }
        }

        /// <summary>
        /// If not in API is false. In TorlatecClient it is set to true when the user has been opened from a worker.
        /// </summary>
        public bool _LightUser
        {
            get { return false; }
        }

        public int RowId { get { return _Uid; } }

        public override bool Equals(object obj)
        {
            var rec = obj as User;
            // Users with Uid 0 compare by reference only.
            if (rec != null && rec != null && rec._Uid != 0)
            {
                return _Uid == rec._Uid;
            }
            else
                return (obj == this);
        }

        public override int GetHashCode()
        {
            return this._Uid;
        }

        public Type BaseEntityType()
        {
            return typeof(User);
        }

        /// <summary>
        /// Stream version grows with client API: below 76 gives 7, 76 gives 8, 77 gives 9, 78-80
        /// give 10, 81-93 give 11, 94 and up give 12.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 94)
            {
                if (ClientAPIVersion < 81)
                {
                    if (ClientAPIVersion < 78)
                    {
                        if (ClientAPIVersion < 77)
                        {
                            if (ClientAPIVersion < 76)
                                return 7;
                            return 8;
                        }
                        return 9;
                    }
                    return 10;
                }
                return 11;
            }
            return 12;
        }

        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Over-long strings are dropped to null before writing, changing this instance, so a
            // save can lose the value.
            if (this._CompanyName != null && this._CompanyName.Length > 100)
                this._CompanyName = null;
            if (this._Email != null && this._Email.Length > 100)
                this._Email = null;
            if (this._Name != null && this._Name.Length > 100)
                this._Name = null;
            if (this._Printer != null && this._Printer.Length > 200)
                this._Printer = null;
            if (this._StoragePath != null && this._StoragePath.Length > 1000)
                this._StoragePath = null;
            if (this._AppDocPath != null && this._AppDocPath.Length > 1000)
                this._AppDocPath = null;
            // Status above 2 is reset to 0 (normal).
            if (this._Status > 2)
                this._Status = 0;
            w.writeNum(this._Uid);
            w.write(this._LoginId);
            w.write(this._Name);
            w.write(this._Email);
            w.writeByte(this._Status);
            w.writeByte(this._Role);
            StreamingManager.writeSmallDateTime(this._Created, w);
            w.writeByte((byte)this._Nationality);
            w.writeByte(AttachmentFlags);
            w.writeNum(this._CountryCode);
            w.writeNum(this._Phone);
            w.writeNum(this._Pid);
            // Version 12 writes all flag bits; 10-11 keep the low 16 bits, and below 10 only the
            // low 8, losing bits such as 0x200 and up.
            if (SaveVersion >= 12)
            {
                w.writeNum(this._Flags);
                Streaming.writeSmallDate(this._ExitAsPartner, w);
            }
            else
            if (SaveVersion >= 10)
            {
                w.write((short)this._Flags);
                Streaming.writeSmallDate(this._ExitAsPartner, w);
            }
            else
                w.writeByte((byte)this._Flags);
            w.writeNum(this._DefaultCompany);
            w.writeByte(this._Theme);
            w.writeByte(this._Language);
            w.write(this._CompanyName);
            w.writeNum(this._Belongs2Pid);
            w.writeNum(this._CreatedBy);
            if (SaveVersion >= 8)
            {
                w.write(_Printer);
                w.write(_StoragePath);
            }
            if (SaveVersion >= 9)
            {
                w.write(_AppDocPath);
            }
            // Writes the trailing byte that loadFields reads into _DelayUser, so it is always 0 on
            // load.
            w.writeByte0();
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 7 to 12 are readable.
            if (SavedWithVersion < 7 || SavedWithVersion > 12)
                VersionException.Exit(this, SavedWithVersion);

            this._Uid = (int)r.readNum();
            var rec = this;
            // Read limits are smaller than the save limits: Name, Email and CompanyName are read
            // at 50 though saved up to 100.
            this._LoginId = Streaming.readString(r, rec._LoginId, MaxLengthLogin);
            this._Name = Streaming.readString(r, rec._Name, MaxLengthLogin);
            this._Email = Streaming.readString(r, rec._Email, MaxLengthLogin);
            this._Status = r.readByte();
            this._Role = r.readByte();
            this._Created = StreamingManager.readSmallDateTime(r);

            this._CompanyId = r.CompanyId;

            this._Nationality = (CountryCode)r.readByte();
            AttachmentFlags = r.readByte();
            this._CountryCode = Streaming.readNum16Null(r);
            this._Phone = Streaming.readNum64Null(r);
            this._Pid = Streaming.readNum32Null(r);

            if (SavedWithVersion >= 12)
            {
                this._Flags = (int)r.readNum();
                this._ExitAsPartner = Streaming.readSmallDateNull(r);
            }
            else if (SavedWithVersion >= 10)
            {
                // readInt16 sign-extends, so the value is masked to the 16 bits written at
                // versions 10-11.
                this._Flags = r.readInt16() & 0xFFFF;
                this._ExitAsPartner = Streaming.readSmallDateNull(r);
            }
            else
                this._Flags = r.readByte();

            _DefaultCompany = (int)r.readNum();
            _Theme = r.readByte();
            this._Language = r.readByte();
            this._CompanyName = Streaming.readString(r, rec._CompanyName, MaxLengthLogin);
            this._Belongs2Pid = Streaming.readNum32Null(r);
            this._CreatedBy = Streaming.readNum32Null(r);

            if (SavedWithVersion >= 8)
            {
                _Printer = Streaming.readString(r, rec._Printer, 200);
                // Paths are read at 250 characters though saved up to 1000.
                _StoragePath = Streaming.readString(r, rec._StoragePath, 250);
            }
            if (SavedWithVersion >= 9)
            {
                _AppDocPath = Streaming.readString(r, rec._AppDocPath, 250);
            }
            _DelayUser = r.readByte();
        }

        public User()
        {
            // 0x24 sets MultiplyLogin off and AutoSave on; inverted bits that stay clear give
            // AutoDropDown, ClosePageOnEsc and HighlightRow true.
            _Flags = 0x24;
            _Theme = 3;
        }

        public int CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                /* only set value if not already set */
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
        
        public int Uid
        {
            get
            {
                return _Uid;
            }
            internal set
            {
                _Uid = value;
            }
        }
        public int Pid
        {
            get { return _Pid; }
        }

        public bool _HasTwoFactor { get { return (AttachmentFlags & 4) != 0; } }
     }
}
