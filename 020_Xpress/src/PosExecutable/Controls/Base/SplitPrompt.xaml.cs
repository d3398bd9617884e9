/*
 * Dialog for choosing how much of the remaining payment to take and with which payment type. The
 * amount is typed on an on-screen keypad or filled in as a fraction of the view model's
 * RemainingPayment. A payment-type button stores its Tag in typeResult, writes the parsed amount
 * to the view model's ToPay and closes with DialogResult true. The caller tells a plain close from
 * a currency request by reading currPrompt, since both end with DialogResult false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Helpers;

namespace PosExecutable.Controls.Base
{
    /// <summary>
    /// Interaction logic for SplitPrompt.xaml
    /// </summary>
    public partial class SplitPrompt : Window
    {
        private bool clearToPay;
        public bool currPrompt = false;
        /// <summary>
        /// Holds the Tag of the payment-type button that was pressed; it is set before the amount
        /// is validated.
        /// </summary>
        public string typeResult = "";
        PosExecutable.Models.MainControlViewModel vm
        {
            // The DataContext must be a MainControlViewModel before a split or payment-type button
            // is pressed, or this cast throws.
            get { return (PosExecutable.Models.MainControlViewModel)DataContext; }
        }
        public SplitPrompt(bool clearToPay)
        {
            InitializeComponent();
            Topay.Focus();
            this.clearToPay = clearToPay;
            // The phone-order button follows the global view model's configuration, not this
            // window's DataContext, so it is set even before DataContext is assigned.
            phoneBtn.Visibility = (Globals.VM as PosExecutable.Models.MainControlViewModel).Config.Phoneorder == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void CalculatorBtn_OnClick(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            // Any button whose caption contains "C" resets the amount rather than adding a digit.
            if (b.Content.ToString().Contains("C"))
            {
                Topay.Text = "0"; return;
            }

            // A leading "0" or a fully selected amount is replaced, otherwise the digit is
            // appended: "0" then 7 gives "7", "12" then 5 gives "125".
            if (Topay.Text == "0" || Topay.SelectedText == Topay.Text)
                Topay.Text = b.Content.ToString();
            else
                Topay.Text = Topay.Text + b.Content?.ToString();
        }

        void CalculatorSplitBtn_OnClick(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            var x = b.Content as string;
            double amount = 1;
            switch (x)
            {
                case "½":
                    amount = 0.5;
                    break;
                case "⅓":
                    amount = 0.33333333;
                    break;
                case "¼":
                    amount = 0.25;
                    break;
                default:
                    break;
            }

            // The fraction is rounded up to a whole amount, so with 1000 remaining, ⅓ gives
            // 333.33333 and then 334. Any other caption keeps the factor at 1 and fills in the
            // full remainder.
            int intTopay = (int)Math.Ceiling(this.vm.RemainingPayment * amount);
            Topay.Text = intTopay.ToString();
            clearToPay = false;
        }

        private void btnType_Click(object sender, RoutedEventArgs e)
        {
            var x = (Button)sender;
            typeResult = x.Tag.ToString();
            int toPay = 0;
            // A non-integer amount such as "12,5" leaves the dialog open, while an empty amount is
            // accepted.
            if (Topay.Text != "" && !int.TryParse(Topay.Text, out toPay))
                return;
            DialogResult = true;

            // With an empty amount the dialog closes with the chosen type but leaves ToPay
            // unchanged.
            if (Topay.Text == "")
            {
                this.Close();
                return;
            }
            vm.ToPay = toPay;
            this.Close();
        }

        private void btnCurrency_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            // The caller reads this flag to open the currency prompt, because DialogResult alone
            // is false for both this and a plain close.
            this.currPrompt = true;
            this.Close();
        }
    }
}
