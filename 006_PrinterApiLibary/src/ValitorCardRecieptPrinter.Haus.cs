/*
 * Prints one card-payment receipt by writing to the shared `_printer` in strict sequence: a store
 * header, the date and time, the authorisation result and amount, a card table, the terminal
 * transaction ID, a copy label and an EMV table. The data comes from the instance fields
 * `_storeInfo`, `_company`, `_paymentResult` and `_cardHolder`. Bold, condensed and alignment
 * settings persist on the printer until changed, so each append inherits whatever the earlier
 * calls set. Reordering lines can therefore change how later text is styled.
 */
using ESC_POS_USB_NET.Enums;
using ESC_POS_USB_NET.Printer;
using Helpers;

namespace PrinterApiLibary;

internal partial class ValitorCardRecieptPrinter : DocumentPrinter
{
    private void Haus(PrinterTable table)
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
        _printer.BoldMode(PrinterModeState.Off);
        _printer.Append("HEIMILD");
        // The flag is compared through its string form, so "PIN" prints only when `ToString`
        // yields exactly "True". Any other value prints "PIN BYPASS".
        _printer.Append(_paymentResult.cvmPinVerified.ToString() == "True" ? "PIN" : "PIN BYPASS");
        _printer.NewLines(2);
        _printer.Append(_paymentResult.transType.ToString());
        _printer.BoldMode(PrinterModeState.On);
        // The stored amount is divided by 100 before it is printed, followed by the currency code.
        _printer.Append((_paymentResult.amountTrans / 100).ToString() + " " + _paymentResult.transCurrencyCode.ToString());
        _printer.NewLines(3);
        _printer.BoldMode(PrinterModeState.On);
        _printer.Append("----------------------------------------");
        _printer.NewLines(1);
        // This is a two-column label/value table 55 wide. Its columns are 27 and 23, and only the
        // second `AddColumn` call passes true.
        PrinterTable table3 = new PrinterTable(55);
        table3.AddColumn(new PrinterColumn("", 27, ' ', 7, 0, false, ' ', false, false, ' '), false);
        table3.AddColumn(new PrinterColumn("", 23, ' ', 7, 0, true, ' ', false, false, ' '), true);
        _printer.CondensedMode(PrinterModeState.Off);
        // Rows are buffered in the table and reach the printer only when `AppendToPrinter` runs.
        table3.AddLine("Færsluhirðir", Globals.FaersluHirdir);
        table3.AddLine(_paymentResult.cardScheme.ToString(), _paymentResult.cardPan.ToString());
        table3.AddLine("Heimild", _paymentResult.authorisationCode.ToString());
        table3.AppendToPrinter(_printer);
        _printer.AlignLeft();
        _printer.Append("----------------------------------------------------");
        _printer.NewLines(2);
        _printer.CondensedMode(PrinterModeState.Off);
        _printer.Append("Terminal transaction ID:");
        _printer.AlignCenter();
        _printer.Append(_paymentResult.uti.ToString());
        _printer.AlignLeft();
        _printer.NewLine();
        _printer.AlignCenter();
        _printer.CondensedMode(PrinterModeState.On);
        // `_cardHolder` picks the copy label, so the same method prints both the cardholder and
        // the merchant copy.
        if (_cardHolder)
        {
            _printer.Append("Eintak Korthafa");
        }
        else
        {
            _printer.Append("Eintak Söluaðila");
        }

        _printer.BoldMode(PrinterModeState.Off);
        _printer.Append("EMV");
        _printer.NewLines(2);
        _printer.AlignLeft();
        _printer.BoldMode(PrinterModeState.On);
        _printer.CondensedMode(PrinterModeState.Off);
        // The EMV table uses a 15-wide label column for short tags and a 35-wide value column for
        // longer data.
        PrinterTable table2 = new PrinterTable(55);
        table2.AddColumn(new PrinterColumn("", 15, ' ', 7, 0, false, ' ', false, false, ' '), false);
        table2.AddColumn(new PrinterColumn("", 35, ' ', 7, 0, true, ' ', false, false, ' '), true);
        table2.AddLine("AID", _paymentResult.emvAid.ToString());
        table2.AddLine("ARC", _paymentResult.responseCode.ToString());
        table2.AddLine("TSI", _paymentResult.emvTsi.ToString());
        table2.AddLine("TVR", _paymentResult.emvTvr.ToString());
        table2.AppendToPrinter(_printer);
    }
}
