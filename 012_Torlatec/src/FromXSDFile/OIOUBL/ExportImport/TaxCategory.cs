/*
 * Describes a tax category and writes it as a TaxCategory element with an ID, a percent and, when
 * present, its tax scheme. Six shared predefined instances each pair a category ID and percent
 * with the matching TaxScheme instance. Moms is the only one with a nonzero rate, 25.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class TaxCategory
    {
        private const string TAX_CATEGORY = "TaxCategory";
        private const string TAX_CATEGORY_ID = "urn:oioubl:id:taxcategoryid-1.1";

        /// <summary>
        /// These instances are static and percent is a public mutable field, so changing percent on
        /// one of them changes it for every user of that instance.
        /// </summary>
        public static readonly TaxCategory Moms = new TaxCategory("StandardRated", 25, TaxScheme.Moms);
        public static readonly TaxCategory ZeroMoms = new TaxCategory("ZeroRated", 0, TaxScheme.ZeroMoms);
        public static readonly TaxCategory ReverseCharge = new TaxCategory("ReverseCharge", 0, TaxScheme.ReverseCharge);
        public static readonly TaxCategory PeppolTax1 = new TaxCategory("3630", 0, TaxScheme.PeppolTax1);
        public static readonly TaxCategory PeppolTax2 = new TaxCategory("3631", 0, TaxScheme.PeppolTax2);
        public static readonly TaxCategory PeppolTax3 = new TaxCategory("3632", 0, TaxScheme.PeppolTax3);

        public readonly string id;
        public double percent;
        private readonly TaxScheme taxScheme;

        public TaxCategory(string id, double percent, TaxScheme taxScheme)
        {
            this.id = id;
            this.percent = percent;
            this.taxScheme = taxScheme;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement taxCategory = baseDoc.AppendCacElement(doc, parent, TAX_CATEGORY);
            XmlElement taxId = baseDoc.AppendCbcElement(doc, taxCategory, "ID", this.id);
            // The category ID always carries the fixed tax category scheme and agency 320,
            // whatever ID the instance holds.
            taxId.SetAttribute("schemeID", TAX_CATEGORY_ID);
            taxId.SetAttribute("schemeAgencyID", "320");
            baseDoc.AppendCbcElement(doc, taxCategory, "Percent", this.percent);
            // With a null tax scheme, the category holds only ID and Percent.
            if (this.taxScheme != null)
            {
                this.taxScheme.Append(baseDoc, doc, taxCategory);
            }
        }
    }
}
