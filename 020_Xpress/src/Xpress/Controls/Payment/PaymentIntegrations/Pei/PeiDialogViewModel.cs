/*
 * Drives the Pei payment flow behind the dialog. A PeiClient is logged in when the view model is
 * built. The OK command then sends the scanned barcode, amount and order lines as a direct order,
 * and a cancel command gives up. ActivePage switches the view between the input page (Dialog) and
 * the waiting and result page (Prompt). Success, login failure and cancel end by raising
 * OperationCompleted, which the window uses to close; a failed order returns to the Dialog page
 * for another scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PosExecutable.Models;
using ZenmeTor.System;
using Xpress.Models;
using Xpress.Services.Pei;
using Xpress.Util;

namespace Xpress.Controls.Payment.PaymentIntegrations.Pei
{
    public class PeiDialogViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Views the dialog can show, chosen through ActivePage.
        /// </summary>
        public enum Page
        {
            Dialog,
            AdditionalDialog,
            Prompt,
        }

        /// <summary>
        /// The login task started in the constructor; OkCommand awaits it if it is still running,
        /// so no order is sent before login has finished.
        /// </summary>
        private readonly Task _setupTask;

        private PeiClient _peiClient;
        private readonly PosConfig _config;
        private string _message;
        private decimal _amount;
        private string _peiBarCode;
        private bool _userCanCancel;
        private bool _isLoggedIn;
        private Page _activePage;
        private readonly IEnumerable<XpressOrderLine> _orderLines;

        /// <summary>
        /// Sets only the starting page; config, client and commands stay unset.
        /// </summary>
        public PeiDialogViewModel()
        {
            ActivePage = Page.Dialog;
        }

        public PeiDialogViewModel(PosConfig config, IEnumerable<XpressOrderLine> orderLines, decimal amount,
            string reference)
        {
            _config = config;
            // SetupClient runs synchronously until its first await, so _peiClient is already
            // assigned when the constructor continues, while the delayed login finishes later.
            _setupTask = SetupClient();
            _orderLines = orderLines;
            Amount = amount;
            // OK is enabled only after a successful login and with a non-blank barcode.
            OkCommand = new AsyncRelayCommand(async () =>
            {
                if (!_setupTask.IsCompleted)
                    await _setupTask;

                // OK does nothing unless the input page is showing, so pressing it on the Prompt
                // page sends nothing.
                if (ActivePage == Page.Dialog)
                {
                    // lock page so don't let user cancel

                    UserCanCancel = false;
                    ActivePage = Page.Prompt;
                    Message = "Bíð eftir staðfestingu";
                    // Each order line is mapped to an item with name, quantity, unit price and
                    // amount, cast to decimal.
                    var resp = await _peiClient.CreateOrderDirectAsync(PeiClient.DirectOrderForm.CreateDefault(
                        config.PeiMerchantId,
                        PeiBarCode,
                        Amount,
                        null,
                        orderLines.Select(o => new PeiClient.ItemForm
                        {
                            Name = o.Text,
                            Quantity = (decimal)o.Qty,
                            UnitPrice = (decimal)o.Price,
                            Amount = (decimal)o._Amount,
                        })
                    ));
                    // The response message is shown first; on success it is replaced by a fixed
                    // confirmation text.
                    Message = resp.Message;
                    if (resp.IsSuccess)
                    {
                        Message = "Greiðsla staðfest";
                        // Keeps the confirmation visible for two seconds before the window closes.
                        await Task.Delay(2000);
                        OperationCompleted?.Invoke(this, resp);
                    }
                    else
                    {
                        // After two seconds showing the error, the dialog resets: input page,
                        // cancel allowed again, and barcode cleared, which disables OK until a new
                        // scan.
                        await Task.Delay(2000);
                        this.ActivePage = Page.Dialog;
                        UserCanCancel = true;
                        PeiBarCode = string.Empty;
                    }
                }
            }, () => IsLoggedIn && !string.IsNullOrWhiteSpace(PeiBarCode));
            // Cancel is allowed on the input page, or on any page while UserCanCancel is set.
            CancelCommand = new AsyncRelayCommand(async () =>
            {
                // Reports an unsuccessful response with a fixed message, so the window closes with
                // DialogResult false.
                OperationCompleted.Invoke(this, new PeiClient.PeiOperationResponse(false, "Hætt við", null));
            }, () => ActivePage == Page.Dialog || UserCanCancel);
        }

        /// <summary>
        /// Waits three seconds, then logs in with the configured client id and secret. On failure
        /// it shows an error on the Prompt page for five seconds and then reports failure through
        /// OperationCompleted. On success it sets IsLoggedIn, which can enable OK, and shows the
        /// input page.
        /// </summary>
        public async Task SetupClient()
        {
            _peiClient = new PeiClient(new HttpClient());
            await Task.Delay(3000);
            if (await _peiClient.LoginAsync(new PeiClient.PeiParams(_config.PeiClientId, _config.PeiClientSecret)) ==
                false)
            {
                Message = "Pei login failed - please contact support.";
                ActivePage = Page.Prompt;
                await Task.Delay(5000);
                OperationCompleted?.Invoke(this,
                    new PeiClient.PeiOperationResponse(false, "Pei login failed", null));
            }
            else
            {
                IsLoggedIn = true;
                ActivePage = Page.Dialog;
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                // Setters change the field and raise PropertyChanged only when the value really
                // differs.
                if (value == _message) return;
                _message = value;
                OnPropertyChanged();
            }
        }

        public decimal Amount
        {
            get { return _amount; }
            set
            {
                if (value == _amount) return;
                _amount = value;
                OnPropertyChanged();
            }
        }

        public string PeiBarCode
        {
            get { return _peiBarCode; }
            set
            {
                if (value == _peiBarCode) return;
                _peiBarCode = value;
                OnPropertyChanged();
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool UserCanCancel
        {
            get { return _userCanCancel; }
            set
            {
                if (value == _userCanCancel) return;
                _userCanCancel = value;
                // No PropertyChanged is raised here; only the cancel command's availability is
                // re-queried.
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                if (value == _isLoggedIn) return;
                _isLoggedIn = value;
                OnPropertyChanged();
                // Login state feeds OK's CanExecute, so the command is re-queried on change.
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public Page ActivePage
        {
            get { return _activePage; }
            set
            {
                if (value == _activePage) return;
                _activePage = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler<PeiClient.PeiOperationResponse> OperationCompleted;
        public AsyncRelayCommand OkCommand { get; set; }
        public AsyncRelayCommand CancelCommand { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
