/*
 * Holds one debtor or creditor ledger transaction and streams it in a compact, versioned binary
 * layout. saveFields writes a flag word whose bits say which fields follow. Key fields are
 * compared with the previous record on the same writer (w.clientParm), so unchanged values are
 * left out and ids and dates are stored as differences. loadFields reads the same layout and
 * rebuilds the omitted values from r.clientParm. Both methods end by making the current record the
 * next record's reference, so records must be read in the exact order they were written.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class DCTrans : TorlatecStreamableEntity
    {
        public Guid _InvoiceGuid;
        public long _MobilePay;
        /// <summary>
        /// _CompanyId is write-once through CompanyId; _RowId identifies the row and drives Equals
        /// and GetHashCode.
        /// </summary>
        int _CompanyId, _RowId;
        public int _Voucher;
        public long _Invoice;
        public DateTime _Date;
        public DateTime _DueDate;
        public double _Amount;
        public double _ExchangeRegulated;
        public double _AmountCur;
        public byte _Currency;
        /// <summary>
        /// These four booleans share the private _Flags byte as bits 1, 2, 4 and 8. Each setter
        /// clears its own bit and sets it again only when value is true, leaving the other bits
        /// alone, so all four are streamed as one byte.
        /// </summary>
        public bool _Open { get => (_Flags & 1) != 0; set => _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        public bool _Primo { get => (_Flags & 2) != 0; set => _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        public bool _FromCreditor { get => (_Flags & 4) != 0; set => _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        public bool _IsDCInvoice { get => (_Flags & 8) != 0; set => _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); }
        public string _TransType, _InvoiceAN, _ReferenceNumber;
        public string _NumberSerie;
        public int _JournalPostedId;
        public string _Account;
        public string _Project;
        public string _DeliveryAccount;
        public string _Text;
        public byte _PostType;
        private byte _Flags;
        public int _DocumentRef;
        public int _OrderNumber;
        public double _SettleAmount;
        public double _AmountOpen;
        public double _AmountOpenCur;
        /// <summary>
        /// Optional localizer used by TextFormat; when it is null, the static Localization.lookup
        /// is used instead.
        /// </summary>
        public Localization LocOb;

        public override bool Equals(Object obj)
        {
            var other = obj as DCTrans;
            if (other != null)
            {
                // Rows with an id compare by row id, date and account. Only when both ids are zero
                // does equality fall back to reference identity, so two unsaved instances never
                // match.
                if (other._RowId != 0 || _RowId != 0)
                    return _RowId == other._RowId && _Date == other._Date && _Account == other._Account;
            }
            return (object)this == (object)other;
        }
        public override int GetHashCode()
        {
            // Consistent with Equals: equal objects share _RowId, and unsaved rows all hash to 0.
            return _RowId;
        }

        /// <summary>
        /// Maps a client API version to the layout version that saveFields receives as SaveVersion.
        /// Example: 80 passes the &lt; 93 through &lt; 81 tests but fails &lt; 75, so it returns
        /// 11. Every version from 90 up gives 15.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 93)
            {
                if (ClientAPIVersion < 90)
                {
                    if (ClientAPIVersion < 87)
                    {
                        if (ClientAPIVersion < 84)
                        {
                            if (ClientAPIVersion < 81)
                            {
                                if (ClientAPIVersion < 75)
                                {
                                    if (ClientAPIVersion < 74)
                                    {
                                        if (ClientAPIVersion < 73)
                                        {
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
                        return 13;
                    }
                    return 14;
                }
                return 15;
            }
            return 15;
        }
        public int ClassId()
        {
            // Picks the streaming class id from the type byte that subclasses return; the base
            // class, whose __DCType returns 0, gets 0.
            switch (__DCType())
            {
                case 1: return 52;
                case 2: return 56;
                default: return 0;
            }
        }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            int Voucher, JournalPostedId, time;
            // This is the previous record written on this writer, or null for the first one; the
            // method sets it at its end.
            DCTrans parm = w.clientParm as DCTrans;
            int flag = 0;
            if (parm != null)
            {
                // The date is stored as a day difference from the previous record. For example, a
                // date two days later gives time 2 and sets bit 0x01; the int cast truncates any
                // part-day gap.
                if (_Date == parm._Date)
                    time = 0;
                else
                {
                    time = (int)((_Date - parm._Date).TotalDays);
                    flag |= 0x01;
                }
               
                // Journal id and, from layout 12, voucher are stored as differences. Bit 0x02 is
                // set from the difference even when a layout below 12 later swaps in the absolute
                // value.
                JournalPostedId = _JournalPostedId - parm._JournalPostedId;
                if (JournalPostedId != 0)
                    flag |= 0x02;

                if (SaveVersion >= 12)
                {
                    Voucher = _Voucher - parm._Voucher;
                }
                else
                {
                    Voucher = _Voucher;
                    JournalPostedId = _JournalPostedId;
                }
                // Bits 0x04 to 0x40 mark reference fields that differ from the previous record.
                // Equal fields are not written, and the reader copies them from its own previous
                // record.
                if (_Account != parm._Account)
                    flag |= 0x4;
                if (_TransType != parm._TransType)
                    flag |= 0x8;
                if (_PostType != parm._PostType)
                    flag |= 0x10;
                if (_Flags != parm._Flags)
                    flag |= 0x20;
                if (_NumberSerie != parm._NumberSerie)
                    flag |= 0x40;
            }
            else
            {
                // With no previous record, all seven reference bits are set so every base field is
                // written, and the date is packed as an absolute small date.
                flag = 0x7F;
                Voucher = _Voucher;
                JournalPostedId = _JournalPostedId;
                time = Common.Utility.SmallDate.Pack(_Date);
            }
            // Bits from 0x100 upward mark optional values that differ from their empty default,
            // whatever the previous record holds.
            if (_Invoice != 0)
                flag |= 0x000100;
            if (_AmountCur != 0)
                flag |= 0x000200;
            if (_SettleAmount != 0)
                flag |= 0x000800;
            if (_DocumentRef != 0)
                flag |= 0x001000;
            if (_ExchangeRegulated != 0)
                flag |= 0x004000;
            // DateTime.MinValue stands for no due date.
            if (_DueDate != DateTime.MinValue)
                flag |= 0x008000;
            // Only null strings are left out; an empty string is still flagged and written.
            if (_Text != null)
                flag |= 0x002000;
            if (_Project != null)
                flag |= 0x010000;
            if (_DeliveryAccount != null)
                flag |= 0x020000;
            if (_AmountOpen != 0 || _AmountOpenCur != 0)
                flag |= 0x040000;
            // From layout 13 an alphanumeric invoice is written as text instead of the number, so
            // the numeric invoice bit is cleared; loadFields derives _Invoice back from that text.
            if (_InvoiceAN != null && SaveVersion >= 13)
            {
                flag |= 0x080000;
                flag &= ~0x000100;
            }
            if (_InvoiceGuid != Guid.Empty)
                flag |= 0x100000;
            // Order number and reference number exist only from layout 15, so lower layouts drop
            // them.
            if (_OrderNumber != 0 && SaveVersion >= 15)
                flag |= 0x200000;
            if (_ReferenceNumber != null && SaveVersion >= 15)
                flag |= 0x400000;

            // Flag, row id, voucher and amount are always written. The rest follow in a fixed
            // order that loadFields reads back in the same sequence, so moving any write breaks
            // reading.
            w.writeNum(flag);
            w.writeNum(_RowId);
            w.writeNum(Voucher);
            Streaming.writeMoney(_Amount, w);
            if ((flag & 0x040000) != 0)
                Streaming.writeMoney(_AmountOpen, w);
            if ((flag & 0x000200) != 0)
            {
                // Currency and currency amount travel together under bit 0x200. The open currency
                // amount is written only when both 0x200 and 0x40000 are set.
                w.writeByte(Streaming.GetValueOrDefault(_Currency));
                Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountCur), w);
                if ((flag & 0x040000) != 0)
                    Streaming.writeMoney(_AmountOpenCur, w);
            }

            if ((flag & 0x4) != 0)
                Streaming.writeString(_Account, w);
            if ((flag & 0x8) != 0)
                Streaming.writeString(_TransType, w);
            if ((flag & 0x40) != 0)
                Streaming.writeString(_NumberSerie, w);
            if ((flag & 0x010000) != 0)
                Streaming.writeString(_Project, w);
            if ((flag & 0x020000) != 0)
                Streaming.writeString(_DeliveryAccount, w);
            // From layout 12 the value is the day difference or the packed date computed above;
            // lower layouts write the full small date.
            if ((flag & 0x1) != 0)
            {
                if (SaveVersion >= 12)
                    w.writeNum(time);
                else
                    Streaming.writeSmallDate(_Date, w);
            }

            if ((flag & 0x2) != 0)
            {
                w.writeNum(JournalPostedId);
            }
            if ((flag & 0x10) != 0)
                w.writeByte((byte)_PostType);
            if ((flag & 0x20) != 0)
                w.writeByte(_Flags);
            if ((flag & 0x000100) != 0)
                w.writeNum(_Invoice);
            if ((flag & 0x000800) != 0)
                Streaming.writeMoney(_SettleAmount, w);
            if ((flag & 0x001000) != 0)
                w.writeNum(_DocumentRef);
            if ((flag & 0x002000) != 0)
                w.write(_Text);
            if ((flag & 0x004000) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_ExchangeRegulated), w);
            if ((flag & 0x008000) != 0)
                Streaming.writeSmallDate(_DueDate, w);
            if ((flag & 0x080000) != 0)
                w.write(_InvoiceAN);
            if ((flag & 0x100000) != 0)
                Common.StreamingManager.write(_InvoiceGuid, w);
            if ((flag & 0x200000) != 0)
                w.writeNum(_OrderNumber);
            if ((flag & 0x400000) != 0)
                w.writeNotNullStr(_ReferenceNumber);

            // Makes this record the reference for the next saveFields call on the same writer.
            w.clientParm = this;
        }


        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            // Accepts layouts 8 through 16; anything else goes to VersionException.Exit.
            if (SavedWithVersion < 8 || SavedWithVersion > 16)
                Common.VersionException.Exit(this, SavedWithVersion);

            DCTrans parm = r.clientParm as DCTrans;
            var flag = (int)r.readNum();
            _CompanyId = r.CompanyId;
            // Optional fields are reset first because they are assigned only when their bit is
            // present. Without this, a reused instance would keep values from an earlier load.
            _AmountOpen = 0;
            _Currency = 0; _AmountCur = _AmountOpenCur = 0;
            _Project = null;
            _DeliveryAccount = null;
            _SettleAmount = 0; _DocumentRef = 0; _OrderNumber = 0; _Invoice = 0; _Text = null;
            _ExchangeRegulated = 0; _DueDate = DateTime.MinValue;
            _InvoiceAN = null; _ReferenceNumber = null;
            _InvoiceGuid = System.Guid.Empty;
            _RowId = (int)r.readNum();
            // Mirrors saveFields: the voucher is a difference only for layout 12 or later with a
            // previous record, otherwise an absolute value.
            if (SavedWithVersion >= 12 && parm != null)
                _Voucher = parm._Voucher + (int)r.readNum();
            else
                _Voucher = (int)r.readNum();
            // The amount is always present and is read before any optional field, in the same
            // order saveFields wrote them.
            _Amount = Streaming.readMoney(r);
            if ((flag & 0x040000) != 0)
                _AmountOpen = Streaming.readMoney(r);
            if ((flag & 0x000200) != 0)
            {
                _Currency = r.readByte();
                _AmountCur = Streaming.readMoney(r);
                if ((flag & 0x040000) != 0)
                    _AmountOpenCur = Streaming.readMoney(r);
            }
            // Before layout 9 the stream carries its own type byte ahead of the account key; from
            // layout 9 on, the subclass type picks Debtor or Creditor keys. When bit 0x04 is
            // clear, the previous record's account is reused.
            if ((flag & 0x4) != 0)
            {
                var dcType = __DCType();
                if (SavedWithVersion < 9)
                {
                    dcType = r.readByte();
                }
                if (dcType == (byte)DCType.Debtor)
                    _Account = Streaming.ReadKeyStr(r, typeof(Debtor));
                else if (dcType == (byte)DCType.Creditor)
                    _Account = Streaming.ReadKeyStr(r, typeof(Creditor));
                else
                    _Account = null;
            }
            else
                _Account = parm._Account;

            if ((flag & 0x8) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else
                _TransType = parm._TransType;

            if ((flag & 0x40) != 0)
                _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            else
                _NumberSerie = parm._NumberSerie;
            if ((flag & 0x010000) != 0)
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
            if ((flag & 0x020000) != 0)
                _DeliveryAccount = Streaming.ReadKeyStr(r, __DCType() == (byte)DCType.Debtor ? typeof(Debtor) : typeof(Creditor));


            // From layout 12 the number is a day offset from the previous date, or a packed small
            // date for the first record, matching the two cases in saveFields.
            if ((flag & 0x1) != 0)
            {
                if (SavedWithVersion >= 12)
                {
                    if (parm != null)
                        _Date = parm._Date.AddDays(r.readNum());
                    else
                        _Date = Common.Utility.SmallDate.Unpack((short)r.readNum());
                }
                else
                    _Date = Streaming.readSmallDate(r);
            }
            else
                _Date = parm._Date;

            if ((flag & 0x2) != 0)
            {
                if (SavedWithVersion >= 12 && parm != null)
                    _JournalPostedId = parm._JournalPostedId + (int)r.readNum();
                else
                    _JournalPostedId = (int)r.readNum();
            }
            else
                _JournalPostedId = parm._JournalPostedId;

            if ((flag & 0x10) != 0)
                _PostType = r.readByte();
            else
                _PostType = parm._PostType;

            if ((flag & 0x20) != 0)
                _Flags = r.readByte();
            else
                _Flags = parm._Flags;

            if ((flag & 0x000100) != 0)
                _Invoice = r.readNum();

            // saveFields never sets bit 0x400; when it is present, its money value is read and
            // discarded so later fields are read from the right position.
            if ((flag & 0x000400) != 0)
                Streaming.readMoney(r);
            if ((flag & 0x000800) != 0)
                _SettleAmount = Streaming.readMoney(r);
            if ((flag & 0x001000) != 0)
                _DocumentRef = (int)r.readNum();
            if ((flag & 0x002000) != 0)
                _Text = r.readString();
            if ((flag & 0x004000) != 0)
                _ExchangeRegulated = Streaming.readMoney32Null(r);
            if ((flag & 0x008000) != 0)
                _DueDate = Streaming.readSmallDate(r);
            // GetOnlyNumbers extracts the numeric invoice from the text, and the text itself is
            // kept in _InvoiceAN only when keepText comes back true.
            if ((flag & 0x080000) != 0)
            {
                string invoice = r.readString();
                bool keepText;
                _Invoice = Common.Utility.NumberConvert.GetOnlyNumbers(invoice, out keepText);
                if (keepText)
                    _InvoiceAN = invoice;
                else
                    _InvoiceAN = null;
            }
            if ((flag & 0x100000) != 0)
                _InvoiceGuid = r.GetGuid();
            if ((flag & 0x200000) != 0)
                _OrderNumber = (int)r.readNum();
            if ((flag & 0x400000) != 0)
                _ReferenceNumber = r.readString();
            // Makes this record the reference for the next loadFields call on the same reader.
            r.clientParm = this;
        }

        /// <summary>
        /// ClassId, loadFields and TransCollect records all use this type byte. Subclasses override
        /// it, and 0 here matches neither debtor nor creditor.
        /// </summary>
        public virtual byte __DCType()
        {
            return 0;
        }

        /// <summary>
        /// The setter assigns only while the value is still 0, so the first company id, from
        /// loadFields or an earlier assignment, is kept.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public void SetFlags(byte _Flags)
        {
            this._Flags = _Flags;
        }

        /// <summary>
        /// Parses the invoice the same way loadFields does: the numeric part always goes to
        /// _Invoice, and the text is kept only when GetOnlyNumbers reports keepText.
        /// </summary>
        public void SetInvoice(string Invoice)
        {
            bool keepText;
            _Invoice = Common.Utility.NumberConvert.GetOnlyNumbers(Invoice, out keepText);
            if (keepText)
            {
                _InvoiceAN = Invoice;
                return;
            }
            _InvoiceAN = null;
        }

        /// <summary>
        /// Mixes the five inputs into four ints, scrambling b, c and e with multiples of a, and
        /// builds the Guid from them through Document._getGuid. Only the low 16 bits of d are used,
        /// combined with c in the third part.
        /// </summary>
        static internal Guid GetGuid(int a, int b, short c, long d, int e)
        {
            var _a = a ^ 1414782769;
            var _b = (b << 1) ^ (2114539313 * a);
            var _c = (c << 16 | unchecked((int)(d & 0xFFFF))) ^ (1008945474 * a);
            var _d = e ^ (568564098 * a);
            return Torlatec.DataModel.Document._getGuid(_a, _b, _c, _d); ;
        }

        [JsonIgnore]
        public string TextFormat
        {
            // Precedence: own text, then transaction type, then the localized posting type name
            // with the invoice appended (text invoice first), then a localized Invoice label with
            // the number, else null.
            get
            {
                if (_Text != null)
                    return _Text;
                if (_TransType != null)
                    return _TransType;
                if (_PostType != 0)
                {
                    var post = Enum.GetName(typeof(DCPostType), IdObject.get(_PostType));
                    var txt = LocOb != null ? LocOb.Lookup(post) : Localization.lookup(post);
                    if (_InvoiceAN != null)
                        return txt + ": " + _InvoiceAN;
                    if (_Invoice != 0)
                        return txt + ": " + NumberConvert.ToString(_Invoice);
                    return txt;
                }
                if (_Invoice != 0 || _InvoiceAN != null)
                    return (LocOb != null ? LocOb.Lookup("Invoice") : Localization.lookup("Invoice")) + ": " + (_InvoiceAN ?? NumberConvert.ToString(_Invoice));
                return null;
            }
        }

        public string _ViewInvoiceLink()
        {
            // Returns null when no invoice Guid is set; otherwise the Guid is appended to the link
            // as its query string.
            if (_InvoiceGuid == Guid.Empty)
                return null;
            return "https://web.torlatec.com/document/invoice?" + _InvoiceGuid.ToString();
        }

        public string _MobilePayLink()
        {
            // A payment link is built only for a positive open amount on an invoice with a
            // positive number.
            if (_AmountOpen > 0 && _Invoice > 0)
            {
                // The phone number is taken from the company once and kept on this instance. A
                // missing company leaves it 0, and the method then returns null.
                if (_MobilePay == 0)
                {
                    var comp = Company.Get(CompanyId);
                    if (comp != null)
                        _MobilePay = comp._MobilePay;
                }
                // The amount is formatted with two decimals, so 125.5 becomes 125.50, and the
                // invoice number is appended right after the localized Invoice label.
                if (_MobilePay > 0)
                    return StringBuilderReuse.Create().Append("https://mobilepay.dk/erhverv/betalingslink/betalingslink-svar?phone=").Append(_MobilePay).Append("&amount=").Append(_AmountOpen.ToString("0.00")).
                        Append("&comment=").Append(Localization.lookup("Invoice")).Append(_Invoice).Append("&lock=1").ToStringAndRelease();
            }
            return null;
        }

        [Reporting]
        [JsonIgnore]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get
            {
                // Returns null when there is no journal id, the company is unknown or, on first
                // use, there is no global session.
                if (_JournalPostedId == 0)
                    return null;
                var comp = Company.Get(_CompanyId);
                if (comp == null)
                    return null;
                // The first access for a company loads all posted journals into a cache stored on
                // the company, and every transaction of that company then shares it.
                if (comp.GLPosted == null)
                {
                    if (Session.GlobalSession == null)
                        return null;
                    comp.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                    comp.GLPosted.Load(new ZenmeTor.System.QueryAPI(Session.GlobalSession, comp));
                }
                return comp.GLPosted.Get(_JournalPostedId);
            }
        }

    }
}
