/*
 * Defines the stored records for bank imports: the import formats, the mapping rules attached to a
 * format, a per-request bank communication log, and the bank statement accounts that point back to
 * a format through _BankImportId. Each class streams itself through matching saveFields and
 * loadFields methods, and Version picks the stream layout from the client API version, so fields
 * added later are written and read only above a given version. Many settings are packed into flag
 * bytes or 64-bit words behind bit-masking properties. Equality and hashing rest on RowId once a
 * row has one. BankLog encodes each record against the previously streamed one, so its records
 * must be read in the order they were written.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools;

#nullable enable
#pragma warning disable CS1591
#pragma warning disable CS0169 // The field 'xx' is never used
namespace Torlatec.DataModel
{
    /// <summary>
    /// An import format record whose many byte-sized settings are packed into three 64-bit words
    /// and a flag byte, with a company id that marks shared, read-only formats by being negative.
    /// </summary>
    public class BankImportFormat : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public bool UnfoldBatchPayment;
        public BankAPI BankAPI;
        /// <summary>
        /// Read-only when negative (see _ReadOnly and CanEdit); the public CompanyId setter only
        /// assigns while this is zero.
        /// </summary>
        int _CompanyId;
        int _RowId;
        public string? _Name;
        public string? _Journal;
        public string? _BankAccount;
        public string? _PaymentIdentifier;
        public string? _DebetIdentifier;
        public string? _CreditIdentifier;
        public string? _LoginId, _Password, _BankAccountNo;
        public byte _CountryId;
        /// <summary>
        /// Bit 0 is _Reverse, bit 1 is _BankAccountPos, bit 2 is read and written by both
        /// _ImportInto and _BankReconciliation, and bits 3 to 5 hold _NoneBank, _PutLinesOnHold and
        /// _AddVoucherNumber.
        /// </summary>
        byte _Flags;
        public DateTime _LastImport;
        /// <summary>
        /// Each word holds up to eight 8-bit slots, unpacked by the shift-and-mask properties after
        /// loadFields; _Format3 is only streamed from version 8 on.
        /// </summary>
        long _Format1, _Format2, _Format3;

        /// <summary>
        /// Unlike the CompanyId setter, this overwrites any existing company id; a null master
        /// leaves it unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) {
            if (MasterEntity != null)
                _CompanyId = MasterEntity.CompanyId;
        }

        public bool _ReadOnly { get { return _CompanyId < 0; } }
        public CountryCode Country { get { return (CountryCode)_CountryId; } }
        /// <summary>
        /// Each flag setter first clears its own bit and then ORs in the new value, so the other
        /// bits in _Flags keep their state.
        /// </summary>
        public bool _Reverse { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        /// <summary>
        /// Only the low bit of the value is stored: setting 3 stores 1 and reads back 1, setting 2
        /// stores 0 and reads back 0.
        /// </summary>
        public int _BankAccountPos { get { return (_Flags & 2) >> 1; } set { _Flags = (byte)((_Flags & ~2) | ((value & 1) << 1)); } }
        /// <summary>
        /// Uses bit 2, the same bit as _BankReconciliation, so setting this to 1 makes
        /// _BankReconciliation read true and the reverse.
        /// </summary>
        public int _ImportInto { get { return (_Flags & 4) >> 2; } set { _Flags = (byte)((_Flags & ~4) | ((value & 1) << 2)); } }
        
        public bool _BankReconciliation { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | ((value ? 4 : 0))); } }
        public bool _NoneBank { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | ((value ? 8 : 0))); } }
        public bool _PutLinesOnHold { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | ((value ? 16 : 0))); } }
        public bool _AddVoucherNumber { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | ((value ? 32 : 0))); } }

        public Type BaseEntityType() { return typeof(BankImportFormat); }
        /// <summary>
        /// Once either side has a nonzero RowId the two are equal exactly when their RowIds match;
        /// two unsaved rows (both RowId 0) are equal only if they are the same object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == null || obj == null)
                return (this == null) && (obj == null);

            var other = obj as BankImportFormat;
            if (other != null && (other._RowId != 0 || _RowId != 0))
                return _RowId == other._RowId;
            return object.ReferenceEquals(this, obj);
        }
        /// <summary>
        /// Unsaved rows all hash to 0, and the hash changes when RowId is assigned, so a row should
        /// not sit in a hash set or dictionary key across that assignment.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        #region Auto Generated
        /// <summary>
        /// Maps the client API version to a stream layout: API 82 or above gives 9, 70 to 81 gives
        /// 8, anything lower gives 7; for example API 75 writes version 8, which includes _Format3
        /// but not the login fields.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 82)
                return 9;
            else if (ClientAPIVersion >= 70)
                return 8;
            return 7;
        }

        public int ClassId()
        {
            return 117;
        }

        /// <summary>
        /// The write order here must match loadFields field for field, including the version
        /// checks, or every later field is read misaligned.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_CompanyId);
            w.writeNum(_RowId);
            w.writeString(_Name);
            w.write(_CountryId);
            w.writeNum(_Format1);
            w.writeNum(_Format2);
            if (SaveVersion >= 8)
                w.writeNum(_Format3);
            w.writeSmallDateTime(_LastImport);
            w.writeString(_PaymentIdentifier);
            w.writeString(_DebetIdentifier);
            w.writeString(_CreditIdentifier);
            if (SaveVersion >= 9)
            {
                w.write(_LoginId);
                w.write(_Password);
                w.write(_BankAccountNo);
            }
            w.writeString(_Journal);
            w.writeString(_BankAccount);
            w.write(_Flags);
        }

        /// <summary>
        /// Streams older than 7 or newer than 9 go to VersionException.Exit; a version 7 stream
        /// leaves _Format3 and the three login fields at whatever this object held before.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 7 || SavedWithVersion > 9)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = (int)r.readNum();
            _RowId = (int)r.readNum();
            // The numbers passed to readString are the maximum lengths used for each text field on
            // read.
            _Name = r.readString(40);
            _CountryId = r.readByte();
            _Format1 = r.readNum();
            _Format2 = r.readNum();
            if (SavedWithVersion >= 8)
                _Format3 = r.readNum();
            _LastImport = r.readSmallDateTimeNull();
            _PaymentIdentifier = r.readString(20);
            _DebetIdentifier = r.readString(10);
            _CreditIdentifier = r.readString(10);
            if (SavedWithVersion >= 9)
            {
                _LoginId = r.readString(50);
                _Password = r.readString(50);
                _BankAccountNo = r.readString(30);
            }
            // Journal and ledger account are read as keys of the daily journal and ledger account
            // types, not as plain strings.
            _Journal = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDailyJournal));
            _BankAccount = r.ReadKeyStr(typeof(Torlatec.DataModel.GLAccount));
            _Flags = r.readByte();
        }
        /// <summary>
        /// Only the low byte of the character is kept: ';' (0x3B) round-trips, but a character
        /// above 0xFF loses its high byte.
        /// </summary>
        public char _Seperator { get { return (char)(_Format1 & 0xFF); } set { _Format1 = _Format1 & ~0xFFL | ((long)value & 0xFF); } }
        /// <summary>
        /// Each slot setter clears its eight bits with the inverted mask and ORs in the value
        /// shifted to that offset; with _Format1 = 0x3B, setting _SkipLines to 2 gives 0x023B.
        /// </summary>
        public byte _SkipLines { get { return (byte)(_Format1 >> 8); } set { _Format1 = _Format1 & ~0xFF00L | ((long)value << 8); } }
        public byte _DatePos { get { return (byte)(_Format1 >> 16); } set { _Format1 = _Format1 & ~0xFF0000L | ((long)value << 16); } }
        public byte _TextPos { get { return (byte)(_Format1 >> 24); } set { _Format1 = _Format1 & ~0xFF000000L | ((long)value << 24); } }
        public byte _AmountPos { get { return (byte)(_Format1 >> 32); } set { _Format1 = _Format1 & ~0xFF00000000L | ((long)value << 32); } }
        public byte _RefPos { get { return (byte)(_Format1 >> 40); } set { _Format1 = _Format1 & ~0xFF0000000000L | ((long)value << 40); } }
        public byte _VoucherPos { get { return (byte)(_Format1 >> 48); } set { _Format1 = _Format1 & ~0xFF000000000000L | ((long)value << 48); } }
        /// <summary>
        /// Only four bits are written: setting 0x1F stores 0x0F in bits 56 to 59. The getter
        /// returns the whole top byte, so bits 60 to 63 also show up in it if they were already
        /// set.
        /// </summary>
        public byte _DateFormat { get { return (byte)(_Format1 >> 56); } set { _Format1 = _Format1 & ~0x0F00000000000000L | ((long)(((byte)value) & 0xF) << 56); } }
        public byte _DocumentPos { get { return (byte)(_Format2 >> 0); } set { _Format2 = _Format2 & ~0xFFL | ((long)value << 0); } }
        public byte _AccountPos { get { return (byte)(_Format2 >> 8); } set { _Format2 = _Format2 & ~0xFF00L | ((long)value << 8); } }
        public byte _InvoicePos { get { return (byte)(_Format2 >> 16); } set { _Format2 = _Format2 & ~0xFF0000L | ((long)value << 16); } }
        public byte _IdentifierAmountPos { get { return (byte)(_Format2 >> 24); } set { _Format2 = _Format2 & ~0xFF000000L | ((long)value << 24); } }
        /// <summary>
        /// The format type enum is stored as a byte in bits 32 to 39 of _Format2 and cast back on
        /// read.
        /// </summary>
        public BankImportFormatType _Format { get { return (BankImportFormatType)(byte)(_Format2 >> 32); } set { _Format2 = _Format2 & ~0xFF00000000L | ((long)((byte)value) << 32); } }
        public byte _OffsetAccountPos { get { return (byte)(_Format2 >> 40); } set { _Format2 = _Format2 & ~0xFF0000000000L | ((long)value << 40); } }
        public byte _DCIdentifierPos { get { return (byte)(_Format2 >> 48); } set { _Format2 = _Format2 & ~0xFF000000000000L | ((long)value << 48); } }
        /// <summary>
        /// Only six bits are written: setting 0x45 stores 0x05 in bits 56 to 61.
        /// </summary>
        public byte _IBANFormat { get { return (byte)(_Format2 >> 56); } set { _Format2 = _Format2 & ~0x3F00000000000000L | ((long)(((byte)value) & 0x3F) << 56); } }
        public byte _NotePos { get { return (byte)(_Format3 >> 0); } set { _Format3 = _Format3 & ~0xFFL | ((long)value << 0); } }
        public byte _CurrencyPos { get { return (byte)(_Format3 >> 8); } set { _Format3 = _Format3 & ~0xFF00L | ((long)value << 8); } }
        public byte _CurrencyAmountPos { get { return (byte)(_Format3 >> 16); } set { _Format3 = _Format3 & ~0xFF0000L | ((long)value << 16); } }
        public byte _InfoPos { get { return (byte)(_Format3 >> 24); } set { _Format3 = _Format3 & ~0xFF000000L | ((long)value << 24); } }
        public byte _PhysPos { get { return (byte)(_Format3 >> 32); } set { _Format3 = _Format3 & ~0xFF00000000L | ((long)value << 32); } }
        public byte _FeePos { get { return (byte)(_Format3 >> 40); } set { _Format3 = _Format3 & ~0xFF0000000000L | ((long)value << 40); } }
        public byte _OrderPos { get { return (byte)(_Format3 >> 48); } set { _Format3 = _Format3 & ~0xFF000000000000L | ((long)value << 48); } }

        /// <summary>
        /// Resetting to zero lets the write-once CompanyId setter accept a new company.
        /// </summary>
        public void ClearCompany() { _CompanyId = 0; }
        /// <summary>
        /// Write-once: a value is taken only while the id is still zero, so later assignments are
        /// ignored until ClearCompany runs.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
        
        public bool CanEdit { get { return _CompanyId >= 0; } }
     }

    /// <summary>
    /// A mapping rule row that belongs to one import format through _BankImportId, carrying the
    /// account, offset account, dimensions, charge group and VAT code to apply.
    /// </summary>
    public class BankImportMap : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _BankImportId;
        int _RowId;
        int _CompanyId;
        public string? _Text;
        public string? _Account;
        public string? _OffsetAccount;
        public string? _Charge;
        public string? _Vat;
        public GLJournalAccountType _AccountType;
        public GLJournalAccountType _OffsetAccountType;
        byte _Flags;
        public string? _Dim1;
        public string? _Dim2;
        public string? _Dim3;
        public string? _Dim4;
        public string? _Dim5;

        /// <summary>
        /// These three match flags are stored inverted: a clear bit means true, so a new map with
        /// _Flags at 0 has _Equal, _StartsWith and _Contains all true.
        /// </summary>
        public bool _Equal { get => (_Flags & 0x10) == 0; set => _Flags = (byte)((_Flags & ~0x10) | (value ? 0 : 0x10)); }
        public bool _StartsWith { get => (_Flags & 0x20) == 0; set => _Flags = (byte)((_Flags & ~0x20) | (value ? 0 : 0x20)); }
        public bool _Contains { get => (_Flags & 0x40) == 0; set => _Flags = (byte)((_Flags & ~0x40) | (value ? 0 : 0x40)); }
        /// <summary>
        /// The map type occupies the two low bits; values above 3 are masked, so only 0 to 3
        /// survive.
        /// </summary>
        public MapTypeEnum _MapType { get => (MapTypeEnum)(_Flags & 3); set => _Flags = (byte)(_Flags & ~3 | ((byte)value & 3)); }

        public bool MasterIsSet()
        {
            return _BankImportId != 0;
        }

        public Type GetMaster() { return typeof(Torlatec.DataModel.BankImportFormat); }
        /// <summary>
        /// A company id of -1 becomes 0. With a format as master the map takes the format's RowId
        /// and resets its own RowId to 0 so it is saved as a new row; with a statement as master it
        /// takes the statement's _BankImportId.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (_CompanyId == -1)
                _CompanyId = 0;
            var bi = MasterEntity as BankImportFormat;
            if (bi != null)
            {
                _BankImportId = bi.RowId;
                _RowId = 0;
                return;
            }
            var bs = MasterEntity as BankStatement;
            if (bs != null)
                _BankImportId = bs._BankImportId;
        }
        public Type BaseEntityType() { return typeof(BankImportMap); }
        public override bool Equals(object obj)
        {
            if (this == null || obj == null)
                return (this == null) && (obj == null);

            // Same rule as for formats: a nonzero RowId on either side decides, otherwise the two
            // are equal only if they are the same object.
            var other = obj as BankImportMap;
            if (other != null && (other._RowId != 0 || _RowId != 0))
                return _RowId == other._RowId;
            return object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        #region Auto Generated
        /// <summary>
        /// API 94 or above streams version 5, 89 to 93 version 4, older clients version 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 94)
                return 5;
            else if (ClientAPIVersion >= 89)
                return 4;
            return 3;
        }

        public int ClassId()
        {
            return 89;
        }

        /// <summary>
        /// The company id is not written; loadFields takes it from the reader. The order below must
        /// match loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_BankImportId);
            w.write(_Text);
            w.write((byte)_AccountType);
            w.write(_Account);
            w.write((byte)_OffsetAccountType);
            w.write(_OffsetAccount);
            w.writeByte(_Flags);
            w.write(_Dim1);
            w.write(_Dim2);
            w.write(_Dim3);
            w.write(_Dim4);
            w.write(_Dim5);
            w.write(_Charge);
            w.write(_Vat);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 3 || SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _BankImportId = (int)r.readNum();
            _Text = r.readStringClientOrg(_Text, 40);
            _AccountType = (Torlatec.DataModel.GLJournalAccountType)r.readByte();
            // The key type follows the account type read just before it: a ledger account is read
            // as a GL account, a debtor as a debtor, and every other type as a creditor.
            _Account = r.ReadKeyStr((_AccountType == Torlatec.DataModel.GLJournalAccountType.LedgerAccount ? typeof(Torlatec.DataModel.GLAccount) : _AccountType == Torlatec.DataModel.GLJournalAccountType.Debtor ? typeof(Torlatec.DataModel.Debtor) : typeof(Torlatec.DataModel.Creditor)));
            _OffsetAccountType = (Torlatec.DataModel.GLJournalAccountType)r.readByte();
            _OffsetAccount = r.ReadKeyStr((_OffsetAccountType == Torlatec.DataModel.GLJournalAccountType.LedgerAccount ? typeof(Torlatec.DataModel.GLAccount) : _OffsetAccountType == Torlatec.DataModel.GLJournalAccountType.Debtor ? typeof(Torlatec.DataModel.Debtor) : typeof(Torlatec.DataModel.Creditor)));
            _Flags = r.readByte();
            _Dim1 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType1));
            _Dim2 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType2));
            _Dim3 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType3));
            _Dim4 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType4));
            _Dim5 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType5));
            _Charge = r.ReadKeyStr(typeof(Torlatec.DataModel.GLChargeGroup));
            _Vat = r.ReadKeyStr(typeof(Torlatec.DataModel.GLVat));
        }
        public int BankImportId { get { return _BankImportId; } set { _BankImportId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion
    }

    /// <summary>
    /// A log entry for one bank request, identified for equality by log type, time and account, and
    /// streamed as a delta against the previously streamed entry.
    /// </summary>
    public class BankLog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Returned by ClassId so stream readers can recognise this type.
        /// </summary>
        public const int CLASSID = 354;
        int _CompanyId;
        public string? _Account;
        public DateTime _Time;
        public int _Uid;
        public BankAPI _Api;
        public Bank _Bank;
        public LogTypeEnum _LogType;
        public RequestTypeEnum _RequestType;
        public enum MessageType : byte { None } // index of the AppEnums bank log text; nested, as 020 has its own MessageType
        public MessageType _Message;
        public CamtTypeEnum _CamtType;
        public double _Balance;
        public string? _UserName;
        public string? _ServiceId;
        public string? _Text;
        public DateTime _FromDate;
        public DateTime _ToDate;
        public DateTime _Updated;
        public int _Transactions;
        public int _Posted;
        public int _Rejected;
        public int _QtyUpdated;
        public string? _Xml;

        /// <summary>
        /// Entries with a set time are equal when log type, time and account all match; when the
        /// other entry has no time, only the same object is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == null || obj == null)
                return (this == null) && (obj == null);

            var other = obj as BankLog;
            if (other != null && other._Time != System.DateTime.MinValue)
                return _LogType == other._LogType && _Time == other._Time && _Account == other._Account;
            return object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            // The log type is offset by one so that type 0 does not force the whole product to
            // zero.
            return (((byte)_LogType + 1) * Torlatec.Common.Utility.Util.GetHashCode(_Time) * Torlatec.Common.Utility.Util.GetHashCode(_Account));
        }
        public Type BaseEntityType() { return typeof(BankLog); }

        #region Auto Generated
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 91)
                return 2;
            return 1;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Bits 0x1 to 0x80 and 0x1000 mark identity fields that differ from the previous entry in
        /// w.clientParm; bits 0x100 to 0x800, 0x2000, 0x4000 and 0x10000 mark value fields that are
        /// nonzero or set.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int flags;
            var cp = w.clientParm as BankLog;
            if (cp != null)
            {
                flags = 0;
                // With a previous entry, only changed fields get a bit: two consecutive entries
                // that differ only in log type produce flags 0x10 plus any value bits.
                if (_Account != cp._Account) flags |= 0x1;
                if (_Uid != cp._Uid) flags |= 0x2;
                if (_Api != cp._Api) flags |= 0x4;
                if (_Bank != cp._Bank) flags |= 0x8;
                if (_LogType != cp._LogType) flags |= 0x10;
                if (_RequestType != cp._RequestType) flags |= 0x20;
                if (_Message != cp._Message) flags |= 0x40;
                if (_ServiceId != cp._ServiceId) flags |= 0x80;
                if (_CamtType != cp._CamtType) flags |= 0x1000;
            }
            else
                flags = 0x10FF;
            if (_Transactions != 0) flags |= 0x100;
            if (_Posted != 0) flags |= 0x200;
            if (_Rejected != 0) flags |= 0x400;
            if (_Text != null) flags |= 0x800;
            if (_Balance != 0d) flags |= 0x2000;
            if (Torlatec.Common.Utility.Util.HasValue(_Updated)) flags |= 0x4000;
            if (_QtyUpdated != 0) flags |= 0x10000;
            w.writeNum(flags);
            // The current entry becomes the reference for the next one written through the same
            // writer.
            w.clientParm = this;
            // Time and the date range are written for every entry, whatever the flags.
            w.writeSmallDateTime(_Time);
            w.writeSmallDate(_FromDate);
            w.writeSmallDate(_ToDate);
            if ((flags & 0x1) != 0) w.write(_Account);
            if ((flags & 0x2) != 0)
            {
                w.writeNum(_Uid);
                w.write(_UserName);
            }
            if ((flags & 0x4) != 0) w.writeByte((byte)_Api);
            if ((flags & 0x8) != 0) w.writeByte((byte)_Bank);
            if ((flags & 0x10) != 0) w.writeByte((byte)_LogType);
            if ((flags & 0x20) != 0) w.writeByte((byte)_RequestType);
            if ((flags & 0x40) != 0) w.writeByte((byte)_Message);
            // The camt type is written before the service id, and loadFields reads it in the same
            // place.
            if ((flags & 0x1000) != 0) w.writeByte((byte)_CamtType);
            if ((flags & 0x80) != 0) w.write(_ServiceId);
            if ((flags & 0x100) != 0) w.writeNum(_Transactions);
            if ((flags & 0x200) != 0) w.writeNum(_Posted);
            if ((flags & 0x400) != 0) w.writeNum(_Rejected);
            if ((flags & 0x800) != 0) w.writeNotNullStr(_Text);
            if ((flags & 0x2000) != 0) w.writeMoney(_Balance);
            if ((flags & 0x4000) != 0) w.writeSmallDateTime(_Updated);
            if ((flags & 0x10000) != 0) w.writeNum(_QtyUpdated);
        }

        /// <summary>
        /// Versions above 2 are rejected. Each identity field whose bit is clear is copied from the
        /// previous entry in r.clientParm, so entries must be read in the same sequence they were
        /// written.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            var obj = r.clientParm as BankLog;
            var flags = (int)r.readNum();
            // This entry becomes the reference for the next entry read from the same reader.
            r.clientParm = this;
            _Time = r.readSmallDateTime();
            _FromDate = r.readSmallDate();
            _ToDate = r.readSmallDate();
            if ((flags & 0x1) != 0) _Account = r.ReadKeyStr(typeof(Torlatec.DataModel.GLAccount));
            else _Account = obj._Account;
            // A null name read from the stream keeps the existing _UserName unless the uid is 0,
            // in which case the name is cleared.
            if ((flags & 0x2) != 0)
            {
                _Uid = (int)r.readNum();
                var name = r.readString();
                if (name != null) _UserName = name;
                else if (_Uid == 0) _UserName = null;
            }
            else
            {
                _Uid = obj._Uid;
                _UserName = obj._UserName;
            }
            if ((flags & 0x4) != 0) _Api = (Torlatec.DataModel.BankAPI)r.readByte();
            else _Api = obj._Api;
            if ((flags & 0x8) != 0) _Bank = (Torlatec.DataModel.Bank)r.readByte();
            else _Bank = obj._Bank;
            if ((flags & 0x10) != 0) _LogType = (Torlatec.DataModel.LogTypeEnum)r.readByte();
            else _LogType = obj._LogType;
            if ((flags & 0x20) != 0) _RequestType = (Torlatec.DataModel.RequestTypeEnum)r.readByte();
            else _RequestType = obj._RequestType;
            if ((flags & 0x40) != 0) _Message = (MessageType)r.readByte();
            else _Message = obj._Message;
            if ((flags & 0x1000) != 0) _CamtType = (Torlatec.DataModel.CamtTypeEnum)r.readByte();
            else _CamtType = obj._CamtType;
            // The block is first treated as compressed data; if decompression or reading throws,
            // it is rewound to position 0 and read as a plain string.
            if ((flags & 0x8000) != 0)
            {
                var stream = r.readMemory();
                try
                {
                    var ds = Torlatec.ClientTools.Compression.UncompressStream(stream);
                    _Xml = ds.readString();
                    ds.Release();
                }
                catch
                {
                    stream.SetPosition(0);
                    _Xml = stream.readString();
                }
            }
            if ((flags & 0x80) != 0) _ServiceId = r.readString();
            else _ServiceId = obj._ServiceId;
            // Value fields whose bit is clear are not copied from the previous entry; they keep
            // whatever this object already held.
            if ((flags & 0x100) != 0) _Transactions = r.readNum16Null();
            if ((flags & 0x200) != 0) _Posted = r.readNum16Null();
            if ((flags & 0x400) != 0) _Rejected = r.readNum16Null();
            if ((flags & 0x800) != 0) _Text = r.readString();
            if ((flags & 0x2000) != 0) _Balance = r.readMoney();
            if ((flags & 0x4000) != 0) _Updated = r.readSmallDateTime();
            if ((flags & 0x10000) != 0) _QtyUpdated = r.readNum16Null();
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion
    }

    /// <summary>
    /// A bank statement account record, keyed by _Account and named by _Name, holding the balances,
    /// bank identifiers, import format link and settings used when matching bank lines.
    /// </summary>
    public class BankStatement : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName, IdKey, IRowId
    {
        public const int CLASSID = 121;
        int _CompanyId;
        int _RowId;
        public int _BankImportId;
        public string? _Name;
        /// <summary>
        /// A 16-bit field: the low six bits hold _DaysSlip and bits 0x40 to 0x400 hold the boolean
        /// settings below.
        /// </summary>
        short _Flags;
        public string? _Account;
        public double _StartBalance, _TransBalance, _AllowedDifInMatch;
        public DateTime _LastTransaction, _LastBankRequest, _LastBankSynchronized;
        public byte _Currency;
        public byte _Status;
        public string? _Journal;
        public string? _TransType;
        public string? _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public string? _BankAccountPart1;
        public string? _BankAccountPart2;
        public string? _IBAN;
        public string? _SWIFT;
        public string? _ContractId;
        public string? _BankCompanyId;
        public string? _ServiceId;

        /// <summary>
        /// The name shown for the record, while KeyStr and PropertyOfKeyStr point at the account.
        /// </summary>
        public string? KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Account"; } }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Always reports false and discards any value assigned; HasDocs behaves the same.
        /// </summary>
        public bool HasNotes
        {
            get { return false; }
            set { }
        }
        public bool HasDocs
        {
            get { return false; }
            set { }
        }

        public object? Attachment { get; set; }
        
        /// <summary>
        /// The value is clamped to 63 through an unsigned compare: 100 stores 63, and -1 becomes
        /// 4294967295 as uint and also stores 63.
        /// </summary>
        public int _DaysSlip { get { return _Flags & 0x3F /* 6 bits*/; } set { _Flags = (short)(_Flags & ~0x3F | (int)Math.Min((uint)value, 0x3Fu)); } }
        public bool _BankConnect2Journal { get { return (_Flags & 0x40) != 0; } set { _Flags = (short)(_Flags & ~0x40 | (value ? 0x40 : 0)); } }
        public bool _KeepOriginalText { get { return (_Flags & 0x80) != 0; } set { _Flags = (short)(_Flags & ~0x80 | (value ? 0x80 : 0)); } }
        /// <summary>
        /// Stored inverted: a clear bit 0x100 reads true; _FindDebtor works the same with bit
        /// 0x400.
        /// </summary>
        public bool _FindDC { get { return (_Flags & 0x100) == 0; } set { _Flags = (short)(_Flags & ~0x100 | (value ? 0 : 0x100)); } }
        public bool _FindDebtor { get { return (_Flags & 0x400) == 0; } set { _Flags = (short)(_Flags & ~0x400 | (value ? 0 : 0x400)); } }
        public bool _BankAsOffset { get { return (_Flags & 0x200) != 0; } set { _Flags = (short)(_Flags & ~0x200 | (value ? 0x200 : 0)); } }

        public Type BaseEntityType() { return typeof(BankStatement); }
        /// <summary>
        /// Only the other record's RowId is checked; when it is nonzero both RowIds must match,
        /// otherwise the two are equal only if they are the same object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == null || obj == null)
                return (this == null) && (obj == null);

            var other = obj as BankStatement;
            if (other != null && other.RowId != 0)
                return RowId == other.RowId;
            return object.ReferenceEquals(this, obj);
        }
        public override int GetHashCode()
        {
            return RowId;
        }

        #region Auto Generated
        /// <summary>
        /// API 93 or above streams version 8, 91 to 92 version 7, 90 version 6, and older clients
        /// version 5.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 93)
                return 8;
            else if (ClientAPIVersion >= 91)
                return 7;
            else if (ClientAPIVersion >= 90)
                return 6;
            return 5;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Account);
            w.write(_Journal);
            w.write(_TransType);
            w.write(_Dim1);
            w.write(_Dim2);
            w.write(_Dim3);
            w.write(_Dim4);
            w.write(_Dim5);
            w.writeMoney(_AllowedDifInMatch);
            if (SaveVersion >= 7)
                w.writeByte(_Status);
            w.writeByte(_Currency);
            w.write(_BankAccountPart1);
            w.write(_BankAccountPart2);
            w.write(_IBAN);
            w.write(_SWIFT);
            w.write(_ContractId);
            w.write(_BankCompanyId);
            w.writeNum(_BankImportId);
            w.write(_Name);
            // From version 8 the whole 16-bit flags are written; older layouts write only the low
            // byte, so bits 0x100, 0x200 and 0x400 are dropped and read back clear, leaving
            // _FindDC and _FindDebtor true and _BankAsOffset false.
            if (SaveVersion >= 8)
                w.writeShortId(_Flags);
            else
                w.write((byte)_Flags);
            w.writeMoney(_StartBalance);
            w.writeMoney(_TransBalance);
            w.writeSmallDate(_LastTransaction);
            if (SaveVersion >= 6)
            {
                w.write(_ServiceId);
                w.writeSmallDateTime(_LastBankRequest);
                w.writeSmallDateTime(_LastBankSynchronized);
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 8)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // The cached record with the same company and RowId, or this object when none is
            // cached, supplies the existing string values passed to readString below.
            var cache = ((Torlatec.DataModel.BankStatement)Company.GetRecordFromCache(_CompanyId, typeof(Torlatec.DataModel.BankStatement), _RowId)) ?? this;
            _Account = r.ReadKeyStr(typeof(Torlatec.DataModel.GLAccount));
            _Journal = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDailyJournal));
            _TransType = r.ReadKeyStr(typeof(Torlatec.DataModel.GLTransType));
            _Dim1 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType1));
            _Dim2 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType2));
            _Dim3 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType3));
            _Dim4 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType4));
            _Dim5 = r.ReadKeyStr(typeof(Torlatec.DataModel.GLDimType5));
            _AllowedDifInMatch = r.readMoney();
            if (SavedWithVersion >= 7)
                _Status = r.readByteNull();
            _Currency = r.readByteNull();
            _BankAccountPart1 = r.readString(cache._BankAccountPart1, 8);
            _BankAccountPart2 = r.readString(cache._BankAccountPart2, 20);
            _IBAN = r.readString(cache._IBAN, 40);
            _SWIFT = r.readString(cache._SWIFT, 11);
            _ContractId = r.readString(cache._ContractId, 20);
            _BankCompanyId = r.readString(cache._BankCompanyId, 20);
            _BankImportId = r.readNum32Null();
            _Name = r.readString(cache._Name, 50);
            // Older streams carry a single flags byte, matching the width saveFields uses for
            // them.
            if (SavedWithVersion >= 8)
                _Flags = r.readShortId();
            else
                _Flags = r.readByte();
            _StartBalance = r.readMoney();
            _TransBalance = r.readMoney();
            _LastTransaction = r.readSmallDate();
            // Service id and the two bank request times exist only from version 6; older streams
            // leave them unchanged.
            if (SavedWithVersion >= 6)
            {
                _ServiceId = r.readString(cache._ServiceId, 40);
                _LastBankRequest = r.readSmallDateTimeNull();
                _LastBankSynchronized = r.readSmallDateTimeNull();
            }
        }
        public string? KeyStr { get { return _Account; } set { _Account = value; } }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion

        /// <summary>
        /// A stored 0 means no currency and reads as null; assigning null stores 0.
        /// </summary>
        public Currencies? CurrencyEnum
        {
            get { return _Currency <= 0 ? null : (Currencies)_Currency; }
            set { this._Currency = (byte)(value ?? 0); }
        }
    }
}
#pragma warning restore
