/*
 * Holds one company's outgoing mail server setup: host, port, login, default recipients, subject,
 * body and ten on/off options packed into bits of _Flags. It streams to and from a versioned
 * binary form. Version turns the client API level into save version 1, 2 or 3, and saveFields
 * writes the fields in a fixed order. Later versions append the attachment-flag byte and then an
 * optional tenant id, and loadFields must read them back in exactly that order. Equality and
 * hashing rest on the row number alone.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class CompanySMTP : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        /// <summary>
        /// Bit 0 is HasNotes and bit 1 is HasDocs. This byte is streamed only from save version 2.
        /// </summary>
        byte AttachmentFlags;
        public const int CLASSID = 237;
        int _CompanyId;
        short _RowNo; // web client look that it has this number
        public string _Name;
        public string _Number;
        public Language _Language;
        /// <summary>
        /// Option bits run from 0x001 (_Default) to 0x200 (_MergePDF). _AddSenderToCC is inverted:
        /// a clear 0x008 bit reads as true, so a zero _Flags has it switched on.
        /// </summary>
        short _Flags;
        public byte _UserFor;
        public string _Bcc;
        public string _CC;
        public string _SendTo;
        public string _ReplyTo;
        public string _Subject;
        public string _Body;
        public string _Comment;
        public string _NameInEmail;
        public string _SendFrom;
        public int _Port;
        public string _Host;
        public string _SmtpUser;
        public string _SmtpPsw;
        public Guid _TenantId;

        /// <summary>
        /// The row number is kept as a short, so the setter truncates. For example, setting 70000
        /// stores 4464 (70000 − 65536), and values above 32767 do not come back unchanged.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }

        /// <summary>
        /// Get the KeyStr, which is represented by the Number
        /// </summary>
        public string KeyStr { get { return _Number; } set { _Number = value; } }

        /// <summary>
        /// Get the KeyName, which is represented by the Name
        /// </summary>
        public string KeyName { get { return _Name; } }

        public string PropertyOfKeyStr { get { return "Number"; } }

        public DateTime UpdatedAt { get; set; }

        public bool HasNotes
        {
            // The setter masks with 0b11111110, which clears only bit 0 and keeps the HasDocs bit
            // as it was.
            get { return (AttachmentFlags & 0b0001) != 0; }
            set { AttachmentFlags = (byte)((AttachmentFlags & 0b11111110) | (value ? 0b0001 : 0)); }
        }
        public object Attachment
        {
            get;
            set;
        }

        public Type BaseEntityType()
        {
            return typeof(CompanySMTP);
        }

        /// <summary>
        /// If either side has a nonzero row number, only the row numbers are compared: two
        /// instances with row 5 are equal. When both are 0 (unsaved), or obj is not a CompanySMTP,
        /// the result falls back to reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as CompanySMTP;
            if (a != null && (a._RowNo != 0 || _RowNo != 0))
                return (_RowNo == a._RowNo);
            return (object)this == (object)a;
        }

        /// <summary>
        /// Hashing by row number matches Equals, since equal rows give equal hashes. All unsaved
        /// records hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowNo;
        }

        /// <summary>
        /// [null]Whether this smtp server should be default choice on new documents.
        /// </summary>
        public bool _Default { get { return (_Flags & 0x001) != 0; } set { _Flags = (short)((_Flags & ~0x001) | (value ? 0x001 : 0)); } }
        /// <summary>
        /// [null]Whether this smtp server should use html format on new documents.
        /// </summary>
        public bool _Html { get { return (_Flags & 0x002) != 0; } set { _Flags = (short)((_Flags & ~0x002) | (value ? 0x002 : 0)); } }
        /// <summary>
        /// [null]Whether this smtp server should use Secure Socket Layer (TLS) while magement.
        /// </summary>
        public bool _Ssl { get { return (_Flags & 0x004) != 0; } set { _Flags = (short)((_Flags & ~0x004) | (value ? 0x004 : 0)); } }
        /// <summary>
        /// [null]Whether the sender should be added to CC
        /// </summary>
        public bool _AddSenderToCC { get { return (_Flags & 0x008) == 0; } set { _Flags = (short)((_Flags & ~0x008) | (value ? 0 : 0x008)); } }
        /// <summary>
        /// [null]Whether someone else is allowed to send mail on behalf of the user.
        /// </summary>
        public bool _AllowDifferentSender { get { return (_Flags & 0x010) != 0; } set { _Flags = (short)((_Flags & ~0x010) | (value ? 0x010 : 0)); } }
        public bool _Unicode { get { return (_Flags & 0x020) != 0; } set { _Flags = (short)((_Flags & ~0x020) | (value ? 0x020 : 0)); } }
        public bool _EmployeeAsSender { get { return (_Flags & 0x040) != 0; } set { _Flags = (short)((_Flags & ~0x040) | (value ? 0x040 : 0)); } }
        /// <summary>
        /// Remove blank in e-mail
        /// </summary>
        public bool _RemoveSpecialSign { get { return (_Flags & 0x080) != 0; } set { _Flags = (short)((_Flags & ~0x080) | (value ? 0x080 : 0)); } }
        /// <summary>
        /// Use Microsoft Graph protocol on office365 emails
        /// </summary>
        public bool _UseMicrosoftGraph { get { return (_Flags & 0x100) != 0; } set { _Flags = (short)((_Flags & ~0x100) | (value ? 0x100 : 0)); } }
        /// <summary>
        /// Merge the PDF from the attachments into one PDF
        /// </summary>
        public bool _MergePDF { get { return (_Flags & 0x200) != 0; } set { _Flags = (short)((_Flags & ~0x200) | (value ? 0x200 : 0)); } }

        /// <summary>
        /// Example: API 89 fails the ≥91 test and passes ≥87, so it returns 2, which adds
        /// AttachmentFlags but no tenant id. API 86 returns 1.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 91)
                return 3;
            if (ClientAPIVersion >= 87)
                return 2;
            return 1;
        }

        public int ClassId()
        {
            return CompanySMTP.CLASSID;
        }

        /// <summary>
        /// The write order here is the layout that loadFields expects. Adding or moving a field
        /// means changing both methods and raising Version.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Number);
            w.write(_Name);
            w.writeNum(_Port);
            w.writeNum(_Flags);
            w.write(_UserFor);
            w.write(_Host);
            w.write(_SmtpUser);
            w.write(_ReplyTo);
            w.write(_SendFrom);
            w.write(_SendTo);
            w.write(_CC);
            w.write(_Bcc);
            w.write(_Subject);
            w.write(_Comment);
            w.write(_NameInEmail);
            // The language is narrowed to one byte, and loadFields reads it back with readByte.
            w.write((byte)_Language);
            w.write(_Body);
            w.write(_SmtpPsw);
            // This is written only from version 2, and loadFields reads the byte only from
            // version 2.
            if (SaveVersion >= 2)
                w.write(AttachmentFlags);
            // Version 3 writes a presence byte first: 1 followed by the Guid when _TenantId has a
            // value, otherwise a single 0. loadFields reads this as a boolean to decide whether a
            // Guid follows.
            if (SaveVersion >= 3)
            {
                if (Util.HasValue(_TenantId))
                {
                    w.writeByte(1);
                    StreamingManager.write(_TenantId, w);
                }
                else
                    w.writeByte0();
            }
        }

        /// <summary>
        /// Streams newer than version 3 are rejected through VersionException.Exit before anything
        /// is read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            // The company id comes from the reader's context and not from the stream. saveFields
            // never writes it.
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);

            // Looks up the cached record with the same company and row. If none exists, this
            // object is used, and each string read below is passed that record's current value of
            // the field.
            var def = (CompanySMTP)Company.GetRecordFromCache(_CompanyId, typeof(CompanySMTP), _RowNo) ?? this;
            _Number = Streaming.readString(r, def._Number, 10);
            _Name = Streaming.readString(r, def._Name, 40);
            _Port = (int)r.readNum();
            _Flags = (short)r.readNum();
            _UserFor = r.readByte();
            _Host = Streaming.readString(r, def._Host, 100);
            _SmtpUser = Streaming.readString(r, def._SmtpUser, 100);
            _ReplyTo = Streaming.readString(r, def._ReplyTo, 100);
            _SendFrom = Streaming.readString(r, def._SendFrom, 60);
            _SendTo = Streaming.readString(r, def._SendTo, 1000);
            _CC = Streaming.readString(r, def._CC, 1000);
            _Bcc = Streaming.readString(r, def._Bcc, 1000);
            _Subject = Streaming.readString(r, def._Subject, 120);
            _Comment = Streaming.readString(r, def._Comment, 300);
            _NameInEmail = Streaming.readString(r, def._NameInEmail, 60);
            _Language = (Language)r.readByte();
            // Unlike the other strings, _Body and _SmtpPsw are read with no length argument.
            _Body = r.readString(def._Body);
            _SmtpPsw = r.readString(def._SmtpPsw);
            if (SavedWithVersion >= 2)
                AttachmentFlags = r.readByte();
            // If the presence flag is false, _TenantId is not touched and keeps whatever value the
            // object already held.
            if (SavedWithVersion >= 3)
                if (r.readBoolean())
                    _TenantId = r.GetGuid();
        }

        /// <summary>
        /// The setter only assigns while the id is still 0, so the first nonzero id wins and later
        /// sets are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public bool HasDocs
        {
            // The setter masks with 0b11111101, which clears only bit 1 and leaves HasNotes
            // unchanged.
            get { return (AttachmentFlags & 0b0010) != 0; }
            set { AttachmentFlags = (byte)((AttachmentFlags & 0b11111101) | (value ? 0b0010 : 0)); }
        }
    }
}
