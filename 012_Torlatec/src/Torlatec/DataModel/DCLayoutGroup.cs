/*
 * Holds bank fields plus report and e-mail fields for setup type 1 or the purchase fields for
 * setup type 2. saveFields packs these fields into a private writer, stores the bytes in the
 * inherited _Data, and only then calls base.saveFields, which writes the header and that block.
 * loadFields runs the base first to obtain _Data and then parses it. Fields are read by position,
 * gated by the outer save version and by sub-version bytes b, so new fields must be appended after
 * existing ones behind a higher version or b value. SetCompanyBank copies the bank fields onto a
 * Company.
 */
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DCLayoutGroup : CompanyGroup
    {
        public string _NationalBank;
        public string _BankName;
        public string _SWIFT;
        public string _IBAN;
        public string _FIK;
        public string _Invoice;
        public string _Creditnote;
        public string _Packnote;
        public string _OrderConfirmation;
        public string _Offer;
        public string _InvoiceRep;
        public string _CreditnoteRep;
        public string _PacknoteRep;
        public string _OrderConfirmationRep;
        public string _OfferRep;
        public string _StatementRep;
        public string _StatementCurRep;
        public string _CollectionRep;
        public string _InterestNoteRep;
        public string _InterestNoteCurRep;
        public string _CollectionCurRep;
        public string _PickingListRep;
        public string _InvoiceEmail;
        public string _CreditnoteEmail;
        public string _PacknoteEmail;
        public string _OrderConfirmationEmail;
        public string _OfferEmail;
        public string _StatementEmail;
        public string _StatementCurEmail;
        public string _CollectionEmail;
        public string _InterestNoteEmail;
        public string _PickingListEmail;
        public string _PurchaseOrderRep;
        public string _PurchaseRequisitionRep;
        public string _PurchasePacknoteRep;
        public string _PurchaseRequestRep;
        public string _PurchaseInvoiceRep;
        public string _PurchaseCreditnoteRep;
        public string _PurchaseOrderEmail;
        public string _PurchaseRequisitionEmail;
        public string _PurchasePacknoteEmail;
        public string _PurchaseRequestEmail;
        public string _PurchaseInvoiceEmail;
        public string _PurchaseCreditnoteEmail;
        public string _PhotoAttachmentGroup;

        public override void saveFields(CustomWriter wOrg, int SaveVersion)
        {
            // Temporary writer for the _Data block, tied to the same company as the outer writer.
            StreamingManagerReuse w = StreamingManagerReuse.Create(wOrg.CompanyId);
            // Bank fields come first for every setup type, and the loader reads them in this same
            // order.
            Streaming.writeString(_NationalBank, w);
            Streaming.writeString(_SWIFT, w);
            Streaming.writeString(_IBAN, w);
            Streaming.writeString(_FIK, w);
            byte type = __SetupType();
            // Setup type 1 writes the non-purchase document, report and e-mail fields; any other
            // type except 2 writes only the bank fields and trailer.
            if (type == 1)
            {
                Streaming.writeString(_Invoice, w);
                Streaming.writeString(_Creditnote, w);
                Streaming.writeString(_Packnote, w);
                Streaming.writeString(_OrderConfirmation, w);
                Streaming.writeString(_Offer, w);
                Streaming.writeString(_InvoiceRep, w);
                Streaming.writeString(_CreditnoteRep, w);
                Streaming.writeString(_PacknoteRep, w);
                Streaming.writeString(_OrderConfirmationRep, w);
                Streaming.writeString(_OfferRep, w);
                // The statement, collection and interest note reports exist from format 2.
                if (SaveVersion >= 2)
                {
                    Streaming.writeString(_StatementRep, w);
                    Streaming.writeString(_CollectionRep, w);
                    Streaming.writeString(_InterestNoteRep, w);
                    Streaming.writeString(_StatementCurRep, w);
                }
                if (SaveVersion >= 3)
                {
                    byte b;
                    // b records how much of the e-mail section follows: 2 is the base set with the
                    // photo attachment group, 3 adds the currency interest note and collection
                    // reports, 4 the picking list report, and 5 the picking list e-mail. For
                    // example, SaveVersion 7 with a picking list report but no picking list e-mail
                    // gives b 4.
                    if (SaveVersion >= 7 && this._PickingListEmail != null)
                        b = 5;
                    else if (SaveVersion >= 7 && this._PickingListRep != null)
                        b = 4;
                    else if (SaveVersion >= 6)
                        b = 3;
                    else
                        b = 2;
                    w.write(b);
                    Streaming.writeString(_InvoiceEmail, w);
                    Streaming.writeString(_CreditnoteEmail, w);
                    Streaming.writeString(_PacknoteEmail, w);
                    Streaming.writeString(_OrderConfirmationEmail, w);
                    Streaming.writeString(_OfferEmail, w);
                    Streaming.writeString(_StatementEmail, w);
                    Streaming.writeString(_CollectionEmail, w);
                    Streaming.writeString(_InterestNoteEmail, w);
                    Streaming.writeString(_StatementCurEmail, w);
                    Streaming.writeString(_PhotoAttachmentGroup, w);
                    // Each level includes all lower ones, because every check uses
                    // greater-or-equal.
                    if (b >= 3)
                    {
                        Streaming.writeString(_InterestNoteCurRep, w);
                        Streaming.writeString(_CollectionCurRep, w);
                    }
                    if (b >= 4)
                        Streaming.writeString(_PickingListRep, w);
                    if (b >= 5)
                        w.write(_PickingListEmail);
                }
            }
            else if (type == 2 && SaveVersion >= 5)
            {
                // Purchase fields exist only from format 5. b is 4 when format 9 has a credit note
                // report or an invoice or credit note e-mail, 3 when format 6 has an invoice
                // report, and 1 otherwise. With b 4 the invoice report is also written, because b
                // ≥ 3 holds too.
                byte b;
                if (SaveVersion >= 9 && (this._PurchaseCreditnoteRep        != null ||
                                        this._PurchaseInvoiceEmail         != null ||
                                        this._PurchaseCreditnoteEmail      != null))
                  b = 4;
                else if (SaveVersion >= 6 && this._PurchaseInvoiceRep != null)
                    b = 3;
                else
                    b = 1;
                w.write(b);
                Streaming.writeString(_PurchaseOrderRep, w);
                Streaming.writeString(_PurchaseRequisitionRep, w);
                Streaming.writeString(_PurchasePacknoteRep, w);
                Streaming.writeString(_PurchaseRequestRep, w);
                Streaming.writeString(_PurchaseOrderEmail, w);
                Streaming.writeString(_PurchaseRequisitionEmail, w);
                Streaming.writeString(_PurchasePacknoteEmail, w);
                Streaming.writeString(_PurchaseRequestEmail, w);
                if (b >= 3)
                    Streaming.writeString(_PurchaseInvoiceRep, w);
                if (b >= 4)
                {
                    Streaming.writeString(_PurchaseCreditnoteRep, w);
                    Streaming.writeString(_PurchaseInvoiceEmail, w);
                    Streaming.writeString(_PurchaseCreditnoteEmail, w);
                }                
            }
            // From format 8, a marker byte 1 precedes the bank name; the loader reads the name
            // only when that byte is at least 1.
            if (SaveVersion >= 8)
            {
                w.write((byte)1);
                Streaming.writeString(_BankName, w);
            }
            // The block ends with a zero byte, which loadFields does not read.
            w.writeByte0();
            // _Data must be filled before base.saveFields, which writes it after the header.
            _Data = w.ToByteArrayAndExit();
            base.saveFields(wOrg, SaveVersion);
        }

        public override void loadFields(CustomReader rOrg, int SavedWithVersion)
        {
            // The base must run first: it rejects formats outside 5 to 9 and fills _Data, which is
            // parsed below.
            base.loadFields(rOrg, SavedWithVersion);
            // Reader over the inherited block; it is released at the end of this method.
            var r = StreamingManagerReuse.Create(_Data, rOrg.CompanyId);
            _NationalBank = r.readString();
            _SWIFT = r.readString();
            _IBAN = r.readString();
            _FIK = r.readString();
            byte type = __SetupType();
            if (type == 1)
            {
                _Invoice = r.readString();
                _Creditnote = r.readString();
                _Packnote = r.readString();
                _OrderConfirmation = r.readString();
                _Offer = r.readString();
                _InvoiceRep = r.readString();
                _CreditnoteRep = r.readString();
                _PacknoteRep = r.readString();
                _OrderConfirmationRep = r.readString();
                _OfferRep = r.readString();
                if (SavedWithVersion >= 2)
                {
                    _StatementRep = r.readString();
                    _CollectionRep = r.readString();
                    _InterestNoteRep = r.readString();
                    _StatementCurRep = r.readString();
                }
                // This byte is the writer's b and decides how much of the e-mail section follows.
                byte b = r.readByte();
                if (b >= 1 && SavedWithVersion >= 3)
                {
                    _InvoiceEmail = r.readString();
                    _CreditnoteEmail = r.readString();
                    _PacknoteEmail = r.readString();
                    _OrderConfirmationEmail = r.readString();
                    _OfferEmail = r.readString();
                    _StatementEmail = r.readString();
                    _CollectionEmail = r.readString();
                    _InterestNoteEmail = r.readString();
                    _StatementCurEmail = r.readString();
                    if (b >= 2)
                        _PhotoAttachmentGroup = r.readString();
                    if (b >= 3)
                    {
                        _InterestNoteCurRep = r.readString();
                        _CollectionCurRep = r.readString();
                    }
                    if (b >= 4)
                        _PickingListRep = r.readString();
                    if (b >= 5)
                        _PickingListEmail = r.readString();
                }
            }
            else if (type == 2 && SavedWithVersion >= 5)
            {
                // Same b as the writer: 1 is the base purchase set, 3 adds the invoice report, and
                // 4 adds the credit note report and the two e-mails.
                byte b = r.readByte();
                _PurchaseOrderRep = r.readString();
                _PurchaseRequisitionRep = r.readString();
                _PurchasePacknoteRep = r.readString();
                _PurchaseRequestRep = r.readString();
                _PurchaseOrderEmail = r.readString();
                _PurchaseRequisitionEmail = r.readString();
                _PurchasePacknoteEmail = r.readString();
                _PurchaseRequestEmail = r.readString();
                if (b >= 3)
                    _PurchaseInvoiceRep = r.readString();
                if (b >= 4)
                {
                    _PurchaseCreditnoteRep    = r.readString();
                    _PurchaseInvoiceEmail     = r.readString();
                    _PurchaseCreditnoteEmail  = r.readString();                    
                }                
            }
            // The bank name block exists from format 8, after the type-specific section.
            if (SavedWithVersion >= 8)
            {
                if (r.readByte() >= 1)
                    _BankName = r.readString();
            }
            r.Release();
        }

        /// <summary>
        /// Copies only non-null fields, so a field this group leaves unset keeps the company's
        /// existing value.
        /// </summary>
        public void SetCompanyBank(Company Comp)
        {
            if (_FIK != null)
                Comp._FIK = _FIK;
            if (_SWIFT != null)
                Comp._SWIFT = _SWIFT;
            if (_IBAN != null)
                Comp._IBAN = _IBAN;
            if (_NationalBank != null)
                Comp._NationalBank = _NationalBank;
            if (_BankName != null)
                Comp._BankName = _BankName;
        }
    }
}
