/*
 * Prints a credit note either as raw ESC/POS commands through the wrapped printer object or as a
 * drawn page through the default Windows printer. Print chooses the route from the printer name
 * captured in coolPrinter: names containing "-OPOS-" take PrintCreditNotes, which goes on to
 * PrintThroughOPOS, and any other name uses PrintDocument with the PrintCreditNotesAll page
 * handler. Both routes lay out the same content: store and company header, date, time and
 * employee, the note holder line, the amount, a Code128 barcode of the note ID and the ID as text.
 * The dynamic _note must expose Ssn, Amount and ID, and _storeInfo must expose StoreName and
 * Address.
 */
using Torlatec.ClientTools.DataModel;
using ESC_POS_USB_NET.Printer;
using ESC_POS_USB_NET.Enums;
using Zen.Barcode;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;


namespace PrinterApiLibary
{
    internal class CreditNotesPrinter : DocumentPrinter
    {
        protected readonly ESC_POS_USB_NET.Printer.Printer _printer;
        private CompanyClient _company;
        /// <summary>
        /// Read through dynamic binding, so a missing Ssn, Amount or ID member fails only at print
        /// time.
        /// </summary>
        private dynamic _note = null;
        private string _employee;
        /// <summary>
        /// Optional in the constructor, but both print routes read StoreName and Address from it,
        /// so a note cannot be printed without it.
        /// </summary>
        private dynamic _storeInfo;
        /// <summary>
        /// Set by Print just before PrintCreditNotes runs and read there to pick the OPOS branch.
        /// </summary>
        private bool OPOS_prentun = false;

        /// <summary>
        /// Read once, when the instance is created, so later changes to the default printer do not
        /// affect this object.
        /// </summary>
        string coolPrinter = DefaultPrinter.Name;

        public CreditNotesPrinter(ESC_POS_USB_NET.Printer.Printer printer, string employee, dynamic note, CompanyClient company, dynamic storeInfo = null)
        {
            _printer = printer;
            _note = note;
            _company = company;
            _employee = employee;
            _storeInfo = storeInfo;

        }
        /// <summary>
        /// Queues a full or partial cut, sends the buffered commands to the printer and empties the
        /// buffer so the next job starts clean; any other cut type leaves the buffer untouched and
        /// unsent.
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
                default:
                    break;
            }
        }


        /// <summary>
        /// Matches the name case-insensitively through ToUpper. Returns false only when the OPOS
        /// route throws; errors on the PrintDocument route propagate to the caller, and true is
        /// returned once Print has been called.
        /// </summary>
        public override bool Print()
        {

            OPOS_prentun = false;
            if (coolPrinter.ToUpper().Contains("-OPOS-"))
            {
                try
                {
                    Helpers.Globals.log4j.Log($"coolPrinter={coolPrinter}");
                    OPOS_prentun = true;
                    PrintCreditNotes();
                }
                catch
                {
                    return false;
                }

            }
            else
            {
                // A new PrintDocument targets the default printer, and pd.Print raises PrintPage,
                // which runs PrintCreditNotesAll for the single page.
                PrintDocument pd = new PrintDocument();
                PrinterSettings ps = new PrinterSettings();
                pd.PrintPage += PrintCreditNotesAll;
                
                pd.Print();

            }

            return true;

        }
        /// <summary>
        /// Draws the note top to bottom: topMargin starts at 5 and grows by the measured height of
        /// each line plus fixed gaps of 50 or 20, so every line sits directly under the previous
        /// one. x is the layout width shared by the text rectangles and the barcode centring.
        /// </summary>
        private void PrintCreditNotesAll(object sender, PrintPageEventArgs ev)
        {
            float leftMargin = 5;
            float topMargin = 5;
            float x = 0;
            float y = 0;
            Font fontBold, fontRegular, fontSmall, fontButtom,fontTop,fontDownCustomer;
            SolidBrush drawBrush;


            // These two names match exactly, case included, and get a width of 270 and slightly
            // larger body fonts; every other printer gets 280.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                fontBold = new Font("Arial", 12, FontStyle.Bold);
                fontRegular = new Font("Arial", 9, FontStyle.Regular);
                fontSmall = new Font("Arial", 8, FontStyle.Regular);
                fontButtom = new Font("Arial", 8, FontStyle.Regular);
                fontTop = new Font("Arial", 8, FontStyle.Regular);
                fontDownCustomer = new Font("Arial", 10, FontStyle.Regular);
                drawBrush = new SolidBrush(Color.Black);

                x = 270;
            }
            else
            {
                fontBold = new Font("Arial", 12, FontStyle.Bold);
                fontRegular = new Font("Arial", 8, FontStyle.Regular);
                fontSmall = new Font("Arial", 8, FontStyle.Regular);
                fontButtom = new Font("Arial", 7, FontStyle.Regular);
                fontTop = new Font("Arial", 7, FontStyle.Regular);
                fontDownCustomer = new Font("Arial", 10, FontStyle.Regular);
                drawBrush = new SolidBrush(Color.Black);

                x = 280;
            }


            StringFormat CenterText = new StringFormat();
            CenterText.Alignment = StringAlignment.Center;//"Center";

            StringFormat LeftText = new StringFormat();
            LeftText.Alignment = StringAlignment.Near;// "Left";

            StringFormat RightText = new StringFormat();
            RightText.Alignment = StringAlignment.Far; //"Right";


            string storeName = _storeInfo.StoreName;
            string address = _storeInfo.Address;
            string ssn = _company.Id;
            string vatNumber = _company.VatNumber;
            string divider = "---------------------------------------------------------------------";
            string text;





            // --------- Print first part ----------- #

            // print company info
            text = storeName;
            // The four header lines are right-aligned within the x-wide box starting at
            // leftMargin.
            ev.Graphics.DrawString(text, fontBold, drawBrush, new RectangleF(leftMargin, topMargin, x, y), RightText);
            topMargin += ev.Graphics.MeasureString(text, fontBold).Height;


            text = address;
            ev.Graphics.DrawString(text, fontRegular, drawBrush, new RectangleF(leftMargin, topMargin, x, y), RightText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;

            text = "Kt: " + ssn;
            ev.Graphics.DrawString(text, fontRegular, drawBrush, new RectangleF(leftMargin, topMargin, x, y), RightText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;

            text = "Vsk Númer: " + vatNumber;
            ev.Graphics.DrawString(text, fontRegular, drawBrush, new RectangleF(leftMargin, topMargin, x, y), RightText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;



            // Leaves a 50-unit gap between the company block and the date and employee lines.
            topMargin += 50;
            text = "Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " +  DateTime.Now.ToShortTimeString();// todays date and time
            ev.Graphics.DrawString(text, fontRegular, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), LeftText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;

            text = "Afgreiðslumaður: " + _employee;
            ev.Graphics.DrawString(text, fontRegular, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), LeftText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;


            topMargin += 50;
            text = "Inneignarnóta";
            ev.Graphics.DrawString(text, fontBold, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), CenterText);
            topMargin += ev.Graphics.MeasureString(text, fontBold).Height;

            // A note with an Ssn prints "Gerð á kt: " plus that value; a null or empty Ssn prints
            // "Handhafanóta" instead.
            text = !string.IsNullOrEmpty(_note.Ssn) ? "Gerð á kt: " + _note.Ssn : "Handhafanóta";
            ev.Graphics.DrawString(text, fontRegular, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), CenterText);
            topMargin += ev.Graphics.MeasureString(text, fontRegular).Height;
            topMargin += 20;

            ev.Graphics.DrawString(divider, fontSmall, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), LeftText);
            topMargin += ev.Graphics.MeasureString(divider, fontSmall).Height;


            text = $"Upphæð: {_note.Amount}";
            ev.Graphics.DrawString(text, fontBold, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), CenterText);
            topMargin += ev.Graphics.MeasureString(text, fontBold).Height;

            text = "Númer inneignarnótu";
            ev.Graphics.DrawString(text, fontBold, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), CenterText);
            topMargin += ev.Graphics.MeasureString(text, fontBold).Height;
            topMargin += 20;
            // The barcode image of the note ID is drawn into a 200 by 80 box centred on the layout
            // width, for example (270 - 200) / 2 = 35 from the left edge, and topMargin then skips
            // its 80 units plus a 20-unit gap.
            var image = BarcodeDrawFactory.Code128WithChecksum.Draw(_note.ID, 80);
            ev.Graphics.DrawImage(image, (x - 200) / 2, topMargin, 200, 80);

            topMargin += 80;
            topMargin += 20;

            // ---------------- HALI --------------

            text = _note.ID;
            ev.Graphics.DrawString(text, fontBold, Brushes.Black, new RectangleF(leftMargin, topMargin, x, y), CenterText);
            topMargin += 30;

            // NewLine
            topMargin += 0;
            // HasMorePages
            ev.HasMorePages = false;
        }

        /// <summary>
        /// With OPOS_prentun set, everything is delegated to PrintThroughOPOS, which also cuts and
        /// sends the job; the commands below build the same layout without cutting or sending, so
        /// Cut is what sends them.
        /// </summary>
        private void PrintCreditNotes()
        {

            if (OPOS_prentun)
            {
                PrintThroughOPOS();
                return;
            }


            // On .NET Core code pages such as 1252 are available only after this provider has been
            // registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            

            // --------- Print first part ----------- #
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
            
            
            _printer.Append("Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " +  DateTime.Now.ToShortTimeString());
            _printer.Append("Afgreiðslumaður: " + _employee);
            _printer.CondensedMode(PrinterModeState.On);
            _printer.NewLines(3);
            
            _printer.AlignCenter();
            _printer.DoubleWidth2();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("Inneignarnóta");
            _printer.NormalWidth();
            _printer.Append(!string.IsNullOrEmpty(_note.Ssn) ? "Gerð á kt: " + _note.Ssn : "Handhafanóta");
            _printer.NewLines(3);
            _printer.Separator('-');
            _printer.DoubleWidth2();
            _printer.Append($"Upphæð: {_note.Amount}");
            _printer.NewLines(3);
            _printer.Append("Númer inneignarnótu");
            _printer.NewLine();
            _printer.Append(BarcodeBytes(_note.ID));
            _printer.NewLine();
            _printer.Append(_note.ID);
            _printer.NewLine();


        }

        /// <summary>
        /// Builds an ESC/POS GS k Code128 command: GS, 'k', type 73, one length byte, then the data
        /// prefixed with "{B" to select code set B, with each literal '{' doubled so the printer
        /// does not read it as a code set switch. For "12{3" the data becomes "{B12{{3", giving
        /// bytes 29, 107, 73, 7 followed by those seven characters.
        /// </summary>
        protected byte[] BarcodeBytes(string barcode)
        {
            var BarcodeTypeCode128 = (byte)73;
            var CodeSetB = (byte)66;

            const byte GroupSeperator = 29;
            const byte Code128_BARCODE_COMMAND = 107;
            var BARCODE_TYPE = BarcodeTypeCode128;
            var newStr = barcode;


            newStr = newStr.Replace("{", "{{");
            newStr = "{" + (char)CodeSetB + newStr;


            var barcodeStarter = new List<byte>()
            {
                GroupSeperator,
                Code128_BARCODE_COMMAND,
                BARCODE_TYPE,
                (byte)newStr.Length
            };

            // Each char is cast to a byte, keeping only its low eight bits.
            barcodeStarter.AddRange(newStr.ToCharArray().Select(x => (byte)x));
            return barcodeStarter.ToArray();
        }

        /// <summary>
        /// Returns the three-byte ESC t sequence; PrintThroughOPOS sends it right after
        /// initialisation so that the text which follows uses the printer code page it selects.
        /// </summary>
        protected byte[] chgCodepage()
        {
            var changeCP = new[]
                           {
                               (byte)0x1B, (byte)0x74, (byte)0x10
                           };

            var lineFeed = new List<byte>
            {
                changeCP[0],
                changeCP[1],
                changeCP[2]
            };

            return lineFeed.ToArray();
        }




        /// <summary>
        /// Returns the two bytes ESC 0x6D, which PrintThroughOPOS appends after the trailing line
        /// feeds.
        /// </summary>
        protected byte[] fullCut()
        {
            var escCutByte = new[] { (byte)0x1B, (byte)0x6d };

            var lineFeed = new List<byte>
            {
                escCutByte[0],
                escCutByte[1]
            };

            return lineFeed.ToArray();
        }



        /// <summary>
        /// Resets the printer, sets the code page, writes the note through Haus, Bukur and Hali,
        /// then feeds four lines, cuts and sends the buffer. An exception thrown while writing the
        /// content is only logged, so whatever was buffered up to that point is still printed and
        /// cut, and the buffer is cleared.
        /// </summary>
        private void PrintThroughOPOS()
        {
            PrinterTable tbl = new PrinterTable(55);

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding enc = Encoding.GetEncoding(1252);
            _printer.InitializePrint();
            _printer.Append(chgCodepage());

            try
            {
                Haus();
                Bukur();
                Hali();
            }
            catch (Exception e)
            {
                Helpers.Globals.log4j.Log(e.Message);
            }
            _printer.NewLines(4);
            _printer.Append(fullCut());
            _printer.PrintDocument();
            _printer.Clear();
        }

        void Hali()
        {
        }

        void Bukur()
        {
        }

        /// <summary>
        /// Writes the full note layout as printer commands: right-aligned store and company header,
        /// left-aligned date and employee, then the centred title, holder line, amount and barcode.
        /// Modes such as double width and bold stay in effect until changed, which is why each
        /// block resets them before appending its own text.
        /// </summary>
        void Haus()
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
            _printer.Append("Afgreiðslumaður: " + _employee);
            _printer.CondensedMode(PrinterModeState.On);
            _printer.NewLines(3);

            _printer.AlignCenter();
            _printer.DoubleWidth2();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("Inneignarnóta");
            _printer.NormalWidth();
            _printer.Append(!string.IsNullOrEmpty(_note.Ssn) ? "Gerð á kt: " + _note.Ssn : "Handhafanóta");
            _printer.NewLines(3);
            // A fixed dash line is used here as the separator, in place of the library Separator
            // call.
            _printer.Append("------------------------------------------");
            _printer.DoubleWidth2();
            _printer.Append($"Upphæð: {_note.Amount}");
            _printer.NewLines(3);
            _printer.Append("Númer inneignarnótu");
            _printer.NewLine();
            // The raw barcode command comes from BarcodeBytes, and the ID is then repeated as
            // readable text on the next line.
            _printer.Append(BarcodeBytes(_note.ID));
            _printer.NewLine();
            _printer.Append(_note.ID);
            _printer.NewLine();

        }
    }
}
