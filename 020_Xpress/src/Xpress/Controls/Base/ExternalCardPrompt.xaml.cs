/*
 * A confirmation dialog for an external card-terminal sale or refund. When loaded, it picks the
 * message and sale type from the sign of the amount and shows the amount. Accepting sets success
 * and fills result with the type, the sale type and the absolute amount. Cancelling leaves success
 * false. Callers read success and result after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for ExternalCardPrompt.xaml
    /// </summary>
    public partial class ExternalCardPrompt
    {
        private double amount;
        private string saleType = "";
        /// <summary>
        /// Stays null unless the accept button is pressed.
        /// </summary>
        public Dictionary<string, string> result;
        private PosConfig config;
        private MainControlViewModel vm;
        public bool success = false;

        public ExternalCardPrompt(double amount, MainControlViewModel vm)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                throw;
            }

            this.amount = amount;
            // payment runs each time Loaded fires. By then vm has been set, even though it is
            // assigned after this subscription.
            Loaded += async (sender, args) =>
            {
                payment();
            };
            this.vm = vm;
            config = vm.Config;
        }

        private async void payment()
        {
            var posSettings = vm.ComputerList.getComputerSettings();
            // Zero counts as a refund. For example, 1500 gives SALE and -1500 gives REFUND.
            if (amount > 0)
            {
                txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("ExternalPOSConfirmPay", null, LocalizeDictionary.Instance.Culture).ToString();
                saleType = "SALE";
            }

            else
            {
                txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("ExternalPOSConfirmRefund", null, LocalizeDictionary.Instance.Culture).ToString();
                saleType = "REFUND";
            }

            // Shows the signed amount, formatted with the current culture.
            ExternalAmount.Text = amount.ToString();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Close();
        }

        private void ExternalAcc_OnClick(object sender, RoutedEventArgs e)
        {
            // The sign is dropped here and carried by saleType instead: -1500 is sent as "1500"
            // with REFUND.
            var amnt = Math.Abs(amount).ToString();

            success = true;
            result = new Dictionary<string, string>()
            {
                {"Type", "EftSettlementEmv"},
                {"EftSettlementType", saleType},
                
                
                {"Amount", amnt}
                
            }; 
            
            Close();
        }

        private void ExternalCan_OnClick(object sender, RoutedEventArgs e)
        {
            success = false;
            Close();
        }
    }
}
