/*
 * Writes the document-level LegalMonetaryTotal block. The constructor derives a payable rounding
 * amount from the other totals and keeps it only when it is small. Append writes the totals in a
 * fixed order, leaving out the allowance/charge total and the rounding amount when either is zero.
 * Every amount carries the same currencyID.
 */
using System;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class LegalMonetaryTotal
    {
        private const string LEGAL_MONETARY_TOTAL = "LegalMonetaryTotal";
        internal const string LINE_EXTENSION_AMOUNT = "LineExtensionAmount";
        private const string TAX_EXCLUSIVE_AMOUNT = "TaxExclusiveAmount";
        private const string TAX_INCLUSIVE_AMOUNT = "TaxInclusiveAmount";
        private const string PAYABLE_AMOUNT = "PayableAmount";
        private const string PAYABLE_ROUNDING_AMOUNT = "PayableRoundingAmount";
        private const string ALLOWANCETOTALAMOUNT = "AllowanceTotalAmount";
        private const string CHARGETOTALAMOUNT = "ChargeTotalAmount";

        private readonly double lineExtensionAmount;
        private readonly double taxExclusiveAmount;
        private readonly double taxInclusiveAmount;
        private readonly double payableAmount;
        private readonly double payableRoundingAmount;
        /// <summary>
        /// Signed value: a positive value is an allowance and is subtracted in the rounding check,
        /// a negative one is a charge.
        /// </summary>
        private readonly double chargeAllowanceTotalAmount;
        private readonly string currencyCode;


        public LegalMonetaryTotal(double lineExtensionAmount, double taxExclusiveAmount, double taxInclusiveAmount,
            double payableAmount, double chargeAllowanceTotalAmount, string currencyCode)
        
        {
            // Each term is rounded to two places before combining, and Math.Round rounds halves to
            // even by default. Example: payable 1250.00, line extension 1000.00, allowance/charge
            // 0 and taxExclusiveAmount argument 249.98 give 1250.00 - (1000.00 - 0 + 249.98) =
            // 0.02, which is kept. A difference of 0.50 exceeds 0.1 and becomes 0.
            double tmp = Math.Round(Math.Round(payableAmount, 2) - (Math.Round(lineExtensionAmount, 2) - Math.Round(chargeAllowanceTotalAmount, 2) +
                                                  Math.Round(taxExclusiveAmount, 2)), 2);
            // Ignore larger rounding errors
            tmp = Math.Abs(tmp) > 0.1 ? 0 : tmp;
            this.lineExtensionAmount = lineExtensionAmount;
            this.taxExclusiveAmount = taxExclusiveAmount;
            this.taxInclusiveAmount = taxInclusiveAmount;
            this.payableAmount = payableAmount;
            this.chargeAllowanceTotalAmount = chargeAllowanceTotalAmount;
            this.payableRoundingAmount = tmp;
            this.currencyCode = currencyCode;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement legalMonetaryTotal = baseDoc.AppendCacElement(doc, parent, LEGAL_MONETARY_TOTAL);

            baseDoc.AppendCbcElement(doc, legalMonetaryTotal, LINE_EXTENSION_AMOUNT, lineExtensionAmount)
                .SetAttribute("currencyID", currencyCode);
            baseDoc.AppendCbcElement(doc, legalMonetaryTotal, TAX_EXCLUSIVE_AMOUNT, taxExclusiveAmount)
                .SetAttribute("currencyID", currencyCode);

            baseDoc.AppendCbcElement(doc, legalMonetaryTotal, TAX_INCLUSIVE_AMOUNT, taxInclusiveAmount)
                .SetAttribute("currencyID", currencyCode);

            // Zero writes neither element; otherwise the sign picks the element and the magnitude
            // is written.
            if (chargeAllowanceTotalAmount != 0)
            {
                // A negative total is written as a charge, a positive one as an allowance.
                baseDoc.AppendCbcElement(doc, legalMonetaryTotal,
                    chargeAllowanceTotalAmount < 0 ? CHARGETOTALAMOUNT : ALLOWANCETOTALAMOUNT,
                    Math.Abs(chargeAllowanceTotalAmount))
                    .SetAttribute("currencyID", currencyCode);
            }

            // The rounding element appears only for a non-zero difference within the 0.1 limit
            // applied in the constructor.
            if (payableRoundingAmount != 0)
            {
                baseDoc.AppendCbcElement(doc, legalMonetaryTotal, PAYABLE_ROUNDING_AMOUNT, payableRoundingAmount)
                    .SetAttribute("currencyID", currencyCode);
            }

            // PayableAmount is written as passed to the constructor, not recalculated from the
            // other totals.
            baseDoc.AppendCbcElement(doc, legalMonetaryTotal, PAYABLE_AMOUNT, payableAmount)
                .SetAttribute("currencyID", currencyCode);
        }

    }
}
