/*
 * Keeps one TCP connection to a payment terminal, writes XML requests framed by an eight-digit
 * length prefix, and raises the static MessageReceived handler for each framed reply it reads.
 * GetRunningPointConnector builds an instance and calls Start, which opens the socket and an
 * ISO-8859-1 reader and writer, then starts a background task running ListenForMessage. That loop
 * calls GetMessageFromPoint, then waits 100 ms, and hands each message to HandleIncomingString,
 * which deserializes it and raises the handler. When the static dibuggIgangi flag is set, no
 * socket is opened and SendTransactionRequest feeds canned slip, reply and confirmation XML
 * straight into HandleIncomingString. Dispose cancels the shared token source, waits for the
 * polling task, closes the streams and raises a final event with Dead set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using VerifoneApi.PointResources;
using System.Security.Cryptography;

namespace VerifoneApi
{
    /// <summary>
    /// The token, its source, the polling task, the handler and dibuggIgangi are static, so every
    /// instance shares them and the last connector built sets them.
    /// </summary>
    public class PointComm : IDisposable
    {
        /// <summary>
        /// Set by GetRunningPointConnector before Start runs. When true, no socket is opened,
        /// nothing is written, and SendTransactionRequest simulates the terminal's replies.
        /// </summary>
        public static bool dibuggIgangi = false;
        /// <summary>
        /// A static delegate field rather than an event, so subscribers are shared by all
        /// instances. Besides message events it receives Dead events from Dispose and from
        /// cancellation in ListenForMessage.
        /// </summary>
        public static EventHandler<PointEventArgs> MessageReceived;
        private readonly string _terminalNumber;
        private readonly string _merchantID;
        private readonly string _ip;
        private readonly int _port;
        /// <summary>
        /// Start assigns this field, so building a second connector replaces the task that Dispose
        /// waits on.
        /// </summary>
        private static Task _pollingTask;

        

        /// <summary>
        /// The private constructor assigns the instance being built here.
        /// </summary>
        private static PointComm PointSingleton { get; set; }
        /// <summary>
        /// The token source goes into static properties, so Dispose, the polling loop and the
        /// simulated replies of every instance all use the source passed in last.
        /// </summary>
        private PointComm(string ip, string merchantID, string terminalNumber, CancellationTokenSource ct, int port = 10676)
        {
            _ip = ip;
            _port = port;
            _merchantID = merchantID;
            _terminalNumber = terminalNumber;
            Token = ct.Token;
            TokenSource = ct;

            PointSingleton = this;
        }
        /// <summary>
        /// Leaves ip, port and the token unset. Start is private, so a connected instance comes
        /// only from GetRunningPointConnector.
        /// </summary>
        public PointComm()
        {
        }

        private NetworkStream Stream { get; set; }
        private StreamReader Reader { get; set; }
        private StreamWriter Writer { get; set; }
        private System.Net.Sockets.Socket Socket { get; set; }
        private static System.Threading.CancellationToken Token { get; set; }
        private static CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// The order matters. Cancel first, then wait for the polling loop to return, so the reader
        /// is not closed under a running read. Then close the streams and the socket. In
        /// dibuggIgangi mode only the final Dead event is raised.
        /// </summary>
        public void Dispose()
        {
            Helpers.Globals.log4j.Log("44444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444444", 3333, true);
           
            if (dibuggIgangi == false)
            {             
                // Cancelling makes the loop's Task.Delay throw and its while condition fail, so
                // ListenForMessage returns.
                TokenSource.Cancel();              
                // Blocks the calling thread, checking every 10 ms, until the polling task reaches
                // a final state.
                while (!(_pollingTask.IsCompleted || _pollingTask.IsCanceled || _pollingTask.IsFaulted))
                {
                    System.Threading.Thread.Sleep(10);
                    Helpers.Globals.log4j.Log("IsCancellationRequested=" + TokenSource.IsCancellationRequested.ToString(), 300, true);
                    Helpers.Globals.log4j.Log("Not cancelled " + _pollingTask?.ToString(), 333, true);
                }
                Reader.Close();
                Reader?.Dispose();
                Writer?.Dispose();
                Stream?.Dispose();
                // Passing true to Disconnect lets the socket be reused before it is disposed.
                Socket.Disconnect(true);
                Socket?.Dispose();
                _pollingTask.Dispose();
            }
            // Tells subscribers the connection is gone. Both payload values are null.
            MessageReceived?.Invoke(this, new PointEventArgs(null, null, true));
        }

        /// <summary>
        /// Start returns true on both of its paths, so a failed connect surfaces as an exception
        /// from Socket.Connect rather than as a null result.
        /// </summary>
        public static async Task<PointComm> GetRunningPointConnector(string ip, string merchantID, string terminalNumber, CancellationTokenSource ctSource, bool _dibuggIgangi=false)
        {
            // Set before the constructor and Start run, since both of them and every later call
            // read the static flag.
            dibuggIgangi = _dibuggIgangi;
            PointComm newPoint = new PointComm(ip, merchantID, terminalNumber, ctSource);
            return (await newPoint.Start()) ? newPoint : null;
        }
        /// <summary>
        /// The connect is synchronous. The reader and writer share one NetworkStream and use
        /// ISO-8859-1, where each char is one byte, so the char counts in the length prefix equal
        /// byte counts on the wire.
        /// </summary>
        private async Task<bool> Start()
        {
            if (dibuggIgangi == false)
            {
                Socket = new System.Net.Sockets.Socket(SocketType.Stream, ProtocolType.Tcp);
                Socket.Connect(_ip, _port);
                Stream = new NetworkStream(Socket);
                Writer = new StreamWriter(Stream, Encoding.GetEncoding("iso-8859-1"));
                // Each WriteAsync reaches the socket without an explicit Flush.
                Writer.AutoFlush = true;
                Reader = new StreamReader(Stream, Encoding.GetEncoding("iso-8859-1"));
                // The static Token goes both to the loop and to Task.Run. If it is already
                // cancelled, the task ends as cancelled without running the loop.
                _pollingTask = Task.Run(() => ListenForMessage(Token), Token);
            }
            Helpers.Globals.log4j.Log("Start", 3333, true);
            return true;
        }
        /// <summary>
        /// Serializes the object, frames it with StringToMessage and writes it. A write failure is
        /// logged and swallowed, so the returned task completes normally either way. In
        /// dibuggIgangi mode the framed text is only logged.
        /// </summary>
        public async Task SendMessageAsync(object messageObject)
        {
            Helpers.Globals.log4j.Log("SendMessageAsync", 200, true);


            var xml = Serializer.XmlSerializeToString(messageObject);
            if (dibuggIgangi == true)
            {
                // A fixed request replaces the serialized one. It is logged and framed but never
                // written, since the write below is skipped in this mode.
                xml = "<transactionRequest>" +
                    "<protocolVersion>2</protocolVersion>" +
                    "<ocxVersion>1.24.0.0</ocxVersion>" +
                    "<merchantID>U01</merchantID>" +
                    "<terminalNumber>3</terminalNumber>" +
                    "<transactionType>0</transactionType>" +
                    "<amount>200</amount>" +
                    "<confirmWaitTimeout>30</confirmWaitTimeout>" +
                    "<ecrCardTransactionReferenceNumber>57a78cfc-d8e0-4c93-af17-de8dde4016bf</ecrCardTransactionReferenceNumber>" +
                    "<ecrApplicationName>Torlatec/UVI</ecrApplicationName>" +
                    "<ecrApplicationVersion>89/1.0.0.0</ecrApplicationVersion>" +
                    "<sendCardInfo>false</sendCardInfo></transactionRequest>";
            }
            Helpers.Globals.log4j.Log(xml, 3333, true);
            var message = StringToMessage(xml);
            try
            {
                Helpers.Globals.log4j.Log("1: " + message, 3333, true);
                if (dibuggIgangi == false)
                {
                    // A single write of prefix plus body. AutoFlush pushes it out at once.
                    await Writer.WriteAsync(message); 
                }
                
            }
            catch (Exception e)
            {
                Helpers.Globals.log4j.Log("2: " + e.Message, 1, true);
            }
            Helpers.Globals.log4j.Log("--SendMessageAsync", 200, true);
        }
        /// <summary>
        /// Pads the char count to eight digits, e.g. "&lt;a/&gt;" becomes "00000004&lt;a/&gt;". A
        /// message of 100,000,000 chars or more yields a longer prefix than the eight chars
        /// GetMessageFromPoint reads.
        /// </summary>
        public static string StringToMessage(string message)
        {
            var messageLen = (message.Length).ToString("D8");
            // The format string holds only digits and no placeholders, so string.Format returns it
            // unchanged.
            return string.Format(messageLen) + message;
        }

        /// <summary>
        /// Returns null when nothing is waiting, so the caller's loop can poll without blocking.
        /// The eight-character prefix and then the message are each read until complete, however
        /// the text arrives. NumberStyles.None rejects signs and spaces, so a bad prefix throws
        /// instead of giving a wrong length.
        /// </summary>
        public string GetMessageFromPoint(System.Threading.CancellationToken token)
        {
            Helpers.Globals.log4j.Log("1: GetMessageFromPoint =============================================================================================", 3333, true);
            // In dibuggIgangi mode this returns an empty string, not null. ListenForMessage does
            // not call it in that mode.
            if (dibuggIgangi == false)
            { 
                // Characters the reader already buffered count as waiting too.
                if (!Stream.DataAvailable && Reader.Peek() < 0)
                    return null;
                char[] prefixBuffer = new char[8];
                for (int i = 0; i < 8;)
                {
                    int read = Reader.Read(prefixBuffer, i, 8 - i);
                    if (read == 0)
                        throw new EndOfStreamException("Connection closed before the full length prefix was received.");
                    i += read;
                }
                Helpers.Globals.log4j.Log("prefixBuffer=" + new string(prefixBuffer), 3333, true);
                // For example, the prefix "00000123" gives 123, so exactly 123 chars are read
                // next.
                if (!Int32.TryParse(new string(prefixBuffer), NumberStyles.None, CultureInfo.InvariantCulture, out int messageLength))
                    throw new InvalidDataException("Invalid message length prefix: " + new string(prefixBuffer));
                Helpers.Globals.log4j.Log("messageLength=" + messageLength.ToString(), 303, true);
                // The prefix "00000000" gives an empty buffer. The read loop is skipped and "" is
                // returned, which ListenForMessage still passes to HandleIncomingString.
                char[] messageBuffer = new char[messageLength];
                // A zero-length read means the peer closed the connection.
                for (int i = 0; i < messageLength;)
                {
                    Helpers.Globals.log4j.Log("new string(messageBuffer)", 3333, true);
                    int read = Reader.Read(messageBuffer, i, messageLength - i);
                    if (read == 0)
                        throw new EndOfStreamException("Connection closed before the full message was received.");
                    i += read;
                }
                string message = new string(messageBuffer);
                Helpers.Globals.log4j.Log(message, 300, true);
                Helpers.Globals.log4j.Log("99: GetMessageFromPoint =============================================================================================", 3333, true);
                return message;
            }
            return "";
        }

        /// <summary>
        /// Runs on the polling task. Each pass reads at most one framed message and then waits 100
        /// ms, so queued messages drain one per pass. The inner catch takes every exception from
        /// reading and handling, so the outer handlers mainly see those from the cancellation
        /// checks and the delay.
        /// </summary>
        public void ListenForMessage(CancellationToken ct)
        {
            Helpers.Globals.log4j.Log("1: ListenForMessage =============================================================================================", 3333, true);
            if (dibuggIgangi == false)
            {

                // The loop ends on cancellation, when the reader is null, or when the socket or
                // stream no longer reports itself connected or readable. Socket.Connected reflects
                // only the last socket operation.
                while (Reader != null && Socket.Connected && Stream.CanRead && !ct.IsCancellationRequested)
                {
                    try
                    {
                        ct.ThrowIfCancellationRequested();
                        try
                        {
                            var message = GetMessageFromPoint(ct);
                            if (message != null) HandleIncomingString(message, ct);
                        }
                        catch (Exception e)
                        {
                            Helpers.Globals.log4j.Log("2: " + e.ToString(), 1, true);
                        }
                        // Created with the token, so cancellation during the wait makes GetResult
                        // throw TaskCanceledException. The wait blocks the polling task's thread.
                        var task = Task.Delay(100, ct);
                        Helpers.Globals.log4j.Log("IsCancellationRequested=" + ct.IsCancellationRequested.ToString(), 3333, true);
                        ct.ThrowIfCancellationRequested();
                        task.GetAwaiter().GetResult();
                        ct.ThrowIfCancellationRequested();
                    }
                    catch (TaskCanceledException e)
                    {
                        Helpers.Globals.log4j.Log("3: " + e.ToString(), 3333, true);
                        MessageReceived?.Invoke(this, new PointEventArgs(null, null, true));
                    }
                    catch (OperationCanceledException e)
                    {
                        Helpers.Globals.log4j.Log("4: " + e.ToString(), 3333, true);
                        MessageReceived?.Invoke(this, new PointEventArgs(null, null, true));
                    }
                    catch (IOException e)
                    {
                        Helpers.Globals.log4j.Log("Point disconnected", 3333, true);
                        Helpers.Globals.log4j.Log(e.ToString(), 3333, true);
                    }
                    catch (Exception e)
                    {
                        Helpers.Globals.log4j.Log("5: " + e.ToString(), 3333, true);
                    }
                }
           
            }
            Helpers.Globals.log4j.Log("99: ListenForMessage =============================================================================================", 3333, true);
        }

        /// <summary>
        /// Being async void, the caller cannot await it. On the socket path it returns to
        /// ListenForMessage at the first await, and deserialization and the handler call run later
        /// on a pool thread. Every exception is caught and logged here.
        /// </summary>
        private async void HandleIncomingString(string message, CancellationToken ct)
        {
            Helpers.Globals.log4j.Log("1: HandleIncomingString =============================================================================================", 3333, true);
            try
            {
                Helpers.Globals.log4j.Log("1:" + message, 3333, true);
                if (dibuggIgangi == false)
                {

                    // Only the exact adjacent pair is rewritten, e.g.
                    // "<amount></amount><amountOther></amountOther>" becomes
                    // "<amount>0</amount><amountOther>0</amountOther>", so both elements hold a
                    // number instead of empty text.
                    if (message.Contains("<amount></amount><amountOther></amountOther>"))
                    {
                        StringBuilder sb = new StringBuilder(message);
                        sb.Replace("<amount></amount><amountOther></amountOther>", "<amount>0</amount><amountOther>0</amountOther>");
                        message = sb.ToString();
                    }
                 
                    object deserialized = await Task.Run(() => Serializer.XmlDeserializeFromString(message));
                    MessageReceived?.Invoke(this, new PointEventArgs(message, deserialized));
                    // Checked after the handler call. The throw lands in the catch below and is
                    // only logged.
                    ct.ThrowIfCancellationRequested();
                }
                else
                {
                    // This branch has no await, so it runs synchronously inside the caller. The
                    // type is chosen by tag text, and a message holding several of these tags
                    // raises the handler once per match. A failed cast is caught and logged.
                    if (message.Contains("<receiptData>"))
                    {
                        ReceiptData receiptData= (ReceiptData)Serializer.XmlDeserializeFromString(message);
                        MessageReceived?.Invoke(this, new PointEventArgs(message, receiptData));
                    }
                    if (message.Contains("<transactionReply>"))
                    {
                        TransactionReply transactionReply = (TransactionReply)Serializer.XmlDeserializeFromString(message);
                        MessageReceived?.Invoke(this, new PointEventArgs(message, transactionReply));
                    }
                    if (message.Contains("<confirmationReply>"))
                    {
                        ConfirmationReply confirmationReply= (ConfirmationReply)Serializer.XmlDeserializeFromString(message);
                        MessageReceived?.Invoke(this, new PointEventArgs(message, confirmationReply));
                    }
                }
            }
            catch (Exception e)
            {
                Helpers.Globals.log4j.Log("2:" + e.Message, 3333, true);
            }
            Helpers.Globals.log4j.Log("99: HandleIncomingString =============================================================================================", 3333, true);

        }
        /// <summary>
        /// The request is sent with One set to 2. In dibuggIgangi mode nothing is sent.
        /// </summary>
        public async Task AbortAnyTransaction()
        {
            if (dibuggIgangi == false)
            {
                await SendMessageAsync(
                    new AbortTransaction() { One = 2 }
                );
            }
        }
        /// <summary>
        /// A fresh Guid string goes into the request and is returned. A null amount is sent as 0.
        /// In dibuggIgangi mode amount must be non-null, since amount.Value is read.
        /// </summary>
        public async Task<Guid> SendTransactionRequest(TransactionType transactionType, double? amount)
        {
            Guid transRef = Guid.NewGuid();
            await SendMessageAsync(
                new TransactionRequest(_merchantID,_terminalNumber, transactionType, transRef.ToString(), amount??0)
            );

            if (dibuggIgangi == true)
            {               
                // The placeholder "ISK               200" becomes "ISK " plus the truncated
                // amount, e.g. 1500.75 gives "ISK 1500". The search text must match the slip
                // exactly, spaces included.
                var merchantSlipXml = dummyMarchantSlip();
                var merchantSlipBuilder = new StringBuilder(merchantSlipXml);
                merchantSlipBuilder.Replace(">ISK               200</text>", ">ISK " + ((int)amount.Value).ToString()+"</text>");
                merchantSlipXml=merchantSlipBuilder.ToString();
                Token.ThrowIfCancellationRequested();
                // Runs synchronously in this mode, so subscribers see the merchant slip,
                // cardholder slip, transaction reply and confirmation in that order.
                HandleIncomingString(merchantSlipXml, Token);
              
                var cardholderSlipXml = dummyCardholderSlip();
                var cardholderSlipBuilder = new StringBuilder(cardholderSlipXml);
                // The cardholder slip's text has spaces on both sides of the amount, so its search
                // string differs from the merchant one.
                cardholderSlipBuilder.Replace("> ISK               200 </text>", "> ISK " + ((int)amount.Value).ToString() + " </text>");
                cardholderSlipXml=cardholderSlipBuilder.ToString();
                Token.ThrowIfCancellationRequested();
                HandleIncomingString(cardholderSlipXml, Token);
            
                var transactionReplyXml = "<?xml version=\"1.0\" encoding =\"ISO-8859-1\" ?><transactionReply><responseCode>0</responseCode><actionCode>0</actionCode><acquirerResponseCode>0</acquirerResponseCode>" +
                "<aquirerResponseCode>0</aquirerResponseCode><amount>200</amount><amountOther></amountOther>" +
                "<authorizationNumber>ADUMMY</authorizationNumber><printAuthNumber>HEIMILD:ADUMMY</printAuthNumber>" +
                "<currencyCode>352</currencyCode><terminalCountryCode>352</terminalCountryCode><stan>0000140</stan>" +
                "<printStan>FÆRSLUNR:0000140</printStan><issuerNumber>1</issuerNumber><cardAcceptorID>000000010000007</cardAcceptorID><printCardAcceptorID>S000000010000007</printCardAcceptorID>" +
                "<batchNumber>46</batchNumber><printBatchNumber>B000046</printBatchNumber><storeNumber>1</storeNumber><terminalNumber>3</terminalNumber><messageReasonCode>1508</messageReasonCode>" +
                "<onlineAuthorisation>1</onlineAuthorisation><merchantName>Dæmaverslun ehf.</merchantName><merchantAddress>Sýnigata 1</merchantAddress><merchantPostCode>201</merchantPostCode>" +
                "<merchantCity>Kópavogur</merchantCity><cardProductName>Visa Debit</cardProductName><acquirerName>Rapyd</acquirerName>" +
                "<printAcquirerName>FÆRSLUHIRÐIR:Rapyd</printAcquirerName><date>20220625</date><printDate>Dags.25.06.2022</printDate><time>1458</time><printTime>Tími:14:58</printTime>" +
                "<cardNumber>444442******0641</cardNumber><cardNumberMasked>444442******0641</cardNumberMasked><expiryDate>2312</expiryDate><transactionTypeName>Sala</transactionTypeName><slipTypeInfo>Sala</slipTypeInfo>" +
                "<currencyAlpha>ISK</currencyAlpha><cvm>4</cvm><cvmTextCardholder></cvmTextCardholder>" +
                "<cvmTextMerchant></cvmTextMerchant><storeTerminalNr>00010003</storeTerminalNr>" +
                "<softwareInfo>VSC 7.7.2.6_test1</softwareInfo><terminalCapabilities>8101</terminalCapabilities>" +
                "<terminalID>99963362</terminalID><transactionInfo>180 1508</transactionInfo><emvAppId>A0000000031010</emvAppId><emvTransCert></emvTransCert>" +
                "<cardholderSlipName>Eintak  korthafa</cardholderSlipName><merchantSlipName>Eintak söluaðila</merchantSlipName><displayResponseText>HEIMILD</displayResponseText>" +
                "<hintFirstTrx>202206241513355</hintFirstTrx><hintLastParamDl>202206230920304</hintLastParamDl><taxFreeAllowed>0</taxFreeAllowed><cardType>3</cardType></transactionReply>";
                // The same number goes into both the transaction reply and the confirmation.
                var stan = Get7Digits();
                var stanBuilder = new StringBuilder(transactionReplyXml);
                stanBuilder.Replace("<stan>0000140</stan>", "<stan>"+stan+"</stan>");
                transactionReplyXml = stanBuilder.ToString();
                var amountBuilder = new StringBuilder(transactionReplyXml);
                // Appends "00" to the truncated amount, e.g. 1500.75 gives
                // "<amount>150000</amount>".
                amountBuilder.Replace("<amount>200</amount>", "<amount>"+((int)amount.Value).ToString()+"00</amount>");
                transactionReplyXml=amountBuilder.ToString();
                // Each check before an injected message lets cancellation stop the sequence with
                // OperationCanceledException thrown to the caller.
                Token.ThrowIfCancellationRequested();
                HandleIncomingString(transactionReplyXml, Token);
                string confirmationReplyXml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><confirmationReply><stan>0000144</stan><amount>20000</amount><transactionCurrency>352</transactionCurrency></confirmationReply>";
                var confirmationBuilder = new StringBuilder(confirmationReplyXml);
                confirmationBuilder.Replace("<stan>0000144</stan>", "<stan>" + stan + "</stan>");
                confirmationReplyXml = confirmationBuilder.ToString();
                Token.ThrowIfCancellationRequested();
                HandleIncomingString(confirmationReplyXml, Token);
            }
            return transRef;
        }
        /// <summary>
        /// Reduces four random bytes modulo 10,000,000 and pads the result, e.g. 4,294,967,295
        /// gives "4967295" and 42 gives "0000042".
        /// </summary>
        private string Get7Digits()
        {            
            byte[] randomBytes = new byte[4];
            RandomNumberGenerator.Create().GetBytes(randomBytes);
            uint randomValue = BitConverter.ToUInt32(randomBytes, 0);
            uint random7Digits = randomValue % 10000000;
            return $"{random7Digits:D7}";
        }
        
        public async Task SendOperationRequest()
        {
        }
        /// <summary>
        /// Returns a fixed cardholder slip wrapped in CDATA inside receiptData.
        /// SendTransactionRequest replaces " ISK               200 " by exact text, so that spacing
        /// must be kept.
        /// </summary>
        private string dummyCardholderSlip()
        {
            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><receiptData><![CDATA[<cardholderSlip><text high=\"true\" wide=\"true\">Dæmaverslun ehf.</text>" +
                "<text>Sýnigata 1 </text><text>201 Kópavogur </text><text/><text high=\"true\" wide=\"true\"> Visa Debit </text><text>FÆRSLUHIRÐIR: Rapyd</text>" +
                "<text>Dags.: 25.6.2022               Tími: 17:22 </text><text>444442 * *****0641 </text><text/><text>Viðskipti </text>" +
                " <text high=\"true\" wide=\"true\"> ISK               200 </text><text/><text/><text high=\"true\" wide=\"true\"> VISA </text>" +
                "<text high=\"true\" wide=\"true\"> SNERTILAUST </text><text>&lt;contactlessLogo/&gt;</text><text/> <text high=\"true\" wide=\"true\">      HEIMILD</text>" +
                "<text/> <text/> <text>B0000046   S000000010000007       00010003</text><text>VSC 7.7.2.6_test1 0000 8101       99963362</text><text>180 1508" +
                "   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text><text>A0000000031010</text><text>64C7A89FCAC1AE0E</text><text>TSI: 0000</text><text>TVR: 0000000000</text>" +
                "<text/> <text> Eintak  korthafa </text></cardholderSlip>]]></receiptData>";
        }

        /// <summary>
        /// Returns a fixed merchant slip in the same form. Its amount text "ISK               200",
        /// without the outer spaces, is what SendTransactionRequest searches for.
        /// </summary>
        private string dummyMarchantSlip() {
            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><receiptData><![CDATA[<merchantSlip><text high=\"true\" wide=\"true\">Dæmaverslun ehf.</text>" +
                "<text>Sýnigata 1 </text><text>201 Kópavogur </text><text/><text high=\"true\" wide=\"true\">Visa Debit</text><text>FÆRSLUHIRÐIR: Rapyd </text>" +
                "<text>Dags.: 25.6.2022               Tími: 17:22</text><text>444442 * *****0641</text><text/><text>Viðskipti </text>" +
                "<text high=\"true\" wide=\"true\">ISK               200</text><text/><text/><text high=\"true\" wide=\"true\">VISA</text>" +
                "<text high=\"true\" wide=\"true\">SNERTILAUST</text><text>&lt;contactlessLogo/&gt;</text><text/><text high=\"true\" wide=\"true\">HEIMILD</text>" +
                "<text/><text/><text>B0000046   S000000010000007       00010003</text><text>VSC 7.7.2.6_test1 0000 8101       99963362</text>" +
                "<text>180 1508   FÆRSLUNR: 0000143 HEIMILD: ADUMMY</text><text>A0000000031010</text><text>64C7A89FCAC1AE0E</text><text>TSI: 0000</text>" +
                "<text>TVR: 0000000000</text><text/><text>Eintak söluaðila</text></merchantSlip>]]></receiptData> ";        
        }

        /// <summary>
        /// ResourceString carries the raw XML and CommObject the deserialized object. Dead is true,
        /// with both of the others null, only for the events from Dispose and from cancellation in
        /// ListenForMessage.
        /// </summary>
        public class PointEventArgs : EventArgs
        {

            public PointEventArgs(
                string resourceString, object commObject, bool dead = false)
            {
                ResourceString = resourceString;
                CommObject = commObject;
                Dead = dead;
            }

            public string ResourceString { get; }

            public object CommObject { get; }

            public bool Dead { get; }
        }
    }
}
