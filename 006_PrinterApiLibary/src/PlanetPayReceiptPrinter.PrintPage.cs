/*
 * Draws one card-payment receipt onto the page's Graphics, taking its text from the class's store,
 * company and payment-result fields and the _cardHolder flag. The method has the
 * PrintPageEventArgs handler signature. A single vertical cursor, pos, moves down after each item
 * by the item's measured height plus fixed gaps, so the order of the drawing calls is the
 * top-to-bottom layout. The receipt has a header, an authorization summary and a detail table. It
 * then prints either a cardholder or a merchant section, and an EMV table unless the card input
 * method is "S".
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

namespace PrinterApiLibary
{
    internal partial class PlanetPayReceiptPrinter : DocumentPrinter
    {

        private void PrintCardReceiptPlanet(object sender, PrintPageEventArgs ev)
        {
            // pos is the running y coordinate shared by every drawing step below, and left is the
            // x origin for rectangle-based text. panelHeight stays 0 and is passed as the height
            // of every layout rectangle.
            float left = 5, pos = 5, panelWidth = 0, panelHeight = 0;
            Font fBold, fDataI, fData, fDataB, fDataSmall, fFineDataSmall, fThanking;
            SolidBrush pen;
            float width = 0;

            // The printer name picks the font sizes and layout width. The two listed names get 9pt
            // data fonts, an 8pt fine font and width 270. Any other name gets 8pt data fonts, a
            // 7pt fine font and width 280.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                fBold = new Font("Arial", 8, FontStyle.Bold);
                fDataI = new Font("Arial", 8, FontStyle.Regular);
                fData = new Font("Arial", 9, FontStyle.Regular);
                fDataB = new Font("Arial", 9, FontStyle.Bold);
                fDataSmall = new Font("Arial", 8, FontStyle.Regular);
                fFineDataSmall = new Font("Arial", 8, FontStyle.Regular);
                fThanking = new Font("Arial", 10, FontStyle.Regular);
                pen = new SolidBrush(Color.Black);
                width = 270F;
 
            }
            else
            {
                fBold = new Font("Arial", 8, FontStyle.Bold);
                fDataI = new Font("Arial", 8, FontStyle.Regular);
                fData = new Font("Arial", 8, FontStyle.Regular);
                fDataB = new Font("Arial", 8, FontStyle.Bold);
                fDataSmall = new Font("Arial", 8, FontStyle.Regular);
                fFineDataSmall = new Font("Arial", 7, FontStyle.Regular);
                fThanking = new Font("Arial", 10, FontStyle.Regular);
                pen = new SolidBrush(Color.Black);
                width = 280F;
 
            }

            // Despite the variable names, RightAlignment centers text in the layout rectangle and
            // MiddleAlignment pushes it to the far (right) edge.
            StringFormat RightAlignment = new StringFormat();
            RightAlignment.Alignment = StringAlignment.Center;

            StringFormat LeftAlignment = new StringFormat();
            LeftAlignment.Alignment = StringAlignment.Near;

            StringFormat MiddleAlignment = new StringFormat();
            MiddleAlignment.Alignment = StringAlignment.Far;


            // These dash strings are drawn as separators; their length, not the width value, sets
            // how far each one reaches.
            string line = "---------------------------------------------------------------------";
            string line2 = "-------------------------------------------------";

            Helpers.Globals.log4j.Log("PrintCardReciept", 333, true);
            string str = _storeInfo.StoreName;
            // Each block below follows the same pattern: draw at pos, measure the same string in
            // the same font, then move pos down by that height. A wrapped string may draw taller
            // than this single-line measurement.
            ev.Graphics.DrawString(str, fBold, pen, new RectangleF(left, pos, width, panelHeight), MiddleAlignment);
            float nh = pos;
            var slength = ev.Graphics.MeasureString(str, fBold);
            pos = nh + slength.Height;

            str = _storeInfo.Address;
            ev.Graphics.DrawString(str, fData, pen, new RectangleF(left, pos, width, panelHeight), MiddleAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fData);
            pos = nh + slength.Height;

            str = _company.Id;
            ev.Graphics.DrawString(str, fData, pen, new RectangleF(left, pos, width, panelHeight), MiddleAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fData);
            pos = nh + slength.Height;
            pos += 10;

            // The timestamp comes from the clock when the page is rendered, not from the payment
            // result, and its format follows the current culture.
            str = "Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString();
            ev.Graphics.DrawString(str, fData, Brushes.Black, new RectangleF(left, pos, width, panelHeight), LeftAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fData);
            pos = nh + slength.Height;
            pos += 10;


            str = "HEIMILD";
            ev.Graphics.DrawString(str, fBold, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fBold);
            pos = nh + slength.Height;

            // Only the exact string "Y" prints "PIN"; any other value, including an empty one,
            // prints "PIN BYPASS".
            if (_paymentResult.EmvPinVerified.ToString() == "Y") {
                str = "PIN";
            }
            else
            {
                str = "PIN BYPASS";
            }
            ev.Graphics.DrawString(str, fBold, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fBold);
            pos = nh + slength.Height;
            pos += 10;

            var aid = _paymentResult.EftSettlementType.ToString();
            // Only the text before the first '-' is kept and uppercased, so "visa-credit" prints
            // as "VISA". A value without '-' is printed whole.
            str = ((string)aid.Split('-')[0]).ToUpper();
            ev.Graphics.DrawString(str, fBold, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fBold);
            pos = nh + slength.Height;

            str = _paymentResult.Amount.ToString() + " " + _paymentResult.Currency.ToString();
            ev.Graphics.DrawString(str, fBold, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fBold);
            pos = nh + slength.Height;
            pos += 5;

            ev.Graphics.DrawString(line, fDataSmall, Brushes.Black, new RectangleF(left, pos, width, panelHeight), LeftAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(line, fDataSmall);
            pos = nh + slength.Height;

            // The detail rows go into a two-column DataTable only to drive the drawing loop; the
            // table is not used afterwards.
            DataTable table = new DataTable();
            table.Columns.Add("One");
            table.Columns.Add("Two");

            DataRow _ravi = table.NewRow();
            _ravi[0] = "Færsluhirðir";
            _ravi[1] = Helpers.Globals.FaersluHirdir;
            table.Rows.Add(_ravi);

            string _pan = _paymentResult.CardNumber.ToString();
            // Keeps the last four characters and left-pads with '*' to 16, so "4111111111111111"
            // becomes "************1111". A card number shorter than four characters makes
            // Substring throw.
            var _maskedPan = _pan.Substring(_pan.Length - 4).PadLeft(16, '*');
            _ravi = table.NewRow();
            _ravi[0] = _paymentResult.CardSchemeName.ToString();
            _ravi[1] = _maskedPan;
            table.Rows.Add(_ravi);

            _ravi = table.NewRow();
            _ravi[0] = "Heimild";
            // A null auth code prints as "000000".
            _ravi[1] = _paymentResult.BankAuthCode?.ToString() ?? "000000";
            table.Rows.Add(_ravi);

            // Labels are drawn at x 0 rather than left, and values are right-aligned so they end
            // at x = width. Rows step a fixed 15 units instead of being measured.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                str = table.Rows[i][0].ToString();
                ev.Graphics.DrawString(str, fFineDataSmall, Brushes.Black, 0, pos, LeftAlignment);
                str = table.Rows[i][1].ToString();
                ev.Graphics.DrawString(str, fFineDataSmall, Brushes.Black, width, pos, MiddleAlignment);
                pos += 15;
            }

            ev.Graphics.DrawString(line, fDataSmall, Brushes.Black, new RectangleF(left, pos, width, panelHeight), LeftAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(line, fDataSmall);
            pos = nh + slength.Height;
            pos += 5;

            str = "Terminal transaction ID:";
            ev.Graphics.DrawString(str, fData, Brushes.Black, new RectangleF(left, pos, width, panelHeight), LeftAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fData);
            pos = nh + slength.Height;

            str = _paymentResult.RequesterTransRefNum.ToString();
            ev.Graphics.DrawString(str, fFineDataSmall, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
            nh = pos;
            slength = ev.Graphics.MeasureString(str, fFineDataSmall);
            pos = nh + slength.Height;
            pos += 10;

            // _cardHolder selects the section. True gives the cardholder copy, with optional
            // currency-conversion text; false gives the merchant copy, with an optional signature
            // line.
            if (_cardHolder)
            {
                str = "Eintak Korthafa";
                ev.Graphics.DrawString(str, fDataI, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                nh = pos;
                slength = ev.Graphics.MeasureString(str, fDataI);
                pos = nh + slength.Height;
                pos += 10;

                try
                {

                    // The block runs only when the currency used is not "ISK" and DCCFlag is
                    // exactly "Y". If DCCFlag is null, its ToString call throws, and the catch
                    // below handles that.
                    if (_paymentResult.CurrencyUsed != "ISK" && !string.IsNullOrEmpty(_paymentResult.DCCFlag.ToString()) && _paymentResult.DCCFlag == "Y")
                    {
                        // The lazy match with Singleline takes the text from "FX RATE:" up to the
                        // first "MERCHANT.", across line breaks. For example, "FX RATE:
                        // 1.2\nMARGIN 3%\nMERCHANT. EXTRA" captures everything before " EXTRA".
                        var p = @"(FX RATE:.+?MERCHANT\.)";
                        Match m = Regex.Match(_paymentResult.PrintData2.ToString(), p, RegexOptions.Singleline);
                        if (m.Success)
                        {
                            var cardholderWatermark = m.Groups[1].Value;
                            ev.Graphics.DrawString(cardholderWatermark, fDataI, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                            nh = pos;
                            slength = ev.Graphics.MeasureString(cardholderWatermark, fDataI);
                            pos = nh + slength.Height;
                        }
                        // The 30-unit gap is added whether or not the pattern matched.
                        pos += 15;
                        pos += 15;
                    }


                }
                catch (Exception e)
                {
                    // Any failure in this block is rethrown as a plain Exception carrying only the
                    // original message with a prefix, so the original exception type is not passed
                    // on.
                    throw new Exception("PlanetPayReceipt:" + e.Message);
                }

            }
            else
            {
                // Only "Y" adds the signature area: a 30-unit blank gap, a dashed line and a label
                // beneath it.
                var sigRequired = _paymentResult.SignatureRequired;
                if (sigRequired == "Y")
                {
                    pos += 30;
                    ev.Graphics.DrawString(line2, fDataSmall, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                    nh = pos;
                    slength = ev.Graphics.MeasureString(line2, fDataSmall);
                    pos = nh + slength.Height;

                    str = "Undirritun";
                    ev.Graphics.DrawString(str, fDataI, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                    nh = pos;
                    slength = ev.Graphics.MeasureString(str, fDataI);
                    pos = nh + slength.Height;
                    pos += 10;
                }

                str = "Eintak Söluaðila";
                ev.Graphics.DrawString(str, fDataI, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                nh = pos;
                slength = ev.Graphics.MeasureString(str, fDataI);
                pos = nh + slength.Height;
                pos += 10;
            }


            // Any input method other than "S", including null, prints the EMV section.
            if ((string)_paymentResult.CardInputMethod != "S")
            {
                str = "EMV";
                ev.Graphics.DrawString(str, fDataB, Brushes.Black, new RectangleF(left, pos, width, panelHeight), RightAlignment);
                nh = pos;
                slength = ev.Graphics.MeasureString(str, fDataB);
                pos = nh + slength.Height;
                pos += 15;

                DataTable emvTable = new DataTable();
                emvTable.Columns.Add("One");
                emvTable.Columns.Add("Two");

                DataRow _emvRow = emvTable.NewRow();
                _emvRow[0] = "AID";
                _emvRow[1] = _paymentResult.EmvApplicationId.ToString();
                emvTable.Rows.Add(_emvRow);

                _emvRow = emvTable.NewRow();
                _emvRow[0] = "TSI";
                _emvRow[1] = _paymentResult.EmvTransactionStatusInformation.ToString();
                emvTable.Rows.Add(_emvRow);

                _emvRow = emvTable.NewRow();
                _emvRow[0] = "TVR";
                _emvRow[1] = _paymentResult.EmvTerminalVerifResult.ToString();
                emvTable.Rows.Add(_emvRow);

                // This loop uses the same layout as the detail table: labels at x 0, values ending
                // at width, and a fixed 15-unit step per row.
                for (int i = 0; i < emvTable.Rows.Count; i++)
                {
                    str = emvTable.Rows[i][0].ToString();
                    ev.Graphics.DrawString(str, fFineDataSmall, Brushes.Black, 0, pos, LeftAlignment);
                    str = emvTable.Rows[i][1].ToString();
                    ev.Graphics.DrawString(str, fFineDataSmall, Brushes.Black, width, pos, MiddleAlignment);
                    pos += 15;
                }

            }

            // The whole receipt is one page. Nothing checks pos against the page bounds, so
            // content past the printable area is not carried onto another page.
            ev.HasMorePages = false;
        }
    }
}
