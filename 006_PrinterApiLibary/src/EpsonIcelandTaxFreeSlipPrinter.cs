/*
 * Prints a tax-free refund form for one invoice. The form carries three Code 128 barcodes, a
 * tourist section, the purchased lines, gross totals per VAT rate, the refund amount and signature
 * blocks. The constructor fixes the output path once from the default printer's name. Print then
 * either renders the form with GDI+ through a PrintDocument, or builds an ESC/POS command buffer
 * on _printer, which the Haus, Bukur and Hali steps fill in that order. The barcodes and each
 * renderer read the 24% and 11% categories from VatCategories. They turn each gross amount into a
 * refund by looking it up in a band table, and each time this is recomputed from the invoice
 * rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using ESC_POS_USB_NET.Printer;
using Helpers;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using Zen.Barcode;

namespace PrinterApiLibary;

/// <summary>
/// Adds the tax-free slip layout to the inherited invoice printer. It reuses the base class's
/// invoice, lines and _printer members.
/// </summary>
public class EpsonIcelandTaxFreeSlipPrinter : EpsonInvoicePrinter
{
    #region member fields
    /// <summary>
    /// Printed as two digits at the end of the second barcode and as plain digits in the footer.
    /// </summary>
    private readonly int _posNo;
    /// <summary>
    /// Printed as three digits at the end of the first barcode and in the footer.
    /// </summary>
    private readonly int _storeNo;
    /// <summary>
    /// Transaction counter, placed as five digits at the start of the first barcode and printed
    /// unpadded in the footer.
    /// </summary>
    private readonly int _counter;
    /// <summary>
    /// Read through dynamic binding for StoreName and Address. A store object without those members
    /// only fails at print time, with a runtime binder exception.
    /// </summary>
    private dynamic _storeInfo;
    private IEnumerable<ElvelixTransaction> _paymentRecords;
    /// <summary>
    /// Set only by the OPOS branch of Print when the slip throws, so callers can read the cause
    /// after Print returns false.
    /// </summary>
    public Exception lastException;
    /// <summary>
    /// True when the default printer's name marks it as an OPOS device. Set once in the constructor
    /// and read by Print and PrintEpsonTaxFreeSlip to choose the ESC/POS path.
    /// </summary>
    private bool OPOS_prentun;
    #endregion
    /// <summary>
    /// Fourteen characters: five counter digits, the invoice date as yyMMdd, and three store
    /// digits. For example, counter 42 and store 7 give "00042", then six date digits, then "007".
    /// </summary>
    private string FirstBarcode
    {
        get
        {
            // D5 pads to at least five digits and Substring keeps the first five. A counter above
            // 99999 therefore keeps its leading digits, so 1234567 becomes "12345".
            var counterNo = _counter.ToString("D5").Substring(0, 5);
            var date = invoice.Date.ToString("yyMMdd");
            var storeNo = _storeNo.ToString("D3").Substring(0, 3);
            return counterNo + date + storeNo;
        }
    }

    /// <summary>
    /// Fourteen characters: the 11% refund as six digits, then the 24% refund as six digits, then
    /// the POS number as two digits. For example, refunds of 850.7 and 2100 with POS 3 give
    /// "000850002100" + "03".
    /// </summary>
    private string SecondBarcode
    {
        get
        {
            // vat categories is list of value tuple. first is vat pct second is baseamount and third is vat total
            var vatCats = VatCategories;
            (double vatpct, double baseAmount, double vatAmount) upperCategory =
                vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 24.0) < 0.01);
            (double vatpct, double baseAmount, double vatAmount) lowerCategory =
                vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 11) < 0.01);

            var refundTemplates = RefundTemplate.GetUpperRefundTemplates();
            var refundTemplatesVat2 = RefundTemplate.GetLowerRefundTemplates();

            RefundTemplate vatCategoryRefund, vatCategoryRefund2;
            // FirstOrDefault on a value-tuple list yields (0, 0, 0) when no category matches. That
            // tuple maps to a gross total of 0, which is then looked up in the band table like any
            // other amount.
            double upperTotal = upperCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                ? 0
                : upperCategory.vatAmount + upperCategory.baseAmount;
            double lowerTotal = lowerCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                ? 0
                : lowerCategory.vatAmount + lowerCategory.baseAmount;
            // Picks the first band whose inclusive From..To range holds the gross amount, meaning
            // base plus VAT.
            vatCategoryRefund =
                refundTemplates.FirstOrDefault(o => o.From <= upperTotal && o.To >= upperTotal);
            if(vatCategoryRefund == null)
            {
                // A total outside every band takes the last band in the list. The printed refund
                // instead uses the calculated template for such totals, so the barcode and the
                // printed value come from different sources in that case.
                vatCategoryRefund = refundTemplates.Last();
            }
            vatCategoryRefund2 =
                refundTemplatesVat2.FirstOrDefault(o => o.From <= lowerTotal && o.To >= lowerTotal);
            if(vatCategoryRefund2 == null)
            {
                vatCategoryRefund2 = refundTemplatesVat2.Last();
            }
            // The refund is truncated to whole units before padding, so 850.7 becomes "000850".
            // Refunds of a million or more give more than six digits and lengthen the barcode.
            var vat2 = ((int)vatCategoryRefund2.Refund).ToString("D6");
            var vat1 = ((int)vatCategoryRefund.Refund).ToString("D6");
            var posNo = _posNo.ToString("D2");
            return vat2 + vat1 + posNo;
        }
    }
    /// <summary>
    /// Fourteen characters: the 11% gross amount and then the 24% gross amount, each truncated and
    /// padded to seven digits. For example, a 24% base of 10000 with VAT 2400 gives "0012400", and
    /// a missing category gives "0000000".
    /// </summary>
    private string ThirdBarcode
    {
        get
        {
            var vatCats = VatCategories;
            (double vatpct, double baseAmount, double vatAmount)
                upperCategory = vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 24.0) < 0.01);
            (double vatpct, double baseAmount, double vatAmount) lowerCategory = vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 11) < 0.01);


            // No empty-tuple check is needed here: the default tuple sums to 0 and prints as
            // zeros. An amount of ten million or more yields eight digits and lengthens the
            // string.
            var lowerAmount = ((int)(lowerCategory.baseAmount + lowerCategory.vatAmount)).ToString("D7");
            var upperAmount = ((int)(upperCategory.baseAmount + upperCategory.vatAmount)).ToString("D7");
            return lowerAmount + upperAmount;
        }
    }
    /// <summary>
    /// Collects the invoice's three VAT slots as (rate, base, VAT) and sorts them by rate, highest
    /// first. It keeps only slots with a positive VAT amount, so zero-rated or unused slots never
    /// reach the 24%/11% lookups.
    /// </summary>
    private List<(double vatpct, double baseAmount, double vatAmount)> VatCategories
    {
        get
        {
            // OrderByDescending is stable, so two slots with the same rate keep their slot order.
            // The later FirstOrDefault lookups then take the first of them.
            var ordered = new List<(double vatpct, double baseAmount, double vatAmount)>{
                    (invoice.VatPct, invoice._VatBase, invoice.VatTotal),
                    (invoice.VatPct2, invoice._VatBase2, invoice.VatTotal2),
                    (invoice.VatPct3, invoice._VatBase3, invoice.VatTotal3)
                }.OrderByDescending(o => o.vatpct);

            // we want only those that has value
            return ordered.Where(o => o.vatAmount > 0).ToList();

        }
    }

    /// <summary>
    /// Captured from the system default printer when the object is created. It drives both the OPOS
    /// decision and the font choice in PrintTaxfreeAll.
    /// </summary>
    private string coolPrinter = DefaultPrinter.Name;

    /// <summary>
    /// Passes an empty string and null for the base class's last two parameters. The counter, store
    /// and POS numbers are kept here for the barcodes and footer.
    /// </summary>
    public EpsonIcelandTaxFreeSlipPrinter(int counter, int storeNo, int posNo, DebtorInvoiceClient invoice,
        IEnumerable<DebtorInvoiceLines> lines, IEnumerable<ElvelixTransaction> paymentRecords, Printer printer,
        dynamic? storeInfo)
        : base(invoice, lines, paymentRecords, printer, "", null)
    {
        _counter = counter;
        _storeNo = storeNo;
        _posNo = posNo;
        _paymentRecords = paymentRecords;
        this._storeInfo = storeInfo;
        OPOS_prentun = false;
        // The comparison upper-cases the name first, so "-opos-" in any letter case selects the
        // ESC/POS path.
        if(coolPrinter.ToUpper().Contains("-OPOS-"))
        {
            OPOS_prentun = true;
        }
    }

    /// <summary>
    /// Returns false only when the OPOS path throws. The GDI+ branch has no try, so exceptions from
    /// its page handler, including the under-6000 check, are not caught by this method.
    /// </summary>
    public override bool Print()
    {
        // PrintEpsonTaxFreeSlip re-checks OPOS_prentun and hands off to PrintThroughOPOS, which
        // logs its own layout errors instead of throwing. Only the minimum-total check and setup
        // failures reach this catch.
        if(OPOS_prentun)
        {
            try
            {
                Globals.log4j.Log("Tax free coolPrinter=" + coolPrinter, 1, true);
                PrintEpsonTaxFreeSlip();
            }
            catch(Exception e)
            {
                lastException = e;
                return false;
            }

       }
        else
        {
            // A new PrintDocument with no printer name set prints to the system default printer.
            // Drawing happens in PrintTaxfreeAll, which it calls for each page.
            var ps = new PrinterSettings();
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += new PrintPageEventHandler(PrintTaxfreeAll);
            pd.Print();

        }
        return true;
    }

    /// <summary>
    /// Draws the whole form on one page, top to bottom. The local functions DrawText, DrawSeparator
    /// and DrawBarcode share the running y position with the inline DrawString calls, so each block
    /// must move y down before the next one draws.
    /// </summary>
    private void PrintTaxfreeAll(object sender, PrintPageEventArgs ev)
    {
        // Invoices totalling under 6000 are rejected before anything is drawn.
        if(invoice.TotalAmount < 6000)
        {
            throw new Exception("There's no such thing as tax free for less than 6000 ISK");
        }

        float left = 5f;
        float y = 5f;
        float width;
        float height = 0f;
        Font titleFont, normalFont, boldFont, lineFont, smallFont;
        // These two named receipt printers get 10pt body text and a 270-unit width. Any other
        // printer gets 9pt body, 7pt small text and a 280-unit width.
        if(coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
        {
            titleFont = new Font("Arial", 14f, FontStyle.Bold);
            normalFont = new Font("Arial", 10f, FontStyle.Regular);
            boldFont = new Font("Arial", 10f, FontStyle.Bold);
            lineFont = new Font("Arial", 8f, FontStyle.Regular);
            smallFont = new Font("Arial", 8f, FontStyle.Regular);
            width = 270f;
        }
        else
        {
            titleFont = new Font("Arial", 14f, FontStyle.Bold);
            normalFont = new Font("Arial", 9f, FontStyle.Regular);
            boldFont = new Font("Arial", 9f, FontStyle.Bold);
            lineFont = new Font("Arial", 8f, FontStyle.Regular);
            smallFont = new Font("Arial", 7f, FontStyle.Regular);
            width = 280f;
        }

        var centerFormat = new StringFormat { Alignment = StringAlignment.Center };
        var leftFormat = new StringFormat { Alignment = StringAlignment.Near };
        const string separator = "---------------------------------------------------------------------";

        DrawText("Iceland Tax Free ehf.", titleFont, centerFormat, titleFont);
        DrawText("TAX FREE FORM", normalFont, centerFormat, normalFont);
        y += 15f;

        // The barcodes are drawn in order: transaction/date/store, then refunds/POS, then gross
        // amounts. Each getter recomputes its value from the invoice.
        DrawBarcode(FirstBarcode);
        DrawBarcode(SecondBarcode);
        DrawBarcode(ThirdBarcode);

        // The dynamic values are assigned to string first, so DrawText is bound at compile time. A
        // non-string value fails here at run time.
        string storeName = _storeInfo.StoreName;
        DrawText(storeName, normalFont, centerFormat, normalFont);
        string storeAddress = _storeInfo.Address;
        DrawText(storeAddress, normalFont, centerFormat, normalFont);
        DrawText(invoice.CompanyRef.Id, normalFont, centerFormat, normalFont);
        DrawText("Reikningur " + invoice.InvoiceNum, normalFont, centerFormat, normalFont);
        DrawSeparator();

        DrawText("Tourist Info", boldFont, centerFormat, normalFont);
        y += 15f;
        foreach(var label in new[] {"Full name", "Home Address", "Country", "Passport Number"})
        {
            DrawText(label, normalFont, centerFormat, normalFont);
            y += 20f;
            DrawSeparator();
        }

        foreach(var text in new[]
                {
                    "Declaration",
                    "I have purchased the goods listed",
                    "according to the attached receipt. I",
                    "will export them within 3 months"
                })
        {
            DrawText(text, boldFont, centerFormat, normalFont);
        }
        y += 15f;

        DrawText("Tourist Signature", normalFont, centerFormat, normalFont);
        y += 20f;
        DrawSeparator();
        DrawText("Credit Card No.", normalFont, centerFormat, normalFont);
        y += 20f;
        DrawSeparator();
        DrawText("For cc refund - fees may apply", normalFont, centerFormat, normalFont);
        y += 10f;

        DrawText("Description of purchase", boldFont, centerFormat, normalFont);
        DrawSeparator();

        ev.Graphics.DrawString("Item", normalFont, Brushes.Black, 0f, y, leftFormat);
        // Each header's x is a fixed offset plus the width of that same header. For example, "Qty"
        // starts at 90 plus its own measured width, so headers do not line up exactly with the
        // fixed row columns at 120, 165 and 235.
        ev.Graphics.DrawString("Qty", normalFont, Brushes.Black, 90f + ev.Graphics.MeasureString("Qty", normalFont).Width, y, leftFormat);
        ev.Graphics.DrawString("Amount", normalFont, Brushes.Black, 120f + ev.Graphics.MeasureString("Amount", normalFont).Width, y, leftFormat);
        ev.Graphics.DrawString("VAT", normalFont, Brushes.Black, 220f + ev.Graphics.MeasureString("VAT", normalFont).Width, y, leftFormat);
        y += 20f;

        foreach(var line in lines)
        {
            // Keeps the text before the first comma, so a quantity shown as "2,000" prints as "2".
            // Text with no comma passes through whole.
            string quantity = line.FormattedInvoiceQty.ToString().Split(',')[0];
            // Names longer than 15 characters are cut to 15; a null name stays null. A variant is
            // added on a second line in brackets, but y still moves by only 20 per row.
            string itemName = line.ItemName?.Length > 15 ? line.ItemName.Substring(0, 15) : line.ItemName;
            if(line.Variant != null)
            {
                itemName = itemName + "\n(" + line.Variant + ")";
            }
            ev.Graphics.DrawString(itemName, smallFont, Brushes.Black, 0f, y, leftFormat);
            ev.Graphics.DrawString(quantity, smallFont, Brushes.Black, 120f, y, leftFormat);
            ev.Graphics.DrawString(line.InvoicePrice.ToString("N2"), smallFont, Brushes.Black, 165f, y, leftFormat);
            // The rate is stored as a whole percentage, so 24 becomes 0.24. The "P" format then
            // prints it as a percentage whose exact look depends on the current culture.
            ev.Graphics.DrawString((line.VatCode.Rate / 100.0).ToString("P"), smallFont, Brushes.Black, 235f, y, leftFormat);
            y += 20f;
        }

        ev.Graphics.DrawString("Total Sales (Incl. VAT) ISK", normalFont, Brushes.Black, 0f, y, leftFormat);
        y += ev.Graphics.MeasureString("Total Sales (Incl. VAT) ISK", normalFont).Height;

        // Repeats the barcode getters' category and band selection so the printed refund can be
        // shown.
        var vatCats = VatCategories;

        (double vatpct, double baseAmount, double vatAmount) upperCategory =
            vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 24.0) < 0.01);
        (double vatpct, double baseAmount, double vatAmount) lowerCategory =
            vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 11) < 0.01);
        double upperTotal = upperCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
            ? 0
            : upperCategory.vatAmount + upperCategory.baseAmount;
        double lowerTotal = lowerCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
            ? 0
            : lowerCategory.vatAmount + lowerCategory.baseAmount;

        var refundTemplates = RefundTemplate.GetUpperRefundTemplates();
        var refundTemplatesVat2 = RefundTemplate.GetLowerRefundTemplates();
        RefundTemplate vatCategoryRefund, vatCategoryRefund2;

        vatCategoryRefund =
            refundTemplates.FirstOrDefault(o => o.From <= upperTotal && o.To >= upperTotal);
        if(vatCategoryRefund == null)
        {
            // Unlike SecondBarcode, a total outside every band gets a template from the
            // calculation method, not the last band.
            vatCategoryRefund = RefundTemplate.GetUpperCalculatedTemplate(upperTotal);
        }
        vatCategoryRefund2 =
            refundTemplatesVat2.FirstOrDefault(o => o.From <= lowerTotal && o.To >= lowerTotal);
        if(vatCategoryRefund2 == null)
        {
            vatCategoryRefund2 = RefundTemplate.GetLowerCalculatedTemplate(lowerTotal);
        }

        // Always prints two rows, 24% first. A missing category is the default tuple and prints as
        // "VSK 0%" with 0.00.
        foreach(var vatCategory in new[] {upperCategory, lowerCategory})
        {
            double vatTotal = vatCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                ? 0
                : vatCategory.vatAmount + vatCategory.baseAmount;
            ev.Graphics.DrawString($"VSK {vatCategory.vatpct:N0}%", normalFont, Brushes.Black, 0f, y, leftFormat);
            ev.Graphics.DrawString(vatTotal.ToString("N2"), normalFont, Brushes.Black, 190f, y, leftFormat);
            y += 20f;
        }

        DrawSeparator();
        DrawText("Total:", normalFont, leftFormat, normalFont);
        y += 10f;
        DrawText(invoice.TotalAmount.ToString("N2") + " kr.", titleFont, centerFormat, normalFont);
        y += 5f;
        // The total is also spelled digit by digit through DoubleToString beneath the numeric
        // amount.
        DrawText(DoubleToString(invoice.TotalAmount), normalFont, leftFormat, normalFont);
        y += 10f;
        DrawText("Refund Value:", normalFont, leftFormat, normalFont);
        y += 10f;
        // The refund value is the sum of the two category refunds, for example 850.7 + 2100 =
        // 2,950.70 kr.
        DrawText((vatCategoryRefund2.Refund + vatCategoryRefund.Refund).ToString("N2") + " kr.", titleFont, centerFormat, normalFont);
        y += 5f;
        DrawText(DoubleToString(vatCategoryRefund2.Refund + vatCategoryRefund.Refund), normalFont, leftFormat, normalFont);
        y += 10f;

        // The footer uses the time of printing, not the invoice date. The store number is padded
        // to three digits; POS and counter print unpadded.
        var footerRows = new[]
        {
            new[] {"Date", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()},
            new[] {"Store", "POS", "Transaction"},
            new[] {_storeNo.ToString("D3"), _posNo.ToString(), _counter.ToString()}
        };
        foreach(var row in footerRows)
        {
            ev.Graphics.DrawString(row[0], smallFont, Brushes.Black, 0f, y, leftFormat);
            ev.Graphics.DrawString(row[1], smallFont, Brushes.Black, 100f, y, leftFormat);
            ev.Graphics.DrawString(row[2], smallFont, Brushes.Black, 200f, y, leftFormat);
            y += 15f;
        }

        DrawSeparator();
        DrawText("Retailer", boldFont, centerFormat, boldFont);
        y += 20f;
        DrawText("Retailer signature/or stamp", normalFont, centerFormat, normalFont);
        y += 30f;
        DrawSeparator();
        DrawText("Customs", boldFont, centerFormat, boldFont);
        DrawText("Verification of export according to the attached receipt.", normalFont, centerFormat, normalFont);
        y += 30f;
        DrawText("Stamp, date and signature", normalFont, centerFormat, normalFont);
        y += 30f;
        DrawSeparator();
        DrawText("Donate to charity", boldFont, centerFormat, boldFont);
        DrawText("(Shopper checks the box if he/she", boldFont, centerFormat, boldFont);
        DrawText("wishes to donate his/her tax", boldFont, centerFormat, boldFont);
        DrawText("free refund to charity)", boldFont, centerFormat, boldFont);
        y += 10f;
        DrawText("[    ]", boldFont, centerFormat, boldFont);
        y += 10f;
        DrawText("Please see further info in our guide", normalFont, centerFormat, boldFont);
        DrawText("\"How to shop Tax Free\" or", normalFont, centerFormat, boldFont);
        DrawText("@samferdafoundation", normalFont, centerFormat, boldFont);
        // Everything fits on one page, so no further PrintPage calls are requested.
        ev.HasMorePages = false;

        // Draws into a band at the current y and then moves y down by the height of the text
        // measured in measureFont. That font may differ from the drawing font, and the measure
        // uses no width limit, so text that wraps moves y by its unwrapped line count.
        void DrawText(string text, Font font, StringFormat format, Font measureFont)
        {
            ev.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(left, y, width, height), format);
            // Every later element's position depends on this advance. Skipping it makes the next
            // text overprint this one.
            y += ev.Graphics.MeasureString(text, measureFont).Height;
        }

        void DrawSeparator()
        {
            DrawText(separator, lineFont, leftFormat, lineFont);
        }

        // Renders the code as a Code 128 image with checksum and scales it into a 200×80 box
        // centred across the page width. Below it, the plain digits are printed.
        void DrawBarcode(string barcode)
        {
            Image image = BarcodeDrawFactory.Code128WithChecksum.Draw(barcode, 80);
            // Centring uses (width − 200) / 2, so a 270 width puts the image at x = 35 and a 280
            // width at x = 40.
            ev.Graphics.DrawImage(image, (width - 200f) / 2f, y, 200f, 80f);
            y += 80f;
            y += 5f;
            DrawText(barcode, normalFont, centerFormat, normalFont);
            y += 20f;
        }
    }

    /// <summary>
    /// Builds the slip as ESC/POS commands. The same minimum total applies as in the GDI+ path.
    /// With OPOS_prentun set, the work is delegated to PrintThroughOPOS and the inline layout below
    /// is skipped.
    /// </summary>
    protected void PrintEpsonTaxFreeSlip()
    {
        if(invoice.TotalAmount < 6000)
        {
            throw new Exception("There's no such thing as tax free for less than 6000 ISK");
        }

        // The minimum-total check above runs before this branch, so both ESC/POS variants refuse
        // invoices under 6000.
        if(OPOS_prentun)
        {
            PrintThroughOPOS();
            return;
        }

        // Registering the code-pages provider makes legacy Windows code pages available to
        // Encoding.GetEncoding on .NET Core and later.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // Commands are collected in _printer's buffer in the order appended. Mode switches
            // such as bold, width and alignment apply to everything appended after them until
            // changed again.
            _printer.InitializePrint();
            _printer.DoubleWidth2();
            _printer.AlignCenter();
            _printer.Append("Iceland Tax Free ehf.");
            _printer.NewLine();
            _printer.NormalWidth();
            _printer.Append("TAX FREE FORM");
            _printer.NewLine();

            _printer.Append(BarcodeBytes(FirstBarcode));
            _printer.NewLine();
            _printer.Append(FirstBarcode);
            _printer.NewLine();
            _printer.Append(BarcodeBytes(SecondBarcode));
            _printer.NewLine();
            _printer.Append(SecondBarcode);
            _printer.NewLine();
            _printer.Append(BarcodeBytes(ThirdBarcode));
            _printer.NewLine();
            _printer.Append(ThirdBarcode);
            _printer.NewLine();

            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.NormalWidth();
            _printer.AlignCenter();
            _printer.Append(_storeInfo.StoreName);
            _printer.Append(_storeInfo.Address);
            _printer.Append(invoice.CompanyRef.Id);
            _printer.Append("");
            _printer.Append("Reikningur " + invoice.InvoiceNum);
            _printer.Separator('-');
            _printer.NormalWidth();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.AlignCenter();
            _printer.Append("Tourist Info");
            _printer.NewLine();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.Append("Full name");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.Append("Home Address");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.Append("Country");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.Append("Passport Number");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.NewLine();

            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append("Declaration");
            _printer.Append("I have purchased the goods listed");
            _printer.Append("according to the attached receipt. I");
            _printer.Append("will export them within 3 months");

            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.NewLine();
            _printer.Append("Tourist Signature");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.Append("Credit Card No.");
            _printer.NewLines(2);
            _printer.Separator('-');
            _printer.Append("For cc refund - fees may apply");
            _printer.NewLine();

            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append("Description of purchase");
            _printer.NewLine();
            _printer.Separator('-');
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            // The item table is 64 characters wide. Its four columns take 24, 8, 16 and 10
            // characters.
            PrinterTable itemTable = new PrinterTable(64);
            itemTable.AddColumn(new PrinterColumn("Item", 24, ' ', HorizontalAlignment.Left));
            itemTable.AddColumn(new PrinterColumn("Qty", 8, ' ', HorizontalAlignment.None, 6, true));
            itemTable.AddColumn(new PrinterColumn("Amount", 16, ' ', HorizontalAlignment.Left));
            itemTable.AddColumn(new PrinterColumn("VAT", 10, ' ', HorizontalAlignment.None, 0, true),true);

            foreach (var line in lines)
            {
                // This path prints each line's InvoiceTotal, while the GDI+ path prints
                // InvoicePrice.
                itemTable.AddLine(new[] {line.ItemName, line.FormattedInvoiceQty, line.InvoiceTotal.ToString("N2"), (line.VatCode.Rate / 100.0).ToString("P")});
            }
            itemTable.AppendToPrinter(_printer);
            _printer.NewLine();
            _printer.AlignLeft();
            _printer.Append("Total Sales (Incl. VAT) ISK");

            // Two 32-character columns: the VAT label on the left and the gross amount on the
            // right.
            PrinterTable vatTable = new PrinterTable(64);
            vatTable.AddColumn(new PrinterColumn("", 32, ' ', HorizontalAlignment.None));
            vatTable.AddColumn(new PrinterColumn("", 32, ' ', HorizontalAlignment.None, 0, true), true);

            var vatCats = VatCategories;

            (double vatpct, double baseAmount, double vatAmount)
                upperCategory = vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 24.0) < 0.01);
            (double vatpct, double baseAmount, double vatAmount) lowerCategory =
                vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 11) < 0.01);
            double upperTotal = upperCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                ? 0
                : upperCategory.vatAmount + upperCategory.baseAmount;
            double lowerTotal = lowerCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                ? 0
                : lowerCategory.vatAmount + lowerCategory.baseAmount;

            var refundTemplates = RefundTemplate.GetUpperRefundTemplates();
            var refundTemplatesVat2 = RefundTemplate.GetLowerRefundTemplates();
            RefundTemplate vatCategoryRefund, vatCategoryRefund2;

            vatCategoryRefund =
                refundTemplates.FirstOrDefault(o => o.From <= upperTotal && o.To >= upperTotal);
            if (vatCategoryRefund == null)
            {
                vatCategoryRefund = RefundTemplate.GetUpperCalculatedTemplate(upperTotal);
            }
            vatCategoryRefund2 =
                refundTemplatesVat2.FirstOrDefault(o => o.From <= lowerTotal && o.To >= lowerTotal);
            if (vatCategoryRefund2 == null)
            {
                vatCategoryRefund2 = RefundTemplate.GetLowerCalculatedTemplate(lowerTotal);
            }

            // As in the GDI+ path, exactly two rows are added, with a missing rate shown as "VSK
            // 0%" and 0.00.
            foreach (var vatCategory in new[] {upperCategory, lowerCategory})
            {
                double vatTotal = vatCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
                    ? 0
                    : vatCategory.vatAmount + vatCategory.baseAmount;
                vatTable.AddLine(new[] {$"VSK {vatCategory.vatpct:N0}%", vatTotal.ToString("N2")});
            }

            vatTable.AppendToPrinter(_printer);
            _printer.Separator('-');
            _printer.AlignLeft();
            _printer.Append("Total:");
            _printer.NewLine();
            _printer.AlignCenter();
            _printer.DoubleWidth2();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append(invoice.TotalAmount.ToString("N2") + " kr.");
            _printer.NormalWidth();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.AlignLeft();
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append(DoubleToString(invoice.TotalAmount));
            _printer.NewLine();
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);

            _printer.Append("Refund Value:");
            _printer.NewLine();
            _printer.AlignCenter();
            _printer.DoubleWidth2();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            // Prints the summed refund of both categories in double width, then its digit-by-digit
            // spelling.
            _printer.Append((vatCategoryRefund2.Refund + vatCategoryRefund.Refund).ToString("N2") + " kr.");
            _printer.NormalWidth();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.AlignLeft();
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append(DoubleToString(vatCategoryRefund2.Refund + vatCategoryRefund.Refund));
            _printer.NewLines(3);

            PrinterTable footerDateTable = new PrinterTable(64);
            footerDateTable.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.None));
            footerDateTable.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.None));
            footerDateTable.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.Right),true);
            // The date and time are taken when the slip is built, not from the invoice.
            footerDateTable.AddLine(new[] {"Date", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()});
            footerDateTable.AppendToPrinter(_printer);

            PrinterTable footerTransTable = new PrinterTable(64);
            footerTransTable.AddColumn(new PrinterColumn("Store", 20, ' ', HorizontalAlignment.None));
            footerTransTable.AddColumn(new PrinterColumn("POS", 20, ' ', HorizontalAlignment.None));
            footerTransTable.AddColumn(new PrinterColumn("Transaction", 20, ' ', HorizontalAlignment.Right),true);
            footerTransTable.AddLine(new[] {_storeNo.ToString("D3"), _posNo.ToString(), _counter.ToString()});
            footerTransTable.AppendToPrinter(_printer);

            _printer.NewLine();
            _printer.Separator('-');
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.AlignCenter();
            _printer.Append("Retailer");
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.NewLines(4);
            _printer.AlignLeft();
            _printer.Append("Retailer signature/or stamp");
            _printer.NewLines(3);
            _printer.Separator('-');
            _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.AlignCenter();
            _printer.Append("Customs");
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.Append("Verification of export according to the attached receipt.");
            _printer.NewLines(3);
            _printer.Append("Stamp, date and signature");
            _printer.NewLines(5);
            _printer.Separator('-');
            _printer.AlignCenter();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
            _printer.Append("Donate to charity");
            _printer.Append("(Shopper checks the box if he/she");
            _printer.Append("wishes to donate his/her tax");
            _printer.Append("free refund to charity)");
            _printer.NewLines(3);
            _printer.DoubleWidth2();
            _printer.Append("[  ]");
            _printer.NormalWidth();
            _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
            _printer.NewLines(3);
            _printer.Append("Please see further info in our guide");
            _printer.Append("\"How to shop Tax Free\" or");
            _printer.Append("@samferdafoundation");
            _printer.NewLines(3);

            // Sends the buffered commands to the printer, then clears the buffer so the next job
            // does not resend this slip.
            _printer.PrintDocument();
            _printer.Clear();
    }

    /// <summary>
    /// Builds the slip for OPOS printers by calling Haus, Bukur and Hali in that order on one
    /// shared buffer. It then feeds four lines, appends the cut command and sends the buffer.
    /// </summary>
    private void PrintThroughOPOS()
    {
        double totalDisc = 0;
        // The table is 55 characters wide. Bukur adds the item columns to it and prints it before
        // Hali starts its own table.
        PrinterTable table = new PrinterTable(55);
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        Encoding cpEncoding = Encoding.GetEncoding(1252);
        // 1252 is Windows-1252, the 'Latin-1' encoding
       
        _printer.InitializePrint();
        // The code-page switch is appended right after initialisation, so it comes before any text
        // in the buffer.
        _printer.Append(chgCodepage());
        // Any exception from the three layout steps is logged and swallowed. Whatever was already
        // appended is still fed, cut and printed, and Print still returns true.
        try
        {
            Haus(table);
            Bukur(table, out totalDisc);
            Hali(totalDisc);
        }
        catch(Exception ex)
        {
            Globals.log4j.Log(ex.Message, 1, true);
        }

        _printer.NewLines(4);

        // The cut is appended after the feed lines, so it comes after the last printed text.
        _printer.Append(fullCut());
        _printer.PrintDocument();
        _printer.Clear();
    }

    /// <summary>
    /// Appends the per-rate totals, the spelled total and refund, the date and transaction footer,
    /// and the signature, customs and charity blocks. The 40-dash lines are appended as literal
    /// text rather than through Separator.
    /// </summary>
    private void Hali(double totalDisc)
    {
        PrinterTable table = new PrinterTable(55);
        table.AddColumn(new PrinterColumn("", 10, ' ', HorizontalAlignment.None));
        table.AddColumn(new PrinterColumn("", 9, ' ', HorizontalAlignment.None, 0, true), true);

        var vatCats = VatCategories;

        (double vatpct, double baseAmount, double vatAmount) upperCategory =
            vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 24.0) < 0.01);
        (double vatpct, double baseAmount, double vatAmount) lowerCategory =
            vatCats.FirstOrDefault(o => Math.Abs(o.vatpct - 11) < 0.01);
       
        var refundTemplates = RefundTemplate.GetUpperRefundTemplates();
        var refundTemplatesVat2 = RefundTemplate.GetLowerRefundTemplates();
        RefundTemplate vatCategoryRefund, vatCategoryRefund2;
        // The default tuple for a missing rate maps to 0 before the band lookup, as in the other
        // renderers.
        double upperTotal = upperCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
            ? 0
            : upperCategory.vatAmount + upperCategory.baseAmount;
        double lowerTotal = lowerCategory is { vatpct: 0, baseAmount: 0, vatAmount: 0 }
            ? 0
            : lowerCategory.vatAmount + lowerCategory.baseAmount;

        // A matching inclusive band is used if one exists. Otherwise the calculation method builds
        // a template for the total.
        vatCategoryRefund =
            refundTemplates.FirstOrDefault(o => o.From <= upperTotal && o.To >= upperTotal);
        if(vatCategoryRefund == null)
        {
            vatCategoryRefund = RefundTemplate.GetUpperCalculatedTemplate(upperTotal);
        }
        vatCategoryRefund2 =
            refundTemplatesVat2.FirstOrDefault(o => o.From <= lowerTotal && o.To >= lowerTotal);
        if(vatCategoryRefund2 == null)
        {
            vatCategoryRefund2 = RefundTemplate.GetLowerCalculatedTemplate(lowerTotal);
        }

        // Uses a 10-character label column and a 9-character amount column within the 55-wide
        // table.
        foreach(var vatCategory in new[] {upperCategory, lowerCategory})
        {
            double vatTotal = vatCategory is {vatpct: 0, baseAmount: 0, vatAmount: 0} 
                ? 0 
                : vatCategory.vatAmount + vatCategory.baseAmount;
            table.AddLine(new[] {$"VSK {vatCategory.vatpct:N0}%", vatTotal.ToString("N2")});
        }

        table.AppendToPrinter(_printer);
        _printer.Append("----------------------------------------");
        _printer.AlignLeft();
        _printer.Append("Total:");
        _printer.NewLine();
        _printer.AlignCenter();
        _printer.DoubleWidth2();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append(invoice.TotalAmount.ToString("N2") + " kr.");
        _printer.NormalWidth();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.AlignLeft();
        _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append(DoubleToString(invoice.TotalAmount));
        _printer.NewLine();
        _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);

        _printer.Append("Refund Value:");
        _printer.NewLine();
        _printer.AlignCenter();
        _printer.DoubleWidth2();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        // The printed refund is the lower-rate refund plus the upper-rate refund.
        _printer.Append((vatCategoryRefund2.Refund + vatCategoryRefund.Refund).ToString("N2") + " kr.");
        _printer.NormalWidth();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.AlignLeft();
        _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append(DoubleToString(vatCategoryRefund2.Refund + vatCategoryRefund.Refund));
        _printer.NewLines(3);

        PrinterTable tableRefund = new PrinterTable(55);
        tableRefund.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.None));
        tableRefund.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.None));
        tableRefund.AddColumn(new PrinterColumn("", 20, ' ', HorizontalAlignment.Right),true);
        tableRefund.AddLine(new[] {"Date", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()});
        tableRefund.AppendToPrinter(_printer);

        PrinterTable tfTable = new PrinterTable(55);
        tfTable.AddColumn(new PrinterColumn("Store", 20, ' ', HorizontalAlignment.None));
        tfTable.AddColumn(new PrinterColumn("POS", 20, ' ', HorizontalAlignment.None));
        tfTable.AddColumn(new PrinterColumn("Transaction", 20, ' ', HorizontalAlignment.Right),true);
        tfTable.AddLine(new[] {_storeNo.ToString("D3"), _posNo.ToString(), _counter.ToString()});
        tfTable.AppendToPrinter(_printer);

        _printer.NewLine();
        _printer.Append("----------------------------------------");
        _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.AlignCenter();
        _printer.Append("Retailer");
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.NewLines(4);
        _printer.AlignLeft();
        _printer.Append("Retailer signature/or stamp");
        _printer.NewLines(3);
        _printer.Append("----------------------------------------");
        _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.AlignCenter();
        _printer.Append("Customs");
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.Append("Verification of export according to the attached receipt.");
        _printer.NewLines(3);
        _printer.Append("Stamp, date and signature");
        _printer.NewLines(5);
        _printer.Append("----------------------------------------");
        _printer.AlignCenter();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append("Donate to charity");
        _printer.Append("(Shopper checks the box if he/she");
        _printer.Append("wishes to donate his/her tax");
        _printer.Append("free refund to charity)");
        _printer.NewLines(3);
        _printer.DoubleWidth2();
        _printer.Append("[  ]");
        _printer.NormalWidth();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.NewLines(3);
        _printer.Append("Please see further info in our guide");
        _printer.Append("\"How to shop Tax Free\" or");
        _printer.Append("@samferdafoundation");
        _printer.NewLines(3);
    }

    /// <summary>
    /// Adds the four item columns to the caller's table and one row per invoice line, then prints
    /// the table and the "Total Sales" caption. totalDisc is set to 0 and not changed.
    /// </summary>
    private void Bukur(PrinterTable table, out double totalDisc)
    {
        totalDisc = 0;
        string ss = "";

        table.AddColumn(new PrinterColumn("Item", 16, ' ', HorizontalAlignment.Left));
        table.AddColumn(new PrinterColumn("Qty", 8, ' ', HorizontalAlignment.None, 6, true));
        table.AddColumn(new PrinterColumn("Amount", 16, ' ', HorizontalAlignment.Left));
        table.AddColumn(new PrinterColumn("VAT", 10, ' ', HorizontalAlignment.None, 0, true),true);

        foreach (var line in lines)
        {
            // Names longer than 16 characters are cut to 16 and trimmed. A null name becomes "",
            // so the row always has a string.
            if(line.ItemName?.Length > 16)
            {
                ss = line.ItemName.Substring(0, 16).Trim();
            }
            else
            {
                ss = (line.ItemName ?? "").Trim();
            }
            if(line.Variant != null)
            {
                // The variant goes on a second line in brackets below the item name.
                ss = ss + "\n(" + line.Variant +")";
            }
            // Each line's quantity, total, VAT rate and description are logged at level 3333
            // before the row is added.
            Globals.log4j.Log("line.FormattedInvoiceQty=" + line.FormattedInvoiceQty, 3333, true);
            Globals.log4j.Log("line.InvoiceTotal=" + line.InvoiceTotal.ToString("N2"), 3333, true);
            Globals.log4j.Log("(line.VatCode.Rate / 100.0)=" + (line.VatCode.Rate / 100.0).ToString("P"), 3333, true);
            Globals.log4j.Log("vorulysing=" + ss, 3333, true);
            
            // The quantity is passed as formatted, without the comma split the GDI+ path applies.
            table.AddLine(new[] {ss, line.FormattedInvoiceQty, line.InvoiceTotal.ToString("N2"), (line.VatCode.Rate / 100.0).ToString("P")});
        }
        table.AppendToPrinter(_printer);
        _printer.NewLine();
        _printer.AlignLeft();
        // Only the caption is appended here. The amounts under it come from Hali, so Hali must run
        // next.
        _printer.Append("Total Sales (Incl. VAT) ISK");


    }

    /// <summary>
    /// Appends the title, the three barcodes with their digits, the store block, the tourist info
    /// fields, the declaration and the card section. The table argument is not used here; Bukur
    /// fills it.
    /// </summary>
    private void Haus(PrinterTable table)
    {
        _printer.DoubleWidth2();
        _printer.AlignCenter();
        _printer.Append("Iceland Tax Free ehf.");
        _printer.NewLine();
        _printer.NormalWidth();
        _printer.Append("TAX FREE FORM");
        _printer.NewLine();

        // After the first barcode no NewLine is appended before its digits, unlike the second and
        // third.
        _printer.Append(BarcodeBytes(FirstBarcode));
        _printer.Append(FirstBarcode);
        _printer.NewLine();
        _printer.Append(BarcodeBytes(SecondBarcode));
        _printer.NewLine();
        _printer.Append(SecondBarcode);
        _printer.NewLine();
        _printer.Append(BarcodeBytes(ThirdBarcode));
        _printer.NewLine();
        _printer.Append(ThirdBarcode);
        _printer.NewLine();

        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.NormalWidth();
        _printer.AlignCenter();
        _printer.Append(_storeInfo.StoreName);
        _printer.Append(_storeInfo.Address);
        _printer.Append(invoice.CompanyRef.Id);
        _printer.Append("");
        // This path labels the invoice number "Invoice", while the other ESC/POS and GDI+ layouts
        // use "Reikningur".
        _printer.Append("Invoice " + invoice.InvoiceNum);
        _printer.Append("----------------------------------------");
        _printer.NormalWidth();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.AlignCenter();
        _printer.Append("Tourist Info");
        _printer.NewLine();
        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.Append("Full name");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.Append("Home Address");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.Append("Country");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.Append("Passport Number");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.NewLine();

        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append("Declaration");
        _printer.Append("I have purchased the goods listed");
        _printer.Append("according to the attached receipt. I");
        _printer.Append("will export them within 3 months");

        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
        _printer.NewLine();
        _printer.Append("Tourist Signature");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.Append("Credit Card No.");
        _printer.NewLines(2);
        _printer.Append("----------------------------------------");
        _printer.Append("For cc refund - fees may apply");
        _printer.NewLine();

        _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
        _printer.Append("Description of purchase");
        _printer.NewLine();
        _printer.Append("----------------------------------------");
        
    }


    /// <summary>
    /// Spells each digit of the number's culture-formatted string as a word followed by "-". It
    /// then drops the final dash and appends "/00". For example, 12400 gives
    /// "one-two-four-zero-zero/00".
    /// </summary>
    private string DoubleToString(double number)
    {
        var str = number.ToString();
        var sb = "";
        // Characters other than digits, such as group or decimal separators and a minus sign, are
        // skipped. Fraction digits therefore run straight on after the integer digits, so 12400.5
        // spells six digits.
        foreach(var c in str)
        {
            switch(c)
            {
                case '1':
                    sb += "one-";
                    break;
                case '2':
                    sb += "two-";
                    break;
                case '3':
                    sb += "three-";
                    break;
                case '4':
                    sb += "four-";
                    break;
                case '5':
                    sb += "five-";
                    break;
                case '6':
                    sb += "six-";
                    break;
                case '7':
                    sb += "seven-";
                    break;
                case '8':
                    sb += "eight-";
                    break;
                case '9':
                    sb += "nine-";
                    break;
                case '0':
                    sb += "zero-";
                    break;
                default:
                    break;
            }
        }

        // Removes the dash left after the last digit before the "/00" suffix.
        sb = sb.Remove(sb.Length - 1);
        sb += "/00";

        return sb;
    }

    /// <summary>
    /// Appends the requested cut and sends the buffer at once. Any other PaperCutTypes value does
    /// nothing, and the buffer is not cleared here.
    /// </summary>
    public override void Cut(PaperCutTypes paperCut)
    {
        switch(paperCut)
        {
            case PaperCutTypes.Full:
                _printer.FullPaperCut();
                _printer.PrintDocument();
                break;
            case PaperCutTypes.Partial:
                _printer.PartialPaperCut();
                _printer.PrintDocument();
                break;
        }
    }


}
