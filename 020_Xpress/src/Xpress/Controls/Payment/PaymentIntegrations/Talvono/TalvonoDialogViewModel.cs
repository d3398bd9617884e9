/*
 * Runs the Talvono payment as a page-based flow. The user enters a customer identifier, a cart is
 * sent through TalvonoPaymentProcessor, and progress responses move the dialog between the
 * loading, SMS code and message pages until a terminal response raises OperationCompleted.
 * OkCommand acts according to the current page, CloseCommand cancels, and both follow the current
 * page's flags. After construction, pages change through NavigateToPageAsync, which calls the
 * leaving and arriving hooks and re-queries both commands. The cancellation source, the latest
 * response and the initial cart response are shared by the step, progress and cancel handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PosExecutable.Models;
using Xpress.Controls.Payment.PaymentIntegrations.Common;
using Xpress.Models;
using Xpress.Services.Talvono;
using Xpress.Util;

namespace Xpress.Controls.Payment.PaymentIntegrations.Talvono
{
    public class TalvonoDialogViewModel : PaymentDialogViewModel<TalvonoClient.PaymentResponse>
    {
        private readonly TalvonoPaymentProcessor _processor;
        private readonly IEnumerable<XpressOrderLine> _orderLines;
        private readonly decimal _amount;
        private readonly string _initialReference;

        // Pages
        private readonly NumberEntryViewModel _numberEntryPage;
        /// <summary>
        /// Both number-entry pages share a type and differ only in hint, so the flow tells them
        /// apart by reference comparison with CurrentPage.
        /// </summary>
        private readonly NumberEntryViewModel _submitCodePage;
        private readonly LoadingViewModel _loadingPage;
        private readonly MessagePromptViewModel _messagePromptPage;

        // Internal processor state bookkeeping
        private CancellationTokenSource _cts;
        /// <summary>
        /// Latest response, taken from either a progress report or a code confirmation.
        /// </summary>
        private TalvonoClient.PaymentResponse _current;
        /// <summary>
        /// Set when StartPaymentAsync returns. It supplies TransactionId for code confirmation, and
        /// cancel uses it to tell whether a cart exists yet.
        /// </summary>
        private TalvonoClient.InsertCartResponse _initialCartResponse;

        private PaymentDialogPageViewModel _currentPage;

        public PaymentDialogPageViewModel CurrentPage
        {
            get => _currentPage;
            private set => SetField(ref _currentPage, value);
        }

        public string TransactionId => _initialCartResponse?.TransactionId;

        public TalvonoDialogViewModel(PosConfig cfg,
            IEnumerable<XpressOrderLine> lines,
            decimal amount,
            string reference,
            HttpClient http = null)
        {
            // Infrastructure
            var talvonoClient = new TalvonoClient(cfg.TalvonoSecret, cfg.TalvonoAppId, cfg.TalvonoApi, http ?? new HttpClient());
            _processor = new TalvonoPaymentProcessor(talvonoClient);
            _orderLines = lines;
            _amount = amount;
            _initialReference = reference;

            // Initialize pages
            _numberEntryPage = new NumberEntryViewModel(this)
            {
                HintText = "Strikamerki/Kennitala/Símanúmer"
            };
            _submitCodePage = new NumberEntryViewModel(this)
            {
                HintText = "SMS"
            };
            _loadingPage = new LoadingViewModel(this);
            _messagePromptPage = new MessagePromptViewModel(this);

            // Configure pages
            Pages.Add(_numberEntryPage);
            // The order added here fixes the page indices: 0 number entry, 1 SMS code, 2 loading,
            // 3 message.
            Pages.Add(_submitCodePage);
            Pages.Add(_loadingPage);
            Pages.Add(_messagePromptPage);

            // Closing is allowed when no page is current or when the current page permits cancel.
            CloseCommand = new AsyncRelayCommand(
                CancelOperationAsync,
                () => CurrentPage?.CanUserCancel ?? true);

            OkCommand = new AsyncRelayCommand(
                ExecuteFlowStepAsync,
                CanExecuteFlowStep);

            // The first page is set directly, without hooks; InitializeFirstPageAsync runs its
            // arrival hook after the window loads.
            CurrentPageIndex = 0;
            CurrentPage = _numberEntryPage;
        }

        private async Task ExecuteFlowStepAsync()
        {
            if (CurrentPage == _numberEntryPage)
            {
                // Start the Talvono flow

                if (string.IsNullOrWhiteSpace(_numberEntryPage.TextInput))
                {
                    // Blank input does nothing and stays on the entry page.
                    return;
                }

                // Items carry only product number and name; the amount sent is the order total.
                var req = new TalvonoClient.InsertCartRequest
                {
                    Amount = _amount,
                    Reference = _initialReference,
                    CustomerId = _numberEntryPage.TextInput,
                    Description = "Vörukaup",
                    CartItemRequests = _orderLines?.Select(o => new TalvonoClient.InsertCartItemRequest
                    {
                        ProductNo = o.Item,
                        Name = o.Text
                    }).ToList()
                };

                // A two-minute limit covers the whole payment start, and the close command can
                // cancel the same source earlier.
                _cts = new CancellationTokenSource(TimeSpan.FromMinutes(2));
                // Progress<T> posts each report to the synchronization context captured when it is
                // created, so OnProgress runs there.
                var progress = new Progress<TalvonoClient.PaymentResponse>(OnProgress);
                await NavigateToPageAsync(_loadingPage, "Tengist...");
                // Page changes during the start come from progress reports; the return value is
                // kept for TransactionId.
                _initialCartResponse = await _processor.StartPaymentAsync(req, _cts.Token, progress);
            }
            else if (CurrentPage == _submitCodePage)
            {
                // Confirm flow
                if (string.IsNullOrEmpty(_submitCodePage.TextInput) || string.IsNullOrEmpty(TransactionId))
                {
                    return;
                }

                // Code confirmation gets its own 30-second limit, separate from _cts.
                var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
                _current = await _processor.ConfirmAsync(TransactionId, _submitCodePage.TextInput, cts.Token);

                if (_current.ResultCodeValue.IsPaymentCompleted)
                {
                    // A completed payment shows the server's message, or a default text, on the
                    // message page for 800 ms.
                    await NavigateToPageAsync(_messagePromptPage, _current.Message ?? "Greiðsla staðfest");
                    await Task.Delay(800);
                }
                else
                {
                    // Code was not acknowledged
                    _submitCodePage.Message = _current.Message;
                    // A rejected code shows the server message on the SMS page and clears the
                    // field for another try.
                    _submitCodePage.TextInput = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handles every progress report. A terminal or client-error response shows its message on
        /// the message page for two seconds and then completes the operation. An SMS request moves
        /// to the code page, passing a title and the server message as a tuple. Before leaving, the
        /// old page's message is cleared.
        /// </summary>
        private async void OnProgress(TalvonoClient.PaymentResponse resp)
        {
            _current = resp;

            if (resp.ResultCodeValue.IsTerminal || resp.ResultCodeValue.IsClientError)
            {
                if (CurrentPage != _messagePromptPage)
                    CurrentPage.Message = "";
                await NavigateToPageAsync(_messagePromptPage, resp.Message);
                await Task.Delay(2000);
                OnOperationCompleted(resp);
            }
            else if (resp.ResultCodeValue.ConfirmInSms)
            {
                if (CurrentPage != _submitCodePage)
                    CurrentPage.Message = "";
                await NavigateToPageAsync(_submitCodePage, ("SMS kóði", resp.Message));
            }

            // Update loading page message if current
            if (CurrentPage == _loadingPage)
            {
                // If no branch moved away from the loading page, its text follows each progress
                // message.
                _loadingPage.Message = resp.Message;
            }
        }

        /// <summary>
        /// With no cart yet, null is reported at once, so the window closes as failed. With a cart,
        /// the token is cancelled and the loading page is shown, and the outcome comes from later
        /// progress reports.
        /// </summary>
        private async Task CancelOperationAsync()
        {
            if (_initialCartResponse == null)
            {
                OnOperationCompleted(null);
            }

            _cts?.Cancel();
            await NavigateToPageAsync(_loadingPage, "Hætti við...");
        }

        private bool CanExecuteFlowStep()
        {
            // The property pattern is false when no page is current.
            return CurrentPage is { CanUserSubmitInternal: true };
        }

        private async Task NavigateToPageAsync(PaymentDialogPageViewModel page, object context = null)
        {
            var pageIndex = Pages.IndexOf(page);

            // An unknown page, or the page already showing, returns without calling any hooks.
            if (pageIndex == -1 || pageIndex == CurrentPageIndex)
                return;

            // Notify current page it's being navigated away from
            if (CurrentPage != null)
            {
                await CurrentPage.OnNavigatingFromAsync();
            }

            CurrentPageIndex = pageIndex;
            CurrentPage = page;

            // Notify new page it's being navigated to
            if (CurrentPage != null)
            {
                await CurrentPage.OnNavigatedToAsync(context);
            }

            // The new page's flags decide both commands, so they are re-queried after every
            // switch.
            OkCommand.RaiseCanExecuteChanged();
            CloseCommand.RaiseCanExecuteChanged();
        }

        public override bool CanUserCancel() => CurrentPage?.CanUserCancel ?? true;

        public override bool CanUserSubmit() => CanExecuteFlowStep();

        /// <summary>
        /// Runs the arrival hook for the page set in the constructor and refreshes both commands.
        /// </summary>
        public async Task InitializeFirstPageAsync()
        {
            if (CurrentPage != null)
            {
                await CurrentPage.OnNavigatedToAsync();
                OkCommand.RaiseCanExecuteChanged();
                CloseCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
