using System;
using System.Threading.Tasks;
using System.Windows;
using PosExecutable.Models;
using TeyaApi;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// A card payment (or, with a negative amount, a refund of payment pid) on the till's Teya
    /// terminal. Callers read success and result once it has closed.
    /// </summary>
    public partial class TeyaCardPrompt : Window
    {
        private readonly double amount;
        private readonly string pid;
        private readonly MainControlViewModel vm;
        private TeyaTerminal api;
        public VerifoneApi.TransactionResponse result;
        public bool success;

        public TeyaCardPrompt(double amount, MainControlViewModel vm, string pid)
        {
            InitializeComponent();
            this.amount = amount;
            this.vm = vm;
            this.pid = pid;
            // The Teya terminal closes this prompt through LokaPromptGlugga("Teya") when it can't be reached.
            vm.promptgluggi = this;
            Loaded += (sender, args) => payment();
        }

        public async void payment()
        {
            var computerSetting = vm.ComputerList.getComputerSettings();
            api = new TeyaTerminal();
            // The terminal takes hundredths of a króna.
            var init = await api.pay(amount * 100, computerSetting.KeyName + " " + DateTime.Now, pid);
            // Without a terminal the prompt is already closed and the cashier told.
            if (init == null)
                return;

            txtMsg.Text = Text("CardPromptWaitingForPay");
            var paym = await api.MonitorPaymentAsync(init);
            success = api.IsSuccessful;
            txtMsg.Text = success ? Text("CardPromptPaymentApproved") : Text("CardPromptPaymentDeclined");
            result = paym;
            await Task.Delay(1000);
            api = null;
            Close();
        }

        private static string Text(string key) => LocalizeDictionary.Instance.GetLocalizedObject(key, null, LocalizeDictionary.Instance.Culture).ToString();

        /// <summary>Closing before the terminal has answered aborts the payment on it.</summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (result == null && api != null)
                _ = api.AbortTransaction();
        }
    }
}
