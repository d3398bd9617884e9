/*
 * Holds the account record shared by its subtypes and streams it in a compact, versioned binary
 * form. saveFields builds a 64-bit presence mask b and an optional second mask d, writes them,
 * then writes only the flagged values in a fixed order that loadFields reads back in exactly the
 * same order, so the two methods must change together. Several fields are delta-coded against the
 * previous record kept in the writer's or reader's clientParm2, so a run of similar records omits
 * repeated values. Boolean settings are packed into _Flags and AttachmentFlags, and user-defined
 * fields live either as packed bytes or as a lazily unpacked TableFieldDataRow selected through
 * ClassId.
 */
using Torlatec.Common;
using static Torlatec.Script.parser;
using Torlatec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Torlatec.DataModel
{
    /// <summary>
    /// Abstract base whose concrete subtypes override __DCType. That value picks the key types used
    /// when reading references and the table id used for user-defined fields, while equality and
    /// hashing rest on _RowId.
    /// </summary>
    public abstract class DCAccount : TorlatecStreamableEntity, ITableFieldData, IToolTip
    {
        /// <summary>
        /// Streamed only when it differs from DateTime.MinValue. On load it is assigned only when
        /// its bit is present; otherwise it keeps whatever value the instance already held.
        /// </summary>
        public DateTime _UpdatedAt;
        /// <summary>
        /// Bit 1 backs HasNotes and bit 2 backs HasDocs. The whole byte is streamed only when it is
        /// non-zero, and it is reset to 0 on load when absent.
        /// </summary>
        byte AttachmentFlags;
        /// <summary>
        /// Unpacked form of the user-defined fields. When it is null, _CustomFields holds the
        /// packed bytes and UserField builds this row on first use.
        /// </summary>
        TableFieldDataRow userFields;
        /// <summary>
        /// Returned by the base __DCType, so ClassId yields 0 unless a subtype overrides __DCType.
        /// </summary>
        private const byte _DCType = 0;
        
        /// <summary>
        /// _CurBalance and _Overdue are streamed as a pair. When the balance is 0, only a zero byte
        /// is written and the overdue amount reads back as 0.
        /// </summary>
        public double _CurBalance;
        /// <summary>
        /// _CurBalanceCur and _OverdueCur follow the same pair rule, but they are streamed only
        /// when currency bit 128 of the mask is set.
        /// </summary>
        public double _CurBalanceCur;
        public double _Overdue;
        public double _OverdueCur;
        /// <summary>
        /// Taken from the writer or reader during streaming and from the master in SetMaster. The
        /// public CompanyId setter changes it only while it is still 0.
        /// </summary>
        int _CompanyId;
        /// <summary>
        /// Row key and the first value saveFields writes. A non-zero value drives Equals and
        /// GetHashCode.
        /// </summary>
        int _RowId;
        
        /// <summary>
        /// Key string behind KeyStr. It is always streamed right after the row id and read back
        /// with a length limit of 20.
        /// </summary>
        public string _Account;
        public string _Name;
        public string _Address1;
        public string _Address2;
        public string _Address3;
        public string _City;
        /// <summary>
        /// Cast to a byte when streamed. This is also the value IsPeppolSupported checks.
        /// </summary>
        public CountryCode _Country;
        public string _ZipCode;
        public Currencies _Currency;
        public string _Phone;
        public string _Group;
        public string _Payment;
        public byte _PriceGroup;
        /// <summary>
        /// Streamed only for save version 15 and later when it is non-zero. It resets to 0 on load
        /// when absent.
        /// </summary>
        public byte _StateOfCompany;
        public double _EndDiscountPct;
        public double _PaymentFee;
        public double _LineDiscountPct;
        public string _InvoiceAccount;
        public string _D2CAccount;
        public string _IndustryCode;
        
        public VatZones _VatZone;
        /// <summary>
        /// Bit set behind the boolean properties below, running from bit 1 (_Blocked) to bit 1024
        /// (_MicroEnterprise). Save versions below 13 stream only its low byte.
        /// </summary>
        short _Flags;

        public string _LegalIdent;
        public string _EAN;
        public string _EORI;
        public double _CreditMax;
        public string _InvoiceEmail;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        /// <summary>
        /// _LastInvoice and _lastPayment are reset to DateTime.MinValue on load. Each is streamed
        /// as a small date only when HasValue reports a value.
        /// </summary>
        public DateTime _LastInvoice;
        public DateTime _lastPayment;
        public DateTime _Created;
        /// <summary>
        /// Delta-coded through bit 0x4000 of the second mask in every save version. When that bit
        /// is clear, it is copied from the previous record.
        /// </summary>
        public DateTime _VIESDate;
        /// <summary>
        /// Held as an int but streamed as one byte, converted by InvPurchaseAccount.SetDeliveryTime
        /// and back by GetDeliveryTime. It is written only for save version 14 and later when
        /// non-zero.
        /// </summary>
        public int _DeliveryTime;
        public string _Vat;
        public string _VatOperation;
        public string _BankMessage;
        public string _Withholding;
        
        public string _PriceList;
        public string _Employee;
        public string _ItemNameGroup;
        public string _LayoutGroup;
        public string _PostingAccount;
        public string _Shipment;
        public string _PaymentFormat;
        public string _DeliveryTerm;
        public string _PrCategory;
        public Language _Language;
        public PaymentTypes _PaymentMethod;
        public string _PaymentId;
        public string _SWIFT;
        public string _OurAccount;
        public string _VatNumber;
        public string _Www;
        public string _RefInPayment;
        public string _DeliveryId;
        public string _TransType;
        public string _ContactPerson;
        public string _ContactEmail;
        public string _MobilPhone;

        public string _DeliveryName;
        public string _DeliveryAddress1;
        public string _DeliveryAddress2;
        public string _DeliveryAddress3;
        public string _DeliveryZipCode;
        public string _DeliveryCity;
        public string _DeliveryContactPerson;
        public string _DeliveryPhone;
        public string _DeliveryContactEmail;
        public CountryCode _DeliveryCountry;
        /// <summary>
        /// _Interests and _Products are streamed as numbers only when non-zero. Both reset to 0 on
        /// load before the optional read.
        /// </summary>
        public long _Interests;
        public long _Products;
        public string _CrmGroup;
        /// <summary>
        /// Packed user-field bytes as read from the stream. SetCustomFields replaces them and drops
        /// the unpacked row.
        /// </summary>
        byte[] _CustomFields;

        /// <summary>
        /// Reports a master unconditionally. GetMaster names Company as the master type, and
        /// SetMaster copies the company id from it.
        /// </summary>
        public bool MasterIsSet()
        {
            return true;
        }

        public Type GetMaster()
        {
            return typeof(Company);
        }


        /// <summary>
        /// A null master leaves the record unchanged. Otherwise the company id is taken over and
        /// the row id is cleared to 0, so until a new id is set, Equals treats the record as equal
        /// only to itself.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId;
                _RowId = 0;
            }
        }

        /// <summary>
        /// Alias for _Account. PropertyOfKeyStr names it "Account", and KeyName returns _Name
        /// alongside it.
        /// </summary>
        public string KeyStr
        {
            get { return _Account; }
            set { _Account = value; }
        }

        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Account"; } }

        public DateTime UpdatedAt
        {
            get { return _UpdatedAt; }
            set { _UpdatedAt = value; }
        }

        public object Attachment { get; set; }

        /// <summary>
        /// Overwrites the name, the three address lines, city and zip code from the earlier
        /// address. Country and all other fields stay as they are.
        /// </summary>
        public void CopyFrom(DCPreviousAddress addr)
        {
            _Name = addr._Name;
            _Address1 = addr._Address1;
            _Address2 = addr._Address2;
            _Address3 = addr._Address3;
            _City = addr._City;
            _ZipCode = addr._ZipCode;
            // The null-coalescing keeps the current _EAN when _GLN is null, so a missing value
            // never clears an existing one.
            _EAN = addr._GLN ?? _EAN;
        }

        /// <summary>
        /// Each setter clears its own bit and ORs it back in when true. For example,
        /// AttachmentFlags 3 with HasNotes = false gives (3 &amp; ~1) | 0 = 2, leaving HasDocs set.
        /// </summary>
        public bool HasNotes
        {
            get { return (AttachmentFlags & (byte)1) != 0; }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~(byte)1) | (value ? (byte)1 : (byte)0)); }
        }
        public bool HasDocs
        {
            get { return (AttachmentFlags & (byte)2) != 0; }
            set { AttachmentFlags = (byte)((AttachmentFlags & ~(byte)2) | (value ? (byte)2 : (byte)0)); }
        }

        /// <summary>
        /// Two records compare by id when either id is non-zero, so a second instance carrying row
        /// 42 equals the loaded row 42. When both ids are 0, only the same instance is equal. An
        /// argument that is not a DCAccount becomes null and falls to the reference test, which
        /// then returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var b = obj as DCAccount;
            if (b != null && (_RowId != 0 || b._RowId != 0))
                return _RowId == b._RowId;
            return Object.ReferenceEquals(this, b);
        }

        /// <summary>
        /// Agrees with Equals because equal ids give equal hashes. Since the hash follows _RowId,
        /// assigning a row id while the object sits in a hashed collection moves it to another
        /// bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// Maps __DCType 1 to 50, 2 to 51 and any other value to 0. This id selects the user-field
        /// definitions, the index lookups and the row built by UserField.
        /// </summary>
        public int ClassId()
        {
            switch (__DCType())
            {
                case 1: return 50;
                case 2: return 51;
            }
            return 0;
        }

        /// <summary>
        /// Subtypes override this. loadFields also tests it for 1 to choose the Debtor or Creditor
        /// key types and the cache lookup type.
        /// </summary>
        public virtual byte __DCType() { return _DCType; }

        public bool _Blocked
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (short)((_Flags & ~1) | (value ? 1 : 0)); }
        }

        public bool _InvoiceInPepPol
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (short)((_Flags & ~2) | (value ? 2 : 0)); }
        }

        public bool _PricesInclVat
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (short)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        
        public bool _InvoiceInXML
        {
            get { return (_Flags & 8) != 0; }
            set { _Flags = (short)((_Flags & ~(ushort)8) | (value ? 8 : 0)); }
        }

        public bool _EEIsNotVatDeclOrg
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (short)((_Flags & ~16) | (value ? 16 : 0)); }
        }

        public bool _DirectDebitActive
        {
            get { return (_Flags & 32) != 0; }
            set { _Flags = (short)((_Flags & ~32) | (value ? 32 : 0)); }
        }

        public bool _EmailDocuments
        {
            get { return (_Flags & 64) != 0; }
            set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); }
        }

        public bool _UseBalance
        {
            get { return (_Flags & 128) != 0; }
            set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); }
        }

        /// <summary>
        /// Inverted: bit 256 set means merging is not allowed, so a cleared _Flags, as on a new
        /// record, reads as true. Setting true clears the bit and setting false sets it.
        /// </summary>
        public bool _AllowMergePayment
        {
            get { return (_Flags & 256) == 0; }
            set { _Flags = (short)((_Flags & ~256) | (value ? 0 : 256)); }
        }

        public bool _Consumer
        {
            get { return (_Flags & 512) != 0; }
            set { _Flags = (short)((_Flags & ~512) | (value ? 512 : 0)); }
        }

        public bool _MicroEnterprise
        {
            get { return (_Flags & 1024) != 0; }
            set { _Flags = (short)((_Flags & ~1024) | (value ? 1024 : 0)); }
        }

        /// <summary>
        /// Read-only. It is true when either the XML or the PEPPOL invoice flag (bit 8 or bit 2) is
        /// set.
        /// </summary>
        public bool _einvoice
        {
            get
            {
                return _InvoiceInXML || _InvoiceInPepPol;
            }
        }

        /// <summary>
        /// True when the byte value of _Country is a defined member of PeppolSupportedCountries.
        /// _DeliveryCountry plays no part.
        /// </summary>
        public bool IsPeppolSupported
        {
            get
            {
                return Enum.IsDefined(typeof(PeppolSupportedCountries), (byte)_Country);
            }
        }

        /// <summary>
        /// Picks the stream format version for a client API level. Below 81 gives 10, 81 to 86
        /// gives 11, 87 to 89 gives 12, 90 and 91 give 13, 92 gives 14, and 93 or higher gives 15.
        /// For example, 88 fails the tests against 93, 92 and 90, passes 87 and returns 12. The
        /// range 10 to 15 is exactly what loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 93)
            {
                if (ClientAPIVersion < 92)
                {
                    if (ClientAPIVersion < 90)
                    {
                        if (ClientAPIVersion < 87)
                        {
                            if (ClientAPIVersion < 81)
                                return 10;
                            else
                                return 11;
                        }
                        else
                            return 12;
                    }
                    else
                        return 13;
                }
                else
                    return 14;
            }
            else
                return 15;
        }

        /// <summary>
        /// Writes the row id, account and name, then mask b, then mask d only when d is non-zero,
        /// and then each flagged value. All bits are decided before any field value is written, so
        /// each gated write below can test them. Mask d is meaningful only when bit 59 of b
        /// announces it.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Account);
            w.write(_Name);

            // b collects presence bits up to bit 59 and d collects the second set. The literals
            // are powers of two; for example, 268435456 is bit 28, 4294967296 is bit 32 and
            // 17179869184 is bit 34.
            long b = 0L;
            int d = 0;

            // When the previous record written to this stream is present, delta-coded fields get a
            // bit only when they differ from it, and for a clear bit the reader falls back to that
            // same previous record. For example, two accounts in one group written back to back
            // carry the group key only for the first.
            var cmp = w.clientParm2 as DCAccount;
            if (cmp != null)
            {
                if (_Group != cmp._Group)
                    b |= 268435456;
                // The country uses bit 2 of d rather than b, so a changed country alone forces the
                // second mask to be written.
                if (_Country != cmp._Country)
                    d |= 2;
                if (_City != cmp._City)
                    b |= 16;
                if (_ZipCode != cmp._ZipCode)
                    b |= 64;
                if (_PriceGroup != cmp._PriceGroup)
                    b |= 256;
                if (_EndDiscountPct != cmp._EndDiscountPct)
                    b |= 1024;
                // The currency bit also guards the currency balance pair. It is therefore set
                // whenever a currency is given and the currency balance is non-zero, even if the
                // currency matches the previous record's; otherwise that balance would not be
                // written.
                if (_Currency != cmp._Currency || (_Currency != 0 && _CurBalanceCur != 0d))
                    b |= 128;
                if (_VatZone != cmp._VatZone)
                    b |= 512;
                if (_PaymentMethod != cmp._PaymentMethod)
                    b |= 2048;
                if (_DeliveryCountry != cmp._DeliveryCountry)
                    b |= 17179869184;
                if (_Language != cmp._Language)
                    b |= 4294967296;

                if (_PriceList != cmp._PriceList)
                    b |= 4096;
                if (_Vat != cmp._Vat)
                    b |= 16384;
                if (_VatOperation != cmp._VatOperation)
                    b |= 32768;
                if (_Payment != cmp._Payment)
                    b |= 65536;
                if (_Employee != cmp._Employee)
                    b |= 131072;
                if (_ItemNameGroup != cmp._ItemNameGroup)
                    b |= 262144;
                if (_LayoutGroup != cmp._LayoutGroup)
                    b |= 8589934592;
                
                
                if (_Dim1 != cmp._Dim1)
                    b |= 68719476736;
                if (_Dim2 != cmp._Dim2)
                    b |= 137438953472;
                if (_Dim3 != cmp._Dim3)
                    b |= 274877906944;
                if (_Dim4 != cmp._Dim4)
                    b |= 549755813888;
                if (_Dim5 != cmp._Dim5)
                    b |= 1099511627776;
                if (_Withholding != cmp._Withholding)
                    b |= 2199023255552;
                if (_Shipment != cmp._Shipment)
                    b |= 35184372088832;
                if (_DeliveryTerm != cmp._DeliveryTerm)
                    b |= 2251799813685248;
                // The VIES date is delta-coded through the second mask without a version test, so
                // it can force d to be written for any save version.
                if (_VIESDate != cmp._VIESDate)
                    d |= 0x4000;
            }
            else
            {
                // With no previous record, the reader falls back to a fresh instance, so
                // delta-coded fields are flagged when they differ from type defaults (null, 0 or
                // no value). The group key is flagged unconditionally, and the country is flagged
                // from version 11 on.
                b |= 268435456;
                if (SaveVersion >= 11)
                    d |= 2;
                if (_City != null)
                    b |= 16;
                if (_ZipCode != null)
                    b |= 64;
                if (_PriceGroup != 0)
                    b |= 256;
                if (_EndDiscountPct != 0d)
                    b |= 1024;
                if (_Currency != 0)
                    b |= 128;
                if (_VatZone != 0)
                    b |= 512;
                if (_PaymentMethod != 0)
                    b |= 2048;
                if (_DeliveryCountry != 0)
                    b |= 17179869184;
                if (_Language != 0)
                    b |= 4294967296;

                if (_PriceList != null)
                    b |= 4096;
                if (_Vat != null)
                    b |= 16384;
                if (_VatOperation != null)
                    b |= 32768;
                if (_Payment != null)
                    b |= 65536;
                if (_Employee != null)
                    b |= 131072;
                if (_ItemNameGroup != null)
                    b |= 262144;
                if (_LayoutGroup != null)
                    b |= 8589934592;
                
                if (_Dim1 != null)
                    b |= 68719476736;
                if (_Dim2 != null)
                    b |= 137438953472;
                if (_Dim3 != null)
                    b |= 274877906944;
                if (_Dim4 != null)
                    b |= 549755813888;
                if (_Dim5 != null)
                    b |= 1099511627776;
                if (_Withholding != null)
                    b |= 2199023255552;
                if (_Shipment != null)
                    b |= 35184372088832;
                if (_DeliveryTerm != null)
                    b |= 2251799813685248;
                if (_VIESDate.HasValue())
                    d |= 0x4000;
            }

            // These fields are presence-coded. A bit is set only for a non-null or non-zero value,
            // and the reader resets them to null or 0 when the bit is clear, independent of the
            // previous record.
            if (_InvoiceEmail != null)
                b |= 1;
            if (_Address1 != null)
                b |= 2;
            if (_Address2 != null)
                b |= 4;
            if (_Address3 != null)
                b |= 8;
            if (_Phone != null)
                b |= 32;
            if (_InvoiceAccount != null)
                b |= 0x2000;
            if (_CreditMax != 0d)
                b |= 524288;
            if (_LegalIdent != null)
                b |= 1048576;
            if (_LastInvoice.HasValue())
                b |= 0x200000;
            if (_lastPayment.HasValue())
                b |= 0x400000;
            if (_PaymentId != null)
                b |= 8388608;
            if (_ContactPerson != null)
                b |= 16777216;
            if (_ContactEmail != null)
                b |= 33554432;
            if (_MobilPhone != null)
                b |= 67108864;
            if (_EAN != null)
                b |= 134217728;
            if (_DeliveryAddress1 != null)
                b |= 536870912;
            if (_DeliveryAddress2 != null)
                b |= 1073741824;
            if (_DeliveryAddress3 != null)
                b |= 2147483648;

            if (_PostingAccount != null)
                b |= 34359738368;
            if (_Interests != 0)
                b |= 4398046511104;
            if (_Products != 0)
                b |= 8796093022208;
            if (_CrmGroup != null)
                b |= 17592186044416;
            if (_DeliveryName != null)
                b |= 0x400000000000;
            if (_DeliveryZipCode != null)
                b |= 0x800000000000;
            if (_DeliveryCity != null)
                b |= 0x1000000000000;
            if (_PaymentFormat != null)
                b |= 0x2000000000000;

            // Version 12 and later may use the wider set of d bits, each gated by the version that
            // introduced it. TransType needs 13, the delivery contact fields and DeliveryTime need
            // 14, and BankMessage and StateOfCompany need 15.
            if (SaveVersion >= 12)
            {
                if (AttachmentFlags != 0)
                    b |= 0x4000000000000;
                if (_SWIFT != null)
                    b |= 0x10000000000000;
                if (_PrCategory != null)
                    b |= 0x20000000000000;
                if (_UpdatedAt != DateTime.MinValue)
                    b |= 0x40000000000000;
                if (_OurAccount != null)
                    b |= 0x80000000000000;
                if (_VatNumber != null)
                    b |= 0x100000000000000;
                if (_Www != null)
                    b |= 0x200000000000000;
                if (_PaymentFee != 0)
                    b |= 0x400000000000000;
                if (_RefInPayment != null)
                    d |= 1;
                if (_DeliveryId != null)
                    d |= 4;
                if (_D2CAccount != null)
                    d |= 8;
                if (_LineDiscountPct != 0d)
                    d |= 16;
                if (_EORI != null)
                    d |= 32;
                // The TransType key needs format 13, so it is left out of a version 12 stream even
                // when set.
                if (_TransType != null && SaveVersion >= 13)
                    d |= 64;

                if (SaveVersion >= 14)
                {
                    if (_IndustryCode != null)
                        d |= 128;
                    if (_DeliveryContactPerson != null)
                        d |= 0x100;
                    if (_DeliveryPhone != null)
                        d |= 0x200;
                    if (_DeliveryContactEmail != null)
                        d |= 0x400;
                    if (_DeliveryTime != 0)
                        d |= 0x800;

                    if (_BankMessage != null && SaveVersion >= 15)
                        d |= 0x1000;
                    if (_StateOfCompany != 0 && SaveVersion >= 15)
                        d |= 0x2000;
                }
            }
            else
            {
                // Versions 10 and 11 carry the same high b bits, but from the second mask only
                // bits 1 and 4 here, plus the country and VIES bits set above. The other d-coded
                // fields are not written.
                if (AttachmentFlags != 0)
                    b |= 0x4000000000000;
                if (_SWIFT != null)
                    b |= 0x10000000000000;
                if (_PrCategory != null)
                    b |= 0x20000000000000;
                if (_UpdatedAt != DateTime.MinValue)
                    b |= 0x40000000000000;
                if (_OurAccount != null)
                    b |= 0x80000000000000;
                if (_VatNumber != null)
                    b |= 0x100000000000000;
                if (_Www != null)
                    b |= 0x200000000000000;
                if (_PaymentFee != 0)
                    b |= 0x400000000000000;
                if (_RefInPayment != null)
                    d |= 1;
                if (_DeliveryId != null)
                    d |= 4;
            }
            // Bit 59 tells the reader whether a second mask follows. When d is 0, nothing more is
            // written for it and the reader uses 0.
            if (d != 0)
                b |= 0x800000000000000;

            w.writeNum(b);
            if (d != 0)
                w.writeNum(d);

            // From here, the write order is the format. Every gated write must sit at the same
            // position as its read in loadFields, and writeNotNullStr appears only where the
            // presence bit was set by a non-null test.
            if ((b & 2) != 0)
                w.writeNotNullStr(_Address1);
            if ((b & 4) != 0)
                w.writeNotNullStr(_Address2);
            if ((b & 8) != 0)
                w.writeNotNullStr(_Address3);
            if ((b & 16) != 0)
                w.write(_City);
            if ((b & 32) != 0)
                w.writeNotNullStr(_Phone);
            if ((b & 64) != 0)
                w.write(_ZipCode);
            if ((d & 0x20) != 0)
                w.writeNotNullStr(_EORI);
            if ((d & 0x1000) != 0)
                w.writeNotNullStr(_BankMessage);
            // From version 11, the country is a byte present only when bit 2 of d is set. Below
            // version 11 it falls through to a number, which loadFields reads unconditionally for
            // those versions.
            if ((d & 2) != 0)
                w.writeByte((byte)_Country);
            else if (SaveVersion < 11)
                w.writeNum((byte)_Country);
            if ((b & 128) != 0)
                w.writeByte((byte)_Currency);
            if ((b & 256) != 0)
                w.writeByte(_PriceGroup);
            if ((d & 0x2000) != 0)
                w.writeByte(_StateOfCompany);
            // Version 13 and later stream all 16 flag bits. Older versions get only the low byte,
            // so the flags from 256 upward (merge payment, consumer, micro enterprise) are not
            // carried.
            if (SaveVersion >= 13)
                _Flags.writeShortId(w);
            else
                w.writeByte((byte)_Flags);
            if ((b & 17179869184) != 0)
                w.writeByte((byte)_DeliveryCountry);
            if ((b & 512) != 0)
                w.writeByte((byte)_VatZone);
            if ((b & 1024) != 0)
                _EndDiscountPct.writeMoney(w);
            if ((b & 2048) != 0)
                w.writeByte((byte)_PaymentMethod);

            if ((b & 4096) != 0)
                w.write(_PriceList);

            if ((b & 0x2000) != 0)
                w.write(_InvoiceAccount);

            if ((b & 268435456) != 0)
                w.write(_Group);
            if ((b & 8589934592) != 0)
                w.write(_LayoutGroup);
            if ((d & 8) != 0)
                w.writeNotNullStr(_D2CAccount);
            if ((b & 2199023255552) != 0)
                w.write(_Withholding);
            if ((b & 16384) != 0)
                w.write(_Vat);
            if ((b & 32768) != 0)
                w.write(_VatOperation);
            if ((b & 65536) != 0)
                w.write(_Payment);
            if ((b & 68719476736) != 0)
                w.write(_Dim1);
            if ((b & 137438953472) != 0)
                w.write(_Dim2);
            if ((b & 274877906944) != 0)
                w.write(_Dim3);
            if ((b & 549755813888) != 0)
                w.write(_Dim4);
            if ((b & 1099511627776) != 0)
                w.write(_Dim5);
            if ((b & 131072) != 0)
                w.write(_Employee);
            if ((b & 262144) != 0)
                w.write(_ItemNameGroup);
            if ((b & 34359738368) != 0)
                w.write(_PostingAccount);
            if ((b & 17592186044416) != 0)
                w.write(_CrmGroup);
            if ((b & 35184372088832) != 0)
                w.write(_Shipment);
            if ((b & 0x2000000000000) != 0)
                w.write(_PaymentFormat);
            if ((b & 2251799813685248) != 0)
                w.write(_DeliveryTerm);
            if ((b & 0x20000000000000) != 0)
                w.write(_PrCategory);
            if ((d & 16) != 0)
                _LineDiscountPct.writeMoney(w);

            if ((d & 64) != 0)
                w.writeNotNullStr(_TransType);
            if ((d & 128) != 0)
                w.writeNotNullStr(_IndustryCode);

            // A zero balance is written as a single zero byte with no overdue amount. loadFields
            // reads the overdue amount only when the balance it reads is non-zero.
            if (_CurBalance != 0d)
            {
                StreamingManager.writeMoney(_CurBalance, w);
                StreamingManager.writeMoney(_Overdue, w);
            }
            else
                w.writeByte0();

            // The currency balance pair is present only when bit 128 is set, which is why that bit
            // is forced on for a non-zero currency balance.
            if ((b & 128) != 0)
            {
                if (_CurBalanceCur != 0d)
                {
                    StreamingManager.writeMoney(_CurBalanceCur, w);
                    StreamingManager.writeMoney(_OverdueCur, w);
                }
                else
                    w.writeByte0();
            }
            if ((b & 1048576) != 0)
                w.writeNotNullStr(_LegalIdent);
            if ((b & 134217728) != 0)
                w.writeNotNullStr(_EAN);
            if ((b & 524288) != 0)
                _CreditMax.writeMoney(w);
            if ((b & 1) != 0)
                w.writeNotNullStr(_InvoiceEmail);
            if ((b & 0x00200000) != 0)
                _LastInvoice.writeSmallDate(w);
            if ((b & 0x00400000) != 0)
                _lastPayment.writeSmallDate(w);
            if ((b & 4294967296) != 0)
                w.writeByte((byte)_Language);
            if ((b & 8388608) != 0)
                w.writeNotNullStr(_PaymentId);
            if ((b & 16777216) != 0)
                w.writeNotNullStr(_ContactPerson);
            if ((b & 33554432) != 0)
                w.writeNotNullStr(_ContactEmail);
            if ((b & 67108864) != 0)
                w.writeNotNullStr(_MobilPhone);
            if ((b & 536870912) != 0)
                w.writeNotNullStr(_DeliveryAddress1);
            if ((b & 1073741824) != 0)
                w.writeNotNullStr(_DeliveryAddress2);
            if ((b & 2147483648) != 0)
                w.writeNotNullStr(_DeliveryAddress3);
            if ((b & 0x400000000000) != 0)
                w.writeNotNullStr(_DeliveryName);
            if ((b & 0x800000000000) != 0)
                w.writeNotNullStr(_DeliveryZipCode);
            if ((b & 0x1000000000000) != 0)
                w.writeNotNullStr(_DeliveryCity);

            if ((d & 0x100) != 0)
                w.writeNotNullStr(_DeliveryContactPerson);
            if ((d & 0x200) != 0)
                w.writeNotNullStr(_DeliveryPhone);
            if ((d & 0x400) != 0)
                w.writeNotNullStr(_DeliveryContactEmail);

            if ((b & 4398046511104) != 0)
                w.writeNum(_Interests);
            if ((b & 8796093022208) != 0)
                w.writeNum(_Products);
            if ((b & 0x4000000000000) != 0)
                w.writeByte(AttachmentFlags);
            if ((b & 0x10000000000000) != 0)
                w.writeNotNullStr(_SWIFT);
            if ((b & 0x40000000000000) != 0)
                _UpdatedAt.writeSmallDateTime(w);
            if ((b & 0x80000000000000) != 0)
                w.writeNotNullStr(_OurAccount);
            if ((b & 0x100000000000000) != 0)
                w.writeNotNullStr(_VatNumber);
            if ((b & 0x200000000000000) != 0)
                w.writeNotNullStr(_Www);
            if ((b & 0x400000000000000) != 0)
                _PaymentFee.writeMoney(w);
            if ((d & 1) != 0)
                w.writeNotNullStr(_RefInPayment);
            if ((d & 4) != 0)
                w.writeNotNullStr(_DeliveryId);
            if ((d & 0x4000) != 0)
                _VIESDate.writeSmallDate(w);
            // The creation date has no presence bit. From version 12 it is always written, and
            // loadFields reads it under the same version test.
            if (SaveVersion >= 12)
                _Created.writeSmallDate(w);
            // The delivery time travels as a single byte produced by
            // InvPurchaseAccount.SetDeliveryTime; loadFields converts it back with
            // GetDeliveryTime.
            if ((d & 0x800) != 0)
                w.writeByte(InvPurchaseAccount.SetDeliveryTime(_DeliveryTime));
            // Remembers this record as the base for delta-coding the next one. Below version 11 no
            // base is stored, matching the reader.
            if (SaveVersion >= 11)
                w.clientParm2 = this;
            // Saving also stamps the writer's company id onto this record.
            _CompanyId = w.CompanyId;
            // An unpacked row is packed again against the current field definitions and written,
            // and the packed buffer is released after it has been written. A null pack result
            // writes a zero byte. With no unpacked row, the stored bytes are written as they are.
            if (userFields != null)
            {
                var lst = userFields.PackFieldsInStreamingManager(UserFieldDef());
                if (lst != null)
                {
                    w.writeBytes(lst);
                    lst.Release();
                }
                else
                    w.writeByte0();
            }
            else
                _CustomFields.writeBytes(w);
        }

        /// <summary>
        /// Reads what saveFields wrote, in the same order. For delta-coded fields a clear bit
        /// copies the value from defaultVal, and for presence-coded fields a clear bit gives null
        /// or 0. Strings are read with a maximum length and with the matching value from the cached
        /// or current record.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only format versions 10 to 15 are readable; any other version goes to
            // VersionException.Exit.
            if (SavedWithVersion < 10 || SavedWithVersion > 15)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            // defaultVal is the previous record from this stream, or a fresh instance of the same
            // concrete type for the first record. The fresh instance requires that type to be
            // creatable by Activator.CreateInstance without arguments.
            var defaultVal = r.clientParm2 as DCAccount ?? (DCAccount)Activator.CreateInstance(GetType());
            // dcAcc is the cached row with the same id from the company cache, searched as Debtor
            // when __DCType is 1 and as Creditor otherwise, or this record when none is cached.
            // Its values are passed to the string reads, and its unpacked user fields may be taken
            // over at the end.
            var dcAcc = (DCAccount)Company.GetRecordFromCache(_CompanyId, __DCType() == 1 ? typeof(Debtor) : typeof(Creditor), _RowId) ?? this;
            _Account = Streaming.readString(r, dcAcc._Account, 20);
            _Name = Streaming.readString(r, dcAcc._Name, 100);
            int b2;
            // Mask b comes first. The second mask is read only when bit 59 announces it; otherwise
            // b2 is 0 and every d-coded field takes its absent value.
            long b = r.readNum();
            if ((b & 0x800000000000000) != 0)
                b2 = (int)r.readNum();
            else
                b2 = 0;
            if ((b & 2) != 0)
                _Address1 = Streaming.readString(r, dcAcc._Address1, 60);
            else
                _Address1 = null;
            if ((b & 4) != 0)
                _Address2 = Streaming.readString(r, dcAcc._Address2, 60);
            else
                _Address2 = null;
            if ((b & 8) != 0)
                _Address3 = Streaming.readString(r, dcAcc._Address3, 60);
            else
                _Address3 = null;
            if ((b & 16) != 0)
                _City = Streaming.readString(r, dcAcc._City, 30);
            else
                _City = defaultVal._City;
            if ((b & 32) != 0)
                _Phone = Streaming.readString(r, dcAcc._Phone, 30);
            else
                _Phone = null;
            if ((b & 64) != 0)
                _ZipCode = Streaming.readString(r, dcAcc._ZipCode, 12);
            else
                _ZipCode = defaultVal._ZipCode;
            // EORI and BankMessage come from the second mask but sit early in the stream, right
            // after the zip code, matching the writer's order.
            if ((b2 & 32) != 0)
                _EORI = Streaming.readString(r, dcAcc._EORI, 20);
            else
                _EORI = null;

            if ((b2 & 4096) != 0)
                _BankMessage = Streaming.readString(r, dcAcc._BankMessage, 120);
            else
                _BankMessage = null;

            // The country layout depends on version. Version 11 and later use the optional byte
            // with fallback to the previous record, while older streams always hold a number.
            if (SavedWithVersion >= 11)
            {
                if ((b2 & 2) != 0)
                    _Country = (CountryCode)r.readByte();
                else
                    _Country = defaultVal._Country;
            }
            else
                _Country = (CountryCode)r.readNum();

            if ((b & 128) != 0)
                _Currency = (Currencies)r.readByte();
            else
                _Currency = defaultVal._Currency;
            if ((b & 256) != 0)
                _PriceGroup = r.readByteNull();
            else
                _PriceGroup = defaultVal._PriceGroup;
            if ((b2 & 0x2000) != 0)
                _StateOfCompany = r.readByte();
            else
                _StateOfCompany = 0;
            // Version 13 and later read the full 16-bit flag set. Older streams supply one byte,
            // leaving bits 256 and above clear, so such records read as allowing merged payments
            // and not as consumer or micro enterprise.
            if (SavedWithVersion >= 13)
                _Flags = r.readShortId();
            else
                _Flags = r.readByte();
            if ((b & 17179869184) != 0)
                _DeliveryCountry = (CountryCode)r.readByte();
            else
                _DeliveryCountry = defaultVal._DeliveryCountry;
            if ((b & 512) != 0)
                _VatZone = (VatZones)r.readByte();
            else
                _VatZone = defaultVal._VatZone;
            if ((b & 1024) != 0)
                _EndDiscountPct = r.readMoney();
            else
                _EndDiscountPct = defaultVal._EndDiscountPct;
            if ((b & 2048) != 0)
                _PaymentMethod = (PaymentTypes)r.readByte();
            else
                _PaymentMethod = defaultVal._PaymentMethod;

            // The same bits decode to different key types. When __DCType is 1, the price list,
            // invoice account, group and layout group keys are read as Debtor types and
            // _D2CAccount as a Creditor key; otherwise the roles are swapped.
            if (__DCType() == 1)
            {
                if ((b & 4096) != 0)
                    _PriceList = Streaming.ReadKeyStr(r, typeof(DebtorPriceList));
                else
                    _PriceList = defaultVal._PriceList;
                if ((b & 0x2000) != 0)
                    _InvoiceAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
                else
                    _InvoiceAccount = null;
                // Streams older than version 11 always contain the group key, so it is read
                // whatever bit 28 says.
                if ((((b & 268435456) != 0) || SavedWithVersion < 11))
                    _Group = Streaming.ReadKeyStr(r, typeof(DebtorGroup));
                else
                    _Group = defaultVal._Group;
                if ((b & 8589934592) != 0)
                    _LayoutGroup = Streaming.ReadKeyStr(r, typeof(DebtorLayoutGroup));
                else
                    _LayoutGroup = defaultVal._LayoutGroup;
                
                if ((b2 & 8) != 0)
                    _D2CAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
            }
            else
            {
                if ((b & 4096) != 0)
                    _PriceList = Streaming.ReadKeyStr(r, typeof(CreditorPriceList));
                else
                    _PriceList = defaultVal._PriceList;
                if ((b & 0x2000) != 0)
                    _InvoiceAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
                else
                    _InvoiceAccount = null;
                if ((((b & 268435456) != 0) || SavedWithVersion < 11))
                    _Group = Streaming.ReadKeyStr(r, typeof(CreditorGroup));
                else
                    _Group = defaultVal._Group;
                if ((b & 8589934592) != 0)
                    _LayoutGroup = Streaming.ReadKeyStr(r, typeof(CreditorLayoutGroup));
                else
                    _LayoutGroup = defaultVal._LayoutGroup;
                
                if ((b2 & 8) != 0)
                    _D2CAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
            }
            if ((b & 2199023255552) != 0)
                _Withholding = Streaming.ReadKeyStr(r, typeof(Withholding));
            else
                _Withholding = defaultVal._Withholding;
            if ((b & 16384) != 0)
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            else
                _Vat = defaultVal._Vat;
            if ((b & 32768) != 0)
                _VatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType));
            else
                _VatOperation = defaultVal._VatOperation;
            if ((b & 65536) != 0)
                _Payment = Streaming.ReadKeyStr(r, typeof(PaymentTerm));
            else
                _Payment = defaultVal._Payment;
            if ((b & 68719476736) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = defaultVal._Dim1;
            if ((b & 137438953472) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = defaultVal._Dim2;
            if ((b & 274877906944) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = defaultVal._Dim3;
            if ((b & 549755813888) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = defaultVal._Dim4;
            if ((b & 1099511627776) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = defaultVal._Dim5;
            if ((b & 131072) != 0)
                _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            else
                _Employee = defaultVal._Employee;
            if ((b & 262144) != 0)
                _ItemNameGroup = Streaming.ReadKeyStr(r, typeof(InvItemNameGroup));
            else
                _ItemNameGroup = defaultVal._ItemNameGroup;

            if ((b & 34359738368) != 0)
                _PostingAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else
                _PostingAccount = null;
            if ((b & 17592186044416) != 0)
                _CrmGroup = Streaming.ReadKeyStr(r, typeof(CrmGroup));
            else
                _CrmGroup = null;
            if ((b & 35184372088832) != 0)
                _Shipment = Streaming.ReadKeyStr(r, typeof(ShipmentType));
            else
                _Shipment = defaultVal._Shipment;
            if ((b & 0x2000000000000) != 0)
                _PaymentFormat = Streaming.ReadKeyStr(r, typeof(CreditorPaymentFormat));
            else
                _PaymentFormat = null;
            if ((b & 2251799813685248) != 0)
                _DeliveryTerm = Streaming.ReadKeyStr(r, typeof(DeliveryTerm));
            else
                _DeliveryTerm = defaultVal._DeliveryTerm;
            if ((b & 0x20000000000000) != 0)
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            else
                _PrCategory = null;
            if ((b2 & 16) != 0)
                _LineDiscountPct = r.readMoney();
            else
                _LineDiscountPct = 0d;
            if ((b2 & 64) != 0)
                _TransType = Streaming.ReadKeyStr(r, typeof(GLTransType));
            else
                _TransType = null;
            if ((b2 & 128) != 0)
                _IndustryCode = Streaming.ReadKeyStr(r, typeof(IndustryCode));
            else
                _IndustryCode = null;

            // The overdue amount follows only a non-zero balance, matching the single zero byte
            // the writer uses for a zero balance.
            _CurBalance = StreamingManager.readMoney(r);
            if (_CurBalance != 0d)
                _Overdue = StreamingManager.readMoney(r);
            else
                _Overdue = 0d;

            // The currency balance pair is present only under currency bit 128, the same test the
            // writer uses.
            if ((b & 128) != 0)
            {
                _CurBalanceCur = StreamingManager.readMoney(r);
                if (_CurBalanceCur != 0d)
                    _OverdueCur = StreamingManager.readMoney(r);
                else
                    _OverdueCur = 0d;
            }

            // These fields are cleared first and overwritten only when their bit is set, which
            // gives them the absent value without an else branch.
            AttachmentFlags = 0;
            _CreditMax = 0d;
            _LastInvoice = DateTime.MinValue;
            _lastPayment = DateTime.MinValue;

            _Products = 0;
            _Interests = 0;

            if ((b & 1048576) != 0)
                _LegalIdent = Streaming.readString(r, dcAcc._LegalIdent, 20);
            else
                _LegalIdent = null;
            if ((b & 134217728) != 0)
                _EAN = Streaming.readString(r, dcAcc._EAN, 13);
            else
                _EAN = null;
            if ((b & 524288) != 0)
                _CreditMax = r.readMoneyNull();
            if ((b & 1) != 0)
                _InvoiceEmail = Streaming.readString(r, dcAcc._InvoiceEmail, 200);
            else
                _InvoiceEmail = null;
            if ((b & 0x00200000) != 0)
                _LastInvoice = r.readSmallDateNull();
            if ((b & 0x00400000) != 0)
                _lastPayment = r.readSmallDateNull();
            if ((b & 4294967296) != 0)
                _Language = (Language)r.readByte();
            else
                _Language = defaultVal._Language;
            if ((b & 8388608) != 0)
                _PaymentId = Streaming.readString(r, dcAcc._PaymentId, 50);
            else
                _PaymentId = null;
            if ((b & 16777216) != 0)
                _ContactPerson = Streaming.readString(r, dcAcc._ContactPerson, 50);
            else
                _ContactPerson = null;
            if ((b & 33554432) != 0)
                _ContactEmail = Streaming.readString(r, dcAcc._ContactEmail, 200);
            else
                _ContactEmail = null;
            if ((b & 67108864) != 0)
                _MobilPhone = Streaming.readString(r, dcAcc._MobilPhone, 30);
            else
                _MobilPhone = null;
            if ((b & 536870912) != 0)
                _DeliveryAddress1 = Streaming.readString(r, dcAcc._DeliveryAddress1, 60);
            else
                _DeliveryAddress1 = null;
            if ((b & 1073741824) != 0)
                _DeliveryAddress2 = Streaming.readString(r, dcAcc._DeliveryAddress2, 60);
            else
                _DeliveryAddress2 = null;
            if ((b & 2147483648) != 0)
                _DeliveryAddress3 = Streaming.readString(r, dcAcc._DeliveryAddress3, 60);
            else
                _DeliveryAddress3 = null;

            if ((b & 0x400000000000) != 0)
                _DeliveryName = Streaming.readString(r, dcAcc._DeliveryName, 60);
            else
                _DeliveryName = null;
            if ((b & 0x800000000000) != 0)
                _DeliveryZipCode = Streaming.readString(r, dcAcc._DeliveryZipCode, 12);
            else
                _DeliveryZipCode = null;
            if ((b & 0x1000000000000) != 0)
                _DeliveryCity = Streaming.readString(r, dcAcc._DeliveryCity, 30);
            else
                _DeliveryCity = null;

            if ((b2 & 0x100) != 0)
                _DeliveryContactPerson = Streaming.readString(r, dcAcc._DeliveryContactPerson, 50);
            else
                _DeliveryContactPerson = null;
            if ((b2 & 0x200) != 0)
                _DeliveryPhone = Streaming.readString(r, dcAcc._DeliveryPhone, 30);
            else
                _DeliveryPhone = null;
            if ((b2 & 0x400) != 0)
                _DeliveryContactEmail = Streaming.readString(r, dcAcc._DeliveryContactEmail, 200);
            else
                _DeliveryContactEmail = null;

            if ((b & 4398046511104) != 0)
                _Interests = r.readNum();
            if ((b & 8796093022208) != 0)
                _Products = r.readNum();
            if ((b & 0x4000000000000) != 0)
                AttachmentFlags = r.readByte();
            else
                AttachmentFlags = 0;
            if ((b & 0x10000000000000) != 0)
                _SWIFT = Streaming.readString(r, dcAcc._SWIFT, 11);
            else
                _SWIFT = null;
            if ((b & 0x40000000000000) != 0)
                _UpdatedAt = r.readSmallDateTime();
            if ((b & 0x80000000000000) != 0)
                _OurAccount = Streaming.readString(r, dcAcc._OurAccount, 20);
            else
                _OurAccount = null;

            if ((b & 0x100000000000000) != 0)
                _VatNumber = Streaming.readString(r, dcAcc._VatNumber, 20);
            else
                _VatNumber = null;
            if ((b & 0x200000000000000) != 0)
                _Www = Streaming.readString(r, dcAcc._Www, 100);
            else
                _Www = null;
            if ((b & 0x400000000000000) != 0)
                _PaymentFee = r.readMoney16();

            if ((b2 & 1) != 0)
                _RefInPayment = Streaming.readString(r, dcAcc._RefInPayment, 30);
            else
                _RefInPayment = null;
            if ((b2 & 4) != 0)
                _DeliveryId = Streaming.readString(r, dcAcc._DeliveryId, 20);
            else
                _DeliveryId = null;
            // The VIES date falls back to the previous record, the same delta rule the writer
            // applied when choosing bit 0x4000.
            if ((b2 & 0x4000) != 0)
                _VIESDate = r.readSmallDateNull();
            else
                _VIESDate = defaultVal._VIESDate;
            // Read under the same version 12 test the writer uses, since the value carries no
            // presence bit.
            if (SavedWithVersion >= 12)
                _Created = r.readSmallDate();
            // The byte is widened back to the int delivery time by
            // InvPurchaseAccount.GetDeliveryTime.
            if ((b2 & 0x800) != 0)
                _DeliveryTime = (byte)InvPurchaseAccount.GetDeliveryTime(r.readByte());
            // readBytes also sets readUserFields. Only when it is true and the reader is not
            // InternalUse is the cached record's unpacked row taken over; otherwise userFields is
            // cleared so UserField unpacks _CustomFields on demand.
            bool readUserFields;
            _CustomFields = Streaming.readBytes(dcAcc._CustomFields, r, out readUserFields);
            if (!r.InternalUse & readUserFields)
                userFields = dcAcc.userFields;
            else
                userFields = null;
            // From version 11 on, the next record in the stream uses this one as its base. Older
            // streams keep passing the same default forward.
            r.clientParm2 = (SavedWithVersion >= 11 ? this : defaultVal);
        }

        /// <summary>
        /// Reads through the unpacked row when present. Otherwise it unpacks through UserField only
        /// if packed bytes exist, and returns null for a record with no user-field data rather than
        /// creating an empty row.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields == null)
                return _CustomFields != null ? UserField[index] : null;
            else
                return userFields[index];
        }

        /// <summary>
        /// Prefers the unpacked row and otherwise unpacks the stored bytes through UserField, which
        /// caches the result in userFields for later calls.
        /// </summary>
        public Int64 GetUserFieldInt64(int index)
        {
            // When there are neither unpacked fields nor stored bytes, _getInt64 gets a null row.
            // The typed getters below all work the same way.
            return TableFieldDataRowBase._getInt64(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRowBase._getDateTime(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRowBase._getDateTimeNull(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRowBase._getDouble(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRowBase._getSingle(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public Boolean GetUserFieldBoolean(int index)
        {
            return TableFieldDataRowBase._getBoolean(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        public string GetUserFieldString(int index)
        {
            return TableFieldDataRowBase._getString(userFields ?? (_CustomFields != null ? (TableFieldDataRow)UserField : null), index);
        }

        /// <summary>
        /// The name overloads resolve the index through GetUserFieldIndex for this record's company
        /// and ClassId, then delegate to the index versions.
        /// </summary>
        public Int64 GetUserFieldInt64(string Name)
        {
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

        public Double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }

        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }

        public Boolean GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }

        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, Int64 value)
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

        public void SetUserFieldDouble(string Name, Double value)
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
        /// With an unpacked row, the value goes straight into it. Without one, a default value (0
        /// here) on a record with no stored bytes is dropped so no row is created; otherwise
        /// UserField unpacks or creates the row, and later saves pack that row instead of writing
        /// raw bytes. The other typed setters follow the same rule with their own default:
        /// MinValue, null, 0, false or an empty string.
        /// </summary>
        public void SetUserFieldInt64(int index, Int64 value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != null || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, Double value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != 0d || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldBoolean(int index, Boolean value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
            {
                userFields.setValue(index, value);
                return;
            }
            // Both null and an empty string count as the default here.
            if (!string.IsNullOrEmpty(value) || _CustomFields != null)
                UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return ClassId();
        }

        public IEnumerable<UserDefinedField> UserFields
        {
            get { return UserFieldDef(); }
        }
        /// <summary>
        /// Definitions are looked up per company and ClassId. saveFields passes the result when
        /// packing an unpacked row.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, ClassId());
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, ClassId(), Name);
        }

        /// <summary>
        /// Name-based access goes through UserField, so it unpacks or creates the row even on a
        /// record with no stored bytes, unlike the typed setters.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, ClassId(), UserField, Name);
        }
        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, ClassId(), UserField, Name, value);
        }
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }

        /// <summary>
        /// Replaces the unpacked row with one built from the given values. _CustomFields stays, but
        /// once this row exists saveFields writes the row instead of those bytes.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
        }

        public TableFieldDataRow UserField
        {
            // Built once from the packed bytes, company id and ClassId, then cached in userFields.
            // The setter replaces the row directly, and assigning null makes the next read rebuild
            // it from the packed bytes.
            get { return userFields ?? (userFields = new TableFieldDataRow(_CustomFields, _CompanyId, ClassId())); }
            set { userFields = value; }
        }

        public double Balance { get { return _CurBalance; } }

        public string Address { get { return _Address1; } }

        /// <summary>
        /// Gets or sets the company key associated with this table. This is by default equal to the id of the current company. In exceptional cases this can be changed.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        /// <summary>
        /// Gets or sets the internal row key of this table. All tables in Torlatec has a unique integer key. 
        /// </summary>
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        /// <summary>
        /// This is for implementor usage, manually set flags
        /// </summary>
        public void SetFlags(short Flags)
        {
            // Replaces all flag bits at once, including the inverted merge-payment bit 256.
            _Flags = Flags;
        }

        /// <summary>
        /// Clearing the unpacked row makes UserField rebuild from the new bytes and makes
        /// saveFields write them directly.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }

        /// <summary>
        /// Copies contact, address, VAT zone, currency, dimension and sales settings from the
        /// prospect. The prospect's _Group goes into _CrmGroup, and the company id is assigned
        /// directly rather than through the CompanyId setter, which only fills an empty id.
        /// Balances, account key, row id, flags and user fields are untouched.
        /// </summary>
        public void CopyFrom(CrmProspect prospect)
        {
            _Name = prospect._Name;
            _Address1 = prospect._Address1;
            _Address2 = prospect._Address2;
            _Address3 = prospect._Address3;
            _City = prospect._City;
            _ZipCode = prospect._ZipCode;
            _LegalIdent = prospect._LegalIdent;
            _EAN = prospect._EAN;
            _Country = prospect._Country;
            _VatZone = prospect._VatZone;
            _Currency = prospect._Currency;
            _ContactEmail = prospect._ContactEmail;
            _ContactPerson = prospect._ContactPerson;
            _Phone = prospect._Phone;
            _MobilPhone = prospect._MobilPhone;
            _InvoiceEmail = prospect._InvoiceEmail;
            _Dim1 = prospect._Dim1;
            _Dim2 = prospect._Dim2;
            _Dim3 = prospect._Dim3;
            _Dim4 = prospect._Dim4;
            _Dim5 = prospect._Dim5;
            _EAN = prospect._EAN;
            _IndustryCode = prospect._IndustryCode;
            _Employee = prospect._Employee;
            _ItemNameGroup = prospect._ItemNameGroup;
            _Language = prospect._Language;
            _LayoutGroup = prospect._LayoutGroup;
            _Products = prospect._Products;
            _Interests = prospect._Interests;
            _PriceGroup = prospect._PriceGroup;
            _PriceList = prospect._PriceList;
            _CrmGroup = prospect._Group;
            _CompanyId = prospect.CompanyId;
        }

        /// <summary>
        /// Builds the account and name on the first line, then one line per non-null address line,
        /// a zip and city line when either is set, and a legal id line with the localized
        /// CompanyRegNo label. For example, a record with only Address1 set gives two lines.
        /// </summary>
        public string ToolTip()
        {
            var t = StringBuilderReuse.Create().Append(_Account).Append(' ').Append(_Name);
            if (_Address1 != null)
                t.Append('\n').Append(_Address1);
            if (_Address2 != null)
                t.Append('\n').Append(_Address2);
            if (_Address3 != null)
                t.Append('\n').Append(_Address3);
            // When only one of zip and city is set, the space between them is still appended.
            if (_ZipCode != null || _City != null)
                t.Append('\n').Append(_ZipCode).Append(' ').Append(_City);
            if (_LegalIdent != null)
                t.Append('\n').Append(Torlatec.ClientTools.Localization.lookup("CompanyRegNo")).Append(':', ' ').Append(_LegalIdent);
            return t.ToStringAndRelease();
        }

    }
}
