/*
 * A modal dialog for entering a whole-number amount with on-screen digit buttons, typing, or
 * fraction buttons that split the remaining payment. Confirming writes the parsed amount to the
 * shared view model's ToPay and returns true, while cancelling returns false and leaves ToPay
 * untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PosExecutable.Models;

namespace PosExecutable.Controls.Base
{
    public partial class CardAmountPrompt : Window
    {
        /// <summary>
        /// DataContext is read on each access, so the caller must set it to a MainControlViewModel
        /// before any button handler runs.
        /// </summary>
        private MainControlViewModel vm => (MainControlViewModel)DataContext;
        private bool clearToPay;

        public CardAmountPrompt(bool clearToPay)
        {
            InitializeComponent();
            Topay.Focus();
            this.clearToPay = clearToPay;               
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            int toPay = 0;
            if (Topay.Text != "" && !int.TryParse(Topay.Text, out toPay))
                return;
            DialogResult = true;
            // Empty text still returns true but keeps the earlier ToPay.
            if (Topay.Text == "")
            {
                Close();
                return;
            }
            // Non-digit text typed into the box, and values past the int range, such as a long run
            // of "00" presses, fail the parse above and keep the dialog open.
            vm.ToPay = toPay;
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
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

            // A lone "0" or fully selected text is replaced rather than appended to, so "0" then
            // "5" gives "5", and then "00" gives "500".
            if (Topay.Text == "0" || Topay.SelectedText == Topay.Text)
            {
                Topay.Text = b.Content.ToString();
                return;
            }
                
            Topay.Text += b.Content.ToString();
            return;
        }

        private void CalculatorSplitBtn_OnClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            double fractionValue = button.Content as string switch
            {
                "½" => 0.5,
                "⅓" => 0.33333333,
                "¼" => 0.25,
                _ => 1
            };
            
        
            // The result rounds up, so 1001 remaining with "½" gives 501 and "⅓" of 1000 gives
            // 334, while any other caption takes the whole remainder.
            int newValue = (int)Math.Ceiling(vm.RemainingPayment * fractionValue);
            
            Topay.Text = newValue.ToString();
            clearToPay = false;
        }
    }
}
