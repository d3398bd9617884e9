using ESCPOS_NET;
using Torlatec.ClientTools.DataModel;
using System.Linq;

namespace PrinterApiLibary
{
    public static class CardReceiptPrinter
    {
        /// <summary>
        /// Prints a card receipt from HTML content
        /// </summary>
        /// <param name="printer">ESC/POS printer instance</param>
        /// <param name="receiptHtml">HTML content of the receipt</param>
        /// <param name="lineWidth">Line width in characters (default 42)</param>
        public static void PrintReceipt(IEscPosPrinter printer, string receiptHtml, int lineWidth = 42)
        {
            // Null or empty HTML prints nothing and leaves the printer untouched.
            if (string.IsNullOrEmpty(receiptHtml))
                return;

            // A new converter is built for every receipt, so no state carries over from one copy
            // to the next.
            var converter = new HtmlToEscPosConverter(printer, lineWidth);
            converter.PrintHtmlReceipt(receiptHtml);
        }

        /// <summary>
        /// Prints both merchant and customer receipts
        /// </summary>
        public static void PrintBothReceipts(IEscPosPrinter printer, string merchantReceiptHtml, string customerReceiptHtml, int lineWidth = 42)
        {
            // Either copy may be missing; only the copies with content are printed.
            if (!string.IsNullOrEmpty(merchantReceiptHtml))
            {
                PrintReceipt(printer, merchantReceiptHtml, lineWidth);
            }

            if (!string.IsNullOrEmpty(customerReceiptHtml))
            {
                // The customer copy always prints after the merchant copy when both are present.
                PrintReceipt(printer, customerReceiptHtml, lineWidth);
            }
        }

    }
}
