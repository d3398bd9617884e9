/*
 * Writes a Price element holding a currency-tagged PriceAmount and an optional allowance charge,
 * using a digit count chosen per price.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class Price
    {
        private const string PRICE = "Price";
        private const string PRICE_AMOUNT = "PriceAmount";

        private readonly double price;
        private readonly string currencyCode;
        private readonly int numberOfDigits;
        private readonly AllowanceCharge allowanceCharge;

        public Price(double price, string currencyCode, int numberOfDigits, AllowanceCharge allowanceCharge)
        {
            this.price = price;
            this.currencyCode = currencyCode;
            this.numberOfDigits = numberOfDigits;
            this.allowanceCharge = allowanceCharge;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            // NumberDecimalDigits is state on the shared BaseDocument, so setting it first makes
            // the amount and any allowance charge below use this price's digit count. It is then
            // set back to 2, so later elements written through the same BaseDocument get two
            // decimals, whatever was in effect before.
            baseDoc.NumberDecimalDigits = this.numberOfDigits;
            XmlElement priceElement = baseDoc.AppendCacElement(doc, parent, PRICE);
            XmlElement priceAmount = baseDoc.AppendCbcElement(doc, priceElement, PRICE_AMOUNT, this.price);
            priceAmount.SetAttribute("currencyID", this.currencyCode);
            // A null allowance charge leaves the Price element with only its amount.
            if (this.allowanceCharge != null)
            {
                this.allowanceCharge.Append(baseDoc, doc, priceElement);
            }

            baseDoc.NumberDecimalDigits = 2;
        }
    }
}
