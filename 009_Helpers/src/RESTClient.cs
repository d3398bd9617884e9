/*
 * Wraps HttpClient for calls to a single base URL and returns raw response bodies as strings. The
 * constructor fixes the credentials. api builds each request, adds Basic, Bearer or API-key
 * authentication and the optional body, then sends it. data<T> turns a JSON object string into T.
 * The remaining virtual members are defaults that subclasses can override.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Helpers
{
    public class RESTClient : IDisposable
    {
        HttpClient ccClient { get; set; }
        string username { get; set; }
        string password { get; set; }
        string base64EncodedAuthenticationString = "";
        public string accesstoken = "";
        public string EndpointUri;
        List<KeyValuePair<string, string>> parameters;

        public RESTClient(string baseurl, string _username = "", string _password = "", string _accesstoken = "")
        {
            ccClient = new HttpClient();
            ccClient.DefaultRequestHeaders.Clear();
            // Sends "Connection: close" on every request, so connections are not kept alive.
            ccClient.DefaultRequestHeaders.ConnectionClose = true;
            EndpointUri = baseurl;
            username = _username;
            password = _password;
            accesstoken = _accesstoken;
            // Basic credentials are encoded only when both username and password are non-empty.
            if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                string apiuser_pass = username + ":" + password;
                base64EncodedAuthenticationString = Convert.ToBase64String(Encoding.UTF8.GetBytes(apiuser_pass));
            }
        }

        /// <summary>
        /// The default returns empty, so no X-API-Key header is sent unless a subclass overrides
        /// this.
        /// </summary>
        public virtual string apikey()
        { return ""; }

        public virtual async Task<string> api(HttpMethod method, string apicommand, dynamic _p = null)
        {
            var message = new HttpRequestMessage(method, new Uri(EndpointUri + apicommand));
            if (!String.IsNullOrEmpty(base64EncodedAuthenticationString))
                message.Headers.Authorization = new AuthenticationHeaderValue("Basic", base64EncodedAuthenticationString);
            // A non-empty access token replaces any Basic header set above. The API key is used
            // only when there is no token.
            if (!String.IsNullOrEmpty(accesstoken))
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accesstoken);
            else
            {
                string apikey = this.apikey();
                if (!String.IsNullOrEmpty(apikey))
                    message.Headers.Add("X-API-Key", apikey);
            }
            // Only a form pair list or StringContent becomes the body. Any other _p is sent
            // without content.
            if (_p != null)
            {
                if (_p is List<KeyValuePair<string, string>>)
                    message.Content = new FormUrlEncodedContent(_p);
                if (_p is StringContent)
                    message.Content = _p;
            }
            // The body is read whatever the HTTP status code is.
            return await ccClient.SendAsync(message).Result.Content.ReadAsStringAsync();
        }
        public virtual T data<T>(string resultstring)
        {
            // Only strings starting with '{' are parsed. Arrays, empty strings or text with
            // leading whitespace yield default(T).
            if (!string.IsNullOrEmpty(resultstring) && resultstring[0] == '{')
            {
                T dataobject = JsonConvert.DeserializeObject<T>(resultstring);
                if (dataobject != null)
                    return (T)Convert.ChangeType(dataobject, typeof(T));
            }
            return default(T);
        }
        /// <summary>
        /// The defaults do nothing. api itself never calls these hooks.
        /// </summary>
        public virtual void getNewToken(string jsonString) { }
        public virtual bool noError(string jsonString)
        {
            return true;
        }

        public virtual bool TokenExpired()
        { return false; }
        #region IDisposable Support
        public void Dispose()
        {
            // After this, api throws because ccClient is null.
            ccClient = null;
        }
        #endregion
    }
}
