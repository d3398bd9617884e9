/*
 * Builds point-of-sale print jobs and sends them to the default printer. Each instance takes the
 * invoice, its lines, payment records, transaction details, a kt string and store info when it is
 * created. Each public print method builds a list of DocumentPrinter objects from that state and
 * hands it to MultiDocumentPrinter. For card receipts, the printer is chosen by the CardAcceptor
 * string, and the matching serialized JSON property is parsed into a JToken; most card branches
 * also set Globals.FaersluHirdir first. The VerifoneAndroid case skips the list and prints a
 * ready-made merchant receipt text on the spot.
 */
using System.Net.Sockets;
using System.Text.Json.Nodes;
using ESC_POS_USB_NET.Printer;
using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common.User;
using XpressErrorLogger;

namespace PrinterApiLibary;

public class PrintFunctions
{
    /// <summary>
    /// The constructor replaces this empty default with its kt argument, which also defaults to
    /// empty; the value is only passed on to EpsonInvoicePrinter.
    /// </summary>
    private readonly string _kt = "";

    /// <summary>
    /// Every constructor argument is optional, so these fields may be null. PrintInvoice reads
    /// _invoice.CompanyRef once any transaction matches a card branch, so a null invoice throws
    /// there.
    /// </summary>
    private DebtorInvoiceClient _invoice;
    private DebtorInvoiceLines[] _invoiceLines;
    private IEnumerable<ElvelixTransaction> _paymentRecords;

    /// <summary>
    /// The entries are read through dynamic binding. Each needs a CardAcceptor and the matching
    /// Serialized property, and a missing property throws only at run time.
    /// </summary>
    private List<object> _transDetails;
    /// <summary>
    /// The printer name is read from DefaultPrinter when this object is created, so a
    /// later change of default printer applies only to new instances.
    /// </summary>
    private Printer _defaultPrinter =
        new Printer(DefaultPrinter.Name, "ISO-8859-15");
    /// <summary>
    /// Passed unchanged to every document printer this class builds.
    /// </summary>
    private dynamic _storeInfo;

    /// <summary>
    /// The _defaultPrinter field initializer runs before this body, so the printer exists even when
    /// every argument is left at its default. Credit notes, gift cards and single card receipts
    /// therefore work without an invoice.
    /// </summary>
    public PrintFunctions(DebtorInvoiceClient invoice = null, DebtorInvoiceLines[] lines = null,
        IEnumerable<ElvelixTransaction> elvelixTransactions = null, List<object> TransDetails = null, string kt = "",
        object storeInfo = null)
    {
        _invoice = invoice;
        _invoiceLines = lines;
        _paymentRecords = elvelixTransactions;
        _transDetails = TransDetails;
        _kt = kt;
        _storeInfo = storeInfo;
    }

    
    /// <summary>
    /// Card receipts are queued first, in _transDetails order, with cardHolder set to true, and the
    /// invoice is appended last, so receipts print ahead of the invoice. A null _transDetails skips
    /// the loop and prints only the invoice. An unrecognized CardAcceptor adds nothing.
    /// </summary>
    public void PrintInvoice()
    {
        var documentPrinters = new List<DocumentPrinter>();

        if (_transDetails != null)
        foreach (dynamic x in _transDetails)
        {
            // The as string conversion gives null for a non-string value, and null matches no
            // case, so that transaction is skipped.
            switch (x.CardAcceptor as string)
            {
                case "Valitor":
                        Globals.FaersluHirdir = "Valitor";
                        dynamic valitor = JsonConvert.DeserializeObject<JToken>(x.ValitorSerialized);
                        documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, valitor,
                            _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                // Salt is the only card branch here that does not set Globals.FaersluHirdir, so it
                // keeps whatever an earlier transaction or call left there.
                case "Salt":
                        dynamic saltPay = JsonConvert.DeserializeObject<JToken>(x.SaltPaySerialized);
                        documentPrinters.Add(new SaltPayCardRecieptPrinter(_defaultPrinter, saltPay,
                            _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                case "Verifone":
                        Globals.FaersluHirdir = "Verifone";
                        dynamic verifone = JsonConvert.DeserializeObject<JToken>(x.VerifoneSerialized);
                        // Verifone, Teya and Adyen payloads all go through
                        // ValitorCardRecieptPrinter; the only difference is the value written to
                        // Globals.FaersluHirdir just before.
                        documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, verifone,
                            _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                    case "Teya":
                        Globals.FaersluHirdir = "Teya";
                        dynamic teya = JsonConvert.DeserializeObject<JToken>(x.TeyaSerialized);
                        documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, teya,
                            _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                    case "Adyen":
                        //straumur is taking over here
                        Globals.FaersluHirdir = "Straumur";
                        dynamic adyen = JsonConvert.DeserializeObject<JToken>(x.AdyenSerialized);
                        documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, adyen,
                                    _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                    case "PlanetPay":
                        Globals.FaersluHirdir = "PlanetPay";
                        dynamic planetPay = JsonConvert.DeserializeObject<JToken>(x.PlanetPaySerialized);
                        documentPrinters.Add(new PlanetPayReceiptPrinter(_defaultPrinter, planetPay,
                                _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                    case "External":
                        Globals.FaersluHirdir = "External";
                        dynamic external = JsonConvert.DeserializeObject<JToken>(x.ExternalSerialized);
                        documentPrinters.Add(new ExternalReceiptPrinter(_defaultPrinter, external,
                            _invoice.CompanyRef, cardHolder: true, storeInfo: _storeInfo));
                        break;
                    case "VerifoneAndroid":
                    // This branch prints immediately through its own UsbEscPosPrinter instead of
                    // joining the list, so the merchant receipt comes out before every queued
                    // document. A null DataObject or an empty MerchantReceipt prints nothing.
                    if (x.DataObject != null)
                {
                    UsbEscPosPrinter usb = new UsbEscPosPrinter(_defaultPrinter);
                    string merchantReceipt = x.DataObject.MerchantReceipt as string;
                    if (!string.IsNullOrEmpty(merchantReceipt))
                        CardReceiptPrinter.PrintReceipt(usb, merchantReceipt, 42);
                }
                break;
            }
        }
        // The invoice document is added whether or not any card receipt matched, and even when the
        // invoice fields are null.
        documentPrinters.Add(new EpsonInvoicePrinter(_invoice, _invoiceLines, _paymentRecords, _defaultPrinter, _kt, _storeInfo));
        new MultiDocumentPrinter(documentPrinters).Print();
    }
    
    /// <summary>
    /// The invoice is printed first and the tax-free slip second, as one MultiDocumentPrinter job.
    /// Only the slip printer receives counter, storeNo and posNo.
    /// </summary>
    public void printTaxFreeSlip(int counter, int storeNo, int posNo)
    {
        var documentPrinters = new List<DocumentPrinter>();
        documentPrinters.Add(new EpsonInvoicePrinter(_invoice, _invoiceLines, _paymentRecords, _defaultPrinter, _kt, _storeInfo));
        documentPrinters.Add(new EpsonIcelandTaxFreeSlipPrinter(counter, storeNo, posNo, _invoice, _invoiceLines,
            _paymentRecords, _defaultPrinter, _storeInfo));


        new MultiDocumentPrinter(documentPrinters).Print();
    }

    /// <summary>
    /// Prints one payment's receipt with cardHolder set to false. The company comes from the caller
    /// rather than from _invoice, so this works on an instance built without an invoice. For
    /// VerifoneAndroid or an unknown acceptor, the list stays empty and MultiDocumentPrinter is
    /// still called with it.
    /// </summary>
    public void PrintCardReciept(dynamic paymentResult, CompanyClient company)
    {
        var documentPrinters = new List<DocumentPrinter>();
        switch (paymentResult.CardAcceptor as string)
        {
            case "Valitor":
                Globals.FaersluHirdir = "Valitor";
                // DeserializeObject throws on malformed JSON before any printer is added, so
                // nothing from this call is printed.
                dynamic valitor = JsonConvert.DeserializeObject<JToken>(paymentResult.ValitorSerialized);
                documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, valitor, company,
                    cardHolder: false, storeInfo: _storeInfo));
                break;
            case "Salt":
                    // As in PrintInvoice, Salt leaves Globals.FaersluHirdir unchanged.
                    dynamic saltPay = JsonConvert.DeserializeObject<JToken>(paymentResult.SaltPaySerialized);
                    documentPrinters.Add(new SaltPayCardRecieptPrinter(_defaultPrinter, saltPay, company,
                        cardHolder: false, storeInfo: _storeInfo));
                break;
            case "Verifone":
                Helpers.Globals.log4j.Log("PrintCardReciept", 333, true);
                Globals.FaersluHirdir = "Verifone";
                dynamic verifone = JsonConvert.DeserializeObject<JToken>(paymentResult.VerifoneSerialized);
                documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, verifone, company,
                    cardHolder: false, storeInfo: _storeInfo));
                break;
            case "Teya":
                Globals.FaersluHirdir = "Teya";
                dynamic teya = JsonConvert.DeserializeObject<JToken>(paymentResult.TeyaSerialized);
                documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, teya, company,
                    cardHolder: false, storeInfo: _storeInfo));
                break;
            case "Adyen":
                Globals.FaersluHirdir = "Straumur";
                dynamic adyen = JsonConvert.DeserializeObject<JToken>(paymentResult.AdyenSerialized);
                documentPrinters.Add(new ValitorCardRecieptPrinter(_defaultPrinter, adyen, company,
                        cardHolder: false, storeInfo: _storeInfo));
                break;
            case "PlanetPay":
                Globals.FaersluHirdir = "PlanetPay";
                dynamic planetPay = JsonConvert.DeserializeObject<JToken>(paymentResult.PlanetPaySerialized);
                documentPrinters.Add(new PlanetPayReceiptPrinter(_defaultPrinter, planetPay, company,
                        cardHolder: false, storeInfo: _storeInfo));
                break;
            case "External":
                Globals.FaersluHirdir = "External";
                dynamic external = JsonConvert.DeserializeObject<JToken>(paymentResult.ExternalSerialized);
                // When ErMedSersmidi("QuadeRel") is true, external payments get no receipt here;
                // the payload is still deserialized first, so a bad payload still throws.
                if (!Globals.ErMedSersmidi("QuadeRel"))
                    documentPrinters.Add(new ExternalReceiptPrinter(_defaultPrinter, external, company,
                        cardHolder: false, storeInfo: _storeInfo));
                break;
            case "VerifoneAndroid":
                // The same immediate print as in PrintInvoice; nothing is added to
                // documentPrinters, so the Print call below has no documents from this branch.
                if (paymentResult.DataObject != null)
                {
                    UsbEscPosPrinter usb = new UsbEscPosPrinter(_defaultPrinter);
                    string merchantReceipt = paymentResult.DataObject.MerchantReceipt as string;
                    if (!string.IsNullOrEmpty(merchantReceipt))
                        CardReceiptPrinter.PrintReceipt(usb, merchantReceipt, 42);
                }
                break;
        }

        new MultiDocumentPrinter(documentPrinters).Print();
    }

    /// <summary>
    /// A one-document job. Besides the arguments, it uses only _defaultPrinter and _storeInfo, and
    /// the note is passed through unchecked as a dynamic value.
    /// </summary>
    public void PrintCreditNote(string employee, dynamic note, CompanyClient company)
    {
        var documentPrinters = new List<DocumentPrinter>();

        documentPrinters.Add(new CreditNotesPrinter(_defaultPrinter, employee, note, company, _storeInfo));
        new MultiDocumentPrinter(documentPrinters).Print();
    }

    /// <summary>
    /// Built the same way as PrintCreditNote, but with GiftCardPrinter; the invoice fields are not
    /// used.
    /// </summary>
    public void PrintGiftCard(string employee, dynamic note, CompanyClient company)
    {
        var documentPrinters = new List<DocumentPrinter>();
        documentPrinters.Add(new GiftCardPrinter(_defaultPrinter, employee, note, company, _storeInfo));
        new MultiDocumentPrinter(documentPrinters).Print();
    }
}
