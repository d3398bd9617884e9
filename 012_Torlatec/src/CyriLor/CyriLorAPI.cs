/*
 * Sends serialized requests to an HTTP endpoint as JSON and turns the JSON replies back into
 * results. Each Call method hands the stream to the private Call, which picks one of three request
 * shapes by payload size and posts to BaseURI plus a letter and a method number. The public
 * wrappers then read the reply through GetResult and check its message number against the one
 * taken from the stream before sending. The numbers 1, 2, 3 and 4 select the byte array, long,
 * error code and void result kinds, and CyriLorModel is the wire shape of both requests and
 * replies.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using ZenmeTor.Service;
using Torlatec.Common;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Threading.Tasks;
using Torlatec.ClientTools;
using System.Net;
using Torlatec.Common.Utility;

namespace CyriLor
{
    /// <summary>
    /// Implements ICyriLor over HttpClient posts; each instance holds one HttpClient and one RSA
    /// object, used by every call made through it.
    /// </summary>
    public class CyriLorAPI : ICyriLor
    {
        readonly String BaseURI;
        readonly HttpClient clientReq;
        readonly RSA rsaCryptoService;
        const int MaxCryptSize = 160;                   // buffers greater than this are sent as an RSA encrypted header and an encrypted body
        const int RsaHeaderSize = 120;                  // bytes of the header that are encrypted with RSA
        const int CompressSize = 2000;                  // when buffer becomes greather than compressSize. Then it is compressed

        /// <summary>
        /// The RSA object must be able to encrypt, since every request shape runs at least one
        /// buffer through Encrypt.
        /// </summary>
        public CyriLorAPI(string baseURI, RSA rsaCryptoService)
        {
            BaseURI = baseURI;
            clientReq = new HttpClient();
            this.rsaCryptoService = rsaCryptoService;
        }

        /// <summary>
        /// OAEP with SHA-1 limits the input to the key size in bytes minus 42, so both the 120-byte
        /// header and any whole buffer of up to 160 bytes must fit under that limit.
        /// </summary>
        public byte[] Encrypt(byte[] buf)
        {
            return rsaCryptoService.Encrypt(buf, RSAEncryptionPadding.OaepSHA1);
        }

        /// <summary>
        /// Builds the URL by appending the shape letter and the converted method number to BaseURI,
        /// and sends the two parts as P1 and P2 of a JSON CyriLorModel; for the X shape P2 is null.
        /// </summary>
        private Task<HttpResponseMessage> PostRequest(string method, int ret, byte[] data1, byte[] data2)
        {
            return clientReq.PostAsync($"{BaseURI}{method}{NumberConvert.ToString(ret)}", new StringContent(JsonConvert.SerializeObject(new CyriLorModel() { P1 = data1, P2 = data2 }), Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// X sends the whole buffer RSA encrypted, W sends the first 120 bytes RSA encrypted plus
        /// the rest encrypted with the session key, and Q does the same with a compressed body. For
        /// example, 5000 bytes compressed to 3500 pass the guard because 3500 + 1000 &lt; 5000, so
        /// Q is used; compressed to 4200, the sum 5200 fails and W is used on the uncompressed
        /// stream.
        /// </summary>
        private Task<HttpResponseMessage> Call(StreamingManagerReuse cs, Session ses, int Method)
        {
            Task<HttpResponseMessage> tsk;
            // The current position is taken as the payload length for both size tests.
            var orgLen = cs.position;
            if (orgLen > MaxCryptSize)
            {
                bool Qmethod = false;
                var buf1 = new byte[RsaHeaderSize];
                // Compression is tried only above 2000 bytes and only when the stream has not set
                // NoCompression.
                if (orgLen > CompressSize && !cs.NoCompression)
                {
                    var zip = Compression.Compress(cs, RsaHeaderSize);
                    // The compressed stream is kept only if it saves more than 1000 bytes;
                    // otherwise it is released and the original is sent uncompressed.
                    if ((zip.length + 1000) < orgLen) // guard
                    {
                        // The header is copied out of the original buffer before that stream is
                        // released, because from here on cs refers to the compressed stream, which
                        // GetBuf reads without a header.
                        Array.Copy(cs.GetBuffer(), 0, buf1, 0, RsaHeaderSize);
                        cs.Release();
                        cs = zip;
                        orgLen = cs.length;
                        Qmethod = true;
                    }
                    else
                    {
                        zip.Release();
                    }
                }
                byte[] enbuf2;
                if (Qmethod)
                {
                    enbuf2 = Encryption.Encrypt(MellezaRemote.GetBuf(cs, null), ses.DecryptionKey);
                    tsk = PostRequest("Q", Method, Encrypt(buf1), enbuf2);
                }
                else
                {
                    // GetBuf fills buf1 with the first 120 bytes and returns only the remaining
                    // bytes as the body.
                    enbuf2 = Encryption.Encrypt(MellezaRemote.GetBuf(cs, buf1), ses.DecryptionKey);
                    tsk = PostRequest("W", Method, Encrypt(buf1), enbuf2);
                }
                ReuseBuffer.ReleaseConditionel(enbuf2);
            }
            else
            {
                // At or below 160 bytes no session key is used; the whole buffer goes out as one
                // RSA block.
                var buf = MellezaRemote.GetBuf(cs, null);
                tsk = PostRequest("X", Method, Encrypt(buf), null);
            }
            return tsk;
        }

        /// <summary>
        /// Copies the reply body into a pooled stream, then copies it as text into a pooled string
        /// builder and deserializes a CyriLorModel from it, releasing both pooled objects before
        /// returning. It blocks on the copy.
        /// </summary>
        private static CyriLorModel GetResult(HttpContent Content)
        {
            var responseStream = StreamingManagerReuse.Create();
            Content.CopyToAsync(responseStream).Wait();
            var sb = StringBuilderReuse.Create();
            sb.AppendString(responseStream.GetBuffer(), 0, responseStream.length);
            responseStream.Release();
            var serializer = JsonSerializer.CreateDefault(); // includes settings
            serializer.CheckAdditionalContent = true; // by default it doesn't, also single-value system types (string, double, etc) will fail upon deserialization
            var res = serializer.Deserialize(sb.CreateReader(), typeof(CyriLorModel)) as CyriLorModel;
            sb.Release();
            return res;
        }

        /// <summary>
        /// Returns P1 of the reply. The message number is read before sending because Call releases
        /// the stream. A failed, cancelled or non-OK request, or any exception while reading the
        /// reply, completes the task with null instead of faulting it.
        /// </summary>
        public Task<byte[]> Call(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var task = Call(cs, ses, 1);
            var tsk = new TaskCompletionSource<byte[]>();
            task.ContinueWith((e)=>
            {
                try
                {
                    if (e.IsFaulted || e.IsCanceled || e.Result.StatusCode != HttpStatusCode.OK)
                    {
                        tsk.TrySetResult(null);
                        return;
                    }
                    var b = GetResult(e.Result.Content);
                    var mesNum = b.GetMsgNum();
                    // A reply number of 0 counts as a match; any other mismatch yields the single
                    // byte 207 instead of the payload.
                    if (mesNum != msgNum && mesNum != 0)
                        tsk.TrySetResult(new byte[] { 207 });
                    else
                        tsk.TrySetResult(b.P1);
                }
                catch (Exception)
                {
                    tsk.TrySetResult(null);
                }
            }, TaskContinuationOptions.None);
            
            return tsk.Task;
        }

        /// <summary>
        /// Same flow as the byte array call, but it returns R; failures give 0 and a mismatched
        /// message number gives 207.
        /// </summary>
        public Task<long> CallLong(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var task = Call(cs, ses, 2);
            var tsk = new TaskCompletionSource<long>();
            task.ContinueWith((e) =>
            {
                try
                {
                    if (e.IsFaulted || e.IsCanceled || e.Result.StatusCode != HttpStatusCode.OK)
                    {
                        tsk.TrySetResult(0);
                        return;
                    }
                    var b = GetResult(e.Result.Content);
                    var mesNum = b.GetMsgNum();
                    if (mesNum != msgNum && mesNum != 0)
                        tsk.TrySetResult(207L);
                    else
                        tsk.TrySetResult(b.R);
                }
                catch (Exception)
                {
                    tsk.TrySetResult(0);
                }
            }, TaskContinuationOptions.None);

            return tsk.Task;
        }

        /// <summary>
        /// Separates a faulted or cancelled request (Exception) from a non-OK status (NoSucces) and
        /// from a message number mismatch (PackageError).
        /// </summary>
        public Task<ErrorCodes> CallErrorCode(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var task = Call(cs, ses, 3);
            var tsk = new TaskCompletionSource<ErrorCodes>();
            task.ContinueWith((e) =>
            {
                try
                {
                    if (e.IsFaulted || e.IsCanceled)
                    {
                        tsk.TrySetResult(ErrorCodes.Exception);
                        return;
                    }
                    if (e.Result.StatusCode != HttpStatusCode.OK)
                    {
                        tsk.TrySetResult(ErrorCodes.NoSucces);
                        return;
                    }
                    var b = GetResult(e.Result.Content);
                    var mesNum = b.GetMsgNum();
                    if (mesNum != msgNum && mesNum != 0)
                        tsk.TrySetResult(ErrorCodes.PackageError);
                    else
                    {
                        // The code from R goes to the session's TestForNotLoggedin before the task
                        // completes; a null session skips this step.
                        ses?.TestForNotLoggedin((ErrorCodes)b.R);
                        tsk.TrySetResult((ErrorCodes)b.R);
                    }
                }
                catch (Exception)
                {
                    tsk.TrySetResult(ErrorCodes.Exception);
                }
            }, TaskContinuationOptions.None);

            return tsk.Task;
        }

        /// <summary>
        /// Returns the same task as CallErrorCode.
        /// </summary>
        public Task<ErrorCodes> CallErrorCodeAsync(Session ses, StreamingManagerReuse cs)
        {
            return CallErrorCode(ses, cs);
        }

        /// <summary>
        /// Returns the raw HTTP task, so the reply is neither read nor checked, and a non-OK status
        /// does not fault it.
        /// </summary>
        public Task CallVoid(Session ses, StreamingManagerReuse cs)
        {
            return Call(cs, ses, 4);
        }

        /// <summary>
        /// Blocks until the reply arrives. Unlike the asynchronous wrappers, exceptions from the
        /// request or from reading the reply reach the caller, and a non-OK status returns null.
        /// </summary>
        public byte[] CallSync(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var b = Call(cs, ses, 1).GetAwaiter().GetResult();
            if (b.StatusCode != HttpStatusCode.OK)
                return null;
            var respons = GetResult(b.Content);
            var mesNum = respons.GetMsgNum();
            if (mesNum != msgNum && mesNum != 0)
                return new byte[] { 207 };
            else
                return respons.P1;
        }

        public long CallSyncLong(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var b = Call(cs, ses, 2).GetAwaiter().GetResult();
            if (b.StatusCode != HttpStatusCode.OK)
                return 0;
            var respons = GetResult(b.Content);
            var mesNum = respons.GetMsgNum();
            if (mesNum != msgNum && mesNum != 0)
                return 207L;
            else
                return respons.R;
        }

        /// <summary>
        /// Here a non-OK status maps to Exception rather than NoSucces, and the session is not
        /// given the code.
        /// </summary>
        public ErrorCodes CallSyncErrorCode(Session ses, StreamingManagerReuse cs)
        {
            var msgNum = cs.MessageNumber;
            var b = Call(cs, ses, 3).GetAwaiter().GetResult();
            if (b.StatusCode != HttpStatusCode.OK)
                return ErrorCodes.Exception;
            var respons = GetResult(b.Content);
            var mesNum = respons.GetMsgNum();
            if (mesNum != msgNum && mesNum != 0)
                return ErrorCodes.PackageError;
            else
                return (ErrorCodes)respons.R;
        }
    }

    /// <summary>
    /// In requests, P1 and P2 carry the encrypted parts. In replies, P1 carries the payload, R a
    /// numeric or error-code result, and P2 the message number.
    /// </summary>
    public class CyriLorModel
    {
        public CyriLorModel()
        {
        }

        /// <summary>
        /// Stores the number in P2 as four little-endian bytes; for example, 0x01020304 becomes {4,
        /// 3, 2, 1}, which GetMsgNum turns back into the same value.
        /// </summary>
        public CyriLorModel(int mesNum)
        {
            P2 = new byte[] { (byte)mesNum, (byte)(mesNum >> 8), (byte)(mesNum >> 16), (byte)(mesNum >> 24) };
        }

        public long R { get; set; }
        public byte[] P1 { get; set; }
        public byte[] P2 { get; set; }

        /// <summary>
        /// A null P2 gives 0, which the callers accept as matching any message number; a non-null
        /// P2 must hold at least four bytes.
        /// </summary>
        public int GetMsgNum()
        {
            if (P2 == null)
                return 0;
            return P2[0] | (P2[1] << 8) | (P2[2] << 16) | (P2[3] << 24);
        }
    }
}
