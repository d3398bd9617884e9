/*
 * Prints a sales receipt for one invoice, its lines and its payment records, and picks a layout
 * from the printer name captured when the object is built. Print either writes the receipt through
 * the ESC/POS printer object, when that name contains -OPOS-, or starts a System.Drawing print job
 * whose page handler, PrintInvoiceAll, draws the whole receipt with GDI+. The ESC/POS layouts fill
 * _printer's buffer with mode calls and PrinterTable objects, then send it with PrintDocument
 * followed by Clear. PrintThroughOPOS splits that work into Haus, Bukur and Hali, which must run
 * in that order because they share one table and a discount total. Every layout prints the same
 * sections: store header, invoice details, item lines, VAT and totals, payment breakdown and
 * footer.
 */
using ESC_POS_USB_NET.Enums;
using ESC_POS_USB_NET.Printer;
using Helpers;
using Torlatec.ClientTools.DataModel;
using Zen.Barcode;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Collections;
using System.Drawing.Printing;
using System.Drawing;
using XpressErrorLogger;



namespace PrinterApiLibary
{
    /// <summary>
    /// Extends InvoicePrinter by passing invoice and lines to the base constructor and overriding
    /// Print and Cut; the base class's invoice and lines are read back through _invoice and _lines.
    /// </summary>
    public class EpsonInvoicePrinter : InvoicePrinter
    {
        #region Constructors
        /// <summary>
        /// The ESC/POS target for Cut and for every ESC/POS layout. PrintInvoiceAll never touches
        /// it, because it draws through the Graphics object the print event hands it.
        /// </summary>
        protected readonly Printer _printer;
        /// <summary>
        /// Read by every layout's payment breakdown. Each record's PaymentType string picks the
        /// printed label, and a type that no switch lists adds no row.
        /// </summary>
        private IEnumerable<ElvelixTransaction> _paymentRecords;
        /// <summary>
        /// Printed as a Kennitala line in every layout. The default empty string prints an empty
        /// string in that line's place instead.
        /// </summary>
        private string _kt;
        /// <summary>
        /// Dynamic, so StoreName and Address are bound at run time. Every layout reads both, so a
        /// caller must pass an object that has them, because reading a member of the null default
        /// fails at run time.
        /// </summary>
        private dynamic _storeInfo;
        /// <summary>
        /// Reset to false at the start of every Print call and set to true only when the name
        /// contains -OPOS-. PrintInvoice reads it to choose PrintThroughOPOS over its inline
        /// layout, so a direct call sees whatever the last Print call left, which is false before
        /// any call.
        /// </summary>
        private bool OPOS_prentun;
        /// <summary>
        /// Read-only views of the base class's invoice and lines members, so every layout reads the
        /// same objects that were passed to the base constructor.
        /// </summary>
        protected DebtorInvoiceClient _invoice => invoice;
        protected IEnumerable<DebtorInvoiceLines> _lines => lines;
        /// <summary>
        /// Read once, when the object is built, from DefaultPrinter, so it holds the
        /// default printer's name at that moment. Every branch below chooses its layout by
        /// comparing against this exact string.
        /// </summary>
        private string coolPrinter = DefaultPrinter.Name;

        /// <summary>
        /// Only stores its arguments; nothing is printed until Print or PrintInvoice runs. Leaving
        /// kt empty prints an empty string in place of the Kennitala line, but storeInfo must be
        /// given an object for any layout to work.
        /// </summary>
        public EpsonInvoicePrinter(DebtorInvoiceClient invoice, IEnumerable<DebtorInvoiceLines> lines, IEnumerable<ElvelixTransaction> paymentRecords,
            Printer printer, string kt = "", dynamic storeInfo = null) : base(invoice, lines)
        {
            _printer = printer;
            _paymentRecords = paymentRecords;
            _kt = kt;
            _storeInfo = storeInfo;
        }

        #endregion

        #region Public API

        /// <summary>
        /// Returns false only when the -OPOS- path throws. The drawing path has no catch, so an
        /// exception there leaves the method instead of turning into false, and any other outcome
        /// returns true.
        /// </summary>
        public override bool Print()
        {
            OPOS_prentun = false;

            // Upper-casing first makes the test case-insensitive, so -opos- or -Opos- anywhere in
            // the name also selects the ESC/POS path.
            if (coolPrinter.ToUpper().Contains("-OPOS-"))
            {
                try
                {
                    Globals.log4j.Log("coolPrinter=" + coolPrinter, 1, true);
                    OPOS_prentun = true;
                    // PrintInvoice first compares coolPrinter with the exact EPSON name. Because
                    // OPOS_prentun was just set, any name that fails that comparison goes on to
                    // PrintThroughOPOS.
                    PrintInvoice();
                }
                catch
                {
                    // Exceptions that escape PrintInvoice are not logged here; the method only
                    // reports false.
                    return false;
                }

            }
            else
            {
                // A new PrintDocument uses its own default settings, which target the default
                // printer. Print raises PrintPage, and PrintInvoiceAll draws the receipt into that
                // page's Graphics.
                PrintDocument document = new PrintDocument();
                PrinterSettings s = new PrinterSettings();
                    
                // Subscribed before Print is called. PrintInvoiceAll sets HasMorePages to false on
                // every call, so the event is raised for one page only.
                document.PrintPage += PrintInvoiceAll; ;
                document.Print();
             }

            return true;
        }

        /// <summary>
        /// Adds the chosen cut to _printer's buffer, then sends and empties the buffer in the same
        /// order the layouts use, so any text still buffered goes out ahead of the cut. A
        /// PaperCutTypes value other than Full or Partial matches no case and leaves the buffer
        /// untouched.
        /// </summary>
        public override void Cut(PaperCutTypes paperCut)
        {
            switch (paperCut)
            {
                case PaperCutTypes.Full:
                    _printer.FullPaperCut();
                    _printer.PrintDocument();
                    _printer.Clear();
                    return;

                case PaperCutTypes.Partial:
                    _printer.PartialPaperCut();
                    _printer.PrintDocument();
                    _printer.Clear();
                    return;
            }
        }

        /// <summary>
        /// Draws the whole receipt on one page with GDI+. A running yPos grows by each block's
        /// height, so moving or removing a block shifts everything below it. The two thermal
        /// printer names get a 9-point body font and a 270-wide layout box, and every other printer
        /// gets 8 points and 280. Item, total and payment rows are first collected into DataTables
        /// and then drawn row by row at fixed x positions.
        /// </summary>
        private void PrintInvoiceAll(object sender, PrintPageEventArgs ev)
        {

            // Despite its name, linesPerPage becomes the width of every layout rectangle below, in
            // the Graphics object's units. topMargin stays zero and is used as those rectangles'
            // height.
            float linesPerPage = 0;
            float yPos = 5;
            float xPos = 5;
            float topMargin = 0;
            Font printFontBold, printFont, smallPrint, largePrint, printFontBig;
            SolidBrush printBrush;

            // An exact, case-sensitive comparison. The payment amounts further down repeat the
            // same test to move their x position.
            if ((coolPrinter== "EPSON TM-T88V Receipt") || (coolPrinter == "THERMAL Receipt Printer"))
            {
                printFontBold = new Font("Arial", 12, FontStyle.Bold);
                printFont = new Font("Arial", 9, FontStyle.Regular);
                smallPrint = new Font("Arial", 8, FontStyle.Regular);
                // largePrint is used only for product names in the item rows, so it is the font
                // that changes the product column's size: 8 points here and 7 for other printers.
                largePrint = new Font("Arial", 8, FontStyle.Regular);
                printFontBig = new Font("Arial", 10, FontStyle.Regular);
                printBrush = new SolidBrush(Color.Black);
                linesPerPage = 270f;
            }
            else
            {
                printFontBold = new Font("Arial", 12, FontStyle.Bold);
                printFont = new Font("Arial", 8, FontStyle.Regular);
                smallPrint = new Font("Arial", 8, FontStyle.Regular);
                largePrint = new Font("Arial", 7, FontStyle.Regular);
                printFontBig = new Font("Arial", 10, FontStyle.Regular);
                printBrush = new SolidBrush(Color.Black);
                linesPerPage = 280f;

            }

            // With a point origin, Far alignment puts the right end of the text at the given x.
            // The totals, payment heading and payment rows all depend on this.
            StringFormat rightAlign = new StringFormat();
            rightAlign.Alignment = StringAlignment.Far;

            StringFormat leftAlign = new StringFormat();
            leftAlign.Alignment = StringAlignment.Near;

            StringFormat CenterAlign = new StringFormat();
            CenterAlign.Alignment = StringAlignment.Center;

            // Splits the employee key name into at most three words and drops empty parts. Only
            // the first word is printed, and a null EmployeeRef gives null through the
            // null-conditional, which becomes an empty name below.
            string[] employeeArr = _invoice.EmployeeRef?.KeyName.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string printStoreName = _storeInfo.StoreName;
            string printAddress = _storeInfo.Address;
            string printCompanyId = _invoice.CompanyRef.Id;
            string printvskNumber = _invoice.CompanyRef.VatNumber;
            string printDate = _invoice.Date.ToShortDateString();
            // The date comes from the invoice but the time comes from the clock when the page is
            // drawn, so a reprint shows the invoice's date with the current time.
            string printTime = DateTime.Now.ToShortTimeString();
            string printType = _invoice.InvoiceNum;
            string printEmployee = employeeArr == null ? "" : employeeArr[0];
            string printAccountName = _invoice.Account;
            string printAccountKt = _kt;
            string printBalance = _invoice.TotalAmount.ToString();
            // The same dash string separates every block and is always drawn in smallPrint,
            // left-aligned in the layout box.
            string strSeparator = "---------------------------------------------------------------------";
            double totalDisc = 0;

            // Header
            string printToPaper = printStoreName;

            // Each header line is right-aligned in a box that starts at xPos with the layout
            // width, and yPos then advances by that line's measured height in its own font.
            ev.Graphics.DrawString(printToPaper, printFontBold, printBrush, new RectangleF(xPos, yPos, linesPerPage, topMargin), rightAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFontBold).Height;
            
                printToPaper = printAddress;
                ev.Graphics.DrawString(printToPaper, printFont, printBrush, new RectangleF(xPos, yPos, linesPerPage, topMargin), rightAlign);
                yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            printToPaper = "Kt: " + printCompanyId;
            ev.Graphics.DrawString(printToPaper, printFont, printBrush, new RectangleF(xPos, yPos, linesPerPage, topMargin), rightAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            printToPaper = "Vsk Númer: " + printvskNumber;
            ev.Graphics.DrawString(printToPaper, printFont, printBrush, new RectangleF(xPos, yPos, linesPerPage, topMargin), rightAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            // A fixed 50-unit gap between the store header and the invoice details.
            yPos = yPos + 50; 

            printToPaper = "Dags: " + printDate + "     Tími: " + printTime;
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            printToPaper = "Reikningur: " + printType;
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            printToPaper = "Afgreiðslumaður: " + printEmployee;
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            // When Account equals the ten-zero literal an empty string is drawn, and yPos still
            // advances by the measured height of that empty string instead of skipping the line.
            printToPaper = printAccountName == "0000000000" ? "" : "Viðskiptavinur: " + printAccountName;
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            printToPaper = printAccountKt == "" ? "" : "Kennitala: " + printAccountKt;
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFont).Height;

            ev.Graphics.DrawString(strSeparator, smallPrint, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(strSeparator, smallPrint).Height;

            // All column headings share one y. Each heading after Magn starts at a fixed offset
            // plus its own measured width, so a longer heading starts further right. Example: a
            // heading 30 wide at offset 70 starts at 100.
            ev.Graphics.DrawString("Magn",    printFont, Brushes.Black, 0, yPos, leftAlign);
                printToPaper = "Vara";
            SizeF t1 = ev.Graphics.MeasureString(printToPaper, printFont);
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 15 + t1.Width, yPos, leftAlign);

            printToPaper = "Söluverð";
            SizeF t2 = ev.Graphics.MeasureString(printToPaper, printFont);
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 70 + t2.Width, yPos, leftAlign);


            printToPaper = "Afsláttur";
            SizeF t3 = ev.Graphics.MeasureString(printToPaper, printFont);
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 125 + t3.Width, yPos, leftAlign);

            printToPaper = "Samtala";
            SizeF t4 = ev.Graphics.MeasureString(printToPaper, printFont);
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 180 + t4.Width, yPos, leftAlign);
            // The heading row is not measured for height; a fixed 20 units moves down to the
            // separator.
            yPos= yPos + 20;



            ev.Graphics.DrawString(strSeparator, smallPrint, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(strSeparator, smallPrint).Height;

            // Columns added by name alone have the string type, so every value is stored as text
            // and read back with ToString when drawn.
            DataTable table = new DataTable();
            table.Columns.Add("Qty");
            table.Columns.Add("Product");
            table.Columns.Add("Price");
            table.Columns.Add("Discount");
            table.Columns.Add("Total");

            DataRow row = table.NewRow();

            // Lines with a null InvItem are skipped completely, so they add neither a row nor
            // anything to the discount total.
            foreach (DebtorInvoiceLines line in _lines)
            {
                if (line.InvItem!=null)
                {
                    string disc = "";
                    if (line.DiscountPct != null)
                    {
                        disc = disc + line.DiscountPct.ToString() + "%";
                        // Adds list price times absolute quantity, minus the absolute line total,
                        // so a return with negative quantity and total still adds a positive
                        // amount. Example: price 500, qty -3, total -1200 adds 1500 - 1200 = 300.
                        totalDisc = totalDisc + ((line.InvoicePrice * Math.Abs(line.Qty)) - Math.Abs(line.InvoiceTotal));
                    }

                    // double.Parse uses the current culture. When the parsed quantity is whole,
                    // only the text before the first comma is kept: under a comma-decimal culture
                    // 3,00 parses as 3 and prints as 3, while 1,50 prints unchanged. Text that
                    // does not parse throws and stops the drawing.
                    string printQty = double.Parse(line.FormattedInvoiceQty) % 1 == 0 ? line.FormattedInvoiceQty.Split(',')[0] : line.FormattedInvoiceQty;
                    
                    int? itemStrLen = line.ItemName?.Length;
                    string printProduct = "";
                    // Names longer than 15 characters are cut to their first 15. A null name makes
                    // the lifted comparison false, so the null is passed through unchanged.
                    if (itemStrLen > 15)
                        printProduct = line.ItemName?.Substring(0, 15);
                    else
                        printProduct = line.ItemName;

                    row = table.NewRow();
                    row[0] = printQty;

                    if (line.Variant == null)
                        row[1] = printProduct;
                    else
                        row[1] = printProduct + "\n(" + line.Variant + ")";

                    row[2] = line.InvoicePrice.ToString();
                    row[3] = disc;
                    row[4] = line.InvoiceTotal.ToString(); ;
                    table.Rows.Add(row);

                    row = table.NewRow();

                }
            }

            // Rows are drawn at fixed x positions of 0, 25, 135 and 225, with the discount text
            // placed relative to its own width.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                SizeF item = ev.Graphics.MeasureString(table.Rows[i][0].ToString(), printFont);
                SizeF item1 = ev.Graphics.MeasureString(table.Rows[i][1].ToString(), printFont);
                SizeF item2 = ev.Graphics.MeasureString(table.Rows[i][2].ToString(), printFont);
                SizeF item3 = ev.Graphics.MeasureString(table.Rows[i][3].ToString(), printFont);
                SizeF item4 = ev.Graphics.MeasureString(table.Rows[i][4].ToString(), printFont);

                printToPaper = table.Rows[i][0].ToString();
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 0, yPos, leftAlign);

                printToPaper = table.Rows[i][1].ToString();
                // Product names use largePrint, the one font that differs between the two font
                // sets.
                ev.Graphics.DrawString(printToPaper, largePrint, Brushes.Black, 25, yPos, leftAlign);

                printToPaper = table.Rows[i][2].ToString();
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 135, yPos, leftAlign);

                printToPaper = table.Rows[i][3].ToString();
                // The discount starts at 150 plus the width of its own text, so an entry 20 wide
                // is drawn from 170.
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 150 + item3.Width, yPos, leftAlign);

                printToPaper = table.Rows[i][4].ToString();
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 225, yPos, leftAlign);

                // Every item row advances a fixed 30 units, which leaves room for a variant's
                // second line.
                yPos = yPos + 30;
            }

            ev.Graphics.DrawString(strSeparator, smallPrint, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(strSeparator, smallPrint).Height;

            DataTable table1 = new DataTable();
            table1.Columns.Add("Text");
            table1.Columns.Add("Number");

            // Pairs each of the invoice's three VAT rates with its total. The pairs are ordered by
            // rate, highest first, and kept only where the total is positive: for (24, 500), (11,
            // 0), (0, 0) only one row, VSK 24% with 500, is added.
            var myList = new List<(double, double)>()
            {
                           (_invoice.VatPct,_invoice.VatTotal),
                           (_invoice.VatPct2,_invoice.VatTotal2),
                           (_invoice.VatPct3,_invoice.VatTotal3)
            };

            var x = myList.OrderByDescending(o => o.Item1);
            var vat = x.Where(o => o.Item2 > 0).ToList();

            foreach (var v in vat)
            {
                (double, double) f = v;
                row = table1.NewRow();
                // N0 formats the rate with no decimals in the current culture, so a rate of 24.0
                // prints as VSK 24%.
                row[0] = $"VSK {f.Item1:N0}%";
                row[1] = f.Item2.ToString();
                table1.Rows.Add(row);

            }

            // When no total is positive, a single VSK row with 0 keeps the VAT block from being
            // empty.
            if (vat.Any() == false)
            {
                row = table1.NewRow();
                row[0] = "VSK ";
                row[1] = 0.ToString();
                table1.Rows.Add(row);
            }

            // The ESC/POS layouts print the absolute value of any nonzero sum. This layout prints
            // the discount only when the sum is positive, so a negative sum adds no row.
            if (totalDisc > 0)
            {
                row = table1.NewRow();
                row[0] = "Heildar afsláttur:";
                row[1] = totalDisc;
                table1.Rows.Add(row);
            }

            row = table1.NewRow();
            row[0] = "Til greiðslu:";
            // printBalance is TotalAmount turned into text once at the top of the method, so the
            // amount due is always the last row of this block.
            row[1] = printBalance;
            table1.Rows.Add(row);


            for (int i = 0; i < table1.Rows.Count; i++)
            {
                SizeF item = ev.Graphics.MeasureString(table1.Rows[i][0].ToString(), printFont);
                SizeF item3 = ev.Graphics.MeasureString(table1.Rows[i][1].ToString(), printFont);

                printToPaper = table1.Rows[i][0].ToString();
                // Labels end at x 190. Each amount ends at 230 plus its own width, so it starts at
                // 230. Example: an amount 40 wide is drawn ending at 270 and spans 230 to 270.
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 190, yPos, rightAlign);

                printToPaper = table1.Rows[i][1].ToString();
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 230 + item3.Width, yPos, rightAlign);

                yPos = yPos + 20;
            }

            ev.Graphics.DrawString(strSeparator, smallPrint, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(strSeparator, smallPrint).Height;

            DataTable table3 = new DataTable();
            table3.Columns.Add("Text");
            table3.Columns.Add("Number");

            row = table3.NewRow();

            // Sundurliðang greiðslu
            foreach (var record in _paymentRecords)
            {
                // Amount is converted to decimal and formatted with N0, so it prints with the
                // culture's group separators and no decimals. The ESC/POS layouts print
                // record.Amount.ToString() instead.
                decimal amount = (decimal)record.Amount;
                string money = String.Format("{0:N0}", amount);

                switch (record.PaymentType)
                {
                    case "Cash":

                        // Cash in any currency other than ISK shows the record's own currency code
                        // after the amount; ISK cash gets the literal ISK suffix.
                        if (record.Currencies != "ISK")
                        {
                            row = table3.NewRow();
                            row[0] = "Peningur:";
                            row[1] = money + " " + record.Currencies;
                            table3.Rows.Add(row);
                        }
                        else
                        {
                            row = table3.NewRow();
                            row[0] = "Peningur:";
                            row[1] = money + " ISK";
                            table3.Rows.Add(row);
                        }

                        break;

                    case "Pei":
                        row = table3.NewRow();
                        row[0] = "Pei:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Gift2Wallet":
                        row = table3.NewRow();
                        row[0] = "Gift 2 Wallet:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Millifaera":
                    case "MillifaeraErlend":
                        row = table3.NewRow();
                        row[0] = "Millifærsla:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Kortalan":
                        row = table3.NewRow();
                        row[0] = "Kortalán:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Account":
                    case "Billing":
                        row = table3.NewRow();
                        row[0] = "Í Reikning:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Talvono":
                        row = table3.NewRow();
                        row[0] = "Netgíró:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    // DebitCard and CreditCard both print Kortagreiðsla, and any PaymentType not
                    // listed in this switch adds no row.
                    case "DebitCard":
                        row = table3.NewRow();
                        row[0] = "Kortagreiðsla:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "CreditCard":
                        row = table3.NewRow();
                        row[0] = "Kortagreiðsla:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "CreditNote":
                        row = table3.NewRow();
                        row[0] = "Inneignarnóta:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "GiftCard":
                        row = table3.NewRow();
                        row[0] = "Gjafakort:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                    case "Remainder":
                        row = table3.NewRow();
                        row[0] = "Tilbaka:";
                        row[1] = money;
                        table3.Rows.Add(row);
                        break;
                }
            }

            // The heading is right-aligned at 135 plus its own width, so it starts at 135.
            printToPaper = "Sundurliðun greiðslu:";
            SizeF i3 = ev.Graphics.MeasureString(printToPaper, printFont);
            ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 135 + i3.Width, yPos, rightAlign);
            yPos = yPos + 20;

            for (int i = 0; i < table3.Rows.Count; i++)
            {
                SizeF item = ev.Graphics.MeasureString(table3.Rows[i][0].ToString(), printFont);
                SizeF item3 = ev.Graphics.MeasureString(table3.Rows[i][1].ToString(), printFont);

                printToPaper = table3.Rows[i][0].ToString();
                ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 190, yPos, rightAlign);

                // Amounts are right-aligned at 205 for the thermal names or 215 for others, plus
                // their own width, so they start at 205 or 215, while labels end at 190.
                printToPaper = table3.Rows[i][1].ToString();

                // spessa útaf auka staf
                if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
                    ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 205 + item3.Width, yPos, rightAlign);
                else
                    ev.Graphics.DrawString(printToPaper, printFont, Brushes.Black, 215 + item3.Width, yPos, rightAlign);

                yPos = yPos + 20;
            }

            ev.Graphics.DrawString(strSeparator, smallPrint, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), leftAlign);
            yPos = yPos + ev.Graphics.MeasureString(strSeparator, smallPrint).Height;

            // Bottom
            if (_invoice.CompanyRef.CompanyId == 49730 || _invoice.CompanyRef.CompanyId==58770)  // en(58770)-is(49730)
            {
                // For these two company ids the store name, compared exactly after run-time
                // binding on the dynamic object, chooses between two thank-you lines, each
                // followed by a web address.
                if (_storeInfo.StoreName == "Store One")
                {
                    printToPaper = "Þökkum viðskiptin";
                    ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                    yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFontBig).Height;

                    printToPaper = "www.storeone.example";
                    ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                    yPos = yPos + 30;
                }
                else
                {
                    printToPaper = "Thank you";
                    ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                    yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFontBig).Height;

                    printToPaper = "www.storetwo.example";
                    ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                    yPos = yPos + 30;
                }
            } 
            else
            {
                // Any other company gets the same two footer lines that the ESC/POS layouts print.
                printToPaper = "Geymið kassakvittun";
                ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFontBig).Height;

                printToPaper = "Þökkum viðskiptin";
                ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
                yPos = yPos + 30;
            }
            // After the footer's own 30-unit step, another 30 units and a line of spaces are
            // added, which leaves blank paper below the footer.
            yPos = yPos + 30;
            printToPaper = "       ";
            ev.Graphics.DrawString(printToPaper, printFontBig, Brushes.Black, new RectangleF(xPos, yPos, linesPerPage, topMargin), CenterAlign);
            yPos = yPos + ev.Graphics.MeasureString(printToPaper, printFontBig).Height;


            // Only one page is ever requested; anything drawn below the printable area is not
            // carried onto a second page.
            ev.HasMorePages = false;
        }


        /// <summary>
        /// Builds the receipt as ESC/POS commands in _printer's buffer. The exact EPSON name gets
        /// its own inline layout. Any other name goes to PrintThroughOPOS when OPOS_prentun is set,
        /// and otherwise to a second inline layout that differs from the EPSON one in its
        /// PrinterColumn arguments and its use of Separator instead of dash strings. Each inline
        /// layout ends by sending the buffer with PrintDocument and emptying it with Clear.
        /// </summary>
        protected void PrintInvoice()
        {
            if (coolPrinter == "EPSON TM-T88V Receipt")
            {
                Console.WriteLine(coolPrinter);
                double totalDisc = 0;

                // Registers the code-page encodings that .NET Core does not provide by default.
                // Every ESC/POS layout does this before appending any text.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _printer.InitializePrint();
                // Bold is set only around the store name. No width reset comes before NormalWidth
                // at the item table, so the address and invoice details are appended under
                // whatever DoubleWidth2 set.
                _printer.BoldMode(PrinterModeState.On);
                _printer.DoubleWidth2();
                _printer.AlignRight();
                _printer.Append(_storeInfo.StoreName);
                _printer.BoldMode(PrinterModeState.Off);
                _printer.CondensedMode(PrinterModeState.On);
                _printer.Append(_storeInfo.Address);
                _printer.Append("Kt: " + _invoice.CompanyRef.Id);
                _printer.Append("Vsk Númer: " + _invoice.CompanyRef.VatNumber);
                // Three line feeds plus three empty appends separate the store header from the
                // invoice details.
                _printer.NewLines(3);

                _printer.Append("");
                _printer.Append("");
                _printer.Append("");

                _printer.AlignLeft();
                _printer.Append("Dags: " + _invoice.Date.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString());
                _printer.Append("Reikningur " + _invoice.InvoiceNum);
                // This layout prints _invoice.Employee as it is, whereas the drawn layout prints
                // only the first word of EmployeeRef's key name.
                _printer.Append("Afgreiðslumaður: " + _invoice.Employee);
                _printer.Append(
                       _invoice.Account == "0000000000"
                          ? ""
                          : "Viðskiptavinur: "
                            + _invoice.Account
                );

                _printer.Append(
                  _kt == ""
                     ? ""
                     : "Kennitala: "
                       + _kt
              );

                _printer.NewLine();
                _printer.Append("--------------------------------------------------------");
                _printer.NewLine();


                _printer.NormalWidth();
                _printer.CondensedMode(PrinterModeState.On);
                // The item table is built in full, columns first and then one line per invoice
                // line, and it is written into the buffer only by AppendToPrinter after the loop.
                var table = new PrinterTable(64);
                table.AddColumn(new PrinterColumn("Magn", 4, ' ', 0, 6, false, ' ', false, false, ' '));
                table.AddColumn(new PrinterColumn("Vara", 20, ' ', 2, 0, false, ' ', false, false, ' '));
                table.AddColumn(new PrinterColumn("Söluverð", 12, ' ', 2, 0, false, ' ', false, false, ' '));
                table.AddColumn(new PrinterColumn("Afsláttur", 12, ' ', 2, 0, false, ' ', false, false, ' '));
                table.AddColumn(new PrinterColumn("Samtala", 8, ' ', 0, 0, false, ' ', false, false, ' '), true);


                string disc = "";
                foreach (var line in _lines)
                {
                    // disc is cleared for each line, so a discount percentage shows only on lines
                    // that carry one.
                    disc = "";

                    if (line.DiscountPct != null)
                    {
                        disc = disc + line.DiscountPct.ToString() + "%";
                        // This path adds list price times absolute quantity minus the absolute
                        // line total. The absolute value is also taken on the sum later. Example:
                        // price 1000, qty 2, total 1800 adds 200 and prints 200.
                        totalDisc = totalDisc + ((line.InvoicePrice * Math.Abs(line.Qty)) - Math.Abs(line.InvoiceTotal));
                    }
                    // Unlike the drawn layout, every invoice line is printed here, with or without
                    // an InvItem, using the full ItemName and the formatted quantity exactly as
                    // given.
                    table.AddLine(new string[]
                    {
                        line.FormattedInvoiceQty,
                        line.ItemName,
                        line.InvoicePrice.ToString(),
                        disc,
                        line.InvoiceTotal.ToString()
                    });
                }

                table.AppendToPrinter(_printer);
                _printer.NewLine();
                _printer.Append("--------------------------------------------------------");
                _printer.NewLine();

                _printer.CondensedMode(PrinterModeState.On);


                var table2 = new PrinterTable(64);
                table2.AddColumn(new PrinterColumn("", 23, ' ', 0, 26, false, ' ', false, false, ' '));
                table2.AddColumn(new PrinterColumn("", 18, ' ', 0, 0, false, ' ', false, false, ' '));
                table2.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, false, ' ', false, false, ' '), true);

                // Uses the same rate selection as the drawn layout: the three rates sorted highest
                // first and kept only where the total is above zero.
                var myList = new List<(double, double)>()
                    {
                           (_invoice.VatPct,_invoice.VatTotal),
                           (_invoice.VatPct2,_invoice.VatTotal2),
                           (_invoice.VatPct3,_invoice.VatTotal3)
                    };

                var x = myList.OrderByDescending(o => o.Item1);
                var vat = x.Where(o => o.Item2 > 0).ToList();
                
                foreach (var v in vat)
                {
                    (double, double) f = v;
                    table2.AddLine(new string[]
                    {
                        "",
                        $"VSK {f.Item1:N0}%",
                        f.Item2.ToString(),
                    });
                }

                if (vat.Any() == false)
                {
                    table2.AddLine(new string[]
                    {
                        "",
                        "VSK",
                        0.ToString(),
                    });
                }

                // Takes the absolute value, so a negative sum also prints as a positive number.
                // Example: price 100, qty 1, total 120 gives -20 and prints 20.
                if (Math.Abs(totalDisc) > 0)
                {
                    double totalDisc2 = Math.Abs(totalDisc);

                    table2.AddLine(new string[]
                  {
                        "",
                        "Heildar afsláttur:",
                        totalDisc2.ToString(),
                  });
                }

                // The amount due is always the last row of the totals table.
                table2.AddLine(new string[]
                    {
                        "",
                        "Til greiðslu:",
                        _invoice.TotalAmount.ToString(),
                    });

                // The totals table reaches the buffer only here, after the VAT, discount and
                // amount rows have all been added.
                table2.AppendToPrinter(_printer);
                _printer.NewLine();
                _printer.Append("--------------------------------------------------------");
                _printer.CondensedMode(PrinterModeState.On);

                var table3 = new PrinterTable(64);
                table3.AddColumn(new PrinterColumn("", 20, ' ', 0, 26, false, ' ', false, false, ' '));
                table3.AddColumn(new PrinterColumn("", 21, ' ', 0, 0, false, ' ', false, false, ' '));
                table3.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, false, ' ', false, false, ' '), true);

                // Sundurliðang greiðslu :
                table3.AddLine(new string[]
                                    {
                        "",
                        "Sundurliðun greiðslu:",
                        "",
                                    });

                // This switch has no cases for Pei, Gift2Wallet, the transfer types or Talvono, so
                // those payments print no line on this printer.
                foreach (var record in _paymentRecords)
                {
                    switch (record.PaymentType)
                    {
                        case "CreditCard":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Kortagreiðsla",
                                record.Amount.ToString()
                            });
                            break;
                        case "CreditNote":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Inneignarnóta",
                                record.Amount.ToString()
                            });
                            break;
                        case "DebitCard":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Kortagreiðsla",
                                record.Amount.ToString()
                            });
                            break;
                        case "Remainder":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Tilbaka",
                                record.Amount.ToString()
                            });
                            break;
                        case "GiftCard":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Gjafakort",
                                record.Amount.ToString()
                            });
                            break;
                        case "Cash":
                            // Amounts print with Amount.ToString(), not N0, so their decimals and
                            // separators follow the value's default format rather than the drawn
                            // layout's rounding.
                            if (record.Currencies != "ISK")
                            {
                                table3.AddLine(
                                new[]
                                {
                                    "",
                                    "Peningur",
                                    record.Amount.ToString() + " " + record.Currencies
                                });
                            }
                            else
                            {
                                table3.AddLine(
                                new[]
                                {
                                    "",
                                    "Peningur",
                                    record.Amount.ToString() + " ISK"
                                });
                            }
                            break;
                        case "Account":
                        case "Billing":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Í Reikning",
                                record.Amount.ToString()
                            });
                            break;
                        case "Kortalan":
                            table3.AddLine(new string[]
                            {
                                "",
                                "Kortalán",
                                record.Amount.ToString()
                            });
                            break;
                    }

                }
                _printer.BoldMode(PrinterModeState.Off);
                _printer.NewLine();

                // The payment table, heading row first, is written after the loop has added every
                // matching record.
                table3.AppendToPrinter(_printer);
                _printer.NewLines(2);


                _printer.Append("--------------------------------------------------------");

                _printer.NewLines(2);


                _printer.AlignCenter();
                _printer.CondensedMode(PrinterModeState.Off);
                _printer.Append("Geymið kassakvittun");
                _printer.Append("Þökkum viðskiptin");

                _printer.NewLines(2);

                // PrintDocument followed by Clear ends the layout, the same pair Cut and
                // PrintThroughOPOS use.
                _printer.PrintDocument();
                _printer.Clear();
            }
            else
            {
                // OPOS_prentun is set only by Print, so its value here is whatever the last Print
                // call left.
                if (OPOS_prentun)

                {
                    PrintThroughOPOS();
                }
                else
                {
                    double totalDisc = 0;
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    _printer.InitializePrint();
                    _printer.BoldMode(PrinterModeState.On);
                    _printer.DoubleWidth2();
                    _printer.AlignRight();
                    _printer.Append(_storeInfo.StoreName);
                    _printer.BoldMode(PrinterModeState.Off);
                    _printer.CondensedMode(PrinterModeState.On);
                    _printer.Append(_storeInfo.Address);
                    _printer.Append("Kt: " + _invoice.CompanyRef.Id);
                    _printer.Append("Vsk Númer: " + _invoice.CompanyRef.VatNumber);
                    _printer.NewLines(3);

                    _printer.Append("");
                    _printer.Append("");
                    _printer.Append("");

                    _printer.AlignLeft();
                    _printer.Append("Dags: " + _invoice.Date.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString());
                    _printer.Append("Reikningur " + _invoice.InvoiceNum);
                    _printer.Append("Afgreiðslumaður: " + _invoice.Employee);
                    _printer.Append(
                           _invoice.Account == "0000000000"
                              ? ""
                              : "Viðskiptavinur: "
                                + _invoice.Account
                    );

                    _printer.Append(
                        _kt == ""
                            ? ""
                            : "Kennitala: "
                            + _kt
                    );

                    _printer.NewLine();
                    // Separator('-') replaces the fixed dash strings of the EPSON layout;
                    // otherwise the section order matches it.
                    _printer.Separator('-');
                    _printer.NewLine();


                    _printer.NormalWidth();
                    _printer.CondensedMode(PrinterModeState.On);
                    // Same table sequence as the EPSON layout; only the PrinterColumn arguments
                    // differ, here and in the totals and payment tables below.
                    var table = new PrinterTable(64);
                    table.AddColumn(new PrinterColumn("Magn", 8, ' ', 0, 6, false, ' ', false, false, ' '));
                    table.AddColumn(new PrinterColumn("Vara", 20, ' ', 2, 0, false, ' ', false, false, ' '));
                    table.AddColumn(new PrinterColumn("Söluverð", 16, ' ', 2, 0, false, ' ', false, false, ' '));
                    table.AddColumn(new PrinterColumn("Afsláttur", 10, ' ', 1, 0, false, ' ', false, false, ' '));
                    table.AddColumn(new PrinterColumn("Samtala", 10, ' ', 0, 0, true, ' ', false, false, ' '), true);


                    string disc = "";
                    foreach (var line in _lines)
                    {
                        disc = "";

                        if (line.DiscountPct != null)
                        {
                            disc = disc + line.DiscountPct.ToString() + "%";
                            // Same per-line discount sum as the EPSON branch, with the
                            // quantity factor.
                            totalDisc = totalDisc + ((line.InvoicePrice * Math.Abs(line.Qty)) - Math.Abs(line.InvoiceTotal));
                        }
                        table.AddLine(new string[]
                        {
                            line.FormattedInvoiceQty,
                            line.ItemName,
                            line.InvoicePrice.ToString(),
                            disc,
                            line.InvoiceTotal.ToString()
                        });
                    }

                    table.AppendToPrinter(_printer);
                    _printer.NewLine();
                    _printer.Separator('-');
                    _printer.NewLine();

                    _printer.CondensedMode(PrinterModeState.On);


                    var table2 = new PrinterTable(64);
                    table2.AddColumn(new PrinterColumn("", 36, ' ', 0, 39, false, ' ', false, false, ' '));
                    table2.AddColumn(new PrinterColumn("", 18, ' ', 0, 0, false, ' ', false, false, ' '));
                    table2.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, true, ' ', false, false, ' '), true);

                    var myList = new List<(double, double)>()
                    {
                           (_invoice.VatPct,_invoice.VatTotal),
                           (_invoice.VatPct2,_invoice.VatTotal2),
                           (_invoice.VatPct3,_invoice.VatTotal3)
                    };

                    var x = myList.OrderByDescending(o => o.Item1);
                    var vat = x.Where(o => o.Item2 > 0).ToList();

                    foreach (var v in vat)
                    {
                        (double, double) f = v;
                        table2.AddLine(new string[]
                        {
                            "",
                            $"VSK {f.Item1:N0}%",
                            f.Item2.ToString(),
                        });
                    }

                    if (vat.Any() == false)
                    {
                        table2.AddLine(new string[]
                        {
                            "",
                            "VSK",
                            0.ToString(),
                        });
                    }

                    // As in the EPSON layout, any nonzero sum prints as its absolute value.
                    if (Math.Abs(totalDisc) > 0)
                    {
                        double totalDisc2 = Math.Abs(totalDisc);

                        table2.AddLine(new string[]
                      {
                            "",
                            "Heildar afsláttur:",
                            totalDisc2.ToString(),
                      });
                    }

                    table2.AddLine(new string[]
                        {
                            "",
                            "Til greiðslu:",
                            _invoice.TotalAmount.ToString(),
                        });

                    table2.AppendToPrinter(_printer);
                    _printer.NewLine();
                    _printer.Separator('-');

                    _printer.CondensedMode(PrinterModeState.On);

                    var table3 = new PrinterTable(64);
                    table3.AddColumn(new PrinterColumn("", 33, ' ', 0, 39, false, ' ', false, false, ' '));
                    table3.AddColumn(new PrinterColumn("", 21, ' ', 0, 0, false, ' ', false, false, ' '));
                    table3.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, true, ' ', false, false, ' '), true);

                    // Sundurliðang greiðslu :
                    table3.AddLine(new string[]
                                        {
                            "",
                            "Sundurliðun greiðslu:",
                            "",
                                        });

                    foreach (var record in _paymentRecords)
                    {
                        // Same eight payment cases as the EPSON layout, so the same types print no
                        // line.
                        switch (record.PaymentType)
                        {
                            case "CreditCard":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Kortagreiðsla",
                                record.Amount.ToString()
                                });
                                break;
                            case "CreditNote":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Inneignarnóta",
                                record.Amount.ToString()
                                });
                                break;
                            case "DebitCard":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Kortagreiðsla",
                                record.Amount.ToString()
                                });
                                break;
                            case "Remainder":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Tilbaka",
                                record.Amount.ToString()
                                });
                                break;
                            case "GiftCard":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Gjafakort",
                                record.Amount.ToString()
                                });
                                break;
                            case "Cash":
                                if (record.Currencies != "ISK")
                                {
                                    table3.AddLine(
                                    new[]
                                    {
                                        "",
                                        "Peningur",
                                        record.Amount.ToString() + " " + record.Currencies
                                    });
                                }
                                else
                                {
                                    table3.AddLine(
                                    new[]
                                    {
                                        "",
                                        "Peningur",
                                        record.Amount.ToString() + " ISK"
                                    });
                                }
                                break;
                            case "Account":
                            case "Billing":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Í Reikning",
                                record.Amount.ToString()
                                });
                                break;
                            case "Kortalan":
                                table3.AddLine(new string[]
                                {
                                "",
                                "Kortalán",
                                record.Amount.ToString()
                                });
                                break;
                        }

                    }
                    _printer.BoldMode(PrinterModeState.Off);
                    _printer.NewLine();

                    table3.AppendToPrinter(_printer);
                    _printer.NewLines(2);


                    _printer.Separator('-');

                    _printer.NewLines(2);


                    _printer.AlignCenter();
                    _printer.CondensedMode(PrinterModeState.Off);
                    _printer.Append("Geymið kassakvittun");
                    _printer.Append("Þökkum viðskiptin");

                    _printer.NewLines(2);

                    _printer.PrintDocument();
                    _printer.Clear();
                }
            }
        }
    
        #endregion

        #region Functions

        /// <summary>
        /// Builds a raw command: three fixed leading bytes, one length byte, then the data with
        /// every opening brace doubled and a brace-B prefix added. Example: A{1 becomes {BA{{1, six
        /// characters, so the bytes are the three leading bytes, 6, then the codes of those six
        /// characters. The length is cast to byte and keeps only its low eight bits, and each char
        /// likewise keeps only its low byte.
        /// </summary>
        protected byte[] BarcodeBytes(string barcode)
        {
            byte gs = 0x1d;
            byte k = 0x6b;
            byte GS1_128 = 0x49; // 73
            byte B = 0x42; // B
            barcode = barcode.Replace("{", "{{");
            barcode = "{" + (char)B + barcode;
            var b = new List<byte>() { gs, k, GS1_128, (byte)(barcode.Length) };
            b.AddRange((barcode.ToCharArray().Select(x => (byte)x)));
            return b.ToArray();
        }

        /// <summary>
        /// Returns the three-byte ESC t command with the fixed table number held in ch.
        /// PrintThroughOPOS appends it right after InitializePrint, so all text that follows is
        /// sent under that table.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte esc = 0x1b;
            byte t = 0x74;
            byte ch = 0x10;
            var b = new List<byte>() { esc, t, ch };
            return b.ToArray();
        }

        /// <summary>
        /// Returns the two raw bytes that PrintThroughOPOS appends after its final line feeds, just
        /// before sending the buffer.
        /// </summary>
        protected byte[] fullCut()
        {
            byte esc = 0x1b;
            byte m = 0x6d;
            var b = new List<byte>() { esc, m };
            return b.ToArray();
        }

        /// <summary>
        /// Prints the OPOS layout through the same ESC/POS buffer in three steps. Haus writes the
        /// header and gives the shared table its columns, Bukur fills and appends that table and
        /// returns the discount sum, and Hali prints totals, payments and footer from it. An
        /// exception in those steps is logged and swallowed, and the feed, cut and send still run,
        /// so whatever was buffered before the failure prints and is cut.
        /// </summary>
        private void PrintThroughOPOS()
        {
            double totalDisc = 0;

            // Created here and passed to Haus and then Bukur, so its columns exist before Bukur
            // adds lines. The 55 replaces the 64 used by the inline layouts.
            PrinterTable table = new PrinterTable(55);
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding iso8859 = Encoding.GetEncoding(1252);

            _printer.InitializePrint();
            _printer.Append(chgCodepage());
            try
            { 
                Haus(table);
                Bukur(table, out totalDisc);
                // Hali takes the discount sum only after Bukur has filled it through the out
                // parameter.
                Hali(totalDisc);
            }
            catch(Exception e)
            {
                Globals.log4j.Log(e.Message, 1, true);
            }
                // Outside the try, so the receipt is fed, cut, sent and cleared even after a
                // logged failure; exceptions from the three layout steps therefore never reach
                // Print.
                _printer.NewLines(4);
                _printer.Append(fullCut());
                _printer.PrintDocument();
                _printer.Clear();
        }

        /// <summary>
        /// Writes the VAT rows, the discount sum from Bukur, the amount due, the payment breakdown
        /// and the footer into tables built with 55, matching the item table. It neither sends nor
        /// clears the buffer; PrintThroughOPOS does that after it returns.
        /// </summary>
        private void Hali(double totalDisc)
        {
             _printer.CondensedMode(PrinterModeState.On);

            var table2 = new PrinterTable(55);
            table2.AddColumn(new PrinterColumn("", 27, ' ', 0, 30, false, ' ', false, false, ' '));
            table2.AddColumn(new PrinterColumn("", 18, ' ', 0, 0, false, ' ', false, false, ' '));
            table2.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, true, ' ', false, false, ' '), true);

            var myList = new List<(double, double)>()
            {
                           (_invoice.VatPct,_invoice.VatTotal),
                           (_invoice.VatPct2,_invoice.VatTotal2),
                           (_invoice.VatPct3,_invoice.VatTotal3)
            };

            var x = myList.OrderByDescending(o => o.Item1);
            // Same selection as the other layouts: rates highest first, and only those with a
            // positive total.
            var vat = x.Where(o => o.Item2 > 0).ToList();

            foreach (var v in vat)
            {
                (double, double) f = v;
                table2.AddLine(new string[]
                {
                    "",
                    $"VSK {f.Item1:N0}%",
                    f.Item2.ToString(),
                });
            }

            if (vat.Any() == false)
            {
                table2.AddLine(new string[]
                {
                    "",
                    "VSK",
                    0.ToString(),
                });
            }

            // A nonzero sum of either sign prints as its absolute value, as in the inline ESC/POS
            // layouts.
            if (Math.Abs(totalDisc) > 0)
            {
                double totalDisc2 = Math.Abs(totalDisc);

                table2.AddLine(new string[]
              {
                    "",
                    "Heildar afsláttur:",
                    totalDisc2.ToString(),
              });
            }

            table2.AddLine(new string[]
                {
                    "",
                    "Til greiðslu:",
                    _invoice.TotalAmount.ToString(),
                });

            // The totals table is appended before the payment table is built, so the totals come
            // first in the buffer.
            table2.AppendToPrinter(_printer);
            _printer.NewLine();
            _printer.Append("--------------------------------------------------");
            _printer.CondensedMode(PrinterModeState.On);

            var table3 = new PrinterTable(55);
            table3.AddColumn(new PrinterColumn("", 24, ' ', 0, 30, false, ' ', false, false, ' '));
            table3.AddColumn(new PrinterColumn("", 21, ' ', 0, 0, false, ' ', false, false, ' '));
            table3.AddColumn(new PrinterColumn("", 10, ' ', 0, 0, true, ' ', false, false, ' '), true);

            // Sundurliðang greiðslu :
            table3.AddLine(new string[]
                                {
                "",
                "Sundurliðun greiðslu:",
                "",
                                });

            foreach (var record in _paymentRecords)
            {
                // Each payment type is logged before the switch, including types that print
                // nothing.
                Globals.log4j.Log("record.PaymentType="+record.PaymentType, 333, true);

                // Only these eight types produce lines. Pei, Gift2Wallet, the transfer types and
                // Talvono print nothing in the OPOS layout.
                switch (record.PaymentType)
                {
                    case "CreditCard":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Kortagreiðsla",
                        record.Amount.ToString()
                        });
                        break;
                    case "CreditNote":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Inneignarnóta",
                        record.Amount.ToString()
                        });
                        break;
                    case "DebitCard":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Kortagreiðsla",
                        record.Amount.ToString()
                        });
                        break;
                    case "Remainder":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Tilbaka",
                        record.Amount.ToString()
                        });
                        break;
                    case "GiftCard":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Gjafakort",
                        record.Amount.ToString()
                        });
                        break;
                    case "Cash":
                        if (record.Currencies != "ISK")
                        {
                            table3.AddLine(
                            new[]
                            {
                                            "",
                                            "Peningur",
                                            record.Amount.ToString() + " " + record.Currencies
                            });
                        }
                        else
                        {
                            table3.AddLine(
                            new[]
                            {
                                            "",
                                            "Peningur",
                                            record.Amount.ToString() + " ISK"
                            });
                        }
                        break;
                    case "Account":
                    case "Billing":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Í Reikning",
                        record.Amount.ToString()
                        });
                        break;
                    case "Kortalan":
                        table3.AddLine(new string[]
                        {
                        "",
                        "Kortalán",
                        record.Amount.ToString()
                        });
                        break;
                }

            }
            _printer.BoldMode(PrinterModeState.Off);
            _printer.NewLine();
            // The heading row added before the loop prints first, followed by one line per
            // matching record in record order.
            table3.AppendToPrinter(_printer);
            _printer.NewLines(2);


            _printer.Append("--------------------------------------------------");

            _printer.NewLines(2);


            // The footer is centred with condensed mode off, and nothing after it is sent until
            // PrintThroughOPOS adds the feeds and cut.
            _printer.AlignCenter();
            _printer.CondensedMode(PrinterModeState.Off);
            _printer.Append("Geymið kassakvittun");
            _printer.Append("Þökkum viðskiptin");
        }

        /// <summary>
        /// Adds one line per invoice line to the table that Haus gave columns, appends the table to
        /// the buffer and returns the discount sum for Hali. Names are cut to 16 characters and
        /// trimmed, a null name becomes empty, and a variant goes on a second line in brackets.
        /// Unlike the drawn layout, lines without an InvItem are printed too.
        /// </summary>
        private void Bukur(PrinterTable table,out double totalDisc)
        {
            totalDisc = 0;
            foreach (var line in _lines)
            {
                string disc = "";
                string item;

                if (line.DiscountPct != null)
                {
                    disc = disc + line.DiscountPct.ToString() + "%";
                    // Same discount sum as the other layouts. Example: price 200, qty 5, total 900
                    // adds 1000 - 900 = 100.
                    totalDisc = totalDisc + ((line.InvoicePrice * Math.Abs(line.Qty)) - Math.Abs(line.InvoiceTotal));
                }

                // A null name makes the lifted comparison false, so it reaches the else branch and
                // becomes empty text.
                if (line.ItemName?.Length > 16)
                {
                    item = line.ItemName.Substring(0, 16).Trim();
                }
                else
                {
                    item = (line.ItemName ?? "").Trim();
                }

                if (line.Variant != null)
                {
                    item = item + "\n(" + line.Variant + ")";
                }

                // Logs the untrimmed name, before cutting, for every line.
                Globals.log4j.Log(line.ItemName, 333, true);
                table.AddLine(new string[]
                {
                    line.FormattedInvoiceQty,
                    item,
                    line.InvoicePrice.ToString(),
                    disc,
                    line.InvoiceTotal.ToString()
                });
            }
            table.AppendToPrinter(_printer);
            _printer.NewLine();
            _printer.Append("--------------------------------------------------");
            _printer.NewLine();
        }

        /// <summary>
        /// Writes the store header and invoice details to the buffer and adds the five item columns
        /// to the given table, leaving it without lines for Bukur. Unlike the other layouts, an
        /// account equal to the ten-zero literal prints Staðgreitt here rather than an empty
        /// string.
        /// </summary>
        private void Haus(PrinterTable table)
        {
            _printer.BoldMode(PrinterModeState.On);
            _printer.DoubleWidth2();
            _printer.AlignRight();
            _printer.Append(_storeInfo.StoreName);
            _printer.BoldMode(PrinterModeState.Off);
            _printer.CondensedMode(PrinterModeState.On);
            _printer.Append(_storeInfo.Address);
            _printer.Append("Kt: " + _invoice.CompanyRef.Id);
            _printer.Append("Vsk Númer: " + _invoice.CompanyRef.VatNumber);
            _printer.NewLines(3);

            _printer.Append("");
            _printer.Append("");
            _printer.Append("");

            _printer.AlignLeft();
            // The date comes from the invoice and the time from the clock when the receipt is
            // built.
            _printer.Append(
                    "Dags: "
                    + _invoice.Date.ToShortDateString()
                    + "     Tími: "
                    + DateTime.Now.ToShortTimeString());
            _printer.Append("Reikningur " + _invoice.InvoiceNum);
            _printer.Append("Afgreiðslumaður: " + _invoice.Employee);
            _printer.Append(_invoice.Account == "0000000000" ? "Staðgreitt" : "Viðskiptavinur: " + _invoice.Account);
            _printer.Append(_kt == "" ? "" : "Kennitala: " + _kt);
            _printer.NewLine();

            _printer.NormalWidth();
            _printer.CondensedMode(PrinterModeState.On);
            _printer.Append("--------------------------------------------------");
            // Columns are only added here, not printed; the table reaches the buffer when Bukur
            // calls AppendToPrinter, so Bukur must run after Haus to add lines under these
            // columns.
            table.AddColumn(new PrinterColumn("Magn", 6, ' ', 0, 6, false, ' ', false, false, ' '));
            table.AddColumn(new PrinterColumn("Vara", 18, ' ', 2, 0, false, ' ', false, false, ' '));
            table.AddColumn(new PrinterColumn("Verð", 9, ' ', 2, 0, true, ' ', false, false, ' '));
            table.AddColumn(new PrinterColumn("Afsl", 6, ' ', 1, 0, true, ' ', false, false, ' '));
            table.AddColumn(new PrinterColumn("Samtals", 9, ' ', 2, 0, true, ' ', false, false, ' '), true);
        }

        #endregion
    }
}
