/*
 * Connects the POS to a payment terminal API, polls it for status strings on a background task and
 * turns each status into a TransactionReply raised through the static MessageReceived event.
 * GetRunningAdyenConnector creates the connector, and Start builds the AdyenAPI client and
 * launches ListenForMessage. SendMessageAsync records the outgoing request and sets transAwaiting,
 * so the next polling pass reuses the cached static adyenstatus instead of querying the terminal.
 * HandleIncomingString maps the status to a response code, fills a cardholder slip on success and
 * notifies subscribers. The fields transAwaiting, transactionObject and adyenstatus are shared
 * between the caller's thread and the polling task.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TeyaApi;
using VerifoneApi.PointResources;
using VerifoneApi;



namespace AdyenApi
{
    public class AdyenComm : TeyaComm
    {

        /// <summary>
        /// Carries the raw status string, the mapped reply object and a Dead flag; the polling loop
        /// raises it with both objects null and Dead true when it sees cancellation.
        /// </summary>
        public class AdyenEventArgs : EventArgs
        {
            public AdyenEventArgs(string resourceString, object commObject, bool dead = false)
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
        /// Static, so subscribers receive events from every instance, raised on the polling task's
        /// thread.
        /// </summary>
        public static EventHandler<AdyenEventArgs> MessageReceived;
        /// <summary>
        /// Static and shared by all instances; each constructor resets it to empty, and it keeps
        /// the last polled status for reuse while a request is awaiting.
        /// </summary>
        private static string adyenstatus { get; set; }


        public AdyenComm(CancellationTokenSource ct) : base(ct)
        {
            adyenstatus = "";
        }
        public AdyenAPI adyenapi;

        public void Dispose()
        {
            base.Dispose();
            adyenapi = null;
        }


        private Saletopoiresponse adyenresponse;
        /// <summary>
        /// Set by SendMessageAsync and cleared by the next ProcessTransactions pass, so only one
        /// pass skips querying the terminal.
        /// </summary>
        private bool transAwaiting=false;
        private object transactionObject;

        

        /// <summary>
        /// Returns null when Start fails, which happens only when TerminalId is null or empty, so
        /// callers must check the result.
        /// </summary>
        public static async Task<AdyenComm> GetRunningAdyenConnector(CancellationTokenSource ctSource)
        {

            var newAdyen = new AdyenComm(ctSource);
            return await newAdyen.Start() ? newAdyen : null;
        }

        /// <summary>
        /// Reports true as soon as the polling task is scheduled, before any poll has run; the task
        /// runs with the base class Token.
        /// </summary>
        private async Task<bool> Start()
        {
            if (!string.IsNullOrEmpty(Helpers.Globals.VM.posinfo.TerminalId))
            {
                adyenapi = new AdyenAPI(
                    Helpers.Globals.VM.posinfo,
                    Helpers.Globals.VM.posinfo.KeyName);

                _pollingTask = Task.Run(() => ListenForMessage(Token), Token);

                return true;
            }

            return false;
        }
        /// <summary>
        /// The delays block the polling thread synchronously; a cancelled token makes them throw,
        /// and ListenForMessage catches that. Example: right after a send, the pass waits 700 +
        /// 1700 ms, returns the previously cached status and clears the flag.
        /// </summary>
        public async Task<string> ProcessTransactions(CancellationToken token)
        {
            Task.Delay(700, token).GetAwaiter().GetResult();

            string message = "";
            if (transAwaiting)
            {
                Task.Delay(1700, token).GetAwaiter().GetResult();
                // Both request types return the same cached status; any other object leaves the
                // message empty, so nothing is handled.
                if (transactionObject is TransactionRequest)
                {
                    message = adyenstatus;
                }
                if (transactionObject is AbortTransaction)
                {
                    message = adyenstatus;
                }
                transAwaiting = false;
            }
            else
            {
                // A fresh status is cached here so that a later awaiting pass can return it.
                adyenstatus = await adyenapi?.getPaymentReqInfo();
                message = adyenstatus;
            }


            return message;
        }

        /// <summary>
        /// Cancellation ends the loop: the catch raises a Dead event, and continue re-checks the
        /// token in the while condition. TaskCanceledException derives from
        /// OperationCanceledException, so cancelled delays land in the first catch. IO and other
        /// errors are swallowed and the loop polls again.
        /// </summary>
        public async Task ListenForMessage(CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {

                try
                {
                    var message = await ProcessTransactions(ct);
                    Helpers.Globals.log4j.Log("AdyenComm: message=" + message, 1, true);
                    if (!string.IsNullOrEmpty(message))
                    {
                        // HandleIncomingString is async void and not awaited, so the loop keeps
                        // polling while the slip is built.
                        HandleIncomingString(message, ct);
                        message = "";
                    }

                    Task.Delay(700, ct).GetAwaiter().GetResult();

                    if (ct.IsCancellationRequested)
                        ct.ThrowIfCancellationRequested();

                }

                catch (TaskCanceledException)
                {
                    MessageReceived?.Invoke(this,
                        new AdyenEventArgs(null, null, true));
                    continue;
                }

                catch (OperationCanceledException)
                {
                    MessageReceived?.Invoke(this,
                        new AdyenEventArgs(null, null, true));
                    continue;
                }

                catch (IOException)
                {
                    continue;
                }

                catch (Exception)
                {
                    continue;
                }

            }
        }
        /// <summary>
        /// Starts from the mapped sale info, passing the refund flag, or from an empty reply when
        /// there is none. "Success" gives code 0 plus a slip; "Cancel", "Aborted" or "Busy" gives 1
        /// (e.g. "Busy" → "1"); any other text gives 2, so the initial 99 is always overwritten.
        /// </summary>
        private async void HandleIncomingString(string message, CancellationToken ct)
        {
            var messageObject = (adyenapi?.additionalSaleinfo == null ? null : VerifoneMapper.ToTransactionReply(adyenapi.additionalSaleinfo, adyenapi._transactionType == TransactionType.Refund)) ?? new TransactionReply();
            
            messageObject.ResponseCode = "99";
            
            if (message == "Success")
            {
                messageObject.ResponseCode = "0";
                messageObject.DisplayResponseText = message;
                // Each slip line is also written to the log.
                cSlip = await CustomerSlipDataFill(messageObject, dummyCardholderSlip());
                cSlip.Text.ForEach(t => Helpers.Globals.log4j.Log(t.Text, 3333, true));
            }
            else if (message == "Cancel" || message == "Aborted" || message == "Busy")
            {
                messageObject.ResponseCode = "1";
                messageObject.DisplayResponseText = message;
            }
            else
            {
                messageObject.ResponseCode = "2";
                messageObject.DisplayResponseText = message;
                
            }            
            MessageReceived?.Invoke(this, new AdyenEventArgs(message, messageObject));
        }

        /// <summary>
        /// Fills the dummy slip template by replacing literal placeholder text; a placeholder that
        /// is absent leaves the template unchanged. Most values are padded to 43 characters. The
        /// edited XML is deserialized to ReceiptData and its CData is unwrapped as a
        /// CardholderSlip, which is null if it is another type.
        /// </summary>
        private async Task<CardholderSlip> CustomerSlipDataFill(TransactionReply messageObject, string korthafislip)
        {

            StringBuilder sb = new StringBuilder(korthafislip);
            sb.Replace("Sýnishorn ehf.</text>", Helpers.Globals.VM.BranchConfig.Name.PadRight(43, ' ') + "</text>");
            sb.Replace("<text>Prufugötu 1 </text>", "<text>" + Helpers.Globals.VM.BranchConfig.Address.PadRight(43, ' ') + " </text>");
            sb.Replace("<text>999 Prufubær </text>", "<text>" + Helpers.Globals.VM.apinn.CompanyEntity._Address2.PadRight(43, ' ') + " </text>");
            sb.Replace("<text></text>", "<text>" + "".PadRight(43, ' ') + " </text>");
            


            if (messageObject.TransactionTypeName != "REFUND")
            {
                // Amount is divided by 100, e.g. 20000 → 200. The value is turned into a string
                // before formatting, so only the width 18 takes effect and the number is
                // right-aligned: with CurrencyAlpha "ISK" this gives "> ISK" followed by 15 spaces
                // and "200".
                sb.Replace("> ISK               200 </text>", ("> " + messageObject.CurrencyAlpha + string.Format("{0,18:#######}", ((messageObject.Amount / 100)).ToString()).PadRight(18, ' ')).PadRight(43, ' ') + " </text>");
            }
            else
            {
                // Refunds print the same amount negated, e.g. -200.
                sb.Replace("> ISK               200 </text>", ("> " + messageObject.CurrencyAlpha + string.Format("{0,18:#######}", ((messageObject.Amount / 100) * -1).ToString()).PadRight(18, ' ')).PadRight(43, ' ') + " </text>");
            }
            sb.Replace("> Visa Debit </text>", "> " + messageObject.CardType.PadRight(43, ' ') + "</text>");
            sb.Replace("<text>FÆRSLUHIRÐIR: Rapyd</text>", "<text>" + "FÆRSLUHIRÐIR: Straumur".PadRight(43, ' ') + "</text>");

            sb.Replace("<text>Dags.: 25.6.2022               Tími: 17:22 </text>", "<text>" + ("Dags.: " + (messageObject.Date + "               Tími: " + messageObject.Time)).PadRight(43, ' ') + " </text>");

            // The card number is right-aligned to 43 characters.
            sb.Replace("<text>444442 * *****0641 </text>", "<text>" + (messageObject.CardNumber).PadLeft(43, ' ') + " </text>");
            sb.Replace("> VISA </text>", ">      </text>");
            sb.Replace("> SNERTILAUST </text>", "> " + messageObject.Cvm + " </text>");
            sb.Replace("<text>&lt;contactlessLogo/&gt;</text>", "<text>                        </text>");
            sb.Replace("<text>B0000046   S000000010000007       00010003</text>", "<text>" + (messageObject.EmvAppId + "       " + messageObject.EmvTransCert).PadRight(43, ' ') + "</text>");
            sb.Replace("<text>VSC 7.7.2.6_test1 0000 8101       99963362</text>", "<text> " + " ".PadRight(43, ' ') + "</text>");

            sb.Replace("<text>180 1508   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text>", "<text>" + ("HEIMILD: " + messageObject.AuthorizationNumber).PadRight(43, ' ') + "</text>");
            sb.Replace("<text>A0000000031010</text>", "<text>              </text>");
            sb.Replace("<text>64C7A89FCAC1AE0E</text>", "<text>                </text>");
            sb.Replace("<text>TSI: 0000</text>", "<text>         </text>");
            sb.Replace("<text>TVR: 0000000000</text>", "<text>               </text>");


            korthafislip = sb.ToString();
            var korthafivc= (VerifoneApi.PointResources.ReceiptData)VerifoneApi.PointResources.Serializer.XmlDeserializeFromString(korthafislip);
            var korthafissection = korthafivc.CDataSection;
            return korthafivc.UnwrapCData() as CardholderSlip;
        }


        /// <summary>
        /// The request and the awaiting flag are stored before the API call. Sales, refunds and
        /// MoTo each call their own create method with the amount, the last "Adyen" invoice number
        /// as text and "ISK". An abort is sent only when One is 2 and a client exists. Any other
        /// transaction type sets the flag but sends nothing.
        /// </summary>
        public async Task SendMessageAsync(object messageObject)
        {
            this.transactionObject = messageObject;
            transAwaiting = true;

            if (transactionObject is TransactionRequest && (transactionObject as TransactionRequest)?.TransactionType == TransactionType.SalesPayment)
            {
                adyenresponse = await adyenapi?.createPaymentReq((transactionObject as TransactionRequest)?.Amount, (await Helpers.Globals.GetLastInvoiceNumber("Adyen")).ToString(), "ISK");
            }
            if (transactionObject is TransactionRequest && (transactionObject as TransactionRequest)?.TransactionType == TransactionType.Refund)
            {
                adyenresponse = await adyenapi?.createRefundReq((transactionObject as TransactionRequest)?.Amount, (await Helpers.Globals.GetLastInvoiceNumber("Adyen")).ToString(), "ISK");
            }
            if (transactionObject is TransactionRequest && (transactionObject as TransactionRequest)?.TransactionType == TransactionType.MoTo)
            {
                adyenresponse = await adyenapi?.createMOTOPaymentReq((transactionObject as TransactionRequest)?.Amount, (await Helpers.Globals.GetLastInvoiceNumber("Adyen")).ToString(), "ISK");
            }
            if (transactionObject is AbortTransaction && (transactionObject as AbortTransaction)?.One == 2 && adyenapi != null)
            {
                adyenresponse = await adyenapi?.cancelPaymentReq();                
            }
        }
        /// <summary>
        /// The new GUID becomes the request id and is returned to the caller; a null amount is sent
        /// as 0.
        /// </summary>
        public async Task<Guid> SendTransactionRequest(TransactionType transactionType, double? amount,string gpid)
        {            
            var g = Guid.NewGuid();
            await SendMessageAsync(new TransactionRequest("", "", transactionType, g.ToString(), amount.GetValueOrDefault()));
            return g;
        }
        public async Task AbortAnyTransaction()
        {
            // One = 2 is the value SendMessageAsync checks before it cancels the payment request.
            await SendMessageAsync(new AbortTransaction { One = 2 });
        }
    }
}
