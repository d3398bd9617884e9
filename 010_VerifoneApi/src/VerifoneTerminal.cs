/*
 * Runs one card payment against a networked terminal. pay checks that the terminal answers a ping,
 * starts a PointComm connector with a fresh cancellation source, attaches OnMessageReceived to the
 * static MessageReceived event and returns a seed TransactionResponse. MonitorPaymentAsync must
 * come next: it sends the transaction request once, then polls every 500 ms until IsSuccessful or
 * IsCancelled is set. OnMessageReceived sets those flags as terminal messages arrive, confirming,
 * aborting or answering input requests, and on approval SavePaymentAsync fills the seed and
 * Globals.posiLine. The methods share state only through instance fields: the connector, Cts,
 * monitor, the slips and the status list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using XpressErrorLogger;
using ZenmeTor.System;
using Helpers;
using VerifoneApi.PointResources;

namespace VerifoneApi
{
    public class VerifoneTerminal
    {
        CrudAPI crudAPI;

        /// <summary>
        /// Recreated on each pay and handed to the connector. It is cancelled on confirmation,
        /// operation, busy, error and input-reply messages and when the amount is zero.
        /// </summary>
        private CancellationTokenSource Cts { get; set; }

        /// <summary>
        /// Set once the connector is obtained; no method here resets it.
        /// </summary>
        public bool HasStarted { get; set; }

        bool disablePrint;
        string baseUrl;
        PointComm clientHandler;

        #region != Adapter Methods !

        /// <summary>
        /// Always false, so VerifoneConnected always pings and the connector is never started in
        /// debug mode.
        /// </summary>
        public bool IsDebugging
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Set when a ReceiptData message unwraps to a merchant slip. Nothing here clears it
        /// between payments; SavePaymentAsync supplies a one-line empty slip when it is null.
        /// </summary>
        public VerifoneApi.PointResources.MerchantSlip MerchantSlip { get; private set; }

        public VerifoneApi.PointResources.CardholderSlip CardholderSlip { get; private set; }

        /// <summary>
        /// Copied from every TransactionReply, whatever its response code.
        /// </summary>
        public string Stan { get; set; }

        public string BatchNumber { get; set; }

        /// <summary>
        /// This flag and IsCancelled end the MonitorPaymentAsync loop. Both are reset at its start
        /// and set by OnMessageReceived or the zero-amount branch.
        /// </summary>
        public bool IsSuccessful { get; set; }

        public bool IsCancelled { get; set; }

        /// <summary>
        /// Returned by SendTransactionRequest and written as text into PosiTrans.Guid.
        /// </summary>
        System.Guid guid;

        /// <summary>
        /// SavePaymentAsync reads this for the amount sign and the TransactionType text.
        /// MonitorPaymentAsync keeps its chosen type in a local variable and does not write this
        /// field.
        /// </summary>
        TransactionType _transactionType;

        /// <summary>
        /// When set, pay turns a negative amount into 0 and MonitorPaymentAsync requests
        /// PurchaseWAddr instead of Purchase or Refund.
        /// </summary>
        bool Simgreidsla;

        /// <summary>
        /// Collects status records over the instance's lifetime; MonitorPaymentAsync attaches the
        /// list to the returned response.
        /// </summary>
        private List<Status> statuses { get; set; }

        /// <summary>
        /// address must be a literal IP, because VerifoneConnected parses it with IPAddress.Parse.
        /// authCode becomes MerchantID in input replies and confirmations, and tid becomes the
        /// terminal number.
        /// </summary>
        public VerifoneTerminal(string address, string authCode, string tid, bool disablePrint, CrudAPI apaskratti, bool simgreidsla)
        {
            status = new Status();
            statuses = new List<Status>();

            this.address = address;
            this.authCode = authCode;
            this.tid = tid;
            this.disablePrint = disablePrint;

            crudAPI = apaskratti;

            Simgreidsla = simgreidsla;
        }

        String address = "";
        String authCode = "";
        String tid = "";
        Status status = new Status();

        TransactionResponse monitor;

        /// <summary>
        /// Returns null if the reachability check fails or throws, since init is not yet created
        /// then. A later failure, such as the connector not starting, still returns the partly
        /// filled init. Either way the error text and HResult are added to statuses.
        /// </summary>
        public async System.Threading.Tasks.Task<TransactionResponse> pay(double amount, string reference)
        {
            TransactionResponse init = null;
            
            try
            {
                if (!VerifoneConnected(this.address))
                {
                    throw new Exception("Verifone device not in range.");
                }

                init = new TransactionResponse();

                // A negative amount means a refund. With Simgreidsla set, amount is zeroed first,
                // so pay(-50) gives REFUND with amountTrans 0, and monitoring then stops with "No
                // amount".
                if (amount < 0)
                {
                    if (Simgreidsla)
                    {
                        amount = 0;
                    }
                    init.transType = "REFUND";
                    amount = Math.Abs(amount);
                }
                else
                {
                    init.transType = "SALE";
                }

                Cts = new CancellationTokenSource();
                this.clientHandler = await PointComm.GetRunningPointConnector(address, this.authCode, this.tid, Cts, IsDebugging);
                HasStarted = true;
                // The handler is attached to a static event; a repeated call does not attach it
                // twice, and MonitorPaymentAsync detaches it when the exchange ends.
                PointComm.MessageReceived -= OnMessageReceived;
                PointComm.MessageReceived += OnMessageReceived;
                // The cast drops the fraction toward zero: 1234.99 becomes 1234 and 0.5 becomes 0,
                // which monitoring treats as no amount.
                init.amountTrans = (int) amount;
            } catch (Exception e)
            {
                Globals.log4j.Log("Náði ekki að tengjast?", 1, true);
                Globals.log4j.Log(e.Message, 1, true);
                status.statusDescription = e.Message;
                status.statusValue = e.HResult;
                statuses.Add(status);
            }

            return init;
        }


        /// <summary>
        /// Sends one ICMP ping to the parsed address and blocks the caller until it answers or
        /// times out. A host name or malformed text makes IPAddress.Parse throw FormatException.
        /// </summary>
        private bool VerifoneConnected(string ipaddr)
        {
            if (!IsDebugging)
            {
                var ping = new Ping();
                var ip = System.Net.IPAddress.Parse(ipaddr);

                var startVal = ping.Send(ip);
                return startVal.Status == IPStatus.Success;
            }

            return true;
        }


        /// <summary>
        /// Requires the non-null init returned by pay and the connector pay set up. Returns
        /// monitor, filled in on approval, or null if sending or waiting throws.
        /// </summary>
        public async System.Threading.Tasks.Task<TransactionResponse> MonitorPaymentAsync(TransactionResponse init)
        {
            Globals.log4j.Log("1: MonitorPaymentAsync ----------------------------------------------------------------------------------------", 3333, true);

            IsSuccessful = false;
            IsCancelled = false;

            monitor = init;

            {
                // Simgreidsla takes precedence: even a REFUND seed is sent as PurchaseWAddr.
                TransactionType tt = TransactionType.Purchase;

                if (Simgreidsla)
                {
                    tt = TransactionType.PurchaseWAddr;
                }
                else if (init.transType == "REFUND")
                {
                    tt = TransactionType.Refund;
                }

                int i = 0;
                while (!this.IsSuccessful && !this.IsCancelled)
                {
                    try
                    {
                        if (init.amountTrans != 0)
                        {
                            // The request goes out only on the first pass. Later passes just wait
                            // 500 ms, so the handler has time to set a flag.
                            if (i == 0)
                            {
                                Globals.log4j.Log("2: " + init.amountTrans, 3333, true);

                                guid = await clientHandler.SendTransactionRequest(tt, init.amountTrans);
                            }

                            await System.Threading.Tasks.Task.Delay(500);

                            i++;
                        }
                        else
                        {
                            {
                                // A zero amount is never sent: the status is recorded with value
                                // 5, and both cancel steps end the loop on its first pass.
                                status.statusDescription = "No amount";
                                status.statusValue = 5;
                                statuses.Add(status);

                                this.Cts.Cancel();
                                this.IsCancelled = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Globals.log4j.Log(e.Message, 1, true);

                        // Returns at once, before the handler detach and connector Dispose below
                        // run.
                        return null;
                    }
                }
            }

            // Detaching stops messages on the static event from reaching this instance once
            // monitoring ends. The connector is disposed, and the next pay starts a new one.
            PointComm.MessageReceived -= OnMessageReceived;
            clientHandler.Dispose();

            if (statuses != null)
            {
                monitor.statusesDeserialized = statuses;
            }

            Globals.log4j.Log("99: MonitorPaymentAsync ----------------------------------------------------------------------------------------", 3333, true);
            return monitor;
        }

        /// <summary>
        /// Runs once per message from the static event, as async void, so MonitorPaymentAsync
        /// learns the outcome only from the IsSuccessful and IsCancelled flags. It dispatches on
        /// the runtime type of args.CommObject.
        /// </summary>
        private async void OnMessageReceived(object sender, PointComm.PointEventArgs args)
        {
            Globals.log4j.Log("OnMessageReceived", 333, true);
            Globals.log4j.Log(args.ResourceString, 3333, true);

            // Cancels the source but sets neither flag, so the monitoring loop keeps polling until
            // another message sets one.
            if (args.CommObject is VerifoneApi.PointResources.ConfirmationReply || args.CommObject is VerifoneApi.PointResources.OperationReply)
            {
                Globals.log4j.Log("is ConfirmationReply", 200, true);

                {
                    Globals.log4j.Log("111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111111", 3333, true);

                    if (args.CommObject is VerifoneApi.PointResources.ConfirmationReply)
                    {
                        Globals.log4j.Log("Stan=" + ((VerifoneApi.PointResources.ConfirmationReply)args.CommObject).Stan, 3333, true);
                        Globals.log4j.Log("Amount=" + ((VerifoneApi.PointResources.ConfirmationReply)args.CommObject).Amount.ToString(), 3333, true);
                        Globals.log4j.Log("TransactionCurrency=" + ((VerifoneApi.PointResources.ConfirmationReply)args.CommObject).TransactionCurrency, 3333, true);
                    }

                    this.Cts.Cancel();
                    await Task.Delay(3000);
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.Busy)
            {
                Globals.log4j.Log("is Busy", 200, true);
                {
                    Globals.log4j.Log("222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222222", 3333, true);
                    Globals.log4j.Log("Posi í notkun ", 1, true);

                    // A busy terminal ends the attempt with status value 2.
                    status.statusDescription = "Posi í notkun";
                    status.statusValue = 2;
                    statuses.Add(status);

                    this.Cts.Cancel();
                    this.IsCancelled = true;
                    await Task.Delay(3000);
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.Error)
            {
                Globals.log4j.Log("is Error", 200, true);
                {
                    Globals.log4j.Log("333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333333", 3333, true);
                    // If reading the message fails, the catch still records a bare "Error: "
                    // description, so status value 3 and the cancellation always follow.
                    try
                    {
                        Globals.log4j.Log("Error: " + ((VerifoneApi.PointResources.Error)args.CommObject).Message, 1, true);

                        status.statusDescription = "Error: " + ((VerifoneApi.PointResources.Error)args.CommObject).Message;
                    } catch
                    {
                        Globals.log4j.Log("Error: ", 1, true);
                        status.statusDescription = "Error: ";
                    }
                    status.statusValue = 3;
                    statuses.Add(status);

                    this.Cts.Cancel();
                    this.IsCancelled = true;

                    await Task.Delay(3000);
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.InputRequest req)
            {
                Globals.log4j.Log("is InputRequest", 200, true);
                {
                    Globals.log4j.Log("Input request: ", 200, true);

                    // Only useSecurityCode requests get an answer, an InputReply with Action "0".
                    // Other input requests are logged and left unanswered while the loop keeps
                    // waiting.
                    if (req.RequestType == "useSecurityCode")
                    {
                        InputReply inputReply = new InputReply()
                        {
                            MerchantID = authCode,
                            Action = "0",
                            TerminalNumber = tid,
                        };
                        await clientHandler.SendMessageAsync(inputReply);
                    }
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.InputReply)
            {
                Globals.log4j.Log("is InputReply", 200, true);

                // Cancels the source only; neither loop flag changes.
                this.Cts.Cancel();
            }
            else if (args.CommObject is VerifoneApi.PointResources.ReceiptData)
            {
                Globals.log4j.Log("is ReceiptData", 200, true);

                {
                    string innerString = ((VerifoneApi.PointResources.ReceiptData)args.CommObject).CDataSection;

                    Globals.log4j.Log("innerString=" + innerString, 3333, true);

                    // The unwrapped object replaces the stored merchant or cardholder slip. Any
                    // other type, or null, leaves both unchanged.
                    object response = ((VerifoneApi.PointResources.ReceiptData)args.CommObject).UnwrapCData();
                    PointComm.PointEventArgs pea = new PointComm.PointEventArgs(innerString, response, false);

                    if (response is VerifoneApi.PointResources.MerchantSlip)
                    {
                        this.MerchantSlip = (VerifoneApi.PointResources.MerchantSlip)response;

                        Globals.log4j.Log("MerchantSlip=" + (string.Join("\n", MerchantSlip.Text.Select(o => o.Text + (o.High ? "" : "") + ""))), 3333, true);
                    }
                    else if (response is VerifoneApi.PointResources.CardholderSlip)
                    {
                        this.CardholderSlip = (VerifoneApi.PointResources.CardholderSlip)response;

                        Globals.log4j.Log("CardholderSlip=" + (string.Join("\n", CardholderSlip.Text.Select(o => o.Text + (o.High ? "" : "") + ""))), 3333, true);
                    }
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.TransactionReply reply)
            {
                Globals.log4j.Log("is TransactionReply", 200, true);

                Globals.log4j.Log("reply.DisplayResponseTextj=" + reply.DisplayResponseText, 3333, true);
                Globals.log4j.Log("reply.ResponseCode: " + reply.ResponseCode, 3333, true);
                Globals.log4j.Log("reply.AcquirerResponseCode=" + reply.AcquirerResponseCode, 3333, true);

                // int.Parse needs a numeric ResponseCode. With any code other than those handled
                // below, only the status is recorded and monitoring continues.
                status.statusDescription = reply.DisplayResponseText;
                status.statusValue = int.Parse(reply.ResponseCode);
                statuses.Add(status);

                this.Stan = reply.Stan;
                this.BatchNumber = reply.BatchNumber;

                if (reply.ResponseCode == "0")
                {
                    // The reply is confirmed, the 3 s delay awaited and the payment saved before
                    // IsSuccessful is set, so the monitoring loop returns monitor filled in (as
                    // the Teya and Adyen terminals do).
                    await ConfirmReply(reply);
                    await Task.Delay(3000);
                    await SavePaymentAsync(authCode, reply);

                    this.IsSuccessful = true;
                }
                else if (reply.ResponseCode == "1" && reply.AcquirerResponseCode == "1003")
                {
                    // Response 1 with acquirer code 1003 records 1003 as the status value and
                    // aborts the transaction instead of confirming it.
                    status.statusValue = int.Parse(reply.AcquirerResponseCode);

                    await AbortTransaction();

                    await Task.Delay(3000);
                    this.IsCancelled = true;
                }
                else if (reply.ResponseCode == "1")
                {
                    // Any other response 1 is confirmed to the terminal first, then the attempt is
                    // marked cancelled.
                    await ConfirmReply(reply);
                    await Task.Delay(3000);
                    this.IsCancelled = true;
                }
            }
            else if (args.CommObject is VerifoneApi.PointResources.TransactionNotification notificationReply)
            {
                Globals.log4j.Log("is TransactionNotification", 3333, true);

                Globals.log4j.Log("TransactionNotification: " + notificationReply, 3333, true);

                // Notifications are only logged; none of them changes state or ends monitoring.
                if (notificationReply.Message == "Les kort" || notificationReply.Message == "Lesið kort")
                {
                    Globals.log4j.Log("Message=" + notificationReply.Message, 200, true);

                    if (notificationReply.Processing?.Mode == "cardDetected")
                    {
                        Globals.log4j.Log("cardDetected", 200, true);
                    }
                }
            }
            else
            {
                Globals.log4j.Log("NO CASE FOR THIS: " + args.ResourceString, 1, true);
            }
        }

        /// <summary>
        /// Echoes the reply's amount, STAN, terminal number and currency back to the terminal, with
        /// authCode as merchant ID.
        /// </summary>
        private async Task ConfirmReply(VerifoneApi.PointResources.TransactionReply reply)
        {
            TransactionConfirmation transactionConfirmation = new TransactionConfirmation()
            {
                MerchantID = authCode,
                Amount = reply.Amount,
                Stan = reply.Stan,
                TerminalNumber = reply.TerminalNumber,
                TransactionCurrency = reply.CurrencyCode
            };
            await clientHandler.SendMessageAsync(transactionConfirmation);
        }

        /// <summary>
        /// Uses the connector from the last pay, so it needs pay to have run.
        /// </summary>
        public async System.Threading.Tasks.Task AbortTransaction()
        {
            await clientHandler.AbortAnyTransaction();
        }

        /// <summary>
        /// Copies the approved reply into monitor, then builds the shared Globals.posiLine record.
        /// A non-numeric StoreTerminalNr, BatchNumber or Stan makes a Parse call throw; the caller
        /// awaits this before setting IsSuccessful, so the success flag is then not set.
        /// </summary>
        private async System.Threading.Tasks.Task SavePaymentAsync(string merchantId, VerifoneApi.PointResources.TransactionReply reply)
        {
            Globals.log4j.Log("SavePaymentAsync", 1, true);

            // Fields are filled from the reply exactly as written, even where the names differ;
            // for example emvTvr and paymentId both take PrintStan.
            monitor.uti = reply.TerminalID;                               
            monitor.transCurrencyCode = reply.CurrencyCode;               
            monitor.responseCode = reply.ResponseCode;                    
            monitor.authorisationCode = reply.AuthorizationNumber;
            monitor.cardPan = reply.CardNumberMasked;         
            monitor.cardScheme = reply.CardProductName;
            monitor.emvAid = reply.PrintCardAcceptorID;                  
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

            // A slip with one default SlipsText stands in for a missing one, so the joins and
            // GetAsHtml below still have an element to walk.
            if (MerchantSlip == null)
            {
                MerchantSlip = new MerchantSlip();
                MerchantSlip.Text = new List<SlipsText>();
                MerchantSlip.Text.Add(new SlipsText());
            }
            if (CardholderSlip == null)
            {
                CardholderSlip = new CardholderSlip();
                CardholderSlip.Text = new List<SlipsText>();
                CardholderSlip.Text.Add(new SlipsText());
            }

            // Amount turns the reply's integer into a double divided by 100 and signs it by
            // _transactionType: 1500 gives 15.0 for Purchase and -15.0 for any other type.
            Globals.posiLine = new PosiTrans
            {
                KeyName = reply.Stan,

                MerchantSlip = string.Join("\n", MerchantSlip.Text.Select(o => o.Text + (o.High ? "" : "") + "")),
                CardholderSlip = string.Join("\n", CardholderSlip.Text.Select(o => o.Text + (o.High ? "" : "") + "")),
                CardType = reply.CardType,
                CardholderHTML = GetAsHtml(CardholderSlip.Text),
                Amount = (reply.Amount / 100d) * (_transactionType == TransactionType.Purchase ? 1 : -1),
                TransactionType = _transactionType.ToString(),
                PointTransReference = null,
                Voided = false,
                Guid = guid.ToString(),
                BatchNo = long.Parse(reply.BatchNumber),
                TransactionNo = long.Parse(reply.Stan),
                Authorization = reply.AuthorizationNumber,
                CardIssuer = reply.CardProductName,
                Success = true,
                DateTime = DateTime.Now,
                PointId = merchantId + " - " + reply.TerminalNumber,
                IssuerID = reply.IssuerNumber
            };
        }

        /// <summary>
        /// Wraps the slip lines in a minimal HTML page inside a pre block. Lines "TOTAL" (wide) and
        /// "Thanks" give "&lt;strong&gt;TOTAL&lt;/strong&gt;\nThanks".
        /// </summary>
        private string GetAsHtml(List<SlipsText> cardholderSlipText)
        {
            var html = @"<!DOCTYPE html>
<html>
<head>
  <style>pre {font-family:consolas;font-size:8px;}
  	strong {font-family:consolas;font-size:16px;}</style>
</head>";
            html += "\n" + @"<body><pre>";

            foreach (var el in cardholderSlipText)
            {
                // Entries that carry a contactless logo add nothing, not even a line break.
                if (el.ContactlessLogo != null)
                {
                    continue;
                }

                if (el.Wide)
                {
                    html += "<strong>" + el.Text + "</strong>";
                }
                else
                {
                    html += el.Text;
                }

                // Last() is compared by reference, so the newline goes between entries. If the
                // final entry is a skipped logo, the last printed line still ends with a newline.
                if (el != cardholderSlipText.Last())
                {
                    html += "\n";
                }
            }

            html += "</pre></body>";

            return html;
        }
    }
}
