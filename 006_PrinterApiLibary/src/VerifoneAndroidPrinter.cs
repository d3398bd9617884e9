/*
 * Builds one copy of a card payment receipt, either the cardholder or the merchant copy, and
 * prints it by one of two routes chosen from the default printer's name. When that name contains
 * "-OPOS-", Print goes through PrintCardReceipt to PrintThroughOPOS. That method buffers ESC/POS
 * output in the shared Printer through PrintHeader, PrintBody and PrintFooter, then feeds, cuts,
 * sends and clears it. Otherwise Print raises a PrintDocument whose PrintPage handler draws the
 * same fields with GDI+, stacking lines by moving a running vertical position. Both routes read
 * only the receipt, company and store data fixed in the constructor.
 */
using ESC_POS_USB_NET.Enums;
using ESC_POS_USB_NET.Printer;
using Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using Torlatec.ClientTools.DataModel;
using FenleZo;

namespace PrinterApiLibary
{
    /// <summary>
    /// Overrides Print and Cut from DocumentPrinter; every field is assigned once, when the
    /// instance is constructed, and only read afterwards.
    /// </summary>
    public class VerifoneAndroidPrinter : DocumentPrinter
    {
        /// <summary>
        /// Command buffer shared by Cut and the ESC/POS route; text and commands accumulate in it
        /// until PrintDocument sends them and Clear empties it.
        /// </summary>
        protected readonly Printer _printer;
        /// <summary>
        /// The single receipt copy chosen in the constructor; every printed transaction field comes
        /// from it.
        /// </summary>
        private readonly ReceiptData _receipt;
        private readonly CompanyClient _company;
        private readonly bool _cardHolder;
        /// <summary>
        /// Dynamic, so StoreName and Address are bound only at run time; a missing member throws
        /// when a receipt is drawn or printed, not here.
        /// </summary>
        private readonly dynamic _storeInfo;

        /// <summary>
        /// Read from the system default printer when the instance is created; field initializers
        /// run before the constructor body, so the check in the constructor already sees it. It
        /// also picks fonts and width in the GDI+ route.
        /// </summary>
        string printerName = DefaultPrinter.Name;

        /// <summary>
        /// True sends Print down the ESC/POS route, false down the GDI+ route.
        /// </summary>
        private bool OPOS_prentun = false;


        public VerifoneAndroidPrinter(Printer printer, IDictionary<ReceiptType, Receipt> receipts, CompanyClient company, bool cardHolder, dynamic storeInfo)
        {
            // Case-insensitive through ToUpper: a name such as "Receipt-opos-1" also sets the
            // flag.
            if (printerName.ToUpper().Contains("-OPOS-")) { OPOS_prentun = true; }
            _printer = printer;
            _company = company;
            _cardHolder = cardHolder;
            // cardHolder true selects the Cardholder entry, false the Merchant entry.
            receipts.TryGetValue(cardHolder ? ReceiptType.Cardholder : ReceiptType.Merchant, out var r);
            // The ! only silences the compiler's nullability warning and adds no runtime check.
            _receipt = r.Data!.Value;
            _storeInfo = storeInfo;
        }

        /// <summary>
        /// Each case appends a cut to the buffer, sends everything buffered so far and clears the
        /// buffer so the next job starts empty; any other PaperCutTypes value matches no case and
        /// sends nothing.
        /// </summary>
        public override void Cut(PaperCutTypes paperCut)
        {
            switch (paperCut)
            {
                case PaperCutTypes.Full:
                    _printer.FullPaperCut();
                    _printer.PrintDocument();
                    _printer.Clear();
                    break;
                case PaperCutTypes.Partial:
                    _printer.PartialPaperCut();
                    _printer.PrintDocument();
                    _printer.Clear();
                    break;
            }
        }

        /// <summary>
        /// Returns false only when the ESC/POS route throws out of the log call or
        /// PrintCardReceipt; exceptions on the GDI+ route are not caught here and reach the caller.
        /// </summary>
        public override bool Print()
        {
            if (OPOS_prentun)
            {
                try
                {
                    Globals.log4j.Log("Verifone Android printerName=" + printerName, 1, true);
                    // Header and body errors are caught and logged inside PrintThroughOPOS, so
                    // they do not make Print return false.
                    PrintCardReceipt();
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                PrintDocument printDocRecipt = new PrintDocument();
                printDocRecipt.PrintPage += new PrintPageEventHandler(PrintCardReceiptVerifoneAndroid);
                // Print raises PrintPage once; the handler never sets HasMorePages, so the receipt
                // is a single page.
                printDocRecipt.Print();
            }

            return true;
        }

        /// <summary>
        /// Draws the receipt top to bottom. Most lines go in a box starting at x 5 and the current
        /// yPos1, and yPos1 then grows by that string's measured height plus fixed gaps of 5 to 15
        /// units between sections.
        /// </summary>
        private void PrintCardReceiptVerifoneAndroid(object sender, PrintPageEventArgs ev)
        {
            float xPos1 = 5.0f;
            float yPos1 = 5.0f;
            float width = 0.0f;
            float height = 0.0f;
            Font fontB8;
            Font font8;
            Font font9;
            Font fontB9;
            Font fontB7;
            Font fontS7;
            SolidBrush brush;

            // Only these two exact, case-sensitive names get 9-point body fonts and a 270-unit
            // width; every other printer gets 8-point body fonts, a 7-point small font and 280
            // units.
            if (printerName == "EPSON TM-T88V Receipt" || printerName == "THERMAL Receipt Printer")
            {
                fontB8 = new Font("Arial", 8, FontStyle.Bold);
                font8 = new Font("Arial", 8, FontStyle.Regular);
                font9 = new Font("Arial", 9, FontStyle.Regular);
                fontB9 = new Font("Arial", 9, FontStyle.Bold);
                fontB7 = new Font("Arial", 8, FontStyle.Regular);
                fontS7 = new Font("Arial", 8, FontStyle.Regular);
                Font prentB = new Font("Arial", 10, FontStyle.Regular);
                brush = new SolidBrush(Color.Black);
                width = 270.0f;
            }
            else
            {
                fontB8 = new Font("Arial", 8, FontStyle.Bold);
                font8 = new Font("Arial", 8, FontStyle.Regular);
                font9 = new Font("Arial", 8, FontStyle.Regular);
                fontB9 = new Font("Arial", 8, FontStyle.Bold);
                fontB7 = new Font("Arial", 8, FontStyle.Regular);
                fontS7 = new Font("Arial", 7, FontStyle.Regular);
                Font prentB = new Font("Arial", 10, FontStyle.Regular);
                brush = new SolidBrush(Color.Black);
                width = 280.0f;

            }

            StringFormat sfCenter = new StringFormat();
            sfCenter.Alignment = StringAlignment.Center;

            StringFormat sfLeft = new StringFormat();
            sfLeft.Alignment = StringAlignment.Near;

            StringFormat sfRight = new StringFormat();
            sfRight.Alignment = StringAlignment.Far;

            // Dashed rule drawn left-aligned in the layout box; its length is fixed, not fitted to
            // width.
            string str = "---------------------------------------------------------------------";


            // Header lines are right-aligned against the box's right edge at x 5 + width.
            string strPrent = _storeInfo.StoreName;
            ev.Graphics.DrawString(strPrent, fontB8, brush, new RectangleF(xPos1, yPos1, width, height), sfRight);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontB8).Height;

            strPrent = _storeInfo.Address;
            ev.Graphics.DrawString(strPrent, font9, brush, new RectangleF(xPos1, yPos1, width, height), sfRight);
            yPos1 += ev.Graphics.MeasureString(strPrent, font9).Height;

            strPrent = _company.Id;
            ev.Graphics.DrawString(strPrent, font9, brush, new RectangleF(xPos1, yPos1, width, height), sfRight);
            yPos1 += ev.Graphics.MeasureString(strPrent, font9).Height;

            yPos1 += 10;

            // Date and time come from the local clock and the current culture at print time, not
            // from the receipt.
            strPrent = "Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString();
            ev.Graphics.DrawString(strPrent, font9, brush, new RectangleF(xPos1, yPos1, width, height), sfLeft);
            yPos1 += ev.Graphics.MeasureString(strPrent, font9).Height;

            yPos1 += 10;


            strPrent = "HEIMILD";
            ev.Graphics.DrawString(strPrent, fontB8, brush, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontB8).Height;


            strPrent = _receipt.CvmType.ToUpper();
            ev.Graphics.DrawString(strPrent, fontB8, brush, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontB8).Height;

            yPos1 += 10;
            // Drops the last three characters of TotalAmount: "1500.00" (7 characters) keeps the
            // first 4, so with currency "EUR" it prints "1500 EUR". A value shorter than three
            // characters makes Substring throw ArgumentOutOfRangeException.
            strPrent = _receipt.TotalAmount.Substring(0, _receipt.TotalAmount.Length - 3) + " " + _receipt.Currency;
            ev.Graphics.DrawString(strPrent, fontB8, brush, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontB8).Height;

            yPos1 += 5;

            ev.Graphics.DrawString(str, fontB7, brush, new RectangleF(xPos1, yPos1, width, height), sfLeft);
            yPos1 += ev.Graphics.MeasureString(str, fontB7).Height;


            // A null AuthCode prints as "000000"; the card brand serves as the label for the
            // masked card number.
            var pairs = new List<Pair<string, string>>
            {
                new Pair<string, string>("Færsluhirðir", _receipt.AcquirerName),
                new Pair<string, string>(_receipt.CardBrand, _receipt.MaskedPAN),
                new Pair<string, string>("Heimild", _receipt.AuthCode?.ToString() ?? "000000")
            };

            foreach (var kv in pairs)
            {
                // The label starts at x 0, and the value ends at x = width because Far alignment
                // at a point right-aligns the text to that point; rows are a fixed 15 units apart
                // rather than measured.
                ev.Graphics.DrawString(kv.Label, fontS7, brush, 0, yPos1, sfLeft);
                ev.Graphics.DrawString(kv.Value, fontS7, brush, width, yPos1, sfRight);

                yPos1 += 15;
            }


            ev.Graphics.DrawString(str, fontB7, brush, new RectangleF(xPos1, yPos1, width, height), sfLeft);
            yPos1 += ev.Graphics.MeasureString(str, fontB7).Height;



            yPos1 += 5;
            strPrent = "Terminal transaction ID:";
            ev.Graphics.DrawString(strPrent, font9, brush, new RectangleF(xPos1, yPos1, width, height), sfLeft);
            yPos1 += ev.Graphics.MeasureString(strPrent, font9).Height;

            // The reference number is centred in the small font under its left-aligned caption.
            strPrent = _receipt.RefNumber.ToString();
            ev.Graphics.DrawString(strPrent, fontS7, brush, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontS7).Height;


            yPos1 += 10;

            strPrent = _cardHolder ? "Eintak Korthafa" : "Eintak Söluaðila";
            ev.Graphics.DrawString(strPrent, font8, brush, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, font8).Height;

            yPos1 += 10;

            strPrent = "EMV";
            ev.Graphics.DrawString(strPrent, fontB9, Brushes.Black, new RectangleF(xPos1, yPos1, width, height), sfCenter);
            yPos1 += ev.Graphics.MeasureString(strPrent, fontB9).Height;

            yPos1 += 15;

            // The table holds four label/value rows in insertion order AID, ARC, TSI, TVR,
            // whatever the row variables are named; the loop below reads them back by column
            // index.
            var tableB = new DataTable();
            tableB.Columns.Add("One");
            tableB.Columns.Add("Two");

            var tableBRow1 = tableB.NewRow();
            tableBRow1[0] = "AID";
            tableBRow1[1] = _receipt.Aid;
            tableB.Rows.Add(tableBRow1);
            var tableBRow3 = tableB.NewRow();
            tableBRow3[0] = "ARC";
            tableBRow3[1] = _receipt.Arc;
            tableB.Rows.Add(tableBRow3);
            var tableBRow2 = tableB.NewRow();
            tableBRow2[0] = "TSI";
            tableBRow2[1] = _receipt.Tsi;
            tableB.Rows.Add(tableBRow2);
            var tableBRow4 = tableB.NewRow();
            tableBRow4[0] = "TVR";
            tableBRow4[1] = _receipt.Tvr;
            tableB.Rows.Add(tableBRow4);


            // Same two-column layout as the pairs above: label at x 0, value right-aligned to
            // width, 15 units per row.
            for (int i = 0; i < tableB.Rows.Count; i++)
            {
                strPrent = tableB.Rows[i][0].ToString();
                ev.Graphics.DrawString(strPrent, fontS7, Brushes.Black, 0, yPos1, sfLeft);
                strPrent = tableB.Rows[i][1].ToString();
                ev.Graphics.DrawString(strPrent, fontS7, Brushes.Black, width, yPos1, sfRight);
                yPos1 += 15;
            }

        }


        #region Prenta ESCPOS Android

        /// <summary>
        /// Print calls this only when OPOS_prentun is set, so from there the first branch is the
        /// one taken.
        /// </summary>
        private void PrintCardReceipt()
        {
            if (OPOS_prentun)
            {
                PrintThroughOPOS();
                return;
            }
            PrintThroughNonOPOS();

        }
        /// <summary>
        /// Order matters: InitializePrint comes first, then the chgCodepage bytes ahead of any
        /// receipt text. An exception in the header or body is logged and not rethrown, so whatever
        /// was already appended is still fed four lines, cut, sent and cleared.
        /// </summary>
        private void PrintThroughOPOS()
        {
            double totalDisc = 0;
            var table = new PrinterTable(55);

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding iso88591 = Encoding.GetEncoding(1252);


            _printer.InitializePrint();
            _printer.Append(chgCodepage());

            try
            {
                PrintHeader(table);
                // PrintBody always hands back 0 here, which is passed on to PrintFooter.
                PrintBody(table, out totalDisc);
                PrintFooter(totalDisc);

            }
            catch (Exception err)
            {
                Globals.log4j.Log(err.Message, 1, true);
            }

            _printer.NewLines(4);
            _printer.Append(fullCut());
            // Sending and then clearing leaves the shared buffer empty for the next Cut or Print.
            _printer.PrintDocument();
            _printer.Clear();
        }



        private void PrintThroughNonOPOS()
        {
        }
        /// <summary>
        /// Writes the right-aligned store block, the left-aligned date line and the centred title
        /// and amount; PrintBody sets condensed mode off first rather than relying on the state
        /// left here.
        /// </summary>
        private void PrintHeader(PrinterTable table)
        {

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

            _printer.Append("Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString());
            _printer.CondensedMode(PrinterModeState.On);

            _printer.NewLines(3);

            _printer.AlignCenter();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("HEIMILD");
            _printer.NewLines(2);
            // Keeps only the text before the first dash, upper-cased: "Sale-Contactless" gives
            // "SALE", and a value with no dash is kept whole. Unlike the GDI+ route, the amount
            // below is printed untrimmed.
            _printer.Append(_receipt.TransactionType.Split('-')[0].ToUpper());
            _printer.Append(_receipt.TotalAmount + " " + _receipt.Currency);
            _printer.NewLines(3);


            _printer.BoldMode(PrinterModeState.On);
            _printer.Append("----------------------------------------");
            _printer.NewLines(1);
        }
        private void PrintBody(PrinterTable table, out double totalDisc)
        {
            // An out parameter must be assigned before the method returns; it is set to 0 here and
            // never changed.
            totalDisc = 0;


            // Two columns of widths 27 and 23 (50 in all) in a 55-wide table: labels in the first,
            // values in the last.
            var tableMini = new PrinterTable(55);
            tableMini.AddColumn(new PrinterColumn(string.Empty, 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
            tableMini.AddColumn(new PrinterColumn(string.Empty, 23, ' ', 7, 0, true, ' ', false, false, ' '), true);

            _printer.CondensedMode(PrinterModeState.Off);

            tableMini.AddLine(new[] { "Færsluhirðir", _receipt.AcquirerName });
            // A null AuthCode prints as "000000", as in the GDI+ route; this route has no card
            // brand or masked number row.
            tableMini.AddLine(new[] { "Heimild", _receipt.AuthCode?.ToString() ?? "000000" });

            tableMini.AppendToPrinter(_printer);

           _printer.AlignLeft();
           _printer.Append("----------------------------------------------------");

            _printer.NewLines(2);


            _printer.CondensedMode(PrinterModeState.Off);
            // The caption is left-aligned, then alignment switches to centre for the reference
            // number and back to left.
            _printer.Append( "Terminal transaction ID:");
            _printer.AlignCenter();
            _printer.Append(_receipt.RefNumber.ToString());
            _printer.AlignLeft();
            _printer.NewLine();


            _printer.AlignCenter();
            _printer.CondensedMode(PrinterModeState.On);
            _printer.Append(_cardHolder ? "Eintak Korthafa" : "Eintak Söluaðila");
            _printer.BoldMode(PrinterModeState.Off);

            _printer.Append("EMV");

            _printer.NewLines(2);
            _printer.AlignLeft();

            _printer.BoldMode(PrinterModeState.On);
            _printer.CondensedMode(PrinterModeState.Off);

            // Widths 15 and 35 give the long EMV values more room than their short labels.
            var tableMini2 = new PrinterTable(55);
            tableMini2.AddColumn(new PrinterColumn(string.Empty, 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
            tableMini2.AddColumn(new PrinterColumn(string.Empty, 35, ' ', 7, 0, true, ' ', false, false, ' '), true);
            tableMini2.AddLine(new[] { "AID", _receipt.Aid });
            tableMini2.AddLine(new[] { "ARC", _receipt.Arc });
            tableMini2.AddLine(new[] { "TSI", _receipt.Tsi });
            tableMini2.AddLine(new[] { "TVR", _receipt.Tvr });


            tableMini2.AppendToPrinter(_printer);
        }
        private void PrintFooter(double totalDisc)
        {
        }
        /// <summary>
        /// Returns a new three-byte array on each call; PrintThroughOPOS appends it right after
        /// InitializePrint.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte esc = 0x1B, code = 0x74, value = 0x10;
            return new List<byte>() { esc, code, value }.ToArray();
        }
        /// <summary>
        /// Two-byte command appended after the four feed lines in PrintThroughOPOS; Cut uses the
        /// library's FullPaperCut and PartialPaperCut instead.
        /// </summary>
        protected byte[] fullCut()
        {
            byte esc = 0x1B, code = 0x6D;
            return new List<byte>() { esc, code }.ToArray();
        }


        #endregion

    }

    /// <summary>A label and its value: one row of the receipt's two-column table.</summary>
    public record Pair<TLabel, TValue>(TLabel Label, TValue Value);
}
