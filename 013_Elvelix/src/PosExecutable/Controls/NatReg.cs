/*
 * Wraps the generated SOAP client for a registry lookup and checks ten-digit keys locally with a
 * weighted checksum. The constructor builds the binding from ServiceAddress, SearchAsync sends a
 * key with the stored password, and Dispose closes or aborts the channel. ErLogleg checks the
 * first and last digits, then compares the ninth digit with the check value FaVartolu computes.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Elvelix.Services.NatReg;

namespace PosExecutable.Controls
{ 
    public class NatReg : IDisposable
    {
        /// <summary>
        /// The registry's service address; a run may point it elsewhere (http means no TLS).
        /// </summary>
        public static string ServiceAddress = "https://xml.ferli.is/tjodarsyn/service.asmx";

        private string _password { get; set; }
        private TjodarsynXMLSoapClient serviceClient { get; set;}

        /// <summary>
        /// Weights for the first eight digits in FaVartolu; the ninth digit is the check digit.
        /// </summary>
        private int[] margfeldi = { 3, 2, 7, 6, 5, 4, 3, 2 };
    

        public NatReg(String password)
        {
            _password = password;
            var endpointAddress = new EndpointAddress(ServiceAddress);
            // ServiceAddress is read only here, so changing it later affects only clients built
            // afterwards.
            var binding = new BasicHttpBinding(endpointAddress.Uri.Scheme == "https" ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            serviceClient = new TjodarsynXMLSoapClient(binding, endpointAddress);

        }

        public void Dispose()
        {
            if (serviceClient == null)
            {
                return;
            }
            try
            {
                // A faulted channel cannot be closed cleanly, so it is aborted; if Close throws,
                // the catch aborts instead.
                if (serviceClient.State == CommunicationState.Faulted)
                {
                    serviceClient.Abort();
                }
                else
                {
                    serviceClient.Close();
                }
            }
            catch (Exception)
            {
                serviceClient.Abort();
            }
        }

        public bool CanSearch()
        {
            // Only checks that a password is present; the service is not contacted.
            if (string.IsNullOrEmpty(_password))
            {
                return false;
            }
            return true;
        }
        public async Task<XML_Nafn_Grunn> SearchAsync(string debtorKey)
        {
            return await serviceClient.GetNafn_GrunnAsync(debtorKey, _password);
        }
        public bool KennitalaOkay(string debtorKey)
        {
            return ErLogleg(debtorKey);
        }

        private bool ErLogleg(string Kt)
        {
            if (!string.IsNullOrWhiteSpace(Kt) && Kt.Count() == 10)
            {
                var manudir = Kt.Substring(0, 1);
                var lokatala = Kt.Substring(9, 1);

                try
                {
                    // The first digit must be 0–7 and the last 0, 8 or 9; a non-digit makes
                    // int.Parse throw, and the catch returns false.
                    if (new[] { 0, 1, 2, 3, 4, 5, 6, 7 }.Contains(int.Parse(manudir)) && new[] { 0, 8, 9 }.Contains(int.Parse(lokatala)))
                    {
                        // FaVartolu returns -1 when no single digit fits, so no ninth digit can
                        // match.
                        if (int.Parse(Kt.Substring(8, 1)) == FaVartolu(Kt))
                        { return true; }
                        else
                        { return false; }
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        private int FaVartolu(string Kt)
        {
            try
            {
                int tala = 0;

                for (int i = 0; i < 8; i++)
                {
                    tala += (int.Parse(Kt.Substring(i, 1)) * margfeldi[i]);

                }

                // Example: digits 1,2,0,1,7,0,3,4 give 3+4+0+6+35+0+9+8=65; 65 % 11 is 10, so
                // vartala is 1. A remainder of 0 gives 11, which maps to 0.
                int vartala = 11 - tala % 11;
                if (vartala == 11)
                {
                    return 0;
                }
                else if (vartala == 10)
                {
                    return -1;
                }
                else
                {
                    return vartala;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }


    }
}
