// Stand-in for the SaltPay terminal client library (SaltPayApi), which can't be had, and the
// SaltPay cloud and card terminal behind it: the members 020's CreditCardPrompt calls. Sign-in
// needs a user and a password and lists one terminal for the merchant; a payment on that terminal
// goes Communicating, then Approved for the amount asked; without a terminal it is declined.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SaltPayApi
{
    public class Login
    {
        public Login(string userId, string password)
        {
            UserId = userId;
            Password = password;
        }

        public string UserId { get; }
        public string Password { get; }
    }

    public class Terminal
    {
        public string TerminalGuid { get; set; }
    }

    public enum TransactionStateState { Communicating, Approved, Declined, Canceled, DisplayError }

    public class TransactionState
    {
        public TransactionStateState State { get; set; }
    }

    public class Response2
    {
        public TransactionState TransactionState { get; set; }
        public bool WaitingForConfirmation { get; set; }
    }

    public class PaymentProgress : Progress<Response2> { }

    public class TransactionDetails
    {
        public int Amount { get; set; }
        public string TransactionId { get; set; }
        public TransactionStateState State { get; set; }
    }

    public class SaltPayTerminal
    {
        public class SaltExceptionEventArgs : EventArgs
        {
            public string Message { get; set; }
            public Exception Exception { get; set; }
            public string EventType { get; set; }
        }

        public SaltPayTerminal(object httpClient, Guid applicationId, bool alternative = false) { }

        public event EventHandler<SaltExceptionEventArgs> MessageUpdated;
        public SaltExceptionEventArgs LastEventArgs { get; private set; }
        public List<Terminal> AllTerminals { get; private set; }
        public Terminal ActiveTerminal { get; set; }

        public Task Initialize(Login login, Guid merchantId)
        {
            if (string.IsNullOrEmpty(login.UserId) || string.IsNullOrEmpty(login.Password))
                Raise("Login failed", "Login");
            else
                AllTerminals = new List<Terminal> { new Terminal { TerminalGuid = merchantId.ToString() } };
            return Task.CompletedTask;
        }

        /// <summary>Null when there is no sign-in; otherwise the terminal's answer for the amount.</summary>
        public async Task<TransactionDetails> PayAsync(int amount, string transactionId, PaymentProgress progress, CancellationToken cancellationToken)
        {
            if (AllTerminals == null)
                return null;
            IProgress<Response2> report = progress;
            report?.Report(new Response2 { TransactionState = new TransactionState { State = TransactionStateState.Communicating } });
            await Task.Delay(100, cancellationToken);
            var state = ActiveTerminal == null ? TransactionStateState.Declined : TransactionStateState.Approved;
            report?.Report(new Response2 { TransactionState = new TransactionState { State = state } });
            return new TransactionDetails { Amount = amount, TransactionId = transactionId, State = state };
        }

        private void Raise(string message, string eventType)
        {
            LastEventArgs = new SaltExceptionEventArgs { Message = message, EventType = eventType };
            MessageUpdated?.Invoke(this, LastEventArgs);
        }
    }
}
