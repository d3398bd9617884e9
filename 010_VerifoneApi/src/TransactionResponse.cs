/*
 * Data objects that carry a terminal payment's outcome back to callers. Status pairs a description
 * with a numeric code. TransactionResponse is seeded by VerifoneTerminal.pay with type and amount,
 * filled from the terminal reply by SavePaymentAsync on approval, and given the collected statuses
 * at the end of monitoring.
 */
using System;
using System.Collections.Generic;


namespace VerifoneApi
{
    /// <summary>
    /// VerifoneTerminal uses values 2 for busy, 3 for error and 5 for no amount, or the terminal's
    /// own response code.
    /// </summary>
    public class Status
    {
        public String statusDescription { get; set; }
        public int statusValue { get; set; }
    }

    public class TransactionResponse
    {
        public string transType { get; set; }

        public string uti { get; set; }

        private string _transCurrencyCode;

        /// <summary>
        /// The setter normalizes currency codes through Iso4217CurrencyCode. Input matching a
        /// member name in any letter case is stored as that member's exact name. A numeric string
        /// becomes the member name when the enum defines that value, otherwise the digits stay.
        /// Unparsable text, null included, is stored unchanged.
        /// </summary>
        public string transCurrencyCode
        {
            get
            {
                return _transCurrencyCode;
            }
            set
            {
                var parsed = Enum.TryParse(value, true, out Iso4217CurrencyCode tc);

                _transCurrencyCode = parsed? tc.ToString() : value;
            }
        }

        public string responseCode { get; set; }

        public string authorisationCode { get; set; }

        public string cardPan { get; set; }

        public string cardScheme { get; set; }

        public string emvAid { get; set; }

        public string emvTsi { get; set; }

        public string emvTvr { get; set; }

        public string softwareVersion { get; set; }

        public string stan { get; set; }

        public string cardPanSequenceNumber { get; set; }

        public string cardType { get; set; }

        public int receiptNumber { get; set; }

        public string merchantId { get; set; }

        public string terminalId { get; set; }

        public string merchantTokenId { get; set; }

        public string retrievalReferenceNumber { get; set; }

        public string paymentId { get; set; }

        public string shortPaymentId { get; set; }

        /// <summary>
        /// pay sets this to the truncated requested amount; SavePaymentAsync later overwrites it
        /// with the terminal's reply amount.
        /// </summary>
        public int amountTrans { get; set; }

        public bool cvmSigRequired { get; set; }

        public bool cvmPinVerified { get; set; }

        public bool transApproved { get; set; }

        public bool transCancelled { get; set; }

        public int amountGratuity { get; set; }

        public int amountCashback { get; set; }

        public string cardExpiryDate { get; set; }

        public string cardStartDate { get; set; }

        public string emvCardholderName { get; set; }

        public string emvCryptogram { get; set; }

        public string emvCryptogramType { get; set; }

        public String Statuses { get; set; }

        /// <summary>
        /// Receives VerifoneTerminal's status list when MonitorPaymentAsync finishes normally.
        /// </summary>
        public List<Status> statusesDeserialized { get; set; }

        public string mslip { get; set; }
    }
}
