/*
 * Defines persisted general-ledger records: charge groups, closing sheets with their extension and
 * line child records, and daily journals. Each record has its own hand-written binary stream
 * format. Each class reports a ClassId and a Version chosen from the client API version.
 * saveFields writes fields in a fixed order for that version, and loadFields reads them back in
 * the same order, reading optional trailing fields only when the saved version includes them.
 * Boolean and small enum settings are packed into integer flag fields behind bit-mask properties.
 * The three keyed records consult a cached copy by company, type and row id while loading.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.Collections.Generic;
using System.ServiceModel;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Charge group keyed by _Code, with an account, an amount and a percentage; its row number is
    /// held in a single byte.
    /// </summary>
    public class GLChargeGroup : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 44;
        int _CompanyId;
        /// <summary>
        /// Stored as a byte, so RowId can only round-trip values 0 to 255.
        /// </summary>
        byte _RowNo;
        public string _Code, _Name;
        public string _Account;
        public double _Amount;
        public double _Pct;
        byte _Flags;
        /// <summary>
        /// Write-once: the setter only takes effect while the id is still 0, so later assignments
        /// are ignored. loadFields bypasses this by writing the field directly from the reader.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// The setter truncates to a byte; for example, assigning 300 stores 300 &amp; 0xFF = 44,
        /// which RowId then returns.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (byte)value; } }
        public string KeyStr
        {
            get { return _Code; }
            set { _Code = value; }
        }
        public string KeyName
        {
            get { return _Name; }
        }
        /// <summary>
        /// Names the property that KeyStr stands for.
        /// </summary>
        public string PropertyOfKeyStr { get { return "Code"; } }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// This record has no notes or documents; both flags always read false and their setters
        /// discard the value.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// Bit 0 of _Flags; the setter clears that bit and then ORs in 1 or 0, leaving the other
        /// bits unchanged.
        /// </summary>
        public bool _Default { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value != false ? 1 : 0)); } }

        public Type BaseEntityType() { return typeof(GLChargeGroup); }
        /// <summary>
        /// Once either side has a non-zero row number, equality is decided by row number alone; two
        /// unsaved objects (both 0) are equal only if they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var entity = obj as GLChargeGroup;
            if (entity != null)
                if (entity._RowNo != 0 || this._RowNo != 0) return this._RowNo == entity._RowNo;
            return ((object)this == entity);
        }
        /// <summary>
        /// The hash is the row number, so all unsaved instances share hash 0; RowId should not
        /// change while the object sits in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowNo;
        }
        /// <summary>
        /// Only stream version 1 exists, whatever the client API version.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Field order here is the wire format and must match loadFields step for step: row byte,
        /// code, name, flags byte, account, amount, percentage.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeByte(this._RowNo);
            w.write(this._Code);
            w.write(this._Name);
            w.writeByte(this._Flags);
            w.write(this._Account);
            Streaming.writeMoney(_Amount, w);
            Streaming.writeMoney(_Pct, w);
        }

        /// <summary>
        /// Any version other than 1 goes to VersionException.Exit before anything is read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            this._RowNo = r.readByte();
            // Uses the cached record with the same company and row number, or this object if none
            // is cached. Its current code and name are passed to readString with the length limits
            // 20 and 40.
            var uc = (GLChargeGroup)Company.GetRecordFromCache(_CompanyId, typeof(GLChargeGroup), this._RowNo) ?? this;
            this._Code = Streaming.readString(r, uc._Code, 20);
            this._Name = Streaming.readString(r, uc._Name, 40);
            this._Flags = r.readByte();
            // The account is read as a key string of a GLAccount rather than as plain text.
            this._Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            this._Amount = Streaming.readMoney32(r);
            this._Pct = Streaming.readMoney16(r);
        }
    }

    /// <summary>
    /// Closing sheet keyed by _Name, with date ranges, an account range, offset account, number
    /// serie, transaction type and five dimension values. Settings live in a 16-bit flag word.
    /// </summary>
    public class GLClosingSheet : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName, IdKey, IRowId
    {
        /// <summary>
        /// Bit 1 backs HasNotes and bit 2 backs HasDocs; it is streamed only from version 2 on.
        /// </summary>
        byte AttachmentFlags;
        public const int CLASSID = 82;
        int _CompanyId;
        int _RowId;
        public string _Name;
        /// <summary>
        /// Bits 0x2 to 0x80 back the boolean properties below. Bits 8 to 12 hold the inverted
        /// per-dimension bits used by GetDimBit and SetDimBit.
        /// </summary>
        short _Flags;
        public string _OffsetAccount;
        public string _NumberSerie, _TransType;
        public DateTime _FromDate, _ToDate, _FromDate2, _ToDate2;
        public string _FromAccount, _ToAccount;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public string KeyStr
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string KeyName
        {
            get { return _Name; }
        }
        /// <summary>
        /// Returns the name "ClosingSheet" even though KeyStr reads and writes _Name.
        /// </summary>
        public string PropertyOfKeyStr { get { return "ClosingSheet"; } }

        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// HasNotes uses bit 1 and HasDocs uses bit 2 of AttachmentFlags; each setter clears its
        /// bit before ORing the new value.
        /// </summary>
        public bool HasNotes { get { return (AttachmentFlags & 1) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value != false ? 1 : 0)); } }
        public bool HasDocs { get { return (AttachmentFlags & 2) != 0; } set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); } }
        public object Attachment { get; set; }

        /// <summary>
        /// Each of these properties owns one bit of _Flags: 0x2, 0x4, 0x8, 0x10, 0x20 and 0x40 in
        /// order.
        /// </summary>
        public bool _Skip0Accounts { get { return (_Flags & 0x2) != 0; } set { _Flags = (short)((_Flags & ~0x2) | (value ? 0x2 : 0)); } }
        public bool _UseVATCodes { get { return (_Flags & 0x4) != 0; } set { _Flags = (short)((_Flags & ~0x4) | (value ? 0x4 : 0)); } }
        public bool _BlockedForAllocation { get { return (_Flags & 0x8) != 0; } set { _Flags = (short)((_Flags & ~0x8) | (value ? 0x8 : 0)); } }
        public bool _Blocked { get { return (_Flags & 0x10) != 0; } set { _Flags = (short)((_Flags & ~0x10) | (value ? 0x10 : 0)); } }
        public bool _ManualAllocation { get { return (_Flags & 0x20) != 0; } set { _Flags = (short)((_Flags & ~0x20) | (value ? 0x20 : 0)); } }
        public bool _GenerateVoucher { get { return (_Flags & 0x40) != 0; } set { _Flags = (short)((_Flags & ~0x40) | (value ? 0x40 : 0)); } }

        /// <summary>
        /// Reads true only when both 0x40 (_GenerateVoucher) and 0x80 are set, but the setter
        /// touches only 0x80. For example, flags 0x80 read false, and flags 0xC0 read true.
        /// </summary>
        public bool _OneVoucherForAll { get { return (_Flags & 0xC0) == 0xC0; } set { _Flags = (short)((_Flags & ~0x80) | (value ? 0x80 : 0)); } }

        /// <summary>
        /// Dimension bits are inverted: a cleared bit means true. Index 1 maps to bit 8 (0x100) and
        /// index 5 to bit 12 (0x1000); an index outside 1 to 5 returns false.
        /// </summary>
        public bool GetDimBit(int index) // index: 1 to 5
        {
            if (index >= 1 && index <= 5)
                return (_Flags & (1 << (index - 1 + 8))) == 0;
            return false;
        }

        /// <summary>
        /// Setting true clears the dimension bit and setting false sets it, so a zeroed flag word
        /// reports every dimension as on. An index outside 1 to 5 changes nothing.
        /// </summary>
        public void SetDimBit(int index, bool value) // index: 1 to 5
        {
            if (index >= 1 && index <= 5)
            {
                var i = (short)(1 << (index - 1 + 8));
                _Flags = (short)((_Flags & ~i) | (value ? 0 : i));
            }  
        }

        public Type BaseEntityType() { return typeof(GLClosingSheet); }
        public override bool Equals(object obj)
        {
            var entity = obj as GLClosingSheet;
            if (entity != null)
                if (entity._RowId != 0 || this._RowId != 0) return this._RowId == entity._RowId;
            return ((object)this == entity);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Clients below API version 89 get version 1, which omits the trailing AttachmentFlags
        /// byte; 89 and above get version 2.
        /// </summary>
        public int Version(int ClientAPIVersion) {
            if (ClientAPIVersion < 89)
                return 1;
            return 2;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Write order must mirror loadFields exactly: row id, name, flags, four dates, account
        /// range, offset account, number serie, transaction type, Dim1 to Dim5, then the version 2
        /// byte.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(this._RowId);
            w.write(_Name);
            // The short flag word goes through writeShortId, and loadFields reads it back with
            // readShortId.
            StreamingManager.writeShortId(_Flags, w);
            Streaming.writeSmallDate(_FromDate, w);
            Streaming.writeSmallDate(_ToDate, w);
            Streaming.writeSmallDate(_FromDate2, w);
            Streaming.writeSmallDate(_ToDate2, w);
            Streaming.writeString(_FromAccount, w);
            Streaming.writeString(_ToAccount, w);
            Streaming.writeString(_OffsetAccount, w);
            Streaming.writeString(_NumberSerie, w);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            // AttachmentFlags goes last so version 1 readers, which stop after Dim5, never see it.
            if (SaveVersion >= 2)
                w.writeByte(AttachmentFlags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions above 2 go to VersionException.Exit; versions 1 and 2 differ only by the
            // trailing attachment byte.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            
            _CompanyId = r.CompanyId;
            this._RowId = (int)r.readNum();
            // Uses the cached sheet with this company and row id, or this object if none is
            // cached; only its name is passed to readString, with limit 40.
            var uc = (GLClosingSheet)Company.GetRecordFromCache(_CompanyId, typeof(GLClosingSheet), _RowId) ?? this;
            this._Name = Streaming.readString(r, uc._Name, 40);
            this._Flags = StreamingManager.readShortId(r);
            this._FromDate = Streaming.readSmallDate(r);
            this._ToDate = Streaming.readSmallDate(r);
            // The second date pair is read with readSmallDateNull, while the first pair uses
            // readSmallDate.
            this._FromDate2 = Streaming.readSmallDateNull(r);
            this._ToDate2 = Streaming.readSmallDateNull(r);
            this._FromAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            this._ToAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));

            // For version 1 data the byte is absent and AttachmentFlags keeps whatever value it
            // already had.
            if (SavedWithVersion >= 2)
                AttachmentFlags = r.readByte();
        }
        
    }

    /// <summary>
    /// Child record of a closing sheet that stores per-account index text, link, work paper and
    /// comment. SetMaster fills either the sheet link or the account.
    /// </summary>
    public class GLClosingSheetExtension : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 868;
        int _CompanyId;
        int _ClosingSheetId;
        public string _Account;
        public string _Index;
        public string _Link, _WorkPaper, _Comment;
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Read-only outside the class; it is set through SetMaster or loadFields.
        /// </summary>
        public int ClosingSheetId { get { return _ClosingSheetId; } }
        /// <summary>
        /// The master counts as set only once a non-zero closing sheet id has been assigned.
        /// </summary>
        public bool MasterIsSet()
        {
            return _ClosingSheetId != 0;
        }
        public Type GetMaster() { return typeof(GLClosingSheet); }
        /// <summary>
        /// Always copies the master's company id. A GLClosingSheet master sets the sheet id and
        /// returns, a GLAccount master sets only _Account, and any other master type leaves both
        /// untouched.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var uc = MasterEntity as GLClosingSheet;
            if (uc != null)
            {
                _ClosingSheetId = uc.RowId;
                return;
            }
            var glaccount = MasterEntity as GLAccount;
            if (glaccount != null)
                _Account = glaccount._Account;
        }

        public Type BaseEntityType() { return typeof(GLClosingSheetExtension); }
        /// <summary>
        /// When either side has a non-zero sheet id, the two are equal only if both the account
        /// string and the sheet id match. Otherwise equality is by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var entity = obj as GLClosingSheetExtension;
            if (entity != null)
                if (entity._ClosingSheetId != 0 || this._ClosingSheetId != 0) return this._Account == entity._Account && this._ClosingSheetId == entity._ClosingSheetId;
            return ((object)this == entity);
        }
        public override int GetHashCode()
        {
            // Adding 1 to the sheet id keeps an unset id of 0 from zeroing the product; for
            // example, id 0 multiplies the account hash by 1 and id 4 multiplies it by 5.
            return ((Util.GetHashCode(_Account)) * (_ClosingSheetId + 1));
        }
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Order here is the wire format read back by loadFields: sheet id, index, link, work
        /// paper, comment, account.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(this._ClosingSheetId);
            w.write(this._Index);
            w.write(this._Link);
            w.write(this._WorkPaper);
            w.write(this._Comment);
            w.write(this._Account);
        }

        /// <summary>
        /// Only version 1 exists; higher versions go to VersionException.Exit.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            this._ClosingSheetId = (int)r.readNum();
            // The current field value and a length limit are passed to readStringClientOrg: 4000
            // for index, work paper and comment, and 100 for link.
            this._Index = Streaming.readStringClientOrg(r, this._Index, 4000);
            this._Link = Streaming.readStringClientOrg(r, this._Link, 100);
            this._WorkPaper = Streaming.readStringClientOrg(r, this._WorkPaper, 4000);
            this._Comment = Streaming.readStringClientOrg(r, this._Comment, 4000);
            this._Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
        }
    }

    /// <summary>
    /// Closing sheet line holding an amount in whole cents, quantity, voucher and document
    /// references, and paired account/offset fields for VAT, transaction type and five dimensions,
    /// plus split dates.
    /// </summary>
    public class GLClosingSheetLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 81;
        int _CompanyId;
        int _ClosingSheetId;
        int _RowId;
        public string _Account;
        public string _ShowOnAccount;
        public string _OffsetAccount;
        public string _Vat, _OffsetVat;
        public string _TransType, _OffsetTransType;
        public int _Voucher;
        public int _DocumentRef;
        public long _AmountCent;
        public double _Qty;
        public byte _Flags;
        public byte _Code;
        public string _Text, _Note;
        public string _OffsetText;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public string _OffsetDim1, _OffsetDim2, _OffsetDim3, _OffsetDim4, _OffsetDim5;
        public string _Split;
        public DateTime _SplitFromDate, _SplitToDate;
        public DateTime _Date;

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int ClosingSheetId { get { return _ClosingSheetId; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        /// <summary>
        /// Decimal view over _AmountCent; for example, 1050 cents reads as 10.5, and setting 10.5
        /// stores NumberConvert.ToLong(1050.0).
        /// </summary>
        public double _Amount
        {
            get { return ((double)_AmountCent) / 100; }
            set { _AmountCent = NumberConvert.ToLong(value * 100); }
        }

        /// <summary>
        /// A line counts as filled when it has any text (even an empty string) or a non-zero cent
        /// amount.
        /// </summary>
        public bool HasValues()
        {
            return _Text != null || _AmountCent != 0;
        }

        public bool MasterIsSet()
        {
            return _ClosingSheetId != 0;
        }

        public Type GetMaster() { return typeof(GLClosingSheet); }
        /// <summary>
        /// Copies the master's company id. A GLClosingSheet master sets the sheet id, while a
        /// GLAccount master sets both _Account and _ShowOnAccount; either path resets _RowId to 0.
        /// Other master types change only the company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var uc = MasterEntity as GLClosingSheet;
            if (uc != null)
            {
                _ClosingSheetId = uc.RowId;
                _RowId = 0;
                return;
            }
            var glaccount = MasterEntity as GLAccount;
            if (glaccount != null)
            {
                _ShowOnAccount = _Account = glaccount._Account;
                _RowId = 0;
            }
        }

        /// <summary>
        /// Bit 0x1 backs _Correction and bit 0x2 backs _NoAccountPosting; each setter clears its
        /// bit before ORing the new value.
        /// </summary>
        public bool _Correction { get { return (_Flags & 0x1) != 0; } set { _Flags = (byte)((_Flags & ~0x1) | (value != false ? 1 : 0)); } }
        public bool _NoAccountPosting { get { return (_Flags & 0x2) != 0; } set { _Flags = (byte)((_Flags & ~0x2) | (value ? 0x2 : 0)); } }

        public Type BaseEntityType() { return typeof(GLClosingSheetLine); }

        /// <summary>
        /// Same rule as the other records: the row id decides equality once either side has one,
        /// otherwise only the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var entity = obj as GLClosingSheetLine;
            if (entity != null)
                if (entity._RowId != 0 || this._RowId != 0) return this._RowId == entity._RowId;
            return ((object)this == entity);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Clients below API version 90 get version 5, which leaves out quantity and document
        /// reference; 90 and above get version 6.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 90)
                return 5;
            return 6;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Sequence must match loadFields field for field; the version 6 block sits between the
        /// dates and the voucher, so both sides test the same version threshold at the same point.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_ClosingSheetId);
            w.writeNum(_AmountCent);
            w.write(_Flags);
            w.write(_Code);
            w.write(_Note);
            w.write(_Text);
            w.write(_OffsetText);
            // Each date is passed through Streaming.GetValueOrDefault before writeSmallDate.
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_SplitFromDate), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_SplitToDate), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Date), w);
            // Quantity and document reference exist only in version 6 streams; for version 5
            // nothing is written here.
            if (SaveVersion >= 6)
            {
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
                w.writeNum(Streaming.GetValueOrDefault(_DocumentRef));
            }
            w.writeNum(_Voucher);
            Streaming.writeString(_ShowOnAccount, w);
            Streaming.writeString(_Account, w);
            Streaming.writeString(_OffsetAccount, w);
            Streaming.writeString(_Vat, w);
            Streaming.writeString(_OffsetVat, w);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_OffsetTransType, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            Streaming.writeString(_OffsetDim1, w);
            Streaming.writeString(_OffsetDim2, w);
            Streaming.writeString(_OffsetDim3, w);
            Streaming.writeString(_OffsetDim4, w);
            Streaming.writeString(_OffsetDim5, w);
            Streaming.writeString(_Split, w);
        }

        /// <summary>
        /// Versions above 6 go to VersionException.Exit. There is no cache lookup here; the current
        /// field values are passed to readStringClientOrg with limits 300 for note and 50 for both
        /// texts.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 6)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _ClosingSheetId = (int)r.readNum();
            _AmountCent = r.readNum();
            _Flags = r.readByte();
            _Code = r.readByte();
            _Note = Streaming.readStringClientOrg(r, _Note, 300);
            _Text = Streaming.readStringClientOrg(r, _Text, 50);
            _OffsetText = Streaming.readStringClientOrg(r, _OffsetText, 50);
            _SplitFromDate = Streaming.readSmallDateNull(r);
            _SplitToDate = Streaming.readSmallDateNull(r);
            _Date = Streaming.readSmallDateNull(r);
            // For older streams _Qty and _DocumentRef are not read and keep their previous values.
            if (SavedWithVersion >= 6)
            {
                _Qty = Streaming.readMoney32Null(r);
                _DocumentRef = Streaming.readNum32Null(r);
            }
            // The voucher is read through readNum32Null and cast to int, matching the writeNum
            // call in saveFields.
            _Voucher = (int)Streaming.readNum32Null(r);
            _ShowOnAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _OffsetVat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            _OffsetTransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            _OffsetDim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _OffsetDim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _OffsetDim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _OffsetDim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _OffsetDim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            _Split = Streaming.ReadKeyStr(r, typeof(GLSplitTemplate));
        }
    }

    /// <summary>
    /// Daily journal keyed by _Journal, with default accounts, VAT, number serie, transaction type,
    /// dimensions, six trace accounts and a 32-bit flag word holding most settings.
    /// </summary>
    public class GLDailyJournal : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        /// <summary>
        /// Streamed only from version 3 on, as the last field.
        /// </summary>
        public int _NumberOfLines;
        public const int CLASSID = 45;
        int _CompanyId;
        int _RowId;
        public string _Journal;
        public string _Name;
        public string _Account;
        public string _OffsetAccount;
        public string _Vat;
        public string _OffsetVat;
        /// <summary>
        /// Bits 0-1 default account type, 2-3 default offset account type, 4-7 booleans, 8-9 date
        /// function, 10-12 booleans, 13 settle value, 14-29 booleans. Bits 11, 15, 18, 19, 20 and
        /// 21 are inverted, so a set bit means false.
        /// </summary>
        int _Flags;
        public string _NumberSerie;
        public string _TransType;
        public string _NextLineField;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public string _TraceAccount;
        public string _TraceAccount2;
        public string _TraceAccount3;
        public string _TraceAccount4;
        public string _TraceAccount5;
        public string _TraceAccount6;

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public string KeyStr
        {
            get { return _Journal; }
            set { _Journal = value; }
        }
        public string KeyName
        {
            get { return _Name; }
        }
        public string PropertyOfKeyStr { get { return "Journal"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public GLJournalAccountType _DefaultAccountType
        {
            get { return (GLJournalAccountType)(byte)(_Flags & 3); }
            // Replaces bits 0-1 by ORing the enum value cast to byte.
            set { _Flags = (_Flags & ~3) | (byte)value; }
        }
        public GLJournalAccountType _DefaultOffsetAccountType
        {
            get { return (GLJournalAccountType)(byte)((_Flags >> 2) & 3); }
            // Masks the value to two bits and shifts it to bits 2-3; for example, value 2 becomes
            // 8.
            set { _Flags = (_Flags & ~12) | (((byte)value & 3) << 2); }
        }
        public bool _Blocked { get { return (_Flags & (1 << 4)) != 0; } set { _Flags = (_Flags & ~(1 << 4)) | (value ? (1 << 4) : 0); } }
        public bool _DeleteLines { get { return (_Flags & (1 << 5)) != 0; } set { _Flags = (_Flags & ~(1 << 5)) | (value ? (1 << 5) : 0); } }
        /// <summary>
        /// True only when bit 6 is set and bit 10 (_ManualAllocation, 1024) is clear: flags 0x40
        /// read true, while 0x440 read false. The setter changes bit 6 only.
        /// </summary>
        public bool _GenerateVoucher { get { return (_Flags & ((1 << 6) | 1024)) == (1 << 6); } set { _Flags = (_Flags & ~(1 << 6)) | (value ? 1 << 6 : 0); } }
        /// <summary>
        /// Needs bits 6 and 7 set with bit 10 clear; for example, 0xC0 reads true and 0x4C0 reads
        /// false. The setter changes bit 7 only.
        /// </summary>
        public bool _OneVoucherForAll { get { return (_Flags & ((1 << 6) | (1 << 7) | (1 << 10))) == ((1 << 6) | (1 << 7)); } set { _Flags = (_Flags & ~(1 << 7)) | (value ? (1 << 7) : 0); } }
        /// <summary>
        /// Two-bit field at bits 8-9; the value is masked with 3 before shifting, so only 0 to 3
        /// are kept.
        /// </summary>
        public GLJournalDate _DateFunction { get { return (GLJournalDate)((_Flags >> 8) & 3); } set { _Flags = (_Flags & ~(3 << 8)) | (((int)value & 3) << 8); } }
        public bool _ManualAllocation { get { return (_Flags & (1 << 10)) != 0; } set { _Flags = (_Flags & ~(1 << 10)) | (value ? (1 << 10) : 0); } }
        /// <summary>
        /// Inverted bit: a clear bit 11 means true, and setting true clears it.
        /// </summary>
        public bool _TwoVatCodes { get { return (_Flags & (1 << 11)) == 0; } set { _Flags = (_Flags & ~(1 << 11)) | (value ? 0 : (1 << 11)); } }
        public bool _EmptyAccountOnHold { get { return (_Flags & (1 << 12)) != 0; } set { _Flags = (_Flags & ~(1 << 12)) | (value ? (1 << 12) : 0); } }
        /// <summary>
        /// Single-bit enum at bit 13; only the lowest bit of the value is stored, so it holds 0 or
        /// 1.
        /// </summary>
        public SettleValueType _SettleValue { get { return (SettleValueType)(((_Flags & (1 << 13)) >> 13)); } set { _Flags = (_Flags & ~(1 << 13)) | (((int)value & 1) << 13); } }
        public bool _ShowUnbalance { get { return (_Flags & (1 << 14)) != 0; } set { _Flags = (_Flags & ~(1 << 14)) | (value ? (1 << 14) : 0); } }
        public bool _JumpOnUnbalance { get { return (_Flags & (1 << 15)) == 0; } set { _Flags = (_Flags & ~(1 << 15)) | (value ? 0 : (1 << 15)); } }
        public bool _UseDCVat { get { return (_Flags & (1 << 16)) != 0; } set { _Flags = (_Flags & ~(1 << 16)) | (value ? (1 << 16) : 0); } }
        public bool _VoucherMustBeZero { get { return (_Flags & (1 << 17)) != 0; } set { _Flags = (_Flags & ~(1 << 17)) | (value ? (1 << 17) : 0); } }
        public bool _DateMustBeZero { get { return (_Flags & (1 << 18)) == 0; } set { _Flags = (_Flags & ~(1 << 18)) | (value ? 0 : (1 << 18)); } }
        public bool _CheckForInvoice { get { return (_Flags & (1 << 19)) == 0; } set { _Flags = (_Flags & ~(1 << 19)) | (value ? 0 : (1 << 19)); } }
        public bool _SaveDocumentOnPayment { get { return (_Flags & (1 << 20)) == 0; } set { _Flags = (_Flags & ~(1 << 20)) | (value ? 0 : (1 << 20)); } }
        public bool _AutoSave { get { return (_Flags & (1 << 21)) == 0; } set { _Flags = (_Flags & ~(1 << 21)) | (value ? 0 : (1 << 21)); } }
        public bool _GenOffsetAmount { get { return (_Flags & (1 << 22)) != 0; } set { _Flags = (_Flags & ~(1 << 22)) | (value ? (1 << 22) : 0); } }
        public bool _UseApproved { get { return (_Flags & (1 << 23)) != 0; } set { _Flags = (_Flags & ~(1 << 23)) | (value ? (1 << 23) : 0); } }
        public bool _FixedAccountType { get { return (_Flags & (1 << 24)) != 0; } set { _Flags = (_Flags & ~(1 << 24)) | (value ? (1 << 24) : 0); } }
        public bool _FixedOffsetAccountType { get { return (_Flags & (1 << 25)) != 0; } set { _Flags = (_Flags & ~(1 << 25)) | (value ? (1 << 25) : 0); } }
        public bool _NoVATCalculation { get { return (_Flags & (1 << 26)) != 0; } set { _Flags = (_Flags & ~(1 << 26)) | (value ? (1 << 26) : 0); } }
        public bool _NewVoucherPerLine { get { return (_Flags & (1 << 27)) != 0; } set { _Flags = (_Flags & ~(1 << 27)) | (value ? (1 << 27) : 0); } }
        public bool _UseVATEntered { get { return (_Flags & (1 << 28)) != 0; } set { _Flags = (_Flags & ~(1 << 28)) | (value ? (1 << 28) : 0); } }
        public bool _AskOverwriteAmount { get { return (_Flags & (1 << 29)) != 0; } set { _Flags = (_Flags & ~(1 << 29)) | (value ? (1 << 29) : 0); } }

        public Type BaseEntityType() { return typeof(GLDailyJournal); }
        public override bool Equals(object obj)
        {
            var entity = obj as GLDailyJournal;
            if (entity != null)
                if (entity._RowId != 0 || this._RowId != 0) return this._RowId == entity._RowId;
            return ((object)this == entity);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Clients below API version 76 get version 2, without _NumberOfLines; 76 and above get
        /// version 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 76)
                return 2;
            return 3;
        }
        public int ClassId() { return CLASSID; }

        /// <summary>
        /// Write order is the format that loadFields mirrors: row id, journal, name, next line
        /// field, flags, two accounts, number serie, transaction type, VAT, Dim1 to Dim5, six trace
        /// accounts, then the version 3 count.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Journal);
            w.write(_Name);
            w.write(_NextLineField);
            w.writeNum(_Flags);
            w.write(this._Account);
            w.write(this._OffsetAccount);
            Streaming.writeString(_NumberSerie, w);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_Vat, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            Streaming.writeString(_TraceAccount, w);
            Streaming.writeString(_TraceAccount2, w);
            Streaming.writeString(_TraceAccount3, w);
            Streaming.writeString(_TraceAccount4, w);
            Streaming.writeString(_TraceAccount5, w);
            Streaming.writeString(_TraceAccount6, w);
            if (SaveVersion >= 3)
                StreamingManager.writeNum(_NumberOfLines, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 2 and 3 load; anything else goes to VersionException.Exit.
            if (SavedWithVersion < 2 || SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // Uses the cached journal with this company and row id, or this object if none is
            // cached. Its journal, name and next line field go to readString with limits 10, 30
            // and 20.
            var uc = (GLDailyJournal)Company.GetRecordFromCache(_CompanyId, typeof(GLDailyJournal), _RowId) ?? this;
            _Journal = Streaming.readString(r, uc._Journal, 10);
            _Name = Streaming.readString(r, uc._Name, 30);
            _NextLineField = Streaming.readString(r, uc._NextLineField, 20);
            _Flags = (int)r.readNum();
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            _TraceAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _TraceAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _TraceAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _TraceAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _TraceAccount5 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _TraceAccount6 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            // For version 2 data _NumberOfLines is not read and keeps its previous value.
            if (SavedWithVersion >= 3)
                _NumberOfLines = (int)r.readNum();
        }

        /// <summary>
        /// Sets bit 5 and bit 17, so _DeleteLines and _VoucherMustBeZero start true. It also sets
        /// inverted bit 18, so _DateMustBeZero starts false. The other inverted bits stay clear, so
        /// _TwoVatCodes, _JumpOnUnbalance, _CheckForInvoice, _SaveDocumentOnPayment and _AutoSave
        /// start true.
        /// </summary>
        public GLDailyJournal()
        {
            _Flags = (1 << 5) | (1 << 17) | (1 << 18);
        }
    }
}
