using Torlatec.Common;
using System;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <inheritdoc cref="Torlatec.Common.TorlatecChildEntity" />
    /// <summary>
    /// PartnerProspect represent a table under Torlatec ERP (Enterprise Resource Planning) related to Partners (Prospects).
    /// </summary>
    public class PartnerProspect : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, Torlatec.Common.IdKey, IRowId, IdKeyName
    {
        /// <summary>
        /// The master is always reported as set, and its type is Partner.
        /// </summary>
        new public bool MasterIsSet() { return true; }
        new public Type GetMaster() { return typeof(Torlatec.DataModel.Partner); }

        /// <summary>
        /// Copies the country from a Partner, and the Pid only when the partner type is 2. Any
        /// other argument is ignored.
        /// </summary>
        new public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            Torlatec.DataModel.Partner master = MasterEntity as Torlatec.DataModel.Partner;
            if (master != null)
            {
                _Country = master._CountryId;
                if (master.__PType() == 2)
                    _Pid = master.Pid;
            }
        }

        /// <summary>
        /// The key string is RowId as text. Setting it parses the text back into RowId.
        /// </summary>
        public string KeyStr
        {
            get
            {
                return NumberConvert.ToStringNull(RowId);
            }
            set
            {
                this.RowId = (int)NumberConvert.ToInt(value);
            }
        }

        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr
        {
            get
            {
                return nameof(RowId);
            }
        }

        public DateTime _UpdatedAt;
        public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }
        public object Attachment { get; set; }
        /// <summary>
        /// This is bit 0 of AttachmentFlags, which is streamed only when nonzero.
        /// </summary>
        public bool HasNotes { set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); } get { return (AttachmentFlags & 1) != 0; } }
        public bool HasDocs { set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } get { return (AttachmentFlags & 2) != 0; } }
        internal byte AttachmentFlags;

        public const int CLASSID = 309;

        private int _CompanyId;
        /// <summary>
        /// Row id, auto incremented number.
        /// Required: False.
        /// </summary>
        public int _RowId;
        /// <summary>
        /// The uid of a creator, refering to the user who created this prospect.
        /// Required: False.
        /// </summary>
        public int _CreatedUid;
        /// <summary>
        /// Main key to connect with the partner module.
        /// Required: False.
        /// </summary>
        public int _Pid;
        /// <summary>
        /// The uid of a partner, refering to the user who is linked to this prospect.
        /// </summary>
        public int _LinkedToUid;
        /// <summary>
        /// Name of the part in the prospect.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _Name;
        /// <summary>
        /// The username of the partner assosiated with the prospect.
        /// </summary>
        public string _UserName;
        /// <summary>
        /// The name of the partner connected to prospect.
        /// </summary>
        public string _LinkedToUserName;
        /// <summary>
        /// Address of the prospect.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _Address1;
        /// <summary>
        /// Address of the prospect, second dedicated line.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _Address2;
        /// <summary>
        /// Address of the prospect, for unit number and other adresses.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _Address3;
        /// <summary>
        /// The zipcode part of the address under prospect.
        /// Required: 0.
        /// Max character count: 12.
        /// </summary>
        public string _ZipCode;
        /// <summary>
        /// The city part of the address under prospect.
        /// Required: 0.
        /// Max character count: 30.
        /// </summary>
        public string _City;
        /// <summary>
        /// The area part of the address under prospect.
        /// Required: 0.
        /// Max character count: 30.
        /// </summary>
        public string _Area;
        /// <summary>
        /// The phone number of the prospect.
        /// Required: 0.
        /// Max character count: 20.
        /// </summary>
        public string _Phone;

        /// <summary>
        /// The legal identification of the prospect.
        /// Required: 0.
        /// Max character count: 20.
        /// </summary>
        public string _LegalIdent;

        /// <summary>
        /// The website of prospect.
        /// Required: 0.
        /// Max character count: 100.
        /// </summary>
        public string _Www;

        /// <summary>
        /// The contact person of the prospect.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _ContactPerson;

        /// <summary>
        /// The contract person's email address of prospect.
        /// Required: 0.
        /// Max character count: 60.
        /// </summary>
        public string _ContactEmail;

        /// <summary>
        /// The mobile number of the prospect.
        /// Required: 0.
        /// Max character count: 30.
        /// </summary>
        public string _MobilPhone;

        /// <summary>
        /// The comment of the prospect.
        /// Required: 0.
        /// Max character count: 500.
        /// </summary>
        public string _Comment;

        /// <summary>
        /// The industry code of the prospect.
        /// Required: 0.
        /// </summary>
        public string _IndustryCode;

        /// <summary>
        /// The country of the prospect.
        /// Required: 0.
        /// </summary>
        public CountryCode _Country;

        /// <summary>
        /// The laguage of the prospect.
        /// Required: 0.
        /// </summary>
        public Language _Language;

        /// <summary>
        /// Type of a company prospect.
        /// Required: False.
        /// </summary>
        public CompanyType _CompanyType;

        /// <summary>
        /// Where the contact with the prospect came from.
        /// Required: False.
        /// </summary>
        public ContactFrom _CommingFrom;

        /// <summary>
        /// The ERP system the prospect is currently using.
        /// Required: False.
        /// </summary>
        public ERPSystem _CurrentERP;

        /// <summary>
        /// The total amount of users that uses Torlatec.
        /// Required: False.
        /// </summary>
        public int _NumberOfUsers;

        /// <summary>
        /// A group id refering to a customer with a special group.
        /// </summary>
        public int _Group;

        /// <summary>
        /// Created date of a prospect.
        /// Required: False.
        /// </summary>
        public DateTime _Created;

        /// <summary>
        /// Action field describing the last or lowest grade action to a customer.
        /// Required: False.
        /// </summary>
        public FollowUpAction _Action;

        /// <summary>
        /// A closing reason describing why a closed prospect has been closed.
        /// Required: False.
        /// </summary>
        public CloseReasonType _CloseReason;

        /// <summary>
        /// Describes if a partner is part of the Torlatec company.
        /// Required: False.
        /// </summary>
        public byte _UniEmployee;

        /// <summary>
        /// Chances of a prospect becoming a partner.
        /// Required: False.
        /// </summary>
        public byte _Probability;

        /// <summary>
        /// The unqiue system number (serial number) assigned to a partner.
        /// Required: False.
        /// </summary>
        public int _Sid;

        private short _Modules;
        private byte _Flags;

        public Type BaseEntityType()
        {
            return typeof(PartnerProspect);
        }
        /// <summary>
        /// Once either side has a row id, records compare by _RowId alone. Two unsaved records with
        /// row id 0 compare by reference.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var prospect = obj as PartnerProspect;
            if (prospect != null && (prospect._RowId != 0 || _RowId != 0))
                return _RowId == prospect._RowId;
            return ReferenceEquals(this, prospect);
        }
        public override int GetHashCode()
        {
            // All unsaved records hash to 0.
            return _RowId;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Blocked user.
        /// Required: False.
        /// </summary>
        public bool _Blocked { set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } get { return (_Flags & 1) != 0; } }

        /// <summary>
        /// Inactive users.
        /// Required: False.
        /// </summary>
        public bool _InActive { set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } get { return (_Flags & 2) != 0; } }

        /// <summary>
        /// Show if company uses the Ledger module.
        /// Required: False.
        /// </summary>
        public bool _Ledger { set { _Modules = (short)((_Modules & ~1) | (value ? 1 : 0)); } get { return (_Modules & 1) != 0; } }

        /// <summary>
        /// Show if company uses the Logistic module.
        /// Required: False.
        /// </summary>
        public bool _Logistic { set { _Modules = (short)((_Modules & ~2) | (value ? 2 : 0)); } get { return (_Modules & 2) != 0; } }

        /// <summary>
        /// Show if company uses the Production module.
        /// Required: False.
        /// </summary>
        public bool _Production { set { _Modules = (short)((_Modules & ~4) | (value ? 4 : 0)); } get { return (_Modules & 4) != 0; } }

        /// <summary>
        /// Show if company uses the Project module.
        /// Required: False.
        /// </summary>
        public bool _Project { set { _Modules = (short)((_Modules & ~8) | (value ? 8 : 0)); } get { return (_Modules & 8) != 0; } }

        /// <summary>
        /// Show if company uses the Time module.
        /// Required: False.
        /// </summary>
        public bool _Time { set { _Modules = (short)((_Modules & ~16) | (value ? 16 : 0)); } get { return (_Modules & 16) != 0; } }

        /// <summary>
        /// Show if company uses the CRM module.
        /// Required: False.
        /// </summary>
        public bool _Crm { set { _Modules = (short)((_Modules & ~32) | (value ? 32 : 0)); } get { return (_Modules & 32) != 0; } }

        /// <summary>
        /// Show if company uses the Asset module.
        /// Required: False.
        /// </summary>
        public bool _Asset { set { _Modules = (short)((_Modules & ~64) | (value ? 64 : 0)); } get { return (_Modules & 64) != 0; } }

        /// <summary>
        /// Show if company uses the 'on the Go'-mobil module.
        /// Required: False.
        /// </summary>
        public bool _Mobil { set { _Modules = (short)((_Modules & ~128) | (value ? 128 : 0)); } get { return (_Modules & 128) != 0; } }

        public int Version(int ClientAPIVersion) { return 1; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Presence mask: each optional field gets one bit and is written only when that bit is
            // set. Value 1 is never used. loadFields must test the same bits in the same stream
            // order.
            var mask = 0;
            if (_Address1 != null)
                mask |= 2;
            if (_Address2 != null)
                mask |= 4;
            if (_Address3 != null)
                mask |= 8;
            if (_City != null)
                mask |= 16;
            if (_Phone != null)
                mask |= 32;
            if (_ZipCode != null)
                mask |= 64;
            // Enum fields count as present only when nonzero, so a zero value is never written.
            if (_CompanyType != 0)
                mask |= 128;
            if (_CurrentERP != 0)
                mask |= 256;
            if (_CommingFrom != 0)
                mask |= 512;
            if (_Language != 0)
                mask |= 1024;
            if (_Area != null)
                mask |= 2048;
            if (_NumberOfUsers != 0)
                mask |= 4096;
            if (AttachmentFlags != 0)
                mask |= 8192;
            if (_Www != null)
                mask |= 16384;
            if (_LegalIdent != null)
                mask |= 32768;
            if (_ContactPerson != null)
                mask |= 65536;
            if (_ContactEmail != null)
                mask |= 131072;
            if (_Comment != null)
                mask |= 262144;
            if (_MobilPhone != null)
                mask |= 524288;
            // These fields use Streaming.HasValue instead of a plain zero check.
            if (Streaming.HasValue(_LinkedToUid))
                mask |= 1048576;
            if (_Group != 0)
                mask |= 2097152;
            if (_Action != 0)
                mask |= 4194304;
            if (_CloseReason != 0)
                mask |= 8388608;
            if (_UniEmployee != 0)
                mask |= 16777216;
            if (_Modules != 0)
                mask |= 33554432;
            if (Streaming.HasValue(_Probability))
                mask |= 67108864;
            if (Streaming.HasValue(_Sid))
                mask |= 134217728;
            // The mask comes first. Row id, Pid, creator, created date and name are then always
            // written.
            w.writeNum(mask);
            w.writeNum(_RowId);
            w.writeNum(_Pid);
            w.writeNum(_CreatedUid);
            Streaming.writeSmallDateTime(_Created, w);
            Streaming.writeString(_Name, w);
            if ((mask & 2) != 0)
                Streaming.writeString(_Address1, w);
            if ((mask & 4) != 0)
                Streaming.writeString(_Address2, w);
            if ((mask & 8) != 0)
                Streaming.writeString(_Address3, w);
            if ((mask & 16) != 0)
                Streaming.writeString(_City, w);
            if ((mask & 32) != 0)
                Streaming.writeString(_Phone, w);
            if ((mask & 64) != 0)
                Streaming.writeString(_ZipCode, w);
            // Stream order is not bit order. Area (2048) follows zip code (64), and the enum bytes
            // (128 to 1024) come later, after flags and country.
            if ((mask & 2048) != 0)
                Streaming.writeString(_Area, w);
            if ((mask & 4096) != 0)
                StreamingManager.writeNum(_NumberOfUsers, w);
            if ((mask & 8192) != 0)
                w.writeByte(AttachmentFlags);
            if ((mask & 16384) != 0)
                Streaming.writeString(_Www, w);
            if ((mask & 32768) != 0)
                Streaming.writeString(_LegalIdent, w);
            if ((mask & 65536) != 0)
                Streaming.writeString(_ContactPerson, w);
            if ((mask & 131072) != 0)
                Streaming.writeString(_ContactEmail, w);
            if ((mask & 262144) != 0)
                Streaming.writeString(_Comment, w);
            if ((mask & 524288) != 0)
                Streaming.writeString(_MobilPhone, w);
            if ((mask & 2097152) != 0)
                StreamingManager.writeNum(_Group, w);
            // _Flags and _Country are always written, between the string block and the enum block.
            w.writeByte(_Flags);
            w.writeByte((byte)_Country);
            if ((mask & 128) != 0)
                w.writeByte((byte)_CompanyType);
            if ((mask & 256) != 0)
                w.writeByte((byte)_CurrentERP);
            if ((mask & 512) != 0)
                w.writeByte((byte)_CommingFrom);
            if ((mask & 1024) != 0)
                w.writeByte((byte)_Language);
            // The linked user name is written only together with the linked uid.
            if ((mask & 1048576) != 0)
            {
                w.writeNum(_LinkedToUid);
                Streaming.writeString(_LinkedToUserName, w);
            }
            // _UserName is always written, whatever the mask says.
            Streaming.writeString(_UserName, w);
            if ((mask & 4194304) != 0)
                w.writeByte((byte)_Action);
            if ((mask & 8388608) != 0)
                w.writeByte((byte)_CloseReason);
            if ((mask & 16777216) != 0)
                w.writeByte(_UniEmployee);
            if ((mask & 33554432) != 0)
                w.writeNum(_Modules);
            if ((mask & 67108864) != 0)
                w.writeByte(_Probability);
            if ((mask & 134217728) != 0)
                w.writeNum(_Sid);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is accepted.
            if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            var mask = (int)r.readNum();
            _RowId = (int)r.readNum();
            _Pid = (int)r.readNum();
            _CreatedUid = (int)r.readNum();
            _Created = Streaming.readSmallDateTime(r);
            // The read limits match the field rules: name 60, city 30, phone 20, zip code 12, and
            // so on.
            _Name = r.readString(60);
            if ((mask & 2) != 0)
                _Address1 = r.readString(60);
            else
                _Address1 = null;
            if ((mask & 4) != 0)
                _Address2 = r.readString(60);
            else
                _Address2 = null;
            if ((mask & 8) != 0)
                _Address3 = r.readString(60);
            else
                _Address3 = null;
            if ((mask & 16) != 0)
                _City = r.readString(30);
            else
                _City = null;
            if ((mask & 32) != 0)
                _Phone = r.readString(20);
            else
                _Phone = null;
            if ((mask & 64) != 0)
                _ZipCode = r.readString(12);
            else
                _ZipCode = null;
            if ((mask & 2048) != 0)
                _Area = r.readString(30);
            else
                _Area = null;
            // _NumberOfUsers and _Group, read later, keep their full int range.
            if ((mask & 4096) != 0)
                _NumberOfUsers = (int)r.readNum();
            else
                _NumberOfUsers = 0;
            // When its bit is absent, AttachmentFlags is not reset. The same holds for the enum
            // and byte fields read after _Country, which keep their earlier values.
            if ((mask & 8192) != 0)
                AttachmentFlags = r.readByte();
            if ((mask & 16384) != 0)
                _Www = Streaming.readString(r, 100);
            else
                _Www = null;
            if ((mask & 32768) != 0)
                _LegalIdent = r.readString(20);
            else
                _LegalIdent = null;
            if ((mask & 65536) != 0)
                _ContactPerson = r.readString(60);
            else
                _ContactPerson = null;
            if ((mask & 131072) != 0)
                _ContactEmail = r.readString(60);
            else
                _ContactEmail = null;
            if ((mask & 262144) != 0)
                _Comment = r.readString(500);
            else
                _Comment = null;
            if ((mask & 524288) != 0)
                _MobilPhone = r.readString(30);
            else
                _MobilPhone = null;
            if ((mask & 2097152) != 0)
                _Group = (int)r.readNum();
            else
                _Group = 0;
            _Flags = r.readByte();
            _Country = (CountryCode)r.readByte();
            if ((mask & 128) != 0)
                _CompanyType = (CompanyType)r.readByte();
            if ((mask & 256) != 0)
                _CurrentERP = (ERPSystem)r.readByte();
            if ((mask & 512) != 0)
                _CommingFrom = (ContactFrom)r.readByte();
            if ((mask & 1024) != 0)
                _Language = (Language)r.readByte();
            // When this bit is absent, only _LinkedToUid is reset; _LinkedToUserName keeps its
            // earlier value.
            if ((mask & 1048576) != 0)
            {
                _LinkedToUid = (int)r.readNum();
                _LinkedToUserName = r.readString();
            }
            else
                _LinkedToUid = 0;
            _UserName = r.readString();
            if ((mask & 4194304) != 0)
                _Action = (FollowUpAction)r.readByte();
            if ((mask & 8388608) != 0)
                _CloseReason = (CloseReasonType)r.readByte();
            if ((mask & 16777216) != 0)
                _UniEmployee = r.readByte();
            if ((mask & 33554432) != 0)
                _Modules = (short)r.readNum();
            if ((mask & 67108864) != 0)
                _Probability = r.readByte();
            if ((mask & 134217728) != 0)
                _Sid = (int)r.readNum();
        }
        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get => _RowId; set { _RowId = value; } }
        public PartnerProspect()
        {
        }
    }
}
