/*
 * Models the terminal's XML messages: the transaction request sent to it, and the reply,
 * confirmation and notification it sends back, plus slip text lines. Serializer writes any of
 * these as a bare element and reads incoming text by matching the root element name to the class
 * whose XmlRoot declares it, so a new message type only needs a class with an XmlRoot in this
 * assembly. Transaction kinds travel as integers, while the enum keeps several names for each
 * number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VerifoneApi.PointResources
{
    /// <summary>
    /// The kind of transaction a request asks for; the number is what goes on the wire. The other
    /// names are the Teya and Adyen clients' words for the same kinds.
    /// </summary>
    public enum TransactionType
    {
        Purchase = 0,
        Refund = 1,
        PurchaseWAddr = 2,
        /// <summary>
        /// Aliases share values, so equality cannot tell PAYMENT from Purchase, ToString may print
        /// any name sharing the value, and a switch can list only one name per number.
        /// </summary>
        PAYMENT = Purchase,
        REFUND = Refund,
        Unspecified = Purchase,
        SalesPayment = Purchase,
        /// <summary>
        /// Payment maps to PurchaseWAddr (2), not to Purchase (0) as PAYMENT and SalesPayment do.
        /// </summary>
        Payment = PurchaseWAddr,
        MoTo = PurchaseWAddr
    }

    [XmlRoot(ElementName = "transactionRequest")]
    public class TransactionRequest
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances when reading.
        /// </summary>
        public TransactionRequest()
        {
        }

        /// <summary>The amount is sent in whole units as given, e.g. 1500.75 as 1500.</summary>
        public TransactionRequest(string merchantID, string terminalNumber, TransactionType transactionType, string ecrCardTransactionReferenceNumber, double amount)
        {
            MerchantID = merchantID;
            TerminalNumber = terminalNumber;
            TransactionType = transactionType;
            EcrCardTransactionReferenceNumber = ecrCardTransactionReferenceNumber;
            // The cast truncates toward zero, so -2.9 becomes -2; a double beyond the range of
            // long gives an unspecified result in the default unchecked context.
            Amount = (long)amount;
        }

        /// <summary>
        /// Initializers run for both constructors and before reading fills the object, so elements
        /// absent from incoming XML keep these defaults.
        /// </summary>
        [XmlElement(ElementName = "protocolVersion")]
        public string ProtocolVersion { get; set; } = "2";
        [XmlElement(ElementName = "ocxVersion")]
        public string OcxVersion { get; set; } = "1.24.0.0";
        [XmlElement(ElementName = "merchantID")]
        public string MerchantID { get; set; }
        [XmlElement(ElementName = "terminalNumber")]
        public string TerminalNumber { get; set; }
        /// <summary>
        /// The enum itself stays out of the XML; TransactionTypeNumber writes it as an integer, so
        /// the element holds 2 rather than an enum name.
        /// </summary>
        [XmlIgnore]
        public TransactionType TransactionType { get; set; }
        [XmlElement(ElementName = "transactionType")]
        public int TransactionTypeNumber { get { return (int)TransactionType; } set { TransactionType = (TransactionType)value; } }
        [XmlElement(ElementName = "amount")]
        public long Amount { get; set; }
        [XmlElement(ElementName = "confirmWaitTimeout")]
        public int ConfirmWaitTimeout { get; set; } = 30;
        [XmlElement(ElementName = "ecrCardTransactionReferenceNumber")]
        public string EcrCardTransactionReferenceNumber { get; set; }
        [XmlElement(ElementName = "ecrApplicationName")]
        public string EcrApplicationName { get; set; } = "Torlatec/UVI";
        [XmlElement(ElementName = "ecrApplicationVersion")]
        public string EcrApplicationVersion { get; set; } = "89/1.0.0.0";
        /// <summary>
        /// Written as true or false; false unless the caller sets it.
        /// </summary>
        [XmlElement(ElementName = "sendCardInfo")]
        public bool SendCardInfo { get; set; }
    }

    /// <summary>The terminal's answer to a transaction request; the amount is in minor units.</summary>
    [XmlRoot(ElementName = "transactionReply")]
    public class TransactionReply
    {
        /// <summary>
        /// Codes are kept as strings, so leading zeros such as 00 survive.
        /// </summary>
        [XmlElement(ElementName = "responseCode")] public string ResponseCode { get; set; }
        [XmlElement(ElementName = "actionCode")] public string ActionCode { get; set; }
        [XmlElement(ElementName = "acquirerResponseCode")] public string AcquirerResponseCode { get; set; }
        /// <summary>
        /// For example 150075 here stands for 1500.75 in a currency with two decimals.
        /// </summary>
        [XmlElement(ElementName = "amount")] public int Amount { get; set; }
        [XmlElement(ElementName = "authorizationNumber")] public string AuthorizationNumber { get; set; }
        [XmlElement(ElementName = "currencyCode")] public string CurrencyCode { get; set; }
        [XmlElement(ElementName = "stan")] public string Stan { get; set; }
        [XmlElement(ElementName = "printStan")] public string PrintStan { get; set; }
        [XmlElement(ElementName = "issuerNumber")] public string IssuerNumber { get; set; }
        [XmlElement(ElementName = "cardAcceptorID")] public string CardAcceptorID { get; set; }
        [XmlElement(ElementName = "printCardAcceptorID")] public string PrintCardAcceptorID { get; set; }
        [XmlElement(ElementName = "batchNumber")] public string BatchNumber { get; set; }
        [XmlElement(ElementName = "printBatchNumber")] public string PrintBatchNumber { get; set; }
        [XmlElement(ElementName = "terminalNumber")] public string TerminalNumber { get; set; }
        [XmlElement(ElementName = "cardProductName")] public string CardProductName { get; set; }
        [XmlElement(ElementName = "acquirerName")] public string AcquirerName { get; set; }
        [XmlElement(ElementName = "printAcquirerName")] public string PrintAcquirerName { get; set; }
        [XmlElement(ElementName = "date")] public string Date { get; set; }
        [XmlElement(ElementName = "time")] public string Time { get; set; }
        [XmlElement(ElementName = "cardNumber")] public string CardNumber { get; set; }
        [XmlElement(ElementName = "cardNumberMasked")] public string CardNumberMasked { get; set; }
        [XmlElement(ElementName = "transactionTypeName")] public string TransactionTypeName { get; set; }
        [XmlElement(ElementName = "currencyAlpha")] public string CurrencyAlpha { get; set; }
        [XmlElement(ElementName = "cvm")] public string Cvm { get; set; }
        [XmlElement(ElementName = "storeTerminalNr")] public string StoreTerminalNr { get; set; }
        [XmlElement(ElementName = "softwareInfo")] public string SoftwareInfo { get; set; }
        [XmlElement(ElementName = "terminalID")] public string TerminalID { get; set; }
        [XmlElement(ElementName = "transactionInfo")] public string TransactionInfo { get; set; }
        [XmlElement(ElementName = "emvAppId")] public string EmvAppId { get; set; }
        [XmlElement(ElementName = "emvTransCert")] public string EmvTransCert { get; set; }
        [XmlElement(ElementName = "displayResponseText")] public string DisplayResponseText { get; set; }
        [XmlElement(ElementName = "cardType")] public string CardType { get; set; }
    }

    [XmlRoot(ElementName = "transactionConfirmation")]
    public class TransactionConfirmation
    {
        [XmlElement(ElementName = "merchantID")] public string MerchantID { get; set; }
        /// <summary>
        /// An int in minor units, like the reply's amount.
        /// </summary>
        [XmlElement(ElementName = "amount")] public int Amount { get; set; }
        [XmlElement(ElementName = "stan")] public string Stan { get; set; }
        [XmlElement(ElementName = "terminalNumber")] public string TerminalNumber { get; set; }
        [XmlElement(ElementName = "transactionCurrency")] public string TransactionCurrency { get; set; }
    }

    [XmlRoot(ElementName = "transactionNotification")]
    public class TransactionNotification
    {
        [XmlElement(ElementName = "message")] public string Message { get; set; }
        /// <summary>
        /// ToString appends Processing.Mode, leaving just a trailing space after the message when
        /// Processing is null.
        /// </summary>
        [XmlElement(ElementName = "processing")] public Processing Processing { get; set; }
        public override string ToString() => Message + " " + Processing?.Mode;
    }

    /// <summary>One line of a slip: its text, how it is printed, and whether it holds the contactless logo.</summary>
    [XmlRoot(ElementName = "text")]
    public class SlipsText
    {
        /// <summary>
        /// XmlText makes the string the element's content; the bool attributes are written as well,
        /// as high="false" wide="false" when unset.
        /// </summary>
        [XmlText] public string Text { get; set; }
        [XmlAttribute(AttributeName = "high")] public bool High { get; set; }
        [XmlAttribute(AttributeName = "wide")] public bool Wide { get; set; }
        [XmlElement(ElementName = "contactlessLogo")] public string ContactlessLogo { get; set; }
    }

    /// <summary>Turns the terminal's XML messages into objects and back; the root element names the type.</summary>
    public static class Serializer
    {
        /// <summary>
        /// Built once, when Serializer is first used, by scanning every type of this assembly for
        /// XmlRoot; if two types claim the same element name ToDictionary throws and the type
        /// initializer fails, making every Serializer call fail.
        /// </summary>
        private static readonly Dictionary<string, Type> Roots = typeof(Serializer).Assembly.GetTypes()
            .Select(t => (t, r: t.GetCustomAttribute<XmlRootAttribute>()))
            .Where(x => x.r != null)
            .ToDictionary(x => x.r.ElementName, x => x.t);

        /// <summary>The element alone: no XML declaration, no namespaces, no indentation.</summary>
        public static string XmlSerializeToString(object value)
        {
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding its
            // xsi and xsd declarations to the root.
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(value.GetType()).Serialize(w, value, ns);
            return sb.ToString();
        }

        /// <summary>Null for a root element no message type has.</summary>
        public static object XmlDeserializeFromString(string xml)
        {
            // Trim comes first, because whitespace before an XML declaration makes the reader
            // fail.
            using (var r = XmlReader.Create(new StringReader(xml.Trim())))
            {
                // MoveToContent skips the declaration, comments and whitespace to the root
                // element, whose LocalName, without any prefix, picks the type.
                r.MoveToContent();
                // For a transactionReply root this returns a TransactionReply typed as object,
                // which the caller must cast; an unknown root returns null without reading the
                // body.
                return Roots.TryGetValue(r.LocalName, out Type t) ? new XmlSerializer(t).Deserialize(r) : null;
            }
        }
    }
}
