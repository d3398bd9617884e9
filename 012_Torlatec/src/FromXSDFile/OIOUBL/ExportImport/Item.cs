/*
 * Holds one product's identifiers and writes them as the Item element of an invoice or credit note
 * line. The constructor normalises its inputs: an empty description becomes "na" and an UNSPSC of
 * 0 becomes no code. Append then writes only the identifications that have values, in a fixed
 * order. That order is description and name, then buyer's, seller's and standard IDs, then the
 * classification, then one instance per serial number.
 */
using System.Collections.Generic;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class Item
    {
        private const string ITEM = "Item";
        private const string DESCRIPTION = "Description";
        private const string NAME = "Name";
        private const string BUYERSITEMIDENTIFICATION = "BuyersItemIdentification";
        private const string SELLERSITEMIDENTIFICATION = "SellersItemIdentification";
        private const string STANDARDITEMIDENTIFICATION = "StandardItemIdentification";
        private const string COMMODITYCLASSIFICATION = "CommodityClassification";
        private const string ITEMCLASSIFICATIONCODE = "ItemClassificationCode";
        private const string ITEMINSTANCE = "ItemInstance";
        private const string SERIALID = "SerialID";
        private const string GTIN = "GTIN";

        private const string ID = "ID";

        private readonly string itemId;
        private readonly string description;
        private readonly string itemEAN;
        private readonly string buyersItemId;

        private const string UNSPSC_VERSION = "19.05.01";
        private const string UNSPSC_CODE = "113";
        /// <summary>
        /// Classification code as text, or null when the constructor got 0, which skips
        /// CommodityClassification. For example, 12345678 is stored as "12345678".
        /// </summary>
        private readonly string UNSPSC;

        /// <summary>
        /// Null writes no ItemInstance, and neither does an empty list. Each entry, duplicates
        /// included, gets its own ItemInstance.
        /// </summary>
        private readonly List<string> serialNumberList;

        public Item(string itemId, string description, string itemEAN = null, string buyersItemId = null, int UNSPSC = 0, List<string> serialNumberList = null)
        {
            this.itemId = itemId;
            // Null or empty becomes "na", so Description and Name are never empty. Whitespace-only
            // text is kept as given.
            this.description = string.IsNullOrEmpty(description) ? "na" : description;
            this.itemEAN = itemEAN;
            this.buyersItemId = buyersItemId;
            this.UNSPSC = UNSPSC == 0 ? null : UNSPSC.ToString();
            this.serialNumberList = serialNumberList;
        }

        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent)
        {
            XmlElement item = baseDoc.AppendCacElement(doc, parent, ITEM);
            // The same text is written into both Description and Name.
            baseDoc.AppendCbcElement(doc, item, DESCRIPTION, description);
            baseDoc.AppendCbcElement(doc, item, NAME, description);

            if (buyersItemId != null)
            {
                XmlElement buyersItemIdentification = baseDoc.AppendCacElement(doc, item, BUYERSITEMIDENTIFICATION);
                baseDoc.AppendCbcElement(doc, buyersItemIdentification, ID, buyersItemId).
                    SetAttribute("schemeID", "n/a");
            }

            // The seller's identification is always written, with the same fixed schemeID "n/a"
            // used for the buyer's ID.
            XmlElement sellersItemIdentification = baseDoc.AppendCacElement(doc, item, SELLERSITEMIDENTIFICATION);
            baseDoc.AppendCbcElement(doc, sellersItemIdentification, ID, itemId).
                SetAttribute("schemeID", "n/a");

            // The EAN is written as a standard identification whose schemeID is GTIN, and only
            // when it was supplied.
            if (itemEAN != null)
            {
                XmlElement standardItemIdentification = baseDoc.AppendCacElement(doc, item, STANDARDITEMIDENTIFICATION);
                baseDoc.AppendCbcElement(doc, standardItemIdentification, ID, itemEAN).
                    SetAttribute("schemeID", GTIN);
            }

            if (UNSPSC != null)
            {
                XmlElement commodityClassification = baseDoc.AppendCacElement(doc, item, COMMODITYCLASSIFICATION);
                var itemClassificationCode = baseDoc.AppendCbcElement(doc, commodityClassification, ITEMCLASSIFICATIONCODE, UNSPSC);
                // All three list attributes are fixed constants; only the code value varies per
                // item.
                itemClassificationCode.SetAttribute("listAgencyID", UNSPSC_CODE);
                itemClassificationCode.SetAttribute("listID", "UNSPSC");
                itemClassificationCode.SetAttribute("listVersionID", UNSPSC_VERSION);
            }

            if (serialNumberList != null)
            {
                foreach (var serialNumber in serialNumberList)
                {
                    XmlElement itemInstance = baseDoc.AppendCacElement(doc, item, ITEMINSTANCE);
                    baseDoc.AppendCbcElement(doc, itemInstance, SERIALID, serialNumber);
                }
            }
        }
    }
}
