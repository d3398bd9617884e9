/*
 * Describes a tax scheme and writes it as a TaxScheme element with a scheme-tagged ID, a name and,
 * in some cases, a tax type code. The six predefined instances differ only in their TaxTypeCode:
 * all share the scheme list, agency 320, ID 63 and the name Moms. TaxCategory's predefined
 * instances reference these, and TaxCategory.Append nests this output inside its own element.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class TaxScheme
    {
        private const string TAX_SCHEME_ID = "urn:oioubl:id:taxschemeid-1.1";
        private const string TAX_SCHEME = "TaxScheme";

        public static readonly TaxScheme Moms =
            new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.StandardRated);
        public static readonly TaxScheme ZeroMoms = new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.ZeroRated);
        public static readonly TaxScheme ReverseCharge =
            new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.ReverseCharge);
        public static readonly TaxScheme PeppolTax1 =
            new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.PeppolTax1);
        public static readonly TaxScheme PeppolTax2 =
            new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.PeppolTax2);
        public static readonly TaxScheme PeppolTax3 =
            new TaxScheme(TAX_SCHEME_ID, "320", "63", "Moms", TaxTypeCode.PeppolTax3);

        /// <summary>
        /// The fields are protected, so a subclass that overrides the virtual Append can read them.
        /// </summary>
        protected readonly string schemeId;
        protected readonly string schemeAgencyId;
        protected readonly string id;
        protected readonly string name;
        protected readonly TaxTypeCode taxTypeCode;

        public TaxScheme(string schemeId, string schemeAgencyId, string id, string name, TaxTypeCode taxTypeCode)
        {
            this.schemeId = schemeId;
            this.schemeAgencyId = schemeAgencyId;
            this.id = id;
            this.name = name;
            this.taxTypeCode = taxTypeCode;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement taxScheme = baseDoc.AppendCacElement(doc, parent, TAX_SCHEME);
            XmlElement taxId = baseDoc.AppendCbcElement(doc, taxScheme, "ID", this.id);
            taxId.SetAttribute("schemeID", this.schemeId);
            taxId.SetAttribute("schemeAgencyID", this.schemeAgencyId);
            baseDoc.AppendCbcElement(doc, taxScheme, "Name", this.name);
            // The type code is written only when one is set and the ID is not 63. Every predefined
            // instance has ID 63, so their stored taxTypeCode is never written. Only a scheme
            // built with another ID emits it.
            if (this.taxTypeCode != null && this.id != "63")
            {
                this.taxTypeCode.Append(baseDoc, doc, taxScheme);
            }
        }
    }
}
