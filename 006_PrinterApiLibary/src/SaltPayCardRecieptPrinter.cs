/*
 * Formats a card payment receipt from a dynamic payment result, store details and a company
 * record, and prints it by one of two routes. Print picks the route from the default printer's
 * name: either ESC/POS commands buffered on the injected Printer, or a Windows PrintDocument whose
 * PrintPage handler draws the receipt with GDI+. Both routes lay out the same fields in the same
 * order: store header, date and time, authorisation block, card table, terminal transaction ID,
 * copy label and EMV table. Cut is separate; it adds a cut command and flushes whatever the
 * Printer buffer holds.
 */
using Torlatec.ClientTools.DataModel;
using System;
using System.Data;
using System.Drawing;
using ESC_POS_USB_NET.Printer;
using ESC_POS_USB_NET.Enums;
using System.Drawing.Printing;
using System.Text;

namespace PrinterApiLibary
{
    /// <summary>
    /// Holds everything one receipt needs from construction, so each receipt calls for a new
    /// instance; the cardholder flag only changes which copy label is printed.
    /// </summary>
    class SaltPayCardRecieptPrinter : DocumentPrinter
    {

        protected readonly Printer _printer;
        /// <summary>
        /// Read through dynamic binding by member name and also by string indexer for emvData. The
        /// runtime object must support both, or the binder throws when the receipt is built.
        /// </summary>
        private dynamic _paymentResult;
        private CompanyClient _company;
        private bool _cardHolder;
        private dynamic _storeInfo;

        /// <summary>
        /// Captured once per instance from DefaultPrinter, so it holds the default printer
        /// name at construction time; Print never assigns a PrinterName either, so the page goes to
        /// that default printer.
        /// </summary>
        private String coolPrinter = DefaultPrinter.Name;

        /// <summary>
        /// Stores the arguments as given, with no checks. A null or incomplete payment result or
        /// store info fails only later, when a print path reads a field.
        /// </summary>
        public SaltPayCardRecieptPrinter(Printer printer, dynamic PaymentResult, CompanyClient company, bool cardHolder, dynamic storeInfo)
        {
            _printer = printer;
            _company = company;
            _cardHolder = cardHolder;
            _paymentResult = PaymentResult;
            _storeInfo = storeInfo;
        }

        /// <summary>
        /// Any value other than Full or Partial adds no command and sends nothing. Either branch
        /// sends the whole pending buffer, then clears it so the next receipt starts empty.
        /// </summary>
        public override void Cut(PaperCutTypes paperCut)
        {
            if (paperCut == PaperCutTypes.Full)
            {
                _printer.FullPaperCut();
                _printer.PrintDocument();
                _printer.Clear();
            }
            if (paperCut == PaperCutTypes.Partial)
            {
                _printer.PartialPaperCut();
                _printer.PrintDocument();
                _printer.Clear();
            }
        }

        /// <summary>
        /// An ESC/POS printer (a default printer name containing "-OPOS-", as PlanetPay's receipt
        /// checks) gets PrintCardReciept on _printer; any other the Windows print path
        /// (PrintCardReceiptAllSalt).
        /// </summary>
        public override bool Print()
        {
            if (coolPrinter.ToUpper().Contains("-OPOS-"))
            {
                PrintCardReciept();
                return true;
            }
            // Windows route: p.Print raises PrintPage, which runs PrintCardReceiptAllSalt and
            // draws the page. No PrinterName is set, so the document goes to the default printer.
            PrintDocument p = new PrintDocument();
            PrinterSettings printerSettings = new PrinterSettings();
            p.PrintPage += new PrintPageEventHandler(this.PrintCardReceiptAllSalt);
            p.Print();
            // Both routes return true, so a false result never comes from this method.
            return true;
        }

        /// <summary>
        /// Draws the receipt top to bottom on a single page, with Y as a running cursor. Each text
        /// line is drawn at Y, and then Y grows by that line's measured height, or by a fixed gap.
        /// Graphics units come from the print page's Graphics.
        /// </summary>
        void PrintCardReceiptAllSalt(Object sender, PrintPageEventArgs ev)
        {
            float X = 5;
            float Y = 5;
            float Height = 0;
            float RecieptWidth = 0;

            Font HeadingFont;
            Font SubHeadingFont;
            Font SubTextFont;
            Font SubHeadingFontBold;
            Font SubTextFontSmall;
            Font SubTextFontSmaller;
            Font SubHeadingFontSmall;

            SolidBrush drawBrush;

            // Only these two exact names, compared case-sensitively, get the larger body fonts and
            // the 270 width. Any other printer gets 8/7-point body text and a width of 280.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                HeadingFont = new Font("Arial", 12, FontStyle.Bold);
                SubHeadingFont = new Font("Arial", 12, FontStyle.Regular);
                SubTextFont = new Font("Arial", 9, FontStyle.Regular);
                SubHeadingFontBold = new Font("Arial", 9, FontStyle.Bold);
                SubTextFontSmall = new Font("Arial", 8, FontStyle.Regular);
                SubTextFontSmaller = new Font("Arial", 8, FontStyle.Regular);
                SubHeadingFontSmall = new Font("Arial", 10, FontStyle.Regular);
                drawBrush = new SolidBrush(Color.Black);
                // With X at 5, a right-aligned header line in this layout box ends at x=275.
                RecieptWidth = 270;
            }
            else
            {
                HeadingFont = new Font("Arial", 12, FontStyle.Bold);
                SubHeadingFont = new Font("Arial", 12, FontStyle.Regular);
                SubTextFont = new Font("Arial", 8, FontStyle.Regular);
                SubHeadingFontBold = new Font("Arial", 8, FontStyle.Bold);
                SubTextFontSmall = new Font("Arial", 8, FontStyle.Regular);
                SubTextFontSmaller = new Font("Arial", 7, FontStyle.Regular);
                SubHeadingFontSmall = new Font("Arial", 10, FontStyle.Regular);
                drawBrush = new SolidBrush(Color.Black);
                RecieptWidth = 280;
            }
            

            // Center, near and far formats place text inside each layout rectangle. The near
            // format is also passed to the point-based DrawString calls in the table loops.
            StringFormat MyFormat = new StringFormat();
            MyFormat.Alignment = StringAlignment.Center;

            StringFormat LeftFormat = new StringFormat();
            LeftFormat.Alignment = StringAlignment.Near;

            StringFormat RightFormat = new StringFormat();
            RightFormat.Alignment = StringAlignment.Far;

            String Seperator = "---------------------------------------------------------------------";

            Helpers.Globals.log4j.Log("PrintCardReciept", 333, true);

            // The store header is right-aligned. A Height of 0 in the layout rectangle leaves the
            // height unlimited in GDI+, so text is not clipped vertically.
            string THeader = _storeInfo.StoreName;
            ev.Graphics.DrawString(THeader, HeadingFont, drawBrush, new RectangleF(X, Y, RecieptWidth, Height), RightFormat);
            Y += ev.Graphics.MeasureString(THeader, HeadingFont).Height;

            THeader = _storeInfo.Address;
            ev.Graphics.DrawString(THeader, SubTextFont, drawBrush, new RectangleF(X, Y, RecieptWidth, Height), RightFormat);
            Y += ev.Graphics.MeasureString(THeader, SubTextFont).Height;

            THeader = _company.Id;
            ev.Graphics.DrawString(THeader, SubTextFont, drawBrush, new RectangleF(X, Y, RecieptWidth, Height), RightFormat);
            Y += ev.Graphics.MeasureString(THeader, SubTextFont).Height;

            Y += 30;

            // The date and time come from the local clock and the current culture's short formats
            // at the moment the page is drawn.
            THeader = "Dags: " + System.DateTime.Now.ToShortDateString() + "     Tími: " + System.DateTime.Now.ToShortTimeString();
            ev.Graphics.DrawString(THeader, SubTextFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), LeftFormat);
            Y += ev.Graphics.MeasureString(THeader, SubTextFont).Height;

            Y += 30;

            THeader = "HEIMILD";
            ev.Graphics.DrawString(THeader, HeadingFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
            Y += ev.Graphics.MeasureString(THeader, HeadingFont).Height;

            // Each payment field goes through ToString. A missing member throws from the binder,
            // and a null value throws on the call.
            THeader = _paymentResult.cardVerificationType.ToString();
            ev.Graphics.DrawString(THeader, HeadingFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
            Y += ev.Graphics.MeasureString(THeader, HeadingFont).Height;

            Y += 15;

            THeader = _paymentResult.totalAmount.ToString() + " " + _paymentResult.currency.ToString();
            ev.Graphics.DrawString(THeader, HeadingFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
            Y += ev.Graphics.MeasureString(THeader, HeadingFont).Height;

            Y += 15;

            ev.Graphics.DrawString(Seperator, SubTextFontSmall, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), LeftFormat);
            Y += ev.Graphics.MeasureString(Seperator, SubTextFontSmall).Height;

            //Trans types for loop

            DataTable dt = new DataTable();

            // The DataTable serves only as an ordered list of label/value pairs. Adding, removing
            // or reordering rows here changes the printed rows, and the ESC/POS table in
            // PrintCardReciept must match by hand.
            dt.Columns.Add("One");
            dt.Columns.Add("Two");

            DataRow Row = dt.NewRow();
            Row[0] = "Færsluhirðir";
            Row[1] = "SaltPay";

            dt.Rows.Add(Row);

            Row = dt.NewRow();
            Row[0] = _paymentResult.cardSchemeName.ToString();
            Row[1] = _paymentResult.cardMaskedNumber.ToString();

            dt.Rows.Add(Row);

            Row = dt.NewRow();
            Row[0] = "Heimild";
            Row[1] = _paymentResult.authCode.ToString();

            dt.Rows.Add(Row);

            for (int r = 0; r < dt.Rows.Count; r++)
                {
                THeader = dt.Rows[r][0].ToString();
                // The label is drawn at x=0 rather than X. The value is drawn with the far format
                // anchored at x=RecieptWidth, so its right edge lines up with the receipt width.
                ev.Graphics.DrawString(THeader, SubTextFontSmaller, Brushes.Black, 0, Y, LeftFormat);

                THeader = dt.Rows[r][1].ToString();
                ev.Graphics.DrawString(THeader, SubTextFontSmaller, Brushes.Black, RecieptWidth, Y, RightFormat);
                // Each row advances a fixed 15 units, whatever the font height. Three rows move Y
                // down by 45.
                Y += 15;
            }

            ev.Graphics.DrawString(Seperator, SubTextFontSmall, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), LeftFormat);
            Y += ev.Graphics.MeasureString(Seperator, SubTextFontSmall).Height;

            Y += 30;

            THeader = "Terminal transaction ID:";
            ev.Graphics.DrawString(THeader, SubTextFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), LeftFormat);
            Y += ev.Graphics.MeasureString(THeader, SubTextFont).Height;

            THeader = _paymentResult.terminalTransactionId.ToString();
            ev.Graphics.DrawString(THeader, SubTextFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
            Y += ev.Graphics.MeasureString(THeader, SubTextFont).Height;

            Y += 15;

            // Picks the copy label: the first literal when the flag is true, the second when it is
            // false. The ESC/POS path makes the same choice.
            if (_cardHolder)
            {
                THeader = "Eintak Korthafa";
                ev.Graphics.DrawString(THeader, SubHeadingFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
                Y += ev.Graphics.MeasureString(THeader, SubHeadingFont).Height;
            }
            else
            {
                THeader = "Eintak Söluaðila";
                ev.Graphics.DrawString(THeader, SubHeadingFont, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
                Y += ev.Graphics.MeasureString(THeader, SubHeadingFont).Height;
            }

            THeader = "EMV";
            ev.Graphics.DrawString(THeader, SubHeadingFontBold, Brushes.Black, new RectangleF(X, Y, RecieptWidth, Height), MyFormat);
            Y += ev.Graphics.MeasureString(THeader, SubHeadingFontBold).Height;

            Y += 15;

            DataTable dt2 = new DataTable();

            dt2.Columns.Add("One");
            dt2.Columns.Add("Two");

            DataRow x = dt2.NewRow();
            x[0] = "AID";
            // EMV values are read through nested string indexers on the payment result, so emvData
            // and each key must be present, or the lookup throws.
            x[1] = _paymentResult["emvData"]["aid"].ToString();
            dt2.Rows.Add(x);

            x = dt2.NewRow();
            x[0] = "ARC";
            x[1] = _paymentResult["emvData"]["arc"].ToString();
            dt2.Rows.Add(x);

            x = dt2.NewRow();
            x[0] = "IAD";
            x[1] = _paymentResult["emvData"]["iad"].ToString();
            dt2.Rows.Add(x);

            x = dt2.NewRow();
            x[0] = "TSI";
            x[1] = _paymentResult["emvData"]["tsi"].ToString();
            dt2.Rows.Add(x);

            x = dt2.NewRow();
            x[0] = "TVR";
            x[1] = _paymentResult["emvData"]["tvr"].ToString();
            dt2.Rows.Add(x);

            // Same two-column layout as the card table: five rows at 15 units each, 75 in all.
            for (int r = 0; r < dt2.Rows.Count; r++)
            {
                THeader = dt2.Rows[r][0].ToString();
                ev.Graphics.DrawString(THeader, SubTextFontSmaller, Brushes.Black, 0, Y, LeftFormat);

                THeader = dt2.Rows[r][1].ToString();
                ev.Graphics.DrawString(THeader, SubTextFontSmaller, Brushes.Black, RecieptWidth, Y, RightFormat);
                Y += 15;
            }

            // Everything is drawn on this one page. Content taller than the page is cut off rather
            // than carried to a second page.
            ev.HasMorePages = false;

        }

        /// <summary>
        /// ESC/POS route: every call adds text or mode commands to the Printer buffer, and nothing
        /// reaches the device until PrintDocument. Mode and alignment calls affect only text
        /// appended after them, so their order relative to each Append sets how each line looks.
        /// </summary>
        private void PrintCardReciept()
        {
            System.Text.EncodingProvider ppp;
            ppp = System.Text.CodePagesEncodingProvider.Instance;
            // Registering the code-pages provider makes legacy code-page encodings available,
            // which the ESC/POS output needs for non-ASCII characters such as those in the
            // Icelandic literals.
            Encoding.RegisterProvider(ppp);

            // InitializePrint comes first so the printer starts from its default state before any
            // mode is set.
            _printer.InitializePrint();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.DoubleWidth2();
            _printer.AlignRight();
            _printer.Append(_storeInfo.StoreName);
            _printer.BoldMode(PrinterModeState.On);
            _printer.CondensedMode(PrinterModeState.Off);
            _printer.Append(_storeInfo.Address);
            _printer.Append(_company.Id);
            _printer.NewLine();

            _printer.AlignLeft();
            _printer.Append("Dags: " + System.DateTime.Now.ToShortDateString() + "     Tími: " + System.DateTime.Now.ToShortTimeString());
            _printer.CondensedMode(PrinterModeState.On);

            // AUTHORISATION
            _printer.NewLines(3);
            _printer.AlignCenter();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("HEIMILD");
            _printer.Append(_paymentResult.cardVerificationType.ToString());
            _printer.NewLines(2);

            _printer.Append(_paymentResult.totalAmount.ToString() + " " + _paymentResult.currency.ToString());
            _printer.NewLines(3);

            // CARD TYPE
            _printer.BoldMode(PrinterModeState.On);
            _printer.Separator('-');
            _printer.NewLines(1);

            // Both tables are built with the same pattern. Columns are added in left-to-right
            // order, AddLine takes one value per column in that order, and AppendToPrinter writes
            // the rows into the printer buffer.
            PrinterTable dataTable = new PrinterTable(64);
            dataTable.AddColumn(new PrinterColumn("", 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
            dataTable.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true, ' ', false, false, ' '), true);

            _printer.CondensedMode(PrinterModeState.Off);
            dataTable.AddLine("Færsluhirðir", "SaltPay");
            dataTable.AddLine(_paymentResult.cardSchemeName.ToString(), _paymentResult.cardMaskedNumber.ToString());
            dataTable.AddLine("Heimild", _paymentResult.authCode.ToString());
            dataTable.AppendToPrinter(_printer);

            _printer.AlignLeft();
            _printer.Separator('-');
            _printer.NewLines(2);

            // REFERENCE
            _printer.CondensedMode(PrinterModeState.Off);
            // Left alignment is still in force for this label. The center alignment set next
            // applies only to the transaction ID.
            _printer.Append("Terminal transaction ID:");
            _printer.AlignCenter();

            _printer.Append(_paymentResult.terminalTransactionId.ToString());
            _printer.AlignLeft();
            _printer.NewLine();

            _printer.AlignCenter();
            _printer.CondensedMode(PrinterModeState.On);
            if (_cardHolder)
            {
                _printer.Append("Eintak Korthafa");
            }
            else
            {
                _printer.Append("Eintak Söluaðila");
            }
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("EMV");
            _printer.NewLines(2);

            _printer.AlignLeft();

            _printer.BoldMode(PrinterModeState.On);
            _printer.CondensedMode(PrinterModeState.Off);
            PrinterTable dataTable2 = new PrinterTable(64);
            dataTable2.AddColumn(new PrinterColumn("", 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
            dataTable2.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true, ' ', false, false, ' '), true);
            dataTable2.AddLine("AID", _paymentResult["emvData"]["aid"].ToString());
            dataTable2.AddLine("ARC", _paymentResult["emvData"]["arc"].ToString());
            dataTable2.AddLine("IAD", _paymentResult["emvData"]["iad"].ToString());
            dataTable2.AddLine("TSI", _paymentResult["emvData"]["tsi"].ToString());
            dataTable2.AddLine("TVR", _paymentResult["emvData"]["tvr"].ToString());
            dataTable2.AppendToPrinter(_printer);

            _printer.NewLines(2);
            // Sends the whole receipt, then clears the buffer. No cut command is added here, so a
            // later Cut call adds the cut to an empty buffer and sends only that.
            _printer.PrintDocument();
            _printer.Clear();

        }

    }
}
