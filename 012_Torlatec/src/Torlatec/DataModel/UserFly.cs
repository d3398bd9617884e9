/*
 * Two streamable entities: a per-company count of ledger, account, invoice and inventory rows at a
 * date, and a partner invoice line whose amount, discount and VAT are computed from stored line
 * amount and percentages. Each writes its fields with saveFields and reads them back with
 * loadFields in the same order, so both methods must change together. PartnerInvoice's wire layout
 * depends on the version chosen from the client API version, while CompanyDataCount accepts only
 * version 2.
 */
using Torlatec.Common;
using System;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class CompanyDataCount : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public int _CompanyId;
        public DateTime _Date;
        public DateTime _LastPosting;
        public int _MaxJournal;
        public int _GLTrans;
        public int _DCAccount;
        public int _DCTrans;
        public int _Invoices;
        public int _Inventory;
        public int _InvTrans;
        public int _Storage;

        public override bool Equals(Object obj)
        {
            // Objects without a date, or non-CompanyDataCount arguments, fall back to reference
            // equality; the counter fields never take part in equality.
            var date = obj as CompanyDataCount;
            if (date == null || date._Date == DateTime.MinValue)
                return ReferenceEquals(this, date);
            return _Date == date._Date && _CompanyId == date._CompanyId;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal objects hash alike; any object with
            // company id 0 hashes to 0.
            return _CompanyId * _Date.GetHashCode();
        }
        public Type BaseEntityType()
        {
            return typeof(CompanyDataCount);
        }
        public int Version(int ClientAPIVersion) { return 2; }
        public int ClassId() { return 312; }
        public void saveFields(CustomWriter w, int SaveVersion) 
        {
            // _Invoices is written last, not in declaration order; loadFields reads it last too.
            w.writeNum(_CompanyId);
            StreamingManager.writeSmallDateTime(_Date, w);
            StreamingManager.writeSmallDateNull(_LastPosting, w);
            w.writeNum(Streaming.GetValueOrDefault(_MaxJournal));
            w.writeNum(Streaming.GetValueOrDefault(_GLTrans));
            w.writeNum(Streaming.GetValueOrDefault(_DCAccount));
            w.writeNum(Streaming.GetValueOrDefault(_DCTrans));
            w.writeNum(Streaming.GetValueOrDefault(_Inventory));
            w.writeNum(Streaming.GetValueOrDefault(_InvTrans));
            w.writeNum(Streaming.GetValueOrDefault(_Storage));
            w.writeNum(Streaming.GetValueOrDefault(_Invoices));
        }
        public void loadFields(CustomReader r, int SavedWithVersion) 
        {
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);
            // Unlike PartnerInvoice, the company id comes from the stream, not from the reader.
            _CompanyId = (int)r.readNum();
            _Date = StreamingManager.readSmallDateTime(r);
            _LastPosting = StreamingManager.readSmallDate(r);
            _MaxJournal = Streaming.readNum32Null(r);
            _GLTrans = Streaming.readNum32Null(r);
            _DCAccount = Streaming.readNum32Null(r);
            _DCTrans = Streaming.readNum32Null(r);
            _Inventory = Streaming.readNum32Null(r);
            _InvTrans = Streaming.readNum32Null(r);
            _Storage = Streaming.readNum32Null(r);
            _Invoices = Streaming.readNum32Null(r);
        }
        /// <summary>
        /// Set-once: the value is taken only while the id is still 0; later assignments are
        /// ignored.
        /// </summary>
        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }

        protected CompanyDataCount()
        {
        }
    }

    public class PartnerInvoice : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public int _Pid;
        public DateTime _Date;
        public DateTime _Send;
        public byte _Flags;
        public int _Invoice;
        public int _Clients;
        public double _LineAmount;
        public double _DiscountPct;
        public double _VatPct;
        public Torlatec.Common.CountryCode _Country;
        /// <summary>
        /// Bit 1 of _Flags holds direct debit, bit 2 holds rounding to 100; each setter clears its
        /// bit before or-ing it back so other bits survive.
        /// </summary>
        public bool _DirectDebitActive { set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } get { return (_Flags & 1) != 0; } }
        public bool _RoundTo100 { set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } get { return (_Flags & 2) != 0; } }

        public Type BaseEntityType()
        {
            return typeof(PartnerInvoice);
        }
        public override bool Equals(Object obj)
        {
            var uinvoice = obj as PartnerInvoice;
            // Entities without a Pid on either side compare by reference; otherwise Pid and date
            // must match.
            if (uinvoice == null || uinvoice._Pid == 0 || _Pid == 0)
                return ReferenceEquals(this, uinvoice);
            return _Pid == uinvoice._Pid && _Date == uinvoice._Date;
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_Pid) * Util.GetHashCode(_Date);
        }
        /// <summary>
        /// Client API 49 gives version 1, 50 to 76 give 2, and 77 or later give 3.
        /// </summary>
        public int Version(int ClientAPIVersion) { return ClientAPIVersion < 77 ? (ClientAPIVersion < 50 ? 1 : 2) : 3; }
        public int ClassId() { return 313; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Pid, w);
            Streaming.writeSmallDate(_Date, w);
            w.writeNum(_Clients);
            w.writeNum(Streaming.GetValueOrDefault(_Invoice));
            w.writeByte(_Flags);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_LineAmount), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w);
            // Below version 3 a zero takes the country slot so the fields after it keep their
            // position.
            if (SaveVersion >= 3)
                w.writeByte((byte)_Country);
            else
                w.writeByte0();
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Send), w);
            // Only version 2 and later carry the VAT percentage; for older data loadFields leaves
            // _VatPct as it was.
            if (SaveVersion >= 2)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_VatPct), w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions up to 3 are accepted; only newer ones are rejected.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Pid = (int)r.readNum();
            _Date = Streaming.readSmallDate(r);
            _Clients = (short)r.readNum();
            _Invoice = (int)r.readNum();
            _Flags = r.readByte();
            _LineAmount = Streaming.readMoney32Null(r);
            _DiscountPct = Streaming.readMoney16Null(r);
            if (SavedWithVersion >= 3)
                _Country = (CountryCode)r.readByte();
            else
                r.readNum();
            _Send = Streaming.readSmallDateNull(r);
            if (SavedWithVersion >= 2)
                _VatPct = Streaming.readMoney16Null(r);
        }
        /// <summary>
        /// With line amount 200 and discount 10, _Amount is 200*90/100 = 180 and _Discount is
        /// 200*10/-100 = -20, so the discount is negative; each is rounded by GLVat.Round using the
        /// _RoundTo100 flag.
        /// </summary>
        public double _Amount { get { return _DiscountPct == 0 ? _LineAmount : GLVat.Round(_LineAmount * (100 - _DiscountPct) / 100, _RoundTo100); } }
        public double _Discount { get { return _DiscountPct == 0 ? 0 : GLVat.Round(_LineAmount * _DiscountPct / -100, _RoundTo100); } }
        /// <summary>
        /// VAT is taken from the discounted amount: 180 at 25 percent gives 45 before rounding.
        /// </summary>
        public double _VatAmount { get { return GLVat.Round(_Amount * _VatPct / 100, _RoundTo100); } }
        public PartnerInvoice()
        {
        }

        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
