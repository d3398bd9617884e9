/*
 * Prints a card payment receipt from the shared `_printer`, `_storeInfo`, `_company` and
 * `_paymentResult` fields of this partial class, or hands the job to the OPOS path when
 * `OPOS_prentun` is set. On the ESC/POS path, the output is buffered step by step: a store header,
 * the current date and time, and authorisation lines with type and amount. A two-column
 * acquirer/card table, the terminal transaction ID, a copy label chosen by `_cardHolder` and an
 * EMV table follow. The buffer is then printed and cleared. Most appends are preceded by a log
 * line holding the call's text.
 */
using ESC_POS_USB_NET.Printer;
using Helpers;
using System;

namespace PrinterApiLibary
{
    partial class ValitorCardRecieptPrinter : DocumentPrinter
    {
        void PrintCardReciept()
        {
            // When `OPOS_prentun` is true, the OPOS printer produces the receipt and none of the
            // ESC/POS steps below run.
            if (OPOS_prentun)
            {
                  PrintThroughOPOS();
              return;
            }
                

            try
            {
                // Registers the code page encoding provider, so that legacy code page encodings
                // can be obtained on .NET Core runtimes; registering it again on later receipts is
                // harmless.
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                _printer.InitializePrint();
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                _printer.DoubleWidth2();
                _printer.AlignRight();
                Globals.log4j.Log($"_printer.Append(_storeInfo.StoreName);");
                _printer.Append(_storeInfo.StoreName);
                
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
                
                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(_storeInfo.Address);");
                _printer.Append(_storeInfo.Address);
                Globals.log4j.Log($"_printer.Append(_company.Id);");
                _printer.Append(_company.Id);
                _printer.NewLine();
                _printer.AlignLeft();
                Globals.log4j.Log("_printer.Append($\"Dags: { DateTime.Now.ToShortDateString()}    Tími: { DateTime.Now.ToShortTimeString()}\");");
                _printer.Append($"Dags: { DateTime.Now.ToShortDateString()}     Tími: { DateTime.Now.ToShortTimeString()}");
                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);

                _printer.NewLines(3);
                _printer.AlignCenter();
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(\"HEIMILD\");");
                _printer.Append("HEIMILD");                                 
                Globals.log4j.Log($"_printer.Append(_paymentResult.cvmPinVerified.ToString() == \"True\" ? \"PIN\" : \"PIN BYPASS\");");
                // The check compares the string form with "True", so a bool `true` prints PIN. Any
                // other value, including a lowercase "true" string, prints PIN BYPASS.
                _printer.Append(_paymentResult.cvmPinVerified.ToString() == "True" ? "PIN" : "PIN BYPASS");
                _printer.NewLines(2);
                Globals.log4j.Log($"_printer.Append(_paymentResult.transType.ToString());");
                _printer.Append(_paymentResult.transType.ToString());
                Globals.log4j.Log($"_printer.Append((_paymentResult.amountTrans / 100).ToString() + \" \" + _paymentResult.transCurrencyCode.ToString());");
                // The amount is divided by 100 to turn minor units into whole units. With an
                // integer `amountTrans`, the remainder is dropped: 12345 prints as "123" followed
                // by the currency code.
                _printer.Append((_paymentResult.amountTrans / 100).ToString() + " " + _paymentResult.transCurrencyCode.ToString());
                _printer.NewLines(3);
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
                _printer.Separator('-');
                _printer.NewLines(1);

                PrinterTable table = new PrinterTable();

                // The two columns are 27 and 23 characters wide, 50 in total. The second column is
                // padded on the left, so card and authorisation values line up at the right edge.
                table.AddColumn(new PrinterColumn("", 27, ' '), false);
                table.AddColumn(new PrinterColumn("", 23, ' ', padLeft:true), true);

                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                table.AddLine("Færsluhirðir", Globals.FaersluHirdir );
                table.AddLine(_paymentResult.cardScheme.ToString(), _paymentResult.cardPan.ToString());
                table.AddLine("Heimild", _paymentResult.authorisationCode.ToString());
                table.AppendToPrinter(_printer);
                _printer.AlignLeft();
                _printer.Separator('-');
                _printer.NewLines(2);
                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(\"Terminal transaction ID: \");");
                _printer.Append("Terminal transaction ID:");
                _printer.AlignCenter();
                Globals.log4j.Log($"_printer.Append(_paymentResult.uti.ToString());");
                _printer.Append(_paymentResult.uti.ToString());
                _printer.AlignLeft();
                _printer.NewLine();
                _printer.AlignCenter();
                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
                Globals.log4j.Log($"if (_cardHolder) _printer.Append(\"Eintak Korthafa\");");
                // `_cardHolder` picks the label: the cardholder copy when true, the merchant copy
                // otherwise.
                if (_cardHolder)
                    _printer.Append("Eintak Korthafa"); else
                    _printer.Append("Eintak Söluaðila");
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                Globals.log4j.Log($"_printer.Append(\"EMV\");");
                _printer.Append("EMV");
                _printer.NewLines(2);
                _printer.AlignLeft();
                _printer.BoldMode(ESC_POS_USB_NET.Enums.PrinterModeState.On);
                _printer.CondensedMode(ESC_POS_USB_NET.Enums.PrinterModeState.Off);
                PrinterTable emvTable = new PrinterTable();

                // The EMV columns are 15 and 35 characters wide. Together they keep the same
                // 50-character width as the first table, with the tag values right-aligned.
                emvTable.AddColumn(new PrinterColumn("", 15, ' '), false);
                emvTable.AddColumn(new PrinterColumn("", 35, ' ', padLeft: true), true);

                emvTable.AddLine("AID", _paymentResult.emvAid.ToString());
                emvTable.AddLine("ARC", _paymentResult.responseCode.ToString());
                emvTable.AddLine("TSI", _paymentResult.emvTsi.ToString());
                emvTable.AddLine("TVR", _paymentResult.emvTvr.ToString());

                Globals.log4j.Log($"emvTable.AppendToPrinter(_printer);");
                emvTable.AppendToPrinter(_printer);
                _printer.NewLines(2);
                // `PrintDocument` sends everything buffered since `InitializePrint`. `Clear` then
                // empties the buffer, so the next receipt does not repeat this one. If printing
                // throws, `Clear` is skipped.
                _printer.PrintDocument();
                _printer.Clear();
            }
            catch
            {
                // A bare rethrow passes the exception to the caller with its original stack trace.
                throw;
            }
        }
    }
}
