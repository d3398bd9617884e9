/*
 * Drives a payment terminal over an HTTPS REST interface. pay posts a SALE or REFUND and returns
 * the terminal's first response. Its uti then feeds MonitorPaymentAsync, which polls the same
 * transaction endpoint until the newest status reports done with a nonzero amount. Both methods
 * use the handler, bearer token and terminal id set in the constructor, and both return null on
 * any exception. TransactionResponse is the shape both methods deserialize.
 */
using System;
using System.Collections.Generic;
using Helpers;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text.Json;
using System.Net.Http.Json;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace ValitorApi
{
    public class ValitorTerminal
    {
        /// <summary>
        /// Sent as the disablePrinting query value of every transaction POST; bool formatting
        /// yields True or False.
        /// </summary>
        private Boolean disablePrint = false;
        private string baseUrl;
        private string address = "";
        private string authCode = "";
        private string tid = "";
        /// <summary>
        /// One handler is shared by every HttpClient that pay and MonitorPaymentAsync create, so
        /// the constructor's settings on it apply to all requests of this instance.
        /// </summary>
        private HttpClientHandler clientHandler = new HttpClientHandler();
        public ValitorTerminal(string address, string authCode, string tid, bool disablePrint)
        {
            this.address = address;
            this.authCode = authCode;
            this.tid = tid;
            this.disablePrint = disablePrint;
            baseUrl = "https://" + address + "/POSitiveWebLink/1.0.0/rest/";
            clientHandler.ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) => { return true; };
        }
        /// <summary>
        /// The sign of amount picks the type and the magnitude is scaled by 100: -12.5 becomes a
        /// REFUND with amountTrans 1250, while 0 and 12.5 go out as SALE with 0 and 1250. Returns
        /// the deserialized response, whose uti identifies the transaction for MonitorPaymentAsync,
        /// or null if anything throws.
        /// </summary>
        public async Task<TransactionResponse> pay(double amount)
        {

                string type = "";
                if (amount < 0)
                {
                    type = "REFUND";
                    amount = Math.Abs(amount);
                }
                else
                {
                    type = "SALE";
                }

                var postData = new
                {
                    transType = type,
                    amountTrans = amount*100
                };

                var content = System.Text.Json.JsonSerializer.Serialize(postData);
                HttpClient client = new HttpClient(this.clientHandler);
                client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Bearer", authCode);
                client.BaseAddress = new Uri(baseUrl);
                try
                {
                    // The URL passed is absolute, so it is used as is rather than resolved against
                    // BaseAddress.
                    var result = await client.PostAsync($"{baseUrl}transaction?tid={tid}&disablePrinting={disablePrint}", new StringContent(content,Encoding.UTF8, "application/json"));
                    TransactionResponse transResponse = await result.Content.ReadFromJsonAsync<TransactionResponse>();
                    // Reading uti here means a null deserialized body throws, and the catch below
                    // turns that into a null result.
                    Globals.log4j.Log("transResponse.uti=" + transResponse.uti, 3333);                   
                    return transResponse;
                }
                catch (Exception ex)
                {
                    return null;
                }
           
        }
        /// <summary>
        /// Requires init to carry the uti returned by pay. Polls by tid and uti every 500 ms, with
        /// no attempt limit, until the last status equals the done value and amountTrans is
        /// nonzero, then returns that response. Any exception, such as a missing body or an empty
        /// status list, stops polling and returns null.
        /// </summary>
        public async Task<TransactionResponse> MonitorPaymentAsync(TransactionResponse init)
        { 
            HttpClient client = new HttpClient(this.clientHandler);
            client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", authCode);
            // Starts non-null so the while loop runs its first pass; each pass replaces it with
            // the fresh response.
            TransactionResponse monitor = new TransactionResponse();


            while (monitor != null)
            {
                try
                {
                    var result = await client.GetAsync($"{baseUrl}transaction?tid={tid}&uti={init.uti}");
                    Globals.log4j.Log("check for payment", 3333);
                    Globals.log4j.Log("tek út deserializingun yfir í expando ojbjakkið ef ske kynni að krassið sér þar, hann er ekki að nota data breytuna hvort sem er.", 3333);
                    monitor = await result.Content.ReadFromJsonAsync<TransactionResponse>();
                    Globals.log4j.Log("monitor = await result.Content.ReadFromJsonAsync<TransactionResponse>();", 3333);
                    // Statuses arrives as a JSON string of its own, so it is parsed in a second
                    // step into the Status list that the checks below read.
                    monitor.statusesDeserialized = JsonConvert.DeserializeObject<List<Status>>(monitor.Statuses);
                    Globals.log4j.Log("monitor.statusesDeserialized = JsonConvert.DeserializeObject<List<Status>>(monitor.Statuses);", 3333);
                    Console.WriteLine(monitor);
                    // Index ^1 is the last entry in the list, treated as the newest status.
                    Globals.log4j.Log("monitor.statusesDeserialized[^1].statusValue=" + monitor.statusesDeserialized[^1].statusValue.ToString(), 3333);
                    Globals.log4j.Log("monitor.statusesDeserialized[^1].statusDescription=" + monitor.statusesDeserialized[^1].statusDescription, 3333);
                    // The guard is needed because ^2 requires at least two entries; the ^1 reads
                    // have no guard and throw on an empty list.
                    if (monitor.statusesDeserialized.Count>1)
                    Globals.log4j.Log("monitor.statusesDeserialized[^2].statusDescription=" + monitor.statusesDeserialized[^2].statusDescription, 3333);
                    Globals.log4j.Log("monitor.amountTrans=" + monitor.amountTrans.ToString(), 3333);
                    // A done status alone is not enough; polling continues while amountTrans is
                    // still 0.
                    if (monitor.statusesDeserialized[^1].statusValue == (int)Globals.TerminalStatus.done && monitor.amountTrans != 0)
                    {
                        Globals.log4j.Log("return monitor;", 3333);
                        return monitor;
                    }
                    await Task.Delay(500);
                    Globals.log4j.Log("await Task.Delay(500);", 3333);
                }
                catch (Exception e)
                {
                    Globals.log4j.Log(e.Message, 1);
                    return null;
                }
            }
            return null;
        }
    }

    public class Status
    {
        public string statusDescription { get; set; }
        public int statusValue { get; set; }
    }
    /// <summary>
    /// Property names follow the JSON read from the terminal; MonitorPaymentAsync overwrites
    /// statusesDeserialized by parsing Statuses.
    /// </summary>
    public class TransactionResponse
    {
        public string transType { get; set; }
        public bool transApproved { get; set; }
        public bool transCancelled { get; set; }
        public string uti { get; set; }
        public int amountTrans { get; set; }
        public int amountGratuity { get; set; }
        public int amountCashback { get; set; }
        public bool cvmSigRequired { get; set; }
        public bool cvmPinVerified { get; set; }
        public string transCurrencyCode { get; set; }
        public string terminalId { get; set; }
        public string merchantId { get; set; }
        public string softwareVersion { get; set; }
        public int receiptNumber { get; set; }
        public string retrievalReferenceNumber { get; set; }
        public string paymentId { get; set; } 
        public string shortPaymentId { get; set; }
        public string responseCode { get; set; }
        public string stan { get; set; }
        public string authorisationCode { get; set; }
        public string merchantTokenId { get; set; }
        public string cardPan { get; set; }
        public string cardExpiryDate { get; set; }
        public string cardStartDate { get; set; }
        public string cardScheme { get; set; }
        public string cardPanSequenceNumber { get; set; }
        public string cardType { get; set; }
        public string emvAid { get; set; }
        public string emvTsi { get; set; }
        public string emvTvr { get; set; }
        public string emvCardholderName { get; set; }
        public string emvCryptogram { get; set; }
        public string emvCryptogramType { get; set; }
        public string Statuses { get; set; }

        public List<Status> statusesDeserialized { get; set; }

    }

    public class PairResponse
    {
        public string serialNumber { get; set; }

        public string authToken { get; set; }
    }
    public class HistoryReportResponse
    {
        public TransType TransType {get;set;}
        public int totalAmountTrans {get;set;}
        public bool transApproved {get;set;}
        public string transDateTime {get;set;}
        public string cardPan {get;set;}
        public string retrievalReferenceNumber {get;set;}
        public int receiptNumber {get;set;}
    }

        /// <summary>
        /// pay sends the SALE and REFUND names as plain strings rather than through this enum.
        /// </summary>
        public enum TransType
        {
            SALE,
            REFUND,
            REVERSAL
        }
}
