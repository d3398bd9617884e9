/*
 * Holds a general-ledger transaction that was deleted and converts it to and from a compact
 * stream. saveFields first writes a presence mask: bits 0 and 1 hold the counter-account type, and
 * bits 3 to 19 each flag one optional field, so an absent or zero field takes no bytes. After the
 * mask come the posting id, voucher, voucher line, time, date and amount, then the flagged fields.
 * loadFields reads the same mask and must read the fields in exactly that order. Equality and
 * hashing use the posting id together with the time stamp.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;
using System.Collections.Generic;

namespace Torlatec.DataModel
{
    public class GLTransDeleted : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Set from the reader on load and otherwise through the CompanyId setter, which only
        /// accepts a value while this is still 0.
        /// </summary>
        internal int _CompanyId;
        public string _Account;
        public DateTime _Date;
        public DateTime _Time;
        public int _Voucher, _Invoice, _JournalPostedId;
        public int _VoucherLine;
        public string _Text;
        public string _TransType, _ReferenceNumber;
        public double _Amount, _AmountCur;
        public string _Vat;
        public double _AmountVat, _AmountBase, _Qty;
        public string _Dim1, _Dim2, _Dim3, _Dim4, _Dim5;
        public byte _Currency;
        public int _DocumentRef;
        /// <summary>
        /// Stored in the low two bits of the stream mask, so only values 0 to 3 come back after a
        /// save and load.
        /// </summary>
        public GLTransRefType _DCType;
        public string _DCAccount;
        public string _Project;
        public LedgerPostingType _Origin;
        public Type BaseEntityType()
        {
            return typeof(GLTransDeleted);
        }
        /// <summary>
        /// A record whose posting id is 0 equals only itself; otherwise two records match when both
        /// the posting id and the time stamp agree, which is the same pair GetHashCode combines.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLTransDeleted obj2 = obj as GLTransDeleted;
            if (obj2 == null || _JournalPostedId == 0)
                return (Object)this == (Object)obj2;
            return (_JournalPostedId == obj2._JournalPostedId && _Time == obj2._Time);
        }
        public override int GetHashCode()
        {
            // Product of the posting id and the time's hash. A posting id of 0 gives 0 for every
            // such record, which still agrees with Equals because those records compare by
            // reference.
            return _JournalPostedId * Util.GetHashCode(_Time);
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 357; }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            // Bits 0 and 1 carry the counter-account type, which loadFields reads back from them.
            int presence = (int)_DCType & 3;
            // Example: a _DCType with value 1, a counter account and a text give 1 | 8 | 32 = 41.
            // loadFields then sees bit 3 and takes 1 from bits 0 and 1.
            if (_Origin != 0) presence |= 1 << 4;
            if (_DCAccount != null) presence |= 1 << 3;
            if (_Text != null) presence |= 1 << 5;
            if (_TransType != null) presence |= 1 << 6;
            if (_Vat != null) presence |= 1 << 7;
            // Numeric fields are flagged only when nonzero, so a zero invoice, currency, document
            // reference, base amount or quantity is not written and is not assigned on load.
            if (Streaming.GetValueOrDefault(_Invoice) != 0) presence |= 1 << 8;
            if (_Project != null) presence |= 1 << 9;
            if (Streaming.GetValueOrDefault(_Currency) != 0) presence |= 1 << 10;
            if (Streaming.GetValueOrDefault(_DocumentRef) != 0) presence |= 1 << 11;
            if (Streaming.GetValueOrDefault(_AmountBase) != 0) presence |= 1 << 12;
            if (Streaming.GetValueOrDefault(_Qty) != 0) presence |= 1 << 13;
            if (_ReferenceNumber != null) presence |= 1 << 14;
            if (_Dim1 != null) presence |= 1 << 15;
            if (_Dim2 != null) presence |= 1 << 16;
            if (_Dim3 != null) presence |= 1 << 17;
            if (_Dim4 != null) presence |= 1 << 18;
            if (_Dim5 != null) presence |= 1 << 19;
            // The mask must be written first, because loadFields needs it before it can tell which
            // optional fields follow.
            w.writeNum(presence);
            w.writeNum(_JournalPostedId);
            w.writeNum(_Voucher);
            w.writeNum(_VoucherLine);
            StreamingManager.writeSmallDateTime(_Time, w);
            Streaming.writeSmallDate(_Date, w);
            Streaming.writeMoney(_Amount, w);
            if ((presence & (1 << 5)) != 0)
                w.write(_Text);
            if ((presence & (1 << 8)) != 0)
                w.writeNum(Streaming.GetValueOrDefault(_Invoice));
            // Currency and currency amount share bit 10, so the currency amount is stored only
            // when the currency code is nonzero.
            if ((presence & (1 << 10)) != 0)
            {
                w.writeByte(Streaming.GetValueOrDefault(_Currency));
                Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountCur), w);
            }
            if ((presence & (1 << 11)) != 0)
                w.writeNum(Streaming.GetValueOrDefault(_DocumentRef));
            if ((presence & (1 << 12)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountBase), w);
            if ((presence & (1 << 13)) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
            if ((presence & (1 << 14)) != 0)
                w.write(_ReferenceNumber);
            // The account is written in every case, between the numeric group and the key-string
            // group; loadFields reads it at the same point.
            w.write(_Account);
            if ((presence & (1 << 3)) != 0)
                Streaming.writeString(_DCAccount, w);
            if ((presence & (1 << 7)) != 0)
            {
                Streaming.writeString(_Vat, w);
                Streaming.writeMoney(_AmountVat, w);
            }
            if ((presence & (1 << 6)) != 0)
                Streaming.writeString(_TransType, w);
            if ((presence & (1 << 9)) != 0)
                Streaming.writeString(_Project, w);
            if ((presence & (1 << 4)) != 0)
                w.writeByte((byte)_Origin);
            // writeNotNullStr is reached only after the matching bit has shown the dimension is
            // not null.
            if ((presence & (1 << 15)) != 0)
                w.writeNotNullStr(_Dim1);
            if ((presence & (1 << 16)) != 0)
                w.writeNotNullStr(_Dim2);
            if ((presence & (1 << 17)) != 0)
                w.writeNotNullStr(_Dim3);
            if ((presence & (1 << 18)) != 0)
                w.writeNotNullStr(_Dim4);
            if ((presence & (1 << 19)) != 0)
                w.writeNotNullStr(_Dim5);
        }
        /// <summary>
        /// Rebuilds the record in the order saveFields wrote it. Fields whose bit is clear are not
        /// assigned, so they keep whatever the object held before the call.
        /// </summary>
        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            // Only format 1 is accepted, which matches Version always returning 1.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            var presence = (int)r.readNum();
            var dtype = (byte)(presence & 3);
            _JournalPostedId = (int)r.readNum();
            _Voucher = (int)r.readNum();
            _VoucherLine = (short)r.readNum();
            _Time = StreamingManager.readSmallDateTime(r);
            _Date = Streaming.readSmallDate(r);
            _Amount = Streaming.readMoney(r);
            if ((presence & (1 << 5)) != 0)
                _Text = r.readString();

            if ((presence & (1 << 8)) != 0)
                _Invoice = Streaming.readNum32Null(r);
            if ((presence & (1 << 10)) != 0)
            {
                _Currency = r.readByte();
                _AmountCur = Streaming.readMoney(r);
            }
            if ((presence & (1 << 11)) != 0)
                _DocumentRef = (int)r.readNum();
            if ((presence & (1 << 12)) != 0)
                _AmountBase = Streaming.readMoney(r);
            if ((presence & (1 << 13)) != 0)
                _Qty = Streaming.readMoney32(r);
            if ((presence & (1 << 14)) != 0)
                _ReferenceNumber = r.readString();

            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            if ((presence & (1 << 3)) != 0)
            {
                // _DCType is restored only together with a counter account; without bit 3 it keeps
                // its previous value even when bits 0 and 1 are set.
                _DCType = (GLTransRefType)dtype;
                // The type passed to ReadKeyStr follows the two low bits: 2 selects Creditor, 1
                // Debtor, 0 GLAccount and 3 FAM.
                _DCAccount = Streaming.ReadKeyStr(r,
                                    ((presence & 3) == 2) ? typeof(Creditor) :
                                    ((presence & 3) == 1) ? typeof(Debtor) :
                                    ((presence & 3) == 0) ? typeof(GLAccount) :
                                                                   typeof(FAM));
            }
            if ((presence & (1 << 7)) != 0)
            {
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
                _AmountVat = Streaming.readMoney(r);
            }
            if ((presence & (1 << 6)) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            if ((presence & (1 << 9)) != 0)
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
            if ((presence & (1 << 4)) != 0)
                _Origin = (LedgerPostingType)r.readByte();

            if ((presence & (1 << 15)) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            if ((presence & (1 << 16)) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            if ((presence & (1 << 17)) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            if ((presence & (1 << 18)) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            if ((presence & (1 << 19)) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
        }
		public GLTransDeleted()
        {

        }
        /// <summary>
        /// Accepts a value only while the company is still 0, so an id set by loadFields is not
        /// replaced later.
        /// </summary>
        public int CompanyId
        {
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
            get
            {
                return _CompanyId;
            }
        }
    }
}
