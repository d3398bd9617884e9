/*
 * Writes a TaxTotal element holding the overall tax amount in one currency, followed by one
 * TaxSubtotal element per entry in SubTotals, in list order.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Collections.Generic;
    using System.Xml;

    public class TaxTotal
    {
        private const string TAX_TOTAL = "TaxTotal";
        internal const string TAX_AMOUNT = "TaxAmount";

        private readonly double taxAmount;
        private readonly string currencyCode;
        private readonly List<TaxSubTotal> subTotals;

        public TaxTotal(double taxAmount, string currencyCode)
        {
            this.taxAmount = taxAmount;
            this.currencyCode = currencyCode;
            // The list starts empty with capacity 4; callers add subtotals through SubTotals
            // before calling Append.
            this.subTotals = new List<TaxSubTotal>(4);
        }

        public List<TaxSubTotal> SubTotals
        {
            get { return this.subTotals; }
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement taxTotal = baseDoc.AppendCacElement(doc, parent, TAX_TOTAL);
            // The total is written as given. It is not computed from or checked against the
            // subtotals, so with an empty list only this amount appears.
            XmlElement taxAmount = baseDoc.AppendCbcElement(doc, taxTotal, TAX_AMOUNT, this.taxAmount);
            taxAmount.SetAttribute("currencyID", this.currencyCode);
            foreach (var subTotal in this.subTotals)
            {
                subTotal.Append(baseDoc, doc, taxTotal);
            }
        }
    }
}
