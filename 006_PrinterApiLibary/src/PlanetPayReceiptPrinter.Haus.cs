/*
 * Builds the body of a card payment receipt by sending text and formatting commands to _printer.
 * Store details come from _storeInfo and _company, and transaction details come from
 * _paymentResult. Bold, condensed, width and alignment settings stay on the printer until changed,
 * so each Append prints with whatever modes were set before it, and the order of calls fixes the
 * layout. The receipt runs from the store header and date, through the authorization and amount,
 * to two two-column tables: one for the acquirer, card and auth code, and one for EMV data.
 */
using ESC_POS_USB_NET.Enums;
using Helpers;
using System;
using System.Linq;

namespace PrinterApiLibary
{
    partial class PlanetPayReceiptPrinter : DocumentPrinter
    {
        private void Haus(PrinterTable table)
        {
            // Double width and right alignment set here stay in force for the store name, address
            // and company id lines, until the later AlignLeft.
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
            // Both parts use the current culture's short date and time formats, so the printed
            // form follows the machine's regional settings.
            _printer.Append("Dags: " + DateTime.Now.ToShortDateString() + "     Tími: " + DateTime.Now.ToShortTimeString());
            _printer.CondensedMode(PrinterModeState.On);
            _printer.NewLines(3);
            _printer.AlignCenter();

            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("HEIMILD");

            // Only the exact string "Y" prints PIN; anything else prints PIN BYPASS.
            _printer.Append(_paymentResult.EmvPinVerified.ToString() == "Y" ? "PIN" : "PIN BYPASS");


            _printer.NewLines(2);
            _printer.Append(_paymentResult.EftSettlementType.ToString());

            // The amount comes in whole units.
            _printer.Append(_paymentResult.Amount.ToString() + " " + _paymentResult.Currency.ToString());
            

            _printer.NewLines(3);
            _printer.BoldMode(PrinterModeState.On);
            _printer.Append("----------------------------------------");
            _printer.NewLines(1);

            // Rows are only collected by AddLine and reach the printer at AppendToPrinter, so the
            // condensed-off setting just below is in effect when they print.
            PrinterTable table1 = new PrinterTable(55);
            table1.AddColumn(new PrinterColumn("", 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
            table1.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true, ' ', false, false, ' '), true);
            _printer.CondensedMode(PrinterModeState.Off);

            table1.AddLine("Færsluhirðir", Globals.FaersluHirdir);
            table1.AddLine(_paymentResult.CardSchemeName.ToString(), _paymentResult.CardNumber.ToString());
            table1.AddLine("Heimild", _paymentResult.BankAuthCode.ToString());
            table1.AppendToPrinter(_printer);
            _printer.AlignLeft();
            _printer.Append("----------------------------------------------------");
            _printer.NewLines(2);

            _printer.CondensedMode(PrinterModeState.Off);
            _printer.Append("Terminal transaction ID:");
            _printer.AlignCenter();
            _printer.Append(_paymentResult.RequesterTransRefNum.ToString());
            _printer.AlignLeft();
            _printer.NewLine();

            _printer.AlignCenter();
            _printer.CondensedMode(PrinterModeState.On);

            // This is the only output that depends on _cardHolder; everything else prints
            // identically on both copies.
            if (_cardHolder)
                _printer.Append("Eintak Korthafa");
            else
                _printer.Append("Eintak Söluaðila");

            _printer.BoldMode(PrinterModeState.Off);
            _printer.Append("EMV");
            _printer.NewLines(2);

            _printer.AlignLeft();
            _printer.BoldMode(PrinterModeState.On);
            _printer.CondensedMode(PrinterModeState.Off);

            // This table uses column widths 15 and 35, so the short tag names get a narrow first
            // column and the values a wide second one.
            PrinterTable table2 = new PrinterTable(55);
            table2.AddColumn(new PrinterColumn("", 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
            table2.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true, ' ', false, false, ' '), true);


            // Rows print in the order they are added here, once AppendToPrinter runs.
            table2.AddLine("AID", _paymentResult.EmvApplicationId.ToString());
            table2.AddLine("ARC", _paymentResult.EmvAuthorizationResponseCode.ToString());
            table2.AddLine("TSI", _paymentResult.EmvTransactionStatusInformation.ToString());
            table2.AddLine("TVR", _paymentResult.EmvTerminalVerifResult.ToString());
            table2.AppendToPrinter(_printer);
        }
    }
}
