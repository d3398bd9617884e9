/*
 * Writes a TaxSubtotal element with the taxable amount and the tax amount, both tagged with one
 * currency code, followed by an optional tax category.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class TaxSubTotal
    {
        private const string TAX_SUB_TOTAL = "TaxSubtotal";
        private const string TAXABLE_AMOUNT = "TaxableAmount";

        /// <summary>
        /// taxableAmount and taxCategory are public and mutable, so Append writes whatever they
        /// hold when it runs. taxAmount is fixed at construction.
        /// </summary>
        public double taxableAmount;
        private readonly double taxAmount;
        private readonly string currencyCode;
        public TaxCategory taxCategory;

        public TaxSubTotal(double taxableAmount, double taxAmount, string currencyCode, TaxCategory taxCategory)
        {
            this.taxableAmount = taxableAmount;
            this.taxAmount = taxAmount;
            this.currencyCode = currencyCode;
            this.taxCategory = taxCategory;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement taxTotalElement = baseDoc.AppendCacElement(doc, parent, TAX_SUB_TOTAL);
            // The taxable amount is written before the tax amount; the child elements appear in
            // the order of these calls.
            XmlElement taxableElement = baseDoc.AppendCbcElement(doc, taxTotalElement, TAXABLE_AMOUNT, this.taxableAmount);
            taxableElement.SetAttribute("currencyID", this.currencyCode);
            XmlElement taxAmount = baseDoc.AppendCbcElement(doc, taxTotalElement, "TaxAmount", this.taxAmount);
            taxAmount.SetAttribute("currencyID", this.currencyCode);
            // Without a category, the subtotal carries just the two amounts.
            if (this.taxCategory != null)
            {
                this.taxCategory.Append(baseDoc, doc, taxTotalElement);
            }
        }
    }
}
