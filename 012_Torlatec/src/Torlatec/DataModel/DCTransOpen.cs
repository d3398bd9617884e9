/*
 * Carries amount, date, payment, collection and VAT fields tied to one DCTrans and streams them to
 * and from binary. From version 15, saveFields writes a mask of the fields that hold values. Older
 * versions use a fixed mask that both methods rebuild from the version alone. After the masked
 * fields come a VAT block from version 11, then a marker byte and, when the transaction has an
 * account, the DCTrans through its own saveFields. __DCType, read from Trans, picks the class id,
 * the payment-format key type and the transaction type created on load.
 */
using System.Collections.Generic;
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class DCTransOpen : TorlatecStreamableEntity
    {
        public DebtorEmailType _Code;
        /// <summary>
        /// Three flag properties share _Flags: bit 0 is send to collection, bit 1 on hold and bit 2
        /// paid. Each setter clears its bit and then sets it from value.
        /// </summary>
        public bool _SendToCollection { get { return (_Flags & (1 << 0)) != 0; } set { _Flags &= unchecked((byte)~(1 << 0)); _Flags |= (byte)(value == true ? (1 << 0) : 0); } }
        public bool _OnHold { get { return (_Flags & (1 << 1)) != 0; } set { _Flags &= unchecked((byte)~(1 << 1)); _Flags |= (byte)(value == true ? (1 << 1) : 0); } }
        public bool _Paid { get { return (_Flags & (1 << 2)) != 0; } set { _Flags &= unchecked((byte)~(1 << 2)); _Flags |= (byte)(value == true ? (1 << 2) : 0); } }
        /// <summary>
        /// True when bit 1 or bit 2 is set; e.g. _Flags 4 gives true and _Flags 1 gives false.
        /// </summary>
        public bool _PaidOrOnHold { get { return (_Flags & (byte)(1 << 1 | 1 << 2)) != 0; } }
        /// <summary>
        /// Optional: without it, __DCType and ClassId return 0 and saveFields writes only a zero
        /// marker byte in its place.
        /// </summary>
        public DCTrans Trans;
        private int _CompanyId;
        private byte _Flags;
        public double _AmountOpen;
        public double _AmountOpenCur;
        public double _CashDiscount;
        public double _PartialPaymentAmount;
        public DateTime _DueDate;
        public DateTime _CashDiscountDate;
        public DateTime _PaymentDate;
        public DateTime _GraceDate;
        public PaymentTypes _PaymentMethod;
        public string _PaymentId;
        public string _SWIFT;
        public string _Payment;
        public string _PaymentFormat;
        public byte _CollectionsLetters;
        public DateTime _LastCollectionLetter;
        public DateTime _LastInterest;
        public DateTime _SendTime;
        public string _Comment;
        public string _Message;
        public string _YourRef;
        public string _StatusInfo;
        public int _PaymentFileId;
        public int _PaymentRefId;
        public int _OrderNumber;
        public PaymentStatusLevel _PaymentStatus;
        public string _Vat;
        public string _Vat2;
        public string _Vat3;
        public double _VatOfCashDiscount;
        public double _VatAmount;
        public double _VatAmount2;
        public double _VatAmount3;
        public double _UsedCashDiscount;
        public DebtorEmailType _LastCollectionsLetterCode;
        public double _PaymentCharge;
        public double _FeeAmount;
        /// <summary>
        /// Not read or written by saveFields or loadFields.
        /// </summary>
        internal double partialSettlement;

        /// <summary>
        /// Returns the attached transaction's type, or 0 when there is no transaction.
        /// </summary>
        public virtual byte __DCType()
        {
            if (Trans == null)
                return 0;
            return Trans.__DCType();
        }

        /// <summary>
        /// When both items have a transaction, they compare by their transactions. Otherwise only
        /// the same instance is equal, and an argument that is not a DCTransOpen is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var trans = obj as DCTransOpen;
            if (trans != null && trans.Trans != null && Trans != null)
                return Trans.Equals(trans.Trans);
            else
                return this == trans;
        }

        /// <summary>
        /// Matches Equals: the transaction's hash when one is attached, otherwise the object's own
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (Trans == null)
                return base.GetHashCode();
            return Trans.GetHashCode();
        }

        /// <summary>
        /// Maps the client API version to the format version; e.g. client 85 gives 13 and client 72
        /// gives 8. loadFields accepts saved versions 8 to 16.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 93) return 16;
            if (ClientAPIVersion >= 90) return 15;
            if (ClientAPIVersion >= 87) return 14;
            if (ClientAPIVersion >= 84) return 13;
            if (ClientAPIVersion >= 81) return 12;
            if (ClientAPIVersion >= 75) return 11;
            if (ClientAPIVersion >= 74) return 10;
            if (ClientAPIVersion >= 73) return 9;
            return 8;
        }
        /// <summary>
        /// Returns 53 for a debtor item, 57 for a creditor item and 0 otherwise; the result depends
        /// on Trans at the time of the call.
        /// </summary>
        public int ClassId() { if (__DCType() == 1) return 53; if (__DCType() == 2) return 57; return 0; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int Mask;
            if (SaveVersion >= 15)
            {
                // A bit is set only for a non-default value, so empty fields take no space. The
                // grace-date bit also needs version 16.
                Mask = 0;
                if (_Flags != 0) Mask |= 1;
                if (_PaymentFormat != null) Mask |= 2;
                if (_Payment != null) Mask |= 4;
                if (_PaymentStatus != 0) Mask |= 8;
                if (_Comment != null) Mask |= 16;
                if (_PaymentId != null) Mask |= 32;
                if (_AmountOpenCur.GetValueOrDefault() != 0) Mask |= 64;
                if (_CashDiscount.GetValueOrDefault() != 0) Mask |= 128;
                if (_DueDate.GetValueOrDefault().HasValue()) Mask |= 256;
                if (_LastCollectionLetter.GetValueOrDefault().HasValue()) Mask |= 512;
                if (_LastInterest.GetValueOrDefault().HasValue()) Mask |= 1024;
                if (_CashDiscountDate.GetValueOrDefault().HasValue()) Mask |= 2048;
                if (_CollectionsLetters.GetValueOrDefault() != 0) Mask |= 4096;
                if (_UsedCashDiscount.GetValueOrDefault() != 0) Mask |= 8192;
                if (_PartialPaymentAmount.GetValueOrDefault() != 0) Mask |= 16384;
                if (_PaymentDate.GetValueOrDefault().HasValue()) Mask |= 32768;
                if (_OrderNumber.GetValueOrDefault() != 0) Mask |= 65536;
                if (_LastCollectionsLetterCode != 0) Mask |= 131072;
                if (_PaymentCharge.GetValueOrDefault() != 0) Mask |= 262144;
                if (_FeeAmount.GetValueOrDefault() != 0) Mask |= 524288;
                if (_Message != null) Mask |= 1048576;
                if (_SWIFT != null) Mask |= 2097152;
                if (_PaymentRefId.GetValueOrDefault() != 0) Mask |= 4194304;
                if (_YourRef != null) Mask |= 8388608;
                if (_StatusInfo != null) Mask |= 16777216;
                if (_SendTime.GetValueOrDefault() != DateTime.MinValue) Mask |= 33554432;
                if ((byte)_PaymentMethod != 0) Mask |= 67108864;
                if (_Code != 0) Mask |= 134217728;
                if (_GraceDate.GetValueOrDefault().HasValue() && SaveVersion >= 16) Mask |= 268435456;
                w.writeNum(Mask);
            }
            else
            {
                // Before version 15 no mask is written. This fixed set covers bits 0 to 15 and 20
                // to 26, so order number, collection-letter code, payment charge, fee, code and
                // grace date are never stored at those versions.
                Mask = (1 << 0) | (1 << 1) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5) | (1 << 6) | (1 << 7) |
                    (1 << 8) | (1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) |
                    (1 << 20) | (1 << 21) | (1 << 22) | (1 << 23) | (1 << 24) | (1 << 25) | (1 << 26);
                // Trimmed per version exactly as loadFields does it. E.g. version 9 drops the used
                // cash discount and partial payment bits. Version 8 also drops payment status,
                // your ref, status info and send time.
                if (SaveVersion < 14)
                {
                    Mask &= ~(1 << 13);
                    if (SaveVersion < 10)
                        Mask &= ~(1 << 14);
                    if (SaveVersion < 9)
                        Mask &= ~((1 << 3) | (1 << 23) | (1 << 24) | (1 << 25));
                }
            }

            if ((Mask & (1 << 4)) != 0) w.write(_Comment);
            if ((Mask & (1 << 5)) != 0) w.write(_PaymentId);
            if ((Mask & (1 << 0)) != 0) { w.writeByte(_Flags); }
            // The open amount has no bit and is written at every version.
            Streaming.writeMoney(_AmountOpen, w);
            if ((Mask & (1 << 6)) != 0) { Streaming.writeMoney(_AmountOpenCur.GetValueOrDefault(), w); }
            if ((Mask & (1 << 7)) != 0) Streaming.writeMoney(_CashDiscount.GetValueOrDefault(), w);
            if ((Mask & (1 << 8)) != 0) Streaming.writeSmallDate(_DueDate.GetValueOrDefault(), w);
            if ((Mask & (1 << 9)) != 0) Streaming.writeSmallDate(_LastCollectionLetter.GetValueOrDefault(), w);
            if ((Mask & (1 << 10)) != 0) Streaming.writeSmallDate(_LastInterest.GetValueOrDefault(), w);
            if ((Mask & (1 << 11)) != 0) Streaming.writeSmallDate(_CashDiscountDate.GetValueOrDefault(), w);
            if ((Mask & (1 << 12)) != 0) Streaming.writeNum(_CollectionsLetters.GetValueOrDefault(), w);
            if ((Mask & (1 << 13)) != 0) Streaming.writeMoney(_UsedCashDiscount.GetValueOrDefault(), w);
            if ((Mask & (1 << 14)) != 0) Streaming.writeMoney(_PartialPaymentAmount.GetValueOrDefault(), w);
            if ((Mask & (1 << 15)) != 0) Streaming.writeSmallDate(_PaymentDate.GetValueOrDefault(), w);
            if ((Mask & (1 << 16)) != 0) w.writeNum(_OrderNumber.GetValueOrDefault());
            if ((Mask & (1 << 18)) != 0) Streaming.writeMoney(_PaymentCharge.GetValueOrDefault(), w);
            if ((Mask & (1 << 19)) != 0) Streaming.writeMoney(_FeeAmount.GetValueOrDefault(), w);
            if ((Mask & (1 << 20)) != 0) w.write(_Message);
            if ((Mask & (1 << 21)) != 0) w.write(_SWIFT);
            // The payment file id follows the payment ref id only from version 15. Under the
            // version-15 mask, that bit is set only for a nonzero ref id.
            if ((Mask & (1 << 22)) != 0)
            {
                w.writeNum(_PaymentRefId.GetValueOrDefault());
                if (SaveVersion >= 15)
                    w.writeNum(_PaymentFileId.GetValueOrDefault());
            }
            if ((Mask & (1 << 23)) != 0) w.write(_YourRef);
            if ((Mask & (1 << 24)) != 0) w.write(_StatusInfo);
            if ((Mask & (1 << 25)) != 0)
                Streaming.writeSmallDateTime(_SendTime.GetValueOrDefault(), w);
            // From here on, bits are written out of numeric order (27, 28, 17, 3, 26, 1, 2).
            // loadFields reads them in the same order, so the two methods must change together.
            if ((Mask & (1 << 27)) != 0) // 134217728
                w.writeByte((byte)_Code);
            if ((Mask & (1 << 28)) != 0) // 268435456
                Streaming.writeSmallDate(_GraceDate.GetValueOrDefault(), w);
            if ((Mask & (1 << 17)) != 0)
                w.writeByte((byte)_LastCollectionsLetterCode);
            if ((Mask & (1 << 3)) != 0) // 8
                w.writeByte((byte)_PaymentStatus);
            if ((Mask & (1 << 26)) != 0)
                w.writeByte((byte)_PaymentMethod);
            if ((Mask & (1 << 1)) != 0) Streaming.writeString(_PaymentFormat, w);
            if ((Mask & (1 << 2)) != 0) Streaming.writeString(_Payment, w);

            // From version 11 a marker byte is written: 0 when all four VAT amounts are zero,
            // otherwise 1 followed by the four amounts and the three VAT codes.
            if (SaveVersion < 11) { }
            else if (_VatOfCashDiscount == 0 && _VatAmount == 0 && _VatAmount2 == 0 && _VatAmount3 == 0)
                w.writeByte(0);
            else
            {
                w.writeByte(1);
                Streaming.writeMoney(_VatOfCashDiscount, w);
                Streaming.writeMoney(_VatAmount, w);
                Streaming.writeMoney(_VatAmount2, w);
                Streaming.writeMoney(_VatAmount3, w);
                Streaming.writeString(_Vat, w);
                Streaming.writeString(_Vat2, w);
                Streaming.writeString(_Vat3, w);
            }
            // The transaction is embedded only when it has an account. Its due date is first
            // overwritten with this item's due date, so the stored transaction carries the same
            // value.
            if (Trans?._Account != null)
            {
                w.writeByte(1);
                Trans._DueDate = _DueDate.GetValueOrDefault();
                Trans.saveFields(w, SaveVersion);
            }
            else
                w.writeByte(0);
        }

        /// <summary>
        /// Mirrors saveFields. A stream from version 15 on carries its own mask and is rejected
        /// above 16. An older stream rebuilds the fixed mask and is rejected below 8.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            int Mask;
            if (SavedWithVersion >= 15)
            {
                Mask = (int)r.readNum();
                if (SavedWithVersion > 16)
                    VersionException.Exit(this, SavedWithVersion);
            }
            else
            {
                Mask = ((1 << 0) | (1 << 1) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5) | (1 << 6) | (1 << 7) |
                    (1 << 8) | (1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) |
                    (1 << 20) | (1 << 21) | (1 << 22) | (1 << 23) | (1 << 24) | (1 << 25) | (1 << 26));

                if (SavedWithVersion < 14)
                {
                    Mask &= ~(1 << 13);
                    if (SavedWithVersion < 10)
                        Mask &= ~(1 << 14);
                    if (SavedWithVersion < 9)
                        Mask &= ~((1 << 3) | (1 << 23) | (1 << 24) | (1 << 25));
                    if (SavedWithVersion < 8)
                        VersionException.Exit(this, SavedWithVersion);
                }
            }
            _CompanyId = r.CompanyId;

            // Some fields reset to null or 0 when their bit is absent. The fields read without an
            // else keep whatever value the object already held.
            if ((Mask & (1 << 4)) != 0) _Comment = r.readString(); else _Comment = null;
            if ((Mask & (1 << 5)) != 0) _PaymentId = r.readString(); else _PaymentId = null;
            if ((Mask & (1 << 0)) != 0) { _Flags = r.readByte(); } else _Flags = 0;
            _AmountOpen = Streaming.readMoney(r);
            if ((Mask & (1 << 6)) != 0) { _AmountOpenCur = Streaming.readMoneyNull(r); }
            if ((Mask & (1 << 7)) != 0) _CashDiscount = Streaming.readMoneyNull(r);
            if ((Mask & (1 << 8)) != 0) _DueDate = Streaming.readSmallDateNull(r);
            if ((Mask & (1 << 9)) != 0) _LastCollectionLetter = Streaming.readSmallDateNull(r);
            if ((Mask & (1 << 10)) != 0) _LastInterest = Streaming.readSmallDateNull(r);
            if ((Mask & (1 << 11)) != 0) _CashDiscountDate = Streaming.readSmallDateNull(r);
            if ((Mask & (1 << 12)) != 0) _CollectionsLetters = Streaming.readByteNull(r);
            if ((Mask & (1 << 13)) != 0) _UsedCashDiscount = Streaming.readMoney32Null(r);
            if ((Mask & (1 << 14)) != 0) _PartialPaymentAmount = Streaming.readMoneyNull(r);
            if ((Mask & (1 << 15)) != 0) _PaymentDate = Streaming.readSmallDateNull(r);
            if ((Mask & (1 << 16)) != 0) _OrderNumber = Streaming.readNum32Null(r);
            if ((Mask & (1 << 18)) != 0) _PaymentCharge = Streaming.readMoney32Null(r);
            if ((Mask & (1 << 19)) != 0) _FeeAmount = Streaming.readMoney32Null(r);
            if ((Mask & (1 << 20)) != 0) _Message = r.readString(); else _Message = null;
            if ((Mask & (1 << 21)) != 0) _SWIFT = r.readString(); else _SWIFT = null;
            if ((Mask & (1 << 22)) != 0)
            {
                _PaymentRefId = Streaming.readNum32Null(r);
                if (SavedWithVersion >= 15)
                    _PaymentFileId = Streaming.readNum32Null(r);
            }

            if ((Mask & (1 << 23)) != 0) _YourRef = r.readString(); else _YourRef = null;
            if ((Mask & (1 << 24)) != 0) _StatusInfo = r.readString();
            if ((Mask & (1 << 25)) != 0) _SendTime = Streaming.readSmallDateTimeNull(r);
            if ((Mask & (1 << 27)) != 0) _Code = (DebtorEmailType)r.readByte();
            if ((Mask & (1 << 28)) != 0) _GraceDate = Streaming.readSmallDateNull(r);

            if ((Mask & (1 << 17)) != 0) _LastCollectionsLetterCode = (DebtorEmailType)r.readByte();
            if ((Mask & (1 << 3)) != 0) _PaymentStatus = (PaymentStatusLevel)r.readByte();
            if ((Mask & (1 << 26)) != 0) _PaymentMethod = (PaymentTypes)r.readByte();
            // A __DCType of 2 reads the payment format as a creditor key; any other value reads it
            // as a debtor key.
            if ((Mask & (1 << 1)) != 0) _PaymentFormat = Streaming.ReadKeyStr(r, __DCType() == 2 ? typeof(CreditorPaymentFormat) : typeof(DebtorPaymentFormat)); else _PaymentFormat = null;
            if ((Mask & (1 << 2)) != 0) _Payment = Streaming.ReadKeyStr(r, typeof(PaymentTerm)); else _Payment = null;

            // A VAT block exists only from version 11 on, and saveFields writes the marker byte
            // only from that version. Older streams skip this step.
            if (SavedWithVersion >= 11)
            {
                if (r.readByte() != 0)
                {
                    _VatOfCashDiscount = r.readMoney();
                    _VatAmount = r.readMoney();
                    _VatAmount2 = r.readMoney();
                    _VatAmount3 = r.readMoney();
                    _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
                    _Vat2 = Streaming.ReadKeyStr(r, typeof(GLVat));
                    _Vat3 = Streaming.ReadKeyStr(r, typeof(GLVat));
                }
            }

            // A nonzero marker means a transaction follows, read with the same version. Its
            // concrete type comes from __DCType: 1 gives DebtorTrans and 2 gives CreditorTrans.
            if (r.readByte() != 0)
            {
                switch (__DCType())
                {
                    case 1: Trans = new DebtorTrans(); break;
                    case 2: Trans = new CreditorTrans(); break;
                    default: Trans = null; break;
                }
                Trans.loadFields(r, SavedWithVersion);
            }
        }

        /// <summary>
        /// Only an assignment made while the id is zero takes effect; loadFields sets the field
        /// directly from the reader.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        /// <summary>
        /// Replaces the whole flag byte; e.g. 6 sets on hold and paid and clears send to
        /// collection.
        /// </summary>
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
    }
}
