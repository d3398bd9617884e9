/*
 * Plain holder for a terminal serial number and authentication token string.
 */
namespace VerifoneApi
{
    public class PairResponse
    {
        public string serialNumber { get; set; }

        public string authToken { get; set; }
    }
}
