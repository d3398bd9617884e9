/*
 * Sends the same request shapes as the HTTP client above, but through a WCF service client whose
 * binding is built once and kept in a static field. TorlatecRemoteService builds that binding and
 * wraps itself in a MellezaRemote, which carries every call. MellezaRemote picks a service
 * operation by result kind and by shape: with no RSA object it sends the whole buffer encrypted
 * with the fixed enkey, and with one it sends X, W or Q shapes as size and compression dictate.
 * GetBuf, also used by the HTTP client, turns a stream into a byte array and releases the stream.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Torlatec.Common;
using ZenmeTor.Service;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;

namespace CyriLor
{
    /// <summary>
    /// WCF client that exposes an ICyriLor through srv; whether rsaCryptoService is null decides
    /// whether MellezaRemote uses the RSA shapes or the enkey shape.
    /// </summary>
    class TorlatecRemoteService : CyriLor.MellezaWCFServiceClient
    {
        /// <summary>
        /// Shared by all instances; once it is set, GetBinding returns it whatever flags are passed
        /// later.
        /// </summary>
        static Binding serviceBinding;
        internal readonly ICyriLor srv;
        internal readonly RSA rsaCryptoService;

        /// <summary>
        /// Builds either a custom binding with binary message encoding over HTTP or HTTPS, or a
        /// text-based BasicHttpBinding. Both use one-minute send and receive timeouts and a
        /// 209715200-byte (200 MiB) limit on buffers and received messages.
        /// </summary>
        static Binding GetBinding(bool BasicHttp, bool https)
        {
            if (serviceBinding != null)
                return serviceBinding;
            else if (!BasicHttp)
            {
                var customeBinding = new CustomBinding();
                customeBinding.ReceiveTimeout = customeBinding.SendTimeout = TimeSpan.FromMinutes(1);
                // for design time data we have to allow to download large document, typicaly 10-20 mb
                // worksheets 20-80 mb
                customeBinding.Elements.Add(new BinaryMessageEncodingBindingElement());
                HttpTransportBindingElement httpTransport;
                if (https == true)
                    httpTransport = new HttpsTransportBindingElement();
                else
                    httpTransport = new HttpTransportBindingElement();
                httpTransport.MaxBufferSize = 209715200;
                httpTransport.MaxReceivedMessageSize = 209715200L;
                customeBinding.Elements.Add(httpTransport);
                serviceBinding = customeBinding;
                return customeBinding;
            }
            else
            {
                // Using the Basic http method, data is keept in a xml format, and when sending large objects. Much more data will be used;

                var basicBinding = new BasicHttpBinding();
                basicBinding.ReceiveTimeout = basicBinding.SendTimeout = TimeSpan.FromMinutes(1);
                basicBinding.MaxBufferSize = 209715200;
                basicBinding.MaxReceivedMessageSize = 209715200L;
                serviceBinding = basicBinding;
                return basicBinding;
            }
        }

        /// <summary>
        /// The binding is resolved before the endpoint is created, so the flags of the first
        /// instance fix the binding for the whole process.
        /// </summary>
        internal TorlatecRemoteService(string URL, bool BasicHttp, bool InternalCall, bool https, RSA rsaCryptoService) :
            base(GetBinding(BasicHttp, https), new EndpointAddress(URL))
        {
            srv = new MellezaRemote(this);
            // The RSA object is kept only for non-internal calls over plain HTTP; internal calls
            // and HTTPS leave it null, which sends every request through the enkey shape.
            if (!InternalCall && !https)
                this.rsaCryptoService = rsaCryptoService;
        }
    }

    /// <summary>
    /// With RSA available, every method follows the same size rules: up to 160 bytes as one RSA
    /// block (X), larger payloads as a 120-byte RSA header plus a session-key-encrypted body (W),
    /// and above 2000 bytes, when compression saves more than 1000 bytes, a compressed body (Q).
    /// The digit in each operation name marks the result kind: 1 byte array, 2 long, 3 error code,
    /// 4 void, 5 the error code call without compression.
    /// </summary>
    class MellezaRemote : ICyriLor
    {
        readonly TorlatecRemoteService serv;
        /// <summary>
        /// Fixed key passed to Encryption.Encrypt in place of the session key whenever the service
        /// has no RSA object.
        /// </summary>
        const long enkey = 835495361911891756;
        const int MaxCryptSize = 160;                   // buffers greater than this are sent as an RSA encrypted header and an encrypted body
        const int RsaHeaderSize = 120;                  // bytes of the header that are encrypted with RSA
        const int CompressSize = 2000;                  // when buffer becomes greather than compressSize. Then it is compressed

        internal MellezaRemote(TorlatecRemoteService serv)
        {
            this.serv = serv;
        }

        /// <summary>
        /// Called only on paths where the service's RSA object is non-null.
        /// </summary>
        public byte[] Encrypt(byte[] buf)
        {
            return serv.rsaCryptoService.Encrypt(buf, RSAEncryptionPadding.OaepSHA1);
        }

        /// <summary>
        /// Returns the service task directly, so faults from the WCF call reach the caller
        /// unchanged.
        /// </summary>
        public Task<byte[]> Call(Session ses, StreamingManagerReuse cs)
        {
            if (serv.rsaCryptoService != null)
            {
                var orgLen = cs.position;
                if (orgLen > MaxCryptSize)
                {
                    bool Qmethod = false;
                    var buf1 = new byte[RsaHeaderSize];
                    if (orgLen > CompressSize && !cs.NoCompression)
                    {
                        var zip = Compression.Compress(cs, RsaHeaderSize);
                        // For example, 6000 bytes compressed to 4500 pass because 5500 < 6000;
                        // compressed to 5200 they fail, and the uncompressed W shape is used.
                        if ((zip.length + 1000) < orgLen) // guard
                        {
                            // The header is taken from the original buffer before that buffer is
                            // released, since GetBuf is then called on the compressed stream
                            // without a header.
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
                    Task<byte[]> ret;
                    if (Qmethod)
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, null), ses.DecryptionKey);
                        ret = serv.Q1Async(Encrypt(buf1), enbuf2);
                    }
                    else
                    {
                        // GetBuf splits the stream here: buf1 receives the first 120 bytes, and
                        // the returned array holds the rest.
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, buf1), ses.DecryptionKey);
                        ret = serv.W1Async(Encrypt(buf1), enbuf2);
                    }
                    ReuseBuffer.ReleaseConditionel(enbuf2);
                    return ret;
                }
                // Payloads of at most 160 bytes go out as a single RSA block, with no session key
                // involved.
                var buf = GetBuf(cs, null);
                return serv.X1Async(Encrypt(buf));
            }
            else
            {
                // The session is not read on this path, and the payload is never compressed.
                var buf = GetBuf(cs, null);
                var sendbuf = Encryption.Encrypt(buf, enkey);
                return serv.P1Async(sendbuf);
            }
        }

        /// <summary>
        /// Same shapes as Call, with operations ending in 2 and a long result.
        /// </summary>
        public Task<long> CallLong(Session ses, StreamingManagerReuse cs)
        {
            if (serv.rsaCryptoService != null)
            {
                var orgLen = cs.position;
                if (orgLen > MaxCryptSize)
                {
                    bool Qmethod = false;
                    var buf1 = new byte[RsaHeaderSize];
                    if (orgLen > CompressSize && !cs.NoCompression)
                    {
                        var zip = Compression.Compress(cs, RsaHeaderSize);
                        if ((zip.length + 1000) < orgLen) // guard
                        {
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
                    Task<long> ret;
                    if (Qmethod)
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, null), ses.DecryptionKey);
                        ret = serv.Q2Async(Encrypt(buf1), enbuf2);
                    }
                    else
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, buf1), ses.DecryptionKey);
                        ret = serv.W2Async(Encrypt(buf1), enbuf2);
                    }
                    ReuseBuffer.ReleaseConditionel(enbuf2);
                    return ret;
                }
                var buf = GetBuf(cs, null);
                return serv.X2Async(Encrypt(buf));
            }
            else
            {
                var buf = GetBuf(cs, null);
                var sendbuf = Encryption.Encrypt(buf, enkey);
                return serv.P2Async(sendbuf);
            }
        }

        /// <summary>
        /// Builds the request like the other methods with operation number 3, then attaches a
        /// continuation that hands the result code to the session.
        /// </summary>
        public Task<ErrorCodes> CallErrorCode(Session ses, StreamingManagerReuse cs)
        {
            Task<ErrorCodes> ret;
            if (serv.rsaCryptoService != null)
            {
                var orgLen = cs.position;
                if (orgLen > MaxCryptSize)
                {
                    bool Qmethod = false;
                    var buf1 = new byte[RsaHeaderSize];
                    if (orgLen > CompressSize && !cs.NoCompression)
                    {
                        var zip = Compression.Compress(cs, RsaHeaderSize);
                        if ((zip.length + 1000) < orgLen) // guard
                        {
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
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, null), ses.DecryptionKey);
                        ret = serv.Q3Async(Encrypt(buf1), enbuf2);
                    }
                    else
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, buf1), ses.DecryptionKey);
                        ret = serv.W3Async(Encrypt(buf1), enbuf2);
                    }
                    ReuseBuffer.ReleaseConditionel(enbuf2);
                }
                else
                {
                    var buf = GetBuf(cs, null);
                    ret = serv.X3Async(Encrypt(buf));
                }
            }
            else
            {
                var buf = GetBuf(cs, null);
                var sendbuf = Encryption.Encrypt(buf, enkey);
                ret = serv.P3Async(sendbuf);
            }
            // The returned task is the service task itself, not this continuation, so a caller can
            // see the result before TestForNotLoggedin has run.
            ret.ContinueWith((r) => ses?.TestForNotLoggedin(r.Result));
            return ret;
        }

        /// <summary>
        /// Unlike CallErrorCode, any payload above 160 bytes goes straight to the W shape without
        /// trying compression.
        /// </summary>
        public Task<ErrorCodes> CallErrorCodeAsync(Session ses, StreamingManagerReuse cs)
        {
            Task<ErrorCodes> ret;
            if (serv.rsaCryptoService != null)
            {
                if (cs.position > MaxCryptSize)
                {
                    var buf1 = new byte[RsaHeaderSize];
                    // buf1 gets the first 120 bytes and buf gets the rest.
                    var buf = GetBuf(cs, buf1);
                    ret = serv.W5Async(Encrypt(buf1), Encryption.Encrypt(buf, ses.DecryptionKey));
                }
                else
                {
                    var buf = GetBuf(cs, null);
                    ret = serv.X5Async(Encrypt(buf));
                }
            }
            else
            {
                var buf = GetBuf(cs, null);
                var sendbuf = Encryption.Encrypt(buf, enkey);
                ret = serv.P5Async(sendbuf);
            }
            ret.ContinueWith((r) => ses?.TestForNotLoggedin(r.Result));
            return ret;
        }

        /// <summary>
        /// Void result kind with operation number 4; the returned task only signals that the
        /// service call has completed.
        /// </summary>
        public Task CallVoid(Session ses, StreamingManagerReuse cs)
        {
            if (serv.rsaCryptoService != null)
            {
                var orgLen = cs.position;
                if (orgLen > MaxCryptSize)
                {
                    bool Qmethod = false;
                    var buf1 = new byte[RsaHeaderSize];
                    if (orgLen > CompressSize && !cs.NoCompression)
                    {
                        var zip = Compression.Compress(cs, RsaHeaderSize);
                        if ((zip.length + 1000) < orgLen) // guard
                        {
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
                    Task ret;
                    if (Qmethod)
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, null), ses.DecryptionKey);
                        ret = serv.Q4Async(Encrypt(buf1), enbuf2);
                    }
                    else
                    {
                        enbuf2 = Encryption.Encrypt(GetBuf(cs, buf1), ses.DecryptionKey);
                        ret = serv.W4Async(Encrypt(buf1), enbuf2);
                    }
                    ReuseBuffer.ReleaseConditionel(enbuf2);
                    return ret;
                }
                var buf = GetBuf(cs, null);
                return serv.X4Async(Encrypt(buf));
            }
            else
            {
                var buf = GetBuf(cs, null);
                var sendbuf = Encryption.Encrypt(buf, enkey);
                return serv.P4Async(sendbuf);
            }
        }

        /// <summary>
        /// This function will return the content of the StreamingManagerReuse and release the resources which is held by the StreamingManagerReuse
        /// As efficiently as possible.
        /// </summary>
        internal static byte[] GetBuf(StreamingManagerReuse cs, byte[] Header)
        {
            // The stream's length sets how many bytes are copied, while the callers' size tests
            // read its position.
            int length = cs.length;
            // Streams over 125829120 bytes (120 MiB) are released before the exception is thrown.
            if (length > 125829120)
            {
                cs.Release();
                throw new TorlatecException("Buffer greather than 120 MB");
            }
            // Rewinds so that both the header and the body are read from the first byte.
            cs.SetPosition(0);
            // With a header, the first Header.Length bytes go into it and the body shrinks by that
            // amount; for example, 1000 bytes with a 120-byte header leave an 880-byte body.
            if (Header != null)
            {
                cs.read(Header, 0, Header.Length);
                length -= Header.Length;
            }
            byte[] buf;
            // Below 85000 bytes an array of the exact size is allocated.
            if (length < 85000)
                buf = new byte[length];
            else
            {
                // Larger bodies come from ReuseBuffer, which may hand back a longer array; the
                // bytes past length are zeroed, and a null result falls back to a new array. The
                // returned array can therefore be longer than the data, with a zero tail.
                buf = ReuseBuffer.Get(length, 6);
                if (buf == null)
                    buf = new byte[length];
                else
                if (buf.Length > length)
                    Array.Clear(buf, length, buf.Length - length);
            }

            cs.read(buf, 0, length);
            // The stream is released here on the normal path, so callers must not use cs after
            // GetBuf returns.
            cs.Release();
            return buf;
        }
    }
}
