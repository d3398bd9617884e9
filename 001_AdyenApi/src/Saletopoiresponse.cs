namespace AdyenApi
{
    /// <summary>The terminal's answer (SaleToPOIResponse), the parts of it that are read.</summary>
    public class Saletopoiresponse
    {
        public Paymentresponse PaymentResponse { get; set; }
    }

    public class Paymentresponse
    {
        public Response Response { get; set; }
    }

    public class Response
    {
        /// <summary>"Success" or "Failure"; a failure names its ErrorCondition (Cancel, Aborted, Busy…).</summary>
        public string Result { get; set; }
        public string ErrorCondition { get; set; }
        /// <summary>Base64 of a JSON object whose "additionalData" is an Additionaldata.</summary>
        public string AdditionalResponse { get; set; }
    }

    /// <summary>The terminals a merchant has connected (/connectedTerminals).</summary>
    public class Connectedterminals
    {
        public string[] uniqueTerminalIds { get; set; }
    }
}
