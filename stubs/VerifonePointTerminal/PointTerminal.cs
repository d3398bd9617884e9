// Stands in for a Verifone Point card terminal on the shop's network: plain TCP on port 10676,
// each message an 8-digit length then ISO-8859-1 XML. A sale is made from the request it is sent
// (amount, merchant, terminal), with a test card presented after a wait; an abort in that wait ends
// the sale unpaid.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace VerifonePointTerminal
{
    public sealed class PointTerminal : IDisposable
    {
        public const int Port = 10676;
        private static readonly Encoding Latin1 = Encoding.Latin1;
        private const string Declaration = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>";
        private readonly TcpListener listener;
        private readonly TimeSpan cardWait;
        private int stan = 140;

        /// <summary>The root elements of the messages the till sent, in order.</summary>
        public ConcurrentQueue<string> Received { get; } = new();

        /// <summary>cardWait: how long the card takes to come after a request.</summary>
        public PointTerminal(string address, TimeSpan cardWait)
        {
            this.cardWait = cardWait;
            listener = new TcpListener(IPAddress.Parse(address), Port);
            listener.Start();
            _ = AcceptAsync();
        }

        public void Dispose() => listener.Stop();

        private async Task AcceptAsync()
        {
            try
            {
                while (true)
                    _ = ServeAsync(await listener.AcceptTcpClientAsync());
            }
            catch (Exception) { }
        }

        private async Task ServeAsync(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var gate = new SemaphoreSlim(1);
                CancellationTokenSource sale = null;
                try
                {
                    while (true)
                    {
                        var head = new byte[8];
                        await stream.ReadExactlyAsync(head);
                        var body = new byte[int.Parse(Latin1.GetString(head))];
                        await stream.ReadExactlyAsync(body);
                        var msg = XElement.Parse(Latin1.GetString(body));
                        Received.Enqueue(msg.Name.LocalName);
                        switch (msg.Name.LocalName)
                        {
                            case "transactionRequest":
                                sale = new CancellationTokenSource();
                                _ = SellAsync(stream, gate, msg, sale.Token);
                                break;
                            case "abortTransaction":
                                sale?.Cancel();
                                break;
                            case "transactionConfirmation":
                                await SendAsync(stream, gate, new XElement("confirmationReply", msg.Element("stan"), msg.Element("amount"), msg.Element("transactionCurrency")));
                                break;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// After the card wait: both slips, then the reply; aborted first: a reply that ends the sale.
        /// The reply's amount is in minor units (100 to the unit the request gives).
        /// </summary>
        private async Task SellAsync(NetworkStream stream, SemaphoreSlim gate, XElement req, CancellationToken abort)
        {
            bool paid = true;
            try { await Task.Delay(cardWait, abort); }
            catch (OperationCanceledException) { paid = false; }
            long amount = (long)req.Element("amount");
            string terminal = (string)req.Element("terminalNumber"), now = DateTime.Now.ToString("dd.MM.yyyy HH:mm");
            string no = Interlocked.Increment(ref stan).ToString("D7"), auth = "A" + no.Substring(1);
            if (paid)
            {
                foreach (var slip in new[] { "merchantSlip", "cardholderSlip" })
                {
                    string lines = string.Concat(new[] { "<text high=\"true\" wide=\"true\">Dæmaverslun ehf.</text>", "<text>Visa Debit</text>", $"<text>Dags.: {now}</text>", "<text>444442******0641</text>",
                        $"<text high=\"true\" wide=\"true\">ISK {amount}</text>", "<text>&lt;contactlessLogo/&gt;</text>", $"<text>FÆRSLUNR: {no} HEIMILD: {auth}</text>",
                        $"<text>{(slip == "merchantSlip" ? "Eintak söluaðila" : "Eintak korthafa")}</text>" });
                    await SendAsync(stream, gate, XElement.Parse($"<receiptData><![CDATA[<{slip}>{lines}</{slip}>]]></receiptData>"));
                }
            }
            var reply = new XElement("transactionReply",
                new XElement("responseCode", paid ? 0 : 1), new XElement("actionCode", 0), new XElement("acquirerResponseCode", 0),
                new XElement("amount", amount * 100), new XElement("authorizationNumber", paid ? auth : ""), new XElement("currencyCode", 352),
                new XElement("stan", no), new XElement("printStan", "FÆRSLUNR:" + no), new XElement("issuerNumber", 1), new XElement("cardAcceptorID", "000000010000007"),
                new XElement("batchNumber", 46), new XElement("printBatchNumber", "B000046"), new XElement("terminalNumber", terminal),
                new XElement("cardProductName", "Visa Debit"), new XElement("cardNumberMasked", "444442******0641"), new XElement("currencyAlpha", "ISK"),
                new XElement("storeTerminalNr", "0001" + terminal.PadLeft(4, '0')), new XElement("terminalID", "9996" + terminal.PadLeft(4, '0')),
                new XElement("displayResponseText", paid ? "HEIMILD" : "HÆTT VIÐ"), new XElement("cardType", 3));
            await SendAsync(stream, gate, reply);
        }

        /// <summary>One write a message; the gate keeps the sale's and the confirmation's writes apart.</summary>
        private static async Task SendAsync(NetworkStream stream, SemaphoreSlim gate, XElement msg)
        {
            string xml = Declaration + msg.ToString(SaveOptions.DisableFormatting);
            await gate.WaitAsync();
            try { await stream.WriteAsync(Latin1.GetBytes(Latin1.GetByteCount(xml).ToString("D8") + xml)); }
            finally { gate.Release(); }
        }
    }
}
