/*
 * Turns business data into UBL XML documents. BaseDocument builds each XmlDocument in InitDoc: a
 * processing instruction, a namespaced root, the version, customization and profile elements, then
 * a body supplied by a subclass, then optional validation whose Schematron errors it collects.
 * AllowanceCharge and Delivery append their own cac/cbc subtrees by calling back into
 * BaseDocument's Append methods, so every element shares the same namespaces, string cleanup and
 * number formatting. That formatting is shared mutable state: the document's NumberDecimalDigits
 * decides how each double is written, and AllowanceCharge changes it and then sets it back to two.
 * EmbeddedDocument holds an attachment as Base64 text or as a link, and BaseDocument keeps
 * attachments in a dictionary keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace FromXSDFile.OIOUBL.ExportImport
{
    /// <summary>
    /// One allowance or charge line. Whether it is a discount or a charge depends on the sign of
    /// the percentage, not on the sign of the amount.
    /// </summary>
    public class AllowanceCharge
    {
        /// <summary>
        /// Only its magnitude is written, so -50 and 50 give the same Amount. A value of zero
        /// suppresses the whole element.
        /// </summary>
        private readonly double chargeDiscAmount;
        private readonly double baseAmount;
        /// <summary>
        /// A negative value marks a charge and anything else a discount. Its absolute value becomes
        /// MultiplierFactorNumeric, and zero means no percentage was given.
        /// </summary>
        private readonly double discPct;
        private readonly string currencyCode;
        private readonly TaxCategory taxCategory;

        private const string ALLOWANCECHARGE = "AllowanceCharge";
        private const string ID = "ID";
        private const string CHARGEINDICATOR = "ChargeIndicator";
        private const string ALLOWANCECHARGEREASON = "AllowanceChargeReason";
        private const string MULTIPLIERFACTORNUMERIC = "MultiplierFactorNumeric";
        private const string SEQUENCENUMERIC = "SequenceNumeric";
        private const string AMOUNT = "Amount";
        private const string BASEAMOUNT = "BaseAmount";
        private const string CHARGEINDICATOR_DISCOUNT = "false";
        private const string CHARGEINDICATOR_CHARGE = "true";
        private const string CHARGEREASON_DISCOUNT = "Aftalt rabat";
        private const string CHARGEREASON_CHARGE = "Afgift";

        public AllowanceCharge(double chargeDiscAmount, double baseAmount, double discPct, string currencyCode, TaxCategory taxCategory)
        {
            this.chargeDiscAmount = chargeDiscAmount;
            this.baseAmount = baseAmount;
            this.discPct = discPct;
            this.currencyCode = currencyCode;
            this.taxCategory = taxCategory;
        }

        /// <summary>
        /// Writes nothing unless chargeDiscAmount is non-zero. Example: amount -50, base 500, pct
        /// 10 gives ChargeIndicator false, the discount reason, multiplier 10.000000, Amount
        /// 50.000000 and BaseAmount 500.000000. With pct 0, both Amount and BaseAmount are
        /// 50.000000 and the multiplier is 1.
        /// </summary>
        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            if (chargeDiscAmount != 0)
            {
                var allowanceCharge = baseDoc.AppendCacElement(doc, parent, AllowanceCharge.ALLOWANCECHARGE);

                // The double overload is used, so the value is formatted with the document's
                // current digit count, for example "1.00" at two digits.
                baseDoc.AppendCbcElement(doc, allowanceCharge, ID, 1);

                string chargeIndicator = (discPct < 0) ? CHARGEINDICATOR_CHARGE : CHARGEINDICATOR_DISCOUNT;
                string chargeReason = (discPct < 0) ? CHARGEREASON_CHARGE : CHARGEREASON_DISCOUNT;

                baseDoc.AppendCbcElement(doc, allowanceCharge, AllowanceCharge.CHARGEINDICATOR, chargeIndicator);
                baseDoc.AppendCbcElement(doc, allowanceCharge, ALLOWANCECHARGEREASON, chargeReason);

                if (discPct != 0)
                {
                    // Six decimals apply only to the multiplier. The digit count is restored to 2,
                    // not to whatever it was before this call.
                    baseDoc.NumberDecimalDigits = 6;
                    baseDoc.AppendCbcElement(doc, allowanceCharge, MULTIPLIERFACTORNUMERIC, Math.Abs(discPct));
                    baseDoc.NumberDecimalDigits = 2;
                }
                else
                {
                    baseDoc.AppendCbcElement(doc, allowanceCharge, MULTIPLIERFACTORNUMERIC, 1);
                }

                baseDoc.AppendCbcElement(doc, allowanceCharge, SEQUENCENUMERIC, 1);
                // Both money amounts are written with six decimals and carry the currency as an
                // attribute. The digit count is reset to 2 once both are written.
                baseDoc.NumberDecimalDigits = 6;
                baseDoc.AppendCbcElement(doc, allowanceCharge, AMOUNT, Math.Abs(chargeDiscAmount)).SetAttribute("currencyID", currencyCode);
                // Without a percentage there is no separate base, so the amount itself is repeated
                // as the base.
                baseDoc.AppendCbcElement(doc, allowanceCharge, BASEAMOUNT, discPct == 0 ? Math.Abs(chargeDiscAmount) : Math.Abs(baseAmount)).SetAttribute("currencyID", currencyCode);
                baseDoc.NumberDecimalDigits = 2;
                if (taxCategory != null)
                {
                    // The tax category is nested inside this AllowanceCharge element and comes
                    // after all the cbc children.
                    taxCategory.Append(baseDoc, doc, allowanceCharge);
                }
            }
        }
    }

    /// <summary>
    /// Base for concrete UBL documents. Subclasses supply the root element, the body, the profile
    /// id and validation, and this class fixes the order in which those pieces are assembled. It
    /// also owns the shared helpers that all nested parts use to append elements.
    /// </summary>
    public abstract class BaseDocument : IDocument
    {
        protected const string XMLNS = "xmlns";
        protected const string XML_PROCESSING_INSTRUCTION = " version='1.0' encoding='UTF-8'";
        protected const string CAC_URI = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";
        protected const string CBC_URI = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
        protected const string UDT_URI = "urn:un:unece:uncefact:data:specification:UnqualifiedDataTypesSchemaModule:2";
        protected const string CCTS_URI = "urn:oasis:names:specification:ubl:schema:xsd:CoreComponentParameters-2";
        protected const string XMLNS_CAC = "xmlns:cac";
        protected const string XMLNS_CBC = "xmlns:cbc";
        protected const string XMLNS_XSI = "xmlns:xsi";
        protected const string XMLNS_UDT = "xmlns:udt";
        protected const string XMLNS_CCTS = "xmlns:ccts";
        protected const string XMLNS_XSI_VALUE = "http://www.w3.org/2001/XMLSchema-instance";
        protected const string CAC = "cac";
        protected const string CBC = "cbc";
        protected const string UBL_VERSION_KEY = "UBLVersionID";
        protected const string UBL_VERSION_VAL = "2.1";
        protected const string UBL_CUSTOM_KEY = "CustomizationID";
        protected const string UBL_CUSTOM_VAL = "OIOUBL-2.1";
        public const string PROFILE_ID_VAL = "ProfileID";
        public const string SCHEME_AGENCY_ID_KEY = "schemeAgencyID";
        public const string SCHEME_AGENCY_ID_VAL = "320";
        public const string SCHEME_AGENCY_ID_VAL_6 = "6";
        public const string DOCUMENT_TYPE_CODE_VAL_380 = "380";
        public const string SCHEME_ID_KEY = "schemeID";
        protected const string OIOUBL_PROFILEID = "urn:oioubl:id:profileid-1.2";
        public const string ID = "ID";
        protected const string TRUE = "true";
        protected const string FALSE = "false";
        public const string LIST_AGENCY_ID = "listAgencyID";
        public const string LIST_ID = "listID";
        public const string LIST_VERSION_ID = "listVersionID";
        protected const string DOCUMENT_TYPE_CODE = "DocumentTypeCode";
        protected const string RESPONSE_DOC_LIST_ID = "urn:oioubl:codelist:responsedocumenttypecode-1.1";
        protected const string ATTACHMENT = "Attachment";
        protected const string BINARY_OBJ = "EmbeddedDocumentBinaryObject";
        protected const string EXTERNALREF = "ExternalReference";
        protected const string EXTERNALURI = "URI";
        protected const string FILE_NAME = "filename";
        protected const string MIME_CODE = "mimeCode";
        protected const string APP_PDF = "application/pdf";
        protected const string ENCODING_CODE = "encodingCode";
        protected const string BASE64 = "Base64";
        protected const string CHARSET_CODE = "characterSetCode";
        protected const string UTF8 = "UTF-8";
        protected const string ENDPOINT_ID = "EndpointID";
        protected const string PARTY_NAME = "PartyName";
        protected const string PARTY_IDENTIFICATION = "PartyIdentification";
        public const string NAME = "Name";
        public const string ADDRESS_LIST_ID = "urn:oioubl:codelist:addressformatcode-1.1";
        public const string ADDRESS_FORMAT_CODE = "AddressFormatCode";
        public const string STRUCTURED_LAX = "StructuredLax";
        public const string UNSTRUCTURED = "Unstructured";
        public const string POSTAL_ADDRESS = "PostalAddress";
        public const string STREET_NAME = "StreetName";
        public const string CITY_NAME = "CityName";
        public const string INHOUSEMAIL = "InhouseMail";
        public const string MARKATTENTION = "MarkAttention";
        public const string POSTAL_ZONE = "PostalZone";
        public const string COUNTRY_SUB_ENTITY = "CountrySubentity";
        public const string COUNTRY = "Country";
        public const string IDENTIFICATION_CODE = "IdentificationCode";
        public const string PARTY_LEGAL_ENTITY = "PartyLegalEntity";
        public const string REGISTRATION_NAME = "RegistrationName";
        public const string COMPANY_ID = "CompanyID";
        public const string REGISTRATION_ADDRESS = "RegistrationAddress";
        protected const string CONTACT_PERSON = "Contact";
        protected const string PHONE = "Telephone";
        protected const string EMAIL = "ElectronicMail";
        public const string CURRENCY_ID = "currencyID";
        public const string PERCENT = "Percent";
        public const string NOTE = "Note";
        public const string DUMMYITEM = "Item";
        public const string VALUE_NOT_AVAILABLE = "na";
        public const string COUNTRYID_DK = "DK";
        public const string COUNTRYID_IS = "IS";
        public const string COUNTRYID_SE = "SE";
        public const string COUNTRYID_NO = "NO";
        public const string COUNTRYID_FI = "FI";
        public const string COUNTRYID_FO = "FO";
        public const string COUNTRYID_GL = "GL";
        public const string COUNTRYID_LT = "LT";
        public const string COUNTRYID_NL = "NL";
        public const string NORWAY_POSTFIX_MVA = "MVA";
        public const string SWEDEN_POSTFIX_01 = "01";
        public const string LITHUANIA_PREFIX_0200 = "0200:";
        public const string FINLAND_PREFIX_0037 = "0037";
        public const string PARTYTAXSCHEMEID_DKSE = "DK:SE";
        public const string PARTYTAXSCHEMEID_ISKT = "IS:KT";
        public const string PARTYTAXSCHEMEID_ZZZ = "ZZZ";
        public const string CPR_PREFIX = "CPR:";
        public const string PNUMBER_PREFIX = "P:";
        public const int DECIMALDIGITSSTANDARD = 2;

        public const string FACTORING = "FACTORING";
        public const string UCTaxCode_S8 = "s8";
        public const string UCTaxCode_S2 = "s2";
        public const string UCTaxCode_S1 = "s1";
        public const string UCTaxCode_S3 = "s3";
        public const string UCTaxCode_K2 = "k2";

        public const string UC_PEPPOL_GLN = "5790002646447";

        // LS Schemes
        public const string EDELIVERY = "EDELIVERY";
        public const string PEPPOL_IDENTIFIER_GLN = "0088";
        public const string PEPPOL_IDENTIFIER_DKCVR = "0184";

        public const string TORLATEC_TECHNICAL_ENDPOINT = "5746000001856";

        internal const string PROFILE_ID_PROCUREMENT_BILSIM = "Procurement-BilSim-1.0";


        // XMLNS
        public const string XMLNS_INVOICE = "urn:oasis:names:specification:ubl:schema:xsd:Invoice-2";
        public const string XMLNS_CREDITNOTE = "urn:oasis:names:specification:ubl:schema:xsd:CreditNote-2";

        /// PEPPOL HEADER

        public const string HEADERVERSION = "1.0";
        public const string TYPEVERSION = "2.1";
        public const string PARTICIPANTIDENTIFIER = "iso6523-actorid-upis";
        public const string SCOPE_DOCUMENTID = "DOCUMENTID";
        public const string SCOPE_PROCESSID = "PROCESSID";
        public const string SCOPE_COUNTRY_C1 = "COUNTRY_C1";
        public const string CREDITNOTE = "CreditNote";

        /// <summary>
        /// Both of these are set once in the constructor and exposed read-only.
        /// </summary>
        protected readonly DocumentType documentType;
        protected readonly Profile profile;

        /// <summary>
        /// Attachments keyed by id. Dictionary.Add throws on a repeated key, so every id must be
        /// unique per document.
        /// </summary>
        public readonly Dictionary<string, EmbeddedDocument> documents;

        /// <summary>
        /// A private format (decimal point ".", no group separator, pattern 1 for a leading minus)
        /// whose digit count is overwritten from numberDecimalDigits on each DecimalToString call.
        /// </summary>
        private readonly NumberFormatInfo numberFormatInfo;
        /// <summary>
        /// Decides how many decimals every double-valued cbc element gets. Nested parts such as
        /// AllowanceCharge change it in the middle of a build.
        /// </summary>
        private int numberDecimalDigits;

        /// <summary>
        /// Holds the result of the last ValidateDocument call. It is only replaced when validation
        /// runs and returns a non-null document.
        /// </summary>
        protected XmlDocument validationResult;
        protected bool validate;

        /// <summary>
        /// Collects validation errors. It is cleared at the start of each InitDoc and refilled by
        /// FindErrors.
        /// </summary>
        protected readonly List<XMLValidationError> errors;

        /// <summary>
        /// Written into the ProfileID element by AddProfile.
        /// </summary>
        protected abstract string ProfileId { get; }

        public abstract bool IsPeppol { get; set; }

        public abstract bool IncludeSBDEnvelope { get; set; }

        public abstract string MessageUuId { get; set; }

        public abstract Party SupplierParty { get; set; }

        public abstract Party CustomerParty { get; set; }

        protected abstract XmlElement CreateRootElement(XmlDocument doc);

        protected abstract void CreateDocument(XmlDocument doc, XmlElement root);

        public abstract XmlDocument ValidateDocument(XmlDocument doc);

        /// <summary>
        /// Reports only the errors found by the most recent build's validation.
        /// </summary>
        public bool HasErrors { get { return this.errors.Count > 0; } }

        public IEnumerable<XMLValidationError> Errors { get { return this.errors; } }

        public bool Validate { get { return this.validate; } set { this.validate = value; } }

        public XmlDocument ValidationResult { get { return this.validationResult; } }

        public int NumberDecimalDigits { get { return this.numberDecimalDigits; } set { this.numberDecimalDigits = value; } }

        public DocumentType DocumentType { get { return this.documentType; } }

        public Profile Profile { get { return this.profile; } }

        /// <summary>
        /// Appends a PartyLegalEntity with name, company id and registration address. A supplied
        /// companyLegalEntity replaces the code and switches the scheme to the DK_CVR scheme. Any
        /// country other than DK or GL, including a missing one, then forces the ZZZ scheme.
        /// Example: companyLegalEntity "12345678" with country SE writes "12345678" under the ZZZ
        /// scheme. The address must not be null because its CountryId is read.
        /// </summary>
        protected void AppendLegalEntity(XmlDocument doc, XmlElement parent, string registrationName, string schemeId, string code, PostalAddress address, string companyLegalEntity = null)
        {
            if (companyLegalEntity != null)
            {
                code = companyLegalEntity;
                schemeId = EndpointIdType.DK_CVR.SchemeID;
            }

            // Mapping a null CountryId to empty makes a missing country fall into the ZZZ case
            // below.
            string countryId = address.CountryId ?? String.Empty;

            if (countryId != COUNTRYID_DK && countryId != COUNTRYID_GL)
            {
                schemeId = EndpointIdType.ZZZ.SchemeID;
            }

            var partyLegalEntity = AppendCacElement(doc, parent, PARTY_LEGAL_ENTITY);
            AppendCbcElement(doc, partyLegalEntity, REGISTRATION_NAME, registrationName);
            AppendCbcElement(doc, partyLegalEntity, COMPANY_ID, code).SetAttribute(SCHEME_ID_KEY, schemeId);
            AppendPostalAddress(doc, partyLegalEntity, REGISTRATION_ADDRESS, address);
        }

        /// <summary>
        /// Delegates to the address object, which writes its element under the given name using
        /// this document's helpers.
        /// </summary>
        protected void AppendPostalAddress(XmlDocument doc, XmlElement parent, string addressName, PostalAddress address)
        {
            address.Append(this, doc, parent, addressName);
        }

        protected string EnsureString(string value)
        {
            return StringBuilderReuse.Create(value).Replace("\x0003", "").Replace("\x0002", "").Trim().ToStringAndRelease();
        }

        /// <summary>
        /// The whole file is read into Base64 while the stream is open, and the stream is closed
        /// before returning. A repeated id throws from Dictionary.Add.
        /// </summary>
        protected void AddDocument(string id, string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                EmbeddedDocument eDoc = new EmbeddedDocument(id, file);
                this.documents.Add(id, eDoc);
            }
        }

        protected void AddDocument(string id, byte[] docBytes)
        {
            EmbeddedDocument eDoc = new EmbeddedDocument(id, docBytes);
            this.documents.Add(id, eDoc);
        }

        protected void AddDocument(string id, Stream docStream)
        {
            EmbeddedDocument eDoc = new EmbeddedDocument(id, docStream);
            this.documents.Add(id, eDoc);
        }

        /// <summary>
        /// Each attachment is keyed by its own ID. Two entries with the same ID, such as two link
        /// documents that both use "LINK", make Add throw.
        /// </summary>
        protected void AddMultipleDocuments(List<EmbeddedDocument> attachments)
        {
            foreach (EmbeddedDocument eDoc in attachments)
            {
                AddDocument(eDoc.ID, eDoc);
            }
        }
        protected void AddDocument(string ID, EmbeddedDocument document)
        {
            this.documents.Add(ID, document);
        }


        /// <summary>
        /// The format info is fixed here to a "." decimal point, no grouping and a leading minus,
        /// so numbers are written the same way whatever the current culture is.
        /// </summary>
        public BaseDocument(DocumentType documentType, Profile profile)
        {
            this.documentType = documentType;
            this.profile = profile;
            this.documents = new Dictionary<string, EmbeddedDocument>();
            this.numberFormatInfo = new NumberFormatInfo();
            this.numberFormatInfo.NumberDecimalDigits = 2;
            this.numberFormatInfo.NumberDecimalSeparator = ".";
            this.numberFormatInfo.NumberGroupSeparator = "";
            this.numberFormatInfo.NumberNegativePattern = 1;
            this.errors = new List<XMLValidationError>(64);
        }

        /// <summary>
        /// Disposing the StreamWriter also closes the caller's stream, so the stream cannot be
        /// written to afterwards.
        /// </summary>
        public void ToStream(Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
            {
                ToStreamWriter(writer);
            }
        }

        /// <summary>
        /// Builds a fresh document on every call, so validation and error collection run again each
        /// time.
        /// </summary>
        protected void ToStreamWriter(StreamWriter stream)
        {
            XmlDocument doc = CreateXmlDocument();
            stream.Write(doc.InnerXml);
        }

        /// <summary>
        /// Each call builds a new XmlDocument through InitDoc and clears any errors left from an
        /// earlier build.
        /// </summary>
        public XmlDocument CreateXmlDocument()
        {
            var doc = new XmlDocument();
            InitDoc(doc);
            return doc;
        }

        protected void AppendXmlProcessingInstruction(XmlDocument doc)
        {
            var xmlInstruction = doc.CreateProcessingInstruction("xml", XML_PROCESSING_INSTRUCTION);
            doc.AppendChild(xmlInstruction);
        }

        /// <summary>
        /// Zero always becomes "0.00" whatever the digit count. Otherwise the "N" format uses the
        /// current NumberDecimalDigits: 1234.5 gives "1234.50" at two digits and "1234.500000" at
        /// six, and -1.5 gives "-1.50" at two.
        /// </summary>
        public string DecimalToString(double value)
        {
            if (value != 0)
            {
                this.numberFormatInfo.NumberDecimalDigits = this.numberDecimalDigits;
                return value.ToString("N", this.numberFormatInfo);
            }
            return "0.00";
        }

        /// <summary>
        /// InnerText escapes markup characters. The element is returned so callers can add
        /// attributes such as currencyID or schemeID.
        /// </summary>
        public XmlElement AppendElement(XmlDocument doc, XmlElement parent, string prefix, string name, string uri, string value)
        {
            var element = doc.CreateElement(prefix, name, uri);
            element.InnerText = value;
            parent.AppendChild(element);
            return element;
        }

        public XmlElement AppendCacElement(XmlDocument doc, XmlElement parent, string name, string value)
        {
            return this.AppendElement(doc, parent, BaseDocument.CAC, name, CAC_URI, value);
        }

        public XmlElement AppendCacElement(XmlDocument doc, XmlElement parent, string name)
        {
            return this.AppendElement(doc, parent, BaseDocument.CAC, name, CAC_URI, "");
        }

        /// <summary>
        /// The cleaned value goes into a CDATA section, so markup characters in it are kept as
        /// written instead of being escaped.
        /// </summary>
        public XmlElement AppendCbcElementSectioned(XmlDocument doc, XmlElement parent, string name, string value)
        {
            var element = AppendElement(doc, parent, BaseDocument.CBC, name, CBC_URI, string.Empty);
            var section = doc.CreateCDataSection(this.EnsureString(value));
            element.AppendChild(section);
            return element;
        }

        public XmlElement AppendCbcElement(XmlDocument doc, XmlElement parent, string name, double value)
        {
            return this.AppendElement(doc, parent, BaseDocument.CBC, name, CBC_URI, this.DecimalToString(value));
        }

        /// <summary>
        /// Every string value passes through EnsureString, so control characters and edge
        /// whitespace never reach the XML.
        /// </summary>
        public XmlElement AppendCbcElement(XmlDocument doc, XmlElement parent, string name, string value)
        {
            return this.AppendElement(doc, parent, BaseDocument.CBC, name, CBC_URI, this.EnsureString(value));
        }

        public XmlElement AppendCbcElement(XmlDocument doc, XmlElement parent, string name)
        {
            return this.AppendElement(doc, parent, BaseDocument.CBC, name, CBC_URI, "");
        }

        /// <summary>
        /// Writes only the date part in yyyy-MM-dd form, and the time of day is dropped.
        /// </summary>
        public XmlElement AppendCbcElement(XmlDocument doc, XmlElement parent, string name, DateTime value)
        {
            return this.AppendCbcElement(doc, parent, name, value.ToString("yyyy-MM-dd"));
        }


        /// <summary>
        /// Declares the cac, cbc, udt, ccts and xsi prefixes on the root so that child elements
        /// created with those URIs can use the short prefixes.
        /// </summary>
        protected void PrepareRootElement(XmlElement root)
        {
            root.SetAttribute(XMLNS_CAC, CAC_URI);
            root.SetAttribute(XMLNS_CBC, CBC_URI);
            root.SetAttribute(XMLNS_UDT, UDT_URI);
            root.SetAttribute(XMLNS_CCTS, CCTS_URI);
            root.SetAttribute(XMLNS_XSI, XMLNS_XSI_VALUE);
        }
        protected void AddVersion(XmlDocument doc, XmlElement root)
        {
            this.AppendCbcElement(doc, root, UBL_VERSION_KEY, UBL_VERSION_VAL);
        }

        protected void AddCustomVersion(XmlDocument doc, XmlElement root)
        {
            this.AppendCbcElement(doc, root, UBL_CUSTOM_KEY, UBL_CUSTOM_VAL);
        }

        /// <summary>
        /// ProfileID takes its text from the subclass and fixed agency and scheme attributes.
        /// </summary>
        protected void AddProfile(XmlDocument doc, XmlElement root)
        {
            var profileElement = this.AppendCbcElement(doc, root, PROFILE_ID_VAL, ProfileId);
            profileElement.SetAttribute(SCHEME_AGENCY_ID_KEY, SCHEME_AGENCY_ID_VAL);
            profileElement.SetAttribute(SCHEME_ID_KEY, OIOUBL_PROFILEID);
        }

        /// <summary>
        /// A hook that subclasses override to check or adjust their values before any XML is built.
        /// The base version does nothing.
        /// </summary>
        protected virtual void ValidateValues()
        {
        }

        /// <summary>
        /// Reads every Error child of a Schematron root in the validation result. A missing context
        /// attribute, Pattern, Description or Xpath leaves that field as an empty string rather
        /// than skipping the error.
        /// </summary>
        protected void FindErrors()
        {
            var errorNodes = this.validationResult.SelectNodes("Schematron/Error");

            foreach (XmlNode node in errorNodes)
            {
                var context = string.Empty;
                var pattern = string.Empty;
                var description = string.Empty;
                var xpath = string.Empty;

                if (node.Attributes.GetNamedItem("context") != null)
                {
                    context = node.Attributes.GetNamedItem("context").Value;
                }

                var patternNode = node.SelectSingleNode("Pattern");
                if (patternNode != null)
                {
                    pattern = patternNode.InnerText;
                }

                var descriptionNode = node.SelectSingleNode("Description");
                if (descriptionNode != null)
                {
                    description = descriptionNode.InnerText;    
                }

                var xpathNode = node.SelectSingleNode("Xpath");
                if (xpathNode != null)
                {
                    xpath = xpathNode.InnerText;    
                }

                var error = new XMLValidationError(context, pattern, description, xpath);
                this.errors.Add(error);
            }
        }

        /// <summary>
        /// The order matters. Errors are cleared and values checked first. The processing
        /// instruction is added before the root so it comes first in the output. Namespaces are set
        /// before any child elements. The standard header elements come before the subclass body,
        /// and the root is attached only after the body is complete. Validation runs last, on the
        /// finished document.
        /// </summary>
        protected void InitDoc(XmlDocument doc)
        {
            this.errors.Clear();

            ValidateValues();
            AppendXmlProcessingInstruction(doc);
            var root = CreateRootElement(doc);
            PrepareRootElement(root);
            AddVersion(doc, root);
            AddCustomVersion(doc, root);
            AddProfile(doc, root);
            CreateDocument(doc, root);
            doc.AppendChild(root);
            if (IncludeSBDEnvelope) this.SBDEnvelope(doc, root.Name);
            // Validation is opt-in through the Validate property. When it is off, errors stays
            // empty and validationResult keeps its earlier value.
            if (this.validate)
            {
                try
                {
                    this.validationResult = ValidateDocument(doc);
                    if (this.validationResult != null)
                    {
                        this.FindErrors();
                    }
                }
                catch
                {   // for some reason it throws a exception here, no problemo, keep it running.
                }
            }
        }

        private void SBDEnvelope(XmlDocument doc, string rootName)
        {
        }
    }

    /// <summary>
    /// Contact details for a party.
    /// </summary>
    public class ContactPerson
    {
        private string email;
        private string phone;
        private string name;
        private string id;

        /// <summary>
        /// The constructor stores its arguments as given, while the setters below turn null into an
        /// empty string.
        /// </summary>
        public ContactPerson(string id = "", string name = "", string phone = "", string email = "")
        {
            this.id = id;
            this.name = name;
            this.phone = phone;
            this.email = email;
        }

        public string Email
        {
            get
            {
                return this.email;
            }
            set
            {
                this.email = (value == null) ? string.Empty : value;
            }
        }

        public string Phone
        {
            get
            {
                return this.phone;
            }
            set
            {
                this.phone = (value == null) ? string.Empty : value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = (value == null) ? string.Empty : value;
            }
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = (value == null) ? string.Empty : value;
            }
        }
    }

    /// <summary>
    /// An immutable bundle of a built document and its outcome. hasErrors is taken as passed, not
    /// derived from the two error lists.
    /// </summary>
    public class CreationResult
    {
        private readonly XmlDocument document;
        private readonly string messageUuId;
        private readonly bool hasErrors;
        private readonly IEnumerable<XMLValidationError> errors;
        private readonly IEnumerable<PrecheckError> precheckErrors;

        public CreationResult(XmlDocument document, string messageUuId, bool hasErrors, IEnumerable<XMLValidationError> errors, IEnumerable<PrecheckError> precheckErrors)
        {
            this.document = document;
            this.hasErrors = hasErrors;
            this.errors = errors;
            this.precheckErrors = precheckErrors;
            this.messageUuId = messageUuId;
        }

        public XmlDocument Document
        {
            get
            {
                return this.document;
            }
        }

        public string MessageUuId
        {
            get { return this.messageUuId; }
        }

        public bool HasErrors
        {
            get
            {
                return this.hasErrors;
            }
        }

        public IEnumerable<XMLValidationError> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public IEnumerable<PrecheckError> PrecheckErrors
        {
            get
            {
                return precheckErrors;
            }
        }
    }

    /// <summary>
    /// The delivery block for a document: date, location and receiving party.
    /// </summary>
    public class Delivery
    {
        private readonly PostalAddress postalAddress;
        private readonly DateTime actualDeliveryDate;
        private readonly string deliveryId;
        private readonly string partyId;
        private readonly bool benefitReceiver;
        private readonly string description;

        private const string DELIVERY = "Delivery";
        private const string DELIVERYPARTY = "DeliveryParty";
        private const string PARTYIDENTIFICATION = "PartyIdentification";
        private const string ACTUAL_DELIVERY_DATE = "ActualDeliveryDate";
        private const string DELIVERY_LOCATION = "DeliveryLocation";
        private const string DELIVERY_ADDRESS = "Address";
        private const string DELIVERY_DESCRIPTION = "Description";
        private const string DELIVERY_DESPATCH = "Despatch";
        private const string DELIVERY_DESPATCHADDRESS = "DespatchAddress";
        private const string DELIVERY_SCHEME_ZZZ = "ZZZ";
        private const string DELIVERY_SCHEME_CPR = "DK:CPR";
        private const string DELIVERY_SCHEME_PNUMBER = "DK:P";

        public PostalAddress PostalAddress { get { return this.postalAddress; } }

        public Delivery(DateTime actualDeliveryDate, string id, PostalAddress postalAddress, string partyId, bool benefitReceiver, string description)
        {
            this.postalAddress = postalAddress;
            this.actualDeliveryDate = actualDeliveryDate;
            this.deliveryId = id;
            this.partyId = partyId;
            this.benefitReceiver = benefitReceiver;
            this.description = description;
        }

        /// <summary>
        /// Virtual so that a subclass can change how the delivery address is written.
        /// </summary>
        protected virtual void AppendPostalAddress(BaseDocument baseDoc, XmlDocument doc, XmlElement parent, string addressName, PostalAddress address)
        {
            address.Append(baseDoc, doc, parent, addressName);
        }

        /// <summary>
        /// Writes a Delivery element only if at least one of these is present: a date other than
        /// DateTime.MinValue, an address line or street, a party id, or a delivery id. The postal
        /// address object must exist because its fields are read. Children are written in the order
        /// date, location, party.
        /// </summary>
        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            if (actualDeliveryDate != DateTime.MinValue || this.postalAddress.AddressLine1 != null || this.postalAddress.StreetName != null || this.partyId != null || this.deliveryId != null)
            {
                var deliveryNode = baseDoc.AppendCacElement(doc, parent, DELIVERY);

                if (actualDeliveryDate != DateTime.MinValue)
                {
                    baseDoc.AppendCbcElement(doc, deliveryNode, ACTUAL_DELIVERY_DATE, this.actualDeliveryDate);
                }

                // A single DeliveryLocation is shared. When a delivery id has already created it,
                // the address and description are added to that same element instead of a second
                // one.
                XmlElement locationNode = null;
                if (this.deliveryId != null)
                {
                    locationNode = baseDoc.AppendCacElement(doc, deliveryNode, DELIVERY_LOCATION);
                    baseDoc.AppendCbcElement(doc, locationNode, BaseDocument.ID, this.deliveryId).SetAttribute(BaseDocument.SCHEME_ID_KEY, DELIVERY_SCHEME_ZZZ);
                }

                if (this.postalAddress.AddressLine1 != null || this.postalAddress.StreetName != null)
                {
                    locationNode = locationNode ?? baseDoc.AppendCacElement(doc, deliveryNode, DELIVERY_LOCATION);
                    // The description is only written when an address is present, and it comes
                    // before the address inside the location.
                    if (this.description != null){ baseDoc.AppendCbcElement(doc, locationNode, DELIVERY_DESCRIPTION, this.description); }
                    AppendPostalAddress(baseDoc, doc, locationNode, DELIVERY_ADDRESS, this.PostalAddress);
                }

                if (this.partyId != null)
                {
                    var partyNode = baseDoc.AppendCacElement(doc, deliveryNode, DELIVERYPARTY);
                    var partyIdentification = baseDoc.AppendCacElement(doc, partyNode, PARTYIDENTIFICATION);
                    // The party id scheme depends on benefitReceiver: true selects DK:CPR and
                    // false selects DK:P.
                    baseDoc.AppendCbcElement(doc, partyIdentification, BaseDocument.ID, this.partyId).SetAttribute(BaseDocument.SCHEME_ID_KEY, this.benefitReceiver ? DELIVERY_SCHEME_CPR : DELIVERY_SCHEME_PNUMBER);
                }
            }
        }
    }

    /// <summary>
    /// One attachment, held either as Base64 content with an optional file name and MIME code, or
    /// as a link with the id "LINK" and a URL instead of content.
    /// </summary>
    public class EmbeddedDocument
    {
        /// <summary>
        /// Maps an attachment's file type to a MIME code. UNK is the fallback for any type missing
        /// from the table.
        /// </summary>
        public static readonly Dictionary<FileextensionsTypes, string> mimeCodeDictionary = new Dictionary<FileextensionsTypes, string>
        {
            { FileextensionsTypes.GIF, "image/gif" },
            { FileextensionsTypes.JPEG, "image/jpeg" },
            { FileextensionsTypes.TIFF, "image/tiff" },
            { FileextensionsTypes.PNG, "image/png" },
            { FileextensionsTypes.PDF, "application/pdf" },
            { FileextensionsTypes.XLSX, "application/vnd.ms-excel" },
            { FileextensionsTypes.CSV, "text/csv" },
            { FileextensionsTypes.UNK, "application/octet-stream" }
        };

        private readonly string encodedDocument;
        private readonly string id;
        private readonly string mimeCode;
        private readonly string filename;
        private readonly string documentType;
        private readonly string url;
        public string ID { get { return this.id; } }
        public string URL { get { return this.url; } }
        public string EncodedDocument { get { return this.encodedDocument; } }
        public string Filename { get { return this.filename; } }
        public string MimeCode { get { return this.mimeCode; } }
        public string DocumentType { get { return this.documentType; } }

        public EmbeddedDocument(string id, string path)
            : this(id, File.ReadAllBytes(path))
        { }

        /// <summary>
        /// The id joins the table id and the row id, for example 12 and 345 give "12345". The whole
        /// data array is encoded, and any non-null _Url turns the attachment into a link.
        /// </summary>
        public EmbeddedDocument(TableAddOnData attachment)
            : this(string.Concat(attachment._TableId, attachment._RowId), attachment._Text, attachment._DocumentType, attachment._Data, 0, attachment._Data.Length, attachment._Url)
        { }

        public EmbeddedDocument(string id, TableAddOnData attachment)
            : this(attachment)
        { }

        /// <summary>
        /// A null invoiceGUID gives a content attachment. The file name is Text plus the lowercase
        /// type name, so "Invoice" with PDF gives "Invoice.pdf". The bytes from Offset for Length
        /// are Base64-encoded. A non-null invoiceGUID gives a link: the id, Text, type and data are
        /// ignored, and the URL ends with the guid.
        /// </summary>
        public EmbeddedDocument(string id, string Text, FileextensionsTypes DocumentType, byte[] Data, int Offset, int Length, string invoiceGUID)
        {
            if (invoiceGUID == null)
            {
                this.id = id;
                this.filename = Text + "." + DocumentType.ToString().ToLower();
                this.documentType = Localization.lookup("Attachment");
                this.encodedDocument = Convert.ToBase64String(Data, Offset, Length);
                string mimeCode;
                bool found = mimeCodeDictionary.TryGetValue(DocumentType, out mimeCode);
                this.mimeCode = found ? mimeCode : mimeCodeDictionary[FileextensionsTypes.UNK];
            }
            else
            {
                this.id = "LINK";
                this.url = "https://web.docportal.example/document/invoice?" + invoiceGUID;
            }
        }

        public EmbeddedDocument(string invoiceGUID)
        {
            this.id = "LINK";
            this.url = "https://web.docportal.example/document/invoice?" + invoiceGUID;
        }

        /// <summary>
        /// Copies the whole stream into a reused buffer, encodes only the bytes that were copied,
        /// then releases the buffer. The file name and MIME code stay null.
        /// </summary>
        public EmbeddedDocument(string id, Stream docStream)
        {
            this.id = id;

            var reuse = UnistreamReuse.Create();
            reuse.CopyFrom(docStream);
            this.encodedDocument = Convert.ToBase64String(reuse.GetBuffer(), 0, reuse.length);
            reuse.Release();
        }

        public EmbeddedDocument(string id, byte[] doc)
        {
            this.id = id;
            this.encodedDocument = Convert.ToBase64String(doc);
        }
    }
}
