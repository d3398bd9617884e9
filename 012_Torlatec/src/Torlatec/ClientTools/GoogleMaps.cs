/*
 * Computes a driving distance between two free-text addresses. It builds a Distance Matrix request
 * URL, downloads the JSON reply as ASCII text, and passes that text to UtilFunctions.GetDistance
 * with the requested decimal count.
 */
using System;
using System.Net;
using System.Text;
using System.Net.Http;
using System.Text.RegularExpressions;
using Torlatec.ClientTools.Util;

namespace Torlatec.ClientTools
{
    public static class GoogleMaps
    {
        public static double GetDistance(string fromAddress, string toAddress, bool avoidFerries = true, int decimals = 1)
        {
            var apiKey = "YOUR_GOOGLE_MAPS_API_KEY";
            var urlDistanceMatrix = "https://maps.googleapis.com/maps/api/distancematrix/json?&origins=";

            // Ampersands are removed so an address cannot split into extra query parameters. Tabs
            // and line breaks become spaces before URL encoding.
            fromAddress = Regex.Replace(fromAddress, @"&", String.Empty);
            fromAddress = WebUtility.UrlEncode(Regex.Replace(fromAddress, @"\t|\n|\r| ", " "));

            toAddress = Regex.Replace(toAddress, @"&", String.Empty);
            toAddress = WebUtility.UrlEncode(Regex.Replace(toAddress, @"\t|\n|\r| ", " "));

            // An empty address skips the request and returns 0.
            if (fromAddress == String.Empty || toAddress == String.Empty)
                return 0;
            return UtilFunctions.GetDistance(FileGetContents($"{urlDistanceMatrix}{fromAddress}&destinations={toAddress}&mode=driving{(avoidFerries ? "&avoid=ferries" : string.Empty)}&key={apiKey}"), decimals);
        }

        static string FileGetContents(string fileName)
        {
            string content = string.Empty;
            try
            {
                WebClient client = new WebClient();
                var data = client.DownloadData(fileName);
                content = System.Text.Encoding.ASCII.GetString(data);
            }
            catch
            {
                // Any download failure returns null instead of throwing.
                return null;
            }
            return content;
        }
    }
}
