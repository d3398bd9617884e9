using System;
using System.Runtime.CompilerServices;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public partial class UserReport : TorlatecStreamableEntity
    {
        public const int CLASSID = 101;
        /// <summary>
        /// Owning company; never written to the stream, loadFields takes it from the reader.
        /// </summary>
        private int _CompanyId;
        private byte _ReportVersion;
        private int _RowId;
        private int _Uid;
        public string _Name; public string _Comment;
        private byte _Flags;
        public UserRoles _UserRole;
        /// <summary>
        /// Used for setting the module, can only be changed if role is Administrator</summary>
        public byte _Module;
        /// <summary>
        /// Used for setting country, can only be changed if role is Administrator</summary>
        public byte _Country;
        /// <summary>
        /// (Optional) Used to set a specific company to be opened when the report is opened</summary>
        public int _ForCompanyId;
        /// <summary>
        /// Optional data stored for each custom report - see description in documentation, Custom reports</summary>
        public int _ForSubId;
        public DateTime _UpdatedAt;
        /// <summary>
        /// The actual layout of report. Normally gziped</summary>
        public byte[] _Layout;
    
         public bool MasterIsSet() { return true; }
         public new System.Type GetMaster() { return typeof(Company); }
         public new void SetMaster(TorlatecBaseEntity MasterEntity) { var m = MasterEntity as Company; if (m != null) _CompanyId = m.RowId; }
         /// <summary>
         /// Each flag property owns one bit of _Flags: 1 OpenForEdit, 2 AllUsers, 4 Compressed, 8
         /// AllCompanies, 16 Default, 32 CustomSource, 64 Whitelisted. Setting one bit leaves the
         /// others as they are.
         /// </summary>
         public bool _OpenForEdit { get { return 0 != (_Flags & 1); } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
         public bool _AllUsers { get { return 0 != (_Flags & 2); } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
         public bool _Compressed { get { return 0 != (_Flags & 4); } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
         /// <summary>
        /// If set the report will be available in all companies. Only valid for roles Administrator & Developer</summary>
         public bool _AllCompanies { get { return 0 != (_Flags & 8); } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
         /// <summary>
        /// If set then this is used as the default report - report opens up when user start Torlatec. Only valid for roles Administrator and Developer</summary>
         public bool _Default { get { return 0 != (_Flags & 16); } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
         /// <summary>
        /// If set the custom source parameter (ForRowId) specified can be modified when opening the report. if not set the user cannot modify it
        /// </summary>
         public bool _CustomSource { get { return 0 != (_Flags & 32); } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
         public bool _Whitelisted { get { return 0 != (_Flags & 64); } set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); } }

        public System.Type BaseEntityType()
        {
            return typeof(UserReport);
        }

        /// <summary>
        /// Two reports with any nonzero RowId compare by RowId, so unsaved reports (both RowId 0)
        /// are equal only to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as UserReport;
            return (other != null && (_RowId != 0 || other._RowId != 0)) ? _RowId == other._RowId : ReferenceEquals(this, other);
        }

        /// <summary>
        /// Consistent with Equals only while RowId stays unchanged after the report is placed in a
        /// hash set or dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        #region StreamVersion Load & Save methods
        /// <summary>
        /// Maps the client API version to the stream version, e.g. client 76 gets 4, 77 to 89 get
        /// 5, 90 to 92 get 6 and 93 or later get 7.
        /// </summary>
        public int Version(Int32 ClientAPIVersion)
        {
            if (ClientAPIVersion < 93)
            {
                if (ClientAPIVersion < 90)
                {
                    if (ClientAPIVersion < 77)
                        return 4;
                    return 5;
                }
                return 6;
            }
            return 7;
        }

        public int ClassId() { return CLASSID; }

        public virtual byte __ReportVersion() { return _ReportVersion; }

        /// <summary>
        /// Field order here must match loadFields exactly for each version.
        /// </summary>
        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_Uid);
            // Saving also changes _ForCompanyId on this object: it becomes 0 for all-company
            // reports, otherwise an unset value takes the writer's company.
            if (_AllCompanies)  // if save for all companies, we want _ForCompanyId = 0, so it works in all
                _ForCompanyId = 0;
            else if (_ForCompanyId == 0)
                _ForCompanyId = w.CompanyId;
            w.writeNum(_ForCompanyId);
            w.writeByte(_Flags);
            w.write(_Name);
            w.write(_Comment);
            if (SaveVersion >= 5)
                Streaming.writeSmallDateTime(_UpdatedAt, w);
            // Role is written only from version 6 and module and country only from version 7,
            // matching what loadFields reads.
            if (SaveVersion >= 6)
                w.writeByte((byte)_UserRole);
            if (SaveVersion >= 7)
            {
                w.writeByte(_Module);
                w.writeByte(_Country);
            }
            w.writeNum(__ReportVersion());
            w.writeNum(_ForSubId);
            StreamingManager.writeBytes(_Layout, w);
        }

        /// <summary>
        /// Accepts stream versions 4 to 7 only; anything else goes to VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion < 4 || SavedWithVersion > 7)
                VersionException.Exit(this, SavedWithVersion);

            _RowId = (int)r.readNum();
            _Uid = (int)r.readNum();
            _ForCompanyId = Streaming.readNum32Null(r);
            _Flags = r.readByte();
            _CompanyId = r.CompanyId; 
            // The old _Name and _Comment values are passed in, and the limits are 40 and 200
            // characters.
            _Name = Streaming.readStringClientOrg(r, _Name, 40);
            _Comment = Streaming.readStringClientOrg(r, _Comment,  200);
            if (SavedWithVersion >= 5)
                _UpdatedAt = Streaming.readSmallDateTimeNull(r);
            if (SavedWithVersion >= 6)
                _UserRole = (UserRoles)r.readByte();
            if (SavedWithVersion >= 7)
            {
                _Module = Streaming.readByteNull(r);
                _Country = Streaming.readByteNull(r);
            }
            
            // A report version written as a number is cast to a byte here, so values above 255
            // keep only their low 8 bits.
            _ReportVersion = (byte)r.readNum();
            _ForSubId = Streaming.readNum32Null(r);
            _Layout = Streaming.readBytes(r);
        }
        #endregion

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }


        /// <summary>
        /// New reports start with flag 8 set, so they default to all companies.
        /// </summary>
        public UserReport() { _Flags = 8; /*default : _AllCompanies = true */ }

        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int Uid { get { return _Uid; } }
        #region Simple properties
        #endregion
        #region Evolve Properties
        #endregion
    }
}
