using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Ixdara.Psdk.Core;

namespace Xpress.Controls.Payment
{
    /// <summary>Where a PSDK payment stands.</summary>
    public enum PaymentState
    {
        Idle,
        Processing,
        Completed,
        Failed
    }

    /// <summary>
    /// The till's long-lived Verifone Android terminal (PSDK): one per process, built by
    /// MainControlViewModel.PopulatePaymentConfigs. The service connects, signs in and opens a
    /// session on the first payment; the receipts the terminal hands over go to printReceipt.
    /// </summary>
    public class TerminalViewModel
    {
        private readonly VerifoneTerminalService _service;

        public TerminalViewModel(VerifoneTerminalService service, Action<PrintReceiptRequest> printReceipt)
        {
            _service = service;
            _service.PrintReceiptRequested += (_, req) => printReceipt(req);
            _service.UserInputRequested += (_, req) => UserInputRequested?.Invoke(this, req);
        }

        /// <summary>A prompt from the terminal (a confirmation or a signature) during a payment.</summary>
        public event EventHandler<UserInputRequest> UserInputRequested;

        public Task<PaymentResult> ProcessPayment(double amount, string currency) => _service.ProcessPayment(Guid.NewGuid(), amount, currency);
        public Task<PaymentResult> ProcessRefund(double amount, string currency) => _service.ProcessRefund(Guid.NewGuid(), amount, currency);
        public Task RespondToUserInput(UserInputRequest request, bool approved) => _service.RespondToUserInput(request, new UserInputResponse(approved));
        public Task AbortAsync() => _service.Abort();
        public Task EndSessionAsync() => _service.EndSession();
    }

    /// <summary>
    /// One payment or refund on the PSDK terminal, for PsdkPaymentDialog: its state, the customer's
    /// signature when the terminal takes one, and the terminal's confirmations handed to
    /// ConfirmationRequested (approved when nobody answers).
    /// </summary>
    public class PaymentViewModel : INotifyPropertyChanged
    {
        private readonly TerminalViewModel _terminal;
        private PaymentState _state;
        private string _signatureBase64;

        public PaymentViewModel(TerminalViewModel terminal) => _terminal = terminal;

        public event Func<UserInputRequest, Task<bool>> ConfirmationRequested;
        public event PropertyChangedEventHandler PropertyChanged;

        public PaymentState State { get => _state; private set { _state = value; OnPropertyChanged(); } }
        public string SignatureBase64 { get => _signatureBase64; private set { _signatureBase64 = value; OnPropertyChanged(); } }

        public Task<PaymentResult> ProcessPayment(double amount, string currency) => Run(() => _terminal.ProcessPayment(amount, currency));
        public Task<PaymentResult> ProcessRefund(double amount, string currency) => Run(() => _terminal.ProcessRefund(amount, currency));

        private async Task<PaymentResult> Run(Func<Task<PaymentResult>> operation)
        {
            State = PaymentState.Processing;
            _terminal.UserInputRequested += OnUserInputRequested;
            try
            {
                var result = await operation();
                State = result.Success ? PaymentState.Completed : PaymentState.Failed;
                return result;
            }
            catch
            {
                State = PaymentState.Failed;
                throw;
            }
            finally
            {
                _terminal.UserInputRequested -= OnUserInputRequested;
            }
        }

        private async void OnUserInputRequested(object sender, UserInputRequest request)
        {
            if (!string.IsNullOrEmpty(request.SignatureBase64))
                SignatureBase64 = request.SignatureBase64;
            if (!request.RequiresResponse)
                return;
            var approved = ConfirmationRequested == null || await ConfirmationRequested(request);
            await _terminal.RespondToUserInput(request, approved);
        }

        private void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
