/*
 * Draws one card payment receipt onto the print page's graphics surface, top to bottom, using a
 * running vertical offset that grows after each drawn line. It reads the class's printer name,
 * store and company details, payment result and cardholder flag. The printer name picks the font
 * sizes and column width. The page then shows, in order: a store header, the print time, the
 * authorisation heading with PIN status, the transaction type and amount, and a two-column card
 * block. After that come the terminal transaction ID, the copy label (with a signature line on
 * merchant copies when required) and an EMV two-column block. The whole receipt is emitted as a
 * single page.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using Helpers;

namespace PrinterApiLibary
{
    internal partial class ValitorCardRecieptPrinter : DocumentPrinter
    {
        /// <summary>
        /// Each block is drawn at the current yPos, and yPos is then advanced by the measured text
        /// height or a fixed gap, so the order of statements is the order on paper. A block
        /// inserted anywhere must advance yPos the same way, or it will overprint the next one.
        /// </summary>
        private void PrintCardReceiptAllValitor(object sender, PrintPageEventArgs ev)
        {
            float leftMargin = 5;
            float yPos = 5;
            // posX serves both as the width of every layout rectangle and as the right edge of the
            // value column in the two-column loops. posY stays 0 and is used only as the rectangle
            // height; vertical position comes solely from yPos.
            float posX = 0;
            float posY = 0;
            Font font;
            Font font1;
            Font font2;
            Font font3;
            Font amtFont1;
            Font amtFont2;
            Font font7;
            SolidBrush drawBrush;

            // The match is an exact, case-sensitive string comparison. Only these two names get
            // the larger 9pt font2/font3, the 8pt amtFont2 and width 270; any other printer gets
            // 8pt, 7pt and width 280.
            if (coolPrinter == "EPSON TM-T88V Receipt" || coolPrinter == "THERMAL Receipt Printer")
            {
                font = new Font("Arial", 8f, FontStyle.Bold);
                font1 = new Font("Arial", 8f, FontStyle.Regular);

                font2 = new Font("Arial", 9f, FontStyle.Regular);
                font3 = new Font("Arial", 9f, FontStyle.Bold);

                amtFont1 = new Font("Arial", 8f, FontStyle.Regular);
                amtFont2 = new Font("Arial", 8f, FontStyle.Regular);

                font7 = new Font("Arial", 10f, FontStyle.Regular);

                drawBrush = new SolidBrush(Color.Black);

                posX = 270;
            }
            else
            {
                font = new Font("Arial", 8f, FontStyle.Bold);
                font1 = new Font("Arial", 8f, FontStyle.Regular);

                font2 = new Font("Arial", 8f, FontStyle.Regular);
                font3 = new Font("Arial", 8f, FontStyle.Bold);

                amtFont1 = new Font("Arial", 8f, FontStyle.Regular);
                amtFont2 = new Font("Arial", 7f, FontStyle.Regular);

                font7 = new Font("Arial", 10f, FontStyle.Regular);

                drawBrush = new SolidBrush(Color.Black);

                posX = 280;
            }

            // Alignment applies inside the rectangle from leftMargin to leftMargin + posX. With
            // width 270, right-aligned text therefore ends at x = 275 and centred text is centred
            // on x = 140.
            StringFormat strFormat = new StringFormat { Alignment = StringAlignment.Center };
            StringFormat strFormatLeft = new StringFormat { Alignment = StringAlignment.Near };
            StringFormat strFormatRight = new StringFormat { Alignment = StringAlignment.Far };

            string sLine1 = "---------------------------------------------------------------------";
            string sLine2 = "-------------------------------------------------";

            Globals.log4j.Log("PrintCardReciept", 333, true);

            // The store name, address and company id are right-aligned in the header, using the
            // bold font for the name and font2 for the rest.
            string text = _storeInfo.StoreName;
            ev.Graphics.DrawString(text, font, drawBrush, new RectangleF(leftMargin, yPos, posX, posY), strFormatRight);
            yPos += ev.Graphics.MeasureString(text, font).Height;

            text = _storeInfo.Address;
            ev.Graphics.DrawString(text, font2, drawBrush, new RectangleF(leftMargin, yPos, posX, posY), strFormatRight);
            yPos += ev.Graphics.MeasureString(text, font2).Height;

            text = _company.Id;
            ev.Graphics.DrawString(text, font2, drawBrush, new RectangleF(leftMargin, yPos, posX, posY), strFormatRight);
            yPos += ev.Graphics.MeasureString(text, font2).Height;

            yPos += 10f;

            // Uses the clock at the moment of printing, not a time carried in the payment result,
            // formatted in the current culture's short date and time forms.
            text = "Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString();
            ev.Graphics.DrawString(text, font2, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormatLeft);
            yPos += ev.Graphics.MeasureString(text, font2).Height;

            yPos += 10f;

            text = "HEIMILD";
            ev.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, font).Height;

            // The test compares the value's string form, so anything whose ToString() is not
            // exactly "True" prints PIN BYPASS.
            if (_paymentResult.cvmPinVerified.ToString() == "True")
            {
                text = "PIN";
            }
            else text = "PIN BYPASS";

            ev.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, font).Height;

            yPos += 10f;

            text = _paymentResult.transType.ToString();
            ev.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, font).Height;

            // The stored amount is divided by 100 before printing, so 12500 prints as "125"
            // followed by the currency code.
            text = (_paymentResult.amountTrans / 100).ToString() + " " + _paymentResult.transCurrencyCode.ToString();
            ev.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, font).Height;

            yPos += 5f;

            ev.Graphics.DrawString(sLine1, amtFont1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormatLeft);
            yPos += ev.Graphics.MeasureString(sLine1, amtFont1).Height;

            // The table only holds label/value pairs in row order for the loop below; each row's
            // first column is the label and its second the value.
            DataTable dataTable = new DataTable();

            dataTable.Columns.Add("One");
            dataTable.Columns.Add("Two");

            DataRow dataRow = dataTable.NewRow();
            dataRow[0] = "Færsluhirðir";
            dataRow[1] = Globals.FaersluHirdir;
            dataTable.Rows.Add(dataRow);

            dataRow = dataTable.NewRow();
            dataRow[0] = _paymentResult.cardScheme.ToString();
            dataRow[1] = _paymentResult.cardPan.ToString();
            dataTable.Rows.Add(dataRow);

            dataRow = dataTable.NewRow();
            dataRow[0] = "Heimild";
            dataRow[1] = _paymentResult.authorisationCode.ToString();
            dataTable.Rows.Add(dataRow);

            // Labels are drawn left-aligned from x = 0 rather than leftMargin. Values are drawn
            // Far-aligned at the point posX, so their right edge lines up at posX. Each row
            // advances yPos by a fixed 15 regardless of font height, so these three rows add 45.
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                text = dataTable.Rows[i][0].ToString();
                ev.Graphics.DrawString(text, amtFont2, Brushes.Black, 0, yPos, strFormatLeft);
                text = dataTable.Rows[i][1].ToString();
                ev.Graphics.DrawString(text, amtFont2, Brushes.Black, posX, yPos, strFormatRight);
                yPos += 15;
            }

            ev.Graphics.DrawString(sLine1, amtFont1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormatLeft);
            yPos += ev.Graphics.MeasureString(sLine1, amtFont1).Height;

            yPos += 5f;

            text = "Terminal transaction ID:";
            ev.Graphics.DrawString(text, font2, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormatLeft);
            yPos += ev.Graphics.MeasureString(text, font2).Height;

            // The terminal transaction identifier is centred under its left-aligned caption in the
            // smaller amtFont2.
            text = _paymentResult.uti.ToString();
            ev.Graphics.DrawString(text, amtFont2, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, amtFont2).Height;

            yPos += 10f;

            // A cardholder copy gets only its copy label. A merchant copy gets a signature area
            // first when the payment result asks for one, then its own copy label.
            if (_cardHolder)
            {
                text = "Eintak Korthafa";
                ev.Graphics.DrawString(text, font1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
                yPos += ev.Graphics.MeasureString(text, font1).Height;
            }
            else
            {
                // The cast requires cvmSigRequired to hold a boolean value.
                if ((bool)_paymentResult.cvmSigRequired == true)
                {
                    // The extra 30 units of blank space above the rule leave room for a
                    // handwritten signature.
                    yPos += 30f;
                    ev.Graphics.DrawString(sLine2, amtFont1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
                    yPos += ev.Graphics.MeasureString(sLine2, amtFont1).Height;

                    text = "Undirritun";
                    ev.Graphics.DrawString(text, font1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
                    yPos += ev.Graphics.MeasureString(text, font1).Height;

                    yPos += 10f;

                }
                text = "Eintak Söluaðila";
                ev.Graphics.DrawString(text, font1, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
                yPos += ev.Graphics.MeasureString(text, font1).Height;

            }

            // The EMV heading uses the bold font3, then a 15-unit gap precedes the EMV data rows.
            text = "EMV";
            ev.Graphics.DrawString(text, font3, Brushes.Black, new RectangleF(leftMargin, yPos, posX, posY), strFormat);
            yPos += ev.Graphics.MeasureString(text, font3).Height;

            yPos += 15f;

            // These four EMV rows use the same label/value layout as the card block above, adding
            // 60 units to yPos.
            DataTable dataTable2 = new DataTable();

            dataTable2.Columns.Add("One");
            dataTable2.Columns.Add("Two");

            DataRow dataRow2 = dataTable2.NewRow();
            dataRow2[0] = "AID";
            dataRow2[1] = _paymentResult.emvAid.ToString();
            dataTable2.Rows.Add(dataRow2);

            dataRow2 = dataTable2.NewRow();
            dataRow2[0] = "ARC";
            dataRow2[1] = _paymentResult.responseCode.ToString();
            dataTable2.Rows.Add(dataRow2);

            dataRow2 = dataTable2.NewRow();
            dataRow2[0] = "TSI";
            dataRow2[1] = _paymentResult.emvTsi.ToString();
            dataTable2.Rows.Add(dataRow2);

            dataRow2 = dataTable2.NewRow();
            dataRow2[0] = "TVR";
            dataRow2[1] = _paymentResult.emvTvr.ToString();
            dataTable2.Rows.Add(dataRow2);

            for (int i = 0; i < dataTable2.Rows.Count; i++)
            {
                text = dataTable2.Rows[i][0].ToString();
                ev.Graphics.DrawString(text, amtFont2, Brushes.Black, 0, yPos, strFormatLeft);
                text = dataTable2.Rows[i][1].ToString();
                ev.Graphics.DrawString(text, amtFont2, Brushes.Black, posX, yPos, strFormatRight);
                yPos += 15;
            }

            // No further PrintPage call is requested, so anything drawn past the bottom of the
            // page is not continued on another sheet.
            ev.HasMorePages = false;
        }
    }

}
