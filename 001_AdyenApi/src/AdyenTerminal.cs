/*
 * Runs one card sale or refund on an Adyen terminal and turns an approved reply into a record for
 * the point of sale. pay checks that the shared connector is configured, builds a
 * TransactionResponse marked SALE or REFUND and subscribes to the connector's MessageReceived
 * event. The caller then passes that response to MonitorPaymentAsync, which sends the request once
 * and polls until the event handler sets IsSuccessful or IsCancelled. On approval,
 * SavePaymentAsync fills the response and stores a PosiTrans in Globals.posiLine. The connector
 * lives in a static field shared by all instances, and MonitorPaymentAsync disposes it when done.
 */
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Trm = VerifoneApi.PointResources;
using VerifoneApi;
using Torlatec.Common.Enums;
using Torlatec.DataModel;

namespace AdyenApi
{
    public class AdyenTerminal
    {
        /// <summary>
        /// Cancelled once an outcome is known; the same source is handed to the connector when it
        /// is fetched.
        /// </summary>
        CancellationTokenSource Cts { get; set; }
        List<Status> statuses { get; set; }
        /// <summary>
        /// Static, so each new AdyenTerminal replaces it, and pay sets it to null when no
        /// configured connector is found.
        /// </summary>
        public static AdyenComm? handler;
        /// <summary>
        /// Every Add to statuses adds this one instance after overwriting its fields, so all
        /// entries in the list refer to the same object.
        /// </summary>
        Status status;
        /// <summary>
        /// The response being built; MonitorPaymentAsync sets it and SavePaymentAsync writes the
        /// reply's fields into it.
        /// </summary>
        TransactionResponse monitor;

        public bool IsSuccessful { get; set; }  
        public bool IsCancelled { get; set; }
        public Trm.CardholderSlip CardholderSlip { get; set; }

        Guid guid;
        bool Simgreidsla;

        public AdyenTerminal(bool simgreidsla)
        {
            Cts = new CancellationTokenSource();
            // Blocks the calling thread until the running connector is returned.
            handler = AdyenComm.GetRunningAdyenConnector(Cts).GetAwaiter().GetResult();

            status = new Status();
            statuses = new List<Status>();
            Simgreidsla = simgreidsla;
        }

        public async Task<TransactionResponse> pay(double amount, string reference)
        {
            TransactionResponse? p = null;
            if (AdyenConnected())
            {
                p = new TransactionResponse();
                if (amount < 0)
                {
                    // With simgreidsla set a refund's amount becomes 0, which MonitorPaymentAsync
                    // then treats as "No amount" and cancels.
                    if (Simgreidsla) amount = 0;
                    p.transType = "REFUND";
                    // Example: -1500 becomes a REFUND with amountTrans 1500.
                    amount = Math.Abs(amount);
                    p.shortPaymentId = "";
                }
                else
                {
                    p.transType = "SALE";
                }

                // The amount is cast to int, which drops any fraction, so callers pass whole
                // units (krónur); the reply's amount comes back in minor units (reply.Amount / 100d).
                p.amountTrans = (int)amount;

                // Removing before adding keeps repeated pay calls from subscribing the handler
                // more than once.
                AdyenComm.MessageReceived -= OnMessageReceived;
                AdyenComm.MessageReceived += OnMessageReceived;
            }
            else
            {
                // With no configured connector the user sees an error and null is returned, so
                // callers must check for null before monitoring.
                Globals.VM.LokaPromptGlugga("Adyen");
                Globals.VM.Bleh(Globals.VM.TalaTungum("CardPromptErrorConnection"));

                handler = null;
                p = null;
            }

            return p;
        }

        bool AdyenConnected()
        {
            // True only when the connector and its API object exist and the pay client reports
            // being configured.
            return  (handler?.adyenapi != null && handler.adyenapi.IsPayClientConfigured()) ? handler?.adyenapi != null : false;
        }

        public async Task<TransactionResponse> MonitorPaymentAsync(TransactionResponse init)
        {
            monitor = init;

            // Unspecified by default, Payment when simgreidsla is set, and Refund for a REFUND
            // regardless of the flag.
            Trm.TransactionType etr = Trm.TransactionType.Unspecified;
            if (Simgreidsla) etr = Trm.TransactionType.Payment;

            if (init.transType == "REFUND")
                etr = Trm.TransactionType.Refund;

            if (handler != null && handler.adyenapi != null)
                handler.adyenapi._transactionType = etr;

            int i = 0;
            // Both flags are set from OnMessageReceived; this loop sends the request only on its
            // first pass, then rechecks them every 10 ms.
            while (!IsSuccessful && !IsCancelled)
            {
                if (init.amountTrans != 0)
                {
                    if (i == 0) 
                        guid = await handler.SendTransactionRequest(etr, init.amountTrans, init.shortPaymentId);
                    await Task.Delay(10);
                    i++;
                }
                else
                {
                    status.statusDescription = "No amount";
                    status.statusValue = (int)TeyaApi.ClientActions.MessageStatus.ReadError;

                    statuses.Add(status);
                    Cts.Cancel();
                    IsCancelled = true;
                }

            }

            // Unsubscribing first keeps later messages from changing this instance once the
            // connector is disposed.
            AdyenComm.MessageReceived -= OnMessageReceived;
            handler.Dispose();

            if (statuses != null) monitor.statusesDeserialized = statuses;

            return monitor;
        }

        /// <summary>
        /// async void lets it await as an event handler, but its exceptions don't reach
        /// MonitorPaymentAsync; args.Dead overwrites IsCancelled on every message.
        /// </summary>
        private async void OnMessageReceived(object sender, AdyenComm.AdyenEventArgs args)
        {
            IsCancelled = args.Dead;

            if (args.CommObject is Trm.TransactionReply reply)
            {
                status.statusDescription = reply.DisplayResponseText;
                status.statusValue = int.Parse(reply.ResponseCode);
                statuses.Add(status);  

                // "0" is approval; "1" and "2" end as cancelled; any other code leaves both flags
                // unchanged, so polling continues.
                if (reply.ResponseCode == "0")
                {
                    await SavePaymentAsync(handler?.adyenapi?.merchantId, reply);
                    IsSuccessful = true;
                    Cts.Cancel();
                }
                else if (reply.ResponseCode == "1" || reply.ResponseCode == "2")
                {
                    // A Busy terminal is told to abort its current transaction before this one is
                    // given up.
                    if (reply.DisplayResponseText == "Busy")
                    {
                        await AbortTransaction();
                    }
                    
                    IsCancelled = true;
                    Cts.Cancel();
                }
            }
        }

        private async Task ConfirmReply(object reply)
        {
            
        }

        public async Task AbortTransaction()
        {
            if (handler != null)
                await handler.AbortAnyTransaction();
        }

        /// <summary>
        /// Contains no await, so it finishes synchronously; it fills monitor, which
        /// MonitorPaymentAsync returns, and builds the record.
        /// </summary>
        private async Task SavePaymentAsync(string merchantId, Trm.TransactionReply reply)
        {
            Globals.log4j.Log("SavePaymentAsync", 1, true);

            monitor.uti = reply.Stan;
            monitor.transCurrencyCode = reply.CurrencyCode;
            monitor.responseCode = reply.ResponseCode;
            monitor.authorisationCode = reply.AuthorizationNumber;
            monitor.cardPan = reply.CardNumberMasked;
            monitor.cardScheme = reply.CardProductName;
            monitor.emvAid = reply.EmvAppId;
            monitor.emvTsi = reply.PrintBatchNumber;
            monitor.emvTvr = reply.PrintStan;
            monitor.softwareVersion = reply.SoftwareInfo;
            monitor.stan = reply.Stan;
            monitor.cardPanSequenceNumber = reply.CardAcceptorID;
            monitor.cardType = reply.CardType;
            monitor.receiptNumber = int.Parse(reply.StoreTerminalNr);
            monitor.merchantId = merchantId;
            monitor.terminalId = reply.TerminalID;
            monitor.merchantTokenId = reply.TransactionInfo;
            monitor.retrievalReferenceNumber = reply.AuthorizationNumber;
            monitor.paymentId = reply.PrintStan;
            monitor.shortPaymentId = reply.Stan;
            monitor.amountTrans = reply.Amount;

            CardholderSlip = handler?.cSlip;

            // Amount uses reply.Amount in minor units: 150000 gives 1500.00, negated to -1500.00
            // when the connector's type is Refund.
            PosiTrans posiTrans = new PosiTrans()
            {
                KeyName = reply.Stan,         

                CardholderSlip = string.Join("\n", CardholderSlip.Text.Select(o => o.Text + (o.High ? "" : ""))),

                CardType = reply.CardType,

                Amount = (reply.Amount / 100d) * (handler?.adyenapi?._transactionType == Trm.TransactionType.Refund ? -1 : 1),

                TransactionType = handler?.adyenapi?._transactionType.ToString(),

                PointTransReference = null,

                Voided = false,

                Guid = guid.ToString(),

                Authorization = reply.AuthorizationNumber,

                CardIssuer = reply.CardProductName,

                Success = true,

                DateTime = DateTime.Now,

                PointId = reply.Stan + " - " + reply.TerminalNumber,

                IssuerID = reply.IssuerNumber,
            };

            // The record reaches other code only through this global assignment.
            Globals.posiLine = posiTrans;
        }
    }
}
