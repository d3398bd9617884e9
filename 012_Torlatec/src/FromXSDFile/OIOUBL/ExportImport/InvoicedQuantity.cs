/*
 * Writes one line quantity as InvoicedQuantity, or CreditedQuantity for credit notes, with a
 * unitCode attribute and a configurable number of decimals.
 */
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class InvoicedQuantity{
        private const string INVOICED_QUANTITY = "InvoicedQuantity";
        private const string CREDITED_QUANTITY = "CreditedQuantity";
        private const string UNIT_CODE = "unitCode";
        readonly string itemUnitUNCode;
        readonly double quantity;
        readonly bool creditNote;
        readonly int numberOfDigits;
        public InvoicedQuantity(string itemUnitUNCode, double quantity, bool creditNote, int numberOfDigits = 2)
        {
            this.itemUnitUNCode = itemUnitUNCode;
            this.quantity = quantity;
            this.creditNote = creditNote;
            this.numberOfDigits = numberOfDigits;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            // The decimal count is set on the shared document only around this one element, then
            // set back to 2 rather than to the previous value.
            baseDoc.NumberDecimalDigits = numberOfDigits;
            var elm = baseDoc.AppendCbcElement(doc, parent, creditNote ? CREDITED_QUANTITY : INVOICED_QUANTITY, quantity);
            elm.SetAttribute(UNIT_CODE, itemUnitUNCode);
            baseDoc.NumberDecimalDigits = 2;
        }
    }
}
