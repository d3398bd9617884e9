/*
 * Represents the endpoint identifier schemes as a closed set of shared instances, each pairing a
 * scheme id with an endpoint scheme id. Callers pick an instance, read SchemeID for the scheme
 * attribute, and pass the raw identifier through FormatId. FormatId checks the endpoint scheme id:
 * five schemes get a two-letter country prefix, and every other scheme returns the identifier
 * unchanged.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    public class EndpointIdType
    {
        /// <summary>
        /// Of the scheme id strings, only the DK CVR and GLN ones are public constants; other
        /// scheme ids can be reached only through an instance's SchemeID.
        /// </summary>
        public const string SCHEMEID_DK_CVR = "DK:CVR";
        private const string ENDPOINT_SCHEMEID_DK_CVR = "DK:CVR";

        private const string SCHEMEID_IS_KT = "IS:KT";
        private const string ENDPOINT_SCHEMEID_IS_KT = "IS:KT";
        private const string SCHEMEID_DUNS = "DUNS";
        private const string ENDPOINT_SCHEMEID_DUNS = "DUNS";

        public const string SCHEMEID_GLN = "GLN";
        private const string ENDPOINT_SCHEMEID_GLN = "GLN";

        private const string SCHEMEID_ZZZ = "ZZZ";
        private const string ENDPOINT_SCHEMEID_ZZZ = "ZZZ";

        private const string SCHEMEID_SE_ORGNR = "SE:ORGNR";
        private const string ENDPOINT_SCHEMEID_SE_ORGNR = "SE:ORGNR";
        private const string SCHEMEID_NO_ORGNR = "NO:ORGNR";
        private const string ENDPOINT_SCHEMEID_NO_ORGNR = "NO:ORGNR";
        private const string SCHEMEID_FI_ORGNR = "FI:ORGNR";
        private const string ENDPOINT_SCHEMEID_FI_ORGNR = "FI:ORGNR";

        private const string SCHEMEID_LT_VAT = "LT:VAT";
        private const string ENDPOINT_SCHEMEID_LT_VAT = "LT:VAT";
        private const string SCHEMEID_NL_VAT = "NL:VAT";
        private const string ENDPOINT_SCHEMEID_NL_VAT = "NL:VAT";

        private const string PREFIX_DK = "DK";
        private const string PREFIX_SE = "SE";
        private const string PREFIX_NO = "NO";
        private const string PREFIX_FI = "FI";
        private const string PREFIX_NL = "NL";

        /// <summary>
        /// These ten instances are the only values of the type, since the constructor is private.
        /// </summary>
        public static readonly EndpointIdType DK_CVR = new EndpointIdType(ENDPOINT_SCHEMEID_DK_CVR, SCHEMEID_DK_CVR);


        public static readonly EndpointIdType DUNS = new EndpointIdType(ENDPOINT_SCHEMEID_DUNS, SCHEMEID_DUNS);


        public static readonly EndpointIdType GLN = new EndpointIdType(ENDPOINT_SCHEMEID_GLN, SCHEMEID_GLN);

        public static readonly EndpointIdType ZZZ = new EndpointIdType(ENDPOINT_SCHEMEID_ZZZ, SCHEMEID_ZZZ);

        public static readonly EndpointIdType IS_KT = new EndpointIdType(ENDPOINT_SCHEMEID_IS_KT, SCHEMEID_IS_KT);


        public static readonly EndpointIdType SE_ORGNR = new EndpointIdType(ENDPOINT_SCHEMEID_SE_ORGNR, SCHEMEID_SE_ORGNR);


        public static readonly EndpointIdType NO_ORGNR = new EndpointIdType(ENDPOINT_SCHEMEID_NO_ORGNR, SCHEMEID_NO_ORGNR);


        public static readonly EndpointIdType FI_ORGNR = new EndpointIdType(ENDPOINT_SCHEMEID_FI_ORGNR, SCHEMEID_FI_ORGNR);


        public static readonly EndpointIdType LI_VAT = new EndpointIdType(ENDPOINT_SCHEMEID_LT_VAT, SCHEMEID_LT_VAT);

        public static readonly EndpointIdType NL_VAT = new EndpointIdType(ENDPOINT_SCHEMEID_NL_VAT, SCHEMEID_NL_VAT);

        private readonly string schemeId;

        private readonly string endPointSchemeId;

        /// <summary>
        /// The endpoint scheme id is the first argument and drives FormatId, while the scheme id is
        /// exposed through SchemeID.
        /// </summary>
        private EndpointIdType(string endPointSchemeId, string schemeId) { this.endPointSchemeId = endPointSchemeId; this.schemeId = schemeId; }

        public string SchemeID
        { get { return schemeId; } }

        /// <summary>
        /// Adds the country prefix only when the identifier does not already start with it. For
        /// example, DK_CVR.FormatId("12345678") gives "DK12345678", and "DK12345678" is returned as
        /// is. A null identifier throws on the prefixing schemes but is returned as null for the
        /// others.
        /// </summary>
        public string FormatId(string endpointId)
        {
            string formattedEndpointId = endpointId;
            switch (endPointSchemeId)
            {
                case ENDPOINT_SCHEMEID_DK_CVR:
                    {
                        if (!endpointId.StartsWith(PREFIX_DK)) formattedEndpointId = PREFIX_DK + endpointId;
                        break;
                    }
                case ENDPOINT_SCHEMEID_SE_ORGNR:
                    {
                        if (!endpointId.StartsWith(PREFIX_SE)) formattedEndpointId = PREFIX_SE + endpointId;
                        break;
                    }
                case ENDPOINT_SCHEMEID_NO_ORGNR:
                    {
                        if (!endpointId.StartsWith(PREFIX_NO)) formattedEndpointId = PREFIX_NO + endpointId;
                        break;
                    }
                case ENDPOINT_SCHEMEID_FI_ORGNR:
                    {
                        if (!endpointId.StartsWith(PREFIX_FI)) formattedEndpointId = PREFIX_FI + endpointId;
                        break;
                    }
                case ENDPOINT_SCHEMEID_NL_VAT:
                    {
                        if (!endpointId.StartsWith(PREFIX_NL)) formattedEndpointId = PREFIX_NL + endpointId;
                        break;
                    }
                // DUNS, GLN, ZZZ, IS_KT and LI_VAT fall through here and keep the identifier
                // exactly as passed.
                default: break;
            }
            return formattedEndpointId;
        }
    }
}
