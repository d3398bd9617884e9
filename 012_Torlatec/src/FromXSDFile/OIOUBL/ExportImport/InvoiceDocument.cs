/*
 * Builds a UBL 2 invoice or credit note as XML from values the caller sets through properties and
 * the Add/Set methods, and rejects any profile except NES UBL profile 5 when constructed.
 * CreateRootElement picks the root name and namespace from the CreditNote flag. CreateDocument
 * then writes the header, references, attachments, parties, payment data, totals and lines in a
 * fixed order, and that order decides the element order in the output. The same CreditNote flag
 * also changes which header and payment elements get written. Parties, tax totals, monetary
 * totals, payment means and lines each write their own subtree through their Append methods, given
 * this instance and the shared XmlDocument.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Torlatec.Common.Utility;

namespace FromXSDFile.OIOUBL.ExportImport
{

    public class InvoiceDocument : BaseDocument, IInvoiceDocument
    {
        /// <summary>
        /// Legal id for the accounting customer. CreateDocument passes it to AppendCustomerParty,
        /// and when it is null or empty that party gets no legal entity element.
        /// </summary>
        protected string debtorCvr;
        /// <summary>
        /// Legal id shared by the payee and the buyer customer. CreateDocument passes it to both
        /// AppendPayeeParty and AppendBuyerCustomerParty.
        /// </summary>
        protected string debtorDlvCvr;

        public string DebtorCvr { get { return debtorCvr; } set { debtorCvr = value; } }
        public string DebtorDlvCvr { get { return debtorDlvCvr; } set { debtorDlvCvr = value; } }

        #region private constants

        protected const string XMLNS_INVOICE = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";
        protected const string XMLNS_CREDITNOTE = "urn:oasis:names:specification:ubl:schema:xsd:CreditNote-2";
        /// <summary>
        /// The only profile the constructor accepts, and the value ProfileId returns.
        /// </summary>
        protected const string PROFILE_ID_NES_UBL_PROFILE_5 = "urn:www.nesubl.eu:profiles:profile5:ver2.0";
        protected const string INVOICE_TAG_NAME = "Invoice";
        protected const string CREDITNOTE_TAG_NAME = "CreditNote";

        protected const string COPY_INDICATOR = "CopyIndicator";
        protected const string UUID_KEY = "UUID";
        protected const string ISSUE_DATE = "IssueDate";
        protected const string PROFORMA_TYPE_CODE = "325";
        protected const string STANDARDINVOICE_TYPE_CODE = "380";
        protected const string INVOICE_TYPE_CODE = "InvoiceTypeCode";
        protected const string INVOICE_TYPE_CODE_LIST = "urn:oioubl:codelist:invoicetypecode-1.1";

        protected const string DOCUMENT_TYPE_CODE_LIST = "UN/ECE 1001";

        protected const string DEFAULT_CURRENCY_CODE = "DKK";
        protected const string DOCUMENT_CURRENCY_CODE = "DocumentCurrencyCode";
        protected const string ACCOUNTING_COST_CODE = "AccountingCost";
        protected const string DISCREPANCYRESPONSE = "DiscrepancyResponse";
        protected const string REFERENCEID = "ReferenceID";
        protected const string DESCRIPTION = "Description";
        protected const string ORDER_REF = "OrderReference";
        protected const string BILLING_REF = "BillingReference";
        protected const string INVOICE_DOC_REF = "InvoiceDocumentReference";
        protected const string SALESORDER_ID = "SalesOrderID";
        protected const string CUSTOMER_REF = "CustomerReference";
        protected const string ADDITIONAL_DOC_REF = "AdditionalDocumentReference";
        /// <summary>
        /// Key under which each SetAttachedInvoicePdf overload stores its single attachment, after
        /// clearing the existing ones.
        /// </summary>
        protected const string ATTACHMENT_ID = "Invoice";

        protected const string ACCOUNTING_SUPPLIER_PARTY = "AccountingSupplierParty";
        protected const string SELLER_SUPPLIER_PARTY = "SellerSupplierParty";
        protected const string SUPPLIERASSIGNEDACCOUNTID = "SupplierAssignedAccountID";
        protected const string PARTY = "Party";
        protected const string ACCOUNTING_CUSTOMER_PARTY = "AccountingCustomerParty";
        protected const string BUYER_CUSTOMER_PARTY = "BuyerCustomerParty";
        protected const string PAYEE_PARTY = "PayeeParty";


        protected const string ERR_INVOICEID_IS_NULL_OR_WHITESPACE = "Invoice id is mandatory and can not be null or whitespace";
        protected const string ERR_ISSUEDATE_IS_NULL = "Issue date is mandatory and can not be null.";
        protected const string ERR_INVALID_PROFILE = "The profile {0} is not valid for invoices";
        protected const string ERR_CURRENCY_IS_NULL_OR_WHITESPACE = "Currency code is mandatory and can not be null or whitespace";
        protected const string ERR_SALESORDER_ID_IS_NULL_OR_WHITESPACE = "Salesorder id is mandatory and can not be null or whitespace";
        protected const string ERR_SALESORDER_ISSUEDATE_IS_NULL = "Salesorder issue date is mandatory and can not be null.";


        #endregion
        /// <summary>
        /// Written unconditionally as the first child of the root by CreateDocument.
        /// </summary>
        protected string invoiceId;
        protected string uuid;
        protected System.DateTime issueDate;

        /// <summary>
        /// When true, the root becomes CreditNote with its own namespace and no InvoiceTypeCode is
        /// written unless Proforma is set. A DiscrepancyResponse is added, and a BillingReference
        /// is added when InvoiceSettlement is non-null. Delivery, payment means and payment terms
        /// are skipped.
        /// </summary>
        public bool CreditNote { get { return creditNote; } set { creditNote = value; } }
        public List<InvoiceLine> Lines => lines;

        public LegalMonetaryTotal LegalMonetaryTotal { get { return legalMonetaryTotal; } set { legalMonetaryTotal = value; } }
        public TaxTotal TaxTotal { get { return taxTotal; } set { taxTotal = value; } }

        /// <summary>
        /// Any non-zero value makes CreateDocument call AllowanceCharge.Append, so AllowanceCharge
        /// must be set whenever this is non-zero.
        /// </summary>
        public double EndDiscount { get { return endDiscount; } set { endDiscount = value; } }
        public System.DateTime CashDiscountDate { get { return cashDiscountDate; } set { cashDiscountDate = value; } }
        public double CashDiscount { get { return cashDiscount; } set { cashDiscount = value; } }

        public System.DateTime DueDate { get { return dueDate; } set { dueDate = value; } }

        
        /// <summary>
        /// Gets or sets the supplier party.
        /// On an invoice, the supplier is normally party that performed the service, while the seller is the one being invoiced.
        /// </summary>
        public override Party SupplierParty
        {
            get { return supplierParty; }
            set
            {
                supplierParty = (Party)value;
            }
        }
        /// <summary>
        /// Optional. When null, AppendSellerSupplierParty writes nothing.
        /// </summary>
        public Party SellerSupplierParty { get { return sellerSupplierParty; } set { sellerSupplierParty = value; } }

        public string CustomerReference { get { return customerReference; } set { customerReference = value; } }

        /// <summary>
        /// Gets or sets the sales order issue date.
        /// </summary>
        public System.DateTime SalesOrderIssueDate {
            get
            {
                return salesOrderIssueDate;
            }
            set 
            {
                salesOrderIssueDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the sales order id.
        /// </summary>
        public string SalesOrderId 
        {
            get 
            {
                return salesOrderId;
            }
            set 
            {
                salesOrderId = value;
            }
            
        }
        /// <summary>
        /// Gets or sets the cost code/works order.
        /// </summary>
        public string AccountingCostCode 
        {
            get 
            {
                return accountingCostCode;
            }
            set
            {
                accountingCostCode = value;
            }
        }

        public string CurrencyCode 
        {
            get 
            {
                return currencyCode;
            }
            set
            {
                currencyCode = value;
            }
        
        
        }

        /// <summary>
        /// Gets or sets the note element which is under the invoice element.
        /// </summary>
        public string Note 
        {
            get 
            {
                return note;
            }
            set 
            {
                note = value;
            }
          
            
        
        }
        /// <summary>
        /// Indicates whether the invoice/credit note is a proforma or not.
        /// The invoice/credit note is in default turned out to be false.
        /// </summary>
        public bool Proforma 
        { 
            get
            {
                return proforma;
            }
            set 
            {
                proforma = value;
            }
               
        }

        /// <summary>
        /// Indicates whether or not the peppol profile used for billing/invoicing is the OIOUBL or the global peppol.
        /// The default value is false which refers for the OIOUBL profile for BIS billing.
        /// </summary>
        public override bool IsPeppol {
            get
            {
                return isPeppol;
            }
            set
            {
                isPeppol = value;
            }
        }
        public override bool IncludeSBDEnvelope
        {
            get { return includeSBDEnvelope; }
            set { includeSBDEnvelope = value; }
        }
        public override string MessageUuId
        {
            get { return messageUuId; }
            set { messageUuId = value; }
        }
        /// <summary>
        /// Gets or sets the IssueDate for the invoice.
        /// </summary>
        public System.DateTime IssueDate { get { return issueDate; }  set { issueDate = value; } }
        /// <summary>
        /// Gets or sets the invoice id.
        /// </summary>
        public string InvoiceId { get { return invoiceId;} set { invoiceId = value; } }
        /// <summary>
        /// Gets or sets the UUID.
        /// </summary>
        public string UUID { get { return uuid; } set { uuid = value; } }
           
        /// <summary>
        /// Gets or sets the copyIndicator value. 
        /// </summary>
        public CopyIndicator CopyIndicator { get { return copyIndicator;} set { copyIndicator = value; } }
        /// <summary>
        /// Has three states as used here. None leaves CopyIndicator out of the root, and True or
        /// False write it. In OrderReference and in embedded attachments, every state other than
        /// True is written as FALSE, so None still appears there as false.
        /// </summary>
        protected CopyIndicator copyIndicator;

        /// <summary>
        /// Fixed to profile 5, matching the constructor check that rejects every other profile.
        /// </summary>
        protected override string ProfileId
        {
            get { return PROFILE_ID_NES_UBL_PROFILE_5; }
        }
        public override Party CustomerParty { get { return customerParty; } set { customerParty = (Party)value; } }

        public Party BuyerCustomerParty { get { return buyerCustomerParty; } set { buyerCustomerParty = (Party)value; } }
        protected Party buyerCustomerParty;

        public Party PayeeParty { get { return payeeParty; } set { payeeParty = (Party)value; } }
        protected Party payeeParty;

        public Delivery Delivery { get { return delivery; } set { delivery = value; } }
        public PaymentTerms PaymentTerms { get { return paymentTerms; } set { paymentTerms = value; } }
        public AllowanceCharge AllowanceCharge { get { return allowanceCharge; } set { allowanceCharge = value; } }
        

        #region private fields
        protected double endDiscount = 0.0d;
        protected double cashDiscount = 0.0d;
        protected System.DateTime cashDiscountDate;
        protected string note;
        protected string currencyCode;
        protected string accountingCostCode;
        protected string salesOrderId;
        /// <summary>
        /// Written as the OrderReference ID.
        /// </summary>
        protected string requistionNumber;
        /// <summary>
        /// Written as the BillingReference invoice document ID, but only for credit notes and only
        /// when non-null.
        /// </summary>
        protected string invoiceSettlement;
        protected bool creditNote;
        protected System.DateTime salesOrderIssueDate;
        protected string customerReference;

        protected Party supplierParty;
        protected Party sellerSupplierParty = null;
        protected Party customerParty;

        public string RequisitionNumber { get { return requistionNumber; } set { requistionNumber = value; } }
        public string InvoiceSettlement { get { return invoiceSettlement; } set { invoiceSettlement = value; } }

        protected Delivery delivery;
        protected PaymentTerms paymentTerms;
        protected AllowanceCharge allowanceCharge;
        /// <summary>
        /// Kept in insertion order. AppendPaymentMeans numbers the entries from that order.
        /// </summary>
        protected List<PaymentMeans> paymentMeans;
        protected System.DateTime dueDate;
        protected TaxTotal taxTotal;
        protected LegalMonetaryTotal legalMonetaryTotal;

        protected List<InvoiceLine> lines;
        protected bool proforma;
        /// <summary>
        /// Selects which customer identifier goes into the accounting customer's
        /// PartyIdentification: the Peppol endpoint when true, the ordinary endpoint otherwise.
        /// </summary>
        protected bool isPeppol = false;
        protected bool includeSBDEnvelope = false;

        protected string messageUuId;
        #endregion

        #region public constructors / destructor

        /// <summary>
        /// Intializes a new instance of the <see cref="InvoiceDocument"/> class.
        /// </summary>
        /// <param name="profile">The profile of the invoice</param>
        public InvoiceDocument(Profile profile = Profile.NES_UBL_PROFILE5_VER20) : base(DocumentType.Invoice, profile)
        {
            // validated for contract compliance.
            if (profile != Profile.NES_UBL_PROFILE5_VER20)
            {
                // Any other profile fails here, before any defaults are set.
                throw new InvalidProfileException(string.Format(ERR_INVALID_PROFILE, profile));
            }

            // Codelist values
            copyIndicator = CopyIndicator.False;
            // With a null UUID, CreateDocument leaves out the UUID element.
            uuid = null;
            // CreateDocument writes IssueDate unconditionally, so the caller is expected to
            // replace this default.
            issueDate = System.DateTime.MinValue;
            // DocumentCurrencyCode is always written, so it falls back to this default when the
            // caller sets nothing.
            currencyCode = DEFAULT_CURRENCY_CODE;
            salesOrderIssueDate = System.DateTime.MinValue;
            customerReference = null;

            // The 4 is only an initial capacity and does not limit how many payment means can be
            // added.
            paymentMeans = new List<PaymentMeans>(4);

            //can be changed later:
            dueDate = System.DateTime.MinValue;
            // Created here so that Lines and the loop at the end of CreateDocument never see null.
            lines = new List<InvoiceLine>();
        }
        #endregion

        #region pubic methods
        public void AddPaymentMeans(PaymentMeans paymentMeans)
        {
            // Entries are appended in call order, which becomes their sequence number in
            // AppendPaymentMeans.
            this.paymentMeans.Add(paymentMeans);
        }
        public void AddPaymentMeansFIK(string instructionId, string accountId, int paymentCodeOption)
        {
            PaymentMeansFIK paymentMeansFIK = new PaymentMeansFIK(instructionId, accountId, paymentCodeOption);
            this.AddPaymentMeans(paymentMeansFIK);
        }
        public void AddPaymentMeansBBAN(string bban, string note, string regnum, string name, string accType)
        {
            PaymentMeansBBAN pm = new PaymentMeansBBAN(bban, note, regnum, name, accType);
            this.AddPaymentMeans(pm);
        }
        public void AddPaymentMeansDirectDebit(string instructionId)
        {
            PaymentMeansDirectDebit pmdir = new PaymentMeansDirectDebit(instructionId);
            this.AddPaymentMeans(pmdir);
        }
        public void AddPaymentMeansIBAN(string iban, string note, string swift, string name)
        {
            PaymentMeansIBAN pmiban = new PaymentMeansIBAN(iban, note, swift, name);
            this.AddPaymentMeans(pmiban);
        }
        public void AddPaymentMeansZZZ(string paymentID, int peppolPaymentCodeID, string OCRKID, string name)
        {
            // Uses the flag-first PaymentMeansIBAN constructor, passing true, instead of a
            // separate payment means type.
            PaymentMeansIBAN pmzz = new PaymentMeansIBAN(true, paymentID, peppolPaymentCodeID, OCRKID, name);
            this.AddPaymentMeans(pmzz);
        }
        /// <summary>
        /// This method set the invoice's attached pdf which is specified by the path argument.
        /// </summary>
        /// <param name="path">Specifies the path to the PDF file which we want to attach to the invoice.</param>
        public void SetAttachedInvoicePdf(string path)
        {
            // Clearing first leaves this PDF as the only attachment, no matter what was added
            // before.
            this.documents.Clear();
            AddDocument(ATTACHMENT_ID, path);
        }

        /// <summary>
        /// This method set the invoice's attached pdf which is loaded from a stream.
        /// </summary>
        /// <param name="docStream"></param>
        public void SetAttachedInvoicePdf(Stream docStream)
        {
            this.documents.Clear();
            AddDocument(ATTACHMENT_ID, docStream);
        }
        /// <summary>
        /// This method set the invoice's attached pdf which is loaded from a byte array.
        /// </summary>
        /// <param name="docBytes"></param>
        public void SetAttachedInvoicePdf(byte[] docBytes)
        {
            this.documents.Clear();
            AddDocument(ATTACHMENT_ID, docBytes);
        }

        /// <summary>
        /// Sets more than one attached documents (pdf/images...) as the invoice's attached documents.
        /// </summary>
        /// <param name="attachments">List of the documents to attach</param>
        public void SetAttachedInvoiceMultiple(List<EmbeddedDocument> attachments)
        {
            // Replaces all existing attachments with the given list, added through the base
            // AddMultipleDocuments.
            this.documents.Clear();
            AddMultipleDocuments(attachments);
        }

        #endregion
        #region private methods
        /// <summary>
        /// This method creates the root element of the output xml, "<Invoice>" or "<CreditNote>", with the matching namespace.
        /// </summary>
        /// <param name="doc">Is the XmlDocument in which the root element is created.</param>
        protected override XmlElement CreateRootElement(XmlDocument doc)
        {
            // The element name and the namespace both follow creditNote, so toggling CreditNote
            // after creation changes both together.
            var root = doc.CreateElement(creditNote ? CREDITNOTE_TAG_NAME : INVOICE_TAG_NAME);
            root.SetAttribute(XMLNS, creditNote ? XMLNS_CREDITNOTE : XMLNS_INVOICE);

            return root;
        }

        protected override void ValidateValues()
        {

        }


        /// <summary>
        /// Sets the invoice as a standard invoice with InvoiceTypeCode = 380.
        /// (http://www.oioubl.info/Filelager/Codelists_v1-1.htm#InvoiceTypeCode).
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        protected void SetStandardInvoice(XmlDocument doc, XmlElement root)
        {
            // Writes 380 with the list agency and list id attributes. CreateDocument calls this
            // only for non-proforma invoices.
            var elm = AppendCbcElement(doc, root, INVOICE_TYPE_CODE, STANDARDINVOICE_TYPE_CODE);
            elm.SetAttribute(LIST_AGENCY_ID, SCHEME_AGENCY_ID_VAL);
            elm.SetAttribute(LIST_ID, INVOICE_TYPE_CODE_LIST);
        }
        /// <summary>
        /// Sets the invoice as a profo or a sample invoice with InvoiceTypeCode = 325. 
        /// (http://www.oioubl.info/Filelager/Codelists_v1-1.htm#InvoiceTypeCode).
        /// </summary>
        /// <param name="doc">Represents the root of the XML tree to which you can interconnect the elemnts and attributes.</param>
        /// <param name="root">Represents the root element of the XML file.</param>
        protected void SetProforma(XmlDocument doc, XmlElement root)
        {
            // CreateDocument calls this whenever Proforma is set, including for credit notes,
            // which otherwise get no type code.
            XmlElement itc = AppendCbcElement(doc, root, INVOICE_TYPE_CODE, PROFORMA_TYPE_CODE);
            itc.SetAttribute(LIST_AGENCY_ID, SCHEME_AGENCY_ID_VAL);
            itc.SetAttribute(LIST_ID, INVOICE_TYPE_CODE_LIST);
        }

        /// <summary>
        /// If it is a credit note to avoid errors appending the element AppendDiscrepancyResponse(XmlDocument doc, XmlElement root)
        /// has to be called befor the method AppendOrderReference(XmlDocument doc, XmlElement root). 
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        protected void AppendDiscrepancyResponse(XmlDocument doc, XmlElement root)
        {
            // Written only for credit notes, between AccountingCost and OrderReference in
            // CreateDocument.
            XmlElement discrepancyresponse = AppendCacElement(doc, root, DISCREPANCYRESPONSE);
            // ReferenceID and Description are fixed values, not taken from any property.
            AppendCbcElement(doc, discrepancyresponse, REFERENCEID, "1");
            AppendCbcElement(doc, discrepancyresponse, DESCRIPTION, "Kreditnota ifølge aftale");



        }

        protected void AppendOrderReference(XmlDocument doc, XmlElement root)
        {
            // Written for every document, invoice or credit note. RequisitionNumber becomes the ID
            // and SalesOrderId becomes SalesOrderID.
            XmlElement orderreference = AppendCacElement(doc, root, ORDER_REF);


            AppendCbcElement(doc, orderreference, ID, requistionNumber);
            AppendCbcElement(doc, orderreference, SALESORDER_ID, salesOrderId);
        
            // Example: with copyIndicator None the root omits CopyIndicator, but this line still
            // writes FALSE.
            AppendCbcElement(doc, orderreference, COPY_INDICATOR, copyIndicator == CopyIndicator.True ? TRUE : FALSE);
            AppendCbcElement(doc, orderreference, ISSUE_DATE, salesOrderIssueDate);
            // CustomerReference is the only optional child here and is skipped when null or blank.
            if (!string.IsNullOrWhiteSpace(customerReference))
            {
                AppendCbcElement(doc, orderreference, CUSTOMER_REF, customerReference);
            }
            
        }

        protected void AppendBillingReference(XmlDocument doc, XmlElement root)
        {
            // Nests InvoiceDocumentReference inside BillingReference and writes invoiceSettlement
            // as its ID.
            XmlElement billingreference = AppendCacElement(doc, root, BILLING_REF);

            XmlElement invoicedocumentreference = AppendCacElement(doc, billingreference, INVOICE_DOC_REF);
            AppendCbcElement(doc,invoicedocumentreference,ID,invoiceSettlement);
        }

        internal void AppendEmbeddedDocument(XmlDocument doc, XmlElement root, EmbeddedDocument document)
        {
            XmlElement additional_doc_ref = AppendCacElement(doc, root, ADDITIONAL_DOC_REF);
            // Each attachment carries its own ID, so several AdditionalDocumentReference elements
            // can follow each other.
            AppendCbcElement(doc, additional_doc_ref, ID, document.ID);

            AppendCbcElement(doc, additional_doc_ref, COPY_INDICATOR, copyIndicator == CopyIndicator.True ? TRUE : FALSE);

            // The document type code comes from the attachment itself, unlike
            // AppendExternalDocument, which always writes the standard invoice code.
            AppendCbcElement(doc, additional_doc_ref, DOCUMENT_TYPE_CODE, document.DocumentType);

            XmlElement attachment = AppendCacElement(doc, additional_doc_ref, ATTACHMENT);
            // The encoded content becomes the element text. The attributes declare file name, MIME
            // code, BASE64 encoding and UTF8 charset.
            XmlElement binary_obj = AppendCbcElement(doc, attachment, BINARY_OBJ, document.EncodedDocument);
            binary_obj.SetAttribute(FILE_NAME, document.Filename);
            binary_obj.SetAttribute(MIME_CODE, document.MimeCode);
            binary_obj.SetAttribute(ENCODING_CODE, BASE64);
            binary_obj.SetAttribute(CHARSET_CODE, UTF8);
        }

        internal void AppendExternalDocument(XmlDocument doc, XmlElement root, EmbeddedDocument document)
        {
            XmlElement additional_doc_ref = AppendCacElement(doc, root, ADDITIONAL_DOC_REF);
            AppendCbcElement(doc, additional_doc_ref, ID, document.ID);

            // 380 is Invoice. This implies that the referenced attachment is an invoice.
            var doctype = AppendCbcElement(doc, additional_doc_ref, DOCUMENT_TYPE_CODE, STANDARDINVOICE_TYPE_CODE);
            doctype.SetAttribute(LIST_AGENCY_ID, "6");
            doctype.SetAttribute(LIST_ID, DOCUMENT_TYPE_CODE_LIST);

            XmlElement attachment = AppendCacElement(doc, additional_doc_ref, ATTACHMENT);
            XmlElement external_reference = AppendCacElement(doc, attachment, EXTERNALREF);
            // Only the URL is written; no file content is embedded for external documents.
            AppendCbcElement(doc, external_reference, EXTERNALURI, document.URL);
        }

        protected void AppendEmbeddedDocuments(XmlDocument doc, XmlElement root)
        {
            // A null URL means the content is embedded as binary. Any non-null URL, even an empty
            // one, produces an external reference instead.
            foreach (EmbeddedDocument document in documents.Values)
            {
                if (document.URL == null)
                    AppendEmbeddedDocument(doc, root, document);
                else
                    AppendExternalDocument(doc, root, document);
            }
        }

        /// <summary>
        /// Appends supplier party to the XML document.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        protected void AppendSupplierParty(XmlDocument doc, XmlElement root)
        {
            if (supplierParty != null)
            {
                XmlElement acountingSupplierParty = AppendCacElement(doc, root, ACCOUNTING_SUPPLIER_PARTY);

                XmlElement party = AppendCacElement(doc, acountingSupplierParty, PARTY);

                // id and schemeID start as the party's own values and may be rewritten below
                // before they are used for EndpointID only.
                string id = supplierParty.EndpointId;
                string schemeID = supplierParty.EndpointIdType.SchemeID;

                // Rewrites a ZZZ-scheme id that starts with COUNTRYID_FO. The COUNTRYID_FO text is
                // removed, the rest is left-padded with zeros to 8 characters, and COUNTRYID_DK is
                // put in front. For example, COUNTRYID_FO plus 123456 becomes COUNTRYID_DK plus
                // 00123456. A remainder longer than 8 characters is not shortened.
                if(schemeID == PARTYTAXSCHEMEID_ZZZ && id != null && id.StartsWith(COUNTRYID_FO))
                {
                    id = COUNTRYID_DK + StringBuilderReuse.Create(id).Remove(COUNTRYID_FO).ToStringAndRelease().PadLeft(8, '0');
                    schemeID = "DK:CVR";
                }

                // Only EndpointID uses the possibly rewritten id and scheme.
                AppendCbcElement(doc, party, ENDPOINT_ID, id).SetAttribute(SCHEME_ID_KEY, schemeID);

                XmlElement partyIdentification = AppendCacElement(doc, party, PARTY_IDENTIFICATION);
                // PartyIdentification keeps the unmodified EndpointId and scheme, so after a
                // rewrite the two ids differ.
                AppendCbcElement(doc, partyIdentification, ID, supplierParty.EndpointId).SetAttribute(SCHEME_ID_KEY, supplierParty.EndpointIdType.SchemeID);
                
                XmlElement partyName = AppendCacElement(doc, party, PARTY_NAME);
                AppendCbcElement(doc, partyName, NAME, supplierParty.Name);

                AppendPostalAddress(doc, party, POSTAL_ADDRESS, supplierParty.PostalAddress);

                // Each tax scheme writes its own PartyTaxScheme element under Party, in list
                // order, so PartyTaxSchemes must not be null.
                foreach (PartyTaxScheme pts in supplierParty.PartyTaxSchemes)
                {
                    pts.Append(this, doc, party);
                }

                // The legal entity uses the party's own endpoint id and scheme plus
                // CompanyLegalId, not the rewritten values.
                AppendLegalEntity(doc, party, supplierParty.Name, supplierParty.EndpointIdType.SchemeID, supplierParty.EndpointId, supplierParty.PostalAddress, supplierParty.CompanyLegalId);
                AppendContactPerson(doc, party, supplierParty);

            }
        }

        protected void AppendSellerSupplierParty(XmlDocument doc, XmlElement root)
        {
            if (sellerSupplierParty != null)
            {
                // This local XmlElement has the same name as the field, so the party data below is
                // read through this.sellerSupplierParty.
                XmlElement sellerSupplierParty = AppendCacElement(doc, root, SELLER_SUPPLIER_PARTY);

                XmlElement party = AppendCacElement(doc, sellerSupplierParty, PARTY);

                string id = this.sellerSupplierParty.EndpointId;
                string schemeID = this.sellerSupplierParty.EndpointIdType.SchemeID;

                // Same COUNTRYID_FO to COUNTRYID_DK endpoint rewrite as in AppendSupplierParty,
                // again applied to EndpointID only.
                if (schemeID == PARTYTAXSCHEMEID_ZZZ && id != null && id.StartsWith(COUNTRYID_FO))
                {
                    id = COUNTRYID_DK + StringBuilderReuse.Create(id).Remove(COUNTRYID_FO).ToStringAndRelease().PadLeft(8, '0');
                    schemeID = "DK:CVR";
                }

                AppendCbcElement(doc, party, ENDPOINT_ID, id).SetAttribute(SCHEME_ID_KEY, schemeID);

                XmlElement partyIdentification = AppendCacElement(doc, party, PARTY_IDENTIFICATION);
                AppendCbcElement(doc, partyIdentification, ID, this.sellerSupplierParty.EndpointId).SetAttribute(SCHEME_ID_KEY, this.sellerSupplierParty.EndpointIdType.SchemeID);

                XmlElement partyName = AppendCacElement(doc, party, PARTY_NAME);
                AppendCbcElement(doc, partyName, NAME, this.sellerSupplierParty.Name);

                AppendPostalAddress(doc, party, POSTAL_ADDRESS, this.sellerSupplierParty.PostalAddress);

                // The legal id is taken from the seller supplier party itself.
                AppendLegalEntity(doc, party, this.sellerSupplierParty.Name, this.sellerSupplierParty.EndpointIdType.SchemeID, this.sellerSupplierParty.EndpointId, this.sellerSupplierParty.PostalAddress, this.sellerSupplierParty.CompanyLegalId);
                AppendContactPerson(doc, party, this.sellerSupplierParty);
            }
        }

        protected void AppendContactPerson(XmlDocument doc, XmlElement partyElement, Party party)
        {
            // The ContactPerson element and its ID are always written, so every party passed here
            // must have a non-null ContactPerson. Name, phone and email follow only when
            // non-blank.
            XmlElement contactPerson = AppendCacElement(doc, partyElement, CONTACT_PERSON);
            AppendCbcElement(doc, contactPerson, ID, party.ContactPerson.Id);

            if (!string.IsNullOrWhiteSpace(party.ContactPerson.Name))
            {
                AppendCbcElement(doc, contactPerson, NAME, party.ContactPerson.Name);
            }
            if (!string.IsNullOrWhiteSpace(party.ContactPerson.Phone))
            {
                AppendCbcElement(doc, contactPerson, PHONE, party.ContactPerson.Phone);
            }
            if (!string.IsNullOrWhiteSpace(party.ContactPerson.Email))
            {
                AppendCbcElement(doc, contactPerson, EMAIL, party.ContactPerson.Email);
            }
        }
        /// <summary>
        /// Appends customer party to the XML document.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        protected void AppendCustomerParty(XmlDocument doc, XmlElement root, string legalId)
        {
            // A null customer party produces no AccountingCustomerParty element at all.
            if (customerParty != null)
            {
                XmlElement acountingCustomerParty = AppendCacElement(doc, root, ACCOUNTING_CUSTOMER_PARTY);
                // SupplierAssignedAccountID comes before Party inside AccountingCustomerParty, so
                // this check must stay ahead of the Party element.
                if (customerParty.SupplierAssignedAccountID != null)
                {
                    AppendCbcElement(doc, acountingCustomerParty, SUPPLIERASSIGNEDACCOUNTID, customerParty.SupplierAssignedAccountID);
                }

                XmlElement party = AppendCacElement(doc, acountingCustomerParty, PARTY);

                // EndpointID always uses the ordinary endpoint id and scheme. Only
                // PartyIdentification below switches on isPeppol.
                AppendCbcElement(doc, party, ENDPOINT_ID, customerParty.EndpointId).SetAttribute(SCHEME_ID_KEY, customerParty.EndpointIdType.SchemeID);

                XmlElement partyIdentification = AppendCacElement(doc, party, PARTY_IDENTIFICATION);

                if (isPeppol)
                    AppendCbcElement(doc, partyIdentification, ID, customerParty.EndpointPeppol).SetAttribute(SCHEME_ID_KEY, customerParty.EndpointPeppolType.SchemeID);
                else
                    AppendCbcElement(doc, partyIdentification, ID, customerParty.EndpointId).SetAttribute(SCHEME_ID_KEY, customerParty.EndpointIdType.SchemeID);

                XmlElement partyName = AppendCacElement(doc, party, PARTY_NAME);
                AppendCbcElement(doc, partyName, NAME, customerParty.Name);

                AppendPostalAddress(doc, party, POSTAL_ADDRESS, customerParty.PostalAddress);

                // The legal entity is written only when a legal id is given. It always uses the
                // DK_CVR scheme, whatever the customer's endpoint scheme is.
                if (!string.IsNullOrEmpty(legalId))
                    AppendLegalEntity(doc, party, customerParty.Name, EndpointIdType.DK_CVR.SchemeID, legalId, customerParty.PostalAddress, customerParty.CompanyLegalId);

                AppendContactPerson(doc, party, customerParty);
            }
        }

        protected void AppendBuyerCustomerParty(XmlDocument doc, XmlElement root, string legalId)
        {
            if (buyerCustomerParty != null)
            {
                XmlElement acountingCustomerParty = AppendCacElement(doc, root, BUYER_CUSTOMER_PARTY);

                XmlElement party = AppendCacElement(doc, acountingCustomerParty, PARTY);

                // Party should always be DK so only include Endpoint id with attribute
                // when it is a DK existing company part.
                if (!String.IsNullOrEmpty(buyerCustomerParty.EndpointId))
                {
                    // EndpointID is added only for COUNTRYID_DK or COUNTRYID_GL addresses, and
                    // PostalAddress must be non-null for this check.
                    if (buyerCustomerParty.PostalAddress.CountryId == COUNTRYID_DK || buyerCustomerParty.PostalAddress.CountryId == COUNTRYID_GL)
                    {
                        AppendCbcElement(doc, party, ENDPOINT_ID, buyerCustomerParty.EndpointId).SetAttribute(SCHEME_ID_KEY, buyerCustomerParty.EndpointIdType.SchemeID);
                    }
                    // PartyIdentification is written for any non-empty EndpointId, whatever the
                    // country.
                    XmlElement partyIdentification = AppendCacElement(doc, party, PARTY_IDENTIFICATION);
                    AppendCbcElement(doc, partyIdentification, ID, buyerCustomerParty.EndpointId).SetAttribute(SCHEME_ID_KEY, buyerCustomerParty.EndpointIdType.SchemeID);
                }

                XmlElement partyName = AppendCacElement(doc, party, PARTY_NAME);
                AppendCbcElement(doc, partyName, NAME, buyerCustomerParty.Name);

                AppendPostalAddress(doc, party, POSTAL_ADDRESS, buyerCustomerParty.PostalAddress);
                if (!String.IsNullOrEmpty(legalId))
                {
                    var Country = buyerCustomerParty.PostalAddress.CountryId;
                    // Foreign legal ids get the country id prefixed once. For example, CountryId
                    // "SE" with legalId "5560001234" gives "SE5560001234", and "SE5560001234"
                    // stays unchanged.
                    if (Country != COUNTRYID_DK && Country != COUNTRYID_GL && !legalId.StartsWith(Country))
                        legalId = Country + legalId;
                    // CompanyLegalId is passed as null here, unlike for the accounting parties.
                    AppendLegalEntity(doc, party, buyerCustomerParty.Name, EndpointIdType.DK_CVR.SchemeID, legalId, buyerCustomerParty.PostalAddress, null);
                }
                AppendContactPerson(doc, party, buyerCustomerParty);
            }
        }

        protected void AppendPayeeParty(XmlDocument doc, XmlElement root, string legalId)
        {
            if (payeeParty != null)
            {
                // Unlike the other parties, the endpoint, identification, name, address, legal
                // entity and contact elements go directly under PayeeParty, with no nested Party
                // element.
                XmlElement payee = AppendCacElement(doc, root, PAYEE_PARTY);

                // Party should always be DK so only include Endpoint id with attribute
                // when it is a DK existing company part.
                if (!String.IsNullOrEmpty(payeeParty.EndpointId))
                {
                    if (payeeParty.PostalAddress.CountryId == COUNTRYID_DK || payeeParty.PostalAddress.CountryId == COUNTRYID_GL)
                    {
                        AppendCbcElement(doc, payee, ENDPOINT_ID, payeeParty.EndpointId).SetAttribute(SCHEME_ID_KEY, payeeParty.EndpointIdType.SchemeID);
                    }
                    XmlElement partyIdentification = AppendCacElement(doc, payee, PARTY_IDENTIFICATION);
                    AppendCbcElement(doc, partyIdentification, ID, payeeParty.EndpointId).SetAttribute(SCHEME_ID_KEY, payeeParty.EndpointIdType.SchemeID);
                }

                XmlElement partyName = AppendCacElement(doc, payee, PARTY_NAME);
                AppendCbcElement(doc, partyName, NAME, payeeParty.Name);

                AppendPostalAddress(doc, payee, POSTAL_ADDRESS, payeeParty.PostalAddress);
                if (!String.IsNullOrEmpty(legalId))
                {
                    var Country = payeeParty.PostalAddress.CountryId;
                    // Same country-prefix rule as for the buyer customer party. DK and GL ids and
                    // already-prefixed ids are left as given.
                    if (Country != COUNTRYID_DK && Country != COUNTRYID_GL && !legalId.StartsWith(Country))
                        legalId = Country + legalId;
                    AppendLegalEntity(doc, payee, payeeParty.Name, EndpointIdType.DK_CVR.SchemeID, legalId, payeeParty.PostalAddress, null);
                }
                AppendContactPerson(doc, payee, payeeParty);
            }
        }

        protected void AppendPaymentMeans(XmlDocument doc, XmlElement root)
        {
            // Sequence numbers start at 1, and each means receives its position as a string
            // together with the document's due date.
            int count = 0;
            foreach (PaymentMeans pm in paymentMeans)
            {
                count++;
                pm.AppendPaymentMeans(this, doc, root, NumberConvert.ToString(count), this.dueDate);
            }
        }

        /// <summary>
        /// Counts the payment means added so far, including those added through the typed Add
        /// methods.
        /// </summary>
        public int PaymentMeansCount => paymentMeans.Count;
       

        public override XmlDocument ValidateDocument(XmlDocument doc)
        {
            return null;
        }
        
        #endregion 

        #region protected methods

        /// <summary>
        /// Creates the ubl v.2.0 invoice xml file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="root"></param>
        protected override void CreateDocument(XmlDocument doc, XmlElement root)
        {
            // The calls below follow the UBL element order; moving one moves its element in the
            // output. For example, DiscrepancyResponse must stay before OrderReference.
            AppendCbcElement(doc, root, ID, invoiceId);

            // only print if the copy indicator is set
            if (copyIndicator != CopyIndicator.None)
            {
                // Reached only for True or False, because None leaves the root without a
                // CopyIndicator.
                AppendCbcElement(doc, root, COPY_INDICATOR, copyIndicator == CopyIndicator.True ? TRUE : FALSE);
            }

            if (!string.IsNullOrWhiteSpace(uuid))
            {
                AppendCbcElement(doc, root, UUID_KEY, uuid);
            }

            // Written unconditionally, so an unset IssueDate is written as DateTime.MinValue.
            AppendCbcElement(doc, root, ISSUE_DATE, issueDate);


            // Proforma is checked first, so a proforma credit note gets type code 325. A
            // non-proforma credit note gets no InvoiceTypeCode at all.
            if (proforma)
            {
                SetProforma(doc, root);
            }
            else if (!creditNote)
            {
                SetStandardInvoice(doc, root);
            }

            
            // Note is optional and written only when it has non-blank text.
            if (!string.IsNullOrWhiteSpace(note))
            {
                AppendCbcElementSectioned(doc, root, NOTE, note);
            }
           

            AppendCbcElement(doc, root, DOCUMENT_CURRENCY_CODE, currencyCode);
            

            // AccountingCost is likewise left out when blank.
            if (!string.IsNullOrWhiteSpace(accountingCostCode))
            {
                AppendCbcElement(doc, root, ACCOUNTING_COST_CODE, accountingCostCode);
            }
            
            // Append discrepancyresponse if it is a credit note
            if (creditNote)
            {
                AppendDiscrepancyResponse(doc, root);
            }
            
            AppendOrderReference(doc, root);

            if (creditNote && InvoiceSettlement != null)
                AppendBillingReference(doc, root);

            // Attachments go after the references and before the parties.
            AppendEmbeddedDocuments(doc, root);

            // Each party method returns without output when its party is null. debtorDlvCvr feeds
            // both the payee and the buyer customer.
            AppendSupplierParty(doc, root);
            AppendCustomerParty(doc, root, debtorCvr);
            AppendPayeeParty(doc, root, debtorDlvCvr);
            AppendBuyerCustomerParty(doc, root, debtorDlvCvr);
            AppendSellerSupplierParty(doc, root);

            if (!creditNote)
            {
                // For invoices, Delivery and PaymentTerms are dereferenced without a null check,
                // so both must be set before the document is generated.
                this.delivery.Append(this, doc, root);
                this.AppendPaymentMeans(doc, root);
                this.paymentTerms.Append(this, doc, root);
            }
            
            if(this.endDiscount != 0.0)
                this.allowanceCharge.Append(this, doc, root);

            // Tax and monetary totals are optional; a null one is skipped.
            if (this.taxTotal != null)
                this.taxTotal.Append(this, doc, root);

            if (this.legalMonetaryTotal != null)
                this.legalMonetaryTotal.Append(this, doc, root);

            // Lines are appended last, in list order, after all header elements.
            foreach (InvoiceLine iLine in lines)
            {
                iLine.Append(this, doc, root);
            }
        }


        #endregion
    }
}
