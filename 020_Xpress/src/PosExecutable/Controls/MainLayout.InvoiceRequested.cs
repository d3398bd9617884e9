/*
 * Finishes a sale once the payment card asks for an invoice. It settles the payment records, opens
 * the cash drawer if the config allows, and starts posting the invoice while the receipt prompt is
 * open. When posting finishes, it prints, emails or prints a PDF of the receipt, depending on the
 * choice made in the prompt. After a successful posting it books credit notes, gift cards, wallet
 * top-ups and split payments, then resets the screen for the next sale. Any failure gives back
 * amounts taken from gift cards and credit notes, logs the error remotely and shows it to the
 * user.
 */
#nullable enable
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.DataModel;
using Xpress.Controls.Payment;
using Xpress.Models;
using PaymentTypes = Xpress.Models.PaymentTypes;
using Xpress.Util;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xpress.Controls.Base;
using Helpers;
using Environment = System.Environment;
using NuGet.Versioning;
using WPFLocalizeExtension.Engine;

namespace PosExecutable.Controls;
#nullable enable

public partial class MainLayout
{
    /// <summary>
    /// Because the handler is async void, nothing outside can catch its exceptions. That is why
    /// everything after posting sits inside one try/catch that handles refunds and error display
    /// itself.
    /// </summary>
    private async void PaymentCard_OnInvoiceRequested(object? sender, EventArgs e)
    {
        // Both are declared before the try so the catch block can close the prompt and report the
        // posting's Err code even when the failure comes after posting.
        ReceiptPrompt? receiptPrompt = null;
        (InvoicePostingResult? result, byte[]? pdfData) invoiceRes = new(null, null);

        if (Config.Simulate)
            Globals.log4j.Log($"Undirbúningur til að klára sölu með hermun.");
        else
            Globals.log4j.Log($"Undirbúningur til að klára sölu án hermunar.");

        // If there's a Remainder suggestion, cast it to a remainder
        SetPaymentMethodFromRecord();

        // Open register if wanted
        if (Config.AlwaysOpenRegister && Config.RegisterEnable)
            paymentCard.OpenCashDrawer();
        else if (ViewModel.PaymentRecords.Any(o => o.PaymentType is PaymentTypes.Cash or PaymentTypes.Remainder) && Config.RegisterEnable)
            paymentCard.OpenCashDrawer();

        // Only the first Remainder record is shown. Math.Abs means a Remainder of -500 and one of
        // 500 both appear as 500 in the prompt.
        var Remainder = ViewModel.PaymentRecords.FirstOrDefault(o => o.PaymentType == PaymentTypes.Remainder);
        if (Remainder is not null)
        {
            // The localized text is joined straight to the number, with no separator added here.
            new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("GiveBackPrompt", null, LocalizeDictionary.Instance.Culture).ToString() + Math.Abs(Remainder.Amount), MessageType.Info, MessageButtons.Ok).ShowDialog();
        }

        // PostInvoice runs after this loop, so it sees QtyNow equal to Qty on every order line.
        foreach (var line in ViewModel.OrderLines)
            line.QtyNow = line.Qty;

        // The posting task is started but not awaited here, so it runs while the receipt prompt is
        // open. It is awaited inside the try so that its errors reach the catch.
        var invoice = PostInvoice();
        receiptPrompt = new ReceiptPrompt();

        // If the amount is not over 12000, then disable the tax print button
        double price = 0;
        // The check is made in ISK, converting first if the sale is in another currency. For
        // example, a total that GetIsk converts to 11500 leaves the tax print button disabled,
        // while 12000 or more leaves it enabled.
        if (ViewModel.CurrentCurrency != Currencies.ISK)
        {
            price = ViewModel.CurrencyCalculator.GetIsk(ViewModel.CurrentCurrency, ViewModel.OrderLineTotal);
        }
        else
        {
            price = ViewModel.OrderLineTotal;
        }
        if (price < 12000)
        {
            receiptPrompt.btnTaxPrint.IsEnabled = false;
        }

        // This hides the button entirely, whatever the amount check above decided.
        if (Config.DisableTaxFree)
        {
            receiptPrompt.btnTaxPrint.Visibility = Visibility.Collapsed;
        }

        // The PDF print button is shown only when a PDF printer setting is present.
        if (Config.EnableOrOverridePdfPrinter == null)
        {
            receiptPrompt.btnPdfPrint.Visibility = Visibility.Collapsed;
        }

#pragma warning disable CA1416
        // The prompt gets this layout's DataContext, and ShowDialog blocks until it closes. The
        // receipt choice read from ViewModel below is therefore whatever stands once the prompt is
        // dismissed.
        receiptPrompt.DataContext = DataContext;
        receiptPrompt.ShowDialog();
#pragma warning restore CA1416

        try
        {
            // Awaiting here rethrows any posting failure into the outer catch. A result without a
            // header is turned into an exception so it takes the same refund path.
            invoiceRes = await invoice;

            if (invoiceRes.result?.Header is null)
                throw new Exception("Payment failed");

            // This inner try keeps print and email failures away from the outer catch. A receipt
            // that fails to print therefore doesn't refund gift cards or credit notes on an
            // invoice that was already posted.
            try
            {
                // What prompt was used? Print or email?
                switch (ViewModel.receiptType)
                {
                    case ReceiptType.Receipt:
                        Globals.log4j.Log($"startPrinting(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId, ReceiptType.Receipt);", 1000);
                        // Receipt and TaxFree both go through startPrinting with an empty string
                        // argument and differ only in the receipt type passed.
                        startPrinting(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId, ReceiptType.Receipt, string.Empty, invoiceRes.result);
                        break;
                    case ReceiptType.ReceiptWithSsn:
                        Globals.log4j.Log($"printWithSSn(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId, ReceiptType.Receipt);", 1000);
                        // ReceiptWithSsn uses printWithSSn but passes ReceiptType.Receipt as the
                        // type.
                        printWithSSn(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId,
                            ReceiptType.Receipt, invoiceRes.result);
                        break;
                    case ReceiptType.TaxFree:
                        Globals.log4j.Log($"startPrinting(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId, ReceiptType.TaxFree);", 1000);
                        startPrinting(invoiceRes.result.Header.InvoiceNum, invoiceRes.result.Header.RowId,
                            ReceiptType.TaxFree, string.Empty, invoiceRes.result);
                        break;
                    case ReceiptType.Pdf:
                        Globals.log4j.Log($"var emailResult = await new InvoiceAPI(api).SendInvoice(invoiceRes.result.Header, ViewModel.email, true);", 1000);
                        // A SendInvoice result of 0 is treated as sent. Any other value is logged
                        // and shown as an error dialog, but the sale still carries on.
                        var emailResult = await new InvoiceAPI(api).SendInvoice(invoiceRes.result.Header, ViewModel.email, true);

                        if (emailResult == 0)
                        {
                            var choice = new DialogPrompt("Tölvupóstur hefur verið sendur", MessageType.Info, MessageButtons.Ok);
                            choice.ShowDialog();
                        }
                        else
                        {
                            Globals.log4j.Log($"emailResult={emailResult}");
                            var choice = new DialogPrompt("Villa við sendingu tölvupósts", MessageType.Info, MessageButtons.Ok);
                            choice.ShowDialog();
                        }
                        break;
                    case ReceiptType.PrintPdf:
                        // The invoice PDF is fetched from the API and then handed to the local PDF
                        // printer.
                        var pdfFile = await new InvoiceAPI(api).GetInvoicePdf(invoiceRes.result.Header);
                        PrintPdf(pdfFile);
                        break;
                    case ReceiptType.None:
                        break;
                }
            }
            catch (Exception prtex)
            {
                // Dispatcher.Invoke makes the error dialog show on the UI thread.
                Exception ex = prtex;
                Dispatcher.Invoke(() => new DialogPrompt($"Villa við prentun\n{ex.Message}", MessageType.Error, MessageButtons.Ok).ShowDialog());
            }


            // res can't be null here, because a missing header already threw. When Err is not 0,
            // none of the bookings below run and ClearAllAndSetupNew is skipped, so the current
            // sale stays on screen.
            var res = invoiceRes.result;
            if (res.Err is 0)
            {
                //  Bóka inneignarnótu
                if (ViewModel.IsCreditNote is not null)
                {
                    // Save Credit Note to the Database
                    await api.Insert(ViewModel.IsCreditNote);

                    // Print CreditNote
                    dynamic storeInfo = new ExpandoObject();
                    // PrintFunctions receives the store's address and name through this dynamic
                    // object.
                    storeInfo.Address = ViewModel.BranchConfig.Address;
                    storeInfo.StoreName = ViewModel.BranchConfig.Name;
                    new PrinterApiLibary.PrintFunctions(storeInfo: storeInfo).PrintCreditNote(invoiceRes.result.Header._Employee, ViewModel.IsCreditNote, ViewModel.ActiveEmployee.CompanyRef);
                }

                // Store new Giftcards to the database if any are bought
                if (ViewModel.GiftCards.Count > 0)
                {
                    // Maps each view-model card to the stored GiftCard model, copying dates,
                    // amount, ID and last update.
                    var created = ViewModel.GiftCards.Select(card => new Xpress.Models.GiftCard()
                    {
                        IssuedDate = card.IssuedDate,
                        Amount = card.Amount,
                        ID = card.ID,
                        ExpireDate = card.ExpireDate,
                        LastUpdate = card.LastUpdate
                    });
                    await api.Insert(created);

                    // Print new Gift cards
                    foreach (var card in created)
                    {
                        // Cards are printed only when GiftCardPromptVersion is "withoutID".
                        // Otherwise they are stored but not printed here.
                        if (Config.GiftCardPromptVersion == "withoutID")
                        {
                            dynamic storeInfo = new ExpandoObject();
                            storeInfo.Address = ViewModel.BranchConfig.Address;
                            storeInfo.StoreName = ViewModel.BranchConfig.Name;
                            new PrinterApiLibary.PrintFunctions(storeInfo: storeInfo).PrintGiftCard(invoiceRes.result.Header._Employee, card, ViewModel.ActiveEmployee.CompanyRef);
                        }
                    }
                }

                if (ViewModel.G2WCards.Count > 0)
                {
                    if (ViewModel.MyGiftToWallet == null)
                    {
                        // The GiftToWallet instance is created on first use and kept on the view
                        // model, so later sales reuse it.
                        ViewModel.MyGiftToWallet = new GiftToWallet(false, ViewModel);
                    }

                    foreach (var card in ViewModel.G2WCards)
                    {
                        // For each card, the expiry date is set first and the top-up comes second.
                        // The loop goes on whatever either call returns.
                        string result = await ViewModel.MyGiftToWallet.SetExpDate(card.card_number);
                        if (result != "Expiry Date updated successfully.")
                        {
                            Console.WriteLine("throw error?");
                        }
                        result = await ViewModel.MyGiftToWallet.Topup(card.card_number, card.amount);
                        if (String.IsNullOrEmpty(result))
                        {
                            Console.WriteLine("throw'a error?");
                        }
                    }
                }

                // Book Gift card if payed with giftcard
                if (ViewModel.Order.Payment == "Gjafabréf")
                {
                    // Order.Payment selects at most one of these bookings. Because of the else-if
                    // chain, a "Gjafabréf" payment never also books a split payment.
                    await BookGiftCard(invoiceRes.result!.Header);
                }
                // Book Gift To Wallet
                else if (ViewModel.order.Payment == "G2W")
                {
                    await BookG2W(invoiceRes.result!.Header);
                }
                // Book Credit note if Credit note was used as payment
                else if (ViewModel.Order.Payment == "Inneignarn")
                {
                    await BookCreditNote(invoiceRes.result!.Header);
                }
                // BOOK
                else if (ViewModel.Order.Payment == "Skipt")
                {
                    Globals.log4j.Log("SPLIT");
                    // Varlistalinurnar haldast saman, býr til kvittun og skeyti til samþættingaraðila
                    await BookSplitPayment(invoiceRes.result, ViewModel.PaymentRecords);
                }

                // A debtor was found through the QR window, bind it to the order
                if (ViewModel.PaymentRecords.SingleOrDefault(r => r.PaymentType == PaymentTypes.Billing) is not null && ViewModel.Debtor.Account != ViewModel.Config.DefaultAccount)
                {
                    // The debtor cache is reloaded and the sorted debtor list rebound only when a
                    // Billing record exists and the chosen debtor isn't the default account.
                    debtors = (SQLCache?)await api.LoadCache(typeof(Debtor), true);
                    ViewModel.Debtors = debtors.GetRecords.Cast<DebtorClient>().OrderBy(c => c.Name);
                }

                // Clear for new
                ClearAllAndSetupNew();

                // Set main layout visibility to the right grid
                if (Globals.ErMedSersmidi("Vaskur"))
                {
                    // Only when ErMedSersmidi("Vaskur") returns true does the screen go back to
                    // the login grid with focus in the employee field.
                    ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
                    EmployeeIdTextBox.Focus();
                }

                // Show the end of sale message on the customer display
                if (Config?.LineDisplayPresent ?? false)
                {
                    // Both end-of-sale messages are printed left-aligned to the display named
                    // "LineDisplay". The null-conditional check also covers a null Config.
                    LineDisplay.GetDisplay("LineDisplay").PrintStrings(LineDisplay.TextAlign.Left, new[] { Config.LineDisplay_EOSMessage1, Config.LineDisplay_EOSMessage2 });
                }
            }
        }
        catch (Exception exception)
        {
            // Give back the amounts taken from gift cards and credit notes
            foreach (var record in ViewModel.PaymentRecords)
            {
                // Gift2Wallet records are skipped, so wallet amounts aren't given back here.
                if (record.PaymentType == PaymentTypes.Gift2Wallet)
                    continue;

                if (record.PaymentType == PaymentTypes.GiftCard)
                {
                    // The card is found by GiftCardReference on _KeyStr, and the paid amount is
                    // added back. For example, a balance of 3000 with a record of 2000 becomes
                    // 5000, and LastUpdate is stamped.
                    var giftCard = await api.QuerySingleByProp<Xpress.Models.GiftCard>("_KeyStr", record.GiftCardReference);
                    if (giftCard is not null)
                    {
                        giftCard.Amount = (long)(giftCard.Amount + record.Amount);
                        giftCard.LastUpdate = DateTime.Now;
                        await api.Update(giftCard);
                    }
                }
                else if (record.PaymentType == PaymentTypes.CreditNote)
                {
                    // Credit notes are also looked up by the record's GiftCardReference, and their
                    // amount is restored the same way.
                    var creditNote = await api.QuerySingleByProp<Xpress.Models.CreditNote>("_KeyStr", record.GiftCardReference);
                    if (creditNote is not null)
                    {
                        creditNote.Amount = (long)(creditNote.Amount + record.Amount);
                        creditNote.LastUpdated = DateTime.Now;
                        await api.Update(creditNote);
                    }
                }
            }

            // Close receipt prompt
            receiptPrompt?.Close();

            // Open exception window
            var exceptionWindow = new DialogPrompt(
                invoiceRes.result?.Err.ToString() ?? exception.Message,
            MessageType.Error, MessageButtons.Ok);

            // The remote log line holds the API user, the posting's Err code if there is one, and
            // the exception message.
            var logger = new XpressErrorLogger.Logger("Svar", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN");
            await logger.LogMessageAsync(ViewModel.ApiUser + " - ERROR with PaymentCard_OnInvoiceRequested: " + invoiceRes.result?.Err + " " + exception.Message);

            // The dialog shows the posting's Err code when a result exists, otherwise the
            // exception message. It opens only after the remote log call has completed.
            exceptionWindow.ShowDialog();
        }
    }

}
