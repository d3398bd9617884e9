/*
 * Holds a flat set of optional payment transaction details that Newtonsoft.Json fills from, or
 * writes to, a JSON object whose keys are fixed by each JsonProperty attribute. The class has no
 * methods, constructor or validation, so every property starts as null and stays null when its key
 * is absent from the payload. Every value is text except the one nullable DateTime, which leaves
 * callers to parse, compare or convert fields themselves.
 */
namespace AdyenApi
{
    using System;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// A plain data carrier with public setters on every property, so any caller can change a field
    /// after deserialization. Keeping the attribute names equal to the property names means
    /// renaming a property in code does not change the JSON key.
    /// </summary>
    public class Additionaldata
    {
        [JsonProperty("AID")]
        public string AID { get; set; }

        [JsonProperty("acquirerAccountCode")]
        public string acquirerAccountCode { get; set; }

        [JsonProperty("acquirerResponseCode")]
        public string acquirerResponseCode { get; set; }

        [JsonProperty("applicationLabel")]
        public string applicationLabel { get; set; }

        [JsonProperty("applicationPreferredName")]
        public string applicationPreferredName { get; set; }

        [JsonProperty("authCode")]
        public string authCode { get; set; }

        [JsonProperty("authorisationMid")]
        public string authorisationMid { get; set; }

        [JsonProperty("authorisedAmountCurrency")]
        public string authorisedAmountCurrency { get; set; }

        /// <summary>
        /// Amounts, like every field except iso8601TxDate, are kept as strings, so arithmetic or
        /// comparison needs a parse by the caller. A non-numeric string here is still accepted
        /// without error.
        /// </summary>
        [JsonProperty("authorisedAmountValue")]
        public string authorisedAmountValue { get; set; }

        [JsonProperty("avsResult")]
        public string avsResult { get; set; }

        [JsonProperty("backendGiftcardIndicator")]
        public string backendGiftcardIndicator { get; set; }

        [JsonProperty("cardBin")]
        public string cardBin { get; set; }

        [JsonProperty("cardHolderName")]
        public string cardHolderName { get; set; }

        [JsonProperty("cardHolderVerificationMethodResults")]
        public string cardHolderVerificationMethodResults { get; set; }

        [JsonProperty("cardIssueNumber")]
        public string cardIssueNumber { get; set; }

        [JsonProperty("cardIssuerCountryId")]
        public string cardIssuerCountryId { get; set; }

        [JsonProperty("cardScheme")]
        public string cardScheme { get; set; }

        [JsonProperty("cardSummary")]
        public string cardSummary { get; set; }

        [JsonProperty("cardType")]
        public string cardType { get; set; }

        [JsonProperty("cvcResult")]
        public string cvcResult { get; set; }

        /// <summary>
        /// No rule ties this field to expiryMonth and expiryYear; each is filled independently from
        /// its own key, so they can disagree or be partly missing.
        /// </summary>
        [JsonProperty("expiryDate")]
        public string expiryDate { get; set; }

        [JsonProperty("expiryMonth")]
        public string expiryMonth { get; set; }

        [JsonProperty("expiryYear")]
        public string expiryYear { get; set; }

        [JsonProperty("fundingSource")]
        public string fundingSource { get; set; }

        [JsonProperty("giftcardIndicator")]
        public string giftcardIndicator { get; set; }

        /// <summary>
        /// Flag-like fields such as this one are strings rather than bools, so callers must compare
        /// text instead of testing a boolean.
        /// </summary>
        [JsonProperty("isCardCommercial")]
        public string isCardCommercial { get; set; }

        /// <summary>
        /// This is the only non-string property. Being nullable, it is left as null when the key is
        /// absent. A present value that Newtonsoft.Json cannot read as a date makes deserialization
        /// of the whole object fail rather than only this field.
        /// </summary>
        [JsonProperty("iso8601TxDate")]
        public DateTime? iso8601TxDate { get; set; }

        [JsonProperty("issuerBin")]
        public string issuerBin { get; set; }

        [JsonProperty("issuerCountry")]
        public string issuerCountry { get; set; }

        [JsonProperty("merchantReference")]
        public string merchantReference { get; set; }

        [JsonProperty("mid")]
        public string mid { get; set; }

        [JsonProperty("offline")]
        public string offline { get; set; }

        [JsonProperty("paymentMethod")]
        public string paymentMethod { get; set; }

        [JsonProperty("paymentMethodVariant")]
        public string paymentMethodVariant { get; set; }

        [JsonProperty("posAmountCashbackValue")]
        public string posAmountCashbackValue { get; set; }

        [JsonProperty("posAmountGratuityValue")]
        public string posAmountGratuityValue { get; set; }

        [JsonProperty("posAuthAmountCurrency")]
        public string posAuthAmountCurrency { get; set; }

        [JsonProperty("posAuthAmountValue")]
        public string posAuthAmountValue { get; set; }

        [JsonProperty("posEntryMode")]
        public string posEntryMode { get; set; }

        [JsonProperty("posOriginalAmountValue")]
        public string posOriginalAmountValue { get; set; }

        /// <summary>
        /// The JSON key is matched exactly as this run-together name, so a payload that spells the
        /// key differently leaves this property null.
        /// </summary>
        [JsonProperty("posadditionalamountsoriginalAmountCurrency")]
        public string posadditionalamountsoriginalAmountCurrency { get; set; }

        [JsonProperty("posadditionalamountsoriginalAmountValue")]
        public string posadditionalamountsoriginalAmountValue { get; set; }

        [JsonProperty("pspReference")]
        public string pspReference { get; set; }

        [JsonProperty("shopperCountry")]
        public string shopperCountry { get; set; }

        [JsonProperty("startMonth")]
        public string startMonth { get; set; }

        [JsonProperty("startYear")]
        public string startYear { get; set; }

        [JsonProperty("tc")]
        public string tc { get; set; }

        [JsonProperty("tid")]
        public string tid { get; set; }

        [JsonProperty("transactionLanguage")]
        public string transactionLanguage { get; set; }

        [JsonProperty("transactionReferenceNumber")]
        public string transactionReferenceNumber { get; set; }

        [JsonProperty("transactionType")]
        public string transactionType { get; set; }

        /// <summary>
        /// The date and time here stay as raw strings, separate from iso8601TxDate, and nothing
        /// keeps the three fields consistent with each other.
        /// </summary>
        [JsonProperty("txdate")]
        public string txdate { get; set; }

        [JsonProperty("txtime")]
        public string txtime { get; set; }
    }
}
