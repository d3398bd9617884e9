// Stand-in for the SaltPay terminal client library (SaltPayApi), which can't be had, and the
// SaltPay cloud and card terminal behind it: the members 020's CreditCardPrompt calls. Sign-in
// needs a user and a password and lists one terminal for the merchant; a payment on that terminal
// goes Communicating, then Approved for the amount asked; without a terminal it is declined.
// The answer carries what 006's SaltPay slip reads, for the one test card the terminal reads.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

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
        [JsonProperty("totalAmount")] public int TotalAmount { get; set; }
        [JsonProperty("currency")] public string Currency { get; set; }
        [JsonProperty("terminalTransactionId")] public string TerminalTransactionId { get; set; }
        public TransactionStateState State { get; set; }
        [JsonProperty("cardVerificationType")] public string CardVerificationType { get; set; }
        [JsonProperty("cardSchemeName")] public string CardSchemeName { get; set; }
        [JsonProperty("cardMaskedNumber")] public string CardMaskedNumber { get; set; }
        [JsonProperty("authCode")] public string AuthCode { get; set; }
        [JsonProperty("emvData")] public EmvData EmvData { get; set; }
    }

    public class EmvData
    {
        [JsonProperty("aid")] public string Aid { get; set; }
        [JsonProperty("arc")] public string Arc { get; set; }
        [JsonProperty("iad")] public string Iad { get; set; }
        [JsonProperty("tsi")] public string Tsi { get; set; }
        [JsonProperty("tvr")] public string Tvr { get; set; }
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
            var approved = state == TransactionStateState.Approved;
            return new TransactionDetails
            {
                TotalAmount = amount, Currency = "ISK", TerminalTransactionId = transactionId, State = state,
                // Tapped without PIN up to the contactless limit, with PIN above it.
                CardVerificationType = amount <= 7500 ? "NoCvm" : "Pin",
                CardSchemeName = "Visa", CardMaskedNumber = "444442******0641",
                AuthCode = approved ? Random.Shared.Next(1000000).ToString("D6") : "",
                EmvData = new EmvData { Aid = "A0000000031010", Arc = approved ? "3030" : "3035", Iad = "06011203A00000", Tsi = "E800", Tvr = "0000000000" }
            };
        }

        private void Raise(string message, string eventType)
        {
            LastEventArgs = new SaltExceptionEventArgs { Message = message, EventType = eventType };
            MessageUpdated?.Invoke(this, LastEventArgs);
        }
    }
}
