/*
 * Builds the data objects that standard printed reports bind to. These cover a balance front page,
 * creditor documents, debtor collection letters, statements, invoices and their derived variants,
 * orders, offers, production orders and project budget estimates. Most classes take all their
 * inputs in the constructor, keep them in private fields and expose them through getters marked
 * with Reporting or Display attributes for the report layer. Several constructors write back into
 * the debtor, creditor, invoice or production order passed in (attached line arrays, currency, FIK
 * code), so anyone else holding those instances sees the changes. Each ToString returns a label
 * joined from Localization.lookup keys.
 */
using System;
using System.Linq;
using System.Text;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Enums;
using ZenmeTor.Service;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    #region Reportclass

        /// <summary>
        /// Holds the inputs of a balance front page. Extra values arrive as a positional params
        /// array, and the getters below read it by slot: 0 front page text, 1 report data, 2
        /// accountant, 3 accountant info, 4 a second text.
        /// </summary>
        public class BalanceFrontPageReportClient : IStandardBalanceReportClient
        {
            CompanyClient _companyClient;
            byte[] _companyLogo;
            string _reportName;
            /// <summary>
            /// Positional values from the constructor, kept as the caller passed them; only slot 0
            /// is read without a length check.
            /// </summary>
            object[] _balanceFields;

            [Reporting]
            public CompanyClient CompanyInfo { get { return _companyClient; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            /// <summary>
            /// Reads slot 0 with no length check, so callers must pass at least one value; a null
            /// in that slot becomes an empty string through Convert.ToString.
            /// </summary>
            [Display(Name = "FrontPageText", ResourceType = typeof(StandardReportClientText))]
            public string FrontPageText { get { return Convert.ToString(_balanceFields[0]); } }

            [Reporting]
            [Display(Name = "ReportData", ResourceType = typeof(StandardReportClientText))]
            public BalanceFrontPageReportDataClient ReportData
            {
                get
                {
                    // Slot 1 must exist, be non-null and actually be a
                    // BalanceFrontPageReportDataClient, otherwise the result is null; for example,
                    // two values whose second is a string give null.
                    if (_balanceFields.Length > 1 && _balanceFields[1] != null)
                    {
                        BalanceFrontPageReportDataClient reportData = _balanceFields[1] as BalanceFrontPageReportDataClient;
                        if (reportData != null)
                            return reportData;
                    }
                    return null;
                }
            }

            [Reporting]
            [Display(Name = "Accountant", ResourceType = typeof(StandardReportClientText))]
            public AccountantClient Accountant
            {
                get
                {
                    // Same slot pattern as ReportData, for slot 2: null unless the array is long
                    // enough and the value there is an AccountantClient.
                    if (_balanceFields.Length > 2 && _balanceFields[2] != null)
                    {
                        AccountantClient accountant = _balanceFields[2] as AccountantClient;
                        if (accountant != null)
                            return accountant;
                    }
                    return null;
                }
            }

            [Reporting]
            [Display(Name = "AccountantInfo", ResourceType = typeof(StandardReportClientText))]
            public AccountantClientInfoClient AccountantInfo
            {
                get
                {
                    // Same slot pattern for slot 3: null unless the value there is an
                    // AccountantClientInfoClient.
                    if (_balanceFields.Length > 3 && _balanceFields[3] != null)
                    {
                        AccountantClientInfoClient accountantClientInfo = _balanceFields[3] as AccountantClientInfoClient;
                        if (accountantClientInfo != null)
                            return accountantClientInfo;
                    }
                    return null;
                }
            }

            [Display(Name = "FrontPageText2", ResourceType = typeof(StandardReportClientText))]
            public string FrontPageText2
            {
                get
                {
                    // Unlike FrontPageText, slot 4 is length- and null-checked, so four or fewer
                    // values yield null rather than an empty string.
                    if (_balanceFields.Length > 4 && _balanceFields[4] != null)
                        return Convert.ToString(_balanceFields[4]);
                    return null;
                }
            }

            public BalanceFrontPageReportClient(CompanyClient companyClient, byte[] companyLogo, string reportName, params object[] balanceFields)
            {
                _companyClient = companyClient;
                _companyLogo = companyLogo;
                // The name is resolved through the company's language at construction time, so
                // ReportName is fixed even if the company changes later.
                _reportName = GetLocalizedReportName(companyClient, reportName);
                _balanceFields = balanceFields;
            }
            public override string ToString()
            {
                // The label joins the Balance, FrontPage and Source lookups with single spaces.
                return string.Format("{0} {1} {2}", Localization.lookup("Balance"), Localization.lookup("FrontPage"), Localization.lookup("Source"));
            }

            /// <summary>
            /// With no company the name is returned unchanged. Otherwise the company's country id
            /// is mapped to a language by Country2Language.Convert, and that language's
            /// localization looks the name up as a key.
            /// </summary>
            string GetLocalizedReportName(CompanyClient comp, string reportName)
            {
                if (comp == null)
                    return reportName;
                var localization = Localization.GetLocalization(Common.Enums.Country2Language.Convert(comp._CountryId));
                return localization.Lookup(reportName);
            }

        }

        /// <summary>
        /// Settings shown on a balance front page, expected in slot 1 of
        /// BalanceFrontPageReportClient's values; unlike the report classes it is filled through
        /// public setters.
        /// </summary>
        public class BalanceFrontPageReportDataClient
        {
            /// <summary>
            /// Starts false and nothing in this class changes it, so whoever fills the settings
            /// must set it.
            /// </summary>
            public bool IsInitialized = false;
            [Display(Name = "FromAccount", ResourceType = typeof(StandardReportClientText))]
            public string FromAccount { get; set; }
            [Display(Name = "ToAccount", ResourceType = typeof(StandardReportClientText))]
            public string ToAccount { get; set; }
            [Display(Name = "SkipEmptyAccount", ResourceType = typeof(StandardReportClientText))]
            public bool SkipEmptyAccount { get; set; }
            [Display(Name = "AccountType", ResourceType = typeof(StandardReportClientText))]
            public string AccountType { get; set; }
            [Display(Name = "SumAccount", ResourceType = typeof(StandardReportClientText))]
            public string SumAccount { get; set; }
            [Display(Name = "UseExternalName", ResourceType = typeof(StandardReportClientText))]
            public bool UseExternalName { get; set; }
            [Display(Name = "BalanceMethod", ResourceType = typeof(StandardReportClientText))]
            public string BalanceMethod { get; set; }
            [Display(Name = "FromDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime FromDate { get; set; }
            [Display(Name = "ToDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime ToDate { get; set; }
            [Display(Name = "Template", ResourceType = typeof(StandardReportClientText))]
            public string Template { get; set; }
        }

        /// <summary>
        /// Data for a creditor document whose kind is chosen by CreditorReportVersion. The
        /// constructor prepares the creditor, price format and summary lines up front, so the
        /// getters are plain reads.
        /// </summary>
        public class CreditorStandardReportClient : ICreditorStandardReport
        {
            /// <summary>
            /// Version numbers compared in ToString; any other value is labelled as a purchase
            /// invoice.
            /// </summary>
            const int RequisitionReport = 19;
            const int PurchaseOrderReport = 20;
            const int CreditorPackNoteReport = 21;

            CompanyClient _company;
            CreditorClient _creditor;
            byte[] _companyLogo;
            string _reportName;
            InvTransInvoice[] _invTransLines;
            CreditorOrderClient _orderClient;
            CreditorInvoiceClient _invoiceClient;
            SummationFields[] _sumFieldLines;
            string _country ;
            string _documentMessage;

            /// <summary>
            /// Public fields filled by the constructor; PriceFormat holds a .NET numeric format
            /// string for the layout.
            /// </summary>
            public string PriceFormat;
            public int CreditorReportVersion;
            public bool IsCreditNote;

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Reporting]
            public CreditorClient CreditorInfo { get { return _creditor; } }

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public CreditorInvoiceClient InvoiceInfo { get { return _invoiceClient; } }

            [Reporting]
            public SummationFields[] InvoiceSumFields { get { return _sumFieldLines; } }

            [Reporting]
            public CreditorOrderClient OrderInfo { get { return _orderClient; } }
            
            [Display(Name = "Country", ResourceType = typeof(StandardReportClientText))]
            public string Country { get { return _country; } }

            [Display(Name = "Message", ResourceType = typeof(StandardReportClientText))]
            public string Message { get { return _documentMessage; } }

            public CreditorStandardReportClient(CompanyClient company, CreditorClient creditor, CreditorInvoiceClient invoiceClient, InvTransInvoice[] invTransLines,
                CreditorOrderClient orderClient, byte[] logo, string reportName, int reportVersion,bool isCreditNote = false)
            {
                _company = company;
                _creditor = creditor;
                _invoiceClient = invoiceClient;
                _invTransLines = invTransLines;
                _orderClient = orderClient;
                _companyLogo = logo;
                // Attaches the invoice lines to the passed creditor object itself rather than to
                // this report, so that instance now carries them for any other holder too.
                creditor.InventoryTransInvoice = _invTransLines;
                // The invoice currency wins unless it is zero as a byte, in which case the company
                // currency is cast and used instead. This must run before PriceFormat below, which
                // reads the creditor's currency, and before CreateSumFieldLines, which receives
                // the updated creditor.
                creditor._Currency = (byte)_invoiceClient._Currency != 0 ? _invoiceClient._Currency : (Currencies)_company._Currency;
                _reportName = StandardReportUtility.GetLocalizedReportName(creditor, company, reportName);
                // Currencies with decimals get "n2" and others "n0"; for example, 1234.56 prints
                // as 1,234.56 or as 1,235 in an English culture.
                PriceFormat = CurrencyUtil.HasDecimals(creditor._Currency) ? "n2" : "n0";

                // Creditor documents pass 0 as the extra line amount, where the debtor invoice
                // client may pass a sum of discounted lines.
                _sumFieldLines = StandardReportUtility.CreateSumFieldLines(invoiceClient, creditor, company, 0d);
                CreditorReportVersion = reportVersion;
                _country = StandardReportUtility.GetCountryName(creditor, company);
                IsCreditNote = isCreditNote;
            }

            /// <summary>
            /// Same as the first constructor plus a document message. The chained constructor runs
            /// first, so the message is set last; with the other overload Message stays null.
            /// </summary>
            public CreditorStandardReportClient(CompanyClient company, CreditorClient creditor, CreditorInvoiceClient invoiceClient, 
                InvTransInvoice[] invTransLines,
                CreditorOrderClient orderClient, byte[] logo, string reportName, int reportVersion,string Message, bool isCreditNote = false) : this(company, creditor, invoiceClient,invTransLines,
                orderClient, logo, reportName, reportVersion,isCreditNote)
            {
                _documentMessage = Message;
                
            }
            public override string ToString()
            {
                // Versions 19, 20 and 21 map to Requisition, PurchaseOrder and CreditorPackNote;
                // anything else, such as 0, falls through to PurchaseInvoice. The chosen word is
                // followed by the Source lookup.
                return string.Format("{0} {1}", CreditorReportVersion == RequisitionReport ? Localization.lookup("Requisition") :
                            CreditorReportVersion == PurchaseOrderReport ? Localization.lookup("PurchaseOrder") : CreditorReportVersion == CreditorPackNoteReport ? Localization.lookup("CreditorPackNote") : Localization.lookup("PurchaseInvoice"), Localization.lookup("Source"));
            }
        }
       
        /// <summary>
        /// Data for a collection letter to one debtor; IsInterest is stored only so the layout can
        /// read it.
        /// </summary>
        public class DebtorCollectionReportClient : IDebtorStandardReport
        {
            bool _isInterest;
            string _reportName;
            CompanyClient _company;
            DebtorClient _debtor;
            DateTime _defaultDate;
            byte[] _companyLogo;
            string _text;

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            public bool IsInterest { get { return _isInterest; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "DefaultDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime DefaultDate { get { return _defaultDate; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportMessage", ResourceType = typeof(StandardReportClientText))]
            public string Message { get { return _text; } }

            /// <summary>
            /// The report name is stored as given, without the localization that the statement and
            /// invoice clients apply.
            /// </summary>
            public DebtorCollectionReportClient(CompanyClient company, DebtorClient debtor, DateTime defaultDate, byte[] logo, bool isInterest, 
                string reportName, string debtorMessage = null)
            {
                _company = company;
                _debtor = debtor;
                _defaultDate = defaultDate;
                _companyLogo = logo;
                _isInterest = isInterest;
                _reportName = reportName;
                // Overwrites the FIK code on the passed debtor, generated from its account with 0
                // where the invoice client passes an invoice number.
                _debtor._FIKCode = company.GenerateFIK(debtor._Account, 0);
                // A null or empty message leaves Message null.
                if (!String.IsNullOrEmpty(debtorMessage))
                    _text = debtorMessage;
            }
            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Payment"), Localization.lookup("Source"));
            }
        }

        /// <summary>
        /// Data for a debtor statement over a date range; the dates are stored as given, with no
        /// check that the from date precedes the to date.
        /// </summary>
        public class DebtorStatementReportClient : IDebtorStandardReport
        {
            CompanyClient _company;
            DebtorClient _debtor;
            DateTime _fromDate;
            DateTime _toDate;
            byte[] _companyLogo;
            string _reportName;
            string _text;

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            [Display(Name = "FromDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime FromDate { get { return _fromDate; } }

            [Display(Name = "ToDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime ToDate { get { return _toDate; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportMessage", ResourceType = typeof(StandardReportClientText))]
            public string Message { get { return _text; } }

            public DebtorStatementReportClient(CompanyClient company, DebtorClient debtor, DateTime fromdate, DateTime todate, string reportName, byte[] logo,string message =null)
            {
                _company = company;
                _debtor = debtor;
                _fromDate = fromdate;
                _toDate = todate;
                _companyLogo = logo;
                // The name is resolved from debtor and company before the FIK code is set on the
                // debtor below.
                _reportName = StandardReportUtility.GetLocalizedReportName(debtor, company, reportName);
                // As in the collection letter, the debtor's FIK code is replaced using its account
                // and 0.
                _debtor._FIKCode = company.GenerateFIK(debtor._Account, 0);
                if (!String.IsNullOrEmpty(message))
                    _text = message;
            }
            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Statement"), Localization.lookup("Source"));
            }
        }

        /// <summary>
        /// Data for a debtor invoice. It is also the base of the QCP and picking list clients,
        /// which reuse this constructor and change only the label.
        /// </summary>
        public class DebtorInvoiceReportClient : IDebtorStandardReport
        {
            CompanyClient _company;
            DebtorClient _debtor;
            DCOrder _orderClient;
            DebtorInvoiceClient _invoiceClient;
            byte[] _companyLogo;
            string _reportName;
            InvTransInvoice[] _invTransLines;
            SummationFields[] _sumFieldLines;

            /// <summary>
            /// Public fields; ShowTotal and IsCreditNote are only stored here for the layout to
            /// read.
            /// </summary>
            public bool ShowTotal;
            public bool IsCreditNote;
            public string PriceFormat;
            /// <summary>
            /// Public field backing Message; null when no message client is given.
            /// </summary>
            public string _text;
            string _country;


            [Reporting]
            public SummationFields[] InvoiceSumFields { get { return _sumFieldLines; } }

            [Reporting]
            public DebtorInvoiceClient InvoiceInfo { get { return _invoiceClient; } }

            [Reporting]
            public DCOrder OrderInfo { get { return _orderClient; } }

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "Message", ResourceType = typeof(StandardReportClientText))]
            public string Message { get { return _text; } }

            [Display(Name = "Country", ResourceType = typeof(StandardReportClientText))]
            public string Country { get { return _country; } }


            /// <summary>
            /// Order matters here: the debtor's lines and currency are set first, PriceFormat and
            /// the summary lines follow, and the FIK code is generated last from the invoice
            /// number.
            /// </summary>
            public DebtorInvoiceReportClient(CompanyClient company, DebtorClient debtorClient, DebtorInvoiceClient invoiceClient, InvTransInvoice[] invTransLines,
                DCOrder orderClient, byte[] logo, string report,bool showTotal = true, bool isCreditNote = false, DebtorMessagesClient messageClient = null)
            {
                _company = company;
                _debtor = debtorClient;
                _invoiceClient = invoiceClient;
                _companyLogo = logo;
                _invTransLines = invTransLines;
                _orderClient = orderClient;
                ShowTotal = showTotal;
                debtorClient.InventoryTransInvoice = _invTransLines;
                // Same currency fallback as the creditor client: a zero invoice currency falls
                // back to the company currency. PriceFormat reads the result.
                debtorClient._Currency = (byte)_invoiceClient._Currency != 0 ? _invoiceClient._Currency : (Currencies)_company._Currency;
                IsCreditNote = isCreditNote;
                _reportName = StandardReportUtility.GetLocalizedReportName(debtorClient, company, report);
                PriceFormat = CurrencyUtil.HasDecimals(debtorClient._Currency) ? "n2" : "n0";
                // Extra amount handed to CreateSumFieldLines. It stays 0 when there are no lines,
                // when the invoice has no end discount, or when its prices exclude VAT.
                double lineTotalPrice = 0;
                if (invTransLines != null)
                {
                    // Lines are summed only when the invoice carries an end discount and its
                    // prices include VAT.
                    if (invoiceClient._EndDiscountPct != 0d && invoiceClient._PricesInclVat)
                    {
                        foreach (InvTransInvoice line in invTransLines)
                        {
                            // Invisible BOM lines and subtotal lines are skipped, and only lines
                            // with their own end discount are added. For example, lines with
                            // InvoiceTotal 100 (end discount 5) and 40 (end discount 0) give 100.
                            if (!line._InvisibleBOM && !line._Subtotal)
                            {
                                double invoiceTotal = line.InvoiceTotal;
                                if (line._EndDiscountPct != 0d)
                                    lineTotalPrice += invoiceTotal;
                            }
                        }
                    }
                }
                _sumFieldLines = StandardReportUtility.CreateSumFieldLines(invoiceClient, debtorClient, company, lineTotalPrice);
                // A null message client leaves Message null.
                _text = messageClient != null ? messageClient._Text : null;
                // A single FIK code built from the debtor account and the invoice number is
                // written to both the invoice and the debtor, replacing any earlier value on those
                // passed objects.
                invoiceClient._FIKCode = debtorClient._FIKCode = company.GenerateFIK(debtorClient._Account, invoiceClient._InvoiceNumber);
                _country = StandardReportUtility.GetCountryName(debtorClient, company);
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Invoice"), Localization.lookup("Source"));
            }
        }

        /// <summary>
        /// Reuses the invoice data for QCP documents, always passing false as the credit note flag.
        /// </summary>
        public class DebtorQCPReportClient : DebtorInvoiceReportClient
        {
            /// <summary>
            /// Version numbers compared in ToString; any other value is labelled as a pack note.
            /// </summary>
            const int OfferReport = 16;
            const int OrderConfirmationReport = 17;

            public int QCPReportVersion;

            public DebtorQCPReportClient(CompanyClient company, DebtorClient debtorClient, DebtorInvoiceClient invoiceClient, InvTransInvoice[] invTransLines, 
                DCOrder orderClient, byte[] logo, string report, int reportVersion,bool showTotal = true, DebtorMessagesClient messageClient = null) :
              base(company, debtorClient, invoiceClient, invTransLines, orderClient, logo, report,showTotal,false, messageClient)
            {
                QCPReportVersion = reportVersion;
            }

            public override string ToString()
            {
                // Version 16 gives Offer, 17 gives OrderConfirmation and any other, such as 18,
                // gives PackNote, followed by the Source lookup.
                return string.Format("{0} {1}", QCPReportVersion == OfferReport ? Localization.lookup("Offer") : QCPReportVersion == OrderConfirmationReport ? Localization.lookup("OrderConfirmation") : Localization.lookup("PackNote"), Localization.lookup("Source"));
            }

        }

        /// <summary>
        /// Data for a debtor's order list. The orders are stored on the debtor object, not on this
        /// class.
        /// </summary>
        public class DebtorOrderReportClient : IDebtorStandardReport
        {
            CompanyClient _company;
            DebtorClient _debtor;
            byte[] _companyLogo;
            string _reportName;
            DateTime _defaultDate;
            DateTime _dueDate;
            public int ReportVersion;

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "DefaultDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime DefaultDate { get { return _defaultDate; } }

            [Display(Name = "DueDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime DueDate { get { return _dueDate; } }

            public DebtorOrderReportClient(CompanyClient companyClient, DebtorClient debtorClient, DebtorOrderClient[] debtorOrders, byte[] logo, string report, int reportVersion, DateTime date)
            {
                _company = companyClient;
                _debtor = debtorClient;
                // Puts the orders on the passed debtor, so the layout reaches them through
                // DebtorInfo.
                _debtor.Orders = debtorOrders;
                _companyLogo = logo;
                ReportVersion = reportVersion;
                // The name is localized from debtor and company, unlike the offer client, which
                // stores it as given.
                _reportName = StandardReportUtility.GetLocalizedReportName(debtorClient, companyClient, report);
                _defaultDate = date;
            }
            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Order"), Localization.lookup("Source"));
            }
        }


        /// <summary>
        /// Data for a debtor's offer list, shaped like the order client but storing the report name
        /// without localization.
        /// </summary>
        public class DebtorOfferReportClient : IDebtorStandardReport
        {
            CompanyClient _company;
            DebtorClient _debtor;
            byte[] _companyLogo;
            string _reportName;
            DateTime _defaultDate;
            DateTime _dueDate;

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Display(Name = "DefaultDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime DefaultDate { get { return _defaultDate; } }

            [Display(Name = "DueDate", ResourceType = typeof(StandardReportClientText))]
            public DateTime DueDate { get { return _dueDate; } }

            public DebtorOfferReportClient(CompanyClient companyClient, DebtorClient debtorClient, DebtorOfferClient[] debtorOffers, byte[] logo, string reportName, DateTime date, byte[] waterMarkImage = null)
            {
                _company = companyClient;
                _debtor = debtorClient;
                // Puts the offers on the passed debtor, so the layout reaches them through
                // DebtorInfo.
                _debtor.Offers = debtorOffers;
                _companyLogo = logo;
                _reportName = reportName;
                _defaultDate = date;
            }
            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Offer"), Localization.lookup("Source"));
            }
        }

        /// <summary>
        /// Picking list reusing the invoice constructor with the credit note flag false; only the
        /// ToString label differs.
        /// </summary>
        public class DebtorSalesPickingListReportClient : DebtorInvoiceReportClient
        {
            public DebtorSalesPickingListReportClient(CompanyClient company, DebtorClient debtorClient, DebtorInvoiceClient invoiceClient, InvTransInvoice[] invTransLines,
                DCOrder orderClient, byte[] logo, string report, bool showTotal = true, DebtorMessagesClient messageClient = null)
                : base(company, debtorClient, invoiceClient, invTransLines, orderClient, logo, report, showTotal,false, messageClient)
            {
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("PickingList"), Localization.lookup("Source"));
            }
        }

        /// <summary>
        /// Data for a production order report. Its getters carry no Reporting or Display
        /// attributes.
        /// </summary>
        public class ProductionStandardReportClient : IProductionStandardReport
        {
            CompanyClient _company;
            ProductionOrderClient _productionOrder;
            byte[] _companyLogo;
            string _reportName;
            ProductionOrderLineClient _productionOrderLines;

            public CompanyClient CompanyInfo { get { return _company; } }
            public byte[] CompanyLogo { get { return _companyLogo; } }
            public ProductionOrderClient ProductionOrder { get { return _productionOrder; } }
            public string ReportName { get { return _reportName; } }
        
            public ProductionStandardReportClient(CompanyClient company, ProductionOrderClient prodcutionOrder, ProductionOrderLineClient[] _productionOrderLines, byte[] logo, string reportName)
            {
                _company = company;
                _productionOrder = prodcutionOrder;
                // The lines are attached to the passed production order itself, so the layout
                // reaches them through ProductionOrder.Lines.
                _productionOrder.Lines = _productionOrderLines;
                _companyLogo = logo;
                _reportName = reportName;
            }
            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("Production"), Localization.lookup("Report"));
            }
        }
        /// <summary>
        /// Data for a project budget estimate; the constructor stores every input as given without
        /// changing any of them.
        /// </summary>
        public class ProjectBudgetEstimateStandardReportClient : IProjectBudgetEstimateStandardReport
        {
            ProjectClient _project;
            ProjectBudgetLineClient[] _projectBudgetLines;
            DebtorClient _debtor;
            CompanyClient _company;
            byte[] _companyLogo;
            string _reportName;

            [Reporting]
            public ProjectClient Project { get { return _project; } }

            [Reporting]
            public ProjectBudgetLineClient[] ProjectBudgetLines { get { return _projectBudgetLines; } }

            [Reporting]
            public DebtorClient DebtorInfo { get { return _debtor; } }

            [Display(Name = "CompanyLogo", ResourceType = typeof(StandardReportClientText))]
            public byte[] CompanyLogo { get { return _companyLogo; } }

            [Display(Name = "ReportName", ResourceType = typeof(StandardReportClientText))]
            public string ReportName { get { return _reportName; } }

            [Reporting]
            public CompanyClient CompanyInfo { get { return _company; } }

            public ProjectBudgetEstimateStandardReportClient(CompanyClient company, byte[] logo, string reportName,
                ProjectClient project, ProjectBudgetLineClient[] projectbudgetLines, DebtorClient debtor)
            {
                _company = company;
                _companyLogo = logo;
                _reportName = reportName;
                _project = project;
                _projectBudgetLines = projectbudgetLines;
                _debtor = debtor;
            }

            public override string ToString()
            {
                return string.Format("{0} {1}", Localization.lookup("ProjectEstimation"), Localization.lookup("Report"));
            }
        }
    #endregion
}
