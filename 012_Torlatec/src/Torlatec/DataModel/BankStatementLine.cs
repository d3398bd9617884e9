/*
 * Holds one line of an imported bank statement and writes it to and reads it from a compact binary
 * stream; the line has its amount in cents, its posting and matching details and a byte of status
 * flags. saveFields first builds a bit mask marking which optional values are present and writes
 * it, then the fields that are always present, then each marked optional value. loadFields reads
 * the mask and walks the same order, clearing each optional field whose bit is off, so an object
 * that is loaded again keeps no earlier value. Matches against several postings are read into
 * BankStatementLineToTrans entries in MultiMark. Offset accounts are kept as a serialized byte
 * array and decoded when asked for.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;
using System.Collections.Generic;
namespace Torlatec.DataModel
{
    public class BankStatementLine : TorlatecChildEntity
    {
        public const int CLASSID = 122;

        /// <summary>
        /// Sum of the marked amounts in cents. _SumMarked divides it by 100, and saveFields streams
        /// it only when it is nonzero.
        /// </summary>
        public long _SumMarkedCent;
        /// <summary>
        /// Set by loadFields only when the multi-line flag is on; it stays null when that flag is
        /// on but the first id read is already zero.
        /// </summary>
        public List<BankStatementLineToTrans> MultiMark;

        #region Private fields
        private int _CompanyId;
        private int _BankId;
        private int _LineNumber;
        /// <summary>
        /// Packed status bits, streamed as one byte. The bool properties and _SettleValue below are
        /// views onto this byte, and SetFlags replaces the whole byte.
        /// </summary>
        private Byte _Flags;

        #endregion

        #region Standard properties
        /// <summary>
        /// Write-once: the setter only takes effect while the id is still zero, so a later
        /// assignment of another company is ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int BankId { get { return _BankId; } }
        public int LineNumber { get { return _LineNumber; } }
        #endregion

        #region Class properties
        public String _Account;
        public String _TransType;
        public String _Vat;
        public String _VatOperation;
        public String _Text;
        public String _JournalText;
        public String _Note;
        public String _Info;
        public string _Settlement;
        public String _IBAN;
        public DateTime _Date;
        public DateTime _PostedDate;
        public byte _AccountType;
        public String _Invoice;
        public int _Voucher;
        public int _VoucherLine;
        public int _JournalPostedId;
        public int _DocumentRef;
        public string _Employee;
        /// <summary>
        /// Each flag property tests its own bit in _Flags and sets or clears only that bit through
        /// ChangeValueBits.
        /// </summary>
        public bool _Void { get { return (_Flags & (byte)StatementLineFlags.Void) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.Void, value); } }
        public bool _OnHold { get { return (_Flags & (byte)StatementLineFlags.OnHold) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.OnHold, value); } }
        public bool _Primo { get { return (_Flags & (byte)StatementLineFlags.Primo) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.Primo, value); } }
        public bool _InJournal { get { return (_Flags & (byte)StatementLineFlags.InJournal) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.InJournal, value); } }
        public bool _HasPaymentCode { get { return (_Flags & (byte)StatementLineFlags.HasPaymentCode) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.HasPaymentCode, value); } }
        /// <summary>
        /// The settle state is two bits of _Flags. The getter masks them and shifts them down by 5,
        /// and the setter keeps the low two bits of the value and shifts them up by 5. For example,
        /// value 2 is stored as 64, and value 5 keeps only 1 and is stored as 32.
        /// </summary>
        public SettleValueType _SettleValue { get { return (SettleValueType)((_Flags & (byte)(StatementLineFlags.PartialSettle | StatementLineFlags.FullSettle)) >> 5); } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)(StatementLineFlags.PartialSettle | StatementLineFlags.FullSettle), (byte)(((int)value & 3) << 5)); } }
        public bool _AmountNoMatch { get { return (_Flags & (byte)StatementLineFlags.InvalidAmount) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (byte)StatementLineFlags.InvalidAmount, value); } }

        /// <summary>
        /// These properties are read-only views of _Flags. The byte as a whole comes from SetFlags
        /// or loadFields.
        /// </summary>
        public bool _Reconciled { get { return (_Flags & (byte)StatementLineFlags.Reconciled) != 0; } }
        public bool _MultiLine { get { return (_Flags & (byte)StatementLineFlags.InvalidAmount) != 0; } }
        public bool _MultiBank { get { return (_Flags & (byte)StatementLineFlags.MultiBank) != 0; } }

        public long _AmountCent;
        /// <summary>
        /// Derived from the cent field: 12345 cents gives 123.45.
        /// </summary>
        public double _Amount { get { return _AmountCent / 100d; } }
        public string _Charge;
        public double _AmountCur;
        public double _ChargeAmount;
        public Currencies _Currency;
        public String _Dim1;
        public String _Dim2;
        public String _Dim3;
        public String _Dim4;
        public String _Dim5;
        public double _SumMarked { get { return _SumMarkedCent / 100d; } }
        public Guid _TransId;

        #endregion

        #region method implementation
        /// <summary>
        /// A line counts as filled when it has a date or a nonzero amount.
        /// </summary>
        public bool HasValues() { return _Date.HasValue() || _Amount != 0; }
        public bool MasterIsSet() { return _BankId != 0; }
        public Type GetMaster() { return typeof(BankStatement); }
        /// <summary>
        /// Takes the company from any master. It takes the bank id only when the master is a
        /// BankStatement, using that statement's RowId, and it leaves the line number unchanged.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; var master = MasterEntity as BankStatement; if (master != null) _BankId = master.RowId; }
        #endregion

        /// <summary>
        /// Sets the bank and line number directly and leaves the company id unchanged.
        /// </summary>
        public void SetMaster(int BankId, int LineNumber) { _BankId = BankId; _LineNumber = LineNumber; }
        public override bool Equals(object obj)
        {
            var o = obj as BankStatementLine;
            // Value equality on bank, date and line number applies only when the other line has a
            // bank id and this line has a line number. Otherwise two distinct objects are never
            // equal.
            if (o != null && o._BankId != 0 && _LineNumber != 0)
                return _BankId == o._BankId && _Date == o._Date && _LineNumber == o._LineNumber;
            return object.ReferenceEquals(this, o);
        }
        public override int GetHashCode()
        {
            return (_LineNumber + (1)) * Util.GetHashCode(_Date);
        }

        /// <summary>
        /// Serialized offset-account lines. Null means there are none; _HasOffsetAccounts reports
        /// that, and saveFields then leaves the OffsetAccountList bit off.
        /// </summary>
        byte[] _OffsetAccountList;
        #region serialize

        public Type BaseEntityType() { return typeof(BankStatementLine); }
        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 84 get format 4. That format lacks notes and stores
            // invoices as numbers.
            return (ClientAPIVersion < 84) ? 4 : 5;
        }
        public int ClassId() { return CLASSID; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Each set bit marks an optional value that follows later in the stream. The reader
            // depends on this mask to know which values to read.
            int bits = 0;
            if (_Invoice != null)
                bits |= (int)LineBits.Invoice;
            if (Streaming.GetValueOrDefault(_DocumentRef) != 0)
                bits |= (int)LineBits.DocumentRef;
            if (_Account != null)
                bits |= (int)LineBits.Account;
            if (Streaming.GetValueOrDefault(_AccountType) != 0)
                bits |= (int)LineBits.AccountType;
            if (_VoucherLine != 0)
                bits |= (int)LineBits.VoucherLine;
            if (_Vat != null)
                bits |= (int)LineBits.Vat;
            if (_OffsetAccountList != null)
                bits |= (int)LineBits.OffsetAccountList;
            if (_TransType != null)
                bits |= (int)LineBits.TransType;

            if (_Settlement != null)
                bits |= (int)LineBits.Settlement;
            if (_Dim1 != null)
                bits |= (int)LineBits.Dim1;
            if (_Dim2 != null)
                bits |= (int)LineBits.Dim2;
            if (_Dim3 != null)
                bits |= (int)LineBits.Dim3;
            if (_Dim4 != null)
                bits |= (int)LineBits.Dim4;
            if (_Dim5 != null)
                bits |= (int)LineBits.Dim5;
            if (_IBAN != null)
                bits |= (int)LineBits.IBAN;
            if (_SumMarkedCent != 0)
                bits |= (int)LineBits.SumMarked;
            // The journal text is streamed only when it differs from _Text. When the two are
            // equal, a reload leaves _JournalText null.
            if (_JournalText != null && _JournalText != _Text)
                bits |= (int)LineBits.JournalText;
            // Notes exist only in format 5, so the Note bit stays off for version 4 streams even
            // when a note is set.
            if (_Note != null && SaveVersion >= 5)
                bits |= (int)LineBits.Note;
            if (_Info != null)
                bits |= (int)LineBits.Info;
            if (Streaming.GetValueOrDefault(_AmountCur) != 0)
                bits |= (int)LineBits.AmountCurrency;

            if (_Charge != null)
                bits |= (int)LineBits.Charge;
            if (_TransId.HasValue())
                bits |= (int)LineBits.TransId;
            if (_Employee != null)
                bits |= (int)LineBits.Employee;

            // Order matters from here on. loadFields reads the same values in the same sequence,
            // so any new field must be added at matching positions in both methods.
            w.writeNum(bits);
            w.writeNum(_BankId);
            w.writeNum(_LineNumber);
            Streaming.writeSmallDate(_Date, w);
            // _Amount is the cent value divided by 100. loadFields reads this value straight back
            // into _AmountCent with readNum.
            Streaming.writeMoney(_Amount, w);

            w.write(_Text);
            if ((bits & (int)LineBits.Settlement) != 0)
                w.writeNotNullStr(_Settlement);

            Streaming.writeSmallDate(_PostedDate, w);
            // The flag byte goes out early, and loadFields reads it at the same point. That way
            // _MultiLine is known by the time the reader reaches the match list.
            w.writeByte(_Flags);
            if ((bits & (int)LineBits.Invoice) != 0)
            {
                // Format 5 keeps the invoice as text. Format 4 keeps only its digits, written as a
                // number.
                if (SaveVersion >= 5)
                    w.writeNotNullStr(_Invoice);
                else
                    w.writeNum(NumberConvert.GetOnlyNumbers(_Invoice));
            }
            w.writeNum(_Voucher);
            w.writeNum(_JournalPostedId);

            if ((bits & (int)LineBits.DocumentRef) != 0)
                w.writeNum(_DocumentRef);
            // The voucher line is cast to short, and loadFields reads it back with readShortId.
            if ((bits & (int)LineBits.VoucherLine) != 0)
                StreamingManager.writeShortId((short)_VoucherLine, w);
            if ((bits & (int)LineBits.IBAN) != 0)
                w.writeNotNullStr(_IBAN);
            if ((bits & (int)LineBits.JournalText) != 0)
                w.writeNotNullStr(_JournalText);
            if ((bits & (int)LineBits.Note) != 0)
                w.writeNotNullStr(_Note);
            if ((bits & (int)LineBits.Info) != 0)
                w.writeNotNullStr(_Info);
            if ((bits & (int)LineBits.TransId) != 0)
                StreamingManager.write(_TransId, w);
            if ((bits & (int)LineBits.SumMarked) != 0)
                w.writeNum(_SumMarkedCent);
            if ((bits & (int)LineBits.AccountType) != 0)
                w.writeByte(_AccountType);
            if ((bits & (int)LineBits.Account) != 0)
                w.write(_Account);
            if ((bits & (int)LineBits.TransType) != 0)
                w.write(_TransType);
            // The VAT code and the VAT operation share one bit. _VatOperation is therefore written
            // only when _Vat is not null.
            if ((bits & (int)LineBits.Vat) != 0)
            {
                w.write(_Vat);
                w.write(_VatOperation);
            }
            if ((bits & (int)LineBits.Dim1) != 0)
                w.write(_Dim1);
            if ((bits & (int)LineBits.Dim2) != 0)
                w.write(_Dim2);
            if ((bits & (int)LineBits.Dim3) != 0)
                w.write(_Dim3);
            if ((bits & (int)LineBits.Dim4) != 0)
                w.write(_Dim4);
            if ((bits & (int)LineBits.Dim5) != 0)
                w.write(_Dim5);
            // The foreign amount and its currency byte share one bit and are written only when the
            // foreign amount is nonzero.
            if ((bits & (int)LineBits.AmountCurrency) != 0)
            {
                StreamingManager.writeMoney(_AmountCur, w);
                w.write((byte)_Currency);
            }
            if ((bits & (int)LineBits.Charge) != 0)
            {
                w.write(_Charge);
                Streaming.writeMoney(_ChargeAmount, w);
            }
            if ((bits & (int)LineBits.Employee) != 0)
                w.write(_Employee);

            // A zero is written where loadFields reads its list of matches, and that loop stops
            // reading at a zero id.
            if (_MultiLine)
                w.writeByte(0);

            if ((bits & (int)LineBits.OffsetAccountList) != 0)
                Streaming.writeBytes(_OffsetAccountList, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 4 and 5 are accepted; any other version goes to VersionException.Exit.
            if (SavedWithVersion < 4 || SavedWithVersion > 5) 
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            var bits = (int)r.readNum();
            _BankId = (int)r.readNum();
            _LineNumber = (short)r.readNum();
            _Date = Streaming.readSmallDate(r);
            _AmountCent = r.readNum();
            // These two are reset before the optional reads because they have no else branch
            // below, so they stay zero when their bits are off.
            _DocumentRef = 0;
            _VoucherLine = 0;
            _Text = Streaming.readStringClientOrg(r, _Text, 60);
            if ((bits & (int)LineBits.Settlement) != 0)
                _Settlement = Streaming.readStringClientOrg(r, _Settlement, 8000);
            else
                _Settlement = null;

            _PostedDate = Streaming.readSmallDate(r);
            // The flags must be in place before the multi-line check near the end, which reads
            // _MultiLine from this byte.
            _Flags = r.readByte();
            if ((bits & (int)LineBits.Invoice) != 0)
            {
                if (SavedWithVersion >= 5)
                    _Invoice = Streaming.readStringClientOrg(r, _Invoice, 40);
                else
                    _Invoice = NumberConvert.ToStringNull(r.readNum());
            }
            else
                _Invoice = null;
            _Voucher = (int)r.readNum();
            _JournalPostedId = (int)r.readNum();

            if ((bits & (int)LineBits.DocumentRef) != 0)
                _DocumentRef = Streaming.readNum32Null(r);

            if ((bits & (int)LineBits.VoucherLine) != 0)
                _VoucherLine = StreamingManager.readShortId(r);

            if ((bits & (int)LineBits.IBAN) != 0)
                _IBAN = Streaming.readStringClientOrg(r, _IBAN, 40);
            else
                _IBAN = null;

            if ((bits & (int)LineBits.JournalText) != 0)
                _JournalText = Streaming.readStringClientOrg(r, _JournalText, 50);
            else
                _JournalText = null;

            if ((bits & (int)LineBits.Note) != 0)
                _Note = Streaming.readStringClientOrg(r, _Note, 300);
            else
                _Note = null;
            if ((bits & (int)LineBits.Info) != 0)
                _Info = Streaming.readStringClientOrg(r, _Info, 500);
            else
                _Info = null;

            if ((bits & (int)LineBits.TransId) != 0)
                _TransId = r.GetGuid();
            else
                _TransId = Guid.Empty;

            if ((bits & (int)LineBits.SumMarked) != 0)
                _SumMarkedCent = r.readNum();
            else
                _SumMarkedCent = 0;

            if ((bits & (int)LineBits.AccountType) != 0)
                _AccountType = r.readByte();
            else
                _AccountType = 0;

            // The account type chooses the key type for the account: GLAccount for the GL type,
            // Debtor for the debtor type, and Creditor for any other value. AccountType must
            // therefore be read before Account.
            if ((bits & (int)LineBits.Account) != 0)
                _Account = Streaming.ReadKeyStr(r, _AccountType == (int)GLJournalAccountType.GLAccount ? typeof(GLAccount) : _AccountType == (int)GLJournalAccountType.Debtor ? typeof(Debtor) : typeof(Creditor));
            else
                _Account = null;

            if ((bits & (int)LineBits.TransType) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else
                _TransType = null;

            if ((bits & (int)LineBits.Vat) != 0)
            {
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
                _VatOperation = r.readString();
            }
            else
            {
                _Vat = null;
                _VatOperation = null;
            }

            if ((bits & (int)LineBits.Dim1) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = null;

            if ((bits & (int)LineBits.Dim2) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = null;

            if ((bits & (int)LineBits.Dim3) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = null;

            if ((bits & (int)LineBits.Dim4) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = null;

            if ((bits & (int)LineBits.Dim5) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = null;

            if ((bits & (int)LineBits.AmountCurrency) != 0)
            {
                _AmountCur = StreamingManager.readMoney(r);
                _Currency = (Currencies)r.readByte();
            }
            else
            {
                _AmountCur = 0;
                // With no foreign amount in the stream, the amount falls back to zero and the
                // currency to XXX.
                _Currency = Currencies.XXX;
            }

            if ((bits & (int)LineBits.Charge) != 0)
            {
                _Charge = Streaming.ReadKeyStr(r, typeof(GLChargeGroup));
                _ChargeAmount = Streaming.readMoney32Null(r);
            }
            else
            {
                _ChargeAmount = 0;
                _Charge = null;
            }

            if ((bits & (int)LineBits.Employee) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = null;

            // Reads matches until a journal-posted id of 0 is found. MultiMark is reset first, then
            // each match is added to it, the list being created on first use.
            if (_MultiLine)
            {
                MultiMark = null;
                int i;
                while ((i = (int)r.readNum()) != 0)
                {
                    var perline = new BankStatementLineToTrans();
                    perline.JournalPostedId = i;
                    perline.Date = Streaming.readSmallDate(r);
                    perline.Voucher = (int)r.readNum();

                    // Per match, format 5 reads the invoice as text and format 4 reads it as a
                    // number turned into a string, as for the line's own invoice.
                    if (SavedWithVersion >= 5)
                        perline.Invoice = r.readString();
                    else
                        perline.Invoice = NumberConvert.ToStringNull(r.readNum());

                    perline.Amount = Streaming.readMoney(r);
                    perline.VoucherLine = StreamingManager.readShortId(r);

                    // Format 5 adds a journal id per match, and the row id follows only when that
                    // id is nonzero. A zero journal id leaves both JournalId and JourRowId at
                    // zero.
                    if (SavedWithVersion >= 5)
                    {
                        var i2 = (int)r.readNum();
                        if (i2 != 0)
                        {
                            perline.JournalId = i2;
                            perline.JourRowId = (int)r.readNum();
                        }
                    }
                    if (MultiMark == null)
                        MultiMark = new List<BankStatementLineToTrans>();
                    MultiMark.Add(perline);
                }
            }

            // The offset-account bytes come last in the stream, after the match list.
            if ((bits & (int)LineBits.OffsetAccountList) != 0)
                _OffsetAccountList = Streaming.readBytes(r);
            else
                _OffsetAccountList = null;
        }

        public bool _HasOffsetAccounts { get { return _OffsetAccountList != null; } }
        /// <summary>
        /// Decodes the stored bytes into an array of the given type. It returns null both when no
        /// list is stored and when decoding throws, so a caller cannot tell these two cases apart.
        /// </summary>
        public GLOffsetAccountLine[] GetOffsetAccount(Type type)
        {
            if (_OffsetAccountList == null)
                return null;
            try
            {
                return (GLOffsetAccountLine[])StreamingManager.ToArray(type, _OffsetAccountList, 94, _CompanyId);
            }
            catch { return null; }
        }

        /// <summary>
        /// A null argument clears the stored list. Any other sequence is streamed into a fresh byte
        /// array with this line's company id, so CompanyId should be set first.
        /// </summary>
        public void SetOffsetAccount(IEnumerable<GLOffsetAccountLine> OffsetAccounts)
        {
            if (OffsetAccounts == null)
                _OffsetAccountList = null;
            else
            {
                var sm = StreamingManagerReuse.Create(_CompanyId);
                sm.ToStream(OffsetAccounts, false);
                _OffsetAccountList = sm.ToByteArrayAndExit();
            }
        }
        public void SetOffsetAccountList(Byte[] _OffsetAccountList) { this._OffsetAccountList = _OffsetAccountList; }
        public void SetFlags(Byte _Flags) { this._Flags = _Flags; }

        /// <summary>
        /// Combines the line number with the packed date shifted 16 bits left. For example, if Pack
        /// returns 3 and the line number is 7, the id is 7 + 196608 = 196615.
        /// </summary>
        public int Id { get { return (_LineNumber + (Util.SmallDate.Pack(_Date) << 16)); } }

        #endregion
    }

    /// <summary>
    /// One posted transaction that a multi-line statement line is matched against, as filled by
    /// loadFields.
    /// </summary>
    public class BankStatementLineToTrans
    {
        public DateTime Date;
        public int Voucher;
        public int JournalPostedId;
        public string Invoice;
        public int VoucherLine;
        public double Amount;
        public int JournalId;
        public int JourRowId;
    }

}
