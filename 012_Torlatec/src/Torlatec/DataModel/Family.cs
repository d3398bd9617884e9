/*
 * Defines stored records for payment-file settings, debtor email settings and debtor message
 * texts, plus the CRM campaign and campaign member entities. The three CompanySetup subclasses
 * pack their own fields into the _Data byte array with a separate company-bound writer, then call
 * base.saveFields. Loading runs the other way: base.loadFields first, then _Data is unpacked.
 * CrmCampaign and CrmCampaignMember write straight into the supplied writer, with the field set
 * chosen by a version derived from the client API version. CrmCampaign keeps its user-defined
 * fields either as packed bytes or as an unpacked row, and converts between the two only when
 * needed.
 */
using System;
using Torlatec.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Payment-file settings kept as one setup subtype. The blob carries no field tags, so the
    /// seven fields must be read back in exactly the order they are written.
    /// </summary>
    public class CompanyPaymentSetup : CompanySetup
    {
        public string _DataSender;
        public string _AgreementId;
        public string _ContractorNumber;
        public string _ContractorAccount;
        public string _CreditAccount;
        public string _Kid;
        public long _ShipmentNumber;
        public override byte __SetupType() { return (byte)CompanySetupType.PaymentFileSetup; }
        /// <summary>
        /// _Data is assigned before the base call, so the base sees the bytes of this save and not
        /// an earlier one.
        /// </summary>
        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            // A separate writer bound to the same company collects the subtype fields, so they end
            // up as one blob instead of going into wOrg.
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            Streaming.writeString(_DataSender, w);
            Streaming.writeString(_AgreementId, w);
            Streaming.writeString(_ContractorNumber, w);
            Streaming.writeString(_ContractorAccount, w);
            Streaming.writeString(_CreditAccount, w);
            Streaming.writeString(_Kid, w);
            StreamingManager.writeNum(_ShipmentNumber, w);
            // loadFields stops reading before this byte, so it is never consumed when loading.
            w.writeByte0(); // next version                
            _Data = w.ToByteArrayAndExit();
            base.saveFields(wOrg, SaveVersion);
        }

        /// <summary>
        /// The base load must run first, because _Data is only filled by it; unpacking before that
        /// would read the previous or a null blob.
        /// </summary>
        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            // The reader over _Data is released at the end of the method, after the last field is
            // read.
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            _DataSender = r.readString();
            _AgreementId = r.readString();
            _ContractorNumber = r.readString();
            _ContractorAccount = r.readString();
            _CreditAccount = r.readString();
            _Kid = r.readString();
            _ShipmentNumber = StreamingManager.readNum(r);
            r.Release();
        }
    }

    /// <summary>
    /// Email-sending settings for one DebtorEmailType. The booleans share bits of the inherited
    /// _Flags, while optional strings inside _Data are guarded by their own flag byte.
    /// </summary>
    public class DebtorEmailSetup : CompanySetup
    {
        public const int SETUP_TYPE = (int)CompanySetupType.DebtorFormt;

        /// <summary>
        /// The type is stored in the inherited _SubType byte, so only the low byte of the enum
        /// value survives the cast.
        /// </summary>
        public DebtorEmailType _EmailType
        {
            get { return (DebtorEmailType)_SubType; }
            set { _SubType = (byte)value; }
        }

        public string _EmailSendFrom;
        public string _ReplyTo;
        public string _NameInEmail;

        public string _EmailSubject;
        public string _Body;

        public string _Bcc;
        public int _port;
        public string _host;
        public string _smtpUser;
        public string _smtpPassword;
        public byte[] _certificate;

        /// <summary>
        /// _Flags layout used by these properties: 0x02 Html, 0x04 Ssl, 0x08 AddSenderToCC
        /// (inverted), 0x10 AllowDifferentSender, 0x20 Unicode, 0x40 EmployeeAsSender, 0x80
        /// RemoveSpecialSign, and bits 8–9 the provider. Bit 0x01 is not touched here.
        /// </summary>
        public bool _Html    // Store in Flags
        {
            get { return 0 != (_Flags & 0x02); }
            set { if (value) _Flags |= 0x02; else _Flags &= ~0x02; }
        }

        public bool _Ssl    // Store in Flags
        {
            get { return 0 != (_Flags & 0x04); }
            set { if (value) _Flags |= 0x04; else _Flags &= ~0x04; }
        }

        /// <summary>
        /// The bit is inverted: when set it means false. A cleared _Flags of 0 therefore reads as
        /// true, which makes adding the sender to CC the default.
        /// </summary>
        public bool _AddSenderToCC    // Store in Flags
        {
            get { return 0 == (_Flags & 0x08); }
            set { if (!value) _Flags |= 0x08; else _Flags &= ~0x08; }
        }

        public bool _AllowDifferentSender    // Store in Flags
        {
            get { return 0 != (_Flags & 0x10); }
            set { if (value) _Flags |= 0x10; else _Flags &= ~0x10; }
        }

        public bool _Unicode    // Store in Flags
        {
            get { return 0 != (_Flags & 0x20); }
            set { if (value) _Flags |= 0x20; else _Flags &= ~0x20; }
        }
        public bool _EmployeeAsSender    // Store in Flags
        {
            get { return 0 != (_Flags & 0x40); }
            set { if (value) _Flags |= 0x40; else _Flags &= ~0x40; }
        }

        public bool _RemoveSpecialSign    // Store in Flags
        {
            get { return 0 != (_Flags & 0x80); }
            set { if (value) _Flags |= 0x80; else _Flags &= ~0x80; }
        }

        /// <summary>
        /// Two-bit field at bits 8–9. The getter shifts right by 8 and masks with 3. The setter
        /// clears those bits and ORs in the masked value. Example: setting 2 gives 2&lt;&lt;8 =
        /// 0x200, and _Flags 0x0206 reads back as (0x0206&gt;&gt;8)&amp;3 = 2. Only 0–3 fit, so 5
        /// would be stored as 1.
        /// </summary>
        public SenderProvidor _Providor    // Store in Flags
        {
            get { return (SenderProvidor)((_Flags >> 8) & 0x03);  }
            set { _Flags = (short)((_Flags & ~(0x3 << 8)) | ((((int)value) & 0x03) << 8)); }
        }

        public string _companySMTP;

        public override byte __SetupType() { return (byte)CompanySetupType.DebtorFormt; }

        /// <summary>
        /// Language, sender address, display name, subject and body are always written. Everything
        /// after them depends on the flag byte, so nulls cost no space beyond that byte.
        /// </summary>
        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            w.write((byte)_Language);
            Streaming.writeString(_EmailSendFrom, w);
            // we skip reply to because we save it in flags to save one byte
            // we skip ssl off because we save it in flags to save one byte
            // we skip unicode off because we save it in flags to save one byte
            Streaming.writeString(_NameInEmail, w);
            Streaming.writeString(_EmailSubject, w);
            Streaming.writeString(_Body, w);

            // Bit 0x01 covers the SMTP group, 0x02 covers reply-to and 0x04 covers company SMTP. A
            // nonzero _port or a certificate alone does not set 0x01, so they are stored only when
            // at least one of the four strings is non-null.
            byte flag = 0;
            if (_Bcc != null || _host != null || _smtpUser != null || _smtpPassword != null)
                flag |= 0x01;
            if (_ReplyTo != null)
                flag |= 0x02;
            if (_companySMTP != null)
                flag |= 0x04;

            w.write(flag);
            // The order of the group (Bcc, host, user, password, port, certificate) must match the
            // reads in loadFields.
            if ((flag & 0x01) != 0)
            {
                Streaming.writeString(_Bcc, w);
                Streaming.writeString(_host, w);
                Streaming.writeString(_smtpUser, w);
                Streaming.writeString(_smtpPassword, w);
                w.writeNum(_port);
                StreamingManager.writeBytes(_certificate, w);
            }
            if ((flag & 0x02) != 0)
                Streaming.writeString(_ReplyTo, w);
            if ((flag & 0x04) != 0)
                w.write(_companySMTP);

            _Data = w.ToByteArrayAndExit();
            base.saveFields(wOrg, SaveVersion);
        }

        /// <summary>
        /// Mirrors saveFields. A field whose flag bit is clear is not assigned at all, so it keeps
        /// whatever value the object already held instead of being reset.
        /// </summary>
        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            _Language = (Language)r.readByte();
            _EmailSendFrom = r.readString();
            // we skip reply to because we save it in flags to save one byte
            // we skip ssl off because we save it in flags to save one byte
            // we skip unicode off because we save it in flags to save one byte
            _NameInEmail = r.readString();
            _EmailSubject = r.readString();
            _Body = r.readString();

            // The single flag byte written by saveFields decides which optional groups follow in
            // the stream.
            byte flag = r.readByte();
            if ((flag & 0x01) != 0)
            {
                _Bcc = r.readString();
                _host = r.readString();
                _smtpUser = r.readString();
                _smtpPassword = r.readString();
                _port = (int)StreamingManager.readNum(r);
                _certificate = StreamingManager.readBytes(r);
            }
            if ((flag & 0x02) != 0)
                _ReplyTo = r.readString();
            if ((flag & 0x04) != 0)
                _companySMTP = r.readString();

            r.Release();
        }
    }

    /// <summary>
    /// A per-language message text for one DebtorEmailType, with the type held in the inherited
    /// _SubType byte.
    /// </summary>
    public class DebtorMessage : CompanySetup
    {
        public DebtorEmailType _MessageType
        {
            get { return (DebtorEmailType)_SubType; }
            set { _SubType = (byte)value; }
        }

        public string _Text;
        public const int SETUP_TYPE = (int)CompanySetupType.DebtorMessage;
        public override byte __SetupType() { return (byte)CompanySetupType.DebtorMessage; }
        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            var w = StreamingManagerReuse.Create(wOrg.CompanyId);
            w.write((byte)_Language);
            Streaming.writeString(_Text, w);
            w.writeByte0(); // next version
            _Data = w.ToByteArrayAndExit();
            base.saveFields(wOrg, SaveVersion);
        }

        /// <summary>
        /// Only language and text are read; the trailing byte written by saveFields is left unread.
        /// </summary>
        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            base.loadFields(rOrg, SavedWithVersion);
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            _Language = (Language)r.readByte();
            _Text = r.readString();
            r.Release();
        }
    }

    /// <summary>
    /// A CRM campaign entity. It is streamed directly into the caller's writer and identified by
    /// _RowId. User-defined fields are held in either the packed or the unpacked form.
    /// </summary>
    public class CrmCampaign : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity, IRowId
    {
        public const int CLASSID = 186;

        /// <summary>
        /// The unpacked user-field row. When it is set, it takes precedence over _CustomFields. The
        /// UserField getter and SetCustomFields each clear the other form when they switch
        /// representation.
        /// </summary>
        private TableFieldDataRow userFields;
        private int _CompanyId;
        protected internal int _RowId;
        public DateTime _Created;
        public DateTime _StartDate;
        public DateTime _Ended;
        public CampaignStatus _Status;
        public CampaignType _CampaignType;
        public string _Group;
        public string _Employee;
        public string _Name;
        public string _Text;
        private byte[] _CustomFields;

        /// <summary>
        /// Copies the master's company and resets _RowId to 0, so the campaign counts as unsaved. A
        /// null master leaves the object unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId;
                _RowId = 0;
            }
        }

        /// <summary>
        /// When either side has a nonzero row id, the row ids decide. Two unsaved campaigns (both
        /// 0) are equal only if they are the same instance. Example: rows 5 and 5 are equal; two
        /// separate instances with row 0 are not.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as CrmCampaign;
            if (o != null && (o._RowId != 0 || _RowId != 0))
                return _RowId == o._RowId;

            return ReferenceEquals(this, o);
        }
        /// <summary>
        /// Campaigns that are equal by row id share this hash; every unsaved campaign hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        public Type BaseEntityType() { return typeof(CrmCampaign); }
        /// <summary>
        /// Clients below API version 77 get version 1, which leaves out the custom-field bytes.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
                return 1;
            else
                return 2;
        }
        public int ClassId() { return CLASSID; }
        /// <summary>
        /// The field order here is the exact order loadFields reads.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_RowId, w);
            StreamingManager.writeSmallDateTime(_Created, w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_StartDate), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Ended), w);
            Streaming.writeString(_Name, w);
            Streaming.writeString(_Text, w);

            w.write((byte)_Status);
            w.write((byte)_CampaignType);
            Streaming.writeString(_Group, w);
            Streaming.writeString(_Employee, w);

            // The company comes from the writer so that UserFieldDef looks up the definitions of
            // the right company.
            _CompanyId = w.CompanyId; //ensure that CompanyId is set
            // For version 2 and later, an unpacked row is repacked from the current definitions
            // and its buffer is released after being copied into w. Without a row, the raw
            // _CustomFields bytes are written unchanged. Version 1 writes neither.
            var data = SaveVersion >= 2 ? userFields?.PackFieldsInStreamingManager(UserFieldDef()) : null;
            if (data != null)
            {
                w.writeBytes(data);
                data.Release();
            }
            else if (SaveVersion >= 2)
                Streaming.writeBytes(_CustomFields, w);
        }

        /// <summary>
        /// Versions above 2 are rejected through VersionException.Exit before any field is read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Created = StreamingManager.readSmallDateTime(r);
            _StartDate = Streaming.readSmallDateNull(r);
            _Ended = Streaming.readSmallDateNull(r);
            _Name = Streaming.readStringClientOrg(r, _Name, 40);
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            _Status = (CampaignStatus)r.readByte();
            _CampaignType = (CampaignType)r.readByte();
            _Group = Streaming.ReadKeyStr(r, typeof(CrmCampaignGroup));
            _Employee = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Employee));
            if (SavedWithVersion >= 2)
            {                 
                // readBytes compares the incoming bytes with the current _CustomFields. The cached
                // row is dropped when they differ or the reader is for internal use, so the next
                // access unpacks the new bytes.
                _CustomFields = Streaming.readBytes(_CustomFields, r, out var areSame);
                if (r.InternalUse || !areSame)
                    userFields = null;
            }
        }

        #region UserFields
        /// <summary>
        /// Reads the unpacked row when it exists. With no packed bytes either, it returns null
        /// without creating a row; otherwise UserField unpacks the bytes first.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            return userFields != null ? userFields[index] : _CustomFields == null ? null : UserField[index];
        }
        /// <summary>
        /// Each typed getter passes either the row, the lazily unpacked bytes, or null when no
        /// custom data exists at all.
        /// </summary>
        public Int64 GetUserFieldInt64(int index)
        {
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Single GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public Boolean GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public String GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        /// <summary>
        /// Name overloads resolve the index through GetUserFieldIndex on every call and then use
        /// the index form.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }
        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }
        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }
        public Double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public Single GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public Boolean GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public String GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, Int64 value)
        {
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDouble(string Name, Double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, Single value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, Boolean value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, String value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// When neither a row nor bytes exist, writing the default value (0 here, MinValue, null,
        /// false or empty in the siblings) does nothing. Example: SetUserFieldInt64(2, 0) is a
        /// no-op, while SetUserFieldInt64(2, 7) goes through UserField, which builds a row from the
        /// null bytes, and stores 7.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, Double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, Single value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, Boolean value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, String value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        /// <summary>
        /// The user-field table id is the class id, 186.
        /// </summary>
        public int UserFieldTableId() { return CLASSID; }

        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Definitions are keyed by company and class, so _CompanyId must already be set.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }
        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }
        /// <summary>
        /// Unlike GetUserFieldIdx, this always goes through UserField and therefore always unpacks
        /// the bytes into a row.
        /// </summary>
        public Object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }
        public bool SetUserField(string Name, Object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }
        public void SetUserFieldIdx(int index, Object value)
        {
            UserField[index] = value;
        }
        /// <summary>
        /// Replaces every value with a new row and discards the packed bytes, so the next save
        /// packs from these values.
        /// </summary>
        public void SetUserFields(Object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        /// <summary>
        /// The first access builds the row from _CustomFields, which may be null, and then clears
        /// the bytes, making the row the only copy.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set { userFields = value; }
        }

        #endregion
        public CrmCampaign() { }

        /// <summary>
        /// The setter ignores assignments once the id is nonzero. SetMaster, saveFields and
        /// loadFields write the field directly and bypass this rule.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// Installs new raw bytes and drops the unpacked row, so the next read unpacks these bytes.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

    }

    /// <summary>
    /// Links one campaign to one account, prospect or contact, and stores copies of the member's
    /// name, contact and address details.
    /// </summary>
    public class CrmCampaignMember : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 383;
        /// <summary>
        /// The highest saved version that loadFields accepts.
        /// </summary>
        const int BACKUP_VERSION = 3;

        public string _Account;
        public string _Name;
        public string _ContactEmail;
        public string _Phone;
        public string _Address1;
        public string _Address2;
        public string _Address3;
        public string _City;
        public string _ZipCode;
        public CountryCode _Country;
        public string _ContactPerson;
        
        private int _CompanyId;

        public int _DCRowId;
        public int _Campaign;
        public CrmCampaignMemberType _DCType;

        public bool MasterIsSet() { return _Campaign != 0; }
        public Type GetMaster() { return typeof(CrmCampaign); }

        /// <summary>
        /// The master must not be null, since its CompanyId is read first. An account, prospect or
        /// contact fills the member side (_DCRowId, _DCType); a campaign fills _Campaign. Both
        /// sides need a separate call, and any other type only sets the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;

            var dc = MasterEntity as DCAccount;
            if (dc != null)
            {
                _DCRowId = dc.RowId;
                // The account's own type code is cast directly into CrmCampaignMemberType.
                _DCType = (CrmCampaignMemberType)dc.__DCType();
                return;
            }

            var prospect = MasterEntity as CrmProspect;
            if (prospect != null)
            {
                _DCRowId = prospect.RowId;
                _DCType = CrmCampaignMemberType.Prospect;
                return;
            }

            var contact = MasterEntity as Contact;
            if (contact != null)
            {
                _DCRowId = contact.RowId;
                _DCType = CrmCampaignMemberType.Contact;
                return;
            }

            var campaign = MasterEntity as CrmCampaign;
            if (campaign != null)
            {
                _Campaign = campaign.RowId;
                return;
            }
        }

        /// <summary>
        /// When either side has a nonzero _DCRowId, the comparison uses the triple (row id, type,
        /// campaign). Example: row 10, Prospect, campaign 3 equals the same triple; the same row id
        /// with type Contact does not.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as CrmCampaignMember;
            if (o != null && (o._DCRowId != 0 || _DCRowId != 0))
                return _DCRowId == o._DCRowId && _DCType == o._DCType && _Campaign == o._Campaign;

            return ReferenceEquals(this, o);
        }

        /// <summary>
        /// The hash uses only _DCRowId, which every pair of equal members shares.
        /// </summary>
        public override int GetHashCode()
        {
            return _DCRowId;
        }

        public Type BaseEntityType() { return typeof(CrmCampaignMember); }

        /// <summary>
        /// Clients below API version 72 get version 2, which leaves out _ContactPerson.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 72)
                return 2;

            return 3;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// The country is written as one byte, so only the low byte of its code is kept; the field
        /// order must match loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Campaign);
            w.writeNum(_DCRowId);
            w.write((byte)_DCType);
            w.write(_Account);
            w.write(_Name);
            w.write(_ContactEmail);
            w.write(_Phone);
            w.write(_Address1);
            w.write(_Address2);
            w.write(_Address3);
            w.write(_City);
            w.write(_ZipCode);
            w.write((byte)_Country);
            if (SaveVersion >= 3)
                w.write(_ContactPerson);
        }

        /// <summary>
        /// Reads versions up to BACKUP_VERSION and reads _ContactPerson only from version 3 on.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > BACKUP_VERSION)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Campaign = (int)r.readNum();
            _DCRowId = (int)r.readNum();
            _DCType = (CrmCampaignMemberType)r.readByte();
            _Account = r.readString();
            _Name = r.readString();
            _ContactEmail = r.readString();
            _Phone = r.readString();
            _Address1 = r.readString();
            _Address2 = r.readString();
            _Address3 = r.readString();
            _City = r.readString();
            _ZipCode = r.readString();
            _Country = (CountryCode)r.readByte();
            if (SavedWithVersion >= 3)
                _ContactPerson = r.readString();
        }

        public CrmCampaignMember() { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// DCRowId and Campaign both carry [Key], so together they form the annotated key; _DCType
        /// is compared in Equals but is not marked.
        /// </summary>
        [Key]
        public int DCRowId { get { return _DCRowId; } set { _DCRowId = value; } }
        [Key]
        public int Campaign { get { return _Campaign; } set { _Campaign = value; } }
    }

}
