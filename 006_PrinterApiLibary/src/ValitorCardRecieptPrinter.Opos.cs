/*
 * Builds a card receipt as raw ESC/POS bytes in the _printer buffer and prints it.
 * PrintThroughOPOS initializes the buffer, selects a character table, then runs three section
 * writers in order, with Bukur's discount total passed on to Hali. Exceptions from the sections
 * are only logged, so the feed, cut and print still run.
 */
using ESC_POS_USB_NET.Printer;
using Helpers;
using System;
using System.Collections.Generic;
using System.Text;

namespace PrinterApiLibary
{
    internal partial class ValitorCardRecieptPrinter : DocumentPrinter
    {
        /// <summary>
        /// Returns ESC t 16 (27, 116, 16), the ESC/POS select-character-code-table command.
        /// </summary>
        protected byte[] chgCodepage()
        {
            byte code1 = 27;
            byte code2 = 116;
            byte code3 = 16;

            List<byte> pMessage = new List<byte> { code1, code2, code3 };

            return pMessage.ToArray();
        }
        /// <summary>
        /// Returns ESC m (27, 109), an ESC/POS cut command, which is appended after the trailing
        /// blank lines.
        /// </summary>
        protected byte[] fullCut()
        {
            byte code1 = 27;
            byte code2 = 109;
            List<byte> pMessage = new List<byte> { code1, code2 };

            return pMessage.ToArray();
        }
        private void PrintThroughOPOS()
        {
            double totalDisc = 0;

            PrinterTable table = new PrinterTable(55);

            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var codepage = Encoding.GetEncoding(1252);

            _printer.InitializePrint();
            // The code-table command goes straight after initialization so that it comes before
            // any text.
            _printer.Append(chgCodepage());

            try
            {
                Haus(table);
                // Bukur must run before Hali because Hali receives the totalDisc that Bukur sets.
                Bukur(table, out totalDisc);
                Hali(totalDisc);
            }
            catch (Exception ex)
            {
                Globals.log4j.Log(ex.Message, 1, true);
            }

            _printer.NewLines(4);
            _printer.Append(fullCut());
            _printer.PrintDocument();
            _printer.Clear();

        }


        private void Hali(double totalDisc)
        {

        }


        private void Bukur(PrinterTable table, out double totalDisc)
        {
            // An out parameter must be assigned on every path, so the total passed to Hali here is
            // zero.
            totalDisc = 0;
        }

    }
}
