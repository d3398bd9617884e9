/*
 * Runs one card payment for a fixed amount on a card terminal and shows its progress as a status
 * line in a window. When the window loads it awaits payment, which builds a SaltPayTerminal, logs
 * in, selects the terminal matched to this computer's settings and calls PayAsync, while progress
 * events rewrite txtMsg with localized text. Whatever payment returns, or null if it throws, goes
 * to setResult, which stores it in result and closes the window two seconds later. Callers read
 * result after the window closes, and null there means no transaction details came back.
 */
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using PosExecutable.Controls;
using PosExecutable.Models;
using SaltPayApi;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Ixdara.Psdk.Core;
using VerifoneApi;
using Xpress.Models;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for CreditCardPrompt.xaml
    /// </summary>
    public partial class CreditCardPrompt : Window
    {
        /// <summary>
        /// Set once in the constructor and cast to int only when handed to PayAsync.
        /// </summary>
        private double amount;
        /// <summary>
        /// Stays null until setResult runs; it is still null after closing when payment threw or
        /// returned null.
        /// </summary>
        public TransactionDetails result;
        private PosConfig config;
        /// <summary>
        /// Returns null until payment has created the terminal.
        /// </summary>
        public SaltPayTerminal GetApi { get { return api; } }
        TransactionDetails dummyData = new TransactionDetails();
        private MainControlViewModel vm;
        private SaltPayTerminal api;
        public CreditCardPrompt(double amount, MainControlViewModel vm)
        {
            InitializeComponent();
            this.amount = amount;
            // The payment starts only after the window has loaded, so txtMsg exists when the
            // progress handlers write to it. An exception from payment leaves details null and
            // shows the connection error, and setResult runs in both cases, so the window closes
            // either way.
            this.Loaded += async (sender, args) =>
            {
                TransactionDetails details = null;
                try
                {
                    details = await payment();
                }
                catch (Exception)
                {
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptErrorConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                }
                setResult(details);
            };
            // Assigned after the Loaded handler is attached but before the window can load, so
            // payment always sees vm and config set.
            this.vm = vm;
            config = vm.Config;
        }

        public async Task<TransactionDetails> payment()
        {
            var computerSetting = vm.ComputerList.getComputerSettings();
            TransactionDetails payResult;
            // The company id chooses between two terminal setups: the five listed ids use the
            // first identity and login, and every other id uses the second, constructed with an
            // extra true flag. Apart from that, both branches run the same steps.
            switch (PosExecutable.Controls.MainLayout.GetApi.CompanyId)
            {
                case 42334:
                case 53222:
                case 53990:
                case 56328:
                case 10222:
                    api = new SaltPayTerminal(null, Guid.Parse("00000000-0000-0000-0000-000000000001"));
                    api.MessageUpdated += Api_MessageUpdated;
                    var merchantId = config.GetSingleSetting("SaltMerchantGuid")?.Value ?? string.Empty;
                    await api.Initialize(new Login("YOUR_SALTPAY_USER_ID", "YOUR_SALTPAY_PASSWORD"), Guid.Parse(vm.BranchConfig.SaltMerchandId));
                    // ActiveTerminal becomes the terminal whose TerminalGuid equals this
                    // computer's TerminalId; it is null if none matches or if AllTerminals is
                    // null.
                    api.ActiveTerminal = api.AllTerminals?.FirstOrDefault(o => o.TerminalGuid == computerSetting.TerminalId);
                    var progress = new PaymentProgress();
                    progress.ProgressChanged += Progress_ProgressChanged;
                    var cancellationToken = CancellationToken.None;
                    // Next(1000000000) returns 0 to 999,999,999, so adding 1 gives a transaction
                    // id from 1 to 1,000,000,000.
                    var tuid = new Random().Next(1000000000) + 1;
                    // The cast drops any fraction, so an amount of 12.9 is sent as 12.
                    // CancellationToken.None means this call cannot be cancelled from here.
                    payResult = await api.PayAsync((int)amount, tuid.ToString(), progress, cancellationToken);
                    break;
                default:
                    api = new SaltPayTerminal(null, Guid.Parse("00000000-0000-0000-0000-000000000002"), true);
                    api.MessageUpdated += Api_MessageUpdated;
                    var merchantId2 = config.GetSingleSetting("SaltMerchantGuid")?.Value ?? string.Empty;
                    await api.Initialize(new Login("YOUR_SALTPAY_ALT_USER_ID", "YOUR_SALTPAY_ALT_PASSWORD"), Guid.Parse(vm.BranchConfig.SaltMerchandId));
                    api.ActiveTerminal = api.AllTerminals?.FirstOrDefault(o => o.TerminalGuid == computerSetting.TerminalId);
                    var progress2 = new PaymentProgress();
                    progress2.ProgressChanged += Progress_ProgressChanged;
                    var cancellationToken2 = CancellationToken.None;
                    var random = new Random();
                    var tuid2 = random.Next(1000000000) + 1;
                    payResult = await api.PayAsync((int)amount, tuid2.ToString(), progress2, cancellationToken2);
                    break;
            }
            // A null result shows the connection error and logs the user together with the
            // terminal's last event message and exception before null is returned to the Loaded
            // handler.
            if (payResult == null)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptErrorConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                var logger = new XpressErrorLogger.Logger("Lanvator", "https://discord.com/api/webhooks/YOUR_WEBHOOK_ID/YOUR_WEBHOOK_TOKEN");
                await logger.LogMessageAsync(vm.ApiUser + " - ERROR in saltpayapi: message" + api?.LastEventArgs?.Message + "\nexception: " + api?.LastEventArgs?.Exception?.ToString());
            }
            return payResult;
        }

        /// <summary>
        /// Logs every message event from the terminal with its message, exception and event type;
        /// the log call is not awaited.
        /// </summary>
        private static void Api_MessageUpdated(object sender, SaltPayTerminal.SaltExceptionEventArgs e)
        {
            var logger = new XpressErrorLogger.Logger("Lanvator", "https://discord.com/api/webhooks/YOUR_WEBHOOK_ID/YOUR_WEBHOOK_TOKEN");
            logger.LogMessageAsync(e?.Message + " " + e?.Exception?.ToString() + " " + e?.EventType.ToString());
            return;
        }

        public void setTxt(string msg)
        {
            txtMsg.Text = msg;
        }
        /// <summary>
        /// Communicating shows the connection text while WaitingForConfirmation is true and the pay
        /// prompt otherwise; Canceled and DisplayError share one text, while Approved and Declined
        /// each have their own. Any other state leaves the current text unchanged.
        /// </summary>
        public async void Progress_ProgressChanged(object sender, Response2 e)
        {
            if (e.TransactionState.State == TransactionStateState.Communicating && e.WaitingForConfirmation)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            }
            else if (e.TransactionState.State == TransactionStateState.Communicating && !e.WaitingForConfirmation)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptWaitingForPay", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            }
            else if (e.TransactionState.State == TransactionStateState.Approved)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentApproved", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            }
            else if (e.TransactionState.State == TransactionStateState.Canceled || e.TransactionState.State == TransactionStateState.DisplayError)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentCancelled", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            }
            else if (e.TransactionState.State == TransactionStateState.Declined)
            {
                txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentDeclined", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            }
        }
        /// <summary>
        /// Writes result through the Dispatcher so it is set on the UI thread, then keeps the final
        /// status visible for 2000 ms before closing.
        /// </summary>
        private async void setResult(TransactionDetails details)
        {
            this.Dispatcher.Invoke(() =>
            {
                return result = details;
            });
            await Task.Delay(2000);
            this.Close();
        }
    }
}
