/*
 * Builds and prints a card-payment receipt from a dynamic payment result, store info and a company
 * record. The constructor checks the default printer's name once for "-OPOS-". When it matches,
 * Print sends ESC/POS commands: they build up in the ESC_POS_USB_NET printer object, PrintDocument
 * sends them and Clear empties it. Otherwise Print uses the Windows print spooler, and
 * PrintCardReceiptPlanet draws the receipt with GDI+ in a PrintPage handler. On the ESC/POS route,
 * PrintThroughOPOS calls Haus, Bukur and Hali in that order between setup and the final feed, cut
 * and flush. Both routes end with a copy line chosen by the cardHolder flag.
 */
using ESC_POS_USB_NET.Enums;
using System.Drawing;
using System.Text;
using Torlatec.ClientTools.DataModel;
using ESCPOS_NET;
using Helpers;
using Newtonsoft.Json;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;


namespace PrinterApiLibary
{
    /// <summary>
    /// Receipt printer with two output routes chosen from the default printer's name, holding
    /// everything it needs from construction on.
    /// </summary>
    internal class ExternalReceiptPrinter : DocumentPrinter
    {
        /// <summary>
        /// Buffered ESC/POS printer that every command in this class goes through; nothing reaches
        /// the device until PrintDocument is called.
        /// </summary>
        protected readonly ESC_POS_USB_NET.Printer.Printer _printer;
        /// <summary>
        /// Payment data read through dynamic binding, so member names are resolved only at run
        /// time; a missing member throws RuntimeBinderException where it is read.
        /// </summary>
        dynamic? _paymentResult;
        CompanyClient _company;
        /// <summary>
        /// Chooses the final copy line on both routes.
        /// </summary>
        bool _cardHolder;
        dynamic _storeInfo;
        /// <summary>
        /// True when the default printer's name contains "-OPOS-" in any letter case; decides the
        /// route in Print.
        /// </summary>
        bool OPOS_prentun;
        /// <summary>
        /// Field initializers run before the constructor body, so this name is already set when the
        /// constructor tests it.
        /// </summary>
        string coolPrinter = DefaultPrinter.Name;


        public ExternalReceiptPrinter(ESC_POS_USB_NET.Printer.Printer printer, dynamic PaymentResult,
            CompanyClient company, bool cardHolder, dynamic storeInfo)
        {
            OPOS_prentun = false;
            // ToUpper makes the match case-insensitive, so "Receipt-opos-1" also matches.
            if (coolPrinter.ToUpper().Contains("-OPOS-"))
            {
                OPOS_prentun = true;
            }
            this._printer = printer;
            this._company = company;
            this._cardHolder = cardHolder;
            this._paymentResult = PaymentResult;
            this._storeInfo = storeInfo;
        }
        /// <summary>
        /// Appends the requested cut, sends the whole buffer and empties it. Values other than Full
        /// or Partial do nothing, and any buffered commands stay in place.
        /// </summary>
        public override void Cut(PaperCutTypes paperCut)
        {
            switch (paperCut)
            {
                case PaperCutTypes.Full:
                    this._printer.FullPaperCut();
                    this._printer.PrintDocument();
                    // Emptying the buffer after sending keeps these commands from going out again
                    // with the next document.
                    this._printer.Clear();
                    break;
                case PaperCutTypes.Partial:
                    this._printer.PartialPaperCut();
                    this._printer.PrintDocument();
                    this._printer.Clear();
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Returns false only when the ESC/POS route throws; the spooler route always returns true,
        /// since exceptions from pd.Print are not caught here.
        /// </summary>
        public override bool Print()
        {
            if (OPOS_prentun)
            {
                try
                {
                    // The logged text is the printer name; it is written before any output is
                    // built.
                    Globals.log4j.Log("Valitor coolPrinter=" + coolPrinter, 1, true);
                    PrintCardReciept();
                }
                catch (Exception e)
                {
                    return false;
                }

            }
            else
            {
                // The settings object is created but not attached to pd, so pd prints to the
                // system default printer.
                System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                System.Drawing.Printing.PrinterSettings pSettings = new System.Drawing.Printing.PrinterSettings();
                // The handler draws exactly one page, because it sets HasMorePages to false at the
                // end.
                pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(PrintCardReceiptPlanet);
                pd.Print();
            }
            return true;
        }
        private void PrintCardReceiptPlanet(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            float LeftMargin = 5;
            float Topmargin=5;
            float TotalWidth=0;  
            float RowsHeight=0;

            System.Drawing.Font StoreNameFont;
            System.Drawing.Font TwoColFont;
            System.Drawing.Font PlSlFont;
            System.Drawing.Font HeimildBoldFont;
            System.Drawing.Font InfoFont;
            System.Drawing.SolidBrush SolidBrush;

            // Exact, case-sensitive name match. Only these two names get the 9-point address font,
            // the 8-point info font and a 270-unit width; every other printer gets 8/7 points and
            // 280.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                StoreNameFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Bold);
                TwoColFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                PlSlFont = new System.Drawing.Font("Arial", Convert.ToSingle(9), System.Drawing.FontStyle.Regular);
                System.Drawing.Font PlSlBoldFont = new System.Drawing.Font("Arial", Convert.ToSingle(9), System.Drawing.FontStyle.Bold);
                HeimildBoldFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                InfoFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                System.Drawing.Font AmountBold = new System.Drawing.Font("Arial", Convert.ToSingle(10), System.Drawing.FontStyle.Regular);
                SolidBrush = new System.Drawing.SolidBrush(Color.Black);
                TotalWidth = 270;
            }
            else
            {

                StoreNameFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Bold);
                TwoColFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                PlSlFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                System.Drawing.Font PlSlBoldFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Bold);
                HeimildBoldFont = new System.Drawing.Font("Arial", Convert.ToSingle(8), System.Drawing.FontStyle.Regular);
                InfoFont = new System.Drawing.Font("Arial", Convert.ToSingle(7), System.Drawing.FontStyle.Regular);
                System.Drawing.Font AmountBold = new System.Drawing.Font("Arial", Convert.ToSingle(10), System.Drawing.FontStyle.Regular);
                SolidBrush = new System.Drawing.SolidBrush(Color.Black);
                TotalWidth = 280;
            }


            

            // Three alignments are used within the layout width: Hall centres, vinstri aligns
            // left, haegri aligns right.
            System.Drawing.StringFormat Hall = new System.Drawing.StringFormat();
            Hall.Alignment = System.Drawing.StringAlignment.Center;
            System.Drawing.StringFormat vinstri = new System.Drawing.StringFormat();
            vinstri.Alignment = System.Drawing.StringAlignment.Near;
            System.Drawing.StringFormat haegri = new System.Drawing.StringFormat();
            haegri.Alignment = System.Drawing.StringAlignment.Far;
            string separatorLine = "---------------------------------------------------------------------";
            Globals.log4j.Log($"PrintCardReciept", 333, true);

            // A dynamic value assigned to a string is converted at run time; a non-string
            // StoreName throws here, before anything is drawn.
            string Lheading = _storeInfo.StoreName;
            // The heading lines are right-aligned within the rectangle that starts at LeftMargin 5
            // and is TotalWidth wide, so their right edge is at 275 or 285.
            ev.Graphics.DrawString(Lheading, StoreNameFont, SolidBrush, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), haegri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, StoreNameFont).Height;

            Lheading = _storeInfo.Address;
            ev.Graphics.DrawString(Lheading, PlSlFont, SolidBrush, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), haegri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, PlSlFont).Height;

            Lheading = _company.Id;
            ev.Graphics.DrawString(Lheading, PlSlFont, SolidBrush, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), haegri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, PlSlFont).Height;

           
            Topmargin = Topmargin + 10;
            // Date and time use the current culture's short formats, read separately from
            // DateTime.Now.
            Lheading = $"Dags: { DateTime.Now.ToShortDateString()}     Tími: { DateTime.Now.ToShortTimeString()}";
            ev.Graphics.DrawString(Lheading, PlSlFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), vinstri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, PlSlFont).Height;

          
            Topmargin = Topmargin + 10;
            Lheading = $"HEIMILD";
            ev.Graphics.DrawString(Lheading, StoreNameFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, StoreNameFont).Height;
          
            
            Lheading = $"Greiðsla staðfest";
            ev.Graphics.DrawString(Lheading, StoreNameFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, StoreNameFont).Height;

            Topmargin = Topmargin + 10;
            Lheading = _paymentResult.EftSettlementType.ToString();
            ev.Graphics.DrawString(Lheading, StoreNameFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, StoreNameFont).Height;
            Topmargin = Topmargin + 10;
            // The amount is printed as Amount.ToString() followed by a fixed " ISK"; no division
            // or formatting is applied.
            Lheading = _paymentResult.Amount.ToString() + " " + "ISK";

            ev.Graphics.DrawString(Lheading, StoreNameFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
            Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, StoreNameFont).Height;

            Topmargin = Topmargin + 5;
            ev.Graphics.DrawString(separatorLine, HeimildBoldFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), vinstri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(separatorLine, HeimildBoldFont).Height;

            // Two-column table of label/value rows, drawn by the loop below.
            System.Data.DataTable dataTable1 = new System.Data.DataTable();
            dataTable1.Columns.Add("One");
            dataTable1.Columns.Add("Two");
            System.Data.DataRow dr1 = dataTable1.NewRow();
           
            dr1[0] = "Færsluhirðir";
            dr1[1] = Globals.FaersluHirdir;
            dataTable1.Rows.Add(dr1);



            string StockID = "0000000000000000";
            char paddingChar = '*';
            // Keeps the last four characters and left-pads them with '*' to 16 characters, so
            // "0000000000000000" becomes "************0000".
            string cardSchemeLabel = StockID.Substring(StockID.Length - 4).PadLeft(16, paddingChar);

            dr1 = dataTable1.NewRow();
            dr1[0] = "KORT";
            dr1[1] = cardSchemeLabel;
            dataTable1.Rows.Add(dr1);

            dr1 = dataTable1.NewRow();
            dr1[0] = "Heimild";
            dr1[1] = "000000";
            dataTable1.Rows.Add(dr1);


            // Each row draws its label left-aligned at x 0 and its value right-aligned so that it
            // ends at x TotalWidth. Rows are a fixed 15 units apart instead of being measured;
            // three rows add 45.
            for (int i = 0; i < dataTable1.Rows.Count; i++)
            {
                Lheading = dataTable1.Rows[i][0].ToString();

                ev.Graphics.DrawString(Lheading, InfoFont, System.Drawing.Brushes.Black, 0, Topmargin, vinstri);
                Lheading = dataTable1.Rows[i][1].ToString();
                ev.Graphics.DrawString(Lheading, InfoFont, System.Drawing.Brushes.Black, TotalWidth, Topmargin, haegri);

                Topmargin = Topmargin + 15;
            }


            ev.Graphics.DrawString(separatorLine, HeimildBoldFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), vinstri);
            Topmargin = Topmargin + ev.Graphics.MeasureString(separatorLine, HeimildBoldFont).Height;

            Topmargin = Topmargin + 5;
           
            Topmargin = Topmargin + 10;
            if (_cardHolder)
            {
                Lheading = "Eintak Korthafa";
                ev.Graphics.DrawString(Lheading, TwoColFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
                Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, TwoColFont).Height;

                
                Topmargin = Topmargin + 10;
            }
            else
            {
                Lheading = "Eintak Söluaðila";
                ev.Graphics.DrawString(Lheading, TwoColFont, System.Drawing.Brushes.Black, new RectangleF(LeftMargin, Topmargin, TotalWidth, RowsHeight), Hall);
                Topmargin = Topmargin + ev.Graphics.MeasureString(Lheading, TwoColFont).Height;

                
                Topmargin = Topmargin + 10;
            }

            // False ends the print job after this page.
            ev.HasMorePages = false;
        }
        /// <summary>
        /// Rethrows anything thrown inside, so Print sees the failure and returns false. With
        /// OPOS_prentun set it delegates to PrintThroughOPOS at once and skips the inline ESC/POS
        /// sequence below.
        /// </summary>
        private void PrintCardReciept()
        {
            if (OPOS_prentun)
            {
                PrintThroughOPOS();
                return;
            }

            try
            {

                // Registers the code-page encodings with the .NET encoding system before any text
                // is sent.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                this._printer.InitializePrint();
                this._printer.BoldMode(PrinterModeState.Off);
                this._printer.DoubleWidth2();
                this._printer.AlignRight();

                Globals.log4j.Log($"_printer.Append(_storeInfo.StoreName);", 333, true);
                this._printer.Append(_storeInfo.StoreName);
                this._printer.BoldMode(PrinterModeState.On);
                this._printer.CondensedMode(PrinterModeState.Off);

                Globals.log4j.Log($"_printer.Append(_storeInfo.Address);", 333, true);
                this._printer.Append(_storeInfo.Address);

                Globals.log4j.Log($"_printer.Append(_company.Id);", 333, true);
                this._printer.Append(_company.Id);
                this._printer.NewLine();

                this._printer.AlignLeft();
                // In an interpolated string, doubled braces produce literal braces, so this log
                // entry records the call's text and not the actual date.
                Globals.log4j.Log($"_printer.Append($\"Dags: {{ DateTime.Now.ToShortDateString()}}    Tími: {{ DateTime.Now.ToShortTimeString()}}\");", 333, true);
                this._printer.Append($"Dags: { DateTime.Now.ToShortDateString()}     Tími: { DateTime.Now.ToShortTimeString()}");
                this._printer.CondensedMode(PrinterModeState.On);
                this._printer.NewLines(3);

                this._printer.AlignCenter();
                this._printer.BoldMode(PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(\"HEIMILD\");", 333, true);
                this._printer.Append($"HEIMILD");
                Globals.log4j.Log($"_printer.Append(_paymentResult.cvmPinVerified.ToString() == \"True\" ? \"PIN\" : \"PIN BYPASS\");", 333, true);
                // Prints "PIN" only when EmvPinVerified converts to exactly "Y"; any other value,
                // including "y", prints "PIN BYPASS".
                this._printer.Append((_paymentResult.EmvPinVerified.ToString() == "Y" ? "PIN" : "PIN BYPASS"));
                this._printer.NewLines(2);

                Globals.log4j.Log($"_printer.Append(_paymentResult.transType.ToString());", 333, true);
                this._printer.Append($"");
                Globals.log4j.Log($"_printer.Append((_paymentResult.amountTrans / 100).ToString() + \" \" + _paymentResult.transCurrencyCode.ToString());", 333, true);
                this._printer.Append(_paymentResult.Amount.ToString() + " " + _paymentResult.Currency.ToString());
                this._printer.NewLines(3);


                this._printer.BoldMode(PrinterModeState.On);

                this._printer.Separator('-');
                this._printer.NewLines(1);
                // Table rows build up until AppendToPrinter writes them, so every AddLine must
                // come before that call.
                PrinterTable table = new PrinterTable(64);
                table.AddColumn(new PrinterColumn("", 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
                table.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true, ' ', false, false, ' '), true);

                this._printer.CondensedMode(PrinterModeState.Off);

                table.AddLine(new[] { $"Færsluhirðir", Globals.FaersluHirdir });

                // Card scheme and card number come straight from the payment result; this route
                // does no masking of its own.
                table.AddLine(_paymentResult.CardSchemeLabel.ToString(), _paymentResult.CardNumber.ToString());
                table.AddLine("Heimild", _paymentResult.BankAuthCode.ToString());
                table.AppendToPrinter(this._printer);

                this._printer.AlignLeft();
                this._printer.Separator('-');
                this._printer.NewLines(2);
                this._printer.CondensedMode(PrinterModeState.Off);

                Globals.log4j.Log($"_printer.Append(\"Terminal transaction ID: \");", 333, true);
                this._printer.Append($"Terminal transaction ID:");
                this._printer.AlignCenter();
                Globals.log4j.Log($"_printer.Append(_paymentResult.uti.ToString());", 333, true);
                this._printer.Append($"");
                this._printer.AlignLeft();

                this._printer.NewLine();
                this._printer.AlignCenter();
                this._printer.CondensedMode(PrinterModeState.On);
                Globals.log4j.Log($"if (_cardHolder) _printer.Append(\"Eintak Korthafa\");", 333, true);
                if (_cardHolder) {this._printer.Append($"Eintak Korthafa"); }
                else {this._printer.Append($"Eintak Söluaðila"); }
                this._printer.BoldMode(PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(\"EMV\");", 333, true);
                this._printer.Append($"EMV");
                this._printer.NewLines(2);
                this._printer.AlignLeft();

                this._printer.BoldMode(PrinterModeState.On);
                this._printer.CondensedMode(PrinterModeState.Off);
                PrinterTable emvTable = new PrinterTable(64);
                emvTable.AddColumn(new PrinterColumn("", 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
                emvTable.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true, ' ', false, false, ' '), true);

                emvTable.AddLine("AID", _paymentResult.EmvApplicationId.ToString());



                Globals.log4j.Log($"emvTable.AppendToPrinter(_printer);", 333, true);
                emvTable.AppendToPrinter(this._printer);
                this._printer.NewLines(2);

                // Sends everything buffered since InitializePrint as one document, then empties
                // the buffer.
                this._printer.PrintDocument();
                this._printer.Clear();
            }
            catch (System.Exception e)
            {
                throw;
            }
        }


        /// <summary>
        /// Returns the ESC/POS character-code-table selection command (ESC 't') with argument 0x10.
        /// PrintThroughOPOS sends it right after initialisation, so it covers all text that
        /// follows.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte _ESC = 0x1B;
            byte _T = 0x74;
            byte _16 = 0x10;

            List<byte> buffer = new()
            {
               _ESC,
               _T,
               _16,
            };
            return buffer.ToArray();
        }

        /// <summary>
        /// Returns the two-byte ESC/POS command ESC 'm'; PrintThroughOPOS appends it after a
        /// four-line feed.
        /// </summary>
        protected byte[] fullCut()
        {
            byte _ESC = 0x1B;
            byte _m = 0x6d;

            List<byte> buffer = new()
            {
               _ESC,
               _m,
            };

            return buffer.ToArray();
        }

        /// <summary>
        /// Initialises the printer and selects the code table, then builds the receipt. Exceptions
        /// from Haus, Bukur or Hali are only logged. Whatever was buffered before the failure is
        /// still fed, cut and printed, and Print still returns true.
        /// </summary>
        private void PrintThroughOPOS()
        {
            double totalDisc = 0;

            PrinterTable table = new(55);

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            // Code page 1252 can only be looked up after the provider is registered on the line
            // above.
            Encoding encoding = Encoding.GetEncoding(1252);
            _printer.InitializePrint();
            _printer.Append(chgCodepage());
            try
            {
                // Order matters: Bukur's out total is what Hali receives.
                Haus(table);
                Bukur(table, out totalDisc);
                Hali(totalDisc);
            }
            catch (Exception e)
            {
                Globals.log4j.Log(e.Message, 1, true);
            }
            _printer.NewLines(4);
            _printer.Append(fullCut());
            _printer.PrintDocument();
            _printer.Clear();
        }

        /// <summary>
        /// Takes the total produced by Bukur; its body writes nothing to the print buffer.
        /// </summary>
        private void Hali(double totalDisc)
        {
           
        }
        /// <summary>
        /// An out parameter must be assigned before the method returns, so the total is always 0
        /// here.
        /// </summary>
        private void Bukur(PrinterTable table, out double totalDisc)
        {
            totalDisc = 0;
        }
        /// <summary>
        /// Writes the header, amount, card table, transaction ID, copy line and EMV table to the
        /// buffer without sending them. It reads different dynamic member names from the inline
        /// route, so the payment result must expose these names.
        /// </summary>
        private void Haus(PrinterTable table)
        {
            this._printer.BoldMode(PrinterModeState.Off);
            this._printer.DoubleWidth2();
            this._printer.AlignRight();
            _printer.Append(_storeInfo.StoreName);
            this._printer.BoldMode(PrinterModeState.On);
            this._printer.CondensedMode(PrinterModeState.Off);


            _printer.Append(_storeInfo.Address);

            _printer.Append(_company.Id);
            _printer.NewLine();

            this._printer.AlignLeft();
            _printer.Append($"Dags: { DateTime.Now.ToShortDateString()}     Tími: { DateTime.Now.ToShortTimeString()}");
            this._printer.CondensedMode(PrinterModeState.On);
            this._printer.NewLines(3);

            this._printer.AlignCenter();
            this._printer.BoldMode(PrinterModeState.Off);
            _printer.Append($"HEIMILD");
            // A bool converts to "True" or "False", so this line prints "PIN" only when
            // cvmPinVerified is boolean true or the string "True".
            this._printer.Append((_paymentResult.cvmPinVerified.ToString() == "True" ? "PIN" : "PIN BYPASS"));
            this._printer.NewLines(2);

            _printer.Append(_paymentResult.transType.ToString());
            // The amount is divided by 100 at run time. An integer amountTrans of 12345 truncates
            // to 123, while a double or decimal gives 123.45.
            _printer.Append(((_paymentResult.amountTrans / 100).ToString() + " " + _paymentResult.transCurrencyCode.ToString()));
            this._printer.NewLines(3);

            this._printer.BoldMode(PrinterModeState.On);
            _printer.Append("----------------------------------------");
            _printer.NewLines(1);

            // Narrower than the 64-wide tables on the inline route, with the same column settings.
            PrinterTable cardTable = new PrinterTable(55);
            cardTable.AddColumn(new PrinterColumn("", 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
            cardTable.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true, ' ', false, false, ' '), true);

            this._printer.CondensedMode(PrinterModeState.Off);

            cardTable.AddLine(new[] { $"Færsluhirðir", Globals.FaersluHirdir });

            cardTable.AddLine(_paymentResult.cardScheme.ToString(), _paymentResult.cardPan.ToString());
            cardTable.AddLine("Heimild", _paymentResult.authorisationCode.ToString());
            cardTable.AppendToPrinter(this._printer);

            this._printer.AlignLeft();
            _printer.Append("----------------------------------------------------");
            this._printer.NewLines(2);
            this._printer.CondensedMode(PrinterModeState.Off);

            _printer.Append($"Terminal transaction ID:");
            this._printer.AlignCenter();
            // The transaction ID is centred; alignment goes back to left right after it.
            _printer.Append(_paymentResult.uti.ToString());
            this._printer.AlignLeft();

            this._printer.NewLine();
            this._printer.AlignCenter();
            this._printer.CondensedMode(PrinterModeState.On);
            if (_cardHolder) { _printer.Append($"Eintak Korthafa"); }
            else { _printer.Append($"Eintak Söluaðila"); }
            this._printer.BoldMode(PrinterModeState.Off);
            _printer.Append($"EMV");
            this._printer.NewLines(2);
            this._printer.AlignLeft();
            this._printer.BoldMode(PrinterModeState.On);
            this._printer.CondensedMode(PrinterModeState.Off);

            // Label column of 15 and value column of 35; four EMV rows are added, and they are
            // written only when AppendToPrinter runs.
            PrinterTable emvTable = new PrinterTable(55);
            emvTable.AddColumn(new PrinterColumn("", 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
            emvTable.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true, ' ', false, false, ' '), true);
            emvTable.AddLine("AID", _paymentResult.emvAid.ToString());
            emvTable.AddLine("ARC", _paymentResult.responseCode.ToString());
            emvTable.AddLine("TSI", _paymentResult.emvTsi.ToString());
            emvTable.AddLine("TVR", _paymentResult.emvTvr.ToString());
            emvTable.AppendToPrinter(this._printer);
        }

    }
}
