/*
 * Talks to the Yay gift card REST service through one HttpClient whose auth headers are fixed at
 * construction. A caller first runs GetGiftcardStatus, which GETs the card's status, then
 * UseYayGiftCard, which POSTs the amount with the code read back from that status reply. Each
 * reply's raw JSON is kept in lastResp, and the public Yay properties deserialize it again on
 * every read. On a failed reply, the view model's ToPay is restored to the amount given at
 * construction before an exception is thrown. When the debug flag is set, canned JSON replaces the
 * network calls.
 */
using Newtonsoft.Json;
using PosExecutable.Models;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ZenmeTor.System;
using Xpress.Controls.Payment;

namespace PosExecutable.Controls.Payment
{
    /// <summary>
    /// Reply body of the POST that spends from a card; transactionId is nullable and is read as 0
    /// when it is absent.
    /// </summary>
    public class YayUsingResponse
    {
        [JsonProperty("success")]
        public bool success { get; set; }
        [JsonProperty("message")]
        public string message { get; set; }
        [JsonProperty("transactionId")]
        public int? transactionId { get; set; }
        [JsonProperty("giftCardTypeId")]
        public int giftCardTypeId { get; set; }
    }
    /// <summary>
    /// Reply body of the GET status call for a code; lastResp holds this shape after
    /// GetGiftcardStatus runs.
    /// </summary>
    public class YayCodeStatusResponse
    {
        [JsonProperty("giftCardId")]
        public int giftCardId { get; set; }
        [JsonProperty("code")]
        public string code { get; set; }
        [JsonProperty("success")]
        public bool success { get; set; }
        [JsonProperty("amountAvailable")]
        public double amountAvailable { get; set; }
        [JsonProperty("giftCardTypeId")]
        public int giftCardTypeId { get; set; }
        [JsonProperty("expiryDate")]
        public string expiryDate { get; set; }
        [JsonProperty("codeExpiryDate")]
        public string codeExpiryDate { get; set; }
        [JsonProperty("companyId")]
        public int companyId { get; set; }
    }

    public class Yay : IDisposable
    {
        private const string uriVer = "v";
        private HttpClient client;
        /// <summary>
        /// Set by GetGiftcardStatus to build the request URL; the POST sends the code parsed from
        /// lastResp instead, through YayGiftcardCode.
        /// </summary>
        private string GiftcardCode = "";
        /// <summary>
        /// Raw JSON of the most recent reply from either call. Every Yay property reads this shared
        /// state, so the values they give depend on which call ran last.
        /// </summary>
        private string lastResp = "";
        private bool dibuggIgangi;
        private MainControlViewModel vm;
        /// <summary>
        /// Written back to vm.ToPay whenever Yay refuses a status or use request, so other payment
        /// methods start from the original sum.
        /// </summary>
        private int OrgToPay = 0;
        public string YayGiftcardCode => GetResponseStatusProp<string>("code");
        public bool YayGiftcardCodeOk => GetResponseStatusProp<bool>("success");
        /// <summary>
        /// The "amount" key maps to amountAvailable in GetResponseStatusProp.
        /// </summary>
        public double YayGiftcardAmountAvailable => GetResponseStatusProp<double>("amount");
        public string YayGiftcardMessage => GetResponseUseProp<string>();
        /// <summary>
        /// GetResponseUseProp yields 0 for a missing transactionId, so a reply without one reads as
        /// transaction 0.
        /// </summary>
        public int YayGetGiftcardTransId => GetResponseUseProp<int?>();

        //DEBUGGING DATA
        double debamount = 20000;
        /// <summary>
        /// Values for the simulated replies built when the debug flag is set; debres is reused as
        /// the HTTP response and carries debstatuscode.
        /// </summary>
        bool debsuccess = true;
        int debtransactionId = 3463;
        string debmessage = "Amount used";
        System.Net.HttpStatusCode debstatuscode = System.Net.HttpStatusCode.OK;
        HttpResponseMessage debres = new HttpResponseMessage();

        public Yay(CrudAPI api, MainControlViewModel _vm, int _OrgToPay, bool _dibuggIgangi = false)
        {
            vm = _vm;
            dibuggIgangi = _dibuggIgangi;
            // Credentials come from company user fields. The config values are used only when both
            // the key and the secret are empty, so one empty field alone does not trigger the
            // fallback.
            string apikey = (string)api.CompanyEntity.GetUserField("YayAPIKey");
            string apisecret = (string)api.CompanyEntity.GetUserField("YayAPISecret");
            string YAYAPIVer = (string)api.CompanyEntity.GetUserField("YAYAPIVer");
            //Fall back to old yay values if they are empty.
            if (string.IsNullOrEmpty(apikey) && string.IsNullOrEmpty(apisecret))
            {
                apikey = vm.Config.YAYAPI;
                apisecret = vm.Config.YAYSECRET;
            }
            Helpers.Globals.log4j.Log("apikey=" + (string.IsNullOrEmpty(apikey) ? "" : "***"), 1, true);
            Helpers.Globals.log4j.Log("secret=" + (string.IsNullOrEmpty(apisecret) ? "" : "***"), 1, true);
            Helpers.Globals.log4j.Log("YAYURIAPI=" + vm.Config.YAYURIAPI, 1, true);
            //Check to make sure all are there.
            if (apikey != null && apisecret != null && YAYAPIVer != null)
            {
                client = new HttpClient();

                //now create a timestamp 
                long now = DateTime.Now.Ticks;

                //Create a string to hash, make sure do not miss order on :
                string toBeHashed = apikey + "-" + apisecret + "-" + now;
                //Hash string 
                string hashed = CreateMD5(toBeHashed);
                OrgToPay = _OrgToPay;
                Helpers.Globals.log4j.Log("dibuggIgangi=" + dibuggIgangi.ToString(), 1, true);
                //Add all header params 
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json")); //ACCEPT header 
                // These headers, including the timestamp and the MD5 signature of
                // key-secret-ticks, are set once and go out with every request this client makes
                // for its whole lifetime.
                client.DefaultRequestHeaders.Add("ApiKey", apikey);
                client.DefaultRequestHeaders.Add("X-Timestamp", now.ToString());
                client.DefaultRequestHeaders.Add("X-Signature", hashed);
                //Set base address
                client.BaseAddress = new Uri(vm.Config.YAYURIAPI + "v" + YAYAPIVer + "/");
                // The base address gets a version segment. With a root ending in "/" and version
                // 2, the first assignment gives root + "v2/"; otherwise this line replaces it with
                // root + "/v2/". The trailing slash makes relative paths such as GiftCard append
                // to the address instead of replacing the last segment.
                if(!vm.Config.YAYURIAPI.EndsWith("/"))
                    client.BaseAddress = new Uri(vm.Config.YAYURIAPI + "/v" + YAYAPIVer + "/");
                Helpers.Globals.log4j.Log("BaseAddress=" + client.BaseAddress?.ToString(), 1, true);
            }
            else
            {
                // Reached when the key, secret or version is null, so no client is created and the
                // object is never returned to the caller.
                throw new Exception("This company is not setup for YAY giftcards.");
            }
        }

        public void Dispose()
        {
            // client is always set once the constructor returns, because the other constructor
            // branch throws.
            client.Dispose();
        }

        //This method checks the status for the giftcardcode. If the giftcardCode can't be found in YayAPI an exception is thrown.
        //Else the the status for the code is set. There could be one of the following statuses.
        //Giftcard code correct, Giftcard code has expired, Giftcard is not valid etc.
        public async Task<bool> GetGiftcardStatus(string giftbarCode)
        {
            try
            {
                //Pass on to property
                GiftcardCode = giftbarCode;
                // Live path: GET GiftCard/{code}. The body is logged and stored in lastResp before
                // the status code is checked, so the properties can still read the reply after a
                // failure.
                if (!dibuggIgangi)
                {
                    //Build uri and send request. 
                    HttpResponseMessage res = await client.GetAsync("GiftCard/" + GiftcardCode);
                    //Deserialize result
                    string content = await res.Content.ReadAsStringAsync();
                    Helpers.Globals.log4j.Log(content, 333, true);
                    lastResp = content;
                    YayCodeStatusResponse result = JsonConvert.DeserializeObject<YayCodeStatusResponse>(content);
                    if (res.IsSuccessStatusCode)
                    {
                        // A 2xx reply can still return false when Yay's success field reports the
                        // code as unusable.
                        return result.success;
                    }
                    else
                    {
                        //Fail, yay did not accpet giftcard. return to original value if we're paying with other methods.
                        vm.ToPay = OrgToPay;
                        // The HTTP reason phrase becomes the exception message, after ToPay has
                        // been reset.
                        throw new Exception(res.ReasonPhrase);
                    }
                }
                else
                {
                    // Simulated status reply that echoes the scanned code with debsuccess and
                    // debamount, so the rest of the flow sees the same shape as a live reply.
                    string status = "{\"giftCardId\":123,\"code\":\"" + giftbarCode + "\",\"success\":"+ debsuccess.ToString().ToLower()+ ",\"amountAvailable\":"+ debamount.ToString()+ ",\"amountAvailableFormatted\":null,\"giftCardTypeId\":0,\"expiryDate\":\"0001-01-01T00:00:00\",\"codeExpiryDate\":\"0001-01-01T00:00:00\",\"companyId\":0}";
                    Helpers.Globals.log4j.Log(status, 333, true);
                    lastResp = status;
                    YayCodeStatusResponse result = JsonConvert.DeserializeObject<YayCodeStatusResponse>(status);
                    return result.success;
                }
            }
            catch
            {
                // Rethrows unchanged and keeps the original stack trace.
                throw;
            }
        }
        //This methods takes the total amount to pay with giftcard and calls on Yay, to withdrawl the sum.
        public async Task<bool> UseYayGiftCard(double amount)
        {
            try
            {


                //Build uri and send request.
                string strContent = "";
                HttpResponseMessage res;
                if (!dibuggIgangi)
                {
                    // The code sent is parsed from lastResp, so GetGiftcardStatus must have been
                    // the last call. The anonymous object serializes as an object with "amount"
                    // and "code" fields.
                    var content = JsonConvert.SerializeObject(new { amount, code = YayGiftcardCode });
                    Helpers.Globals.log4j.Log("content=" + content, 333, true);
                    var stringContent = new StringContent(content, UnicodeEncoding.UTF8, "application/json");
                    //Add useing giftcard amount request headers
                    res = await client.PostAsync("GiftCard", stringContent);
                    //Deserialize result
                    strContent = await res.Content.ReadAsStringAsync();

                }
                else
                {
                    debres.StatusCode = debstatuscode;
                    // The simulated path reuses debres, with debstatuscode as the HTTP outcome.
                    res = debres;
                    //Simulated answer from YAY
                    strContent = "{ \"success\":true,\"message\":\"" + debmessage + "\",\"transactionId\":" + debtransactionId.ToString() + ",\"giftCardTypeId\":1}";

                }

                Helpers.Globals.log4j.Log(strContent, 333, true);
                lastResp = strContent;
                YayUsingResponse result = JsonConvert.DeserializeObject<YayUsingResponse>(strContent);
                // Success needs both a 2xx status and success true in the body. If either fails,
                // ToPay is reset and the method throws with the reason phrase and Yay's message on
                // separate lines.
                if (res.IsSuccessStatusCode && result.success)
                {
                    return result.success;
                }
                else
                {
                    //Fail, yay did not accpet giftcard. return to original value if we're paying with other methods.
                    vm.ToPay = OrgToPay;
                    throw new Exception(res.ReasonPhrase + "\n" + result.message);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deserializes lastResp on every call and picks a field by key: "success", "code" or
        /// "amount". A null parse gives false, "" or 0, and any other key returns null. The type
        /// argument does not choose the field.
        /// </summary>
        private dynamic GetResponseStatusProp<T>(string p = "")
        {
            YayCodeStatusResponse res = null;
            res = JsonConvert.DeserializeObject<YayCodeStatusResponse>(lastResp);
            if (!dibuggIgangi)
            {
                if (p == "success")
                    return res == null ? false : res.success;
                if (p == "code")
                    return res == null ? "" : res.code;
                if (p == "amount")
                    return res == null ? 0 : res.amountAvailable;
            }
            else
            {
                // In debug mode an empty lastResp is tested explicitly, so success reads false and
                // the other keys fall through to null.
                if (String.IsNullOrEmpty(lastResp))
                {
                    if (p == "success")
                        return false;
                }
                else
                {
                    if (p == "success")
                        return res == null ? false : res.success;
                    if (p == "code")
                        return res == null ? "" : res.code;
                    if (p == "amount")
                        return res == null ? 0 : res.amountAvailable;
                }
            }
            return null;
        }
        /// <summary>
        /// Chooses the field by the type argument alone: int? gives transactionId (0 when it is
        /// null), string gives message, and any other type gives null.
        /// </summary>
        private dynamic GetResponseUseProp<T>()
        {
            YayUsingResponse res = null;
            res = JsonConvert.DeserializeObject<YayUsingResponse>(lastResp);

            if (typeof(T) == typeof(int?))
            {
                //Check if int? is null, if true set to 0 and return
                return res.transactionId.HasValue == false ? 0 : res.transactionId;
            }

            if (typeof(T) == typeof(string))
                return res.message;

            return null;
        }
        //Calculate hash for YayAPI
        private string CreateMD5(string input)
        {
            // Hashes the ASCII bytes of the input and writes each byte as two lowercase hex
            // digits, so the signature is always 32 characters; for example, the byte 10 becomes
            // "0a".
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

    }
}
