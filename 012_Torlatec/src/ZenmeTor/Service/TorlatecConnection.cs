/*
 * Sets up the client connection to the remote service. Every public constructor chains into the
 * private one, which runs Startup, Session and IdObject initialization. For a non-empty host, it
 * then creates the API client with the RSA public key of the embedded certificate. The APITarget
 * value doubles as an index into servers, so the enum order and the array order must stay in step.
 */
using Torlatec.WindowsAPI;
using CyriLor;
using Torlatec.DataModel;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
namespace ZenmeTor.Service
{
    public class TorlatecConnection
    {
        internal readonly ICyriLor ServiceConnection, ServiceAPIConnection; // the WCF service inside Torlatec
        internal static TorlatecConnection GlobalConnection;
        private readonly TorlatecRemoteService RemoveService;
        public static bool UpdateCacheOnQuery;
        APITarget target;
        public APITarget Target { get { return target; } }
        public string Server { get { return servers[(int)target];  } }

        const string ServiceCertificate = "SERVICE_CERTIFICATE_BASE64";

        static string[] servers = new string[] { "staging.service.example", "staging.service.example", "live.service.example", "localhost:53413", "localhost:4040", "203.0.113.10", "10.216.126.2" };
        public TorlatecConnection(APITarget target, bool Xamarin, HttpProtocol Protocol)
            : this(servers[(int)target], Xamarin, (target == APITarget.Internal), Protocol)
        {
            // target is set only after the private constructor has run; UpdateCacheOnQuery is
            // static, so any connection built from a target turns it on for all.
            this.target = target;
            UpdateCacheOnQuery = true;
        }
        public TorlatecConnection(APITarget target, bool Xamarin)
            : this(target, Xamarin, HttpProtocol.http) { }
        public TorlatecConnection(APITarget target) : this(target, false, HttpProtocol.http) { }
        public TorlatecConnection(APITarget target, HttpProtocol Protocol) : this(target, false,Protocol) { }
        public TorlatecConnection(HttpProtocol Protocol) : this(APITarget.Live, false, Protocol) { }
        public TorlatecConnection() : this(APITarget.Live, false, HttpProtocol.http) { }
        public TorlatecConnection(ICyriLor ownService)
            : this(APITarget.Internal, false, HttpProtocol.http)
        {
            // The chained constructor already built an API client for the Internal host; this
            // assignment replaces it with the given service, and the instance becomes
            // GlobalConnection.
            this.ServiceConnection = ownService;
            GlobalConnection = this;
        }

        private TorlatecConnection(string IP, bool Xamarin, bool InternalCall, HttpProtocol prot)
        {
            Startup.OnLoad();
            Session.Init();
            IdObject.Init();
            // An empty host skips client creation and leaves ServiceConnection null.
            if (IP != String.Empty)
            {
                // URL and its mobile suffix are built but not passed on; the API connection uses
                // the /cyrilorapi/ path.
                var URL = String.Format("{0}://{1}/Services/MellezaWCFService.svc", prot.ToString(), IP);
                if (Xamarin)
                    URL += "//mobile";
                // The certificate is decoded on every construction, and only its RSA public key is
                // handed to the client.
                var certKey = new X509Certificate2(Convert.FromBase64String(ServiceCertificate));
                var rsaCrypto = certKey.GetRSAPublicKey();
                ServiceConnection = new CyriLorAPI(String.Format("{0}://{1}/cyrilorapi/", prot.ToString(), IP), rsaCrypto); // hardcoded the link to the WCF
            }
        }
    }

    class CompanyInfo
    {
        internal int CompanyId;
        internal long Rights;
        internal string Name;
    }

    public class TorlatecException : Exception
    {
        public TorlatecException(string message) : base(message) { }
        public TorlatecException(string message, Exception ex) : base(message, ex) { }
    }
}
