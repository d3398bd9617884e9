/*
 * A cash-register settlement dialog. The operator enters a count for each banknote and coin
 * denomination, and each edit recomputes the counted total on the shared MainControlViewModel. On
 * send, it loads the selected day's transactions for this machine and sums them by currency and
 * payment type. It then uploads a plain-text summary through CrudAPI as a voucher whose amount is
 * counted cash minus cash left in the drawer. Only after a successful upload does it print a
 * receipt slip, clear the shared total and close. Both closing paths reset AdvancedSettlementTotal
 * to zero so the next dialog starts from nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Helpers;
using ESC_POS_USB_NET.Printer;
using ESC_POS_USB_NET.Enums;
using System.Drawing.Printing;
using MaterialDesignThemes.Wpf;
using PosExecutable.Controls;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using PrinterApiLibary;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.DataModel;
using WPFLocalizeExtension.Engine;
using Xpress.Util;


namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for AdvancedRegisterSettlementReport.xaml
    /// </summary>
    public partial class AdvancedRegisterSettlementReport : Window
    {
        /// <summary>
        /// Shared client taken from MainLayout, used both to read the day's transactions and to
        /// insert the settlement voucher.
        /// </summary>
        private CrudAPI api;
        /// <summary>
        /// Number of items counted per denomination, each set by the text box of the matching name;
        /// the weighted sum of all ten is the counted cash.
        /// </summary>
        int _1kr;
        int _5kr;
        int _10kr;
        int _50kr;
        int _100kr;
        int _500kr;
        int _1000kr;
        int _2000kr;
        int _5000kr;
        int _10000kr;

        /// <summary>
        /// The picker opens on today, and its Text is filled so the field shows a value before the
        /// user touches it.
        /// </summary>
        public AdvancedRegisterSettlementReport()
        {
            InitializeComponent();
            api = MainLayout.GetApi;
            Date.DisplayDate = DateTime.Now;
            Date.Text = Date.DisplayDate.ToString();
        }

        /// <summary>
        /// Cancel path: clears the running total held on the view model so a later settlement does
        /// not inherit this count, then closes with a false dialog result.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var parent = (MainControlViewModel)DataContext;
            parent.AdvancedSettlementTotal = 0;
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Shared handler for all denomination boxes; the box's Name decides which field receives
        /// the parsed count.
        /// </summary>
        private void Textbox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            int number = 0;
            // Prevent crash
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                // Any text Int32.Parse rejects, such as letters or a value beyond int range, lands
                // in the catch, and number stays 0.
                try
                {
                    number = Int32.Parse(textBox.Text);
                }
                catch
                {
                    new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("SettlementQuantityError", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Warning, MessageButtons.Ok, false, null).ShowDialog();
                    // Clearing the text raises TextChanged again, and that nested call stores 0
                    // for this denomination before the outer call finishes with the same 0.
                    textBox.Text = "";
                }
            }
            // Negative counts parse successfully and are stored, so they reduce the total.
            switch (textBox.Name)
            {
                case "kr1":
                    _1kr = number;
                    break;
                case "kr5":
                    _5kr = number;
                    break;
                case "kr10":
                    _10kr = number;
                    break;
                case "kr50":
                    _50kr = number;
                    break;
                case "kr100":
                    _100kr = number;
                    break;
                case "kr500":
                    _500kr = number;
                    break;
                case "kr1000":
                    _1000kr = number;
                    break;
                case "kr2000":
                    _2000kr = number;
                    break;
                case "kr5000":
                    _5000kr = number;
                    break;
                case "kr10000":
                    _10000kr = number;
                    break;
                // A sender whose name is not one of the ten denominations leaves all fields and
                // the total unchanged.
                default:
                    return;
            }

            // The total is rebuilt from every field on each edit, not adjusted by a delta.
            // Example: kr5 = "3" and kr100 = "2" give 3*5 + 2*100 = 215.
            var parent = (MainControlViewModel)DataContext;
            // Update total
            parent.AdvancedSettlementTotal = _1kr + (_5kr * 5) + (_10kr * 10) + (_50kr * 50) + (_100kr * 100) +
                                             (_500kr * 500) + (_1000kr * 1000) + (_2000kr * 2000) + (_5000kr * 5000) + (_10000kr * 10000); ;

        }

        /// <summary>
        /// Aggregates the day's sales, uploads the voucher, and on success prints the slip.
        /// Requires a selected date, because SelectedDate.Value is read directly.
        /// </summary>
        private async void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // fix for en cultures bug
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            // Forces Icelandic formatting while the report strings are built, so the N0 and date
            // values use that culture's separators. The previous culture is saved and restored at
            // the end of the method.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("is-IS");

            #region Setup sale variables
            var dateNow = Date.SelectedDate.Value;

            // Running totals in ISK per payment category. iskSale sums every counted transaction,
            // including foreign ones converted to ISK.
            double iskSale = 0;
            double cashSale = 0;
            double cardSale = 0;
            double creditNoteSale = 0;
            double tdSale = 0;
            double freeCardSale = 0;
            double billingSale = 0;

            // Totals in the original foreign amounts, not converted.
            double usdSale = 0;
            double euroSale = 0;
            double gbpSale = 0;

            double peiSale = 0;
            double talvoNoSale = 0;
            double giftToWalletSale = 0;

            double millifaeraSale = 0;
            // Counts Remainder transactions, which are subtracted from the reported transaction
            // count.
            int millifaeraCount = 0;
            #endregion


            #region Fetch sales
            // The query by date is narrowed again in memory to the same calendar date and to rows
            // whose ComputerName matches this machine's COMPUTERNAME variable. Only this
            // register's sales for the day are summed.
            var allTrans = await api.QueryAllByProp<ElvelixTransaction>("Date", dateNow);
            var transactions = allTrans.Where(p => p.Date == dateNow.Date && p.ComputerName == Environment.GetEnvironmentVariable("COMPUTERNAME"));
            foreach (var transaction in transactions)
            {

                // Foreign-currency rows are added to their own currency total and, converted
                // through the view model's CurrencyCalculator, to iskSale. They never reach the
                // payment-type buckets.
                if (transaction.Currencies != Currencies.ISK.ToString())
                {
                    switch (transaction.Currencies)
                    {
                        case "USD":
                            usdSale += transaction.Amount;
                            var paidIskAsUsd = ((MainControlViewModel)DataContext).CurrencyCalculator.GetIsk(Currencies.USD, transaction.Amount);
                            iskSale += paidIskAsUsd;
                            break;
                        case "EUR":
                            euroSale += transaction.Amount;
                            var paidIskAsEuro = ((MainControlViewModel)DataContext).CurrencyCalculator.GetIsk(Currencies.EUR, transaction.Amount);
                            iskSale += paidIskAsEuro;
                            break;
                        case "GBP":
                            gbpSale += transaction.Amount;
                            var paidIskAsGBP = ((MainControlViewModel) DataContext).CurrencyCalculator.GetIsk(Currencies.GBP, transaction.Amount);
                            iskSale += paidIskAsGBP;
                            break;
                        // A currency other than ISK, USD, EUR or GBP is skipped entirely and
                        // contributes to no total. Inside the switch, continue moves to the next
                        // loop iteration.
                        default:
                            continue;
                    }
                    continue;
                }


                // Each ISK row counts toward the total sale, even when its payment type matches
                // none of the cases below.
                iskSale += transaction.Amount;

                switch (transaction.PaymentType)
                {
                    // Remainder is booked as cash but also counted, so it is excluded from the
                    // transaction count shown on the report and slip.
                    case "Remainder":
                        cashSale += transaction.Amount;
                        millifaeraCount++;
                        break;
                    case "Cash":
                        cashSale += transaction.Amount;
                        break;
                    case "DebitCard":
                    case "CreditCard":
                        cardSale += transaction.Amount;
                        break;
                    case "GiftCard":
                        tdSale += transaction.Amount;
                        break;
                    case "CreditNote":
                        creditNoteSale += transaction.Amount;
                        break;
                    case "Millifaera":
                    case "MillifaeraErlend":
                        millifaeraSale += transaction.Amount;
                        break;
                    case "Talvono":
                        talvoNoSale += transaction.Amount;
                        break;
                    case "Pei":
                        peiSale += transaction.Amount;
                        break;
                    case "Gift2Wallet":
                        giftToWalletSale += transaction.Amount;
                        break;
                    case "Billing":
                    case "Account":
                        billingSale += transaction.Amount;
                        break;
                }
            }
            #endregion

            #region Calculate sale

            // An empty field counts as 0. Cash to settle is the counted total minus what stays in
            // the drawer. Example: 50,000 counted and 10,000 left gives 40,000.
            var leftInRegister = String.IsNullOrEmpty(cashleft.Text) ? 0 : Int32.Parse(cashleft.Text);
            var totalInRegister=((MainControlViewModel)DataContext).AdvancedSettlementTotal;
            var cashSettlement=totalInRegister-leftInRegister;

            // Foreign cash amounts are taken as typed whole numbers and only reported, not
            // included in cashSettlement.
            var euroSettlement = String.IsNullOrEmpty(eurCash.Text) ? 0 : Int32.Parse(eurCash.Text);
            var dollarSettlement = String.IsNullOrEmpty(usdCash.Text) ? 0 : Int32.Parse(usdCash.Text);
            var poundSettlement = String.IsNullOrEmpty(poundCash.Text) ? 0 : Int32.Parse(poundCash.Text);

            var employee = ((MainControlViewModel)DataContext).ActiveEmployee;
            var register = Environment.GetEnvironmentVariable("COMPUTERNAME");
            var employeeName = employee.Name;

            #endregion

            #region Document creation for Torlatec
            // The voucher carries the cash settlement as its amount and is dated to the selected
            // day, without its time part.
            var Voucher = new VouchersClient
            {
                Text = $"Kassauppgjör: {dateNow}, Kassi: {((MainControlViewModel)DataContext).ComputerList.getComputerSettings().PosNo} - {((MainControlViewModel)DataContext).BranchConfig.Name}",
                Amount = cashSettlement,
                DocumentDate = dateNow.Date
            };

            // Optional payment lines are added only when their total is non-zero, so unused
            // methods produce no line.
            var pei = peiSale != 0 ? $"\n     Pei: {peiSale:N0}" : "";
            var talvono = talvoNoSale != 0 ? $"\n     Talvono: {talvoNoSale:N0}" : "";
            var g2w = giftToWalletSale != 0 ? $"\n     G2W: {giftToWalletSale:N0}" : "";
            var millifaera = millifaeraSale != 0 ? $"\n     Millifærslur: {millifaeraSale:N0}" : "";

            var data = $"Útibú: {((MainControlViewModel)DataContext).BranchConfig.Name}." +
                       $"\nStaðsetning: {((MainControlViewModel)DataContext).BranchConfig.Address}." +
                       $"\n\nStarfsmaður: {employeeName}." +
                       $"\nKassi: {register}." +
                       $"\n\nSamtals í kassa: {totalInRegister:N0}" +
                       $"\nSkilið eftir í kassa: {leftInRegister:N0}" +
                       $"\nUppgjör kassa: {cashSettlement:N0}" +
                       $"\n EUR: {euroSettlement}" +
                       $"\n USD: {dollarSettlement}" +
                       $"\n Breskt pund: {poundSettlement}" +
                       $"\n\n\n Sölur dagsins:" +
                       $"\n     Fjöldi færslna: {transactions.Count() - millifaeraCount}" +
                       $"\n     Samtals sala: {iskSale:N0}" +
                       $"\n     Peningasala: {cashSale:N0}" +
                       $"\n     Kort: {cardSale:N0}" +
                       $"\n     Inneignarnótur: {creditNoteSale:N0}" +
                       $"\n     Gjafakort: {tdSale:N0}" +
                       $"\n     Í reikning: {billingSale:N0}" +
                       $"{pei}{talvono}{g2w}{millifaera}" +
                       $"\n     EUR: {euroSale}" +
                       $"\n     USD: {usdSale}" +
                       $"\n     Breskt pund: {gbpSale}";

            // The report body is stored as UTF-8 bytes and marked as a TXT attachment.
            Voucher._Data = Encoding.UTF8.GetBytes(data);
            Voucher.Fileextension = FileextensionsTypes.TXT;

            #endregion

            #region Document Sending

            // The printed slip depends on this result, so a failed upload prints nothing and keeps
            // the dialog open with the counts intact.
            var error = await api.Insert(Voucher);

            #endregion

            #region Check if document was sent

            if (error == ErrorCodes.Succes)
            {
                // Print settlement slip
                var header =
                    $"Útibú: {((MainControlViewModel)DataContext).BranchConfig.Name}." +
                    $"\nStaðsetning: {((MainControlViewModel)DataContext).BranchConfig.Address}."; 


                var employeeAndComputer = "";
                // For company 49730 the slip puts employee and register in the header and leaves
                // this block empty. Every other company gets a separate block with the counted
                // amounts.
                if (api.CompanyId != 49730)
                {
                    employeeAndComputer += $"Employee: {employeeName}." +
                                           $"\n\n\nRegister: {register}." +
                                           $"\n\n\nTotal amount counted: {totalInRegister:N0}" +
                                           $"\n\nLeft in register: {leftInRegister:N0}" +
                                           $"\n\nCash to bank: {cashSettlement:N0}" +
                                           $"\n\n\nEUR: {euroSettlement}" +
                                           $"\n\n\nUSD: {dollarSettlement}" +
                                           $"\n\n\nPound: {poundSettlement}";
                    
                }
                else
                {
                    header +=$"\nEmployee: {employeeName}." +
                            $"\nRegister: {register}.";
                }

                // Same optional payment lines as the voucher, with wider spacing for the printed
                // slip.
                var pei2 = peiSale != 0 ? $"\n\n\nPei: {peiSale:N0}" : "";
                var talvono2 = talvoNoSale != 0 ? $"\n\n\nTalvono: {talvoNoSale:N0}" : "";
                var g2w2 = giftToWalletSale != 0 ? $"\n\n\nG2W: {giftToWalletSale:N0}" : "";
                var millifaera2 = millifaeraSale != 0 ? $"\n\n\nMillifærslur: {millifaeraSale:N0}" : "";

                var sale = $"\n\n\nFjöldi færslna: {transactions.Count() - millifaeraCount}" +
                           $"\n\n\nSamtals sala: {iskSale:N0}" +
                           $"\n\n\nPeningasala: {cashSale:N0}" +
                           $"\n\n\nKort: {cardSale:N0}" +
                           $"\n\n\nInneignarnótur: {creditNoteSale:N0}" +
                           $"\n\n\nGjafakort: {tdSale:N0}" +
                           $"\n\n\nÍ reikning: {billingSale:N0}" +
                           $"{pei2}{talvono2}{g2w2}{millifaera2}" +
                           $"\n\n\nEUR: {euroSale}" +
                           $"\n\n\nUSD: {usdSale}" +
                           $"\n\n\nPund: {gbpSale}";

                // Registers the code-page provider so the ISO-8859-15 encoding requested below can
                // be resolved; on .NET Core and later it is not available by default.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

                // Prints to the system default printer, whose name is read from a fresh
                // PrinterSettings.
                Printer p = new(new PrinterSettings().PrinterName, "ISO-8859-15");

                p.ExpandedMode(PrinterModeState.On);
                p.Append($"Kassauppgjör: {dateNow.ToShortDateString()} - Kassi: {((MainControlViewModel)DataContext).ComputerList.getComputerSettings().PosNo}");
                p.ExpandedMode(PrinterModeState.Off);
                p.Separator('-');
                p.Append(header);
                // Skips the separator for company 49730, whose employee block is empty, so two
                // dividers do not sit back to back.
                if (api.CompanyId != 49730)
                {
                    p.Separator('-');
                }

                p.Append(employeeAndComputer);
                p.Separator('-');
                p.ExpandedMode(PrinterModeState.On);
                p.Append("Sölur dagsins");
                p.ExpandedMode(PrinterModeState.Off);
                p.Append(sale);
                // Feeds blank lines before the cut so the last printed line clears the cutter.
                p.NewLines(15);
                p.FullPaperCut();
                p.PrintDocument();


                // Clear total
                var parent = (MainControlViewModel)DataContext;
                parent.AdvancedSettlementTotal = 0;

                this.Close();
            }
            else
            {
                // The window stays open after this error, so the user can retry with the same
                // counts.
                new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("ErrorWithSendingSettlement", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Error, MessageButtons.Ok, false, null).ShowDialog();
            }
            #endregion

            // Runs after both the success and error branches, restoring the culture replaced at
            // the start.
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
    }
}
