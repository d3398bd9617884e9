/*
 * Runs a card payment on a Valitor terminal as soon as the prompt window loads, then shows the
 * outcome and closes itself. payment reads this computer's terminal settings from the view model
 * and starts the payment. If the terminal answers, it waits for the payment to finish, and the
 * second-to-last status description picks a localized message. The outcome is left in success and
 * result for the code that opened the window.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;
using PosExecutable.Models;
using ValitorApi;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for ValitorCardPrompt.xaml
    /// </summary>
    public partial class ValitorCardPrompt
    {
        /// <summary>
        /// Amount given to the constructor and passed unchanged to the terminal's pay call.
        /// </summary>
        private double amount;
        /// <summary>
        /// Final terminal response; it stays null when the connection fails or is lost, and it is
        /// set just before the window closes on any answered payment.
        /// </summary>
        public ValitorApi.TransactionResponse result;
        private PosConfig config;
        private MainControlViewModel vm;

        /// <summary>
        /// True only when the status was Transaction Approved; every other outcome leaves it false.
        /// </summary>
        public bool success;

        public ValitorCardPrompt(double amount, MainControlViewModel vm)
        {
            InitializeComponent();
            this.amount = amount;
            // The payment starts only once the window has loaded, so txtMsg exists when payment
            // writes to it; payment is async void, so the handler does not wait for it.
            Loaded += async (sender, args) =>
            {
                payment();
                return;
            };
            this.vm = vm;
            this.config = vm.Config;
        }


        /// <summary>
        /// Execute a Front channel EMV payment for the specified amount.
        /// </summary>
        public async void payment()
        {
            Models.XpressPOS computerSetting = vm.ComputerList.getComputerSettings();
            // A new terminal client is built for each payment from this computer's saved address,
            // auth, terminal id and printing flag.
            ValitorApi.ValitorTerminal api = new ValitorApi.ValitorTerminal(computerSetting.ValitorAddress, computerSetting.ValitorAuth, computerSetting.TerminalId, computerSetting.DisablePrinting);

            string workstationName = computerSetting.KeyName + " " + DateTime.Now.ToString();


            // A null answer means the terminal could not be reached; the else branch shows an
            // error for one second and closes without setting result.
            TransactionResponse resp = await api.pay(amount);
            TransactionResponse paym = new ValitorApi.TransactionResponse();
            if (resp != null) 
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptWaitingForPay", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                // MonitorPaymentAsync waits for the payment started by resp to finish; a null
                // return is handled below as a lost connection.
                paym = await api.MonitorPaymentAsync(resp);
            }
            else
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptErrorConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                await Task.Delay(1000);
                {
                    paym = null;
                    Close();
                    return;
                }
            }
            if (paym == null)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptLostConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                await Task.Delay(1000);
                {
                    paym = null;
                    Close();
                    return;
                }
            }
            else
            {
                List<ValitorApi.Status> statuses = paym.statusesDeserialized; 
                // The second-to-last status decides the message; for statuses [A, B, C] the
                // description of B is matched, using the exact English text.
                switch (statuses[statuses.Count - 2].statusDescription)
                {
                    case "Transaction Approved":
                        txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentApproved", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                        success = true;
                        break;

                    case "Transaction Declined":
                        txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentDeclined", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                        // Every outcome except approval plays the system Hand sound.
                        SystemSounds.Hand.Play();

                        break;

                    case "Transaction Cancelled":
                        txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentCancelled", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                        SystemSounds.Hand.Play();

                        break;

                    case "Card User Cancelled":
                        txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptUserCancelled", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                        SystemSounds.Hand.Play();

                        break;

                    case "Card Blocked":
                        txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptCardBlocked", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                        SystemSounds.Hand.Play();

                        break;

                    default:
                        // A description that matches no case gets this fixed text instead of a
                        // localized one.
                        txtMsg.Text = "Villa";
                        SystemSounds.Hand.Play();

                        break;
                }

                // result is set for every answered payment, approved or not, so callers must check
                // success to tell approval apart.
                result = paym;
                // The outcome stays visible for three seconds before the window closes.
                await Task.Delay(3000);
                Close();
            }
        }
    }
}
