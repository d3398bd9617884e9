/*
 * Holds one tax registration of a party. It writes that registration as a PartyTaxScheme element
 * containing CompanyID, with schemeId in the schemeID attribute, followed by whatever its
 * TaxScheme appends.
 */
using System.Linq;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class PartyTaxScheme
    {
        private const string PARTY_TAX_SCHEME = "PartyTaxScheme";

        protected readonly string schemeId;
        protected readonly string companyId;
        protected readonly TaxScheme taxScheme;

        public PartyTaxScheme(string schemeId, string companyId, TaxScheme taxScheme)
        {
            this.schemeId = schemeId;
            this.companyId = companyId;
            this.taxScheme = taxScheme;
        }

        public TaxScheme TaxScheme {
            get { return taxScheme; }
        }

        public string SchemeId { get { return schemeId;  } }

        public string CompanyID { get { return companyId; } }
        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement partyTaxScheme = baseDoc.AppendCacElement(doc, parent, PARTY_TAX_SCHEME);
            baseDoc.AppendCbcElement(doc, partyTaxScheme, "CompanyID", companyId)
                .SetAttribute("schemeID", schemeId);
            // The TaxScheme appends inside this element. It is required, since it is called
            // without a null check.
            taxScheme.Append(baseDoc, doc, partyTaxScheme);
        }
    }
}
