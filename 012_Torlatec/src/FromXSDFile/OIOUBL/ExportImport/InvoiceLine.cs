/*
 * Writes one line of an OIOUBL invoice or credit note into an XmlDocument. The constructor only
 * stores values. Append then builds the line element under a given parent through the BaseDocument
 * helpers, and the creditNote flag picks the element name and which reference and delivery data
 * are written. The child objects (quantity, allowance or charge, tax total, item, price) each
 * append themselves into the new line element, so the order of calls in Append is the element
 * order in the output. Append changes the shared BaseDocument.NumberDecimalDigits setting and
 * leaves it at 2.
 */
using System;
using System.Linq;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class InvoiceLine
    {
        private const string INVOICE_LINE = "InvoiceLine";
        private const string CREDITNOTE_LINE = "CreditNoteLine";
        private const string ACCOUNTING_COST = "AccountingCost";
        private const string DELIVERY = "Delivery";
        private const string DELIVERYLOCATION = "DeliveryLocation";
        private const string ACTUAL_DELIVERY_DATE = "ActualDeliveryDate";
        private const string DELIVERY_ADDRESS = "Address";
        private const string DELIVERY_SCHEME_ZZZ = "ZZZ";
        private const string PRICINGREFERENCE = "PricingReference";
        private const string ORDERLINEREFERENCE = "OrderLineReference";
        private const string BILLINGREFERENCE = "BillingReference";
        private const string INVOICEDOCUMENTREFERENCE = "InvoiceDocumentReference";
        private const string ALTERNATIVECONDITIONPRICE = "AlternativeConditionPrice";
        private const string PRICEAMOUNT = "PriceAmount";
        private const string BASEQUANTITY = "BaseQuantity";
        private const string PRICETYPECODE = "PriceTypeCode";
        private const string PRICETYPECODE_AAB = "AAB";
        private const string LINEID = "LineID";
        private const string ID = "ID";

        private readonly string id;
        private readonly InvoicedQuantity invoicedQuantity;
        /// <summary>
        /// Written as LineExtensionAmount. It is public and writable, so a change made before
        /// Append shows in the output.
        /// </summary>
        public double amount;
        private readonly double baseAmount;
        private readonly string currencyCode;
        private readonly string accountingCost;
        private readonly TaxTotal taxTotal;
        private readonly AllowanceCharge allowanceCharge;
        private readonly string note;
        private readonly Item item;
        private readonly Price price;
        private readonly PostalAddress deliveryAddress;
        private readonly bool creditNote;
        private readonly string deliveryId;

        /// <summary>
        /// Decimal places for LineExtensionAmount alone; Append puts the shared digit setting back
        /// to 2 right after writing that amount.
        /// </summary>
        public int numberOfDigits;
        /// <summary>
        /// DateTime.MinValue, the default for an unset DateTime, means no date and suppresses
        /// ActualDeliveryDate.
        /// </summary>
        private readonly DateTime actualDeliveryDate;
        /// <summary>
        /// With creditNote this becomes the ID of an InvoiceDocumentReference, otherwise an order
        /// LineID; null writes neither.
        /// </summary>
        private readonly string lineReference;

        /**
         * accountingCost is optional
         * allowanceCharge is optional
         * note is optional
         * deliveryId, actualDeliveryDate and deliveryAddress is optional (must supply all three or only deliverId)
         */
        public InvoiceLine(string id, InvoicedQuantity invoicedQuantity, double amount, double baseAmount, string currencyCode, AllowanceCharge allowanceCharge, TaxTotal taxTotal, Item item, Price price, string deliveryId, string lineReference, DateTime actualDeliveryDate, PostalAddress deliveryAddress, string note = null, string accountingCost = null, bool creditNote = false, int numberOfDigits = 2)
        {
            this.id = id;
            this.invoicedQuantity = invoicedQuantity;
            this.amount = amount;
            this.baseAmount = baseAmount;
            this.currencyCode = currencyCode;
            this.allowanceCharge = allowanceCharge;
            this.taxTotal = taxTotal;
            this.item = item;
            this.price = price;
            this.note = note;
            this.accountingCost = accountingCost;
            this.creditNote = creditNote;
            this.deliveryId = deliveryId;
            this.deliveryAddress = deliveryAddress;
            this.numberOfDigits = numberOfDigits;
            this.actualDeliveryDate = actualDeliveryDate;
            this.lineReference = lineReference;
        }

        /// <summary>
        /// Virtual so a subclass can change how the delivery address is written; the default hands
        /// the element name to PostalAddress.Append.
        /// </summary>
        protected virtual void AppendPostalAddress(BaseDocument baseDoc, XmlDocument doc, XmlElement parent, string addressName, PostalAddress address)
        {
            address.Append(baseDoc, doc, parent, addressName);
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            // The element name follows creditNote, so the same class serves both document types.
            XmlElement invoiceLine = baseDoc.AppendCacElement(doc, parent, creditNote ? CREDITNOTE_LINE : INVOICE_LINE);
            baseDoc.AppendCbcElement(doc, invoiceLine, ID, id);
            // Null, empty or whitespace-only notes are left out entirely rather than written as an
            // empty Note.
            if (!String.IsNullOrWhiteSpace(note)) baseDoc.AppendCbcElementSectioned(doc, invoiceLine, "Note", note);
            invoicedQuantity.Append(baseDoc, doc, invoiceLine);

            // The setting lives on the shared BaseDocument, so it is raised only around this one
            // amount. For example, numberOfDigits 4 gives LineExtensionAmount four decimals, and
            // the reset on the next statement keeps the amounts written afterwards at two.
            baseDoc.NumberDecimalDigits = numberOfDigits;
            baseDoc.AppendCbcElement(doc, invoiceLine, "LineExtensionAmount", amount)
                .SetAttribute("currencyID", currencyCode);
            baseDoc.NumberDecimalDigits = 2;

            if (!String.IsNullOrWhiteSpace(accountingCost)) baseDoc.AppendCbcElement(doc, invoiceLine, ACCOUNTING_COST, accountingCost);


            // A credit note points back to the billed invoice through
            // BillingReference/InvoiceDocumentReference/ID; an invoice points to an order line
            // through OrderLineReference/LineID.
            if (lineReference != null)
            {
                if (creditNote)
                {
                    XmlElement billingRefencese = baseDoc.AppendCacElement(doc, invoiceLine, BILLINGREFERENCE);
                    XmlElement invoiceDocumentReference = baseDoc.AppendCacElement(doc, billingRefencese, INVOICEDOCUMENTREFERENCE);
                    baseDoc.AppendCbcElement(doc, invoiceDocumentReference, ID, lineReference);
                }
                else
                {
                    XmlElement orderLineReference = baseDoc.AppendCacElement(doc, invoiceLine, ORDERLINEREFERENCE);
                    baseDoc.AppendCbcElement(doc, orderLineReference, LINEID, lineReference);
                }
            }

            // PricingReference is always written, whatever the other options. PriceAmount is the
            // absolute baseAmount, so a credit line with baseAmount -49.5 writes 49.5.
            // BaseQuantity is fixed at "1" and the price type at a fixed code.
            XmlElement pricingReference = baseDoc.AppendCacElement(doc, invoiceLine, PRICINGREFERENCE);
            XmlElement alternativeConditionPrice = baseDoc.AppendCacElement(doc, pricingReference, ALTERNATIVECONDITIONPRICE);

            baseDoc.AppendCbcElement(doc, alternativeConditionPrice, PRICEAMOUNT, Math.Abs(baseAmount))
                .SetAttribute("currencyID", currencyCode);
            baseDoc.AppendCbcElement(doc, alternativeConditionPrice, BASEQUANTITY, "1");
            baseDoc.AppendCbcElement(doc, alternativeConditionPrice, PRICETYPECODE, PRICETYPECODE_AAB);

            // For credit notes, Delivery depends on deliveryId. A null deliveryId writes no
            // Delivery at all, even when a date is set.
            if (creditNote)
            {
                if (deliveryId != null)
                {
                    XmlElement delivery = baseDoc.AppendCacElement(doc, invoiceLine, DELIVERY);

                    // The date is optional inside a credit note's Delivery and is skipped when it
                    // is MinValue.
                    if (actualDeliveryDate != DateTime.MinValue)
                        baseDoc.AppendCbcElement(doc, delivery, ACTUAL_DELIVERY_DATE, actualDeliveryDate);

                    XmlElement deliveryLocation = baseDoc.AppendCacElement(doc, delivery, DELIVERYLOCATION);
                    // The location ID always carries the fixed schemeID "ZZZ".
                    baseDoc.AppendCbcElement(doc, deliveryLocation, ID, deliveryId)
                        .SetAttribute("schemeID", DELIVERY_SCHEME_ZZZ);

                    // An address is written only when it has at least an AddressLine1 or a
                    // StreetName, so an address object with neither set is dropped.
                    if (deliveryAddress != null && (deliveryAddress.AddressLine1 != null || deliveryAddress.StreetName != null))
                    {
                        AppendPostalAddress(baseDoc, doc, deliveryLocation, DELIVERY_ADDRESS, deliveryAddress);
                    }
                }
            }
            else if (actualDeliveryDate != DateTime.MinValue)
            {
                // Invoices get a Delivery element only for a real date, and it holds just that
                // date; deliveryId and deliveryAddress are not written for invoices.
                XmlElement delivery = baseDoc.AppendCacElement(doc, invoiceLine, DELIVERY);
                baseDoc.AppendCbcElement(doc, delivery, ACTUAL_DELIVERY_DATE, actualDeliveryDate);
            }

            // The allowance or charge is optional and goes after Delivery when present.
            if (allowanceCharge != null)
                allowanceCharge.Append(baseDoc, doc, invoiceLine);

            // Tax total, item and price are required: they are called without a null check, so a
            // null one throws NullReferenceException at this point.
            taxTotal.Append(baseDoc, doc, invoiceLine);
            item.Append(baseDoc, doc, invoiceLine);
            price.Append(baseDoc, doc, invoiceLine);
        }
    }
}
