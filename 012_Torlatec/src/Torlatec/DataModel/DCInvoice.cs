/*
 * Models an invoice header for debtor or creditor documents and stores it in a compact binary
 * stream, along with derived totals, user-defined fields and delivery-address filling. saveFields
 * and loadFields mirror each other field by field: each starts with a 64-bit presence mask,
 * sometimes followed by a 32-bit second mask, then handles only the flagged values in a fixed
 * order, so any change on one side must be made at the same position on the other. Consecutive
 * records share state through the stream's clientParm2 slot, which holds the previous invoice;
 * fields equal to it are left out, and ids are sent as differences from it. The overridable
 * __DCType picks the class id, debtor versus creditor lookups and the user-field table. User
 * fields live either as packed bytes in _CustomFields or as an unpacked TableFieldDataRow, and the
 * row is built on first access. The delivery helpers fill address and EAN fields from
 * installation, account and contact caches reached through a QueryAPI.
 */
using System;
using System.IO;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.System;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Equality and hashing rest on _RowId, and the boolean state is packed into _Flags. User
    /// fields exist in one of two forms at a time: raw bytes in _CustomFields or an unpacked row in
    /// userFields.
    /// </summary>
    public abstract class DCInvoice : TorlatecBaseEntity, TorlatecStreamableEntity, IRowId, ITableFieldData
    {
        /// <summary>
        /// Carried in the stream only as presence bit 32, with no payload, so loadFields sets it
        /// from the mask alone.
        /// </summary>
        public bool _Simulation;
        /// <summary>
        /// Written only when non-zero (presence bit 2^48); otherwise the reader resets it to 0.
        /// </summary>
        public int _Prospect;
        /// <summary>
        /// Unpacked user-field row; when non-null it takes precedence over _CustomFields in every
        /// getter, setter and in saveFields.
        /// </summary>
        TableFieldDataRow userFields;

        /// <summary>
        /// The base value 0 is returned by __DCType unless a subclass overrides it; with 0, ClassId
        /// returns 0, loadFields reads account keys as Creditor keys, and the delivery helpers look
        /// up Debtor accounts.
        /// </summary>
        const byte _DCType = 0;
        protected int _CompanyId;
        /// <summary>
        /// Row identity used by Equals, GetHashCode and the delta encoding in
        /// saveFields/loadFields.
        /// </summary>
        int _RowId;
        public string _DCAccount;
        public int _OrderNumber;
        /// <summary>
        /// Numeric invoice number; _InvoiceAN holds the full text when the number contains letters
        /// (see SetInvoice).
        /// </summary>
        public long _InvoiceNumber;
        public DateTime _Date;
        public DateTime _DueDate;
        public DateTime _GraceDate;
        public DateTime _OrderCreated;
        public DateTime _SendTime;
        public DateTime _CashDiscountDate;
        public DateTime _DeliveryDate;
        public DateTime _SendTimeOIO;
        public DateTime _SendTimeDirectDebit;
        public DateTime _CreditnoteDate;
        public int _VoidInvoice;
        public int _PackNote;
        public int _Offer;
        public int _Voucher;
        public int _JournalPostedId;
        public int _ContactRef;
        public int _DocumentRef;
        public RecurringMethod _InvoiceInterval;
        public int _DeliveryTime;
        public double _LineTotal;
        public double _Cartons;
        public double _Volume;
        public double _Weight;
        public double _NetWeight;
        public double _CostValue;
        public double _VatBase;
        public double _VatBase2;
        public double _VatBase3;
        /// <summary>
        /// Held as a plain percentage (25 means 25%), since _VatTotal divides by 100; the stream
        /// stores it scaled to an integer.
        /// </summary>
        public double _VatPct;
        public double _VatPct2;
        public double _VatPct3;
        public double _WithholdingPct;
        public double _EndDiscountPct;
        public double _NoEndDiscountAmount;
        public double _CashDiscount;
        public double _ExchangeRate;
        public Currencies _Currency;
        /// <summary>
        /// Raw byte of the VatZones enum, exposed typed through VatZoneEnum.
        /// </summary>
        public byte _VatZone;
        public string _NumberSerie;
        public string _DeliveryName;
        public string _DeliveryAddress1;
        public string _DeliveryAddress2;
        public string _DeliveryAddress3;
        public string _DeliveryZipCode;
        public string _DeliveryCity;
        public string _DeliveryPhone;
        public string _DeliveryContactEmail;
        public string _DeliveryContactPerson;
        public CountryCode _DeliveryCountry;
        public string _YourRef;
        public string _Requisition;
        public string _ContactName;
        public string _CustomsNo;
        public string _ReferenceNumber;
        public string _InvoiceAN;
        public string _OurRef;
        public string _Remark;
        public string _Payment;
        public string _Vat;
        public string _Vat2;
        public string _Vat3;
        /// <summary>
        /// Bit field behind the boolean properties below: 1 deleted, 2 cost restated, 4 prices
        /// incl. VAT, 8 round to 100, 16 attachment, 32 no item update, 64 delivery is invoice
        /// address, 128 cash payment, 256 error email, 512 error OIO, 1024 client mail.
        /// </summary>
        short _Flags;
        public string _Employee;
        public string _PrCategory;
        public string _Project;
        public string _Shipment;
        public string _DeliveryAccount;
        public string _LayoutGroup;
        public string _DeliveryTerm;
        public string _Installation;
        public string _OrderGroup;
        public string _Approver;
        public string _WorkSpace;
        public string _CompanyAddress;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public string _EAN;
        /// <summary>
        /// A one-time debtor or creditor account carried inside the invoice; saveFields writes it
        /// as a nested, self-versioned stream.
        /// </summary>
        public DCAccount _OneTimeDC;

        /// <summary>
        /// A null master is ignored. Otherwise the company id is taken from the master, and the
        /// account key is copied only when the master is a DCAccount.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity == null) return;
            _CompanyId = MasterEntity.CompanyId;
            var ClientMaster = MasterEntity as DCAccount;
            if (ClientMaster != null)
                _DCAccount = ClientMaster._Account;
        }
        /// <summary>
        /// Returns DCInvoice even for subclasses unless they override it.
        /// </summary>
        public virtual System.Type BaseEntityType() { return typeof(DCInvoice); }
        public VatZones VatZoneEnum { get { return (VatZones)_VatZone;}  }

        /// <summary>
        /// Overridden by concrete invoice kinds; drives ClassId, user-field table lookup and the
        /// debtor/creditor choice in loading and delivery lookup.
        /// </summary>
        public virtual byte __DCType() { return _DCType; }
        /// <summary>
        /// Read-only flags can be changed only through SetFlags or by loading from a stream.
        /// </summary>
        public bool _Deleted { get { return (_Flags & 1) != 0; } }
        public bool _CostRestated { get { return (_Flags & 2) != 0; } }
        /// <summary>
        /// Setters clear the bit and then OR it back in; with _Flags = 5, setting false gives (5
        /// &amp; ~4) | 0 = 1, and setting true again gives 5.
        /// </summary>
        public bool _PricesInclVat { get { return (_Flags & 4) != 0; } set { _Flags = (short)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool _RoundTo100 { get { return (_Flags & 8) != 0; } }
        public bool _Attachment { get { return (_Flags & 16) != 0; } }
        public bool _NoItemUpdate { get { return (_Flags & 32) != 0; } }
        public bool _DeliveryIsInvoiceAddress { get { return (_Flags & 64) != 0; } set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); } }
        public bool _CashPayment { get { return (_Flags & 128) != 0; } set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); } }
        public bool _ErrorEmail { get { return (_Flags & 256) != 0; } set { _Flags = (short)((_Flags & ~256) | (value ? 256 : 0)); } }
        public bool _ErrorOIO { get { return (_Flags & 512) != 0; } set { _Flags = (short)((_Flags & ~512) | (value ? 512 : 0)); } }
        public bool _ClientMail { get { return (_Flags & 1024) != 0; } }

        /// <summary>
        /// When either side has a non-zero _RowId, equality is row-id equality; when both ids are 0
        /// it falls back to reference identity. A null or non-DCInvoice argument reaches the final
        /// reference check and yields false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var e = obj as DCInvoice;
            if (e != null)
            {
                if (e._RowId != 0 || _RowId != 0) // if both are 0, we have to do reference-comparison, because we only use RowId to compare Database rows
                    return _RowId == e._RowId;
            }
            return (object)this == (object)e;
        }

        /// <summary>
        /// Consistent with Equals: objects equal by row id share the id as hash, and unsaved rows
        /// (id 0) all hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Maps a client API version to the stream format version to write; for example API 87
        /// gives 14, API 85 gives 12, and anything below 81 gives 11.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 90) return 16;
            if (ClientAPIVersion >= 88) return 15;
            if (ClientAPIVersion >= 87) return 14;
            if (ClientAPIVersion >= 86) return 13;
            if (ClientAPIVersion >= 81) return 12;
            return 11;
        }

        /// <summary>
        /// Type codes 1 and 8 map to 77, 2 and 9 map to 78, 12 maps to 79, and any other code,
        /// including the base 0, yields 0.
        /// </summary>
        public int ClassId()
        {
            switch (__DCType())
            {
                case 1: case 8: return 77;
                case 2: case 9: return 78;
                case 12: return 79;
            }
            return 0;
        }

        /// <summary>
        /// Writes the invoice in the format that loadFields reads back. It has side effects: it may
        /// fill _InvoiceNumber from _InvoiceAN, it takes _CompanyId from the writer, and for
        /// version 12 and up it leaves this object in w.clientParm2 as the delta base for the next
        /// record.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // bitset marks which optional values follow and uses single powers of two up to 2^59.
            // bitset2 holds newer fields and is written only when non-zero, which bit 2^59 of
            // bitset announces.
            long bitset = 0;
            int bitset2 = 0;
            // The previously written invoice in this stream, or null for the first record or when
            // the writer holds something else.
            var serverParent = w.clientParm2 as DCInvoice;

            // These bits depend only on this record's own values: zero, null or
            // DateTime.MinValue-like values are omitted and the reader resets them to defaults.
            if (_OrderNumber != 0) bitset |= 1L;
            if ((int)_VoidInvoice != 0) bitset |= 2L;
            if (_Remark != null) bitset |= 16L;
            if (_Simulation) bitset |= 32L;
            if (_Requisition != null) bitset |= 64L;
            if (Util.HasValue(_DeliveryDate)) bitset |= 128L;
            if (_VatBase != 0d) bitset |= 32768L;
            if ((double)_VatBase2 != 0.0) bitset |= 65536L;
            if ((double)_VatBase3 != 0.0) bitset |= 131072L;
            if ((double)_CashDiscount != 0.0) bitset |= 4194304L;
            if (Util.HasValue(_SendTime)) bitset |= 8388608L;
            if ((double)_Cartons != 0.0) bitset |= 16777216L;
            if (Util.HasValue(_OrderCreated)) bitset |= 35184372088832L;
            if ((double)_NoEndDiscountAmount != 0.0) bitset |= 70368744177664L;
            if (_Prospect != 0) bitset |= 281474976710656L;
            if (_CustomsNo != null) bitset |= 562949953421312L;
            if ((int)_PackNote != 0) bitset |= 1125899906842624L;
            if (_ReferenceNumber != null) bitset |= 2251799813685248L;
            if ((double)_Volume != 0.0) bitset |= 9007199254740992L;
            if ((double)_Weight != 0.0) bitset |= 18014398509481984L;
            if (_CreditnoteDate != DateTime.MinValue) bitset2 |= 8192;
            if (_GraceDate != DateTime.MinValue) bitset2 |= 2048;
            if ((int)_InvoiceInterval != 0) bitset2 |= 4096;
            if ((int)_DeliveryTime != 0) bitset2 |= 16384;
            // Side effect before writing: an invoice with only alphanumeric text gets its numeric
            // part stored in _InvoiceNumber, so the number written below is not 0.
            if (_InvoiceAN != null)
            {
                bitset |= 144115188075855872L;
                if (_InvoiceNumber == 0 && _InvoiceAN.Length > 0)
                    _InvoiceNumber = NumberConvert.GetOnlyNumbers(_InvoiceAN);
            }

            // Delta mode: a field's bit is set only when it differs from the previous record. When
            // the bit is clear, loadFields copies the value from its own previous record, which
            // must be the same object sequence.
            if (serverParent != null)
            {
                if (_YourRef != serverParent._YourRef) bitset |= 4L;
                if (_OurRef != serverParent._OurRef) bitset |= 8L;
                if (_DeliveryAddress1 != serverParent._DeliveryAddress1) bitset |= 256L;
                if (_DeliveryAddress2 != serverParent._DeliveryAddress2) bitset |= 512L;
                if (_DeliveryAddress3 != serverParent._DeliveryAddress3) bitset |= 1024L;
                if (_VatZone != serverParent._VatZone) bitset |= 2048L;
                if (_DCAccount != serverParent._DCAccount) bitset |= 4096L;
                if (_DeliveryCountry != serverParent._DeliveryCountry) bitset |= 8192L;
                if (_Currency != serverParent._Currency) bitset |= 16384L;
                if (_VatPct != serverParent._VatPct) bitset |= 262144L;
                if (_VatPct2 != serverParent._VatPct2) bitset |= 524288L;
                if (_VatPct3 != serverParent._VatPct3) bitset |= 1048576L;
                if (_EndDiscountPct != serverParent._EndDiscountPct) bitset |= 2097152L;
                if (_LayoutGroup != serverParent._LayoutGroup) bitset |= 33554432L;
                if (_DeliveryAccount != serverParent._DeliveryAccount) bitset |= 67108864L;
                if (_Vat != serverParent._Vat) bitset |= 134217728L;
                if (_Vat2 != serverParent._Vat2) bitset |= 268435456L;
                if (_Vat3 != serverParent._Vat3) bitset |= 536870912L;
                if (_Dim1 != serverParent._Dim1) bitset |= 1073741824L;
                if (_Dim2 != serverParent._Dim2) bitset |= 2147483648L;
                if (_Dim3 != serverParent._Dim3) bitset |= 4294967296L;
                if (_Dim4 != serverParent._Dim4) bitset |= 8589934592L;
                if (_Dim5 != serverParent._Dim5) bitset |= 17179869184L;
                if (_Employee != serverParent._Employee) bitset |= 34359738368L;
                if (_Project != serverParent._Project) bitset |= 68719476736L;
                if (_PrCategory != serverParent._PrCategory) bitset |= 137438953472L;
                if (_Shipment != serverParent._Shipment) bitset |= 274877906944L;
                if (_WithholdingPct != serverParent._WithholdingPct) bitset |= 549755813888L;
                if (_DeliveryName != serverParent._DeliveryName) bitset |= 1099511627776L;
                if (_DeliveryZipCode != serverParent._DeliveryZipCode) bitset |= 2199023255552L;
                if (_DeliveryCity != serverParent._DeliveryCity) bitset |= 4398046511104L;
                if (_ContactRef != serverParent._ContactRef) bitset |= 8796093022208L;
                if (_DeliveryTerm != serverParent._DeliveryTerm) bitset |= 17592186044416L;
                if (_Installation != serverParent._Installation) bitset |= 140737488355328L;
                if (_OrderGroup != serverParent._OrderGroup) bitset |= 4503599627370496L;
                if (_Payment != serverParent._Payment) bitset |= 36028797018963968L;
                if (_NumberSerie != serverParent._NumberSerie) bitset |= 72057594037927936L;
                if (_Approver != serverParent._Approver) bitset |= 288230376151711744L;
                if (_WorkSpace != serverParent._WorkSpace) bitset2 |= 4;
                if (_DeliveryContactPerson != serverParent._DeliveryContactPerson) bitset2 |= 8;
                if (_DeliveryPhone != serverParent._DeliveryPhone) bitset2 |= 16;
                if (_DeliveryContactEmail != serverParent._DeliveryContactEmail) bitset2 |= 32;
                if (_CompanyAddress != serverParent._CompanyAddress) bitset2 |= 256;
            }
            else
            {
                // Sets bits 2^56 (_NumberSerie), 2^55 (_Payment) and 2^12 (_DCAccount) together,
                // so these three keys are written unconditionally for a record with no parent;
                // loadFields forces the same mask for streams older than version 12.
                bitset |= 108086391056896000;
                // Without a parent, the reader's fallback is a freshly constructed instance, so
                // omitting null or zero values here reproduces them exactly.
                if (_YourRef != null) bitset |= 4L;
                if (_OurRef != null) bitset |= 8L;
                if (_DeliveryAddress1 != null) bitset |= 256L;
                if (_DeliveryAddress2 != null) bitset |= 512L;
                if (_DeliveryAddress3 != null) bitset |= 1024L;
                if (_VatZone != 0) bitset |= 2048L;
                if ((byte)_DeliveryCountry != 0) bitset |= 8192L;
                if ((byte)_Currency != 0) bitset |= 16384L;
                if (_VatPct != 0d) bitset |= 262144L;
                if (_VatPct2 != 0d) bitset |= 524288L;
                if (_VatPct3 != 0d) bitset |= 1048576L;
                if (_EndDiscountPct != 0d) bitset |= 2097152L;
                if (_LayoutGroup != null) bitset |= 33554432L;
                if (_DeliveryAccount != null) bitset |= 67108864L;
                if (_Vat != null) bitset |= 134217728L;
                if (_Vat2 != null) bitset |= 268435456L;
                if (_Vat3 != null) bitset |= 536870912L;
                if (_Dim1 != null) bitset |= 1073741824L;
                if (_Dim2 != null) bitset |= 2147483648L;
                if (_Dim3 != null) bitset |= 4294967296L;
                if (_Dim4 != null) bitset |= 8589934592L;
                if (_Dim5 != null) bitset |= 17179869184L;
                if (_Employee != null) bitset |= 34359738368L;
                if (_Project != null) bitset |= 68719476736L;
                if (_PrCategory != null) bitset |= 137438953472L;
                if (_Shipment != null) bitset |= 274877906944L;
                if (_WithholdingPct != 0d) bitset |= 549755813888L;
                if (_DeliveryName != null) bitset |= 1099511627776L;
                if (_DeliveryZipCode != null) bitset |= 2199023255552L;
                if (_DeliveryCity != null) bitset |= 4398046511104L;
                if (_ContactRef != 0) bitset |= 8796093022208L;
                if (_DeliveryTerm != null) bitset |= 17592186044416L;
                if (_Installation != null) bitset |= 140737488355328L;
                if (_OrderGroup != null) bitset |= 4503599627370496L;
                if (_Approver != null) bitset |= 288230376151711744L;
                if (_WorkSpace != null) bitset2 |= 4;
                if (_DeliveryContactPerson != null) bitset2 |= 8;
                if (_DeliveryPhone != null) bitset2 |= 16;
                if (_DeliveryContactEmail != null) bitset2 |= 32;
                if (_CompanyAddress != null) bitset2 |= 256;
            }

            // Fields added in format 13; older readers would misalign if these bits were set, so
            // they stay clear for lower versions.
            if (SaveVersion >= 13)
            {
                if ((int)_Offer != 0) bitset2 |= 1;
                // The OIO send time is also gated on version 14, so a version 13 stream never
                // carries it.
                if (Util.HasValue(_SendTimeOIO) && SaveVersion >= 14)  bitset2 |= 2;
                if (Util.HasValue(_SendTimeDirectDebit)) bitset2 |= 64;
                if ((int)_DocumentRef != 0) bitset2 |= 128;
                if ((double)_NetWeight != 0.0) bitset2 |= 512;
                if (_OneTimeDC != null) bitset2 |= 1024;
            }
            // Bit 2^59 tells the reader that a second mask follows the first.
            if (bitset2 != 0) bitset |= 576460752303423488L;

            // Masks come first, then the always-present ids, then the optional values, all in the
            // fixed order mirrored by loadFields.
            w.writeNum(bitset);
            if (bitset2 != 0)
                w.writeNum(bitset2);

            // Ids are written as differences from the previous record to keep the numbers small;
            // for example row 1001 after row 1000 is written as 1. These four values are written
            // even when zero.
            if (serverParent != null)
            {
                w.writeNum(_RowId - serverParent._RowId);
                w.writeNum(_InvoiceNumber - serverParent._InvoiceNumber);
                if ((bitset & 1) != 0)
                    w.writeNum((int)_OrderNumber - serverParent._OrderNumber);
                w.writeNum(_Voucher - serverParent._Voucher);
                w.writeNum(_JournalPostedId - serverParent._JournalPostedId);
            }
            else
            {
                w.writeNum(_RowId);
                w.writeNum(_InvoiceNumber);
                if ((bitset & 1) != 0)
                    w.writeNum((int)_OrderNumber);
                w.writeNum(_Voucher);
                w.writeNum(_JournalPostedId);
            }

            // From here on every write must match a read at the same position in loadFields;
            // reordering either side corrupts every later field.
            Streaming.writeSmallDate(_Date, w);
            if ((bitset & 2) != 0) w.writeNum((int)_VoidInvoice);
            if ((bitset & 4) != 0) w.write(_YourRef);
            if ((bitset & 8) != 0) w.write(_OurRef);
            if ((bitset & 16) != 0) w.write(_Remark);
            if ((bitset & 64) != 0) w.write(_Requisition);
            if ((bitset & 128) != 0) Streaming.writeSmallDate(_DeliveryDate, w);
            if ((bitset & 35184372088832) != 0) Streaming.writeSmallDate(_OrderCreated, w);
            if ((bitset & 256) != 0) w.write(_DeliveryAddress1);
            if ((bitset & 512) != 0) w.write(_DeliveryAddress2);
            if ((bitset & 1024) != 0) w.write(_DeliveryAddress3);
            if ((bitset & 1099511627776) != 0) w.write(_DeliveryName);
            if ((bitset & 2199023255552) != 0) w.write(_DeliveryZipCode);
            if ((bitset & 4398046511104) != 0) w.write(_DeliveryCity);
            if ((bitset2 & 8) != 0) w.write(_DeliveryContactPerson);
            if ((bitset2 & 16) != 0) w.write(_DeliveryPhone);
            if ((bitset2 & 32) != 0) w.write(_DeliveryContactEmail);
            // These use writeNotNullStr, and their presence bits are set only when the value is
            // non-null.
            if ((bitset & 562949953421312) != 0) w.writeNotNullStr(_CustomsNo);
            if ((bitset & 1125899906842624) != 0) w.writeNum((int)_PackNote);
            if ((bitset & 2251799813685248) != 0) w.writeNotNullStr(_ReferenceNumber);
            if ((bitset & 144115188075855872) != 0) w.writeNotNullStr(_InvoiceAN);
            if ((bitset2 & 1) != 0) w.writeNum((int)_Offer);
            if ((bitset2 & 2) != 0) Streaming.writeSmallDate(_SendTimeOIO, w);
            if ((bitset2 & 64) != 0) Streaming.writeSmallDate(_SendTimeDirectDebit, w);
            if ((bitset2 & 128) != 0) w.writeNum((int)_DocumentRef);
            if ((bitset & 281474976710656) != 0) w.writeNum((int)_Prospect);
            // Formats before 14 carry only the low byte of _Flags, so bits 256, 512 and 1024
            // (error email, error OIO, client mail) are not kept in those streams.
            if (SaveVersion >= 14)
                w.writeNum(_Flags);
            else
                w.writeByte((byte)_Flags);

            // The zone and currency are written only when they differ from the previous record, or
            // are non-zero without one; otherwise the reader inherits them.
            if ((bitset & 2048) != 0) w.writeByte(_VatZone);
            if ((bitset & 16384) != 0) w.writeByte((byte)_Currency);
            // The line total and cost value are written for every record.
            Streaming.writeMoney(_LineTotal, w);
            Streaming.writeMoney(_CostValue, w);
            if ((bitset & 32768) != 0) Streaming.writeMoney(_VatBase, w);
            if ((bitset & 65536) != 0) Streaming.writeMoney(_VatBase2, w);
            if ((bitset & 131072) != 0) Streaming.writeMoney(_VatBase3, w);
            if ((bitset & 70368744177664) != 0) Streaming.writeMoney(_NoEndDiscountAmount, w);
            // VAT percentages are stored as integers scaled by 400, giving quarter-of-a-hundredth
            // precision; for example 25% is stored as 10000 and 12.5% as 5000. Older versions
            // are scaled by 200 (version 15) or 100 (before that) to match their readers.
            double vatMult = SaveVersion >= 16 ? 400.0 : (SaveVersion >= 15 ? 200.0 : 100.0);
            if ((bitset & 262144) != 0) w.writeNum(NumberConvert.ToLong(_VatPct * vatMult));
            if ((bitset & 524288) != 0) w.writeNum(NumberConvert.ToLong(_VatPct2 * vatMult));
            if ((bitset & 1048576) != 0) w.writeNum(NumberConvert.ToLong(_VatPct3 * vatMult));
            // The end-discount percent goes through the money encoding rather than the VAT scaling
            // above; loadFields reads it with readMoney16Null.
            if ((bitset & 2097152) != 0) Streaming.writeMoney(_EndDiscountPct, w);
            if ((bitset & 4194304) != 0) Streaming.writeMoney(_CashDiscount, w);
            // The due date is written for every record, even when unset.
            Streaming.writeSmallDate(_DueDate, w);
            if ((bitset & 8388608) != 0) Streaming.writeSmallDate(_SendTime, w);
            if ((bitset & 16777216) != 0) Streaming.writeMoney(_Cartons, w);
            if ((bitset & 9007199254740992) != 0) Streaming.writeMoney(_Volume, w);
            // Shares bit 2^22 with _CashDiscount: the cash-discount date is written exactly when
            // the cash discount is non-zero, whatever its own value.
            if ((bitset & 4194304) != 0) Streaming.writeSmallDate(_CashDiscountDate, w);
            // The country code is sent as its byte value.
            if ((bitset & 8192) != 0) w.write((byte)_DeliveryCountry);
            if ((bitset & 4096) != 0) w.write(_DCAccount);
            if ((bitset & 67108864) != 0) w.write(_DeliveryAccount);
            if ((bitset & 134217728) != 0) w.write(_Vat);
            if ((bitset & 268435456) != 0) w.write(_Vat2);
            if ((bitset & 536870912) != 0) w.write(_Vat3);
            if ((bitset & 72057594037927936) != 0) w.write(_NumberSerie);
            if ((bitset & 36028797018963968) != 0) w.write(_Payment);
            if ((bitset & 1073741824) != 0) w.write(_Dim1);
            if ((bitset & 2147483648) != 0) w.write(_Dim2);
            if ((bitset & 4294967296) != 0) w.write(_Dim3);
            if ((bitset & 8589934592) != 0) w.write(_Dim4);
            if ((bitset & 17179869184) != 0) w.write(_Dim5);
            if ((bitset & 34359738368) != 0) w.write(_Employee);
            if ((bitset & 288230376151711744) != 0) w.write(_Approver);
            if ((bitset & 68719476736) != 0) w.write(_Project);
            if ((bitset & 137438953472) != 0) w.write(_PrCategory);
            if ((bitset & 274877906944) != 0) w.write(_Shipment);
            if ((bitset & 17592186044416) != 0) w.write(_DeliveryTerm);
            if ((bitset & 140737488355328) != 0) w.write(_Installation);
            if ((bitset2 & 4) != 0) w.write(_WorkSpace);
            if ((bitset2 & 256) != 0) w.write(_CompanyAddress);
            // No mask bit: the rate is written only for a non-zero currency. Both sides agree
            // because the reader has already set _Currency, from the stream or from the parent,
            // before this point.
            if ((byte)_Currency > 0) w.write((float)_ExchangeRate);
            if ((bitset & 33554432) != 0) w.write(_LayoutGroup);
            if ((bitset & 4503599627370496) != 0) w.write(_OrderGroup);
            // The contact id and contact name travel together under one bit, so both are inherited
            // from the previous record when the id matches.
            if ((bitset & 8796093022208) != 0) { w.writeNum(_ContactRef); w.write(_ContactName); }
            // Weights are sent as integer thousandths, with 0.1 added before truncation so that
            // binary error cannot drop a unit; for example 2.5 gives 2500.1, written as 2500 and
            // read back as 2.5.
            if ((bitset & 18014398509481984) != 0) w.writeNum((long)(_Weight * 1000.0 + 0.1));
            if ((bitset2 & 512) != 0) w.writeNum((long)(_NetWeight * 1000.0 + 0.1));
            // The one-time account is serialized into its own buffer, prefixed with its class id
            // and format version, and then embedded as a byte block so the reader can parse it
            // separately.
            if ((bitset2 & 1024) != 0)
            {
                var w1 = StreamingManagerReuse.Create(_CompanyId);
                w1.writeNum(_OneTimeDC.ClassId());
                // The nested format version comes from the account's own Version mapping for API
                // level 94, not from SaveVersion.
                int ver = _OneTimeDC.Version(94);
                w1.writeNum(ver);
                _OneTimeDC.saveFields(w1, ver);
                Streaming.writeBytes(w1.ToByteArrayAndExit(0), w);
            }
            if ((bitset2 & 2048) != 0) Streaming.writeSmallDate(_GraceDate, w);
            if ((bitset2 & 4096) != 0) w.writeByte((byte)_InvoiceInterval);
            // The delivery time is squeezed into one byte by InvPurchaseAccount.SetDeliveryTime;
            // loadFields reverses this with GetDeliveryTime.
            if ((bitset2 & 16384) != 0) w.writeByte(InvPurchaseAccount.SetDeliveryTime(_DeliveryTime));
            if ((bitset2 & 8192) != 0) Streaming.writeSmallDate(_CreditnoteDate, w);
            if ((bitset & 549755813888) != 0) Streaming.writeMoney(_WithholdingPct, w);
            // Must precede the next line, because UserFieldDef looks up the field layout by
            // _CompanyId.
            _CompanyId = w.CompanyId;
            // Custom fields are always the last block. An unpacked row is re-packed against the
            // current field definitions; otherwise the raw bytes are passed through.
            Streaming.writeBytes(userFields != null ? userFields.PackFields(UserFieldDef()) : _CustomFields, w);
            // Only format 12 and up chain records; for older formats the writer keeps its earlier
            // parent, matching the reader's behaviour.
            if (SaveVersion >= 12)
                w.clientParm2 = this;
        }

        /// <summary>
        /// Reads a record written by saveFields with the given format version, restoring
        /// delta-encoded ids and inherited fields from the stream's previous invoice.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 11 through 16 are understood; anything else goes to
            // VersionException.Exit.
            if (SavedWithVersion < 11 || SavedWithVersion > 16)
                VersionException.Exit(this, SavedWithVersion);

            long bitset;
            int bitset2;
            // With no previous invoice, a new default instance of the same concrete type acts as
            // the base, so deltas add to 0 and inherited fields become null or 0. Subclasses
            // therefore need a public parameterless constructor.
            var serverParent = r.clientParm2 as DCInvoice ?? (DCInvoice) System.Activator.CreateInstance(this.GetType());
                
            bitset = r.readNum();
            // Format 11 writers did not set these three key bits, yet wrote the keys, so the
            // reader forces them on.
            if (SavedWithVersion < 12)
                bitset |= 108086391056896000;
            if ((bitset & 576460752303423488) != 0)
                bitset2 = (int)r.readNum();
            else
                bitset2 = 0;

            // Optional fields with no parent fallback are cleared first, because an absent bit
            // means "default", and a reused object would otherwise keep values from an earlier
            // load.
            _OrderNumber = 0;
            _VoidInvoice = 0;
            _Remark = null;
            _Requisition = null;
            _CustomsNo = null;
            _InvoiceAN = null;
            _Prospect = 0;
            _Offer = 0;
            _VatBase = 0.0;
            _VatBase2 = 0.0;
            _VatBase3 = 0.0;
            _Cartons = 0.0;
            _Volume = 0.0;
            _Weight = 0.0;
            _CashDiscount = 0.0;
            _DeliveryDate = DateTime.MinValue;
            _OrderCreated = DateTime.MinValue;
            _DueDate = DateTime.MinValue;
            _SendTime = DateTime.MinValue;
            _SendTimeOIO = DateTime.MinValue;
            _SendTimeDirectDebit = DateTime.MinValue;
            _PackNote = 0;
            _ReferenceNumber = null;
            _DocumentRef = 0;
            _NoEndDiscountAmount = 0.0;
            _NetWeight = 0.0;
            _CashDiscountDate = DateTime.MinValue;
            _GraceDate = DateTime.MinValue;
            _CreditnoteDate = DateTime.MinValue;
            _InvoiceInterval = 0;
            _DeliveryTime = 0;

            _Simulation = (bitset & 32) != 0;
            _CompanyId = r.CompanyId;
            // Each id is the stored difference plus the base's id; for example 1 read after row
            // 1000 gives 1001.
            _RowId = (int)r.readNum() + serverParent._RowId;
            _InvoiceNumber = r.readNum() + serverParent._InvoiceNumber;
            if ((bitset & 1) != 0)
                _OrderNumber = (int)r.readNum() + serverParent._OrderNumber;
            _Voucher = (int)r.readNum() + serverParent._Voucher;
            _JournalPostedId = (int)r.readNum() + serverParent._JournalPostedId;
            _Date = Streaming.readSmallDate(r);
            // The void invoice and document reference are read with readNum32Null, although the
            // writer uses writeNum for them.
            if ((bitset & 2) != 0) _VoidInvoice = Streaming.readNum32Null(r);
            if ((bitset & 4) != 0) _YourRef = r.readString(); else _YourRef = serverParent._YourRef;
            if ((bitset & 8) != 0) _OurRef = r.readString(); else _OurRef = serverParent._OurRef;
            if ((bitset & 16) != 0) _Remark = r.readString();
            if ((bitset & 64) != 0) _Requisition = r.readString();
            if ((bitset & 128) != 0) _DeliveryDate = Streaming.readSmallDateNull(r);
            if ((bitset & 35184372088832) != 0) _OrderCreated = Streaming.readSmallDateNull(r);
            if ((bitset & 256) != 0) _DeliveryAddress1 = r.readString(); else _DeliveryAddress1 = serverParent._DeliveryAddress1;
            if ((bitset & 512) != 0) _DeliveryAddress2 = r.readString(); else _DeliveryAddress2 = serverParent._DeliveryAddress2;
            if ((bitset & 1024) != 0) _DeliveryAddress3 = r.readString(); else _DeliveryAddress3 = serverParent._DeliveryAddress3;
            if ((bitset & 1099511627776) != 0) _DeliveryName = r.readString(); else _DeliveryName = serverParent._DeliveryName;
            if ((bitset & 2199023255552) != 0) _DeliveryZipCode = r.readString(); else _DeliveryZipCode = serverParent._DeliveryZipCode;
            if ((bitset & 4398046511104) != 0) _DeliveryCity = r.readString(); else _DeliveryCity = serverParent._DeliveryCity;
            if ((bitset2 & 8) != 0) _DeliveryContactPerson = r.readString(); else _DeliveryContactPerson = serverParent._DeliveryContactPerson;
            if ((bitset2 & 16) != 0) _DeliveryPhone = r.readString(); else _DeliveryPhone = serverParent._DeliveryPhone;
            if ((bitset2 & 32) != 0) _DeliveryContactEmail = r.readString(); else _DeliveryContactEmail = serverParent._DeliveryContactEmail;
            if ((bitset & 562949953421312) != 0) _CustomsNo = r.readString();
            if ((bitset & 1125899906842624) != 0) _PackNote = (int)r.readNum();
            if ((bitset & 2251799813685248) != 0) _ReferenceNumber = r.readString();
            if ((bitset & 144115188075855872) != 0) _InvoiceAN = r.readString();
            if ((bitset2 & 1) != 0) _Offer = (int)r.readNum();
            if ((bitset2 & 2) != 0) _SendTimeOIO = Streaming.readSmallDateNull(r);
            if ((bitset2 & 64) != 0) _SendTimeDirectDebit = Streaming.readSmallDateNull(r);
            if ((bitset2 & 128) != 0) _DocumentRef = Streaming.readNum32Null(r);
            if ((bitset & 281474976710656) != 0) _Prospect = (int)r.readNum();
            // Must mirror the writer: a full short from format 14, a single byte before that,
            // which leaves the upper flag bits cleared.
            if (SavedWithVersion >= 14)
                _Flags = (short)r.readNum();
            else
                _Flags = r.readByte();

            // The currency must be settled here, before the exchange-rate read further down, which
            // depends on it.
            if ((bitset & 2048) != 0) _VatZone = r.readByte(); else _VatZone = serverParent._VatZone;
            if ((bitset & 16384) != 0) _Currency = (Currencies)r.readByte(); else _Currency = serverParent._Currency;
            _LineTotal = Streaming.readMoney(r);
            _CostValue = Streaming.readMoney(r);
            if ((bitset & 32768) != 0) _VatBase = Streaming.readMoney(r);
            if ((bitset & 65536) != 0) _VatBase2 = Streaming.readMoneyNull(r);
            if ((bitset & 131072) != 0) _VatBase3 = Streaming.readMoneyNull(r);
            if ((bitset & 70368744177664) != 0) _NoEndDiscountAmount = Streaming.readMoney32Null(r);
            // Inverts the writer's scaling; for example a stored 10000 in format 16 gives 25, and
            // the same percentage in format 14 would have been stored as 2500 and divided by 100.
            if (SavedWithVersion >= 16)
            {
                if ((bitset & 262144) != 0) _VatPct = (double)r.readNum() / 400.0; else _VatPct = serverParent._VatPct;
                if ((bitset & 524288) != 0) _VatPct2 = (double)r.readNum() / 400.0; else _VatPct2 = serverParent._VatPct2;
                if ((bitset & 1048576) != 0) _VatPct3 = (double)r.readNum() / 400.0; else _VatPct3 = serverParent._VatPct3;
            }
            else
            {
                double mult = SavedWithVersion >= 15 ? 200d : 100d;
                if ((bitset & 262144) != 0) _VatPct = (double)r.readNum() / mult; else _VatPct = serverParent._VatPct;
                if ((bitset & 524288) != 0) _VatPct2 = (double)r.readNum() / mult; else _VatPct2 = serverParent._VatPct2;
                if ((bitset & 1048576) != 0) _VatPct3 = (double)r.readNum() / mult; else _VatPct3 = serverParent._VatPct3;
            }
            if ((bitset & 2097152) != 0) _EndDiscountPct = Streaming.readMoney16Null(r); else _EndDiscountPct = serverParent._EndDiscountPct;
            if ((bitset & 4194304) != 0) _CashDiscount = Streaming.readMoney16Null(r);
            _DueDate = Streaming.readSmallDate(r);
            if ((bitset & 8388608) != 0) _SendTime = Streaming.readSmallDateNull(r);
            if ((bitset & 16777216) != 0) _Cartons = Streaming.readMoney32Null(r);
            if ((bitset & 9007199254740992) != 0) _Volume = Streaming.readMoneyNull(r);
            // Type codes 1 and 8 count as debtor; every other code reads account, layout-group and
            // order-group keys as creditor types.
            var dctype = this.__DCType();
            var isDebtor = dctype == 1 || dctype == 8;
            // Read under the same bit as _CashDiscount, matching the writer.
            if ((bitset & 4194304) != 0) _CashDiscountDate = Streaming.readSmallDate(r);
            if ((bitset & 8192) != 0) _DeliveryCountry = (CountryCode)r.readByte(); else _DeliveryCountry = serverParent._DeliveryCountry;
            // Keys are read through ReadKeyStr with the entity type they refer to; when the bit is
            // clear the value is inherited from the previous record.
            if ((bitset & 4096) != 0) _DCAccount = Streaming.ReadKeyStr(r, isDebtor ? typeof(Debtor) : typeof(Creditor)); else _DCAccount = serverParent._DCAccount;
            if ((bitset & 67108864) != 0) _DeliveryAccount = Streaming.ReadKeyStr(r, isDebtor ? typeof(Debtor) : typeof(Creditor)); else _DeliveryAccount = serverParent._DeliveryAccount;
            if ((bitset & 134217728) != 0) _Vat = Streaming.ReadKeyStr(r, typeof(GLVat)); else _Vat = serverParent._Vat;
            if ((bitset & 268435456) != 0) _Vat2 = Streaming.ReadKeyStr(r, typeof(GLVat)); else _Vat2 = serverParent._Vat2;
            if ((bitset & 536870912) != 0) _Vat3 = Streaming.ReadKeyStr(r, typeof(GLVat)); else _Vat3 = serverParent._Vat3;
            if ((bitset & 72057594037927936) != 0) _NumberSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie)); else _NumberSerie = serverParent._NumberSerie;
            if ((bitset & 36028797018963968) != 0) _Payment = Streaming.ReadKeyStr(r, typeof(PaymentTerm)); else _Payment = serverParent._Payment;
            if ((bitset & 1073741824) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); else _Dim1 = serverParent._Dim1;
            if ((bitset & 2147483648) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); else _Dim2 = serverParent._Dim2;
            if ((bitset & 4294967296) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); else _Dim3 = serverParent._Dim3;
            if ((bitset & 8589934592) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); else _Dim4 = serverParent._Dim4;
            if ((bitset & 17179869184) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); else _Dim5 = serverParent._Dim5;
            if ((bitset & 34359738368) != 0) _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); else _Employee = serverParent._Employee;
            if ((bitset & 288230376151711744) != 0) _Approver = Streaming.ReadKeyStr(r, typeof(Employee)); else _Approver = serverParent._Approver;
            if ((bitset & 68719476736) != 0) _Project = Streaming.ReadKeyStr(r, typeof(Project)); else _Project = serverParent._Project;
            if ((bitset & 137438953472) != 0) _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); else _PrCategory = serverParent._PrCategory;
            if ((bitset & 274877906944) != 0) _Shipment = Streaming.ReadKeyStr(r, typeof(ShipmentType)); else _Shipment = serverParent._Shipment;
            if ((bitset & 17592186044416) != 0) _DeliveryTerm = Streaming.ReadKeyStr(r, typeof(DeliveryTerm)); else _DeliveryTerm = serverParent._DeliveryTerm;
            if ((bitset & 140737488355328) != 0) _Installation = Streaming.ReadKeyStr(r, typeof(WorkInstallation)); else _Installation = serverParent._Installation;
            if ((bitset2 & 4) != 0) _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace)); else _WorkSpace = serverParent._WorkSpace;
            if ((bitset2 & 256) != 0) _CompanyAddress = Streaming.ReadKeyStr(r, typeof(CompanyAddress)); else _CompanyAddress = serverParent._CompanyAddress;
            // No mask bit: present exactly when the currency set above is non-zero, as in
            // saveFields.
            if ((byte)_Currency > 0) _ExchangeRate = NumberConvert.ToDouble(r.readSingle());
            if ((bitset & 33554432) != 0) _LayoutGroup = Streaming.ReadKeyStr(r, isDebtor ? typeof(DebtorLayoutGroup) : typeof(CreditorLayoutGroup)); else _LayoutGroup = serverParent._LayoutGroup;
            if ((bitset & 4503599627370496) != 0) _OrderGroup = Streaming.ReadKeyStr(r, isDebtor ? typeof(DebtorOrderGroup) : typeof(CreditorOrderGroup)); else _OrderGroup = serverParent._OrderGroup;
            // Contact id and name are read or inherited as a pair.
            if ((bitset & 8796093022208) != 0) { _ContactRef = (int)r.readNum(); _ContactName = r.readString(); } else { _ContactRef = serverParent._ContactRef; _ContactName = serverParent._ContactName; }
            // Converts integer thousandths back; for example 2500 gives 2.5.
            if ((bitset & 18014398509481984) != 0) _Weight = r.readNum() / 1000.0;
            if ((bitset2 & 512) != 0) _NetWeight = r.readNum() / 1000.0;
            // The nested account block is parsed by its own reader, which gets the outer API
            // version and company so the account's own loader can resolve its fields.
            if ((bitset2 & 1024) != 0)
            {
                var r1 = StreamingManager.readCustomReader(r);
                r1.ClientAPIVersion = r.ClientAPIVersion;
                r1._CompanyId = this._CompanyId;
                // An existing one-time account object is reused and filled in place. Type codes 2
                // and 9 get a CreditorClient; every other code gets a DebtorClient.
                if (_OneTimeDC == null)
                    _OneTimeDC = (__DCType() != 2 && __DCType() != 9) ? (DCAccount) new Torlatec.ClientTools.DataModel.DebtorClient() : (DCAccount) new Torlatec.ClientTools.DataModel.CreditorClient();
                // Any exception from the nested parse is caught and ignored. The outer stream has
                // already consumed the whole block, so later reads stay aligned, and the account
                // keeps whatever was loaded before the failure.
                try 
                { 
                    r1.ToObject(_OneTimeDC); 
                } 
                catch 
                {
                }
            }
            else 
                _OneTimeDC = null;
            // Fields from bitset2 keep the writer's order: grace date, interval, delivery time,
            // credit-note date.
            if ((bitset2 & 2048) != 0) _GraceDate = StreamingManager.readSmallDate(r);
            if ((bitset2 & 4096) != 0) _InvoiceInterval = (RecurringMethod)r.readByte();
            if ((bitset2 & 16384) != 0) _DeliveryTime = InvPurchaseAccount.GetDeliveryTime(r.readByte());
            if ((bitset2 & 8192) != 0) _CreditnoteDate = Streaming.readSmallDate(r);
            // The withholding percent is the last value before custom fields and is inherited when
            // its bit is clear.
            if ((bitset & 549755813888) != 0) _WithholdingPct = Streaming.readMoney16Null(r); else _WithholdingPct = serverParent._WithholdingPct;
            // Format 12 and up make this record the base for the next one. Older streams keep
            // using the same base for every record, mirroring saveFields, which does not update
            // its parent for those versions.
            r.clientParm2 = (SavedWithVersion >= 12) ? (object) this : (object) serverParent;
            // The raw custom-field bytes are stored. An existing unpacked row is dropped when the
            // reader is for internal use or the record had no custom fields; otherwise it is left
            // as it was.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out bool hasCustomFields);
            if (r.InternalUse || !hasCustomFields)
                userFields = null;
        }
        #region UserFields
        /// <summary>
        /// With no unpacked row, the row is built from the bytes on first indexed access. If there
        /// are no bytes either, the result is null and no row is created.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields != null ? UserField[index] : null;
            return userFields[index];
        }

        /// <summary>
        /// Typed getters pass the unpacked row if one exists, else force it to be built from the
        /// bytes, else pass null, so reading never creates an empty row.
        /// </summary>
        public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? UserField : null), index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? UserField : null), index); }
        /// <summary>
        /// Name-based overloads resolve the index through the company's field definitions and
        /// delegate to the index-based versions.
        /// </summary>
        public long GetUserFieldInt64(string Name) { return this.GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return this.GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return this.GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return this.GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return this.GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return this.GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return this.GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, long value) { this.SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { this.SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { this.SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { this.SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { this.SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { this.SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { this.SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// Setting a default value (0, MinValue, null, false, empty string) on a record with no
        /// user-field data does nothing. Any other value, or existing data, builds the row and
        /// stores the value.
        /// </summary>
        public void SetUserFieldInt64(int index, long value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0 || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldDateTime(int index, DateTime value) { if (userFields != null) userFields.setValue(index, value); else if (value != DateTime.MinValue || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldDateTimeNull(int index, DateTime? value) { if (userFields != null) userFields.setValue(index, value); else if (value != null || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldDouble(int index, double value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0d || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldSingle(int index, float value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0f || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldBoolean(int index, bool value) { if (userFields != null) userFields.setValue(index, value); else if (value != false || _CustomFields != null) this.UserField.setValue(index, value); }
        public void SetUserFieldString(int index, string value) { if (userFields != null) userFields.setValue(index, value); else if (!string.IsNullOrEmpty(value) || _CustomFields != null) this.UserField.setValue(index, value); }

        /// <summary>
        /// The user-field table comes from the order class of the type code, not from ClassId.
        /// </summary>
        public int UserFieldTableId() { return DCOrder.OrderClassId(__DCType()); }

        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, DCOrder.OrderClassId(__DCType())); }
        
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, DCOrder.OrderClassId(__DCType()), Name); }
        /// <summary>
        /// These go through UserField, which unpacks the bytes into a row as a side effect.
        /// </summary>
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, DCOrder.OrderClassId(__DCType()), this.UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, DCOrder.OrderClassId(__DCType()), this.UserField, Name, value); }
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }

        /// <summary>
        /// Replaces the whole row; the byte form is cleared so the new values are not mixed with
        /// the old ones.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); _CustomFields = null; }

        /// <summary>
        /// Lazily converts _CustomFields into a row for this company and table, then clears the
        /// bytes, so the row becomes the only copy and saveFields re-packs it. With no bytes, an
        /// empty row is created.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField { get { if (userFields == null) { userFields = new TableFieldDataRow(_CustomFields, _CompanyId, DCOrder.OrderClassId(__DCType())); _CustomFields = null; } return userFields; } set { userFields = value; } }
        #endregion
        /// <summary>
        /// Returns 0 when there is no end-discount percent. Otherwise it takes that percentage of
        /// the sum and rounds with GLVat.Round, using the round-to-100 flag (bit 8); for example
        /// 800 at 5% gives 40 before rounding.
        /// </summary>
        public double _CalcEndDiscount(double sum) 
        {
            if (_EndDiscountPct == 0d)
                return 0;
            return GLVat.Round(sum * _EndDiscountPct / 100d, (_Flags & 8) != 0);
        }

        /// <summary>
        /// The discount base excludes amounts marked as non-discountable; for example a line total
        /// of 1000 with 200 excluded and 5% gives a discount of 5% of 800.
        /// </summary>
        public double _EndDiscount { get { return _CalcEndDiscount((double)_LineTotal - _NoEndDiscountAmount); } }
        /// <summary>
        /// Each VAT total is its base times its percentage over 100, rounded like the end discount;
        /// for example a base of 1000 at 25 gives 250 before rounding.
        /// </summary>
        public double _VatTotal { get { return GLVat.Round((double)_VatBase * _VatPct / 100d, (_Flags & 8) != 0); } }
        public double _VatTotal2 { get { return GLVat.Round((double)_VatBase2 * _VatPct2 / 100d, (_Flags & 8) != 0); } }
        public double _VatTotal3 { get { return GLVat.Round((double)_VatBase3 * _VatPct3 / 100d, (_Flags & 8) != 0); } }
        /// <summary>
        /// Computed on _NetAmount, so it follows the same inclusive/exclusive VAT handling.
        /// </summary>
        public double _Withholding { get { return GLVat.Round(_WithholdingPct * _NetAmount / 100d, (_Flags & 8) != 0); } }
        /// <summary>
        /// A zero exchange rate counts as 1, so invoices in the base currency convert to
        /// themselves; the result is rounded to 2 decimals.
        /// </summary>
        public double _NetAmountCur { get { return Math.Round(_NetAmount * (_ExchangeRate != 0 ? _ExchangeRate: 1d), 2); } }
        public double _Margin { get { return this._NetAmountCur - _CostValue; } }
        /// <summary>
        /// With prices including VAT (bit 4), VAT is already in the line total and is not added.
        /// Otherwise the three VAT totals are added; for example 1000 + 250 - 0 - 0 gives 1250.
        /// </summary>
        public double _Total { get { return ((_Flags & 4) != 0) ? ((double)_LineTotal - _EndDiscount - _Withholding) : Math.Round((double)_LineTotal + _VatTotal + _VatTotal2 + _VatTotal3 - _EndDiscount - _Withholding, 2); } }
        /// <summary>
        /// The mirror of _Total: excluding VAT it is the line total less the end discount, and
        /// including VAT it also subtracts the three VAT totals, rounded to 2 decimals.
        /// </summary>
        public double _NetAmount { get { return ((_Flags & 4) == 0) ? ((double)_LineTotal - _EndDiscount) : Math.Round((double)_LineTotal - _EndDiscount - _VatTotal - _VatTotal2 - _VatTotal3, 2); } }

        public DCInvoice() {}

        /// <summary>
        /// The setter only fills an unset id; once non-zero, later assignments through the property
        /// are ignored, although saveFields and loadFields overwrite the field directly.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId= value; } }

        #region CustomFields
        /// <summary>
        /// Packed user-field bytes; cleared once UserField unpacks them, and rewritten by
        /// loadFields.
        /// </summary>
        byte[] _CustomFields;
        internal byte[] CustomFields { get { return _CustomFields; } }
        /// <summary>
        /// Clearing the row forces the next access to unpack these new bytes instead of returning
        /// stale values.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; this.userFields = null; }
         #endregion
        /// <summary>
        /// Replaces all flag bits at once, including those that have no setter.
        /// </summary>
        public void SetFlags(short flags) { _Flags = flags;  }
        /// <summary>
        /// Matches a VAT code against the three slots in order, so if two slots hold the same code
        /// the first one wins; a null code or no match gives 0.
        /// </summary>
        public double GetVatPct(string vat)
        {
            if (vat != null)
            {
                if (vat == _Vat)
                    return _VatPct;
                else if (vat == _Vat2)
                    return _VatPct2;
                else if (vat == _Vat3)
                    return _VatPct3;
            }
            return 0d;
        }

        /// <summary>
        /// Prefers the alphanumeric form; otherwise it formats the numeric invoice number with
        /// NumberConvert.ToStringNull.
        /// </summary>
        public string InvoiceNum { get { return _InvoiceAN != null ? _InvoiceAN : NumberConvert.ToStringNull(_InvoiceNumber); } }
        /// <summary>
        /// The numeric part is always stored; the full text is kept in _InvoiceAN only when
        /// GetOnlyNumbers reports letters, so a purely numeric input clears _InvoiceAN.
        /// </summary>
        public void SetInvoice(string Invoice)
        {
            bool hasLetters;
            _InvoiceNumber = NumberConvert.GetOnlyNumbers(Invoice, out hasLetters);
            if (hasLetters)
                _InvoiceAN = Invoice;
            else
                _InvoiceAN = null;
        }

        /// <summary>
        /// Picks the EAN/GLN from the first source that has one: the installation's GLN, then the
        /// contact's EAN, then the account's EAN. The account is the given client or the cached
        /// Debtor/Creditor for _DCAccount. Caches are only read, not loaded, so a missing cache
        /// simply skips that source.
        /// </summary>
        public void SetGLNnumber(DCAccount client, ZenmeTor.System.QueryAPI api)
        {
            var inst = (WorkInstallation)api.GetCache(typeof(WorkInstallation))?.Get(_Installation);
            var dcType = __DCType();
            var cache = api.GetCache((dcType == 2 || dcType == 9) ? typeof(Creditor) : typeof(Debtor));
            var dc = client ?? (DCAccount)cache?.Get(_DCAccount);
            var contact = (Contact)api.GetCache(typeof(Contact))?.Get(_ContactRef);
            _EAN = inst?._GLN ?? contact?._EAN ?? dc?._EAN;
        }

        /// <summary>
        /// Fills the delivery fields from an installation, a delivery account or the invoice
        /// account, and sets _EAN. Caches are loaded when absent, and loading blocks until it
        /// completes.
        /// </summary>
        public void SetDeliveryAdress(DCAccount client, ZenmeTor.System.QueryAPI api)
        {
            // An invoice that already has a delivery address keeps it; only the EAN is refreshed.
            if (_DeliveryAddress1 != null)
            {
                SetGLNnumber(client, api);
                return;
            }

            // The installation takes priority over any account. When the installation is not in
            // the cache, a forced reload is tried once; if it is still not found, nothing is
            // changed.
            if (_Installation != null)
            {
                var instCache = api.GetCache(typeof(WorkInstallation)) ?? api.LoadCache(typeof(WorkInstallation)).GetAwaiter().GetResult();
                var inst = (WorkInstallation)instCache.Get(_Installation);
                if (inst == null)
                    inst = (WorkInstallation)api.LoadCache(typeof(WorkInstallation), true).GetAwaiter().GetResult().Get(_Installation);
                if (inst != null)
                {
                    _DeliveryName = inst._Name;
                    _DeliveryAddress1 = inst._Address1;
                    _DeliveryAddress2 = inst._Address2;
                    _DeliveryAddress3 = inst._Address3;
                    _DeliveryZipCode = inst._ZipCode;
                    _DeliveryCity = inst._City;
                    _DeliveryContactPerson = inst._ContactPerson;
                    _DeliveryPhone = inst._Phone;
                    _DeliveryContactEmail = inst._ContactEmail;
                    // The country is overwritten only when it differs from the company's own
                    // country, so a domestic installation leaves _DeliveryCountry as it was.
                    if (api.CompanyEntity._Country != (byte)inst._Country)
                        _DeliveryCountry = inst._Country;
                    // The installation's GLN wins. Only when it is null does the normal EAN
                    // fallback run.
                    _EAN = inst._GLN;
                    if (_EAN == null)
                        SetGLNnumber(client, api);
                }
            }
            else
            {
                // Choosing the account: an explicit delivery account wins; otherwise the client
                // passed in is used without a lookup; otherwise the invoice's own account is
                // looked up by key.
                DCAccount account = null;
                string delAccount;
                bool hasDelAccount = false;
                if (_DeliveryAccount != null)
                {
                    delAccount = _DeliveryAccount;
                    hasDelAccount = true;
                }
                else
                {
                    hasDelAccount = false;
                    if (client != null)
                    {
                        account = client;
                        delAccount = null;
                    }
                    else
                        delAccount = _DCAccount;
                }
                // Looks up the key in the Debtor or Creditor cache (Creditor for type codes 2 and
                // 9), and on a miss reloads the cache with force once.
                if (delAccount != null)
                {
                    var dcType = __DCType();
                    var type = (dcType == 2 || dcType == 9) ? typeof(Creditor) : typeof(Debtor);
                    var cache = api.GetCache(type) ?? api.LoadCache(type).GetAwaiter().GetResult();
                    account = (DCAccount)cache.Get(delAccount);
                    if (account == null)
                        account = (DCAccount)api.LoadCache(type, true).GetAwaiter().GetResult().Get(delAccount);
                }
                // The account's EAN is taken even when no address fields are copied.
                if (account != null)
                {
                    _EAN = account._EAN;
                    // An account with its own delivery address supplies it in full, including the
                    // country, whichever way the account was chosen.
                    if (account._DeliveryAddress1 != null)
                    {
                        _DeliveryName = account._DeliveryName;
                        _DeliveryAddress1 = account._DeliveryAddress1;
                        _DeliveryAddress2 = account._DeliveryAddress2;
                        _DeliveryAddress3 = account._DeliveryAddress3;
                        _DeliveryZipCode = account._DeliveryZipCode;
                        _DeliveryCity = account._DeliveryCity;
                        _DeliveryCountry = account._DeliveryCountry;
                        _DeliveryContactPerson = account._ContactPerson;
                        _DeliveryPhone = account._Phone;
                        _DeliveryContactEmail = account._ContactEmail;
                    }
                    else if (hasDelAccount)
                    {
                        // The main address is copied only for an explicit delivery account; the
                        // invoice's own account without a delivery address leaves the delivery
                        // fields empty.
                        _DeliveryName = account._Name;
                        _DeliveryAddress1 = account._Address1;
                        _DeliveryAddress2 = account._Address2;
                        _DeliveryAddress3 = account._Address3;
                        _DeliveryZipCode = account._ZipCode;
                        _DeliveryCity = account._City;
                        _DeliveryContactPerson = account._ContactPerson;
                        _DeliveryPhone = account._Phone;
                        _DeliveryContactEmail = account._ContactEmail;
                        // As for installations, the country changes only when it differs from the
                        // company's country.
                        if (api.CompanyEntity._Country != (byte)account._Country)
                            _DeliveryCountry = account._Country;
                    }
                }

                // A contact with an EAN overrides the account's EAN on this path; the installation
                // path uses the contact only through the SetGLNnumber fallback.
                if (_ContactRef != 0)
                {
                    var contact = (Contact)api.GetCache(typeof(Contact))?.Get(_ContactRef);
                    if (contact != null && contact._EAN != null)
                        _EAN = contact._EAN;
                }
            }
        }
    }
}
