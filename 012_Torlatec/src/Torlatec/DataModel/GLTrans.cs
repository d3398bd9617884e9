/*
 * Holds one general-ledger transaction line and streams it to and from a compact binary form.
 * saveFields and loadFields share a delta scheme: each record is written against the record before
 * it, kept in the writer's or reader's clientParm, and a leading bit mask says which columns
 * differ and so follow in the stream, while columns with a clear bit are copied from that parent
 * or reset. The two methods must write and read the columns in exactly the same order, and formats
 * before 6 use a three-byte mask whose bits are remapped in both directions. Status bits are
 * packed in one short, amounts are kept as whole cents, and user-defined fields stay as raw bytes
 * until first accessed, when they are unpacked into a row.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Torlatec.Common;
using static Torlatec.Script.parser;
namespace Torlatec.DataModel
{
    public class GLTrans : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Returned by ClassId; the same number 5 is the table id passed to every user-field lookup
        /// below.
        /// </summary>
        public const int CLASSID = 5;
        /// <summary>
        /// JournalId, JourRowId and BankStatementLine travel together behind mask bit 30, which is
        /// set only from save version 6 and only when JournalId is nonzero; on load a clear bit
        /// resets all three to zero.
        /// </summary>
        public int JournalId;
        public int JourRowId;         
        public int BankStatementLine;

        /// <summary>
        /// Copies only the company id from the master entity; every other field is left unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }

        #region customfields
        /// <summary>
        /// Unpacked user-field row, null until UserField builds it from _CustomFields; it is
        /// cleared again whenever new raw bytes are loaded or set, so it never outlives the bytes
        /// it came from.
        /// </summary>
        TableFieldDataRow userFields;
        #endregion

        #region fieldvariables
        public string _Dimension1; // Dimension 1
        public string _Dimension2; // Dimension 2
        public string _Dimension3; // Dimension 3
        public string _Dimension4; // Dimension 4
        public string _Dimension5; // Dimension 5
        public string _Account; // Account
        internal int _CompanyId;
        public DateTime _Date; // Date
        public DateTime _DocumentDate;
        public int _Voucher; // Voucher
        public int _Invoice;
        public string _NumberSerie; // Number serie
        public string _TransType; // Transaction type
        public int _JournalPostedId; // Posted
        public int _VoucherLine; // Voucher line
        public string _Text; // Text
        public string _ReferenceNumber;
        /// <summary>
        /// Packed status bits behind the boolean properties below: 1 Correction, 2 PrimoTrans, 4
        /// YearTransfer, 8 Modified, 16 Canceled, 32 Accrual, 64 Accrued, 128 Allocated, 256 Void,
        /// 512 Reconciled, 1024 PostCalculated, 2048 VatEntered, 4096 HasNote.
        /// </summary>
        short _Flags;
        public string _Vat; // Vat
        public string _VatOperation; // Vatoperation
        public byte _Currency;
        public int _DocumentRef; // DocumentRef
        public GLTransRefType _DCType; // DCType
        public string _DCAccount; // DCAccount
        public double _Qty;
        /// <summary>
        /// Amounts are stored as whole cents; the double properties at the end of the class divide
        /// by 100, so 12345 reads back as 123.45.
        /// </summary>
        public long _AmountCent; // Amount
        public long _AmountCurCent; // AmountCur
        public long _AmountVatCent; // AmountVAT
        public long _AmountBaseCent; // Amount base
        public LedgerPostingType _Origin; // Origin
        public string _Project;
        public string _PrCategory;
        public FAMTransCodes _AssetPostType;
        /// <summary>
        /// Raw user-field bytes exactly as streamed; unpacked into userFields only on demand.
        /// </summary>
        byte[] _CustomFields;
        #endregion

        /// <summary>
        /// Mask 6 covers the PrimoTrans (2) and YearTransfer (4) bits, so this is true when either
        /// is set: _Flags 4 gives true, _Flags 1 gives false.
        /// </summary>
        public bool _FirstInYear { get { return (_Flags & 6) != 0; } }

        public bool _Correction
        {
            get { return (_Flags & 1) != 0; }
            // Each setter clears only its own bit and ORs it back when value is true, leaving the
            // other bits untouched; for example _Flags 5 with _Correction set to false becomes 4.
            set { _Flags = (short)((_Flags & ~1) | (value ? 1 : 0)); }
        }

        public bool _PrimoTrans
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (short)((_Flags & ~2) | (value ? 2 : 0)); }
        }

        public bool _YearTransfer
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (short)((_Flags & ~4) | (value ? 4 : 0)); }
        }

        /// <summary>
        /// When a postinglist as been modified after posting
        /// </summary>
        public bool _Modified
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (short)((_Flags & ~8) | (value ? 8 : 0)); }
        }

        /// <summary>
        /// When a voucher is cancelled and a new voucher is issedu instead
        /// </summary>
        public bool _Canceled
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (short)((_Flags & ~16) | (value ? 16 : 0)); }
        }

        public bool _Accrual
        {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (short)((_Flags & ~32) | (value ? 32 : 0)); }
        }

        public bool _Accrued
        {
            get { return (_Flags & 64) != 0; }
            set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); }
        }

        /// <summary>
        /// If voucher is allocated to an invoice
        /// </summary>
        public bool _Allocated
        {
            get { return (_Flags & 128) != 0; }
            set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); }
        }

        public bool _Void
        {
            get { return (_Flags & 256) != 0; }
            set { _Flags = (short)((_Flags & ~256) | (value ? 256 : 0)); }
        }

        public bool _Reconciled
        {
            get { return (_Flags & 512) != 0; }
            set { _Flags = (short)((_Flags & ~512) | (value ? 512 : 0)); }
        }

        /// <summary>
        /// nonsettled, not in balance, can not be credit
        /// </summary>
        public bool _PostCalculated
        {
            get { return (_Flags & 1024) != 0; }
            set { _Flags = (short)((_Flags & ~1024) | (value ? 1024 : 0)); }
        }

        public bool _VatEntered
        {
            get { return (_Flags & 2048) != 0; }
            set { _Flags = (short)((_Flags & ~2048) | (value ? 2048 : 0)); }
        }

        public bool _HasNote
        {
            get { return (_Flags & 4096) != 0; }
            set { _Flags = (short)((_Flags & ~4096) | (value ? 4096 : 0)); }
        }

        internal Guid GetDocumentGuid()
        {
            // The key is built from company id, document reference, posted journal id and voucher
            // only; the voucher line takes no part in it.
            return Document.GetGuid(_CompanyId, Streaming.GetValueOrDefault(_DocumentRef), _JournalPostedId, _Voucher);
        }

        /// <summary>
        /// Tests if the object are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Lines count as equal when voucher, voucher line, date, posted journal, amount and
            // account all match; text, dimensions and the other columns are not compared.
            GLTrans other = obj as GLTrans;
            if (other == null) return true; // if null assume equal to avoid to much reload
            return _Voucher == other._Voucher &&_VoucherLine == other._VoucherLine&& _Date == other._Date &&
                _JournalPostedId == other._JournalPostedId && _Amount == other._Amount && _Account == other._Account; // required by UniGrid
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Each integer is incremented before multiplying so a zero voucher, journal or line
            // does not zero the product; every field used here is also compared in Equals, so
            // equal lines get equal hashes.
            return (_Voucher + 1)*(_JournalPostedId + 1)*(_VoucherLine + 1) * _Date.GetHashCode() * Util.GetHashCode(_Account);// required by Framework, so do not remove this
        }

        public int Version(int ClientAPIVersion)
        {
            return _version(ClientAPIVersion);
        }

        /// <summary>
        /// Maps a client API version to the save format this class writes for it, from 4 to 9; for
        /// example 85 passes the 90 and 88 checks and gives 7, and anything below 65 gives 4.
        /// loadFields accepts exactly this range.
        /// </summary>
        internal static int _version(int ClientAPIVersion)
        {
           if (ClientAPIVersion >= 90) return 9;
           if (ClientAPIVersion >= 88) return 8;
           if (ClientAPIVersion >= 81) return 7;
           if (ClientAPIVersion >= 71) return 6;
           if (ClientAPIVersion >= 65) return 5;
           return 4;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// Writes the mask and then the columns it flags. With the previous line in clientParm only
        /// differing columns are flagged, and from format 5 voucher, posted journal and date are
        /// sent as differences from it; with no parent a fixed starting mask is used and values are
        /// absolute. The column order here must stay identical to loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        { 
            const long COLMASK_VAT = 1L << 8;
            const long COLMASK_ACCOU = 1L << 13;

            GLTrans parent = w.clientParm as GLTrans;
            long mask;
            int voucher, journalId, dayDiff;
            // An empty VAT code becomes null so the VAT amount, written only for a non-null code,
            // stays in step with the reader, which skips it for a null or empty code.
            if (_Vat?.Length == 0) _Vat = null;

            if (parent != null) // then save only if different
            {
                mask = 0;
                if (_Dimension1 != parent._Dimension1) mask |= (1L << 0);
                if (_Dimension2 != parent._Dimension2) mask |= (1L << 1);
                if (_Dimension3 != parent._Dimension3) mask |= (1L << 2);
                // Dimensions 4 and 5 sit at bits 26 and 27, beyond the three-byte mask of old
                // formats, so for formats before 6 they are moved into low bits further down.
                if (_Dimension4 != parent._Dimension4) mask |= (1L << 26);
                if (_Dimension5 != parent._Dimension5) mask |= (1L << 27);
                if (!StreamingManager.equal(_Text, parent._Text))      mask |= 1L << 5;
                if (_TransType  != parent._TransType)  mask |= 1L << 6;
                if (_Vat != parent._Vat)                mask |= 1L << 8;
                if (_NumberSerie != parent._NumberSerie)  mask |= 1L << 10;
                if (_Account != parent._Account)        mask |= 1L << 13;
                if (SaveVersion >= 5)
                {
                    if (_Date != parent._Date)
                    {
                        // Delta coding against the parent: parent voucher 1000 and this 1002
                        // writes 2, and a parent date on the 3rd with this on the 5th writes
                        // dayDiff 2; a zero difference leaves the bit clear and writes nothing.
                        dayDiff = (int)(_Date - parent._Date).TotalDays;
                        mask |= 1L << 9;
                    }
                    else
                        dayDiff = 0;
                    voucher = _Voucher - parent._Voucher;
                    if (voucher != 0)        mask |= 1L << 11;
                   
                    journalId = _JournalPostedId - parent._JournalPostedId;
                    if (journalId != 0) mask |= 1L << 12;
                }
                else
                {
                    // Before format 5 the changed values are absolute; the date itself is written
                    // later by writeSmallDate, so the packed dayDiff here only goes with setting
                    // the bit.
                    if (_Date != parent._Date) { dayDiff = SmallDate.Pack(_Date); mask |= (1L << 9); } else dayDiff = 0;
                    if (_Voucher != parent._Voucher) { voucher = _Voucher; mask |= 1L << 11; } else voucher = 0;
                    if (_JournalPostedId != parent._JournalPostedId) { journalId = _JournalPostedId; mask |= (1L << 12); } else journalId = 0;
                }
                // Bits 16 and 17 carry the DCType value itself rather than a changed flag;
                // loadFields takes it back with (mask >> 16) & 3.
                mask |= ((long)_DCType) << 16;
                if (_DCAccount != parent._DCAccount) mask |= 1L << 18;
                if (_VatOperation != parent._VatOperation) mask |= 1L << 20;
                if (_VoucherLine != parent._VoucherLine) mask |= 1L << 4;
                // Project and Origin are flagged only for formats that can hold them, 7 and 9 and
                // up; in older streams the reader copies them from the parent instead.
                if (_Project != parent._Project && SaveVersion >= 7) mask |= 1L << 28;
                if (_Origin != parent._Origin && SaveVersion >= 9) mask |= 1L << 33;
            }
            else
            {
                // With no parent every value is absolute; the date is packed by SmallDate.Pack
                // and, from format 5, written with writeNum to match the SmallDate.Unpack path in
                // loadFields.
                dayDiff = SmallDate.Pack(_Date);
                journalId = _JournalPostedId;
                voucher = _Voucher;
                // Fixed starting mask for a line with no parent, used as it stands; the DCType,
                // DCAccount and VatOperation bits are added next.
                mask = 201342839L;
                mask |= ((long)_DCType) << 16 | 1L << 18 | 1L << 20;
                if (_Project != null && SaveVersion >= 7) mask |= 1L << 28;
                if (SaveVersion >= 9) mask |= 1L << 33;
            }
            // The bits from here on do not depend on the parent: they mark optional values present
            // on this line, and the reader resets each to zero, null or its default when its bit
            // is clear.
            if (JournalId != 0 && SaveVersion >= 6) mask |= 1L << 30;
            if (_Flags != 0)  mask |= 1L << 15;
            if (Streaming.HasValue(_Currency))  mask |= 1L << 14;
               
            if (Streaming.HasValue(_DocumentRef))  mask |= 1L << 7;
            if (Streaming.HasValue(_AmountBase))  mask |= 1L << 19;
            if (Streaming.HasValue(_Invoice)) mask |= 1L << 3;
            if (Streaming.HasValue(_DocumentDate)) mask |= 1L << 22;
            if (Streaming.HasValue(_Qty) && SaveVersion >= 6) mask |= 1L << 24;
            if (_ReferenceNumber != null && SaveVersion >= 6) mask |= 1L << 25;
            if (Streaming.HasValue(_PrCategory) && SaveVersion >= 7) mask |= 1L << 29;
            if (_AssetPostType != 0 && SaveVersion >= 6) mask |= 1L << 31;
            // Custom fields are sent when either the unpacked row or the raw bytes exist. Bits 24
            // and above need the wide mask of version 6.
            if ((userFields != null || _CustomFields != null) && SaveVersion >= 6) mask |= 1L << 32;

            if (SaveVersion >= 6)
                w.writeNum(mask);
            else
            {
                // Old formats carry only three mask bytes, so Dimension4 and Dimension5 (bits 26,
                // 27) move into bits 3 and 4, whose own columns, Invoice and VoucherLine, move to
                // the free bits 21 and 23. Each test reads the unchanged mask, not newMask, so the
                // moves do not disturb one another: with VoucherLine and Dimension5 both set, bit
                // 4 ends up meaning Dimension5 and bit 23 VoucherLine.
                long newMask = mask;
                // translate new to older version
                if (((int)mask & (1 << 4)) != 0) { newMask &= ~(1L << 4); newMask |= (1L << 23); }
                if (((int)mask & (1 << 27)) != 0) { newMask &= ~(1L << 27); newMask |= (1L << 4); }
                if (((int)mask & (1 << 3)) != 0) { newMask &= ~(1L << 3); newMask |= (1L << 21); }
                if (((int)mask & (1 << 26)) != 0) { newMask &= ~(1L << 26); newMask |= (1L << 3); }

                // Low byte first; bits above 23 do not fit here, which is why every column on a
                // higher bit is guarded by SaveVersion >= 6 above.
                w.writeByte((byte)newMask);
                w.writeByte((byte)(newMask >> 8));
                w.writeByte((byte)(newMask >> 16));
            }
            // The payload follows in a fixed order that loadFields reads in the same sequence;
            // adding or moving a column means changing both methods together.
            if ((mask & 1L << 11) != 0) w.writeNum(voucher);
            if ((mask & 1L << 9) != 0) { if (SaveVersion >= 5) w.writeNum(dayDiff); else Streaming.writeSmallDate(_Date, w); }
            if ((mask & 1L << 5) != 0) w.write(_Text);

            if ((mask & 1L << 12) != 0) w.writeNum(journalId);
            if ((mask & 1L << 15) != 0) StreamingManager.writeShortId(_Flags, w);
            
            if ((mask & (1L << 19)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountBase), w);
            if ((mask & (1L << 3)) != 0) w.writeNum(Streaming.GetValueOrDefault(_Invoice));
            if ((mask & (1L << 22)) != 0) Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DocumentDate), w);
            if ((mask & (1L << 4)) != 0) StreamingManager.writeShortId((short)_VoucherLine, w);
            if ((mask & (1L << 24)) != 0) Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
            if ((mask & (1L << 25)) != 0) w.writeNotNullStr(_ReferenceNumber);
            // Amount has no mask bit and is written for every line.
            Streaming.writeMoney(_Amount, w);
            // Currency and foreign-currency amount share bit 14 and are always written as a pair.
            if ((mask & (1L << 14)) != 0) { w.writeByte(Streaming.GetValueOrDefault(_Currency)); Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountCur), w); }

            if ((mask & (1L << 7)) != 0) w.writeNum(Streaming.GetValueOrDefault(_DocumentRef));
            if ((mask & (1L << 18)) != 0) Streaming.writeString(_DCAccount, w);
            if ((mask & COLMASK_ACCOU) != 0) Streaming.writeString(_Account, w);
            if ((mask & (1L << 10)) != 0) Streaming.writeString(_NumberSerie, w);
            if ((mask & COLMASK_VAT) != 0) Streaming.writeString(_Vat, w);
            if ((mask & (1L << 6)) != 0) Streaming.writeString(_TransType, w);
            if ((mask & 1L << 0) != 0) Streaming.writeString(_Dimension1, w);
            if ((mask & 1L << 1) != 0) Streaming.writeString(_Dimension2, w);
            if ((mask & 1L << 2) != 0) Streaming.writeString(_Dimension3, w);
            if ((mask & 1L << 26) != 0) Streaming.writeString(_Dimension4, w);
            if ((mask & 1L << 27) != 0) Streaming.writeString(_Dimension5, w);
            // The VAT amount has no bit of its own; it is present exactly when the VAT code is
            // non-null, which the normalisation at the start of the method made the same as
            // non-empty.
            if (_Vat != null) Streaming.writeMoney(_AmountVat, w);
            if ((mask & (1L << 20)) != 0) Streaming.writeString(_VatOperation, w);
            if ((mask & (1L << 28)) != 0) Streaming.writeString(_Project, w);
            if ((mask & (1L << 29)) != 0) Streaming.writeString(_PrCategory, w);
            if ((mask & (1L << 31)) != 0) w.writeByte((byte)_AssetPostType);
            if ((mask & (1L << 33)) != 0) w.writeByte((byte)_Origin);

            // An unpacked row is repacked against the current field definitions, so edits made
            // through the setters are saved; otherwise the stored bytes are written unchanged. A
            // single zero byte is written when packing returns null, and the packed buffer is
            // released once written.
            if ((mask & (1L << 32)) != 0)
            {
                if (userFields != null)
                {
                    // UserFieldDef looks up the definitions by _CompanyId, so it is taken from the
                    // writer before packing.
                    _CompanyId = w.CompanyId; // this to be safe
                    var ms = userFields.PackFieldsInStreamingManager(UserFieldDef());
                    if (ms != null)
                    {
                        w.writeBytes(ms);
                        ms.Release();
                    }
                    else
                        w.writeByte0();
                }
                else
                    Streaming.writeBytes(_CustomFields, w);
            }

            if ((mask & (1L << 30)) != 0)
            {
                w.writeNum(JournalId);
                w.writeNum(JourRowId);
                w.writeNum(BankStatementLine);
            }
            // Makes this line the parent of the next record written with the same writer, so that
            // record emits only its differences from this one.
            w.clientParm = this;
        }

        /// <summary>
        /// Rebuilds a line written by saveFields, taking the parent from the reader's clientParm.
        /// Columns with a clear bit are copied from the parent when they are delta coded, or reset
        /// to their empty value when they are optional.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 4 to 9, the range _version can produce, are accepted.
            if (SavedWithVersion < 4 || SavedWithVersion > 9)
                VersionException.Exit(this, SavedWithVersion);

            const int COLMASK_DATE = 1 << 9;
            const int COLMASK_TEXT = 1 << 5;
            const int COLMASK_VOEV = 1 << 11;
            const int COLMASK_JOURNALPOSTEDID = 1 << 12;
            const int COLMASK_FLAGS = 1 << 15;

            GLTrans parent = r.clientParm as GLTrans;
            _CompanyId = r.CompanyId; 
            long mask;
            if (SavedWithVersion >= 6)
                mask = r.readNum();
            else
            {
                // Three mask bytes, low first, as written for old formats. The remap below
                // reverses the writer's and works in place, so its order matters: bit 4
                // (Dimension5) is moved out to 27 before bit 23 (VoucherLine) is moved into 4, and
                // bit 3 is emptied before bit 21 fills it.
                mask = r.readByte();
                mask += (r.readByte() << 8);
                mask += (r.readByte() << 16);
                // translate old to newer version
                if (((int)mask & (1 << 4)) != 0) { mask &= ~(1L << 4); mask |= (1L << 27); }
                if (((int)mask & (1 << 23)) != 0) { mask &= ~(1L << 23); mask |= (1L << 4); }
                if (((int)mask & (1 << 3)) != 0) { mask &= ~(1L << 3); mask |= (1L << 26); }
                if (((int)mask & (1 << 21)) != 0) { mask &= ~(1L << 21); mask |= (1L << 3); }
            }

            if ((mask & COLMASK_VOEV) != 0)
            {
                // From format 5 a present parent means the number is a difference: parent voucher
                // 1000 plus 2 read gives 1002. Without a parent the number is the voucher itself.
                if (SavedWithVersion >= 5 && parent != null)
                    _Voucher = parent._Voucher + (int)r.readNum();
                else
                    _Voucher = (int)r.readNum();
            }
            else
                _Voucher = parent._Voucher;

            if ((mask & COLMASK_DATE) != 0)
            {
                if (SavedWithVersion >= 5)
                { 
                    // With a parent the number is the days to add to the parent's date; without
                    // one it is a SmallDate packed value, cast to short before unpacking.
                    if (parent != null)
                        _Date = parent._Date.AddDays(r.readNum());
                    else
                        _Date = SmallDate.Unpack((short)r.readNum());
                }
                else
                    _Date = Streaming.readSmallDate(r);
            }
            else
                _Date = parent._Date;

            if ((mask & COLMASK_TEXT) != 0)     
                _Text = r.readString();
            else
                _Text = parent._Text;

            if ((mask & COLMASK_JOURNALPOSTEDID) != 0)
            {
                if (SavedWithVersion >= 5 && parent != null)
                    _JournalPostedId = parent._JournalPostedId + (int)r.readNum();
                else
                    _JournalPostedId = (int)r.readNum();
            }
            else
                _JournalPostedId = parent._JournalPostedId;

            // Flags, base amount and the optional columns that follow are not inherited from the
            // parent; a clear bit leaves them zero, null or DateTime.MinValue.
            if ((mask & COLMASK_FLAGS)  != 0) _Flags = StreamingManager.readShortId(r); else _Flags = 0;
            if ((mask & (1L << 19)) != 0) _AmountBaseCent = r.readNum(); else _AmountBaseCent = 0;
            _Invoice = 0;
            _DocumentDate = DateTime.MinValue;
            _Qty = 0;
            _ReferenceNumber = null;
            if ((mask & (1L << 3)) != 0) _Invoice = (int)r.readNum();
            if ((mask & (1L << 22)) != 0) _DocumentDate = Streaming.readSmallDate(r);
            // The voucher line is inherited from the parent when its bit is clear, so lines
            // sharing a line number cost no bytes for it.
            if ((mask & (1L << 4)) != 0) _VoucherLine = StreamingManager.readShortId(r);
            else if (parent != null)
                _VoucherLine = parent._VoucherLine;
            else
                _VoucherLine = 0;
            if ((mask & (1L << 24)) != 0) _Qty = Streaming.readMoney32(r);
            if ((mask & (1L << 25)) != 0) _ReferenceNumber = r.readString();
            // Amount is present in every record and is read as whole cents.
            _AmountCent = r.readNum();
            if ((mask & (1L << 14)) != 0)
            {
                _Currency = r.readByte();
                _AmountCurCent = r.readNum();
            }
            else
            {
                _Currency = 0;
                _AmountCurCent = 0;
            }
            if ((mask & (1L << 7)) != 0) _DocumentRef = (int)r.readNum(); else _DocumentRef = 0;
            // DCType comes straight from mask bits 16 and 17 and decides which key type DCAccount
            // is read as: GLAccount for 0, then Debtor, Creditor, and FAM for any other value.
            _DCType = (GLTransRefType)((mask >> 16) & 3);
            const long SaveDCAccountMask = 1L << 18;
            if ((mask & SaveDCAccountMask) != 0) _DCAccount = Streaming.ReadKeyStr(r, _DCType == 0 ? typeof(GLAccount) : _DCType == GLTransRefType.Debtor ? typeof(Debtor) : _DCType == GLTransRefType.Creditor ? typeof(Creditor) : typeof(FAM));
            else _DCAccount = parent._DCAccount;
            const long COLMASK_ACCOU = 1L << 13;
            if ((mask & COLMASK_ACCOU) != 0) _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));             else _Account = parent._Account;
            if ((mask & (1L << 10)) != 0) _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));             else _NumberSerie = parent._NumberSerie;
            const long COLMASK_VAT = 1L << 8;
            if ((mask & COLMASK_VAT)         != 0) _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));             else _Vat = parent._Vat;
            if ((mask & (1L << 6)) != 0) _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));                 else _TransType = parent._TransType;
            if ((mask & 1L << 0) != 0) _Dimension1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));             else _Dimension1 = parent._Dimension1;
            if ((mask & 1L << 1) != 0) _Dimension2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));             else _Dimension2 = parent._Dimension2;
            if ((mask & 1L << 2) != 0) _Dimension3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));             else _Dimension3 = parent._Dimension3;
            if ((mask & 1L << 26) != 0) _Dimension4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));             else _Dimension4 = parent._Dimension4;
            if ((mask & 1L << 27) != 0) _Dimension5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));             else _Dimension5 = parent._Dimension5;
            // The VAT amount is read only when a VAT code is set, matching the writer, which
            // writes it only for a non-null code.
            if (!string.IsNullOrEmpty(_Vat))
                _AmountVatCent = r.readNum();
            else
                _AmountVatCent = 0;
            const long COLMASK_VATOPERATION = 1L << 20;
            if ((mask & COLMASK_VATOPERATION) != 0) _VatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType)); else _VatOperation = parent._VatOperation;
            const long COLMASK_PROJECT = 1L << 28;
            const long COLMASK_PRCATEGORY = 1L << 29;
            // Project falls back to the parent's project, or null with no parent; PrCategory is
            // not inherited and becomes null when its bit is clear.
            if ((mask & COLMASK_PROJECT) != 0) _Project = Streaming.ReadKeyStr(r, typeof(Project));  else _Project = parent?._Project;
            if ((mask & COLMASK_PRCATEGORY) != 0) _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); else _PrCategory = null;
            if ((mask & (1L << 31)) != 0) _AssetPostType = (FAMTransCodes)r.readByte(); else _AssetPostType = FAMTransCodes.None;
            // Before format 9 no origin is stored, so it comes from the parent, or the enum
            // default when there is none.
            if ((mask & (1L << 33)) != 0) _Origin = (LedgerPostingType)r.readByte(); else _Origin = parent != null ? parent._Origin : default(LedgerPostingType);

            if ((mask & (1L << 32)) != 0)
            {
                bool fault;
                _CustomFields = Streaming.readBytes(_CustomFields, r, out fault);
                if (r.InternalUse || fault == false)
                    userFields = null; // CustomField{Fields} are initiated lazely, they are only Read if someone test for it, but if internal reader or with version error we need to initiate it
            }
            else
            {
                _CustomFields = null;
                userFields = null; // we must release this as well
            }

            // The three journal values are either all read or all reset to zero together.
            if ((mask & (1L << 30)) != 0)
            {
                JournalId = (int)r.readNum();
                JourRowId = (int)r.readNum();
                BankStatementLine = (int)r.readNum();
            }
            else
                JournalId = JourRowId = BankStatementLine = 0;
            // Becomes the parent of the next record read, mirroring saveFields, so records must be
            // read in the order they were written.
            r.clientParm = this;
        }

        #region getset methods defines customfields
        /// <summary>
        /// Returns null without unpacking anything when the line has no custom-field bytes; with
        /// bytes present, UserField unpacks them once and later calls reuse that row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
            {
                if (_CustomFields != null)
                    return UserField[index];
                return null; // avoid creating object so we only return what is in the field
            }
            return userFields[index];
        }
        public long GetUserFieldInt64(int index)
        {
            // The typed getters pass the unpacked row, unpacking it first when only bytes exist,
            // or pass null to the helper when there are neither bytes nor row.
            return TableFieldDataRowBase._getInt64(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? ((_CustomFields == null) ? null : UserField), index);
        }
        public long GetUserFieldInt64(string Name)
        {
            // Name overloads resolve the column index among this company's GLTrans user fields and
            // then call the index overload.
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
        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }
        public void SetUserFieldInt64(string Name, long value)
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
        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, Boolean value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }
        /// <summary>
        /// With no unpacked row and no stored bytes, setting 0 is skipped instead of creating a row
        /// just to hold a default: SetUserFieldInt64(i, 0) on a line without custom fields changes
        /// nothing, while 5 creates the row through UserField.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                 if (value != 0 || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            { 
                // Same rule as the Int64 setter, with DateTime.MinValue as the empty value.
                if (value != DateTime.MinValue || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                // Same rule, with a null DateTime? as the empty value.
                if (value.HasValue || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                 // Same rule, with 0 as the empty value.
                 if (value != 0d || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                if (value != 0f || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                 // Same rule, with false as the empty value.
                 if (value || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else
            {
                 // Null and empty strings both count as the empty value here.
                 if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                    UserField.setValue(index, value);
            }
        }

        public int UserFieldTableId() { return 5; }

        public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

        /// <summary>
        /// Definitions are looked up by company id and table 5, so _CompanyId must already be set,
        /// by SetMaster, CompanyId or loadFields, before named or packed access.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, 5);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, 5, Name);
        }

        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, 5, UserField, Name);
        }

        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, 5, UserField, Name, value);
        }
        public void SetUserFieldIdx(int index, object value)
        {
            // Goes through UserField, so it always unpacks or creates the row, even for an empty
            // value, unlike the typed setters.
            UserField[index] = value;
        }
        public void SetUserFields(object[] Values)
        {
            // Replaces any unpacked row with one built from the given values; _CustomFields is
            // left unchanged, but saveFields writes the row because an unpacked row takes
            // precedence over the bytes.
            userFields = new TableFieldDataRow(Values);
        }
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                // First access unpacks _CustomFields for this company and table 5; the row is then
                // cached until new bytes are set or loaded.
                if (userFields == null)
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, 5);
                return userFields;
            }
            set { userFields = value; }
        }
        #endregion

        public virtual Type BaseEntityType()
        {
            return typeof(GLTrans);
        }

        /// <summary>
        /// CompanyId can be assigned only while it is still 0; later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public short Flags { get { return _Flags; } }
        /// <summary>
        /// Read-only views of the cent fields; writes go through the cent fields themselves.
        /// </summary>
        public double _Amount { get { return _AmountCent / 100d; } }
        public double _AmountCur { get { return _AmountCurCent / 100d; } }
        public double _AmountVat { get { return _AmountVatCent / 100d; } }
        public double _AmountBase { get { return _AmountBaseCent / 100d; } }
        public void SetFlags(short _Flags) { this._Flags = _Flags; }
        /// <summary>
        /// Clearing userFields makes the next access unpack the new bytes instead of returning the
        /// old row.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; this.userFields = null; }
        /// <summary>
        /// Reports raw bytes only; a row created through the setters on a line without stored bytes
        /// is not counted.
        /// </summary>
        public bool HasCustomFields() { return _CustomFields != null; }
    }
}
