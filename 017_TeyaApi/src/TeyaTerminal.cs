/*
 * Runs one card payment or refund through a shared TeyaComm connection. The constructor fetches
 * the running connector, and pay checks it, builds the starting TransactionResponse and subscribes
 * to the static MessageReceived event. MonitorPaymentAsync must then be called with that response:
 * it sends the request once and polls until the event handler sets IsSuccessful or IsCancelled. A
 * reply with code "0" makes SavePaymentAsync copy the reply into the monitored response and
 * publish a PosiTrans through Globals.posiLine. The polling loop then unsubscribes, disposes the
 * connector and returns the filled response.
 */
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VerifoneApi.PointResources;
using TransactionResponse = VerifoneApi.TransactionResponse;

namespace TeyaApi
{

    public class TeyaTerminal
    {
        /// <summary>
        /// Static, so it is shared by every instance and each constructor call replaces it; pay
        /// clears it when not connected and MonitorPaymentAsync disposes it.
        /// </summary>
        public static TeyaComm? handler;
        /// <summary>
        /// The response handed to MonitorPaymentAsync; SavePaymentAsync writes the reply fields
        /// into it and the polling loop returns it.
        /// </summary>
        TransactionResponse? monitor = null;
        private CancellationTokenSource Cts { get; set; }
        public bool IsSuccessful { get; set; }

        public bool IsCancelled { get; set; }

        public bool IsDebugging { get { return false; } }
        Guid guid;
        VerifoneApi.Status? status ;
        List<VerifoneApi.Status>? statuses { get; set; } = null;
        VerifoneApi.PointResources.CardholderSlip CardholderSlip { get; set; }
        VerifoneApi.PointResources.TransactionType _transactionType;

        public TeyaTerminal()
        {
            this.Cts = new CancellationTokenSource();

            // Blocks on the async lookup. Cts is given to the connector, and the same source is
            // cancelled when a reply or a missing amount ends the payment.
            handler = TeyaComm.GetRunningTeyaConnector(Cts).GetAwaiter().GetResult();

            status = new VerifoneApi.Status();
            statuses = new List<VerifoneApi.Status>();
        }

        string address = "";
        string authCode = "";
        string tid = "";
        /// <summary>
        /// Returns null when there is no connection. A negative amount marks a refund, e.g. -1500
        /// gives transType "REFUND", amountTrans 1500 and pid as shortPaymentId. Nothing is
        /// awaited, so it completes synchronously.
        /// </summary>
        public async Task<TransactionResponse?> pay(double amount, string reference, string pid)
        {
            TransactionResponse? init = null;
            if (TeyaConnected(address))
            {

                init = new TransactionResponse();

                if (amount < 0)
                {//REFUND
                    init.transType = "REFUND";
                    amount = Math.Abs(amount);
                    init.shortPaymentId = pid;
                }
                else
                {
                    init.transType = "SALE";
                }

                // The cast drops any fraction, e.g. 12.7 becomes 12.
                init.amountTrans = (int)amount;


                // A static event; a repeated call does not subscribe twice, and
                // MonitorPaymentAsync removes the subscription when the payment ends.
                TeyaComm.MessageReceived -= OnMessageReceived;
                TeyaComm.MessageReceived += OnMessageReceived;
            }
            else
            {
                Globals.VM.LokaPromptGlugga("Teya");
                Globals.VM.Bleh(Globals.VM.TalaTungum("CardPromptErrorConnection"));
                handler = null;
            }


            return init;
        }


        /// <summary>
        /// The address argument is not used; the connection counts as up when the handler and its
        /// teyaclient both exist.
        /// </summary>
        private bool TeyaConnected(string ipaddr)
        {
            return handler?.teyaclient != null;
        }
        public async Task<TransactionResponse?> MonitorPaymentAsync(TransactionResponse init)
        {
            this.monitor = init;


            TransactionType tt= TransactionType.PAYMENT;
            if (init.transType == "REFUND") tt = TransactionType.REFUND;
            _transactionType = tt;


            // Counts loop passes so the request is sent only on the first pass; later passes only
            // wait 10 ms for the event handler to change the flags.
            int x = 0;

            while (!IsSuccessful && !IsCancelled)
            {
                // A zero amount sends nothing: it records a read-error status and cancels, which
                // ends the loop on its next check.
                if (init.amountTrans != 0)
                {
                    if (x == 0) { Globals.log4j.Log("2: " + init.amountTrans, 3333); guid = await handler.SendTransactionRequest(tt, init.amountTrans, init.shortPaymentId); }
                    await Task.Delay(10);
                    x++;
                }
                else
                {
                    status.statusDescription = "No amount";
                    status.statusValue = (int)ClientActions.MessageStatus.ReadError;
                    statuses.Add(status);
                    this.Cts.Cancel();
                    IsCancelled = true;
                }

            }
            Globals.log4j.Log("hvadd", 3333);
            // Runs after either flag ends the loop, so the handler is detached and the connector
            // disposed on both success and cancellation.
            TeyaComm.MessageReceived -= OnMessageReceived;
            handler.Dispose();
            if (statuses != null)
            {
                monitor.statusesDeserialized = statuses;
            }
            return monitor;
        }
        /// <summary>
        /// Raised by TeyaComm and runs apart from the polling loop, which only sees its effect
        /// through IsSuccessful and IsCancelled.
        /// </summary>
        private async void OnMessageReceived(object sender, TeyaComm.TeyaEventArgs args)
        {

            // A dead connection sets IsCancelled and so ends the loop; a live one resets it to
            // false.
            IsCancelled = args.Dead;

            if (args.CommObject is TransactionReply reply)
            {
                Globals.log4j.Log("is TransactionReply", 200);
                Globals.log4j.Log("args.ResourceString="+args.ResourceString, 3333);
                Globals.log4j.Log("reply.DisplayResponseTextj="+reply.DisplayResponseText, 3333);
                Globals.log4j.Log("reply.ResponseCode: "+reply.ResponseCode, 3333);
                Globals.log4j.Log("reply.AcquirerResponseCode="+reply.AcquirerResponseCode, 3333);
                status.statusDescription = reply.DisplayResponseText;
                // int.Parse throws if the terminal sends a non-numeric response code.
                status.statusValue = int.Parse(reply.ResponseCode);
                statuses.Add(status);


                // The payment is saved before IsSuccessful is set, so the loop cannot return the
                // monitor before it is filled. Codes other than "0" and "1" change no flag, and
                // the loop keeps waiting.
                if (reply.ResponseCode == "0")
                {
                    await this.SavePaymentAsync(this.authCode, reply);
                    this.IsSuccessful = true;
                    this.Cts.Cancel();
                }
                else if (reply.ResponseCode == "1")
                {
                    this.IsCancelled = true;
                    this.Cts.Cancel();

                }

            }

        }
        private async Task ConfirmReply(Object reply)
        {
        }


        /// <summary>
        /// Does nothing when no handler exists, such as after pay found no connection.
        /// </summary>
        public async Task AbortTransaction()
        {
            if (handler != null)
            {
                await handler.AbortAnyTransaction();
            }

        }
        /// <summary>
        /// Fills the monitor and builds the PosiTrans; both the parse calls below throw on
        /// non-numeric reply fields.
        /// </summary>
        private async Task SavePaymentAsync(string merchantId, TransactionReply reply)
        {
            Globals.log4j.Log("SavePaymentAsync", 1);
            monitor.uti = reply.TerminalID;
            monitor.transCurrencyCode = reply.CurrencyCode;
            monitor.responseCode = reply.ResponseCode;
            monitor.authorisationCode = reply.AuthorizationNumber;
            monitor.cardPan = reply.CardNumberMasked;
            monitor.cardScheme = reply.CardProductName;
            monitor.softwareVersion = reply.SoftwareInfo;
            monitor.emvAid = reply.PrintCardAcceptorID;
            monitor.emvTsi = reply.PrintBatchNumber;
            monitor.emvTvr = reply.PrintStan;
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
            // Scales the reply amount by 100, e.g. 12 becomes 1200.
            monitor.amountTrans = reply.Amount*100;

            CardholderSlip = handler.cSlip;

            VerifoneApi.PosiTrans trans = new VerifoneApi.PosiTrans();
            trans.KeyName = reply.Stan;
            // Joins the receipt lines into one string separated by newlines.
            trans.CardholderSlip = string.Join("\n", CardholderSlip.Text.Select(o => o.Text + (o.High ? "" : "")));
            trans.CardType = reply.CardType;
            // Refunds are stored negative, e.g. an amount of 25 on a refund gives -25.0.
            trans.Amount = ((reply.Amount/1.0D)* (_transactionType == TransactionType.PAYMENT ? 1 : -1));
            trans.TransactionType = _transactionType.ToString();
            trans.PointTransReference = null;
            trans.Voided = false;
            trans.Guid = guid.ToString();
            trans.BatchNo = long.Parse(reply.BatchNumber);
            trans.Authorization = reply.AuthorizationNumber;
            trans.CardIssuer = reply.CardProductName;
            trans.Success = true;
            trans.DateTime = DateTime.Now;
            trans.PointId = reply.Stan + " - " + reply.TerminalNumber;
            trans.IssuerID = reply.IssuerNumber;
            // Published through a global for other code to pick up after the payment.
            Globals.posiLine = trans;
        }
    }
}
