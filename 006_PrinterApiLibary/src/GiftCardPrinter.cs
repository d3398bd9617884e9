/*
 * Prints a gift card showing a store header, the date, the employee, the amount and a Code 128
 * barcode of the card ID, by one of two routes chosen from the default printer's name. When the
 * name contains "-OPOS-", Print sets the OPOS flag and PrintGiftCard passes the job to
 * PrintThroughOPOS. That method builds raw ESC/POS commands in the shared Printer buffer through
 * Haus, then feeds, cuts, sends and clears the buffer. For any other name, Print raises a
 * System.Drawing PrintDocument whose single page is laid out by PrintGiftCardAll with GDI+ text
 * and a barcode image. Both routes read the same note, company, store info and employee fields
 * that the constructor sets.
 */
using System;
using System.Text;
using System.Linq;
using System.Drawing;
using Zen.Barcode;
using System.Drawing.Printing;
using ESC_POS_USB_NET.Printer;
using ESC_POS_USB_NET.Enums;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Helpers;


namespace PrinterApiLibary
{
    class GiftCardPrinter : DocumentPrinter
    {
        /// <summary>
        /// ESC/POS command buffer shared by every method here; commands accumulate in it until
        /// PrintDocument sends them and Clear empties it.
        /// </summary>
        protected readonly Printer _printer;

 
        CompanyClient _company; 
        /// <summary>
        /// Bound at run time: it needs Amount and an ID that binds as a string. ID is passed to
        /// BarcodeBytes(string), to the barcode drawer and to string variables, so binding fails at
        /// run time otherwise.
        /// </summary>
        dynamic _note;
        
        string _employee;

       
        /// <summary>
        /// Set by Print before PrintGiftCard runs, and read by PrintGiftCard to choose the OPOS
        /// route.
        /// </summary>
        bool OPOS_prentun;
        /// <summary>
        /// Optional in the constructor, but both print routes read StoreName and Address from it,
        /// so a null here makes the dynamic member access throw.
        /// </summary>
        dynamic _storeInfo;

      
        /// <summary>
        /// Field initializers run before the constructor body, so the default printer name is read
        /// once per instance and a later change of default printer is not seen by this object.
        /// </summary>
        string coolPrinter = DefaultPrinter.Name;
        public GiftCardPrinter(Printer printer, string employee, dynamic note, CompanyClient company, dynamic storeInfo = null)
        {
            _printer = printer;
            _note = note;
            _company = company;
            _employee = employee;
            _storeInfo = storeInfo;  
        }
        public override bool Print()
        {
            // Reset on every call, so the flag from an earlier call does not carry into this one.
            OPOS_prentun = false;
            // ToUpper makes the match case-insensitive, so a name such as "Epson-opos-1" also
            // takes the OPOS route.
            if (coolPrinter.ToUpper().Contains("-OPOS-"))
            {

                try
                {
                    Globals.log4j.Log("coolPrinter=" + coolPrinter, 1, true);
                    OPOS_prentun = true;
                    PrintGiftCard();
                }
                catch
                {
                    // Any exception thrown out of the OPOS route reports failure here; errors
                    // inside Haus are already caught in PrintThroughOPOS and do not reach this
                    // catch.
                    return false;
                }

            }
            else
            {
                // The GDI+ route: Print raises PrintPage once, and PrintGiftCardAll draws the
                // whole card. Exceptions here are not caught, so they reach the caller instead of
                // turning into false.
                PrintDocument pd = new PrintDocument();
                PrinterSettings relPrinter = new PrinterSettings();
                

                pd.PrintPage += new PrintPageEventHandler(PrintGiftCardAll);
                pd.Print();
            }

            return true;
        }


      
        /// <summary>
        /// Queues the cut, then sends and clears the whole buffer, so anything appended earlier
        /// goes out in the same job. Cut types other than Full and Partial do nothing and leave the
        /// buffer unsent.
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
              
            return;
        }




        /// <summary>
        /// Lays out one page from top to bottom. y_location starts at 5 and grows by each line's
        /// measured height, so lines stack without overlap whatever the font size; fixed gaps of
        /// 50, 20 and 30 separate the sections.
        /// </summary>
        private void PrintGiftCardAll(object sender, PrintPageEventArgs ev)
        {
            float x_location = 5;
            float y_location = 5;
            float line_height = 0;
            float line_width = 0;
            Font base_font;
            Font small_device_font;
            Font virdiaukaskattur;
            Font kennitala_virdiaukaskattur;
            Font opnunartimi;
            SolidBrush my_solid_brush;
            float papir_width;
           
            // Only these exact names get the first set; any other name gets an 8-point
            // small_device_font instead of 9 and a width of 280 instead of 270.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                base_font = new Font("Arial", 12, FontStyle.Bold);
                small_device_font = new Font("Arial", 9, FontStyle.Regular);
                virdiaukaskattur = new Font("Arial", 8, FontStyle.Regular);
                kennitala_virdiaukaskattur = new Font("Arial", 8, FontStyle.Regular);
                opnunartimi = new Font("Arial", 10, FontStyle.Regular);
                my_solid_brush = new SolidBrush(Color.Black);
                papir_width = 270;
            }
            else
            {
                base_font = new Font("Arial", 12, FontStyle.Bold);
                small_device_font = new Font("Arial", 8, FontStyle.Regular);
                virdiaukaskattur = new Font("Arial", 8, FontStyle.Regular);
                kennitala_virdiaukaskattur = new Font("Arial", 7, FontStyle.Regular);
                opnunartimi = new Font("Arial", 10, FontStyle.Regular);
                my_solid_brush = new SolidBrush(Color.Black);
                papir_width = 280;
            }



            StringFormat format;
            format = new StringFormat();
            format.Alignment = StringAlignment.Center;


            StringFormat left_format;
            left_format = new StringFormat();
            left_format.Alignment = StringAlignment.Near;


            StringFormat right_format;
            right_format = new StringFormat();
            right_format.Alignment = StringAlignment.Far;

              
            string fyrirtaeki = _storeInfo.StoreName;
            string adress = _storeInfo.Address;
            string companyid = _company.Id;
            string companyvat = _company.VatNumber;


            string lina = "---------------------------------------------------------------------";
            string text_to_draw;

            text_to_draw = fyrirtaeki;
            // Header lines are right-aligned within the strip from x = 5 to 5 + papir_width.
            ev.Graphics.DrawString(text_to_draw, base_font, my_solid_brush,
                new RectangleF(x_location, y_location, papir_width, line_height), right_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, base_font).Height;

            text_to_draw = adress;
            ev.Graphics.DrawString(text_to_draw, small_device_font, my_solid_brush,
                 new RectangleF(x_location, y_location, papir_width, line_height), right_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, small_device_font).Height;


            text_to_draw = "Kt: " + companyid;
            ev.Graphics.DrawString(text_to_draw, small_device_font, my_solid_brush,
                new RectangleF(x_location, y_location, papir_width, line_height), right_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, small_device_font).Height;

            text_to_draw = "Vsk Númer: " + companyvat;
            ev.Graphics.DrawString(text_to_draw, small_device_font, my_solid_brush,
                new RectangleF(x_location, y_location, papir_width, line_height), right_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, small_device_font).Height;

      
            y_location = y_location + 50;
            text_to_draw = "Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString();

            ev.Graphics.DrawString(text_to_draw, small_device_font, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), left_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, small_device_font).Height;





            text_to_draw = "Afgreiðslumaður: " + _employee;
            ev.Graphics.DrawString(text_to_draw, small_device_font, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), left_format);
            y_location += ev.Graphics.MeasureString(text_to_draw, small_device_font).Height;

            y_location = y_location + 50;
            text_to_draw = "Gjafabréf";
            ev.Graphics.DrawString(text_to_draw, base_font, Brushes.Black,
               new RectangleF(x_location, y_location, papir_width, line_height), format);
            y_location += ev.Graphics.MeasureString(text_to_draw, base_font).Height;


            // The separator advances y by its own measured height, like the text lines.
            ev.Graphics.DrawString(lina, virdiaukaskattur, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), left_format);

            y_location += ev.Graphics.MeasureString(lina, virdiaukaskattur).Height;

            text_to_draw = "Upphæð: " + _note.Amount;
            ev.Graphics.DrawString(text_to_draw, base_font, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), format);
            y_location += ev.Graphics.MeasureString(text_to_draw, base_font).Height;

      
            text_to_draw = "Númer gjafabréfs";
            ev.Graphics.DrawString(text_to_draw, base_font, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), format);
            // The extra 20 leaves room above the barcode.
            y_location += ev.Graphics.MeasureString(text_to_draw, base_font).Height + 20;
   
            Code128BarcodeDraw code128barcodeDraw = BarcodeDrawFactory.Code128WithChecksum;

   
      
            // Renders the ID as Code 128 with a checksum at a height of 80, then scales it into a
            // 200 × 80 box centred on papir_width. For example, x = (270 - 200) / 2 = 35; the box
            // is not offset by x_location.
            dynamic image = code128barcodeDraw.Draw(_note.ID, 80);
            ev.Graphics.DrawImage(image, (papir_width - 200) / 2, y_location, 200, 80);

            // Skips the barcode's 80 height plus a 20 gap before the readable ID.
            y_location = y_location + 80;
            y_location = y_location + 20;

            text_to_draw = _note.ID;
            ev.Graphics.DrawString(text_to_draw, base_font, Brushes.Black,
                new RectangleF(x_location, y_location, papir_width, line_height), format);
            y_location = y_location + 30;


            y_location = y_location + 0;
            // A single page only: the whole card must fit on it.
            ev.HasMorePages = false;
        }

        /// <summary>
        /// When the OPOS flag is set, the work goes to PrintThroughOPOS. Otherwise this method only
        /// queues commands in _printer; they are sent when something later calls PrintDocument, as
        /// Cut does.
        /// </summary>
        private void PrintGiftCard()
        {
            if (OPOS_prentun)
            {
                PrintThroughOPOS();
                return;
            }          



            // Registering the code page provider lets Encoding.GetEncoding resolve legacy code
            // pages on .NET Core and later.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            _printer.InitializePrint();

            _printer.BoldMode(PrinterModeState.Off);
            _printer.DoubleWidth2();
            _printer.AlignRight();

            _printer.Append( _storeInfo.StoreName);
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
            _printer.DoubleWidth2();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("Gjafabréf");
            _printer.NormalWidth();
            _printer.NewLines(3);
            _printer.Separator('-');
          
            _printer.DoubleWidth2();
            _printer.Append("Upphæð: " + _note.Amount);
            _printer.NewLines(3);
            _printer.Append("Númer gjafabréfs");
            _printer.NewLine();

            // Raw GS k bytes from BarcodeBytes make the printer draw the barcode itself; the ID
            // then follows as plain text.
            _printer.Append(BarcodeBytes(_note.ID));
            _printer.NewLine();
            _printer.Append(_note.ID);
            _printer.NewLine();
        }


        /// <summary>
        /// Builds an ESC/POS GS k barcode command: GS, k, the byte 73, the data length n, then the
        /// data as one byte per character. For example, "12345" becomes "{B12345" with n = 7,
        /// giving bytes 29, 107, 73, 7 followed by '{', 'B', '1' … '5'.
        /// </summary>
        protected  byte[] BarcodeBytes(string barcode)
        {
            byte GS = 29;
            byte k = 107;


            byte m = 66; 

            // Braces in the data are doubled so they cannot be read as the '{' prefix pair added
            // on the next line.
            barcode = barcode.Replace("{", "{{");
            barcode = "{" + ((char)m) + barcode;

            // The length counts the prefix and any doubled braces. The byte cast wraps for data
            // longer than 255 characters; for example, 256 becomes 0.
            byte n = (byte)barcode.Length;


            List<byte> commandBytes = new List<byte>()
            {
                GS,
                k,
               
                73,
                n
            };

            // Each char keeps only its low byte, so only characters up to 255 keep their value.
            commandBytes.AddRange(barcode.ToCharArray().Select(x => (byte)x));
          
            return commandBytes.ToArray();
        }

        /// <summary>
        /// ESC t n selects the printer's character code table with n = 0x10. PrintThroughOPOS sends
        /// it right after initialization, so all later text uses that table.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte ESC = 0x1B;
            byte t = 0x74;
            byte n = 0x10;

            List<byte> commandBytes = new List<byte>()
            {
                ESC,
                t,
                n



            };

            return commandBytes.ToArray();
        }

        /// <summary>
        /// Two bytes, ESC then 0x6D; PrintThroughOPOS appends them after a four-line feed, just
        /// before sending.
        /// </summary>
        protected byte[] fullCut()
        {
            byte ESC = 0x1B;
            byte t = 0x6D;


            List<byte> commandBytes = new List<byte>()
            {
                ESC,
                t

            };

            return commandBytes.ToArray();
        }

        /// <summary>
        /// Job order: initialize, select the code table, write the card content, feed, cut, then
        /// send and clear.
        /// </summary>
        private void PrintThroughOPOS()
        {
            PrinterTable pt = new PrinterTable(55);
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            Encoding cp865 = System.Text.Encoding.GetEncoding(1252);
            _printer.InitializePrint();
            _printer.Append(chgCodepage());

            // Content errors are logged and swallowed, so the feed, cut and send below still run
            // and Print still returns true.
            try
            {

                Haus();
                Bukur();
                Hali();
            }
            catch (Exception e)
            {
                Globals.log4j.Log(e.Message, 1, true);
               
            }

            _printer.NewLines(4);
            _printer.Append(fullCut());

            // Sends the buffer; the Clear that follows keeps the next job from resending this
            // card.
            _printer.PrintDocument();
            _printer.Clear();
        }


        private void Hali()
        {
        }

        private void Bukur()
        {
            
        }

        /// <summary>
        /// Emits the whole card, not just a header. The sequence matches the non-OPOS branch of
        /// PrintGiftCard, except that the separator is a literal line of 42 dashes instead of
        /// Separator('-').
        /// </summary>
        private void Haus()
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
            _printer.DoubleWidth2();
            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("Gjafabréf");
            _printer.NormalWidth();
            _printer.NewLines(3);
            _printer.Append("------------------------------------------");

            _printer.DoubleWidth2();
            _printer.Append("Upphæð: " + _note.Amount);
            _printer.NewLines(3);
            _printer.Append("Númer gjafabréfs");
            _printer.NewLine();

            _printer.Append(BarcodeBytes(_note.ID));
            _printer.NewLine();
            _printer.Append(_note.ID);
            _printer.NewLine();
        }
    }
}
