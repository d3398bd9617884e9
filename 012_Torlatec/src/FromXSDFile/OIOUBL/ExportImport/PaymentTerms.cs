/*
 * Writes the PaymentTerms element from stored values. Its ID and PaymentMeansID are fixed, and the
 * penalty surcharge is always zero. The amount carries the currency, a settlement period with the
 * cash discount date appears only when a discount percent is set, and a penalty period always
 * starts at the due date.
 */
using System;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class PaymentTerms
    {
        private const string PAYMENTTERMS = "PaymentTerms";
        private const string ID = "ID";
        private const string PAYMENTMEANSID = "PaymentMeansID";
        private const string NOTE = "Note";
        private const string SETTLEMENTDISCOUNTPERCENT = "SettlementDiscountPercent";
        private const string PENALTYSURCHARGEPERCENT = "PenaltySurchargePercent";
        private const string AMOUNT = "Amount";
        private const string SETTLEMENTPERIOD = "SettlementPeriod";
        private const string ENDDATE = "EndDate";
        private const string STARTDATE = "StartDate";
        private const string PENALTYPERIOD = "PenaltyPeriod";

        private readonly double payableAmount;
        private readonly string currencyCode;
        private readonly DateTime cashDiscDate;
        private readonly DateTime dueDate;
        private readonly double settlementDiscountPercent;
        private readonly string paymTerm;

        /// <summary>
        /// cashDiscDate is used only when settlementDiscountPercent is non-zero.
        /// </summary>
        public PaymentTerms(double payableAmount, string currencyCode, double settlementDiscountPercent, DateTime cashDiscDate,  string paymTerm, DateTime dueDate)
        {
            this.payableAmount = payableAmount;
            this.currencyCode = currencyCode;
            this.cashDiscDate = cashDiscDate;
            this.settlementDiscountPercent = settlementDiscountPercent;
            this.paymTerm = paymTerm;
            this.dueDate = dueDate;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement paymentTerms = baseDoc.AppendCacElement(doc, parent, PAYMENTTERMS);
            // Both IDs are fixed at "1", so PaymentMeansID matches a PaymentMeans only if that
            // element was written with ID "1".
            baseDoc.AppendCbcElement(doc, paymentTerms, ID, "1");
            baseDoc.AppendCbcElement(doc, paymentTerms, PAYMENTMEANSID, "1");
            // The term text is written as Note without an emptiness check.
            baseDoc.AppendCbcElement(doc, paymentTerms, NOTE, paymTerm);
            baseDoc.AppendCbcElement(doc, paymentTerms, SETTLEMENTDISCOUNTPERCENT, settlementDiscountPercent);
            // The penalty surcharge is always written as 0.00 regardless of input.
            baseDoc.AppendCbcElement(doc, paymentTerms, PENALTYSURCHARGEPERCENT, 0.00);
            
            baseDoc.AppendCbcElement(doc, paymentTerms, AMOUNT, payableAmount)
                .SetAttribute("currencyID", currencyCode);
            // A zero percent leaves SettlementPeriod out; any other value, including a negative
            // one, writes it with cashDiscDate as EndDate.
            if (settlementDiscountPercent != 0)
            {
                XmlElement settlementPeriod = baseDoc.AppendCacElement(doc, paymentTerms, SETTLEMENTPERIOD);
                baseDoc.AppendCbcElement(doc, settlementPeriod, ENDDATE, cashDiscDate);
            }
            // PenaltyPeriod is always written with the due date as StartDate. There is no MinValue
            // check here, unlike the due date in PaymentMeans.
            XmlElement penaltyPeriod = baseDoc.AppendCacElement(doc, paymentTerms, PENALTYPERIOD);
            baseDoc.AppendCbcElement(doc, penaltyPeriod, STARTDATE, dueDate);
        }
    }
}
