/*
 * The cash version of the amount dialog uses the same digit pad, fraction buttons and OK/cancel
 * flow to write a whole number to the view model's ToPay. Preset amount buttons confirm at once
 * with the amount held in their Tag. A currency button closes the dialog as false but raises
 * currPrompt, so the caller checks currPrompt to tell a currency request from a cancel.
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
    public partial class CashPrompt : Window
    {
        public bool currPrompt = false;
        private MainControlViewModel vm => (MainControlViewModel)DataContext;
        private bool clearToPay;

        public CashPrompt(bool clearToPay)
        {
            InitializeComponent();
            Topay.Focus();
            this.clearToPay = clearToPay;               
        }
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // This TryParse check guards the Convert.ToInt32 below, which reads the same text with
            // the same current-culture integer rules, so that conversion does not throw for text
            // that gets this far.
            if (Topay.Text != "" && !int.TryParse(Topay.Text, out _)) return;
            DialogResult = true;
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
            Close();
        }
        private void CalculatorBtn_OnClick(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            // Any caption containing "C" resets the box to "0" instead of adding text.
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
            
        
            int newValue = (int)Math.Ceiling(vm.RemainingPayment * fractionValue);
            
            Topay.Text = newValue.ToString();
            clearToPay = false;
        }
        private void btnAmount_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            // Tag must hold a value that Convert.ToInt32 accepts, and the amount replaces ToPay
            // without going through the text box.
            vm.ToPay = Convert.ToInt32(button.Tag);
            this.DialogResult = true;
            Close();
        }

        private void btnCurrency_Click(object sender, RoutedEventArgs e)
        {
            // This returns false like btnClose, so currPrompt is the only thing that marks this
            // close as a request to pay in another currency.
            this.DialogResult = false;
            currPrompt = true;
            Close();
        }
    }
}
