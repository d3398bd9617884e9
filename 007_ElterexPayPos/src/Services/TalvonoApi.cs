/*
 * Implements the cart service client: each typed call serializes its request, posts it to an
 * action path resolved against the base address, and deserializes the reply into the matching
 * response type. Only the base address and a header computed once in the constructor are kept
 * between calls, and each post uses a fresh WebClient.
 */
using System;
using System.Net;
using System.Text;
using Elterex.Pay.Pos.Helpers;
using Elterex.Pay.Pos.Services.Contracts;
using Newtonsoft.Json;

namespace Elterex.Pay.Pos.Services
{
    /// <summary>
    /// Posts each call as JSON to its path under the base address, with the app id and secret as
    /// basic credentials. A refused request (HTTP error) throws a WebException.
    /// </summary>
    class TalvonoApi : ITalvonoApi
    {
        private readonly Uri _baseAddress;
        private readonly string _authorization;

        public TalvonoApi(Uri baseAddress, string appId, string secret)
        {
            _baseAddress = baseAddress;
            // Built once; for example app id a and secret b give the header Basic YTpi, the Base64
            // of the UTF-8 bytes of a:b.
            _authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(appId + ":" + secret));
        }

        /// <summary>
        /// Posts raw text and discards the reply, unlike the typed calls below.
        /// </summary>
        public void RegisterCall(string data) => Post(Actions.StatisticsRegisterCall, data);
        public InsertCartResponse InsertCart(InsertCartRequest request) => Send<InsertCartResponse>(Actions.InsertCart, request);
        public ConfirmCartResponse ConfirmCart(ConfirmCartRequest request) => Send<ConfirmCartResponse>(Actions.ConfirmCart, request);
        public CheckCartResponse CheckCart(CheckCartRequest request) => Send<CheckCartResponse>(Actions.CheckCart, request);
        public CancelCartResponse CancelCart(CancelCartRequest request) => Send<CancelCartResponse>(Actions.CancelCart, request);

        /// <summary>
        /// The reply is parsed with Json.NET's default settings, so members not in T are ignored
        /// and missing ones keep their defaults.
        /// </summary>
        private T Send<T>(string action, object request) => JsonConvert.DeserializeObject<T>(Post(action, request.SerializeToJson()));

        private string Post(string action, string body)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers[HttpRequestHeader.Authorization] = _authorization;
                return client.UploadString(new Uri(_baseAddress, action), body);
            }
        }
    }
}
