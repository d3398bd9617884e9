/*
 * Sends card payment, refund and cancel requests to a remote payment gateway through
 * TeyaPOSLinkAPI, then learns each result by polling. The GetRunningTeyaConnector factory builds
 * an instance and starts one background loop. About every 1.4 seconds that loop asks
 * ProcessTransactionsAsync for a status string and passes any non-empty one to
 * HandleIncomingString, which builds a TransactionReply and raises the static MessageReceived
 * event. SendMessageAsync records each outgoing request and sets transAwaiting, so the next poll
 * reports the status that request returned instead of querying the gateway. The token, token
 * source, status string, event and polling task are static, so a new instance overwrites the
 * shared state of any earlier one.
 */
using Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using VerifoneApi;
using System.Threading.Tasks;
using System.Threading;
using static VerifoneApi.PointResources.TransactionReply;
using VerifoneApi.PointResources;

namespace TeyaApi
{
    public class TeyaComm : PointComm
    {
        /// <summary>
        /// Read once by the constructor, which only chooses which line to log; set it before
        /// building an instance.
        /// </summary>
        public static bool dibuggIgangi = false;
        /// <summary>
        /// Static, so every subscriber hears every instance. Raised with a TransactionReply for a
        /// recognised status, or with Dead set when the polling loop is cancelled.
        /// </summary>
        public static EventHandler<TeyaEventArgs> MessageReceived;
        /// <summary>
        /// Set by SendMessageAsync and cleared by ProcessTransactionsAsync on the next pass. It is
        /// volatile because the polling task reads it while a caller thread writes it.
        /// </summary>
        private volatile bool transAwaiting = false;
        private object transactionObject = null;
        /// <summary>
        /// Last status string from the gateway, or the status returned by a send. It is static and
        /// reset to empty by the constructor and by each new payment request.
        /// </summary>
        private static string teyastatus { get; set; }
        /// <summary>
        /// Gateway id of the payment being polled. It is emptied after a successful poll or after
        /// an abort has been reported.
        /// </summary>
        private string paymentId = "";
        /// <summary>
        /// Original gateway payment id that a refund refers to; it is set by
        /// SendTransactionRequest.
        /// </summary>
        private string gateway_paymentId = "";
        public TeyaPOSLinkAPI teyaclient;
        public CardholderSlip cSlip;
        public static Task _pollingTask;

        /// <summary>
        /// Saves the caller's source and token in the static properties that Start and Dispose use,
        /// and clears the shared status string left by any earlier instance.
        /// </summary>
        public TeyaComm(System.Threading.CancellationTokenSource ct)
        {
            Globals.log4j.Log("Teya constructor", 3333, true);
            if (dibuggIgangi)
            {
                Globals.log4j.Log("Með díböggi", 1, true);
            }
            else
            {
                Globals.log4j.Log("Ekki díbögg", 1, true);
            }
            Token = ct.Token;
            TokenSource = ct;
            transactionObject = null;
            teyastatus = "";
        }

        /// <summary>
        /// Cancels the shared source, then blocks the calling thread, checking every 10 ms, until
        /// the polling task has completed, been cancelled or faulted.
        /// </summary>
        public void Dispose()
        {
            Globals.log4j.Log("Teya dispose", 3333, true);
            TokenSource.Cancel();
            while (_pollingTask.IsCompleted == false && _pollingTask.IsCanceled == false && _pollingTask.IsFaulted == false) {
                Thread.Sleep(10);
            }
            // The token is cancelled before the wait above, and after that the polling task is
            // disposed.
            _pollingTask?.Dispose();
            teyaclient = null!;
        }

        public static System.Threading.CancellationToken Token { get; set; }
        static CancellationTokenSource TokenSource { get; set; }
        /// <summary>
        /// Returns the started connector, or null when the POS settings hold no auth value, in
        /// which case no polling task is started.
        /// </summary>
        public static async Task<TeyaComm> GetRunningTeyaConnector(System.Threading.CancellationTokenSource ctSource)
        {
            TeyaComm newTeya = new TeyaComm(ctSource);
            return await newTeya.Start() ? newTeya : null;
        }

        /// <summary>
        /// The check on ValitorAuth decides whether a client is built at all. The loop receives the
        /// static Token that the constructor has just assigned.
        /// </summary>
        private async Task<bool> Start()
        {
            if (!string.IsNullOrEmpty(Globals.VM.posinfo.ValitorAuth))
            {
                teyaclient = new TeyaPOSLinkAPI(Globals.VM.posinfo);

                _pollingTask = Task.Run(() => ListenForMessageAsync(Token), Token);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Makes one polling pass. If a request was just sent, it reports the status that request
        /// left in teyastatus. Otherwise it asks the gateway for the current state of paymentId. An
        /// empty result makes the caller skip handling.
        /// </summary>
        public async Task<string> ProcessTransactionsAsync(CancellationToken token)
        {
            Task.Delay(700, token).GetAwaiter().GetResult();
            string result = "";

            // The extra 1.7 s wait gives the client call in SendMessageAsync time to finish before
            // teyastatus is read. A new payment clears teyastatus, so this pass returns empty and
            // the following pass starts real polling.
            if (transAwaiting == true)
            {
                Task.Delay(1700, token).GetAwaiter().GetResult();
                Globals.log4j.Log("1: teyastatus=" + teyastatus, 3333, true);
                if (transactionObject is TransactionRequest)
                {
                    Globals.log4j.Log("transactionObject is TransactionRequest", 1, true);
                    result = teyastatus;
                }
                // After an abort is reported, paymentId is cleared, so later passes poll with an
                // empty id instead of the cancelled payment.
                if (transactionObject is AbortTransaction)
                {
                    result = teyastatus;
                    paymentId = "";
                }
                transAwaiting = false;

            }
            else
            {
                // The id is copied before the awaited call, so the clear below compares against
                // the payment that was actually polled.
                string polledId = paymentId;
                teyastatus = await teyaclient.getPaymentReqInfo(polledId);
                Globals.log4j.Log("2: teyastatus=" + teyastatus, 3333, true);
                result = teyastatus;
                if (result == "SUCCESSFUL")
                {
                    // Clears paymentId only if it still equals the polled id. If SendMessageAsync
                    // stored a new payment id during the await, that new id is kept.
                    Interlocked.CompareExchange(ref paymentId, "", polledId);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs on the task started by Start until the token is cancelled. Each pass waits about
        /// 700 ms inside ProcessTransactionsAsync plus 700 ms here.
        /// </summary>
        public async Task ListenForMessageAsync(System.Threading.CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    string message = await ProcessTransactionsAsync(ct);
                    Globals.log4j.Log("message=" + message, 33333, true);

                    if (!String.IsNullOrEmpty(message))

                    {
                        HandleIncomingString(message, ct);
                        message = "";
                    }

                    Task.Delay(700, ct).GetAwaiter().GetResult();
                    if (ct.IsCancellationRequested)
                    {
                        Globals.log4j.Log("IsCancellationRequested=" + ct.IsCancellationRequested, 3333, true);
                        ct.ThrowIfCancellationRequested();
                    }
                }
                catch (TaskCanceledException e)
                {
                    Globals.log4j.Log("2: " + e.ToString(), 3333, true);
                    MessageReceived?.Invoke(this, new TeyaEventArgs(null, null, true));
                }
                catch (OperationCanceledException e)
                {
                    Globals.log4j.Log("3: " + e.ToString(), 3333, true);
                    MessageReceived?.Invoke(this, new TeyaEventArgs(null, null, true));
                }
                catch (IOException ex)
                {
                    Globals.log4j.Log("4: " + ex.ToString(), 3333, true);
                }
                catch (Exception e)
                {
                    Globals.log4j.Log("5: " + e.ToString(), 3333, true);
                }
            }
        }
        /// <summary>
        /// Turns a status string into a TransactionReply. SUCCESSFUL gives ResponseCode "0". The
        /// listed failure or in-progress states give "1" with the status as display text. Any other
        /// string raises no event.
        /// </summary>
        async void HandleIncomingString(string message, CancellationToken ct)
        {
            Globals.log4j.Log("HandleIncomingString: message=" + message, 3333, true);
            TransactionReply transactionReply = new();
            transactionReply.ResponseCode = "99";

            if (message == "SUCCESSFUL")
            {
                transactionReply.ResponseCode = "0";
                transactionReply.ActionCode = "ActionCode";
                transactionReply.AcquirerResponseCode = teyaclient.status.code;
                if (teyaclient.successfulpaymentresponse?.requested_amount != null)
                {
                    transactionReply.Amount = teyaclient.successfulpaymentresponse.requested_amount.amount;
                }
                else
                {
                    transactionReply.Amount = (int)((transactionObject as TransactionRequest)?.Amount) / 100;
                }
                if (teyaclient.successfulpaymentresponse?.requested_amount?.currency != null)
                {
                    transactionReply.CurrencyCode = teyaclient.successfulpaymentresponse.requested_amount.currency;
                }
                transactionReply.Stan = teyaclient.successfulpaymentresponse.gateway_payment_id;
                transactionReply.IssuerNumber = "";
                transactionReply.BatchNumber = "0";
                transactionReply.TerminalNumber = teyaclient.successfulpaymentresponse.terminal_id;
                if (teyaclient.successfulpaymentresponse?.metadata != null)
                {
                    transactionReply.AuthorizationNumber = teyaclient.successfulpaymentresponse.metadata.payment_method_details.authorisation_code;
                    transactionReply.CardProductName = teyaclient.successfulpaymentresponse.metadata.payment_method_details.card.brand;
                    transactionReply.CardNumberMasked = "**** **** **** " + teyaclient.successfulpaymentresponse.metadata.payment_method_details.card.last4;
                }
                transactionReply.AcquirerName = "Teya";
                transactionReply.PrintAcquirerName = "Teya";
                transactionReply.StoreTerminalNr = "1";
                transactionReply.TerminalID = teyaclient.successfulpaymentresponse.terminal_id;
                transactionReply.DisplayResponseText = teyaclient.status.description;
                transactionReply.CardType = "";
                // The receipt is filled from the sample slip and kept in cSlip before subscribers
                // are notified. It may be null if the slip has no CDATA section.
                cSlip = await CustomerSlipDataFill(dummyCardholderSlip());
                MessageReceived?.Invoke(this, new TeyaEventArgs(message, transactionReply));
            }
            else if (message == "CANCELLING" || message == "CANCELLED" || message == "FAILED" || message == "PENDING" || message == "API_AUTH_REQUIRED" || message == "404")
            {
                transactionReply.ResponseCode = "1";
                transactionReply.DisplayResponseText = message;
                MessageReceived?.Invoke(this, new TeyaEventArgs(message, transactionReply));
            }
        }

        /// <summary>
        /// Turns the sample slip into a real receipt by replacing exact sample text fragments with
        /// values from the branch, the company and the successful payment response. Sample
        /// fragments with no live value are blanked with spaces. A fragment that does not match the
        /// template exactly is left unchanged without any error.
        /// </summary>
        private async Task<CardholderSlip> CustomerSlipDataFill(string korthafislip)
        {
            StringBuilder wholesale = new StringBuilder(korthafislip);
            wholesale.Replace("Sýnishorn ehf.</text>", Globals.VM.BranchConfig.Name + "</text>");
            wholesale.Replace("<text>Prufugötu 1 </text>", "<text>" + Globals.VM.BranchConfig.Address + " </text>");
            wholesale.Replace("<text>999 Prufubær </text>", "<text>" + Globals.VM.apinn.CompanyEntity._Address2 + " </text>");
            wholesale.Replace("010101-0000 </text>", "<text>" + Globals.VM.apinn.CompanyEntity._Id + " </text>");
            if (teyaclient.successfulpaymentresponse?.requested_amount != null)
            {
                // The format right-aligns the amount in 18 characters. For example, 2500 becomes
                // 14 spaces followed by 2500. The "#" pattern prints nothing at all for 0.
                wholesale.Replace("> ISK               200 </text>", "> ISK" + string.Format("{0,18:#######}", teyaclient.successfulpaymentresponse.requested_amount.amount) + " </text>");
            }
            else
            {
                wholesale.Replace("> ISK               200 </text>", "> ISK" + string.Format("{0,18:#######}", (int)((transactionObject as TransactionRequest)?.Amount) / 100) + " </text>");
            }
            if (teyaclient.successfulpaymentresponse?.metadata != null)
            {
                wholesale.Replace("> Visa Debit </text>", "> " + teyaclient.successfulpaymentresponse.metadata.payment_method_details.card.brand + "</text>");
            }
            else
            {
                wholesale.Replace("> Visa Debit </text>", ">           </text>");
            }
            wholesale.Replace("<text>FÆRSLUHIRÐIR: Rapyd</text>", "<text>FÆRSLUHIRÐIR: Teya</text>");
            wholesale.Replace("<text>Dags.: 25.6.2022               Tími: 17:22 </text>", "<text>Dags.: " + System.DateTime.Now.ToShortDateString() + "               Tími: " + System.DateTime.Now.ToShortTimeString() + " </text>");
            if (teyaclient.successfulpaymentresponse?.metadata != null)
            {
                wholesale.Replace("<text>444442 * *****0641 </text>", "<text>****** * *****" + teyaclient.successfulpaymentresponse.metadata.payment_method_details.card.last4 + " </text>");
            }
            else
            {
                wholesale.Replace("<text>444442 * *****0641 </text>", "<text>****** * ***** </text>");
            }
            wholesale.Replace("> VISA </text>", ">      </text>");
            if (teyaclient.successfulpaymentresponse?.metadata != null)
            {
                // When the verification method is "NONE", the sample line stays as it is.
                if (teyaclient.successfulpaymentresponse.metadata.payment_method_details.verification_method != "NONE")
                {
                    wholesale.Replace("> SNERTILAUST </text>", "> " + teyaclient.successfulpaymentresponse.metadata.payment_method_details.verification_method + " </text>");
                }
            }
            wholesale.Replace("<text>&lt;contactlessLogo/&gt;</text>", "<text>                        </text>");
            wholesale.Replace("<text>B0000046   S000000010000007       00010003</text>", "<text>                                          </text>");
            wholesale.Replace("<text>VSC 7.7.2.6_test1 0000 8101       99963362</text>", "<text>                                          </text>");
            if (teyaclient.successfulpaymentresponse?.metadata != null)
            {
                wholesale.Replace("<text>180 1508   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text>", "<text>                             HEIMILD: " + teyaclient.successfulpaymentresponse.metadata.payment_method_details.authorisation_code + "</text>");

            }
            else
            {
                wholesale.Replace("<text>180 1508   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text>", "<text>                                      </text>");
            }
            wholesale.Replace("<text>A0000000031010</text>", "<text>              </text>");
            wholesale.Replace("<text>64C7A89FCAC1AE0E</text>", "<text>                </text>");
            wholesale.Replace("<text>TSI: 0000</text>", "<text>         </text>");
            wholesale.Replace("<text>TVR: 0000000000</text>", "<text>               </text>");

            korthafislip = wholesale.ToString();
            // Parses the edited XML as ReceiptData, then unwraps its CDATA to get the
            // CardholderSlip. Null is returned when there is no CDATA section.
            var kss = Serializer.XmlDeserializeFromString(korthafislip) as ReceiptData;
            if (kss.CDataSection is not null)
            {

                return kss.UnwrapCData() as CardholderSlip;
            }
            return null;
        }


        /// <summary>
        /// Stores the request so the polling pass can read its type. It then calls the matching
        /// client operation and sets transAwaiting last, so the next pass reports the resulting
        /// status instead of querying the gateway.
        /// </summary>
        public async Task SendMessageAsync(object messageObject)
        {
            Globals.log4j.Log("SendMessageAsync", 3333, true);
            Globals.log4j.Log("messageObject=" + messageObject.ToString(), 3333, true);

            transactionObject = messageObject;

            if (transactionObject is TransactionRequest && (transactionObject as TransactionRequest)?.TransactionType == TransactionType.PAYMENT)
            {
                // The returned id becomes the payment that later passes poll. teyastatus is
                // cleared so the stale status of an earlier payment is not reported.
                paymentId = await teyaclient.createPaymentReq((transactionObject as TransactionRequest).EcrCardTransactionReferenceNumber, (transactionObject as TransactionRequest)?.Amount);
                teyastatus = "";

            }
            if (transactionObject is TransactionRequest && (transactionObject as TransactionRequest)?.TransactionType == TransactionType.Refund)
            {
                teyastatus = await teyaclient.createRefundReq((transactionObject as TransactionRequest).EcrCardTransactionReferenceNumber, (transactionObject as TransactionRequest)?.Amount, gateway_paymentId);
                // If the client status is not Ok, the refund is reported as CANCELLED, whatever
                // string the call returned.
                if (!teyaclient.status.Ok)
                {
                    teyastatus = "CANCELLED";
                }
            }
            // Only an abort whose One field is 2 cancels the current paymentId.
            // AbortAnyTransaction always sends that value.
            if (transactionObject is AbortTransaction && (transactionObject as AbortTransaction)?.One == 2)
            {
                teyastatus = await teyaclient.cancelPaymentReq(paymentId);
                Globals.log4j.Log("SendMessageAsync: teyastatus=" + teyastatus, 3333, true);
            }

            transAwaiting = true;
        }
        /// <summary>
        /// A fresh GUID is used as the reference number and is returned so the caller can match the
        /// reply. A null amount is sent as 0. gpid is stored for use by refunds.
        /// </summary>
        public async Task<Guid> SendTransactionRequest(TransactionType transactionType, Double? amount, String? gpid)
        {
            gateway_paymentId = gpid;
            Guid guuid = Guid.NewGuid();
            await SendMessageAsync(new TransactionRequest("_merchantID", "_terminalNumber", transactionType, guuid.ToString(), amount.GetValueOrDefault()));
            return guuid;
        }
        public async Task AbortAnyTransaction()
        {
            await SendMessageAsync(new AbortTransaction() { One = 2 });
        }

        /// <summary>
        /// Carries the status string in ResourceString and the TransactionReply in CommObject. Dead
        /// is true only on the events raised when polling is cancelled.
        /// </summary>
        public class TeyaEventArgs : EventArgs
        {
            public TeyaEventArgs(string resourceString, object commObject, bool dead = false)
            {
                ResourceString = resourceString;
                CommObject = commObject;
                Dead = dead;
            }

            public string ResourceString { get; }
            public object CommObject { get; }
            public bool Dead { get; }
        }
        /// <summary>
        /// Sample slip XML used as the template. CustomerSlipDataFill matches these exact
        /// fragments, so any change here must be made in both places.
        /// </summary>
        protected string dummyCardholderSlip()
        {

            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><receiptData><![CDATA[<cardholderSlip><text high=\"true\" wide=\"true\">Sýnishorn ehf.</text><text>Prufugötu 1 </text><text>999 Prufubær </text><text/><text high=\"true\" wide=\"true\"> Visa Debit </text><text>FÆRSLUHIRÐIR: Rapyd</text><text>Dags.: 25.6.2022               Tími: 17:22 </text><text>444442 * *****0641 </text><text/><text>Viðskipti </text> <text high=\"true\" wide=\"true\"> ISK               200 </text><text/><text/><text high=\"true\" wide=\"true\"> VISA </text><text high=\"true\" wide=\"true\"> SNERTILAUST </text><text>&lt;contactlessLogo/&gt;</text><text/> <text high=\"true\" wide=\"true\">      HEIMILD</text><text/> <text/> <text>B0000046   S000000010000007       00010003</text><text>VSC 7.7.2.6_test1 0000 8101       99963362</text><text>180 1508   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text><text>A0000000031010</text><text>64C7A89FCAC1AE0E</text><text>TSI: 0000</text><text>TVR: 0000000000</text><text/> <text> Eintak  korthafa </text></cardholderSlip>]]></receiptData>";
        }
    }
}
