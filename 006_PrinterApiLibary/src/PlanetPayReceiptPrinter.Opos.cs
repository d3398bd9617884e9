/*
 * Builds a receipt and sends it to the printer. PrintThroughOPOS starts the buffer, selects a
 * character code table, and fills the body through helpers that share one 55-column table. The
 * discount total from Bukur is passed to Hali. The buffer is then fed, cut, printed and cleared.
 */
using ESC_POS_USB_NET.Enums;
using ESC_POS_USB_NET.Printer;
using Helpers;
using System;
using System.Collections.Generic;
using System.Text;

namespace PrinterApiLibary
{
    partial class PlanetPayReceiptPrinter : DocumentPrinter
    {
        /// <summary>
        /// Returns the ESC/POS "ESC t" sequence, which selects a character code table; the third
        /// byte is the table number.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte ESC = 0x1B;
            byte t = 0x74;
            byte codepage = 16;
            return new List<byte>() { ESC, t, codepage }.ToArray();
        }

        /// <summary>
        /// Returns ESC followed by 0x6D as one cut command.
        /// </summary>
        protected byte[] fullCut()
        {
            byte ESC = 0x1B;
            byte c = 0x6D;

            return new List<byte>() { ESC, c }.ToArray();
        }

        private void PrintThroughOPOS()
        {
            double totalDisc = 0;
            PrinterTable table = new PrinterTable(55);
            
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Encoding enc = Encoding.GetEncoding(1252);

            _printer.InitializePrint();
            // Appended right after initialization so the code table applies to all body text that
            // follows.
            _printer.Append(chgCodepage());
            try
            {
                Haus(table);

                Bukur(table, out totalDisc);

                Hali(totalDisc);
            }
            catch (Exception e)
            {
                // Errors in the body helpers are only logged, so the feed, cut, print and clear
                // steps still run.
                Globals.log4j.Log(e.Message, 1, true);

            }
            _printer.NewLines(4);

            _printer.Append(fullCut()); // cut receipt

            // print document and clear
            _printer.PrintDocument();
            // Emptying the buffer after printing keeps this receipt's bytes out of the next one.
            _printer.Clear();

        }

        private void Hali(double totalDisc)
        {
        }

        private void Bukur(PrinterTable table, out double totalDisc)
        {
            // An out parameter must be assigned before returning, so the discount starts at zero.
            totalDisc = 0;
           
        }
    }
}
