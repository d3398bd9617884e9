/*
 * Maps the terminal's XML messages onto classes that XmlSerializer reads and writes. Each XmlRoot
 * gives the element name a class stands for, XmlElement and XmlAttribute bind child elements and
 * attributes, and a List with XmlElement takes repeated elements with no wrapper around them.
 * ReceiptData holds a second message as text, and UnwrapCData turns that text back into an object.
 * PaymentTermUser is the odd one out: it adds typed accessors over PaymentTerm's indexed user
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torlatec.DataModel;

namespace VerifoneApi.PointResources
{

    /// <summary>
    /// Serializes as &lt;abortTransaction&gt;1&lt;/abortTransaction&gt;. XmlText puts One as the
    /// element's text content, and the default of 1 supplies the value.
    /// </summary>
    [XmlRoot(ElementName = "abortTransaction")]
    public class AbortTransaction
    {
        [XmlText]
        public int One { get; set; } = 1;
    }


    /// <summary>
    /// One entry inside an InputRequest's actions. Its type, id and text are read as raw strings
    /// and are not checked.
    /// </summary>
    [XmlRoot(ElementName = "action")]
    public class Action
    {
        [XmlElement(ElementName = "type")]
        public string Type { get; set; }

        [XmlElement(ElementName = "id")]
        public string Id { get; set; }

        [XmlElement(ElementName = "text")]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "actions")]
    public class Actions
    {
        /// <summary>
        /// Each &lt;action&gt; sits directly under &lt;actions&gt;, so one action gives a one-entry
        /// list.
        /// </summary>
        [XmlElement(ElementName = "action")]
        public List<Action> Action { get; set; }
    }

    /// <summary>
    /// Carries no data, so it serializes to an empty &lt;busy/&gt; element. OnMessageReceived reads
    /// the type of the received object to tell it apart.
    /// </summary>
    [XmlRoot(ElementName = "busy")]
    public class Busy
    {

    }


    /// <summary>
    /// Receipt lines for the cardholder. It arrives inside ReceiptData, and VerifoneTerminal keeps
    /// the last one received.
    /// </summary>
    [XmlRoot(ElementName = "cardholderSlip")]
    public class CardholderSlip
    {
        [XmlElement(ElementName = "text")]
        public List<SlipsText> Text { get; set; }
    }

    /// <summary>
    /// Amount is an int, so non-numeric &lt;amount&gt; content makes XmlSerializer throw while
    /// deserializing.
    /// </summary>
    [XmlRoot(ElementName = "confirmationReply")]
    public class ConfirmationReply
    {
        [XmlElement(ElementName = "stan")]
        public string Stan { get; set; }

        [XmlElement(ElementName = "amount")]
        public int Amount { get; set; }

        [XmlElement(ElementName = "transactionCurrency")]
        public string TransactionCurrency { get; set; }
    }

    /// <summary>
    /// Code and message are kept as strings. OnMessageReceived copies Message into the status
    /// description.
    /// </summary>
    [XmlRoot(ElementName = "error")]
    public class Error
    {
        [XmlElement(ElementName = "code")]
        public string Code { get; set; }

        [XmlElement(ElementName = "formattedCode")]
        public string FormattedCode { get; set; }

        [XmlElement(ElementName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// All flags are typed as strings, so attribute values are kept exactly as written and not
    /// parsed to booleans.
    /// </summary>
    [XmlRoot(ElementName = "inputCard")]
    public class InputCard
    {
        [XmlAttribute(AttributeName = "keyAllowed")]
        public string KeyAllowed { get; set; }

        [XmlAttribute(AttributeName = "msrAllowed")]
        public string MsrAllowed { get; set; }

        [XmlAttribute(AttributeName = "pedAllowed")]
        public string PedAllowed { get; set; }

        [XmlAttribute(AttributeName = "contactlessAllowed")]
        public string ContactlessAllowed { get; set; }

        [XmlAttribute(AttributeName = "mobPayAllowed")]
        public string MobPayAllowed { get; set; }

        [XmlAttribute(AttributeName = "isRetry")]
        public string IsRetry { get; set; }
    }

    /// <summary>
    /// VerifoneTerminal sends this back with Action "0" when it gets a useSecurityCode input
    /// request.
    /// </summary>
    [XmlRoot(ElementName = "inputReply")]
    public class InputReply
    {
        [XmlElement(ElementName = "merchantID")]
        public string MerchantID { get; set; }

        [XmlElement(ElementName = "terminalNumber")]
        public string TerminalNumber { get; set; }

        [XmlElement(ElementName = "action")]
        public string Action { get; set; }

        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// OnMessageReceived compares only RequestType; the remaining elements are carried but not read
    /// there.
    /// </summary>
    [XmlRoot(ElementName = "inputRequest")]
    public class InputRequest
    {
        [XmlElement(ElementName = "destination")]
        public string Destination { get; set; }

        [XmlElement(ElementName = "requestType")]
        public string RequestType { get; set; }

        [XmlElement(ElementName = "caption")]
        public string Caption { get; set; }

        [XmlElement(ElementName = "prompt")]
        public Prompt Prompt { get; set; }

        [XmlElement(ElementName = "dataType")]
        public string DataType { get; set; }

        [XmlElement(ElementName = "dataSubtype")]
        public string DataSubtype { get; set; }

        [XmlElement(ElementName = "actions")]
        public Actions Actions { get; set; }

        [XmlElement(ElementName = "custom")]
        public string Custom { get; set; }
    }

    /// <summary>
    /// Empty element type, like Busy; only its element name is serialized.
    /// </summary>
    [XmlRoot(ElementName = "keepAlive")]
    public class KeepAlive
    {

    }


    /// <summary>
    /// Same shape as CardholderSlip under a different root name: repeated &lt;text&gt; elements
    /// become SlipsText entries.
    /// </summary>
    [XmlRoot(ElementName = "merchantSlip")]
    public class MerchantSlip
    {
        [XmlElement(ElementName = "text")]
        public List<SlipsText> Text { get; set; }
    }

    /// <summary>
    /// Host is the only member, read from an attribute.
    /// </summary>
    [XmlRoot(ElementName = "online")]
    public class Online
    {
        [XmlAttribute(AttributeName = "host")]
        public string Host { get; set; }
    }

    [XmlRoot(ElementName = "operationReply")]
    public class OperationReply
    {
        [XmlElement(ElementName = "responseCode")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "hintLastParamDl")]
        public string HintLastParamDl { get; set; }

        [XmlElement(ElementName = "terminalVerified")]
        public string TerminalVerified { get; set; }
    }

    /// <summary>
    /// The ECR identification fields are filled by whoever builds the request. The two version
    /// strings have defaults.
    /// </summary>
    [XmlRoot(ElementName = "operationRequest")]
    public class OperationRequest
    {
        [XmlElement(ElementName = "merchantID")]
        public string MerchantID { get; set; }

        [XmlElement(ElementName = "terminalNumber")]
        public string TerminalNumber { get; set; }

        [XmlElement(ElementName = "operationType")]
        public string OperationType { get; set; }

        /// <summary>
        /// A value type with no ShouldSerialize member, so it is always written; zero appears as
        /// &lt;amount&gt;0&lt;/amount&gt;.
        /// </summary>
        [XmlElement(ElementName = "amount")]
        public int Amount { get; set; }

        [XmlElement(ElementName = "ecrCardTransactionReferenceNumber")]
        public string EcrCardTransactionReferenceNumber { get; set; }

        [XmlElement(ElementName = "ecrApplicationName")]
        public string EcrApplicationName { get; set; }

        [XmlElement(ElementName = "ecrApplicationVersion")]
        public string EcrApplicationVersion { get; set; }

        [XmlElement(ElementName = "sendCardInfo")]
        public string SendCardInfo { get; set; }

        /// <summary>
        /// Unless they are overwritten, these defaults go out with every request.
        /// </summary>
        [XmlElement(ElementName="protocolVersion")]
        public string ProtocolVersion { get; set; } = "2";

        [XmlElement(ElementName = "ocxVersion")]
        public string OcxVersion { get; set; } = "10.1.1.14";
    }

    [XmlRoot(ElementName = "options")]
    public class Options
    {
        /// <summary>
        /// XmlSerializer writes and reads this attribute as lowercase "true" or "false".
        /// </summary>
        [XmlAttribute(AttributeName = "mayAbort")]
        public bool MayAbort { get; set; }
    }

    /// <summary>
    /// Typed view over PaymentTerm's user fields. Slot 0 is read as a boolean and slot 1 as a
    /// string, so changing an index changes which stored field each property uses.
    /// </summary>
    public class PaymentTermUser : PaymentTerm
    {
        public bool Posi { get { return GetUserFieldBoolean(0); } set { SetUserFieldBoolean(0, value); } }
        public string IsCreditCard { get { return GetUserFieldString(1); } set { SetUserFieldString(1, value); } }
    }

    [XmlRoot(ElementName = "processing")]
    public class Processing
    {
        [XmlAttribute(AttributeName = "mode")]
        public string Mode { get; set; }
    }


    [XmlRoot(ElementName = "prompt")]
    public class Prompt
    {
        /// <summary>
        /// Each &lt;line&gt; element adds one string. If none arrive, the list may stay unset.
        /// </summary>
        [XmlElement(ElementName = "line")]
        public List<string> Lines { get; set; }
        /// <summary>
        /// Read-only, so XmlSerializer skips it. Lines "A" and "B" give "A\nB". A null Lines makes
        /// string.Join throw ArgumentNullException.
        /// </summary>
        public string LinesJoined { get { return string.Join("\n", Lines); } }
    }


    /// <summary>
    /// Wraps a nested message: the element's text, usually a CDATA section, is itself XML.
    /// </summary>
    [XmlRoot(ElementName = "receiptData")]
    public class ReceiptData
    {
        [XmlText]
        public string CDataSection { get; set; }
        /// <summary>
        /// Returns null for missing, empty or whitespace-only text. Otherwise it hands the text to
        /// Serializer.XmlDeserializeFromString and returns what that gives back; OnMessageReceived
        /// then checks for MerchantSlip or CardholderSlip.
        /// </summary>
        public object UnwrapCData()
        {
            if (string.IsNullOrWhiteSpace(CDataSection))
                return null;

            return Serializer.XmlDeserializeFromString(CDataSection);
        }
    }
}
