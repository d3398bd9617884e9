/*
 * Wraps a card-payment REST service's point-of-sale endpoints on top of RESTClient: it lists
 * stores and their terminals, creates, queries and cancels payment requests, and creates refunds.
 * Each request goes through the overridden api and then data. Those two methods fill one shared
 * status object, refresh the access token when the reply's code says it has expired, and keep a
 * successful payment reply. Each public operation makes up to five attempts, clearing status
 * before each one. It stops early on a usable result or an error, then picks its return value from
 * status.Ok. A token refresh posts the stored refresh token to the identity host through a
 * separate RESTClient and passes the new tokens to the view model.
 */
using Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using XpressErrorLogger;
using VerifoneApi;

namespace TeyaApi
{
    public class TeyaPOSLinkAPI : RESTClient
    {
        /// <summary>
        /// These are static, so every instance shares them. APIBaseURL is used by the constructor's
        /// base call; the identity host, client credentials and RefreshTokenUri are used only by
        /// getNewAccessToken.
        /// </summary>
        public static string IdentityBaseURL = "https://id.teya.com";
        public static string APIBaseURL = "https://api.teya.com";
        public static string ClientId = "YOUR_CLIENT_ID";
        public static string ClientSecret = "YOUR_CLIENT_SECRET";
        public static string RefreshTokenUri = "/oauth/v2/oauth-token";
        /// <summary>
        /// These hold the latest results. getStores fills stores, getStoreTerminals fills
        /// storeterminals, and data fills successfulpaymentresponse only when a reply reports the
        /// SUCCESSFUL status.
        /// </summary>
        public TeyaStores? stores;
        public TeyaStoreTerminals? storeterminals;
        public TeyaStatus? status;
        public TeyaPaymentRequests? paymentrequests;
        public TeyaSuccessPaymentResponse? successfulpaymentresponse;
        string RefreshToken;
        /// <summary>
        /// Compared against each terminal's serial_number by matchesSerialNumber.
        /// </summary>
        string serialnumber;
        string storeid;
        string terminalid;

        /// <summary>
        /// From the till's settings: the tokens where UpdateTeyaTokens stores them (access token in
        /// TerminalId, refresh token in ValitorAddress), the paired terminal in ValitorAuth and the
        /// store in StoreNo.
        /// </summary>
        public TeyaPOSLinkAPI(dynamic posinfo) : base(APIBaseURL, "", "", (string)posinfo.TerminalId)
        {
            // The empty TeyaError is needed because Clear and the catch blocks write through
            // status.error and would throw without it. Until the first Clear, code and error.error
            // are null, so Ok is false and IsError is true. This is why each retry loop clears
            // status first.
            status = new TeyaStatus { error = new TeyaError() };
            RefreshToken = posinfo.ValitorAddress;
            terminalid = posinfo.ValitorAuth;
            // ToString turns a numeric store number into its decimal text, which is placed in URLs
            // and in the JSON body.
            storeid = posinfo.StoreNo.ToString();
        }

        /// <summary>
        /// The body overload is chosen from the runtime type of _p: a form-field list, a
        /// StringContent, or anything else (including null) for a call with no body. If any
        /// exception is thrown, the message goes to status.error and "" is returned, so the caller
        /// sees an empty reply with IsError true.
        /// </summary>
        public override async Task<string> api(HttpMethod method, string apicommand, object _p = null)
        {
            status?.Clear();
            var res = "";
            Globals.log4j.Log(apicommand, 3333, true); ;
            try
            {

                            // The form list is tested first. An object that is neither a list nor
                            // a StringContent is silently dropped and the call is made without a
                            // body.
                            if (_p is List<KeyValuePair<string, string>>)
                res = await base.api(method, apicommand, (List<KeyValuePair<string, string>>)_p);

            else if (_p is StringContent)
                res = await base.api(method, apicommand, (StringContent)_p);
            else
                res = await base.api(method, apicommand);
            }
            catch (Exception e)
            {
                status.error.error = e.Message;
                status.error.error_description = e.ToString();
            }

            return res;
        }

        /// <summary>
        /// Returns whatever the base deserializer produced, even for an error body, and classifies
        /// the raw text as a side effect. Only text starting with '{' is inspected. The branches
        /// are tried in order: a body holding "code" or description (token check, else just
        /// logging), then one holding both status and error keys (copied into status), then a
        /// successful payment.
        /// </summary>
        public override T? data<T>(string resultstring) where T : default
        {
            T? _r = default;
            Globals.log4j.Log(resultstring, 3333, true); ;
            try
            {
                _r = base.data<T>(resultstring);
                // noError copies the reply's code into status before TokenExpired reads it, so the
                // order of these calls matters. The IsNullOrEmpty test makes indexing [0] safe.
                if (!string.IsNullOrEmpty(resultstring) && resultstring[0] == '{' && !noError(resultstring))
                {
                    if (TokenExpired())
                    {
                        // The reply in hand is not re-requested here. The next request made by a
                        // caller's retry loop is a fresh call.
                        getNewToken(resultstring);
                    }
                    else
                    {
                        var s = JsonConvert.DeserializeObject<TeyaStatus>(resultstring);
                        // status already holds the code copied by noError; this branch only logs
                        // it.
                        Globals.log4j.Log("status.code=" + status.code, 1, true);
                    }
                }
                else if (!string.IsNullOrEmpty(resultstring) && resultstring[0] == '{' && StatusWithError(resultstring))
                {
                    // This branch is reached only by bodies with neither "code" nor description,
                    // for example {"status":"FAILED","error":"x"}. StatusWithError has already
                    // copied the body into status.
                    var s = JsonConvert.DeserializeObject<TeyaStatus>(resultstring);
                    Globals.log4j.Log("2: status.code=" + status.code, 333, true);
                }
                else if (!string.IsNullOrEmpty(resultstring) && resultstring[0] == '{' && resultstring.Contains("\"status\":\"SUCCESSFUL\""))
                {
                    // The match is on the exact text "status":"SUCCESSFUL" with no spaces around
                    // the colon, so differently spaced JSON is not stored.
                    successfulpaymentresponse = JsonConvert.DeserializeObject<TeyaSuccessPaymentResponse>(resultstring);
                }

            }
            catch (Exception e)
            {
                // JSON that fails to parse ends here and makes IsError true. If the base call
                // threw, _r stays default; if a later step threw, the base result is kept.
                status.error.error = e.Message;
                status.error.error_description = e.ToString();
            }
            return _r;
        }

        /// <summary>
        /// Blocks on the asynchronous refresh through .Result. If the refresh fails, res is null,
        /// the inherited accesstoken keeps its old value, and getNewAccessToken has already
        /// recorded the error in status.error.
        /// </summary>
        public override void getNewToken(string jsonString)
        {
            Globals.log4j.Log("status.code=" + status.code, 1, true);
            TeyaTokenRefresh? res = null;
            res = getNewAccessToken().Result;
            if (res != null)
            {
                accesstoken = res.access_token;

            }
        }
        /// <summary>
        /// Detects a body with both "status": and "error": keys by plain substring search and
        /// passes the parsed body with the shared status to Globals.dCopy. The same test is
        /// returned.
        /// </summary>
        public bool StatusWithError(string jsonString)
        {
            if (jsonString.Contains("\"status\":") && jsonString.Contains("\"error\":"))
            {
                var s = JsonConvert.DeserializeObject<TeyaStatus>(jsonString);
                Globals.dCopy(status, s);
            }
            return jsonString.Contains("\"status\":") && jsonString.Contains("\"error\":");
        }

        /// <summary>
        /// Returns true only when the text contains neither the quoted key "code" nor the bare word
        /// description. So a key such as error_description, or the word inside any value, also
        /// counts as an error reply. When "code" is present, the parsed body goes to Globals.dCopy
        /// with status before logging.
        /// </summary>
        public override bool noError(string jsonString)
        {
            if (jsonString.Contains("\"code\""))
            {
                var s = JsonConvert.DeserializeObject<TeyaStatus>(jsonString);
                Globals.dCopy(status, s);
            }
            Globals.log4j.Log("status.code=" + status.code, 1, true);
            Globals.log4j.Log("status.description=" + status.description, 1, true);
            return !jsonString.Contains("\"code\"") && !jsonString.Contains("description");
        }

        public override bool TokenExpired()
        {
            Globals.log4j.Log("TokenExpired(): status?.code=" + status?.code, 1, true);
            // Only these two code strings, compared exactly, trigger a token refresh in data.
            return (status?.code == "API_AUTH_REQUIRED" || status?.code == "unauthorized");
        }


        /// <summary>
        /// Because this is async void, callers cannot await it. It returns at the first await, and
        /// stores is filled later.
        /// </summary>
        async public void getStores()
        {

            // The loop ends on a non-null result or on an error; otherwise it makes all five
            // attempts.
            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                var _s = await api(HttpMethod.Get, "/poslink/v1/stores");
                stores = data<TeyaStores>(_s);
                if (stores != null) break;
                if (status.IsError) break;
            }
        }

        async public void getStoreTerminals(string storeId)
        {
            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                // storeId is inserted into the path as given, with no escaping.
                var _s = await api(HttpMethod.Get, "/poslink/v1/stores/" + storeId + "/terminals");
                storeterminals = data<TeyaStoreTerminals>(_s);
                // This stops once the terminal array is present, even if it is empty. A null
                // deserialization result does not stop the loop here.
                if (storeterminals?.terminals != null) break;
                if (status.IsError) break;
            }
        }

        

        /// <summary>
        /// Sends an OAuth refresh_token grant as form fields. A reply containing "error" is parsed
        /// as TeyaError, passed to Globals.dCopy with status.error, and null is returned. Otherwise
        /// both new tokens go to Globals.VM.UpdateTeyaTokens, which lets a later instance built
        /// from the settings start with them. The RefreshToken field itself is not reassigned.
        /// </summary>
        private async Task<TeyaTokenRefresh?> getNewAccessToken()
        {

            TeyaTokenRefresh? res = null;
            Globals.log4j.Log("getNewAccessToken()", 1, true);
            List<KeyValuePair<string, string>> formData = new List<KeyValuePair<string, string>>();
            formData.Add(new KeyValuePair<string, string>("grant_type", "refresh_token"));
            formData.Add(new KeyValuePair<string, string>("refresh_token", RefreshToken));
            Globals.log4j.Log("IdentityBaseURL=" + IdentityBaseURL, 1, true);
            // A separate client is used so the request goes to the identity host. It receives the
            // client id and secret and an empty last argument, where the constructor passes the
            // stored access token.
            RESTClient restclient = new RESTClient(IdentityBaseURL, ClientId, ClientSecret, "");

            Globals.log4j.Log("RefreshTokenUri=" + RefreshTokenUri, 1, true);
            var _s = await restclient.api(HttpMethod.Post, RefreshTokenUri, formData);
            if (_s.Contains("\"error\""))
            {
                var r = JsonConvert.DeserializeObject<TeyaError>(_s);
                Globals.dCopy(status.error, r);
            }
            else
            {
                res = JsonConvert.DeserializeObject<TeyaTokenRefresh>(_s);
                var a_token = res.access_token;
                var r_token = res.refresh_token;
                Globals.VM.UpdateTeyaTokens(a_token, r_token);
            }

            return res;
        }

        /// <summary>
        /// Predicate for finding a terminal by its serial number among storeterminals.
        /// </summary>
        bool matchesSerialNumber(TeyaTerminal terminal)
        {

            return terminal.serial_number == serialnumber;
        }


        /// <summary>
        /// Returns the new payment request id, or "" when status is not Ok. The amount goes through
        /// long integer division by 100, so 12345 is sent as 123 and any remainder is dropped. The
        /// currency is fixed, tip is 0, and the reference number fills both source_reference_id and
        /// merchant_reference.
        /// </summary>
        public async Task<string> createPaymentReq(string ecrCardTransactionReferenceNumber, long? amount)
        {
            Globals.log4j.Log("storeid=" + storeid, 1, true);
            Globals.log4j.Log("terminalid=" + terminalid, 1, true);
            Globals.log4j.Log("amount=" + amount, 1, true);
            string? payment_req_id = "";
            TeyaReqResponse? res = null;

            // Every retry sends this same StringContent instance.
            var _strC = new StringContent("{\"store_id\": \"" + storeid + "\",\"requested_amount\": {\"amount\": " + amount / 100 + ",\"currency\": \"ISK\",\"tip\":0 },\"terminal_id\": \"" + terminalid + "\",\"transaction_type\": \"SALE\",\"source_reference_id\": \"" + ecrCardTransactionReferenceNumber + "\",\"merchant_reference\": \"" + ecrCardTransactionReferenceNumber + "\",\"epos_instance_id\": \"Torlatec_ElveLixPOS\"}", null, "application/json");
            // The logged text matches the body except that merchant_reference is left out.
            Globals.log4j.Log("{\"store_id\": \"" + storeid + "\",\"requested_amount\": {\"amount\": " + amount / 100 + ",\"currency\": \"ISK\",\"tip\":0 },\"terminal_id\": \"" + terminalid + "\",\"transaction_type\": \"SALE\",\"source_reference_id\": \"" + ecrCardTransactionReferenceNumber + "\",\"epos_instance_id\": \"Torlatec_ElveLixPOS\"}", 1, true);
                        
            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                // The terminal id is sent both in the query string and in the body.
                var _s = await api(HttpMethod.Post, "/poslink/v1/payment-requests?terminal_id=" + terminalid, _strC);

                res = data<TeyaReqResponse>(_s);
                if (res?.payment_request_id != null) break;
                if (status.IsError) break;
            }
            // Ok needs both code and error text to be exactly empty. A reply that only set a code
            // therefore gives "".
            if (status.Ok)
                payment_req_id = res.payment_request_id;
            else
            {
                payment_req_id = "";
            }

            return payment_req_id;
        }

        /// <summary>
        /// Returns the refund's status on success and status.code otherwise. The caller gets either
        /// a service status word or an error code in the same string. After an exception, code is
        /// still "" from Clear, so "" is returned. The amount is divided by 100 in the same way as
        /// for payments.
        /// </summary>
        public async Task<string> createRefundReq(string ecrCardTransactionReferenceNumber, long? amount, string gateway_paymentId)
        {
            TeyaRefundReqResponse res = null;

            var _strC = new StringContent("{\"amount\": " + amount / 100 + ",\"gateway_payment_id\": \"" + gateway_paymentId + "\"}", null, "application/json");
            Globals.log4j.Log("{\"amount\": " + amount / 100 + ",\"gateway_payment_id\": \"" + gateway_paymentId + "\"}", 1, true);

            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                var _s = await api(HttpMethod.Post, "/poslink/v1/refunds", _strC);

                res = data<TeyaRefundReqResponse>(_s);
                // Any returned refund status or an error ends the loop early. Otherwise all five
                // attempts are made.
                if (res?.status != null || status.IsError) break;
            }
            if (status.Ok)
                return res.status;
            else
            {
                return status.code;
            }

        }

        /// <summary>
        /// Asks the service to cancel by sending a PATCH with status CANCELLING to the v2
        /// payment-request path.
        /// </summary>
        public async Task<string> cancelPaymentReq(string paymentId)
        {

            var _strC = new StringContent("{\"status\": \"CANCELLING\"}", null, "application/json");
            TeyaUpdateResponse res = null;
            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                var _s = await api(HttpMethod.Patch, "/poslink/v2/payment-requests/" + paymentId, _strC);
                res = data<TeyaUpdateResponse>(_s);

                // This stops on the first response that is either fully OK or carries an error.
                // res can still be null afterwards, and then the service code is returned.
                if (status.Ok || status.IsError) break;
            }
            return res?.status ?? status.code;
        }

        /// <summary>
        /// Returns the request's status word when Ok, otherwise status.code.
        /// </summary>
        public async Task<string> getPaymentReqInfo(string paymentId)
        {
            TeyaReqResponse res = null;
            for (int i = 0; i < 5; i++)
            {
                status?.Clear();
                var _s = await api(HttpMethod.Get, "/poslink/v1/payment-requests/" + paymentId);
                res = data<TeyaReqResponse>(_s);
                // A reply that sets code while error.error stays empty is neither Ok nor IsError,
                // so it is retried until five attempts have been made.
                if (status.Ok || status.IsError) break;
            }
            if (status.Ok)
                return res.status;
            else
                return status.code;
        }

        public class TeyaStores
        {
            public TeyaStore[]? stores { get; set; }
        }
        public class TeyaStore
        {
            public string? id { get; set; }
            public string? name { get; set; }
            public TeyaStoreAddress? address { get; set; }
        }

        /// <summary>
        /// street_address_line_2 is typed object, so a null, string or any other JSON value
        /// deserializes without error.
        /// </summary>
        public class TeyaStoreAddress
        {
            public string city { get; set; }
            public string country { get; set; }
            public string street_address_line_1 { get; set; }
            public object street_address_line_2 { get; set; }
            public string zipcode { get; set; }
        }



        /// <summary>
        /// These nested types and their members are private, so nothing outside TeyaPOSLinkAPI can
        /// use them.
        /// </summary>
        private class TeyaDevices
        {
            private TeyaDevice[] terminals { get; set; }
        }

        private class TeyaDevice
        {
            private string terminal_id { get; set; }
            private string terminal_name { get; set; }
            private string serial_number { get; set; }
        }

        /// <summary>
        /// One instance is shared by every call on the client and is updated in place rather than
        /// replaced.
        /// </summary>
        public class TeyaStatus
        {
            public string code { get; set; }
            public string description { get; set; }
            public TeyaError error { get; set; }

            /// <summary>
            /// The setter does nothing, so a deserializer or caller cannot change the computed
            /// value. A null code or a null error makes Ok false.
            /// </summary>
            public bool Ok
            {
                get
                {
                    return code == "" && error?.error == "";
                }
                set { }
            }
            /// <summary>
            /// True for any error text other than "", including null. If error itself is null,
            /// null?.error is null, which also differs from "" and counts as an error.
            /// </summary>
            public bool IsError
            {
                get
                {
                    return error?.error != "";
                }
                set { }
            }

            /// <summary>
            /// error must be non-null, because its fields are written directly.
            /// </summary>
            public void Clear()
            {
                code = "";
                description="";
                error.error="";
                error.error_description = "";
            }


        }


        /// <summary>
        /// expires_in is a string here but int? in TeyaTokenRefresh, the type getNewAccessToken
        /// actually parses.
        /// </summary>
        public class TeyaToken
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            public string expires_in { get; set; }
            public string refresh_token { get; set; }
        }

        public class TeyaTokenRefresh
        {
            public string token_type  { get; set; }
	        public string access_token { get; set; }
	        public string refresh_token { get; set; }
	        public string scope{ get; set; }
	        public int? expires_in{ get; set; }
        }

        /// <summary>
        /// Used both as status.error for service replies and for error replies from the identity
        /// host.
        /// </summary>
        public class TeyaError
        {
            public string error { get; set; }
            public string error_description { get; set; }
        }


        public class TeyaStoreTerminals
        {
            public TeyaTerminal[]? terminals { get; set; }
        }

        /// <summary>
        /// serial_number is the field matchesSerialNumber compares.
        /// </summary>
        public class TeyaTerminal
        {
            public string terminal_id { get; set; }
            public string terminal_name { get; set; }
            public string serial_number { get; set; }
        }

        /// <summary>
        /// pagination's limit, offset and total_count describe which slice of the full list
        /// payment_requests holds.
        /// </summary>
        public class TeyaPaymentRequests
        {
            public TeyaPayment_Requests[] payment_requests { get; set; }
            public TeyaPagination pagination { get; set; }
        }

        public class TeyaPagination
        {
            public int limit { get; set; }
            public int offset { get; set; }
            public int total_count { get; set; }
        }

        public class TeyaPayment_Requests
        {
            public string payment_request_id { get; set; }
            public TeyaRequested_Amount requested_amount { get; set; }
            public string status { get; set; }
            public string transaction_type { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public string source_reference_id { get; set; }
            public string merchant_reference { get; set; }
            public string epos_instance_id { get; set; }
            public string terminal_id { get; set; }
            public string store_id { get; set; }
        }

        public class TeyaRequested_Amount
        {
            public string currency { get; set; }
            public int amount { get; set; }
            public int tip { get; set; }
        }

        /// <summary>
        /// The reply shape read by createPaymentReq for payment_request_id and by getPaymentReqInfo
        /// for status.
        /// </summary>
        public class TeyaReqResponse
        {
            public string payment_request_id { get; set; }
            public TeyaRequested_Amount requested_amount { get; set; }
            public string status { get; set; }
            public string transaction_type { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public string source_reference_id { get; set; }
            public string merchant_reference { get; set; }
            public string terminal_id { get; set; }
            public string store_id { get; set; }
        }

        /// <summary>
        /// createRefundReq reads only status. amounts holds the total and currency.
        /// </summary>
        public class TeyaRefundReqResponse
        {
            public string id { get; set; }

            public TeyaRefundReqAmounts amounts { get; set; }
            public string gateway_payment_id { get; set; }
            public string transaction_id { get; set; }
            public string status { get; set; }
            public string created_at { get; set; }
        }

        public class TeyaRefundReqAmounts
        {
            public int total_amount { get; set; }
            public string currency { get; set; }
        }

        /// <summary>
        /// updated_at is a DateTime, so the reply's timestamp must parse as a date or data records
        /// an error.
        /// </summary>
        public class TeyaUpdateResponse
        {
            public string payment_request_id { get; set; }
            public string status { get; set; }
            public DateTime updated_at { get; set; }
        }

        /// <summary>
        /// Stored by data whenever a reply carries the SUCCESSFUL status. Its metadata holds the
        /// card and authorisation details, and gateway_payment_id is the value createRefundReq
        /// expects.
        /// </summary>
        public class TeyaSuccessPaymentResponse
        {
            public string payment_request_id { get; set; }
            public Requested_Amount requested_amount { get; set; }
            public string status { get; set; }
            public string transaction_type { get; set; }
            public DateTime created_at { get; set; }
            public DateTime updated_at { get; set; }
            public string source_reference_id { get; set; }
            public string merchant_reference { get; set; }
            public object status_reason { get; set; }
            public string epos_instance_id { get; set; }
            public string gateway_payment_id { get; set; }
            public string transaction_id { get; set; }
            public string store_id { get; set; }
            public string terminal_id { get; set; }
            public Metadata metadata { get; set; }
        }

        /// <summary>
        /// Has the same fields as TeyaRequested_Amount but is a separate type used only by
        /// TeyaSuccessPaymentResponse.
        /// </summary>
        public class Requested_Amount
        {
            public string currency { get; set; }
            public int amount { get; set; }
            public int tip { get; set; }
        }

        public class Metadata
        {
            public Payment_Method_Details payment_method_details { get; set; }
        }

        public class Payment_Method_Details
        {
            public Card card { get; set; }
            public string entry_mode { get; set; }
            public string verification_method { get; set; }
            public string application_id { get; set; }
            public string response_code { get; set; }
            public string authorisation_code { get; set; }
        }

        public class Card
        {
            public string last4 { get; set; }
            public string brand { get; set; }
            public string bin { get; set; }
            public string apn { get; set; }
        }
    }
}
