/*
 * A foreign-currency amount dialog. Currency buttons convert the order total and the unpaid part
 * through the view model's CurrencyCalculator, then store the results in OrderLineTotal, ToPay,
 * RemainingPayment and CurrentCurrency. OK then accepts a typed whole number and sets
 * PaidWithCurr. OK refuses while CurrentCurrency is ISK, so a currency has to be chosen first when
 * the dialog opens in ISK. Cancelling runs backToIsk, which rebuilds the ISK figures from
 * getStartingAmount minus PaidAmount.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Torlatec.Common;
using WPFLocalizeExtension.Engine;

namespace PosExecutable.Controls.Base
{
    public partial class CurrPrompt : Window
    {
        private MainControlViewModel vm => (MainControlViewModel)DataContext;

        public CurrPrompt()
        {
            InitializeComponent();
            Topay.Focus();
            // The box shows this placeholder while empty, and choosing a currency replaces it with
            // the converted amount and code.
            HintAssist.SetHint(Topay, "0");
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // The error dialog is modal, and the method returns without setting DialogResult, so
            // this prompt stays open for a currency choice.
            if (vm.CurrentCurrency == Currencies.ISK)
            {
                var DialogPrompt = new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("ExtraCashPromptCurrencyError", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Error, MessageButtons.Ok, false, null);
                DialogPrompt.ShowDialog();
                return;
            }

            if (Topay.Text != "" && !int.TryParse(Topay.Text, out _)) return;
            DialogResult = true;
            // PaidWithCurr is set before the empty-text check, so an empty confirm still marks a
            // foreign-currency payment and keeps the converted ToPay.
            vm.PaidWithCurr = true;
            if (Topay.Text == "")
            {
                Close();
                return;
            }
            vm.ToPay = Convert.ToInt32(Topay.Text);
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            // This undoes any currency conversion, so the caller sees ISK amounts again after a
            // cancel.
            backToIsk();
            Close();
        }
        private void CalculatorBtn_OnClick(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            if (b.Content.ToString().Contains("C"))
            {
                Topay.Text = "0";
                
                return;
            }

            if (Topay.Text == "0" || Topay.SelectedText == Topay.Text)
            {
                Topay.Text = b.Content.ToString();
                return;
            }
                
            Topay.Text += b.Content.ToString();
            return;
        }

        /// <summary>
        /// The ISK figures are rebuilt from getStartingAmount rather than converted back.
        /// Convert.ToInt32 rounds to the nearest whole number with halves going to even, so a
        /// remainder of 10.5 gives ToPay 10 and 11.5 gives 12.
        /// </summary>
        public void backToIsk()
        {
            if (vm.PaidAmount <= 0)
            {
                double OrderLineTotal = vm.getStartingAmount();

                vm.OrderLineTotal = OrderLineTotal;
                vm.ToPay = Convert.ToInt32(OrderLineTotal);
                vm.RemainingPayment = OrderLineTotal;
                vm.CurrentCurrency = Currencies.ISK;
            }
            else
            {
                double OrderLineTotal = vm.getStartingAmount();
                // For example, a starting amount of 5000 with 2000 already paid leaves ToPay and
                // RemainingPayment at 3000.
                double ToPay = OrderLineTotal - vm.PaidAmount;

                vm.OrderLineTotal = OrderLineTotal;
                vm.ToPay = Convert.ToInt32(ToPay);
                vm.RemainingPayment = ToPay;
                vm.CurrentCurrency = Currencies.ISK;
            }
        }
        private void currencyBtn_OnClick(object sender, RoutedEventArgs e)
        {
            object Curr = (sender as Button).Content;
            // A caption that matches none of the codes falls back to ISK.
            Currencies currencies = Curr as string switch
            {
                "EUR" => Currencies.EUR,
                "USD" => Currencies.USD,
                "DKK" => Currencies.DKK,
                "GBP" => Currencies.GBP,
                "SEK" => Currencies.SEK,
                "NOK" => Currencies.NOK,
                _ => Currencies.ISK
            };

            // Once a foreign currency is active, the stored totals are in that currency, so both
            // figures are recomputed from the ISK starting amount. The last argument to
            // GetForeignAmount here and below is the negation of PaidWithCurr.
            if (vm.CurrentCurrency != Currencies.ISK)
            {
                var calc = vm.CurrencyCalculator;
                var orderLine = vm.getStartingAmount();
                double ForeignValue = calc.GetForeignAmount(currencies, orderLine, null, vm.PaidWithCurr ? false : true);
                double ForeignToBePaid;

                if (vm.PaidAmount > 0)
                {
                    ForeignToBePaid = orderLine - vm.PaidAmount;
                    ForeignToBePaid = calc.GetForeignAmount(currencies, ForeignToBePaid, null, vm.PaidWithCurr ? false : true);
                }
                else
                    ForeignToBePaid = ForeignValue;


                vm.OrderLineTotal = ForeignValue;
                // The int cast truncates toward zero, so a converted 12.9 shows as ToPay 12 while
                // RemainingPayment keeps 12.9.
                vm.ToPay = (int)ForeignToBePaid;
                vm.CurrentCurrency = currencies;
                vm.RemainingPayment = ForeignToBePaid;
                HintAssist.SetHint(Topay, vm.ToPay.ToString() + " " + Curr);
            }
            else
            {
                if (vm.PaidAmount <= 0)
                {
                    // In ISK with nothing paid, this converts the current OrderLineTotal directly,
                    // which backToIsk leaves in ISK.
                    double OrderLineTotal = vm.CurrencyCalculator.GetForeignAmount(currencies, vm.OrderLineTotal, null, vm.PaidWithCurr ? false : true);

                    vm.OrderLineTotal = OrderLineTotal;
                    vm.ToPay = (int)OrderLineTotal;
                    vm.CurrentCurrency = currencies;
                }
                else
                {
                    double LineTotal = vm.getStartingAmount();
                    double ToPay = LineTotal - vm.PaidAmount;

                    double OrderLineTotal = vm.CurrencyCalculator.GetForeignAmount(currencies, LineTotal, null, vm.PaidWithCurr ? false : true);
                    double ForeignToPay = vm.CurrencyCalculator.GetForeignAmount(currencies, ToPay, null, vm.PaidWithCurr ? false : true);

                    vm.OrderLineTotal = OrderLineTotal;
                    vm.ToPay = (int)ForeignToPay;
                    vm.RemainingPayment = ForeignToPay;
                    vm.CurrentCurrency = currencies;
                }
                HintAssist.SetHint(Topay, vm.ToPay.ToString() + " " + Curr);
            }
        }
    }
}
