/*
 * Plain data holder for one transaction-history entry: type, integer amount, approval flag,
 * date-time text, card PAN, reference and receipt number.
 */
namespace VerifoneApi
{
    public class HistoryReportResponse
    {
        public TransType TransType { get; set; }
        public int totalAmountTrans { get; set; }
        public bool transApproved { get; set; }
        public string transDateTime { get; set; }
        public string cardPan { get; set; }
        public string retrievalReferenceNumber { get; set; }
        public int receiptNumber { get; set; }

    }
}
