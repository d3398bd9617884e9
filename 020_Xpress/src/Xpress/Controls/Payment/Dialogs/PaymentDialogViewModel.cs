/*
 * Drives a payment dialog on top of a terminal service. PerformPayment awaits the service, pauses,
 * then raises Completed with the payment, or with null after an error. While the payment runs, the
 * service calls back into RequestUserInputAsync. That method publishes the request and a prefilled
 * response for binding and hands back a pending task. SubmitResponseCommand completes that task
 * with the edited response and clears both properties. Status messages from the service and from
 * failures flow into StatusText, and each bound property raises PropertyChanged only when its
 * value changes.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Elvelix.Interfaces.Payment;
using Xpress.Util;

namespace Xpress.Controls.Payment.Dialogs
{
    public class PaymentDialogViewModel : INotifyPropertyChanged
    {
        private readonly IPaymentInput _paymentInput;
        private PosUserInputRequest _userInputRequest;
        /// <summary>
        /// Pending answer for the terminal's current input request; a new one is created on each
        /// request and completed by SubmitResponseCommand.
        /// </summary>
        private TaskCompletionSource<PosInputResponse> _tcs;
        private string _statusText;
        private PosInputResponse _userInputResponse;
        private bool _isPaymentInProgress;

        public IElvelixPayment PaymentRes { get; private set; }

        public PaymentDialogViewModel(IPaymentTerminalService terminalService, IPaymentInput paymentInput)
        {
            _paymentInput = paymentInput;
            TerminalService = terminalService;

            // Set up event handler for user input requests
            TerminalService.RequestUserInputAsync = RequestUserInputAsync;

            // Submitting is allowed only while a response exists; completing the task resumes the
            // waiting terminal service, and clearing both properties removes the request from the
            // view.
            SubmitResponseCommand = new DelegateCommand(() =>
            {
                _tcs?.SetResult(UserInputResponse);
                UserInputRequest = null;
                UserInputResponse = null;

            }, () => UserInputResponse != null);

            AbortCommand = new DelegateCommand(() =>
            {
                terminalService.Abort();

            }, () => _paymentInput != null);

            StatusText = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptConnection", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
            // Blank status strings are ignored so the last meaningful message stays visible.
            terminalService.StatusUpdated += (object sender, string s) => { if (!string.IsNullOrWhiteSpace(s)) StatusText = s; };
        }

        public async Task PerformPayment()
        {
            try
            {
                PaymentRes = await TerminalService.PerformPayment(_paymentInput);
                // Keeps the final status on screen for two seconds before listeners react to
                // Completed.
                await Task.Delay(2000); // 2 seconds delay

                Completed?.Invoke(this, PaymentRes);
            }
            catch (Exception ex)
            {
                // On any failure the exception message becomes the status and Completed reports
                // null instead of a payment.
                StatusText = ex.Message;
                Completed?.Invoke(this, null);
            }
        }

        private Task<PosInputResponse> RequestUserInputAsync(PosUserInputRequest inputRequest)
        {
            _tcs = new TaskCompletionSource<PosInputResponse>();
            UserInputRequest = inputRequest;
            // Prefills the bound response from the request; the returned task stays pending until
            // the user submits.
            UserInputResponse = inputRequest.GenerateInputResponse();

            return _tcs.Task;
        }

        public event CancelEventHandler Cancelled;
        public event EventHandler<IElvelixPayment> Completed;

        public PosUserInputRequest UserInputRequest
        {
            get => _userInputRequest;
            set
            {
                if (Equals(value, _userInputRequest)) return;
                _userInputRequest = value;
                OnPropertyChanged();
                (SubmitResponseCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

        public PosInputResponse UserInputResponse
        {
            get => _userInputResponse;
            set
            {
                if (Equals(value, _userInputResponse)) return;
                _userInputResponse = value;
                OnPropertyChanged();
            }
        }

        public string StatusText
        {
            get => _statusText;
            set
            {
                if (value == _statusText) return;
                _statusText = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public ICommand AbortCommand { get; }
        public ICommand SubmitResponseCommand { get; }
        public IPaymentTerminalService TerminalService { get; }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
