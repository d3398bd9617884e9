/*
 * Holds one company's settings: number-serie and default-record references stored as key strings,
 * six numeric order and invoice defaults, money thresholds, and several small byte settings. Seven
 * booleans are packed into _Flags, and two 4-bit day values are packed into _TMRounding. Version
 * maps client API levels to save versions 2 through 15. saveFields and loadFields mirror each
 * other field by field under the same version guards, so a stream written at version N is read
 * back with the same N. Equality and hashing use the company id.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Companysettings. Used to specify some settings that company uses.
    /// </summary>
    public class CompanySettings : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// These six numbers are written with writeMaxVal against int.MaxValue and read back with
        /// readNum.
        /// </summary>
        public int _SalesOrder;
        public int _PurchaceOrder;
        public int _SalesOffer;
        public int _SalesInvoice;
        public int _PackNote;
        public int _ProductionOrder;
        private int _CompanyId;
        public string _DebtorVoucherSerie;
        public string _CreditorVoucherSerie;
        public string _TMJournalVoucherSerie;
        public string _ProjectOrderVoucherSerie;
        public string _ZeroInvoiceItem;
        public string _ApproveSMTP;
        /// <summary>
        /// Streamed as money from save version 5. Before that, placeholder bytes stand in for them.
        /// </summary>
        public double _EEInfAMinValue, _EEInfBMinValue;
        public double _MaxPennyDif;
        public string _GDPRjoinDebtor, _GDPRjoinCreditor;
        public string _OneTimeDebtor, _OneTimeCreditor;
        public string _PaymentForCollection;
        public string _EDeliveryFee;
        public int _OrgNumber;

        /// <summary>
        /// Bits 0x01 to 0x40 hold seven options. 0x10 and 0x20 are inverted: a clear bit means
        /// true.
        /// </summary>
        public byte _Flags;
        /// <summary>
        /// _QueryBackGlobal and _QueryBackLocal are streamed from version 7, _GDPRYears from 12 and
        /// _GraceDays from 13. Each is read with readByteNull.
        /// </summary>
        public byte _QueryBackGlobal, _QueryBackLocal, _GDPRYears, _GraceDays;
        /// <summary>
        /// The low nibble holds _RoundingStart and the high nibble holds _RoundingStop, each in the
        /// range 0–15. Example: start 3 and stop 12 give 0xC3. 0xC3 &amp; 0xF gives 3, and 0xC3
        /// &gt;&gt; 4 gives 12. Streamed from version 11.
        /// </summary>
        byte _TMRounding;

        /// <summary>
        /// Writes the field directly, so unlike the CompanyId setter it replaces an id that is
        /// already set.
        /// </summary>
        public void SetCompanyId(Company Comp) { _CompanyId = Comp.RowId; }

        public bool _UseVoucherAsInvoice { get { return (_Flags & 0x01) != 0; } set { _Flags = (byte)((_Flags & ~0x01) | (value ? 0x01 : 0)); } }
        /// <summary>
        /// Curreny rounding in EU-House should be based on cashflow-payment instead of transaction. EDeclaration - Castflow based rounding
        /// </summary>
        public bool _EEIsCashBasedCalculations { get { return (_Flags & 0x02) != 0; } set { _Flags = (byte)((_Flags & ~0x02) | (value ? 0x02 : 0)); } }
        public bool _EEDeclarationType { get { return (_Flags & 0x04) != 0; } set { _Flags = (byte)((_Flags & ~0x04) | (value ? 0x04 : 0)); } }
        /// <summary>
        /// Serie and batch can only be changed when journal is empty. Data manipulation
        /// </summary>
        public bool _BlockEditSerieBatch { get { return (_Flags & 0x08) != 0; } set { _Flags = (byte)((_Flags & ~0x08) | (value ? 0x08 : 0)); } }
        /// <summary>
        /// Inverted like _ProjectDimFromTrans: the setter stores 0x10 when the value is false, so a
        /// zero _Flags byte reads as true for both options.
        /// </summary>
        public bool _OneVoucherForAllTM {get {return (_Flags & 0x10) == 0;} set {_Flags = (byte)((_Flags & ~0x10) | (!value ? 0x10 : 0));}}
        /// <summary>
        /// Will always use ProjectDim on items when the dimension is set on projects
        /// </summary>
        public bool _ProjectDimFromTrans { get { return (_Flags & 0x20) == 0; } set { _Flags = (byte)((_Flags & ~0x20) | (!value ? 0x20 : 0)); } }
        public bool _AutoGDPR { get { return (_Flags & 0x40) != 0; } set { _Flags = (byte)((_Flags & ~0x40) | (value ? 0x40 : 0)); } }

        /// <summary>
        /// Only the other object's company id is tested. If it is nonzero, the ids are compared;
        /// otherwise the result falls back to reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as CompanySettings;
            if (a != null && a._CompanyId != 0) return (_CompanyId == a._CompanyId);
            return (object)this == (object)a;
        }

        /// <summary>
        /// Matches Equals, since settings for the same company hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _CompanyId;
        }

        public Type BaseEntityType()
        {
            return typeof(CompanySettings);
        }

        /// <summary>
        /// Each API threshold adds one save version. For example, API 89 passes ≥88 and gets 12,
        /// and API 75 passes ≥74 and gets 4. Below 68 the result is 2.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 93) return 15;
            if (ClientAPIVersion >= 92) return 14;
            if (ClientAPIVersion >= 90) return 13;
            if (ClientAPIVersion >= 88) return 12;
            if (ClientAPIVersion >= 87) return 11;
            if (ClientAPIVersion >= 84) return 10;
            if (ClientAPIVersion >= 83) return 9;
            if (ClientAPIVersion >= 82) return 8;
            if (ClientAPIVersion >= 80) return 7;
            if (ClientAPIVersion >= 77) return 6;
            if (ClientAPIVersion >= 76) return 5;
            if (ClientAPIVersion >= 74) return 4;
            if (ClientAPIVersion >= 68) return 3;
            return 2;
        }

        public int ClassId()
        {
            return 9;
        }

        /// <summary>
        /// The order below is the exact read order of loadFields, including the places where newer
        /// fields sit ahead of older ones.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // _MaxPennyDif comes first in the stream, but only from version 6 on.
            if (SaveVersion >= 6)
                Streaming.writeMoney(_MaxPennyDif, w);
            w.write(_DebtorVoucherSerie);
            w.write(_CreditorVoucherSerie);
            if (SaveVersion >= 8)
                w.write(_TMJournalVoucherSerie);
            // The blocks are nested, so each deeper group is written only inside the outer one.
            // For example, version 14 writes everything up to _OneTimeCreditor but not
            // _PaymentForCollection or _EDeliveryFee.
            if (SaveVersion >= 12)
            {
                w.write(_ProjectOrderVoucherSerie);
                w.write(_GDPRjoinDebtor);
                w.write(_GDPRjoinCreditor);
                w.writeByte(_GDPRYears);
                if (SaveVersion >= 13)
                {
                    w.writeByte(_GraceDays);
                    if (SaveVersion >= 14)
                    {
                        w.write(_OneTimeDebtor);
                        w.write(_OneTimeCreditor);
                        if (SaveVersion >= 15)
                        {
                            w.write(_PaymentForCollection);
                            w.write(_EDeliveryFee);
                        }
                    }
                }
            }
            // These two lower-version fields come after the nested version 12–15 block. Their
            // position must match the reads in loadFields, not their version order.
            if (SaveVersion >= 9)
                w.write(_ZeroInvoiceItem);
            if (SaveVersion >= 10)
                w.write(_ApproveSMTP);
            Streaming.writeMaxVal(_SalesOrder, int.MaxValue, w);
            Streaming.writeMaxVal(_PurchaceOrder, int.MaxValue, w);
            Streaming.writeMaxVal(_SalesOffer, int.MaxValue, w);
            Streaming.writeMaxVal(_SalesInvoice, int.MaxValue, w);
            Streaming.writeMaxVal(_PackNote, int.MaxValue, w);
            Streaming.writeMaxVal(_ProductionOrder, int.MaxValue, w);
            w.writeByte(_Flags);
            // Before version 5 three zero bytes fill this slot, and loadFields skips three strings
            // at the same spot.
            if (SaveVersion < 5)
            {
                w.writeByte0();
                w.writeByte0();
                w.writeByte0();
            }
            else
            {
                Streaming.writeMoney(Streaming.GetValueOrDefault(_EEInfAMinValue), w);
                Streaming.writeMoney(Streaming.GetValueOrDefault(_EEInfBMinValue), w);
            }
            // The organisation number is written only from version 4, through GetValueOrDefault.
            if (SaveVersion >= 4)
                w.writeNum(Streaming.GetValueOrDefault(_OrgNumber));
            if (SaveVersion >= 7)
            {
                w.writeByte(Streaming.GetValueOrDefault(_QueryBackGlobal));
                w.writeByte(Streaming.GetValueOrDefault(_QueryBackLocal));
            }
            // Both rounding nibbles travel together as a single byte.
            if (SaveVersion >= 11)
                w.writeByte(Streaming.GetValueOrDefault(_TMRounding));
        }

        /// <summary>
        /// Versions above 15 are rejected before any field is read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 15)
                VersionException.Exit(this, SavedWithVersion);
            // The company id comes from the reader and is never part of the stream.
            _CompanyId = r.CompanyId;
            // Read with the same version check as the guarded write in saveFields.
            if (SavedWithVersion >= 6)
                _MaxPennyDif = Streaming.readMoney(r);
            // Each key string is read with the type it refers to: NumberSerie here, and Debtor,
            // Creditor, PaymentTerm, InvItem and CompanySMTP further down.
            _DebtorVoucherSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            _CreditorVoucherSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            if (SavedWithVersion >= 8)
                _TMJournalVoucherSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
            if (SavedWithVersion >= 12)
            {
                _ProjectOrderVoucherSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
                _GDPRjoinDebtor = Streaming.ReadKeyStr(r, typeof(Debtor));
                _GDPRjoinCreditor = Streaming.ReadKeyStr(r, typeof(Creditor));
                _GDPRYears = Streaming.readByteNull(r);
                if (SavedWithVersion >= 13)
                {
                    _GraceDays = Streaming.readByteNull(r);
                    if (SavedWithVersion >= 14)
                    {
                        _OneTimeDebtor = Streaming.ReadKeyStr(r, typeof(Debtor));
                        _OneTimeCreditor = Streaming.ReadKeyStr(r, typeof(Creditor));
                        if (SavedWithVersion >= 15)
                        {
                            _PaymentForCollection = Streaming.ReadKeyStr(r, typeof(PaymentTerm));
                            _EDeliveryFee = Streaming.ReadKeyStr(r, typeof(InvItem));
                        }
                    }
                }
            }
            if (SavedWithVersion >= 9)
                _ZeroInvoiceItem = Streaming.ReadKeyStr(r, typeof(InvItem));
            // _ApproveSMTP holds a CompanySMTP key, which is that record's _Number through its
            // KeyStr property.
            if (SavedWithVersion >= 10)
                _ApproveSMTP = Streaming.ReadKeyStr(r, typeof(CompanySMTP));
            // Read back as 64-bit numbers and narrowed with an int cast.
            _SalesOrder = (int)r.readNum();
            _PurchaceOrder = (int)r.readNum();
            _SalesOffer = (int)r.readNum();
            _SalesInvoice = (int)r.readNum();
            _PackNote = (int)r.readNum();
            _ProductionOrder = (int)r.readNum();
            _Flags = r.readByte();
            // Matches the three zero bytes that saveFields writes for versions below 5. The EE
            // minimum values keep their previous contents.
            if (SavedWithVersion < 5)
            {
                r.SkipString();
                r.SkipString();
                r.SkipString();
            }
            else
            {
                // The two money values are read with readMoney32Null, though they were written
                // with writeMoney.
                _EEInfAMinValue = Streaming.readMoney32Null(r);
                _EEInfBMinValue = Streaming.readMoney32Null(r);
            }
            if (SavedWithVersion >= 4)
                _OrgNumber = Streaming.readNum32Null(r);
            if (SavedWithVersion >= 7)
            {
                _QueryBackGlobal = Streaming.readByteNull(r);
                _QueryBackLocal = Streaming.readByteNull(r);
            }
            if (SavedWithVersion >= 11)
                _TMRounding = Streaming.readByteNull(r);
        }

        /// <summary>
        /// Set-once: a nonzero id is never replaced through this setter.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #region company settings into 4 bit
        /// <summary>
        /// Start round on this day
        /// </summary>
        public int _RoundingStart { get { return _TMRounding & 0xF; } set { _TMRounding = (byte)((_TMRounding & 0xF0) | value); } }

        /// <summary>
        /// Stop round at this day
        /// </summary>
        public int _RoundingStop { get { return _TMRounding >> 4; } set { _TMRounding = (byte)((_TMRounding & 0x0F) | (value << 4)); } }
        #endregion
    }
}
