/*
 * Books a finished sale's payments into the general ledger by building daily-journal lines,
 * inserting them into the journal fetched from cache under the key "Xpress", and posting that
 * journal; it also records credit-note and gift-card keys on the invoice header. Split payments
 * credit account 7680 with the invoice total and debit one line per payment, with the account
 * resolved from cached payment terms. Failed inserts or postings are sent to a remote logger and
 * are not thrown, so the sale completes either way. The event handlers reset the screen after a
 * sale or a logout.
 */
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using ZenmeTor.DebtorCreditor;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using PosExecutable.Models;
using Xpress.Models;
using PaymentTypes = Xpress.Models.PaymentTypes;
using Torlatec.ClientTools;
using ZenmeTor.Service;
using System.Collections.ObjectModel;
using Xpress.Util;
using Helpers;
using XpressErrorLogger;
using System.Printing;

namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        /// <summary>
        /// Splits the invoice total across its payment records as one journal voucher numbered by
        /// the invoice. The currency path adds a balancing line for any difference. The ISK-only
        /// path adds none and stamps a gift card reference on 9700 lines. Both paths insert and
        /// then post, and both need an InvoiceNum that int.Parse can read, or a FormatException
        /// ends the booking before anything is inserted.
        /// </summary>
        async Task BookSplitPayment(InvoicePostingResult result, ObservableCollection<PaymentRecord> paymentRecords)
        {
            // Journal logging

            if (ViewModel.PaymentRecords.Any(o => o.Currency != Currencies.ISK))
            {
                // The branch is chosen from ViewModel.PaymentRecords, while the lines below are
                // built from the paymentRecords argument. Payment terms and journals come from the
                // api cache and are loaded only when the cache is empty.
                var paymentTerms = api.GetCache<PaymentTerm>() ?? await api.LoadCache<PaymentTerm>();
                var masterJournal = (api.GetCache<GLDailyJournal>() ?? await api.LoadCache<GLDailyJournal>()).Get("Xpress");
                // Select is deferred, so CreateJournalLineFromPaymentCurr runs only when ToList
                // below materialises the sequence. Enumerating journalLines again would build a
                // new set of line objects.
                var journalLines = paymentRecords.Select(o => CreateJournalLineFromPaymentCurr(o, paymentTerms, result.Header.InvoiceNum, result.Header._DCAccount));

                // The credit line for the full invoice total goes first. Every payment line after
                // it is a debit, or a credit for a negative ISK amount, so the sums below balance
                // when the payments add up to the total.
                var journalPosting = journalLines.Prepend(new GLDailyJournalLineClient
                {
                    Account = "7680",
                    Credit = result.Header._Total,
                    Voucher = int.Parse(result.Header.InvoiceNum),
                    Invoice = result.Header.InvoiceNum,
                    Date = DateTime.Now,
                    Text = "Split"
                }).ToList();

                // The totals are summed as double from the nullable Credit and Debit fields. A
                // line with neither side set adds nothing.
                double totalCredit = 0;
                double totalDebit = 0;

                foreach (var item in journalPosting)
                {
                    if (item.Credit != null)
                    {
                        totalCredit += (double)item.Credit;
                    }
                    if (item.Debit != null)
                    {
                        totalDebit += (double)item.Debit;
                    }
                }

                // Every journal line is built with only one of Credit or Debit set, so the
                // difference is taken over the whole voucher. The amount is booked on the side
                // that brings the voucher to zero. Example: 7680 credited 10000 against debits
                // 9950 gives 50 on 6310 debit, while debits of 10050 give 50 credit.
                if ((totalCredit - totalDebit) != 0)
                {
                    // Þurfum að jafna hvort við erum að kosta eða plúsa.
                    var balancingLine = new GLDailyJournalLineClient
                    {
                        Account = "6310",
                        Voucher = int.Parse(result.Header.InvoiceNum),
                        Invoice = result.Header.InvoiceNum,
                        Date = DateTime.Now,
                        Text = "Gengismunur"
                    };
                    if (totalCredit > totalDebit)
                        balancingLine.Debit = Math.Abs(totalCredit - totalDebit);
                    else
                        balancingLine.Credit = Math.Abs(totalCredit - totalDebit);
                    // Append returns a new sequence, so the list is rebuilt with the balancing
                    // line last and journalPosting is reassigned.
                    journalPosting = journalPosting.Append(balancingLine).ToList();
                }

                // Each line must be attached to the master journal before the insert, so that
                // PostDailyJournal finds it in that journal.
                foreach (var journalLine in journalPosting)
                {
                    journalLine.SetMaster(masterJournal);
                }

                var postingApi = new PostingAPI(api);

                // An insert failure is only logged. The posting below still runs, so a failed
                // insert leaves nothing of this voucher to post.
                ErrorCodes err = await api.Insert(journalPosting);
                if (err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with inserting split payment journalline to Xpress journal: " + err.ToString());
                }

                // The line count passed here is the size of the list, including the 7680 line and
                // any balancing line.
                var resultOfPosting = await postingApi.PostDailyJournal(masterJournal, DateTime.Now, "Jöfnun á skiptum greiðslum", journalPosting.Count(), false);
                if (resultOfPosting.Err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with posting split payment journalline: " + resultOfPosting.Err.ToString());
                }
            }
            else
            {
                var paymentTerms = api.GetCache<PaymentTerm>() ?? await api.LoadCache<PaymentTerm>();
                var masterJournal = (api.GetCache<GLDailyJournal>() ?? await api.LoadCache<GLDailyJournal>()).Get("Xpress");
                // Holds the reference of the last gift card record with a non-empty reference. If
                // there are several such records, the last one wins; if there are none, it stays
                // empty.
                string _signNumber = "";
                foreach(PaymentRecord kort in paymentRecords)
                {
                    Helpers.Globals.log4j.Log("RowId=" + kort.RowId.ToString(), Lvl.INFO, true);
                    Helpers.Globals.log4j.Log("GiftCardReference=" + kort.GiftCardReference, Lvl.INFO, true);
                    Helpers.Globals.log4j.Log("Amount=" + kort.Amount.ToString(), Lvl.INFO, true);
                    Helpers.Globals.log4j.Log("PaymentType=" + kort.PaymentType.ToString(), Lvl.INFO, true);
                    if (kort.PaymentType == PaymentTypes.GiftCard && !string.IsNullOrEmpty(kort.GiftCardReference))
                    {
                        _signNumber = kort.GiftCardReference;
                    }
                }
                // Deferred as in the other branch. CreateJournalLineFromPayment clears
                // Globals.temp as a side effect, so it must run only once, at the ToList below.
                var journalLines = paymentRecords.Select(o => CreateJournalLineFromPayment(o, paymentTerms, result.Header.InvoiceNum, result.Header._DCAccount));

                var journalPosting = journalLines.Prepend(new GLDailyJournalLineClient
                {
                    Account = "7680",
                    Credit = result.Header._Total,
                    Voucher = int.Parse(result.Header.InvoiceNum),
                    Invoice = result.Header.InvoiceNum,
                    Date = DateTime.Now,
                    Text = "Split"
                }).ToList();

                foreach (var journalLine in journalPosting)
                {
                    journalLine.SetMaster(masterJournal);
                    // Only 9700 lines that have no reference of their own receive the gift card
                    // reference. Other accounts are left as they are.
                    if(journalLine.Account == "9700" && string.IsNullOrEmpty(journalLine.ReferenceNumber))
                    {
                        journalLine.ReferenceNumber = _signNumber;
                    }
                    Globals.log4j.Log("LineNumber=" + journalLine.LineNumber.ToString(), Lvl.INFO, true);
                    Globals.log4j.Log("Account=" + journalLine.Account, Lvl.INFO, true);
                    Globals.log4j.Log("ReferenceNumber=" + journalLine.ReferenceNumber, Lvl.INFO, true);
                }

                var postingApi = new PostingAPI(api);

                ErrorCodes err = await api.Insert(journalPosting);
                if (err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with inserting split payment journalline to Xpress journal: " + err.ToString());
                }

                var resultOfPosting = await postingApi.PostDailyJournal(masterJournal, DateTime.Now, "Jöfnun á skiptum greiðslum", journalPosting.Count(), false);
                if (resultOfPosting.Err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with posting split payment journalline: " + resultOfPosting.Err.ToString());
                }
            }
        }

        /// <summary>
        /// Builds one ISK payment line with the payment amount as Debit, including negative
        /// amounts, on the account mapped from the payment type. Account payments are redirected to
        /// the debtor account passed in.
        /// </summary>
        private GLDailyJournalLineClient CreateJournalLineFromPayment(PaymentRecord payment, SQLTableCache<PaymentTerm> paymentTerms, string invoiceNumber, string _DCAccount)
        {
            Helpers.Globals.log4j.Log("CreateJournalLineFromPayment: " + payment._Currencies + ";" + payment.Currency.ToString() + ";" + payment._CurrAmount.ToString() + ";"
                        + payment.CurrAmount.ToString() + ";" + payment.Amount.ToString() + ";" + payment.PaymentType.ToString() + ";"
                        + payment.Date.ToShortDateString() + ";" + payment.ComputerName + ";" + _DCAccount, Lvl.INFO, true);
            var journalLine = new GLDailyJournalLineClient();
            journalLine.Debit = payment.Amount;
            journalLine.Account = GetPaymentTermFromPaymentRecord(payment, paymentTerms);
            journalLine.Voucher = int.Parse(invoiceNumber);
            journalLine.Invoice = invoiceNumber;
            journalLine.Date = DateTime.Now;
            // The text for this payment type is taken from Globals.temp and then cleared. In a
            // split with two such payments, only the first line, in enumeration order, gets that
            // text.
            if(payment.PaymentType == PaymentTypes.Kortalan)
            {
                journalLine.Text = Globals.temp;
                Globals.temp = "";
            }
            else
            {
                journalLine.Text = "Split";
            }
            // This override runs after the payment-term lookup. For Account payments that lookup
            // falls to the default case and returns an empty string, and the debtor account
            // replaces it here as an invoice posting.
            if (payment.PaymentType == PaymentTypes.Account)
            {
                journalLine._DCPostType = DCPostType.Invoice;
                journalLine._AccountType = (byte)GLJournalAccountType.Debtor;
                journalLine.Account = _DCAccount;
            }
            return journalLine;
        }

        /// <summary>
        /// Currency-aware line builder used when any payment is in a foreign currency. Foreign
        /// amounts are debited in base currency and keep the original amount in DebitCur. Negative
        /// ISK amounts become credits and the rest become debits.
        /// </summary>
        private GLDailyJournalLineClient CreateJournalLineFromPaymentCurr(PaymentRecord payment, SQLTableCache<PaymentTerm> paymentTerms, string invoiceNumber, string _DCAccount)
        {
            var journalLine = new GLDailyJournalLineClient();
            var calculator = ViewModel.CurrencyCalculator;
            Helpers.Globals.log4j.Log("CreateJournalLineFromPaymentCurr: " + payment._Currencies + ";" + payment.Currency.ToString() + ";" + payment._CurrAmount.ToString() + ";"
                                            + payment.CurrAmount.ToString() + ";" + payment.Amount.ToString() + ";" + payment.PaymentType.ToString() + ";"
                                            + payment.Date.ToShortDateString() + ";" + payment.ComputerName + ";" + _DCAccount, Lvl.INFO, true);
            // Example: a payment of 100 in a foreign currency gives DebitCur 100, Currency set
            // from _Currencies, and Debit equal to what GetBaseAmount returns for that currency
            // and amount. That base amount can differ from the ISK value the sale assumed, which
            // BookSplitPayment then balances on 6310.
            if (payment.Currency != Currencies.ISK)
            {
                var newAmount = calculator.GetBaseAmount(payment.Currency, payment.Amount);

                journalLine.Debit = newAmount;

                // Geri DebitCur yfir í payment.Amount
                journalLine.DebitCur = payment.Amount;
                journalLine.Currency = payment._Currencies;

                journalLine.Account = GetPaymentTermFromPaymentRecord(payment, paymentTerms);
                journalLine.Voucher = int.Parse(invoiceNumber);
                journalLine.Invoice = invoiceNumber;
                journalLine.Date = DateTime.Now;
                journalLine.Text = "Split";
            }
            else if (payment.Amount < 0)
            {
                // Má ekki vera - fyrir credit línur
                var absAmount = Math.Abs(payment.Amount);

                // A refund of -500 ISK becomes Credit 500, so every side holds a non-negative
                // value and the totals in BookSplitPayment subtract correctly.
                journalLine.Credit = absAmount;

                journalLine.Account = GetPaymentTermFromPaymentRecord(payment, paymentTerms);
                journalLine.Voucher = int.Parse(invoiceNumber);
                journalLine.Invoice = invoiceNumber;
                journalLine.Date = DateTime.Now;
                journalLine.Text = "Split";
            }
            else
            {
                journalLine.Debit = payment.Amount;

                journalLine.Account = GetPaymentTermFromPaymentRecord(payment, paymentTerms);
                journalLine.Voucher = int.Parse(invoiceNumber);
                journalLine.Invoice = invoiceNumber;
                journalLine.Date = DateTime.Now;
                journalLine.Text = "Split";
            }
            // This has the same debtor override as in CreateJournalLineFromPayment, and here it
            // can also replace the account of a foreign-currency line.
            if (payment.PaymentType == PaymentTypes.Account)
            {
                journalLine._DCPostType = DCPostType.Invoice;
                journalLine._AccountType = (byte)GLJournalAccountType.Debtor;
                journalLine.Account = _DCAccount;
            }
            return journalLine;
        }

        /// <summary>
        /// Maps a payment type to a payment-term key and returns that term's ledger account.
        /// Several types share one key, and any unlisted type yields an empty account.
        /// </summary>
        private string GetPaymentTermFromPaymentRecord(PaymentRecord payment, SQLTableCache<PaymentTerm> paymentTerms)
        {
            switch (payment.PaymentType)
            {
                case PaymentTypes.Cash:
                    return paymentTerms.Get("Staðgreitt")._Account;
                case PaymentTypes.CreditNote:
                    return paymentTerms.Get("Inneignarn")._Account;
                case PaymentTypes.GiftCard:
                    return paymentTerms.Get("Gjafabréf")._Account;
                case PaymentTypes.Gift2Wallet:
                    return paymentTerms.Get("Gjafabréf")._Account;
                case PaymentTypes.CreditCard:
                    return paymentTerms.Get("KRED")._Account;
                case PaymentTypes.DebitCard:
                    return paymentTerms.Get("DEB")._Account;
                case PaymentTypes.Talvono:
                    return paymentTerms.Get("Netgíró")._Account;
                case PaymentTypes.Pei:
                    return paymentTerms.Get("Pei")._Account;
                // Remainder books to the same account as cash, just as GiftCard and Gift2Wallet
                // share one term above.
                case PaymentTypes.Remainder:
                    return paymentTerms.Get("Staðgreitt")._Account;
                case PaymentTypes.Kortalan:
                    return paymentTerms.Get("KLÁN")._Account;
                // Account payments reach this case. Their callers replace the empty account with
                // the debtor account afterwards.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Writes the credit-note key to the header's "CreditNote" user field and saves the header.
        /// No journal line is created here.
        /// </summary>
        async Task BookCreditNote(DCInvoice resultHeader)
        {
            // Single throws unless exactly one payment record is a credit note, so callers must
            // only use this when such a record exists.
            var payment = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.CreditNote);

            // A selected credit-note object takes precedence. Otherwise the key typed into the
            // payment record's GiftCardReference is stored.
            if (ViewModel.IsCreditNote != null)
            {
                resultHeader.SetUserField("CreditNote", ViewModel.IsCreditNote._KeyStr);
                await api.Update(resultHeader);
            } else
            {
                resultHeader.SetUserField("CreditNote", payment.GiftCardReference);
                await api.Update(resultHeader);
            }
        }

        /// <summary>
        /// Records the gift card key on the invoice header. It then posts a one-line voucher
        /// debiting 9700 for the amount redeemed, against the customer account as the offset.
        /// </summary>
        async Task BookGiftCard(DCInvoice resultHeader)
        {
            if (ViewModel.PaymentRecords.Count > 0)
            {
                Helpers.Globals.log4j.Log("BookGiftCard", Lvl.INFO, true);
                Helpers.Globals.log4j.Log("PaymentTypes.GiftCard=" + PaymentTypes.GiftCard.ToString(), Lvl.INFO, true);
                Helpers.Globals.log4j.Log("ViewModel.PaymentRecords[0].PaymentType=" + ViewModel.PaymentRecords[0].PaymentType.ToString(), Lvl.INFO, true);
                Helpers.Globals.log4j.Log("ViewModel.PaymentRecords[0].Amount=" + ViewModel.PaymentRecords[0].Amount.ToString(), Lvl.INFO, true);
                Helpers.Globals.log4j.Log("ViewModel.PaymentRecords[0].GiftCardReference=" + ViewModel.PaymentRecords[0].GiftCardReference, Lvl.INFO, true);
                // The Count guard checks only that some record exists. Single here and below
                // throws unless exactly one record is a gift card.
                var giftCardAmountUsed = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.GiftCard).Amount;
                Helpers.Globals.log4j.Log("giftCardAmountUsed=" + giftCardAmountUsed.ToString(), Lvl.INFO, true);
                var giftCardKey = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.GiftCard).GiftCardReference;
                Helpers.Globals.log4j.Log("giftCardKey=" + giftCardKey, Lvl.INFO, true);
                resultHeader.SetUserField("GiftCard", giftCardKey);
                await api.Update(resultHeader);

                // The offset side carries the customer account, so this single line forms a
                // complete voucher. The voucher number comes from Convert.ToInt32 of the invoice
                // number.
                var journalLine = new GLDailyJournalLineClient
                {
                    Date = DateTime.Now,
                    Debit = giftCardAmountUsed,
                    Account = "9700",
                    OffsetAccountType = "Viðskiptavinur",
                    OffsetAccount = resultHeader._DCAccount,
                    Voucher = Convert.ToInt32(resultHeader.InvoiceNum),
                    Vat = resultHeader._Vat,
                    Text = "Lykill gjafabréfs: " + giftCardKey
                };
                Helpers.Globals.log4j.Log("journalLine=" + journalLine?.ToString(), Lvl.INFO, true);
                var masterJournal = (api.GetCache<GLDailyJournal>() ?? await api.LoadCache<GLDailyJournal>()).Get("Xpress");

                journalLine.SetMaster(masterJournal);

                var postingApi = new PostingAPI(api);

                // As in BookSplitPayment, a failed insert is logged and the posting is still
                // attempted.
                ErrorCodes err = await api.Insert(journalLine);
                if (err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with inserting giftcard journalline to Xpress journal: " + err.ToString());
                }

                // The count of 1 matches the single line inserted above.
                var resultOfPosting = await postingApi.PostDailyJournal(masterJournal, DateTime.Now, "Gjafakort notað", 1, false);
                if (resultOfPosting.Err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with posting giftcard journalline: " + resultOfPosting.Err.ToString());
                }
            }
        }

        /// <summary>
        /// Works like BookGiftCard, but the debit account depends on the card brand stored on the
        /// Gift2Wallet record. One brand books to 7638, and the brand configured in
        /// ViewModel.Config.G2WCardBrand books to 9700.
        /// </summary>
        async Task BookG2W(DCInvoice resultHeader)
        {
            if (ViewModel.PaymentRecords.Count > 0)
            {
                // Each of the three Single calls requires exactly one Gift2Wallet record and
                // throws otherwise.
                var giftCardAmountUsed = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.Gift2Wallet).Amount;

                var giftCardKey = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.Gift2Wallet).GiftCardReference;
                var giftCardType = ViewModel.PaymentRecords.Single(o => o.PaymentType == PaymentTypes.Gift2Wallet).G2WBrand;

                resultHeader.SetUserField("GiftCard", giftCardKey);
                await api.Update(resultHeader);

                var journalLine = new GLDailyJournalLineClient();
                // The literal brand is compared first. If the configured brand equals it, the 7638
                // branch is taken. When the brand matches neither, the line keeps its default
                // field values and is still inserted and posted.
                if (giftCardType == "Kringlukortið")
                {
                    journalLine.Date = DateTime.Now;
                    journalLine.Debit = giftCardAmountUsed;
                    journalLine.Account = "7638";
                    journalLine.OffsetAccountType = "Viðskiptavinur";
                    journalLine.OffsetAccount = resultHeader._DCAccount;
                    journalLine.Voucher = Convert.ToInt32(resultHeader.InvoiceNum);
                    journalLine.Vat = resultHeader._Vat;
                    journalLine.Text = "Lykill gjafabréfs: " + giftCardKey;
                } else  if (giftCardType == ViewModel.Config.G2WCardBrand)
                {
                    journalLine.Date = DateTime.Now;
                    journalLine.Debit = giftCardAmountUsed;
                    journalLine.Account = "9700";
                    journalLine.OffsetAccountType = "Viðskiptavinur";
                    journalLine.OffsetAccount = resultHeader._DCAccount;
                    journalLine.Voucher = Convert.ToInt32(resultHeader.InvoiceNum);
                    journalLine.Vat = resultHeader._Vat;
                    journalLine.Text = "Lykill gjafabréfs: " + giftCardKey;
                }

                // The master journal is resolved after the line is built. The insert below depends
                // on SetMaster having been called.
                var masterJournal = (api.GetCache<GLDailyJournal>() ?? await api.LoadCache<GLDailyJournal>()).Get("Xpress");

                journalLine.SetMaster(masterJournal);

                var postingApi = new PostingAPI(api);

                ErrorCodes err = await api.Insert(journalLine);
                if (err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with inserting g2w journalline to Xpress journal: " + err.ToString());
                }

                var resultOfPosting = await postingApi.PostDailyJournal(masterJournal, DateTime.Now, "Gjafakort notað", 1, false);
                if (resultOfPosting.Err != ErrorCodes.Succeeded)
                {
                    await new Logger("Lanvator", "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN").LogMessageAsync(ViewModel.ApiUser + " - ERROR with posting g2w journalline: " + resultOfPosting.Err.ToString());
                }
            }
        }

        /// <summary>
        /// Resets the sale screen after a card payment. With the "Vaskur" option it returns to the
        /// login grid, so the next sale needs an employee number.
        /// </summary>
        private async void PaymentCard_OnCardPaymentRequested(object sender, EventArgs e)
        {
            Helpers.Globals.log4j.Log("Veit ekki hvað hann er að gera hér.", Lvl.INFO, true);
            ClearAllAndSetupNew();
            if (Globals.ErMedSersmidi("Vaskur"))
            {
                ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
                EmployeeIdTextBox.Focus();
            }
        }


        /// <summary>
        /// Posts the current order as an invoice through InvoiceAPI, stamped with the active
        /// employee's number. ViewModel.ActiveEmployee must be set, because its Number is read
        /// directly.
        /// </summary>
        private async void PaymentCard_OnGiftCardPaymentRequested(object sender, EventArgs e)
        {
            Helpers.Globals.log4j.Log("Undirbúningar til að klára gjafakortsölu.", Lvl.INFO, true);
            var invoiceApi = new InvoiceAPI(api);
            ViewModel.Order.Employee = ViewModel.ActiveEmployee.Number;
            var result = await invoiceApi.PostInvoice(ViewModel.Order, ViewModel.OrderLines, DateTime.Now, 0, false, null, null, false, true);
            // The screen is reset only on success. On failure the order and its lines stay in
            // place, and nothing is shown or logged here.
            if (result.Err == ErrorCodes.Succeeded)
            {
                ClearAllAndSetupNew();
                if (Globals.ErMedSersmidi("Vaskur"))
                {
                    ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
                    EmployeeIdTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Logs the employee out by clearing both the local and the view-model employee and
        /// resetting the sale. It also drops saved orders and invoices before showing the login
        /// grid.
        /// </summary>
        private void SettingsCard_OnLogOutRequested(object sender, EventArgs e)
        {
            Helpers.Globals.log4j.Log("Skrá starfsmann út.", Lvl.INFO, true);
            _employee = null;
            ViewModel.ActiveEmployee = null;
            ClearAllAndSetupNew();
            // Saved orders and invoices belong to the session, so they are cleared to stop the
            // next employee from seeing them.
            ViewModel.SavedOrders.Clear();
            ViewModel.SavedInvoices.Clear();
            ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
            EmployeeIdTextBox.Focus();
        }
    }
}
