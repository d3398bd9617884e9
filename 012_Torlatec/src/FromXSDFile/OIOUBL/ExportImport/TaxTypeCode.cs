/*
 * Holds a tax type code with its code list and agency, and writes it as a single TaxTypeCode
 * element carrying listID and listAgencyID attributes. Six shared instances cover three named
 * codes and three numeric ones, all on the same list and agency 320. The numeric code constants
 * are public, while the named ones are visible only inside the assembly.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class TaxTypeCode
    {
        private const string TAX_TYPE_CODE_LIST = "urn:oioubl:codelist:taxtypecode-1.1";
        private const string TAX_TYPE_CODE = "TaxTypeCode";
        internal const string STANDARD_RATED = "StandardRated";
        internal const string ZERO_RATED = "ZeroRated";
        internal const string REVERSECHARGE = "ReverseCharge";
        /// <summary>
        /// These three strings equal the IDs of the PeppolTax categories in TaxCategory, but those
        /// categories use the literals rather than these constants.
        /// </summary>
        public const string PEPPOLTAX1 = "3630";
        public const string PEPPOLTAX2 = "3631";
        public const string PEPPOLTAX3 = "3632";

        public static readonly TaxTypeCode StandardRated =
            new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", STANDARD_RATED);
        public static readonly TaxTypeCode ZeroRated = new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", ZERO_RATED);
        public static readonly TaxTypeCode ReverseCharge =
            new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", REVERSECHARGE);
        public static readonly TaxTypeCode PeppolTax1 =
            new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", PEPPOLTAX1);
        public static readonly TaxTypeCode PeppolTax2 =
            new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", PEPPOLTAX2);
        public static readonly TaxTypeCode PeppolTax3 =
            new TaxTypeCode(TAX_TYPE_CODE_LIST, "320", PEPPOLTAX3);

        private readonly string listId;
        private readonly string listAgencyId;
        private readonly string typeCode;

        public TaxTypeCode(string listId, string listAgencyId, string typeCode)
        {
            this.listId = listId;
            this.listAgencyId = listAgencyId;
            this.typeCode = typeCode;
        }

        /// <summary>
        /// Unlike the other Append methods, this adds one leaf element directly under parent, not a
        /// container. TaxScheme.Append calls it only for a scheme whose ID is not 63.
        /// </summary>
        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement taxTypeCode = baseDoc.AppendCbcElement(doc, parent, TAX_TYPE_CODE, this.typeCode);
            taxTypeCode.SetAttribute("listID", this.listId);
            taxTypeCode.SetAttribute("listAgencyID", this.listAgencyId);
        }
    }
}
