/*
 * Builds a card-payment receipt in an ESC/POS printer buffer and sends it to the printer, unless
 * OPOS printing is switched on, in which case it hands off to PrintThroughOPOS. The receipt has a
 * store header, the date and time, an authorization block with the PIN status and amount, and a
 * card table. It then prints a copy label and an EMV table. Values come from the shared
 * _storeInfo, _company, _paymentResult and _cardHolder fields, which must be set before the call.
 */
using ESC_POS_USB_NET.Enums;
using ESC_POS_USB_NET.Printer;
using Helpers;
using System;
using System.Text;
using Printer = ESC_POS_USB_NET.Printer.Printer;

namespace PrinterApiLibary
{
    partial class PlanetPayReceiptPrinter : DocumentPrinter
    {
        private void PrintCardReciept()
        {
            // With the OPOS flag set, none of the ESC/POS buffer below is built.
            if (OPOS_prentun)
            {
                PrintThroughOPOS();
                return;
            }
            try
            {
                // Lets .NET resolve legacy code pages, which the printer library can need to
                // encode Icelandic characters such as those in "Tími" and "Söluaðila".
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _printer.InitializePrint();
                _printer.BoldMode(PrinterModeState.On);
                _printer.DoubleWidth2();
                _printer.AlignRight();
                // Each Log call at level 333 is a trace written just before the Append it
                // describes.
                Globals.log4j.Log("_printer.Append(_storeInfo.StoreName);", 333, true);
                _printer.Append(_storeInfo.StoreName);
                _printer.BoldMode(PrinterModeState.Off);
                _printer.CondensedMode(PrinterModeState.On);
                Globals.log4j.Log("_printer.Append(_storeInfo.Address);", 333, true);
                _printer.Append(_storeInfo.Address);
                Globals.log4j.Log("_printer.Append(_company.Id);", 333, true);
                _printer.Append(_company.Id);
                _printer.NewLine();
                _printer.AlignLeft();
                Globals.log4j.Log("_printer.Append($\"Dags: { DateTime.Now.ToShortDateString()}    Tími: { DateTime.Now.ToShortTimeString()}\");", 333, true);
                // Both values use the current culture's short date and time formats.
                _printer.Append("Dags: " + DateTime.Now.ToShortDateString()
                    + "     Tími: " + DateTime.Now.ToShortTimeString());
                _printer.CondensedMode(PrinterModeState.Off);
                _printer.NewLines(3);
                _printer.AlignCenter();
                _printer.BoldMode(PrinterModeState.On);
                Globals.log4j.Log("_printer.Append(\"HEIMILD\");", 333, true);
                _printer.Append("HEIMILD");
                Globals.log4j.Log("_printer.Append(_paymentResult.cvmPinVerified.ToString() == \"True\" ? \"PIN\" : \"PIN BYPASS\");", 333, true);
                // Prints "PIN" only when the value's string form is exactly "Y". Any other value,
                // such as "N", prints "PIN BYPASS".
                _printer.Append(_paymentResult.EmvPinVerified.ToString()=="Y"?"PIN":"PIN BYPASS");
                _printer.NewLines(2);
                Globals.log4j.Log("_printer.Append(_paymentResult.transType.ToString());", 333, true);
                _printer.Append("");
                Globals.log4j.Log("_printer.Append((_paymentResult.amountTrans / 100).ToString() + \" \" + _paymentResult.transCurrencyCode.ToString());", 333, true);
                // The amount is printed through its own ToString, with no scaling or currency
                // formatting here.
                _printer.Append(_paymentResult.Amount.ToString() + " " + _paymentResult.Currency.ToString());
                _printer.NewLines(3);
                _printer.BoldMode(PrinterModeState.Off);
                _printer.Separator('-');
                _printer.NewLines(1);
                // A 64-character-wide table with a 27-character label column and a 23-character
                // value column, so labels and card values sit side by side.
                PrinterTable cardTable = new PrinterTable(64);
                cardTable.AddColumn(new PrinterColumn("", 27), false);
                cardTable.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true), true);
                _printer.CondensedMode(PrinterModeState.On);
                cardTable.AddLine(new string[] { "Færsluhirðir", Globals.FaersluHirdir });
                cardTable.AddLine(_paymentResult.CardSchemeLabel.ToString(), _paymentResult.CardNumber.ToString());
                cardTable.AddLine("Heimild", _paymentResult.BankAuthCode.ToString());
                // The rows are only written into the printer buffer here; nothing is printed until
                // PrintDocument.
                cardTable.AppendToPrinter(_printer);
                _printer.AlignLeft();
                _printer.Separator('-');
                _printer.NewLines(2);
                _printer.CondensedMode(PrinterModeState.On);
                Globals.log4j.Log("_printer.Append(\"Terminal transaction ID: \");", 333, true);
                _printer.Append("Terminal transaction ID:");
                _printer.AlignCenter();
                Globals.log4j.Log("_printer.Append(_paymentResult.uti.ToString());", 333, true);
                _printer.Append("");
                _printer.AlignLeft();
                _printer.NewLine();
                _printer.AlignCenter();
                _printer.CondensedMode(PrinterModeState.Off);
                Globals.log4j.Log("if (_cardHolder) _printer.Append(\"Eintak Korthafa\");", 333, true);
                // _cardHolder chooses which copy label goes on this receipt: the cardholder's copy
                // when true, otherwise the merchant's copy.
                if (_cardHolder) {
                    _printer.Append("Eintak Korthafa");
                } else {
                    _printer.Append("Eintak Söluaðila");
                }
                _printer.BoldMode(PrinterModeState.On);
                Globals.log4j.Log("_printer.Append(\"EMV\");", 333, true);
                _printer.Append("EMV");
                _printer.NewLines(2);
                _printer.AlignLeft();
                _printer.BoldMode(PrinterModeState.Off);
                _printer.CondensedMode(PrinterModeState.On);
                // The EMV table narrows the label column to 15 characters for short tags such as
                // AID, which leaves 35 for the value.
                PrinterTable emvTable = new PrinterTable(64);
                emvTable.AddColumn(new PrinterColumn("", 15), false);
                emvTable.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true), true);
                emvTable.AddLine("AID", _paymentResult.EmvApplicationId.ToString());
                Globals.log4j.Log("emvTable.AppendToPrinter(_printer);", 333, true);
                emvTable.AppendToPrinter(_printer);
                _printer.NewLines(2);

                // Sends the whole buffered receipt. Clear then empties the buffer so the next
                // receipt starts from nothing.
                _printer.PrintDocument();
                _printer.Clear();

            }
            catch
            {
                // Exceptions reach the caller unchanged. Because Clear sits inside the try, a
                // failure before it leaves the buffer holding the partial receipt.
                throw;
            }
        }
    }
}
