// Stands in for the card terminal that the native library PelsaTra talks to: it answers each
// request from what the request holds, and remembers the payments it made by their reference.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

namespace PelsaTra
{
    internal static class Terminal
    {
        /// <summary>The card presented at the terminal: a swiped test card in the local currency.</summary>
        private static readonly Dictionary<string, string> Card = new()
        {
            ["CardNumber"] = "411111******1111", ["CardSchemeName"] = "VISA", ["EftSettlementType"] = "visa-debit",
            ["CardInputMethod"] = "S", ["EmvPinVerified"] = "N", ["SignatureRequired"] = "Y",
            ["Currency"] = "ISK", ["CurrencyUsed"] = "ISK", ["DCCFlag"] = "N"
        };

        /// <summary>Payments made, per terminal address, by RequesterTransRefNum.</summary>
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, Dictionary<string, string>>> Done = new();

        /// <summary>
        /// A sale or refund with a positive amount is approved for that amount, after a status
        /// update; one without is refused. An info request gives back the payment made under its
        /// reference, or is refused when there is none. Other requests are accepted.
        /// </summary>
        internal static void Serve(CommunicationContext.Data context, IntegraUpdateReceiver.Data receiver, IRequest.Data request, int id)
        {
            var o = new Dictionary<string, string>(request.Options);
            o.TryGetValue("RequesterTransRefNum", out string reference);
            var done = Done.GetOrAdd(context.Address, _ => new());
            bool pay = request.Type is "SaleRequest" or "RefundRequest";
            bool ok = !pay || o.TryGetValue("Amount", out string a) && double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) && v > 0;
            if (request.Type == "InfoRequest")
            {
                if (reference != null && done.TryGetValue(reference, out var made)) o = new Dictionary<string, string>(made);
                else ok = false;
            }
            else if (ok && pay)
            {
                receiver.Status(new Dictionary<string, string> { ["StatusMessage"] = "Insert, swipe or present card" });
                foreach (var kv in Card) o[kv.Key] = kv.Value;
                o["BankAuthCode"] = id.ToString("D6");
            }
            o["Result"] = ok ? "A" : "R";
            o["ResultReason"] = ok ? "00" : "XR";
            if (ok && pay && reference != null) done[reference] = new Dictionary<string, string>(o);
            if (context.Connected) receiver.Response(o);
        }
    }
}
