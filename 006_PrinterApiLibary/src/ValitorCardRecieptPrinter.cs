/*
 * Prints a card payment receipt by one of two routes, chosen once in the constructor. If the
 * default printer's name contains "-OPOS-" in any letter case, Print calls PrintCardReciept;
 * otherwise it prints through a PrintDocument whose pages PrintCardReceiptAllValitor draws. The
 * constructor keeps the payment result, company, card holder flag and store info in fields. Cut
 * sends a cut command and then flushes the buffered printer commands.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using Zen.Barcode;
using ESC_POS_USB_NET.Printer;
using Helpers;
using Newtonsoft.Json;
using ESC_POS_USB_NET.Enums;
using Torlatec.Common.User;

namespace PrinterApiLibary
{
    partial class ValitorCardRecieptPrinter : DocumentPrinter
    {
        protected readonly ESC_POS_USB_NET.Printer.Printer _printer;
        private dynamic _paymentResult;
        private Torlatec.ClientTools.DataModel.CompanyClient _company = null;
        private bool _cardHolder = false;
        private dynamic _storeInfo = null;
        /// <summary>
        /// Read once per instance from DefaultPrinter, so this is the system default printer
        /// at construction time.
        /// </summary>
        string coolPrinter = DefaultPrinter.Name;
        private bool OPOS_prentun = false;
        public ValitorCardRecieptPrinter(ESC_POS_USB_NET.Printer.Printer printer, object PaymentResult, Torlatec.ClientTools.DataModel.CompanyClient company, bool cardHolder, object storeInfo)
        {
            OPOS_prentun = false;
            // ToUpper makes the match case-insensitive, so a default printer named
            // "Receipt-opos-1" selects the OPOS route.
            if (coolPrinter.ToUpper().Contains("-OPOS-")) { OPOS_prentun = true; }
            _printer = printer;
            _company = company;
            _cardHolder = cardHolder;
            _paymentResult = PaymentResult;
            _storeInfo = storeInfo;
        }


        public override void Cut(PaperCutTypes paperCut)
        {
            // Each cut is followed by PrintDocument and Clear, so the buffered commands, cut
            // included, are sent and the buffer is emptied before the next receipt; any other cut
            // type sends nothing.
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

        public override bool Print()
        {
            if (OPOS_prentun)
            {
                // Any exception on this route becomes a false result; the PC route below has no
                // catch, so its exceptions reach the caller.
                try
                {
                    Helpers.Globals.log4j.Log("Valitor coolPrinter=" + coolPrinter, (int)enLogType.Information, true);
                    PrintCardReciept();
                }
                catch { return false; }
            }
            else
            {
                #region PrintFromPC
                PrintDocument pd = new PrintDocument();
                PrinterSettings ps = new PrinterSettings();
                pd.PrintPage += new PrintPageEventHandler(PrintCardReceiptAllValitor);
                // Print raises PrintPage, and the handler attached above draws the receipt onto
                // the page.
                pd.Print();
                #endregion
            }
            return true;
        }
    }
}
