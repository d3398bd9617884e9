/*
 * Runs a card payment on a Verifone terminal when the prompt window loads, shows the outcome and
 * closes itself. payment logs the terminal settings and builds the terminal client with the view
 * model's apinn value and the phone-order flag. It then starts the payment, waits for it to finish
 * and maps the first status code to a message; on approval it also copies the merchant slip into
 * the response. The client stays in api until the flow ends, so Window_Closed can abort a
 * transaction still running when the window closes early.
 */
using System;
using System.Windows;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Threading.Tasks;
using Helpers;
using VerifoneApi;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for VerifoneCardPrompt.xaml
    /// </summary>
    public partial class VerifoneCardPrompt
    {
        private double amount;
        public VerifoneApi.TransactionResponse result;
        private PosConfig config;
        private MainControlViewModel vm;

        public bool success;
        /// <summary>
        /// Non-null only while a payment is in progress; each ending path of payment clears it
        /// before Close, and Window_Closed checks it.
        /// </summary>
        public VerifoneApi.VerifoneTerminal api;
        /// <summary>
        /// Phone-order flag from the constructor, passed through to the terminal client.
        /// </summary>
        bool Simgreidsla;
        public VerifoneCardPrompt(double amount, MainControlViewModel vm, bool phoneOrder)
        {
            InitializeComponent();

            this.amount = amount;
            Loaded += async (sender, args) =>
            {
                payment();
                return;
            };
            this.vm = vm;
            this.config = vm.Config;
            Simgreidsla = phoneOrder;
        }


        /// <summary>
        /// Execute a Front channel EMV payment for the specified amount.
        /// </summary>
        public async void payment()
        {
            var computerSetting = vm.ComputerList.getComputerSettings();

            Globals.log4j.Log("computerSetting.ValitorAddress=" + computerSetting.ValitorAddress, 1, true);
            // Logs only whether the auth value is set, never its content.
            Globals.log4j.Log("computerSetting.ValitorAuth=" + (computerSetting.ValitorAuth == null ? "" : "***"), 1, true);
            Globals.log4j.Log("computerSetting.TerminalId=" + computerSetting.TerminalId, 1, true);

            api = new VerifoneApi.VerifoneTerminal(computerSetting.ValitorAddress, computerSetting.ValitorAuth, computerSetting.TerminalId, computerSetting.DisablePrinting, vm.apinn, Simgreidsla);

            string workstationName = computerSetting.KeyName + " " + DateTime.Now.ToString();

            // The workstation name, which is the key name plus the current local time, is sent
            // along with the payment.
            TransactionResponse resp = await api.pay(amount, workstationName);
            TransactionResponse paym = new VerifoneApi.TransactionResponse();
            // A null answer means the terminal could not be reached: the error shows for two
            // seconds, api is cleared so closing does not abort, and result stays null.
            if (resp != null)
            {
                Globals.log4j.Log("//txtMsg.Text = \"Bíð eftir að þú borgir pening\"", 1, true);

                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptWaitingForPay", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                paym = await api.MonitorPaymentAsync(resp);
            }
            else
            {
                Globals.log4j.Log("//txtMsg.Text = \"Ekki gekk að tengjast posa\"", 1, true);
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptErrorConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                await Task.Delay(2000);
                {
                    paym = null;
                    api = null;
                    Close();
                    return;
                }
            }

            foreach (var item in paym.statusesDeserialized)
            {
                Globals.log4j.Log($"{item.statusValue};{item.statusDescription}", 3333, true);
            }

            // Only the first status entry decides the outcome: 0 is approved, 1 is declined, and
            // any other code shows the terminal's own description text.
            int respCode = paym.statusesDeserialized[0].statusValue;
            string respText = paym.statusesDeserialized[0].statusDescription;
            Globals.log4j.Log("respText=" + respText, 1, true);
            Globals.log4j.Log("respCode=" + respCode.ToString() + "", 1, true);
            switch (respCode)
            {
                case 0:
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentApproved", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                    success = true;
                    // The terminal's merchant slip lines are joined with newlines and stored on
                    // the response; lines "A" and "B" become "A\nB".
                    paym.mslip = String.Join("\n", api.MerchantSlip.Text.Select(o => o.Text + (o.High ? "" : "")));
                    break;

                case 1:
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentDeclined", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                    break;

                default:
                    txtMsg.Text = respText;
                    break;
            }

            // result is set for approved and declined payments alike; success tells them apart.
            result = paym;
            await Task.Delay(1000);
            // Clearing api before Close keeps Window_Closed from aborting a transaction that has
            // already finished.
            api = null;
            Close();
        }

        /// <summary>
        /// Runs after the window closes. If no result was recorded and the client is still held,
        /// the payment was interrupted, so the terminal transaction is aborted.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (result == null && api != null)
            {
                api.AbortTransaction();
            }
        }
    }
}
