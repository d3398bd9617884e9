/*
 * Builds an OIOUBL or Peppol invoice or credit-note XML document from a company, a debtor, an
 * optional delivery account and an invoice with its lines, and reports what could not be filled
 * correctly. The public GenerateOioXML overloads turn TableAddOnData attachments into
 * EmbeddedDocument objects and forward to the full overload. That overload copies its inputs into
 * client-model types and fills an InvoiceDocument in a fixed order: supplier, customer, payee or
 * buyer, payment means, delivery, lines, tax subtotals and monetary totals. GetLegalId and
 * GetZipCodeCity normalise VAT identifiers and split zip and city out of address lines.
 * GetTaxCategory maps VAT codes to tax categories; in Peppol mode it shares a dictionary across
 * all calls of one run, so one VAT code always yields the same category object, which the final
 * grouping relies on. Problems found along the way are collected as precheck errors instead of
 * stopping generation, and are returned with the XML.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FromXSDFile.OIOUBL.ExportImport;
using System.Text.RegularExpressions;
using ZenmeTor.Service;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace ZenmeTor.DebtorCreditor
{
    public class OIOUBL
    {
        /// <summary>
        /// Casts the numeric CountryCode value to CountryISOCode and returns that member's name, so
        /// the two enums must share numbering; a value with no CountryISOCode member yields null
        /// from Enum.GetName.
        /// </summary>
        static string TorlatecCountryToISO(CountryCode code)
        {
            return Enum.GetName(typeof(CountryISOCode), (CountryISOCode)code);
        }
        static string TorlatecItemUnitToUNCode(ItemUnit code)
        {
            // Any byte value that is not a defined ItemUnit falls back to Pcs. The unit is then
            // cast by number to ItemUnitUNCode, and any leading underscore is removed from that
            // member's name.
            code = Enum.IsDefined(typeof(ItemUnit), ((byte)code)) ? code : ItemUnit.Pcs;
            return ((ItemUnitUNCode)code).ToString().TrimStart('_');
        }
        /// <summary>
        /// Credit notes are recognised by a negative invoice total, so this negation makes
        /// credit-note amounts positive in the output. Example: a total of -250 becomes 250 when
        /// creditNote is true, and stays -250 otherwise.
        /// </summary>
        static double convertAmount(double amount, bool creditNote)
        {
            return creditNote ? -amount : amount;
        }
        static string TorlatecCurrencyISO(Company company, DebtorInvoiceClient invoice)
        {
            // Currencies.XXX on the invoice means no currency of its own was set, so the company's
            // currency is used instead.
            return CurrencyUtil.GetStringFromId((invoice._Currency == Currencies.XXX) ? company._CurrencyId : invoice._Currency);
        }
        /// <summary>
        /// Returns (valid, normalised id). Outside Peppol, only Denmark, the Faroe Islands and
        /// Greenland get a prefix or a check. In Peppol mode, the listed countries get a length
        /// check and a prefix, and other countries pass as digits only. When a check fails, the
        /// digits-only string is returned with false, and callers show it in their error text.
        /// </summary>
        public static Tuple<bool, string> GetLegalId(string cvrId, CountryCode ctryCode, bool isPeppol)
        {
            // A null id is reported as invalid and returned unchanged, so callers keep a null
            // identifier.
            if (cvrId == null)
                return new Tuple<bool, string>(false, cvrId);

            // Every non-digit is removed first, so separators and any existing country prefix are
            // dropped. Example: "DK-12 34 56 78" becomes "12345678".
            cvrId = Regex.Replace(cvrId, @"[^0-9]", "");
            var ctryIso = (CountryISOCode)ctryCode;
            bool isValid = true;

            // Non-Peppol documents for other countries skip validation completely and are accepted
            // as digits only.
            if (!isPeppol && ctryCode != CountryCode.Denmark && ctryCode != CountryCode.FaroeIslands && ctryCode != CountryCode.Greenland)
                return new Tuple<bool, string>(isValid, cvrId);

            switch (ctryCode)
            {
                case CountryCode.Denmark:
                case CountryCode.Greenland:
                    // Greenland also gets the literal "DK" prefix, not its own ISO code. Example:
                    // "12345678" becomes "DK12345678"; seven digits fail.
                    if (cvrId.Length != 8) isValid = false;
                    else cvrId = "DK" + cvrId;
                    break;
                case CountryCode.FaroeIslands:
                    // Faroe Islands ids have no length check, so any digit string is accepted with
                    // the "FO" prefix.
                    cvrId = "FO" + cvrId;
                    break;
                case CountryCode.Sweden:
                    // Longer input is truncated to 10 digits; shorter input fails the length check
                    // below. The result ends in
                    // "01": "5560000000" becomes "SE556000000001".
                    var sb = StringBuilderReuse.Create(cvrId);
                    if (sb.Length > 10)
                        sb.Length = 10;
                    cvrId = sb.ToStringAndRelease();
                    if (cvrId.Length != 10) isValid = false;
                    else cvrId = ctryIso + cvrId + "01";
                    break;
                case CountryCode.Norway:
                    // Norway needs exactly nine digits and gets the ISO name before and "MVA"
                    // after. Example: "123456789" becomes "NO123456789MVA" when the ISO member
                    // name is NO.
                    if (cvrId.Length != 9) isValid = false;
                    else cvrId = ctryIso + cvrId + "MVA";
                    break;
                case CountryCode.Iceland:
                    if (cvrId.Length != 10) isValid = false;
                    else cvrId = ctryIso + cvrId;
                    break;
                case CountryCode.Finland:
                    if (cvrId.Length != 8) isValid = false;
                    else cvrId = ctryIso + cvrId;
                    break;
                case CountryCode.Lithuania:
                    // Lithuania accepts either 9 or 12 digits; any other length is invalid.
                    if (cvrId.Length != 9 && cvrId.Length != 12) isValid = false;
                    else cvrId = ctryIso + cvrId;
                    break;
                case CountryCode.Netherlands:
                    if (cvrId.Length != 12) isValid = false;
                    else cvrId = ctryIso + cvrId;
                    break;
                default:
                    // Peppol countries not listed here pass as digits only, with no prefix and no
                    // length check.
                    isValid = true;
                    break;
            }
            return new Tuple<bool, string>(isValid, cvrId);
        }
        /// <summary>
        /// Tries to read zip and city from one address line. Only the first 8 characters are
        /// searched for digits, and their count must equal the country's zip length. Returns null
        /// for null or short lines, unsupported countries or a count mismatch. Example: Denmark
        /// "1234 Sometown" gives first 8 "1234 Som", digits "1234", found at index 0, city
        /// "Sometown".
        /// </summary>
        public static Tuple<string, string> GetZipCodeCity(string adr, CountryCode ctryCode)
        {
            // Lines shorter than 8 characters can never be parsed, because of the fixed Substring
            // below.
            if (adr == null || adr.Length < 8)
                return null;

            string zip = adr.Substring(0, 8);
            // Digits are collected from anywhere in the first 8 characters. Example: "Road 12
            // Sometown" gives "12", which fails every zip length.
            zip = Regex.Replace(zip, @"[^0-9]", "");

            // Zip lengths per country; a country not listed returns null, so its address stays
            // unstructured.
            int defaultZipLen = 0;
            switch (ctryCode)
            {
                case CountryCode.Greenland:
                case CountryCode.Denmark:
                case CountryCode.Norway:
                case CountryCode.Netherlands:
                    defaultZipLen = 4;
                    break;
                case CountryCode.Finland:
                case CountryCode.Sweden:
                case CountryCode.Germany:
                case CountryCode.Lithuania:
                    defaultZipLen = 5;
                    break;
                case CountryCode.FaroeIslands:
                case CountryCode.Iceland:
                    defaultZipLen = 3;
                    break;
                default:
                    return null;
            }
            // Set to 1 when the zip appears with a space after its third digit, so that space is
            // skipped when the city is cut out.
            int plusZip = 0;

            if (zip != null && zip.Length == defaultZipLen)
            {
                // The digits may have been joined by the regex. Example: Sweden "123 45 Sometown"
                // gives "12345", which is not found as-is, but "123 45" is found at index 0, so
                // the city starts at 0 + 5 + 1.
                int index = adr.IndexOf(zip);
                if (index == -1)
                {
                    index = adr.IndexOf(zip.Insert(3, " "));
                    if (index != -1)
                        plusZip = 1;
                }
                // The city offset includes the inserted space when that form is found. If neither form is found,
                // the index is -1 and the city starts defaultZipLen - 1 characters into the line.
                var city = adr.Substring(index + defaultZipLen + plusZip).Trim();
                // Commas and semicolons are removed anywhere in the city text, not just at its
                // ends.
                city = Regex.Replace(city, @"[,;]", "");
                return new Tuple<string, string>(zip, city);
            }
            return null;
        }
        /// <summary>
        /// Chooses the tax category for one VAT code and amount. Outside Peppol the result is
        /// ZeroMoms, ReverseCharge or Moms. In Peppol mode a few more codes are mapped, and any
        /// remaining code gets its own category object from the shared dictionary. The company
        /// parameter is not read.
        /// </summary>
        static TaxCategory GetTaxCategory(GLVat vat, double taxAmount, Company company, Dictionary<string, TaxCategory> dictPeppolTaxCat, bool isPeppol = false)
        {
            if (isPeppol)
            {
                // A line or header without a VAT code counts as zero-rated.
                if (vat == null)
                    return TaxCategory.ZeroMoms;
                // Sales type "s8" or purchase type "k2" means reverse charge, and this test comes
                // before the zero-amount test.
                if (vat._TypeSales == "s8" || vat._TypeBuy == "k2")
                    return TaxCategory.ReverseCharge;
                // A zero tax amount also gives ZeroMoms, whatever the rate.
                if (vat._TypeSales == "s2" || taxAmount == 0) // dk & no  zero rated
                    return TaxCategory.ZeroMoms;
                else if (vat._TypeSales == "s3" && (vat._Rate == 0 || (vat._Account != null && vat._OffsetAccount != null)))
                    return TaxCategory.ZeroMoms;
                // Only "s1" at exactly 25 percent maps to the standard Moms category in Peppol
                // mode; other rates fall through to the dictionary.
                if (vat._TypeSales == "s1" && vat._Rate == 25d)
                    return TaxCategory.Moms;

                TaxCategory cat;
                // For a new VAT code TryGetValue leaves cat at its default value, which the null
                // check below detects.
                dictPeppolTaxCat.TryGetValue(vat._Vat, out cat);
                if (cat == null)
                {
                    // Categories are handed out in order of first use: the first new code gets
                    // PeppolTax1, the second PeppolTax2, and the third and later ones PeppolTax3.
                    if (dictPeppolTaxCat.Count == 0)
                        cat = TaxCategory.PeppolTax1;
                    else if (dictPeppolTaxCat.Count == 1)
                        cat = TaxCategory.PeppolTax2;
                    else
                        cat = TaxCategory.PeppolTax3;

                    // The rate is stored on the category at first use. Storing it in the
                    // dictionary makes later calls for the same code, including the header calls
                    // after the line loop, return this same object.
                    cat.percent = vat._Rate;
                    dictPeppolTaxCat.Add(vat._Vat, cat);
                }
                return cat;
            }

            if (vat == null)
                return TaxCategory.ZeroMoms;

            if (vat._TypeSales == "s8" || vat._TypeBuy == "k2")
                return TaxCategory.ReverseCharge;

            if (vat._TypeSales == "s2" || taxAmount == 0)
                return TaxCategory.ZeroMoms;

            return TaxCategory.Moms;

        }

        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact contactPerson)
        {

            // Forwards with no attachments, layout group cache or work installation, no SBD
            // envelope, and schema validation on.
            return GenerateOioXML(company, debtor, deliveryAccount, invoice,
                invoiceLines, items, vats, invItemText, contactPerson, null, null, null, false, true);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount, 
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats, 
            InvItemText[] invItemText, Contact contactPerson, TableAddOnData[] attachments)
        {
            // The null cannot convert to bool, so this resolves to the overload taking a layout
            // group cache, which keeps schema validation on.
            return GenerateOioXML(company, debtor, deliveryAccount, invoice, invoiceLines, items, vats, 
                invItemText, contactPerson, attachments, null);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact contactPerson, TableAddOnData[] attachments, bool schemaValidation)
        {
            // Each attachment is wrapped in its own EmbeddedDocument; a null array stays null, so
            // no attachments are set. No layout group cache is passed, so the Peppol layout-name
            // settings and the layout bank overrides are skipped.
            List<EmbeddedDocument> attachmentList = null;
            if (attachments != null)
            {
                attachmentList = new List<EmbeddedDocument>();
                foreach (var a in attachments)
                {
                    attachmentList.Add(new EmbeddedDocument(a));
                }
            }
            return GenerateOioXML(company, debtor, deliveryAccount, invoice, invoiceLines, items, vats,
                invItemText, contactPerson, attachmentList, null, null, false, schemaValidation);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact contactPerson, TableAddOnData[] attachments, SQLCache layoutGrpCache)
        {
            // Same attachment wrapping as the other overloads, with a layout group cache for bank
            // details and Peppol settings, and schema validation on.
            List<EmbeddedDocument> attachmentList = null;
            if (attachments != null)
            {
                attachmentList = new List<EmbeddedDocument>();
                foreach (var a in attachments)
                {
                    attachmentList.Add(new EmbeddedDocument(a));
                }
            }
            return GenerateOioXML(company, debtor, deliveryAccount, invoice, invoiceLines, items, vats, invItemText, contactPerson, attachmentList, layoutGrpCache, null, false, true);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact contactPerson, TableAddOnData[] attachments, SQLCache layoutGrpCache,
            WorkInstallation workInstallation)
        {
            // The work installation's DeliveryId takes precedence over the delivery account and
            // the debtor when the receiver id is chosen.
            List<EmbeddedDocument> attachmentList = null;
            if (attachments != null)
            {
                attachmentList = new List<EmbeddedDocument>();
                foreach (var a in attachments)
                {
                    attachmentList.Add(new EmbeddedDocument(a));
                }
            }

            return GenerateOioXML(company, debtor, deliveryAccount, invoice, invoiceLines, items, vats, invItemText,
                contactPerson, attachmentList, layoutGrpCache, workInstallation, false, true);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company company, Debtor debtor, Debtor deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact contactPerson, TableAddOnData[] attachments, SQLCache layoutGrpCache,
            WorkInstallation workInstallation, bool includeSBDEnvelope)
        {
            // Passes the SBD envelope choice through, with schema validation on.
            List<EmbeddedDocument> attachmentList = null;
            if (attachments != null)
            {
                attachmentList = new List<EmbeddedDocument>();
                foreach (var a in attachments)
                {
                    attachmentList.Add(new EmbeddedDocument(a));
                }
            }
            return GenerateOioXML(company, debtor, deliveryAccount, invoice, invoiceLines, items, vats, invItemText,
                contactPerson, attachmentList, layoutGrpCache, workInstallation, includeSBDEnvelope, true);
        }

        /// <param name="attachments">Pdf, xls. ods, doc, docx can be attached </param>
        public static CreationResult GenerateOioXML(Company _company, Debtor _debtor, Debtor _deliveryAccount,
            DebtorInvoiceClient invoice, InvTransClient[] invoiceLines, SQLCache items, SQLCache vats,
            InvItemText[] invItemText, Contact _contactPerson, List<EmbeddedDocument> attachments, 
            SQLCache layoutGrpCache, WorkInstallation _workInstallation, bool includeSBDEnvelope, bool schemaValidation)
        {
            // The inputs may be plain data-model objects. Each is cast to its client type, or
            // copied into a new client instance with StreamingManager.Copy, so the rest of the
            // method works only with client types. Company and debtor always end up with a client
            // instance; delivery account, contact and work installation stay null when they are
            // passed as null.
            var company = _company as Torlatec.ClientTools.DataModel.CompanyClient;
            if (company == null)
            {
                company = new Torlatec.ClientTools.DataModel.CompanyClient();
                StreamingManager.Copy(_company, company);
            }

            var debtor = _debtor as Torlatec.ClientTools.DataModel.DebtorClient;
            if (debtor == null)
            {
                debtor = new Torlatec.ClientTools.DataModel.DebtorClient();
                StreamingManager.Copy(_debtor, debtor);
            }

            var deliveryAccount = _deliveryAccount as Torlatec.ClientTools.DataModel.DebtorClient;
            if (deliveryAccount == null && _deliveryAccount != null)
            {
                deliveryAccount = new Torlatec.ClientTools.DataModel.DebtorClient();
                StreamingManager.Copy(_deliveryAccount, deliveryAccount);
            }
            var contactPerson = _contactPerson as Torlatec.ClientTools.DataModel.ContactClient;
            if (contactPerson == null && _contactPerson != null)
            {
                contactPerson = new Torlatec.ClientTools.DataModel.ContactClient();
                StreamingManager.Copy(_contactPerson, contactPerson);
            }

            var workInstallation = _workInstallation as Torlatec.ClientTools.DataModel.WorkInstallationClient;
            if (workInstallation == null && _workInstallation != null)
            {
                workInstallation = new Torlatec.ClientTools.DataModel.WorkInstallationClient();
                StreamingManager.Copy(_workInstallation, workInstallation);
            }

            // Raw legal ids are read before normalisation; the delivery account's id stays null
            // when there is no delivery account.
            var cvr = debtor._LegalIdent;
            var cvrDelv = deliveryAccount?._LegalIdent;
            var employeeRef = invoice.EmployeeRef;

            // Problems are collected here as precheck errors and returned with the document, not
            // thrown, so an XML document is produced even for invalid input.
            InvoiceDocument invoiceDocument = new InvoiceDocument(Profile.NES_UBL_PROFILE5_VER20);
            List<PrecheckError> precheckErrors = new List<PrecheckError>();
            // A deleted invoice is still converted, but the result is flagged with an error.
            if (invoice.Deleted)
                precheckErrors.Add(new PrecheckError(Util.ConcatParenthesis(Localization.lookup("RecordDeleted"), Localization.lookup("Invoice"))));
            if (attachments != null && attachments.Count > 0)
                invoiceDocument.SetAttachedInvoiceMultiple(attachments);
            // IsPeppol must be set before the first GetLegalId call, because it decides whether
            // foreign ids are validated and prefixed.
            invoiceDocument.IsPeppol = debtor._InvoiceInPepPol;
            invoiceDocument.IncludeSBDEnvelope = includeSBDEnvelope;

            // Each call creates a new message id, so generating the same invoice twice gives two
            // different ids.
            Guid messageUuId = Guid.NewGuid();
            invoiceDocument.MessageUuId = messageUuId.ToString();

            // An invalid debtor id is still used in its digits-only form, and an error is added
            // that shows it with the debtor's country.
            if (cvr != null)
            {
                Tuple<bool, string> legalId = GetLegalId(cvr, debtor.Country, invoiceDocument.IsPeppol);
                cvr = legalId.Item2;
                if (!legalId.Item1)
                    precheckErrors.Add(new PrecheckError(Localization.lookup("Debtor") + ": " + Localization.lookup("NotValidVatNo") + "=" + cvr + " " + "(" + debtor.Country + ")"));
            }
            invoiceDocument.DebtorCvr = cvr;

            string eanDebtor = invoice._EAN;
            // The document type comes only from the sign of the total: a negative total makes a
            // credit note, and zero or positive makes an invoice.
            invoiceDocument.CreditNote = invoice._Total < 0.0 ? true : false;
            invoiceDocument.InvoiceId = NumberConvert.ToString(invoice._InvoiceNumber);
            invoiceDocument.IssueDate = invoice._Date;
            invoiceDocument.DueDate = invoice._DueDate;

            // The control characters 0x10, 0x1A and 0x13 are not allowed in XML 1.0 text, so they
            // become spaces.
            invoiceDocument.Note = invoice._Remark?.Replace('\u0010', ' ').Replace((char)0x1A, ' ').Replace((char)0x13, ' ');
            invoiceDocument.NumberDecimalDigits = 2;
            invoiceDocument.EndDiscount = invoice.EndDiscount;

            invoiceDocument.SalesOrderId = NumberConvert.ToString(invoice._OrderNumber);
            invoiceDocument.SalesOrderIssueDate = invoice._Date;

            string gln = company.GLN ?? string.Empty;
            // Precedence: with the company GLN set to the literal "FACTORING", the invoice's
            // account is used. Otherwise the requisition is used, or the project when the
            // requisition is blank, or "na" when both are missing.
            invoiceDocument.RequisitionNumber = (gln == "FACTORING") ? invoice._DCAccount : string.IsNullOrWhiteSpace(invoice._Requisition) ? invoice._Project ?? "na" : invoice._Requisition;

            invoiceDocument.RequisitionNumber = invoiceDocument.RequisitionNumber?.Replace((char)0x10, ' ').Replace((char)0x1A, ' ').Replace((char)0x13, ' ');

            invoiceDocument.CashDiscount = invoice._CashDiscount;
            invoiceDocument.CashDiscountDate = invoice._CashDiscountDate;

            var currencyIso = TorlatecCurrencyISO(company, invoice);
            invoiceDocument.CurrencyCode = currencyIso;
            // A credit note that voids an invoice refers to that invoice's number; zero means no
            // such reference.
            if (invoiceDocument.CreditNote && invoice._VoidInvoice != 0)
                invoiceDocument.InvoiceSettlement = invoice._VoidInvoice.ToString();

            var companyAddress = new PostalAddress();
            string companyAddress1 = company.Address1;
            string companyAddress2 = company.Address2;
            string companyAddress3 = company.Address3;
            Tuple<string, string> zipCity = null;

            // The zip and city are looked for in Address3 first and then in Address2, and the line
            // that supplied them is left out of the street. Example: "Main St 1", "Floor 2", "1234
            // Sometown" gives street "Main St 1, Floor 2", zip "1234" and city "Sometown".
            // Address1 is never parsed.
            zipCity = GetZipCodeCity(companyAddress3, company._CountryId);
            if (zipCity == null)
            {
                zipCity = GetZipCodeCity(companyAddress2, company._CountryId);
                if (zipCity != null)
                    companyAddress2 = null;
            }
            else
            {
                companyAddress3 = null;
            }
            if (zipCity != null)
            {
                // A separator is appended only before a part that is not null, so the removed zip
                // line leaves no stray comma.
                var addrSb = StringBuilderReuse.Create().Append(companyAddress1).Append(companyAddress2 != null ? ", " : null).Append(companyAddress2).Append(companyAddress3 != null ? ", " : null).Append(companyAddress3);
                companyAddress.StreetName = addrSb.ToStringAndRelease();
                companyAddress.ZipCode = zipCity.Item1;
                companyAddress.CityName = zipCity.Item2;
                companyAddress.Unstructured = false;
            }
            else
            {
                // Without a parsable zip, the three lines are passed unchanged and the address is
                // marked unstructured.
                companyAddress.AddressLine1 = companyAddress1;
                companyAddress.AddressLine2 = companyAddress2;
                companyAddress.AddressLine3 = companyAddress3;
                companyAddress.Unstructured = true;
            }

            // Country
            companyAddress.CountryId = TorlatecCountryToISO(company.Country);

            // Peppol needs a structured supplier address, so a company address without a
            // recognised zip is an error there.
            if (invoiceDocument.IsPeppol && companyAddress.Unstructured)
                precheckErrors.Add(new PrecheckError("Peppol: " + string.Format(Torlatec.ClientTools.Localization.lookup("ZipCodeIsEmptyOBJ"), Torlatec.ClientTools.Localization.lookup("CompanyAddress"))));

            DebtorLayoutGroup debtorLayout = null;
            if (layoutGrpCache != null)
            {
                // The invoice's own layout group takes precedence, and the debtor's layout group
                // is the fallback.
                var debtorLayoutGroup = (DebtorLayoutGroup)layoutGrpCache.Get(invoice._LayoutGroup) ?? (DebtorLayoutGroup)layoutGrpCache.Get(debtor.LayoutGroup);
                if (debtorLayoutGroup != null)
                    debtorLayout = debtorLayoutGroup;
            }

            string senderEndpointId = null;
            string senderId = null;
            int paymentMethodInt = 0;
            string companyPepolGln = null;
            string debterBankName = null;
            var paymentMethod = PeppolPaymentMethod.None;
            CountryCode countryCode = CountryCode.Unknown;

            // In Peppol mode a layout group name of the form "Peppol#<ISO country>#<sender
            // id>#<payment method>" sets the sender country, sender id and payment method. The
            // first part is compared case-insensitively, and the name must have exactly four parts
            // or it is ignored.
            if (invoiceDocument.IsPeppol)
            {
                if (debtorLayout != null)
                {
                    // Used as the bank name for the layout-driven Peppol payment means; a
                    // localised generic label fills in when the layout has none.
                    debterBankName = debtorLayout._BankName ?? Torlatec.ClientTools.Localization.lookup("FinancialInstitution");

                    string[] nameArray = debtorLayout._Name.Split('#');
                    int nameLen = nameArray.Length;

                    if (String.Compare(nameArray[0], "Peppol", true) == 0 && nameLen == 4)
                    {
                        if (nameLen > 1)
                        {
                            CountryISOCode res;
                            // Enum.TryParse also accepts numeric strings and undefined values, so
                            // IsDefined is needed to reject them.
                            if (Enum.TryParse<CountryISOCode>(nameArray[1], out res) && Enum.IsDefined(typeof(CountryISOCode), res))
                            {
                                // Converts through byte on the assumption that CountryISOCode and
                                // CountryCode share numbering. The layout country then replaces
                                // the company country in the supplier address.
                                countryCode = (CountryCode)(byte)res;
                                companyAddress.CountryId = TorlatecCountryToISO(countryCode);
                            }
                            else
                                precheckErrors.Add(new PrecheckError("Peppol: unknown country code '" + nameArray[1] + "'"));
                        }
                        if (nameLen > 2)
                            senderId = nameArray[2];
                        if (nameLen > 3)
                        {
                            // A name must parse to a defined PeppolPaymentMethod, otherwise an
                            // error is added and no layout payment path is taken.
                            if (Enum.TryParse<PeppolPaymentMethod>(nameArray[3], out paymentMethod) && Enum.IsDefined(typeof(PeppolPaymentMethod), paymentMethod))
                            {
                                // A method whose numeric value is 0 leaves paymentMethodInt at 0,
                                // so the normal payment means below are used. The method text is
                                // kept for the name comparisons in the payment section.
                                paymentMethodInt = (byte)paymentMethod;
                                companyPepolGln = nameArray[3];
                            }
                            else
                                precheckErrors.Add(new PrecheckError("Peppol: unknown payment method '" + nameArray[3] + "'"));
                        }
                    }
                }
            }
            // Without a layout override, the company id is the sender id.
            senderId = senderId ?? company.Id;
            // A numeric zero means no country came from the layout name, so the company country is
            // used.
            countryCode = ((byte)countryCode == 0) ? company._CountryId : countryCode;

            var sellerPartyEndpointId = EndpointIdType.ZZZ;

            // The sender id is normalised with the effective country. Outside Peppol only Danish,
            // Faroese and Greenlandic ids get a prefix.
            Tuple<bool, string> senderLegalId = GetLegalId(senderId, countryCode, invoiceDocument.IsPeppol);
            senderId = senderLegalId.Item2;
            if (!senderLegalId.Item1)
                precheckErrors.Add(new PrecheckError(Localization.lookup("Sender") + ": " + Localization.lookup("NotValidVatNo") + "=" + senderId + " " + "(" + countryCode + ")"));

            // Endpoint precedence: DUNS digits unless the country is Denmark, then the company GLN
            // unless it is "FACTORING", then the normalised legal id with a country-specific
            // scheme. Example: a Peppol sender in Norway with neither set and id "123456789" gets
            // "NO123456789MVA" under NO_ORGNR.
            if (company.Duns != null && countryCode != CountryCode.Denmark)
            {
                senderEndpointId = Regex.Replace(company.Duns, @"[^0-9]", "");
                sellerPartyEndpointId = EndpointIdType.DUNS;
            }
            else if (company.GLN != null && company.GLN != "FACTORING")
            {
                senderEndpointId = company.GLN;
                sellerPartyEndpointId = EndpointIdType.GLN;
            }
            else if (senderId != null)
            {
                senderEndpointId = senderId;
                switch (countryCode)
                {
                    case CountryCode.Denmark:
                    case CountryCode.Greenland:
                        sellerPartyEndpointId = EndpointIdType.DK_CVR;
                        break;
                    case CountryCode.Iceland:
                        sellerPartyEndpointId = EndpointIdType.IS_KT;
                        break;
                    case CountryCode.Norway:
                        sellerPartyEndpointId = EndpointIdType.NO_ORGNR;
                        break;
                    case CountryCode.Sweden:
                        sellerPartyEndpointId = EndpointIdType.SE_ORGNR;
                        break;
                    case CountryCode.Finland:
                        sellerPartyEndpointId = EndpointIdType.FI_ORGNR;
                        break;
                    case CountryCode.Lithuania:
                        sellerPartyEndpointId = EndpointIdType.LI_VAT;
                        break;
                    case CountryCode.Netherlands:
                        sellerPartyEndpointId = EndpointIdType.NL_VAT;
                        break;
                    default: sellerPartyEndpointId = EndpointIdType.ZZZ; break;
                }
            }

            // Without any sender endpoint the party is still built, with a null id, and the result
            // is flagged.
            if (senderEndpointId == null)
                precheckErrors.Add(new PrecheckError(Localization.lookup("UknownSenderId")));

            Party company_atrr = new Party(senderEndpointId, company.Name, companyAddress, sellerPartyEndpointId, null, senderId);

            string taxScheme = string.Empty;
            // Danish and Greenlandic senders use the "DK:SE" scheme; every other country uses
            // "ZZZ".
            if (countryCode == CountryCode.Denmark || countryCode == CountryCode.Greenland)
                taxScheme = "DK:SE";
            else
                taxScheme = "ZZZ";
            company_atrr.PartyTaxSchemes.Add(new PartyTaxScheme(taxScheme, senderId, TaxScheme.Moms));
            invoiceDocument.SupplierParty = company_atrr;

            // Without an employee reference, the contact id is our reference, then the company
            // email, then "na". The email is the company email only when our reference exists.
            // Example: our reference null gives id = company email and email = empty.
            if (employeeRef == null || employeeRef.RowId == 0)
            {
                var id = invoice._OurRef ?? company.Email;
                invoiceDocument.SupplierParty.ContactPerson.Id = string.IsNullOrWhiteSpace(id) ? "na" : id;
                invoiceDocument.SupplierParty.ContactPerson.Email = invoice._OurRef == null ? string.Empty : company.Email;
                invoiceDocument.SupplierParty.ContactPerson.Phone = company.Phone;
            }
            else
            {
                // With an employee reference, the contact id comes from the employee's email and
                // the phone from the mobile, falling back to the company phone. The contact email
                // is not set in this branch.
                invoiceDocument.SupplierParty.ContactPerson.Id = employeeRef.Email ?? "na";

                invoiceDocument.SupplierParty.ContactPerson.Name = employeeRef.Name;
                invoiceDocument.SupplierParty.ContactPerson.Phone = employeeRef.Mobil ?? company.Phone;
            }

            if (!invoiceDocument.CreditNote)
            {
                // Seller and supplier are the same Party instance, so anything changed through one
                // property also shows through the other.
                invoiceDocument.SellerSupplierParty = company_atrr;
                invoiceDocument.SellerSupplierParty.ContactPerson.Id = invoiceDocument.SupplierParty.ContactPerson.Id;
                invoiceDocument.SellerSupplierParty.ContactPerson.Email = invoiceDocument.SupplierParty.ContactPerson.Email;
                invoiceDocument.SellerSupplierParty.ContactPerson.Phone = invoiceDocument.SupplierParty.ContactPerson.Phone;
            }

            // Customer info
            string debterCountry = TorlatecCountryToISO(debtor.Country == CountryCode.Unknown ? company.Country : debtor.Country);
            // Only Peppol documents to Lithuanian debtors use the debtor's VAT number as an
            // identifier.
            string debtorVatNumber = invoiceDocument.IsPeppol && debterCountry == "LT" ? debtor.VatNumber : null;
            // A customer party is built only when there is an EAN, a legal id or a Lithuanian VAT
            // number. Otherwise CustomerParty stays unset and the result is flagged.
            if (eanDebtor != null || invoiceDocument.DebtorCvr != null || debtorVatNumber != null)
            {
                PostalAddress dedtorAddress = new PostalAddress();
                // A zip code alone decides between a structured address, with street parts joined
                // by ", ", and raw lines marked unstructured.
                if (debtor.ZipCode != null)
                {
                    var addr = debtor.Address1 ?? string.Empty;
                    if (debtor.Address2 != null)
                        addr += ", " + debtor.Address2;
                    if (debtor.Address3 != null)
                        addr += ", " + debtor.Address3;
                    dedtorAddress.ZipCode = debtor.ZipCode;
                    dedtorAddress.CityName = debtor.City;
                    dedtorAddress.StreetName = addr;
                }
                else
                {
                    dedtorAddress.AddressLine1 = debtor.Address1;
                    dedtorAddress.AddressLine2 = debtor.Address2;
                    dedtorAddress.AddressLine3 = debtor.Address3;
                    dedtorAddress.Unstructured = true;
                }

                dedtorAddress.CountryId = debterCountry;

                if (eanDebtor != null)
                {
                    // The EAN takes precedence. In Peppol mode the fixed GLN literal is passed as
                    // the first argument and the debtor's EAN as the last one; outside Peppol the
                    // EAN itself is passed first.
                    if (invoiceDocument.IsPeppol)
                        invoiceDocument.CustomerParty = new Party("5790002646447", debtor.Name, dedtorAddress, debtor.Account, EndpointIdType.GLN, null, invoiceDocument.DebtorCvr, EndpointIdType.GLN, eanDebtor); // Peppol
                    else
                        invoiceDocument.CustomerParty = new Party(eanDebtor, debtor.Name, dedtorAddress, debtor.Account, EndpointIdType.GLN, null, invoiceDocument.DebtorCvr, null);
                }
                else if (debtorVatNumber != null)
                {
                    // The literal "0200:" is prepended before the VAT number is passed as the
                    // Peppol identifier.
                    debtorVatNumber = "0200:" + debtorVatNumber;
                    invoiceDocument.CustomerParty = new Party("5790002646447", debtor.Name, dedtorAddress, debtor.Account, EndpointIdType.GLN, null, invoiceDocument.DebtorCvr, EndpointIdType.ZZZ, debtorVatNumber); // Peppol
                }
                else
                {
                    EndpointIdType endpoint;
                    // The identifier scheme follows the debtor's ISO country; countries not listed
                    // use ZZZ.
                    switch (dedtorAddress.CountryId)
                    {
                        case "DK":
                        case "GL":
                            endpoint = EndpointIdType.DK_CVR;
                            break;
                        case "IS":
                            endpoint = EndpointIdType.IS_KT;
                            break;
                        case "NO":
                            endpoint = EndpointIdType.NO_ORGNR;
                            break;
                        case "SE":
                            endpoint = EndpointIdType.SE_ORGNR;
                            break;
                        case "FI":
                            endpoint = EndpointIdType.FI_ORGNR;
                            break;
                        case "LT":
                            endpoint = EndpointIdType.LI_VAT;
                            break;
                        case "NL":
                            endpoint = EndpointIdType.NL_VAT;
                            break;
                        default:
                            endpoint = EndpointIdType.ZZZ;
                            break;
                    }
                    if (invoiceDocument.IsPeppol)
                    {
                        var cvrPeppol = invoiceDocument.DebtorCvr;
                        // Finnish Peppol ids are reduced to digits and then prefixed with "0037",
                        // and DebtorCvr itself is overwritten with the digits. Example:
                        // "FI12345678" becomes "12345678", with the Peppol id "003712345678".
                        if (endpoint == EndpointIdType.FI_ORGNR)
                        {
                            if (invoiceDocument.DebtorCvr != null)
                                invoiceDocument.DebtorCvr = Regex.Replace(invoiceDocument.DebtorCvr, @"[^0-9]", "");

                            cvrPeppol = "0037" + invoiceDocument.DebtorCvr;
                        }

                        invoiceDocument.CustomerParty = new Party("5790002646447", debtor.Name, dedtorAddress, debtor.Account, EndpointIdType.GLN, null, invoiceDocument.DebtorCvr, endpoint, cvrPeppol); // Peppol
                    }
                    else
                        invoiceDocument.CustomerParty = new Party(invoiceDocument.DebtorCvr, debtor.Name, dedtorAddress, debtor.Account, endpoint, null, invoiceDocument.DebtorCvr, null);
                }
                // Contact id precedence: your reference, the invoice contact name, the debtor's
                // contact person, then "na" for blank.
                var contactPerson1 = invoice._YourRef ?? invoice._ContactName ?? debtor.ContactPerson;
                invoiceDocument.CustomerParty.ContactPerson.Id = string.IsNullOrWhiteSpace(contactPerson1) ? "na" : contactPerson1;

                invoiceDocument.CustomerParty.ContactPerson.Phone = contactPerson?.Mobil ?? debtor.MobilPhone ?? string.Empty;
                // The contact's reference id takes precedence over the contact's own email, and
                // the debtor's contact email is the last fallback.
                invoiceDocument.CustomerParty.ContactPerson.Email = contactPerson?.ReferenceId ?? contactPerson?.Email ?? debtor.ContactEmail ?? string.Empty;
            }
            else
                precheckErrors.Add(new PrecheckError(Localization.lookup("UknownReceiverEndPoint")));

            // Payee
            if (invoiceDocument.CreditNote && deliveryAccount != null)
            {
                // For credit notes the delivery account becomes the payee party; invoices use it
                // as the buyer customer party further down.
                string eanDelv = deliveryAccount.EAN;
                if (cvrDelv != null)
                {
                    // The delivery account's id is validated against its own country, not the
                    // debtor's.
                    var legalId = GetLegalId(cvrDelv, deliveryAccount.Country, invoiceDocument.IsPeppol);
                    cvrDelv = legalId.Item2;
                    if (!legalId.Item1)
                        precheckErrors.Add(new PrecheckError(Localization.lookup("DeliveryAccount") + ": " + Localization.lookup("NotValidVatNo") + "=" + cvrDelv + " (" + deliveryAccount.Country + ")"));
                }
                invoiceDocument.DebtorDlvCvr = cvrDelv;
                PostalAddress addr = new PostalAddress();
                if (deliveryAccount.ZipCode != null)
                {
                    var deliveryAccountAddr = deliveryAccount.Address1 ?? string.Empty;
                    if (deliveryAccount.Address2 != null)
                        deliveryAccountAddr += ", " + deliveryAccount.Address2;
                    if (deliveryAccount.Address3 != null)
                        deliveryAccountAddr += ", " + deliveryAccount.Address3;
                    addr.ZipCode = deliveryAccount.ZipCode;
                    addr.CityName = deliveryAccount.City;
                    addr.StreetName = deliveryAccountAddr;
                }
                else
                {
                    addr.AddressLine1 = deliveryAccount.Address1;
                    addr.AddressLine2 = deliveryAccount.Address2;
                    addr.AddressLine3 = deliveryAccount.Address3;
                    addr.Unstructured = true;
                }
                // Country
                addr.CountryId = TorlatecCountryToISO((deliveryAccount.Country == CountryCode.Unknown) ? company.Country : deliveryAccount.Country);

                // An EAN gives a GLN endpoint. Otherwise the scheme comes from the country, and
                // this switch has no Lithuanian or Dutch case, so those countries get ZZZ here.
                if (eanDelv != null)
                    invoiceDocument.PayeeParty = new Party(eanDelv, deliveryAccount.Name, addr, EndpointIdType.GLN, null);
                else
                {
                    EndpointIdType endpoint;
                    switch (addr.CountryId)
                    {
                        case "DK":
                        case "GL":
                            endpoint = EndpointIdType.DK_CVR;
                            break;
                        case "IS":
                            endpoint = EndpointIdType.IS_KT;
                            break;
                        case "NO":
                            endpoint = EndpointIdType.NO_ORGNR;
                            break;
                        case "SE":
                            endpoint = EndpointIdType.SE_ORGNR;
                            break;
                        case "FI":
                            endpoint = EndpointIdType.FI_ORGNR;
                            break;
                        default:
                            endpoint = EndpointIdType.ZZZ;
                            break;
                    }
                    invoiceDocument.PayeeParty = new Party(invoiceDocument.DebtorDlvCvr, deliveryAccount.Name, addr, endpoint, null);
                }
                // "na" fills in for a missing contact name. Phone falls back from the fixed phone
                // to the mobile, then to empty.
                invoiceDocument.PayeeParty.ContactPerson.Id = (deliveryAccount.ContactPerson != null) ? deliveryAccount.ContactPerson : "na";
                invoiceDocument.PayeeParty.ContactPerson.Phone = deliveryAccount.Phone ?? deliveryAccount.MobilPhone ?? string.Empty;
                invoiceDocument.PayeeParty.ContactPerson.Email = deliveryAccount.ContactEmail ?? string.Empty;
            }

            // Same as the payee branch above, but for invoices the delivery account is stored as
            // BuyerCustomerParty.
            if (!invoiceDocument.CreditNote && deliveryAccount != null)
            {
                string eanDelv = deliveryAccount.EAN;
                if (cvrDelv != null)
                {
                    var legalId = GetLegalId(cvrDelv, deliveryAccount.Country, invoiceDocument.IsPeppol);
                    cvrDelv = legalId.Item2;
                    if (!legalId.Item1)
                        precheckErrors.Add(new PrecheckError(Localization.lookup("DeliveryAccount") + ": " + Localization.lookup("NotValidVatNo") + "=" + cvrDelv + " (" + deliveryAccount.Country + ")"));
                }
                invoiceDocument.DebtorDlvCvr = cvrDelv;
                PostalAddress addr = new PostalAddress();
                if (deliveryAccount.ZipCode != null)
                {
                    var deliveryAccountAddr = deliveryAccount.Address1 ?? string.Empty;
                    if (deliveryAccount.Address2 != null)
                        deliveryAccountAddr += ", " + deliveryAccount.Address2;
                    if (deliveryAccount.Address3 != null)
                        deliveryAccountAddr += ", " + deliveryAccount.Address3;
                    addr.ZipCode = deliveryAccount.ZipCode;
                    addr.CityName = deliveryAccount.City;
                    addr.StreetName = deliveryAccountAddr;
                }
                else
                {
                    addr.AddressLine1 = deliveryAccount.Address1;
                    addr.AddressLine2 = deliveryAccount.Address2;
                    addr.AddressLine3 = deliveryAccount.Address3;
                    addr.Unstructured = true;
                }
                // Country
                addr.CountryId = TorlatecCountryToISO((deliveryAccount.Country == CountryCode.Unknown) ? company.Country : deliveryAccount.Country);

                if (eanDelv != null)
                    invoiceDocument.BuyerCustomerParty = new Party(eanDelv, deliveryAccount.Name, addr, EndpointIdType.GLN, null);
                else
                {
                    EndpointIdType endpoint;
                    // As for the payee, Lithuania and the Netherlands are not listed and so get
                    // ZZZ.
                    switch (addr.CountryId)
                    {
                        case "DK": case "GL": endpoint = EndpointIdType.DK_CVR; break;
                        case "IS": endpoint = EndpointIdType.IS_KT; break;
                        case "NO": endpoint = EndpointIdType.NO_ORGNR; break;
                        case "SE": endpoint = EndpointIdType.SE_ORGNR; break;
                        case "FI": endpoint = EndpointIdType.FI_ORGNR; break;
                        default: endpoint = EndpointIdType.ZZZ; break;
                    }
                    invoiceDocument.BuyerCustomerParty = new Party(invoiceDocument.DebtorDlvCvr, deliveryAccount.Name, addr, endpoint, null);
                }
                invoiceDocument.BuyerCustomerParty.ContactPerson.Id = (deliveryAccount.ContactPerson != null) ? deliveryAccount.ContactPerson : "na";
                invoiceDocument.BuyerCustomerParty.ContactPerson.Phone = deliveryAccount.Phone ?? deliveryAccount.MobilPhone ?? string.Empty;
                invoiceDocument.BuyerCustomerParty.ContactPerson.Email = deliveryAccount.ContactEmail ?? string.Empty;
            }

            // Payment terms
            if (!invoiceDocument.CreditNote)
            {
                // Payment means and terms are written only for invoices; credit notes get neither.
                string fik = company.FIK;
                string swift = company.SWIFT;
                string iban = company.IBAN;
                string nationalBank = company.NationalBank;
                string bankName = company.BankName;
                if (debtorLayout != null)
                {
                    // If the layout group sets any of FIK, SWIFT, IBAN or national bank, all five
                    // company values are replaced together, including with nulls. Example: a
                    // layout with only an IBAN clears the company FIK, SWIFT and national bank.
                    if (debtorLayout._FIK != null || debtorLayout._SWIFT != null || debtorLayout._IBAN != null || debtorLayout._NationalBank != null)
                    {
                        fik = debtorLayout._FIK;
                        swift = debtorLayout._SWIFT;
                        iban = debtorLayout._IBAN;
                        nationalBank = debtorLayout._NationalBank;
                        bankName = debtorLayout._BankName;
                    }
                }
                // Precedence: a Peppol payment method from the layout name, then direct debit,
                // then every means the bank details allow. In the last case FIK, BBAN and IBAN can
                // all be added.
                if (paymentMethodInt != 0)
                {
                    string paymentInstructionId = null;
                    // For the BBANKidNo method a payment instruction id is generated from the
                    // debtor account, invoice number and the effective country.
                    if (String.Compare(companyPepolGln, "BBANKidNo", true) == 0)
                        paymentInstructionId = Torlatec.DataModel.Company.GenerateFIKInstruction((int)company._FIKDebtorIdPart, company._PaymentCodeOption, invoice._DCAccount, invoice._InvoiceNumber, countryCode).ToStringAndRelease();

                    // The IBAN method reads IBAN and SWIFT straight from the layout. Any other
                    // method sends the layout's national bank account with the method's numeric
                    // value.
                    if (String.Compare(companyPepolGln, "IBAN", true) == 0)
                        invoiceDocument.AddPaymentMeansIBAN(debtorLayout._IBAN, null, debtorLayout._SWIFT, string.Empty);
                    else
                        invoiceDocument.AddPaymentMeansZZZ(debtorLayout._NationalBank, paymentMethodInt, paymentInstructionId, debterBankName);
                }
                else if (debtor._DirectDebitActive)
                {
                    // Example: invoice 1001 with payment format "X" gives the message "1001 - X".
                    string directDebitMessage = invoice._InvoiceNumber + " - " + debtor.PaymentFormat;
                    invoiceDocument.AddPaymentMeansDirectDebit(directDebitMessage);
                }
                else
                {
                    if (fik != null)
                    {
                        // The FIK instruction is built from the invoice's account and number.
                        var oioInstruction = company.GenerateFIKInstruction(invoice._DCAccount, invoice._InvoiceNumber);
                        invoiceDocument.AddPaymentMeansFIK(oioInstruction.ToStringAndRelease(), fik, company._PaymentCodeOption);
                    }
                    if (nationalBank != null)
                    {
                        // Only digits are kept: the first four become the registration number, and
                        // the rest is left-padded with zeros to ten. Example: "1234-567890" gives
                        // "1234" and "0000567890". Fewer than four digits leave both null.
                        string accStr = Regex.Replace(nationalBank, @"[^0-9]", string.Empty);
                        string regNo = null, accNo = null;
                        if (accStr.Length >= 4)
                        {
                            regNo = accStr.Substring(0, 4);
                            accNo = accStr.Substring(4).PadLeft(10, '0');
                        }
                        // Peppol documents for a sender outside Denmark send the whole digit
                        // string as a ZZZ means.
                        if (invoiceDocument.IsPeppol && countryCode != Torlatec.Common.CountryCode.Denmark)
                            invoiceDocument.AddPaymentMeansZZZ(accStr, 30/*bank account*/, null, bankName);
                        else
                            invoiceDocument.AddPaymentMeansBBAN(accNo, invoiceDocument.InvoiceId, regNo, null, null);
                    }
                    // An IBAN is used only together with a SWIFT code.
                    if (iban != null && swift != null)
                        invoiceDocument.AddPaymentMeansIBAN(iban, invoiceDocument.InvoiceId, swift, string.Empty);
                }

                // The cash discount amount becomes a percentage of the line total. Example: 20 on
                // 1000 gives 2; a zero line total gives 0.
                double cashDiscountPct = (invoice._LineTotal != 0) ? ((invoiceDocument.CashDiscount / invoice._LineTotal) * 100) : 0;
                invoiceDocument.PaymentTerms = new PaymentTerms(convertAmount(invoice._Total, invoiceDocument.CreditNote), currencyIso, cashDiscountPct, invoiceDocument.CashDiscountDate, invoice.PaymentText, invoiceDocument.DueDate);
            }

            // Peppol allows one payment means, so for example FIK plus bank plus IBAN (three
            // means) is reported with its count.
            if (invoiceDocument.IsPeppol && invoiceDocument.PaymentMeansCount > 1)
                precheckErrors.Add(new PrecheckError("Peppol: " + string.Format(Torlatec.ClientTools.Localization.lookup("OnlyOnePaymentMethod"), invoiceDocument.PaymentMeansCount)));

            // Delivery
            PostalAddress inh = new PostalAddress();
            // With a delivery name but no first address line, the name is moved into that line.
            // This changes the invoice object passed in.
            if ((invoice._DeliveryName != null) && (invoice._DeliveryAddress1 == null))
            {
                invoice._DeliveryAddress1 = invoice._DeliveryName;
                invoice._DeliveryName = null;
            }

            // Read after the move above, so it is null whenever the name was moved into the
            // address.
            string deliveryName = invoice._DeliveryName;
            // Without a first delivery line, the delivery address stays empty.
            if (invoice._DeliveryAddress1 != null)
            {
                if (invoice._DeliveryZipCode != null)
                {
                    var addr1 = invoice._DeliveryAddress1;
                    if (addr1 == null)
                        addr1 = string.Empty;
                    string addr2 = (invoice._DeliveryAddress2 == null) ? string.Empty : ", " + invoice._DeliveryAddress2;
                    var addr3 = (invoice._DeliveryAddress3 == null) ? string.Empty : ", " + invoice._DeliveryAddress3;
                    string addrStr = addr1 + addr2 + addr3;

                    inh.InhouseMail = deliveryAccount?.ContactEmail ?? invoice._DeliveryContactEmail;
                    inh.MarkAttention = invoice._DeliveryContactPerson ?? invoice._DeliveryName;
                    inh.ZipCode = invoice._DeliveryZipCode;
                    inh.CityName = invoice._DeliveryCity;
                    inh.StreetName = addrStr;
                    // A delivery country of Unknown falls back to the company's country.
                    if (invoice._DeliveryCountry != CountryCode.Unknown)
                        inh.CountryId = TorlatecCountryToISO(invoice._DeliveryCountry);
                    else
                        inh.CountryId = TorlatecCountryToISO(company.Country);
                }
                else
                {
                    // Peppol needs a zip code on the delivery address; the address is still
                    // written unstructured.
                    if (invoiceDocument.IsPeppol)
                        precheckErrors.Add(new PrecheckError("Peppol: " + string.Format(Torlatec.ClientTools.Localization.lookup("ZipCodeIsEmptyOBJ"), Torlatec.ClientTools.Localization.lookup("DeliveryAddr"))));

                    inh.InhouseMail = deliveryAccount?.ContactEmail ?? invoice._DeliveryContactEmail;
                    inh.MarkAttention = invoice._DeliveryContactPerson ?? invoice._DeliveryName;
                    inh.AddressLine1 = invoice._DeliveryAddress1;
                    inh.AddressLine2 = invoice._DeliveryAddress2;
                    inh.AddressLine3 = invoice._DeliveryAddress3;
                    inh.Unstructured = true;
                }
            }

            string parentAccount = null;
            bool isPrivate = false;

            // Precedence: work installation, then delivery account, then debtor. A "CPR:" prefix
            // puts its digits in parentAccount and marks the receiver private. A "P:" prefix puts
            // its digits, left-padded to ten, in parentAccount without the private flag. Example:
            // "P:12345" gives "0000012345". Either prefix clears the receiver id.
            var respEmloyeeNumber = workInstallation?.DeliveryId ?? deliveryAccount?.DeliveryId ?? debtor?.DeliveryId;

            if (respEmloyeeNumber != null && respEmloyeeNumber.StartsWith("CPR:"))
            {
                parentAccount = Regex.Replace(respEmloyeeNumber, @"[^0-9]", "");
                isPrivate = true;
                respEmloyeeNumber = null;
            }
            else if (respEmloyeeNumber != null && respEmloyeeNumber.StartsWith("P:"))
            {
                parentAccount = Regex.Replace(respEmloyeeNumber, @"[^0-9]", "");
                parentAccount = parentAccount.PadLeft(10, '0');
                respEmloyeeNumber = null;
            }
            else if (invoiceDocument.RequisitionNumber.StartsWith("CPR:"))
            {
                parentAccount = Regex.Replace(invoiceDocument.RequisitionNumber, @"[^0-9]", "");
                isPrivate = true;
                invoiceDocument.RequisitionNumber = "na";
            }

            // Receiver id precedence: the delivery id, then the delivery account's EAN, then its
            // account number.
            var receiverId = respEmloyeeNumber ?? deliveryAccount?.EAN ?? deliveryAccount?.Account;

            bool useInvLineInvDlvDate = false;
            // Credit notes get no delivery element.
            if (!invoiceDocument.CreditNote)
            {
                // If any line carries its own order date, the header delivery date is cleared to
                // MinValue and every line carries a date instead.
                DateTime dlvDate = invoice._DeliveryDate;
                foreach (var invLine in invoiceLines)
                {
                    if (invLine._DateOnOrder != DateTime.MinValue)
                    {
                        dlvDate = DateTime.MinValue;
                        useInvLineInvDlvDate = true;
                        break;
                    }
                }
                invoiceDocument.Delivery = new Delivery(dlvDate, receiverId, inh, parentAccount, isPrivate, deliveryName);
            }


            // Tax calculation, totals
            double lineTotalTax1 = 0;
            // The three VAT buckets belong to the invoice's header VAT codes one to three.
            double lineTotalTax2 = 0;
            double lineTotalTax3 = 0;
            double lineTotalEndDisount = 0;
            // The header VAT codes are looked up once, both to sort line VAT into buckets and to
            // pick the header tax categories after the loop.
            GLVat vatTax1 = (GLVat)vats.Get(invoice._Vat);
            GLVat vatTax2 = (GLVat)vats.Get(invoice._Vat2);
            GLVat vatTax3 = (GLVat)vats.Get(invoice._Vat3);
            
            // The payable amount is the invoice total, sign-converted at the end.
            double payableAmountTotal = invoice._Total;
            double taxExclusiveAmount = 0;
            // With prices excluding VAT the allowance starts as the header end discount. With
            // prices including VAT it starts at 0 and is built from each line's end discount.
            double allowanceOn = (invoice._PricesInclVat) ? 0 : invoice._EndDiscount;

            // Stays true until the first line that is written out, so only skipped lines before
            // that point can set the document note.
            bool isAllLinesZeroVat = true;
            int lineNumberLevel = 0;

            double zeroVatLineHasBeenFound = 0;

            // Shared by every GetTaxCategory call in this run, so each VAT code maps to one Peppol
            // category object throughout.
            Dictionary<string, TaxCategory> dictPeppolTaxCat = new Dictionary<string, TaxCategory>();
            List<TaxInfo> taxInfoList = new List<TaxInfo>();

            // Lines are processed in line-number order, whatever order the array has.
            foreach (var invoiceLine in invoiceLines.OrderBy(s => s._LineNumber))
            {
                string remarkInvLine = invoiceLine._Text ?? string.Empty;
                remarkInvLine = remarkInvLine.Trim();
                // Skipped lines: blank lines with no item, text, quantity or amount, subtotal
                // lines, and BOM parts that are not shown. A note on a skipped line before the
                // first written line replaces the document note, with line feeds turned into
                // spaces and carriage returns removed; the last such note wins.
                if ((invoiceLine._Item == null && remarkInvLine == string.Empty && invoiceLine._Qty == 0d && invoiceLine._Amount == 0d) || invoiceLine._Subtotal || (invoiceLine._PartOfBOM && !invoiceLine._ShowBOMPart))
                {
                    if ((invoiceLine._Note != null) && isAllLinesZeroVat)
                    {
                        var note = invoiceLine._Note;
                        invoiceDocument.Note = note.Replace((char)0x000A, ' ').Replace("\r", string.Empty);
                    }
                    continue;
                }

                isAllLinesZeroVat = false;
                // Counts written lines only, and serves as the line id when a line has number 0.
                lineNumberLevel++;
                var item = (InvItemClient)items.Get(invoiceLine._Item);
                var vat = (GLVat)vats.Get(invoiceLine._Vat);
                var snr = invoiceLine._SerieBatchNumbers;

                double lineInclVat = 0d;
                double lineTotal = (double)invoiceLine._InvoiceTotal();
                double lineEndDiscount = 0;

                // With prices including VAT, the net is found by dividing by 1 + rate. Example:
                // 125 at 25% gives 100. A 10% end discount gives 10, the bucket VAT is (100 - 10)
                // × 0.25 = 22.5, and the line VAT is 100 × 0.25 = 25.
                if (invoice._PricesInclVat)
                {
                    if (vat != null)
                    {
                        double taxPer = vat._Rate;
                        if (taxPer != 0)
                            lineTotal = (double)(((double)invoiceLine._InvoiceTotal()) / ((taxPer / 100) + 1));

                        if (invoiceLine._EndDiscountPct != 0)
                            lineEndDiscount = (lineTotal * (double)(invoiceLine._EndDiscountPct / 100d));

                        double calcVatLine = 0;
                        if (taxPer != 0)
                        {
                            calcVatLine = ((double)(lineTotal - lineEndDiscount)) * (taxPer / 100);
                            lineInclVat = (double)(lineTotal * (taxPer / 100));
                        }

                        // Line VAT is added to the bucket whose header VAT object matches the
                        // line's. A line matching none of the three header codes adds to no
                        // bucket.
                        if (vat == vatTax1)
                            lineTotalTax1 += calcVatLine;
                        else if (vat == vatTax2)
                            lineTotalTax2 += calcVatLine;

                        if (vat == vatTax3)
                            lineTotalTax3 += calcVatLine;

                        if (lineTotal != 0)
                            zeroVatLineHasBeenFound++;
                    }
                    else
                    {
                        // Lines without a VAT code still contribute their end discount to the
                        // allowance.
                        if (invoiceLine._EndDiscountPct != 0)
                            lineEndDiscount = (lineTotal * (double)(invoiceLine._EndDiscountPct / 100d));
                    }

                    if (lineEndDiscount != 0)
                        allowanceOn += lineEndDiscount;
                }

                // Rounding to six decimals limits floating-point noise before the line is added to
                // the net total.
                lineTotal = Math.Round(lineTotal, 6);
                taxExclusiveAmount += lineTotal;
                // Only lines with their own end-discount percentage, on an invoice with a header
                // end discount, count toward the base of the document allowance.
                lineTotalEndDisount += (invoice._EndDiscount != 0 && invoiceLine._EndDiscountPct != 0) ? lineTotal : 0;

                double vatAmount = 0;
                // With prices including VAT, the line VAT computed above is used. Otherwise
                // VatAmount is called only when the rate is nonzero and the line has its own VAT
                // code; in this branch its method argument always resolves to ExclVat.
                if (invoice._PricesInclVat)
                    vatAmount = lineInclVat;
                else
                {
                    if (vat != null)
                    {
                        if (vat._Rate != 0d && invoiceLine._Vat != null)
                            vatAmount = vat.VatAmount(lineTotal, invoice._Date, false, (invoice._PricesInclVat) ? GLVatCalculationMethod.InclVat : GLVatCalculationMethod.ExclVat);
                        else
                            vatAmount = 0;
                    }
                    else
                        vatAmount = 0;
                }

                // Every line gets its own tax total with a single subtotal, using the signed
                // amounts.
                var taxTotal = new TaxTotal(convertAmount(vatAmount, invoiceDocument.CreditNote), currencyIso);
                var taxCat = GetTaxCategory(vat, vatAmount, company, dictPeppolTaxCat, invoiceDocument.IsPeppol);
                taxTotal.SubTotals.Add(new TaxSubTotal(convertAmount((double)lineTotal, invoiceDocument.CreditNote), convertAmount((double)vatAmount, invoiceDocument.CreditNote), currencyIso, taxCat));    //  use exact decimal ammount
                // Unsigned per-line amounts are kept so the totals can be grouped by category
                // after the loop.
                taxInfoList.Add(new TaxInfo()
                {
                    TaxCategory = taxCat,
                    TaxableAmount = (double)lineTotal,
                    TaxAmount = (double)vatAmount,
                });

                // A missing item or an item with unit 0 is priced per piece.
                string uNUnitCode = TorlatecItemUnitToUNCode((item != null && (byte)(item._Unit) != 0) ? item._Unit : ItemUnit.Pcs);

                // The quantity gets at least two decimals, or the item's own decimal count when
                // that is higher.
                int roundPrice = item != null ? Math.Max(2, item.Decimals) : 2;
                var unspsc = item != null ? item.UNSPSC : 0;

                // The quantity is negated for invoices and negated twice, so kept, for credit
                // notes. Example: -3 on an invoice gives 3. Zero becomes 1 so the unit price
                // division is defined.
                double invoiceLineQty = invoiceLine._Qty != 0 ? convertAmount(-invoiceLine._Qty, invoiceDocument.CreditNote) : 1;
                var unitPrice = 0.0;
                double invoicePrice = 0.0;
                int decimalsPrice = 2;
                unitPrice = lineTotal / invoiceLineQty;
                invoicePrice = Math.Round(unitPrice, decimalsPrice);
                // The price starts at two decimals and gains one at a time until price × quantity
                // is within 0.02 of the line total, up to at most 11. Example: total 1 over
                // quantity 300 gives 0.00, 0.003, then 0.0033, and 0.0033 × 300 = 0.99 ends the
                // loop at four decimals.
                while (Math.Abs(Math.Round((invoicePrice * invoiceLineQty) - lineTotal, 2)) > 0.02 && decimalsPrice <= 10)
                {
                    decimalsPrice = decimalsPrice + 1;
                    invoicePrice = Math.Round(unitPrice, decimalsPrice);
                }
                unitPrice = invoicePrice;
                // Prices including VAT use four rounding decimals; credit notes with more than
                // four price decimals are also capped at four.
                int decimalsPriceRound = (invoice._PricesInclVat) ? 4 : decimalsPrice; // differens if VAT is inlcuded
                if (invoiceDocument.CreditNote && decimalsPrice > 4)
                    decimalsPriceRound = 4;

                double discount = invoiceLine._Discount;
                // The percentage is turned into a fraction. With a percentage alone, the discount
                // is price × fraction and the fraction is passed on as well. Example: price 200 at
                // 5% gives 10 and 0.05.
                double discountPercent = invoiceLine._DiscountPct != 0 ? invoiceLine._DiscountPct / 100 : 0.0;
                // When both a fixed discount and a percentage are set, the percentage applies to
                // the price after the fixed discount and is then cleared. Example: price 100,
                // discount 10 and 5% gives 10 + (100 - 10) * 0.05 = 14.5. Only the combined amount is
                // passed on.
                if (discountPercent != 0 && discount != 0)
                {
                    discount = invoiceLine._Discount + (invoiceLine._Price - invoiceLine._Discount) * discountPercent;
                    discountPercent = 0;
                }
                else if (discountPercent != 0)
                    discount = invoiceLine._Price * discountPercent;

                string itemNumber = null;
                string supplierItemString = null;
                string itemEAN = null;
                string itemDescrption = null;

                // When a matching item text is supplied, the item number stays null, so the line is written
                // with the generic "Item" identifier and only the text-table description.
                bool itemTextFound = false;
                if (item != null && invItemText != null)
                {
                    // The first item text whose item matches is used; its EAN and text are taken
                    // only when they are not null.
                    foreach (var tt in invItemText)
                    {
                        if (invoiceLine._Item == tt._Item)
                        {
                            supplierItemString = tt._Number;
                            if (tt._EAN != null)
                                itemEAN = tt._EAN;
                            if (tt._Text != null)
                                itemDescrption = tt._Text;
                            itemTextFound = true;
                            break;
                        }
                    }
                }
                if (!itemTextFound)
                {
                    // Without an item text, the line's own item, user item number, EAN or the
                    // item's EAN, and text or the item's name are used.
                    itemNumber = invoiceLine._Item;
                    supplierItemString = invoiceLine._UserItemNumber;
                    itemEAN = invoiceLine._EAN ?? (item != null ? item.EAN : null);
                    itemDescrption = invoiceLine.Text ?? (item != null ? item.Name : null);
                }

                // XML-disallowed control characters in the description become spaces, as in the
                // header note.
                itemDescrption = itemDescrption?.Replace((char)0x10, ' ').Replace((char)0x1A, ' ');

                var note1 = invoiceLine._Note;
                // Line feeds become spaces, carriage returns are removed, and 0x10 and 0x1A become
                // spaces.
                if (note1 != null)
                    note1 = note1.Replace((char)0x000A, ' ').Replace("\r", string.Empty).Replace((char)0x10, ' ').Replace((char)0x1A, ' '); // char for invalid

                // When lines carry their own dates, a line without a date takes the header
                // delivery date. Otherwise the line's value is used as it is, including MinValue.
                DateTime dlvDateOnOrder = ((useInvLineInvDlvDate) && (invoiceLine._DateOnOrder == DateTime.MinValue)) ? invoice._DeliveryDate : invoiceLine._DateOnOrder;
                
                int invoieLineId = invoiceLine._LineNumber == 0 ? lineNumberLevel : invoiceLine._LineNumber;
                // On invoices the allowance is attached to the line itself; on credit notes it
                // goes onto the price instead.
                var allowanceCharge = new AllowanceCharge(discount, invoiceLine._Price, discountPercent, currencyIso, taxCat);
                itemDescrption = itemDescrption?.Trim();
                // Line amount and unit price are sign-converted; the line price is passed
                // unconverted.
                invoiceDocument.Lines.Add(new InvoiceLine(NumberConvert.ToString(invoieLineId), new InvoicedQuantity(uNUnitCode, invoiceLineQty, invoiceDocument.CreditNote, roundPrice), convertAmount(lineTotal, invoiceDocument.CreditNote), invoiceLine._Price, currencyIso,
                        (invoiceDocument.CreditNote) ? null : allowanceCharge,
                        taxTotal,
                        (itemNumber != null) ? new Item(itemNumber, itemDescrption, itemEAN, supplierItemString, (int)unspsc, snr) : new Item("Item", itemDescrption) { },
                        new Price(convertAmount(unitPrice, invoiceDocument.CreditNote), currencyIso, decimalsPrice,
                            (invoiceDocument.CreditNote) ? allowanceCharge : null),
                        receiverId, invoiceLine.ReferenceNumber, dlvDateOnOrder, inh, note1, null, invoiceDocument.CreditNote, decimalsPriceRound));
            }
            // With prices excluding VAT, the buckets come from the invoice's stored VAT totals,
            // not from the line loop.
            if (!invoice._PricesInclVat)
            {
                lineTotalTax1 = invoice._VatTotal;
                lineTotalTax2 = invoice._VatTotal2;
                lineTotalTax3 = invoice._VatTotal3;
            }
            // This is the total VAT, the sum of the three buckets, not net plus VAT. It is fixed
            // before the 25% merge below, so that merge does not change it.
            double taxInclusiveAmount = lineTotalTax1 + lineTotalTax2 + lineTotalTax3;

            TaxCategory tax1 = null;
            TaxCategory tax2 = null;
            TaxCategory tax3 = null;
            // In Peppol mode these calls return the same objects the lines received, so the
            // comparisons with the grouped categories below can match.
            if (vatTax1 != null) tax1 = GetTaxCategory(vatTax1, lineTotalTax1, company, dictPeppolTaxCat, invoiceDocument.IsPeppol);
            if (vatTax2 != null) tax2 = GetTaxCategory(vatTax2, lineTotalTax2, company, dictPeppolTaxCat, invoiceDocument.IsPeppol);
            if (vatTax3 != null) tax3 = GetTaxCategory(vatTax3, lineTotalTax3, company, dictPeppolTaxCat, invoiceDocument.IsPeppol);

            invoiceDocument.TaxTotal = new TaxTotal(convertAmount(taxInclusiveAmount, invoiceDocument.CreditNote), currencyIso);
            // Lines are grouped by category object and their unsigned net and VAT are summed.
            var taxInfo = taxInfoList.GroupBy(s => s.TaxCategory).Select(g => new
            {
                TaxCat = g.Key,
                TaxAmountTotal = g.Sum(e => e.TaxAmount),
                TaxableAmountTotal = g.Sum(e => e.TaxableAmount),
            });

            // for invoice in DK with item tax25 and tax0, 25% must be lineTotalTax1 + lineTotalTax2
            if (taxInfo != null)
            {
                // When exactly one group is at 25% and buckets one and two are both nonzero,
                // bucket two is added into bucket one. Example: 20 + 5 gives 25. Bucket two itself
                // keeps its value.
                if (taxInfo.Count(s => s.TaxCat.percent == 25d) == 1) if (lineTotalTax1 != 0 && lineTotalTax2 != 0) lineTotalTax1 += lineTotalTax2;
            }

            bool doAdjustVat1 = false;
            bool doHasTaxInfo = false;
            // A group matching a header category gets its taxable amount back-computed from the
            // bucket as VAT / percent × 100, unless that is within 0.03 of the line sum, in which
            // case the line sum is used. Example: 25.00 at 25% gives 100.00, and a line sum of
            // 99.98 is kept.
            foreach (var tt in taxInfo)
            {
                double taxableAmountTotal = 0;
                if (tt.TaxCat == tax1)
                {
                    doHasTaxInfo = true;
                    taxableAmountTotal = (tt.TaxCat.percent != 0) ? (double)((double)lineTotalTax1 / tt.TaxCat.percent) * 100d : tt.TaxableAmountTotal;
                    taxableAmountTotal = (Math.Abs(taxableAmountTotal - tt.TaxableAmountTotal) < 0.03) ? tt.TaxableAmountTotal : taxableAmountTotal;
                    invoiceDocument.TaxTotal.SubTotals.Add(new TaxSubTotal(convertAmount(taxableAmountTotal, invoiceDocument.CreditNote), convertAmount((double)lineTotalTax1, invoiceDocument.CreditNote), currencyIso, tax1));
                }
                else if (tt.TaxCat == tax2)
                {
                    doHasTaxInfo = true;
                    taxableAmountTotal = (tt.TaxCat.percent != 0) ? (double)((double)lineTotalTax2 / tt.TaxCat.percent) * 100d : tt.TaxableAmountTotal;
                    taxableAmountTotal = (Math.Abs(taxableAmountTotal - tt.TaxableAmountTotal) < 0.03) ? tt.TaxableAmountTotal : taxableAmountTotal;
                    invoiceDocument.TaxTotal.SubTotals.Add(new TaxSubTotal(convertAmount(taxableAmountTotal, invoiceDocument.CreditNote), convertAmount((double)lineTotalTax2, invoiceDocument.CreditNote), currencyIso, tax2));
                }
                else if (tt.TaxCat == tax3)
                {
                    doHasTaxInfo = true;
                    taxableAmountTotal = (tt.TaxCat.percent != 0) ? (double)((double)lineTotalTax3 / tt.TaxCat.percent) * 100d : tt.TaxableAmountTotal;
                    taxableAmountTotal = (Math.Abs(taxableAmountTotal - tt.TaxableAmountTotal) < 0.03) ? tt.TaxableAmountTotal : taxableAmountTotal;
                    invoiceDocument.TaxTotal.SubTotals.Add(new TaxSubTotal(convertAmount(taxableAmountTotal, invoiceDocument.CreditNote), convertAmount((double)lineTotalTax3, invoiceDocument.CreditNote), currencyIso, tax3));
                }
                else
                {
                    // A group matching no header category gets a subtotal with zero VAT and
                    // triggers the allowance correction below.
                    doAdjustVat1 = true;
                    invoiceDocument.TaxTotal.SubTotals.Add(new TaxSubTotal(convertAmount(tt.TaxableAmountTotal, invoiceDocument.CreditNote), 0, currencyIso, tt.TaxCat));
                }
            }

            // The correction runs only when such a group exists and the allowance is nonzero.
            // Without matched groups, the allowance is subtracted from the first subtotal.
            if (doAdjustVat1 && allowanceOn != 0)
            {
                if (!doHasTaxInfo)
                {
                    foreach (var tax in invoiceDocument.TaxTotal.SubTotals)
                    {
                        tax.taxableAmount -= allowanceOn;
                        break;
                    }
                }
                else
                {
                    // Otherwise the first subtotal not in the "ZeroRated" category is set to its
                    // line sum minus the allowance. If that line sum is zero, nothing changes, and
                    // the loop ends after one subtotal either way.
                    foreach (var tax in invoiceDocument.TaxTotal.SubTotals)
                    {
                        if (tax.taxCategory.id == "ZeroRated")
                            continue;
                        var lineAmountTot = taxInfo.FirstOrDefault(s => s.TaxCat == tax.taxCategory)?.TaxableAmountTotal ?? 0;
                        if (lineAmountTot == 0)
                            break;
                        tax.taxableAmount = lineAmountTot - allowanceOn;
                        break;
                    }
                }
            }
            double cashDiscountPct2 = 0.0;
            // The header end discount percentage is turned into a fraction for the document-level
            // allowance.
            cashDiscountPct2 = invoice._EndDiscountPct / 100d;

            // The allowance uses the first header category, or ZeroMoms when there is no first
            // header VAT code.
            invoiceDocument.AllowanceCharge = new AllowanceCharge(convertAmount(allowanceOn, invoiceDocument.CreditNote), convertAmount(lineTotalEndDisount, invoiceDocument.CreditNote),
                        cashDiscountPct2, currencyIso, tax1 ?? TaxCategory.ZeroMoms);

            // Arguments in order: the net of all lines, the VAT sum, the payable total twice and
            // the allowance, all sign-converted.
            invoiceDocument.LegalMonetaryTotal = new LegalMonetaryTotal(convertAmount(taxExclusiveAmount, invoiceDocument.CreditNote),
                        convertAmount((double)taxInclusiveAmount, invoiceDocument.CreditNote), convertAmount((double)payableAmountTotal, invoiceDocument.CreditNote), convertAmount((double)payableAmountTotal, invoiceDocument.CreditNote),
                        convertAmount(allowanceOn, invoiceDocument.CreditNote), currencyIso);
            // Must be set before CreateXmlDocument, which produces the XML and the document
            // errors.
            invoiceDocument.Validate = schemaValidation;

            // The error flag is set when the document reports errors or any precheck error exists;
            // the XML is returned in both cases.
            return new CreationResult(invoiceDocument.CreateXmlDocument(),
              invoiceDocument.MessageUuId,
              (invoiceDocument.HasErrors || precheckErrors.Count > 0),
              invoiceDocument.Errors,
              precheckErrors);
        }
        /// <summary>
        /// One entry per written line holds its category and unsigned net and VAT, the input for
        /// the grouped tax subtotals.
        /// </summary>
        class TaxInfo
        {
            public TaxCategory TaxCategory;
            public double TaxableAmount;
            public double TaxAmount;
        }
    }
}
