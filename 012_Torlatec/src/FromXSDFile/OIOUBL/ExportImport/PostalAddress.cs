/*
 * Holds a postal address and writes it as an XML address element in one of two layouts, chosen by
 * the Unstructured flag. Callers fill the properties, then call Append with a BaseDocument whose
 * element helpers create each child. The unstructured layout writes an optional attention line and
 * up to three free address lines. The structured layout writes street, optional in-house mail and
 * attention, city, postal zone and a nested country code. Both layouts start with an
 * AddressFormatCode tagged with the same code list and agency 320.
 */
namespace FromXSDFile.OIOUBL.ExportImport
{
    using System.Xml;

    public class PostalAddress
    {
        /// <summary>
        /// Element names for free-text lines: each non-blank line becomes an AddressLine element
        /// that wraps a Line element.
        /// </summary>
        private const string ADDRESS_LINE = "AddressLine";
        private const string LINE = "Line";

        private string markAttention;
        private string inhouseMail;
        private string streetName;
        private string cityName;
        private string zipCode;
        private string countryId;

        private string addressLine1;
        private string addressLine2;
        private string addressLine3;

        /// <summary>
        /// Selects the layout Append writes. False, the default for a new instance, gives the
        /// structured layout, which writes street, city, zip and country whether or not they were
        /// set.
        /// </summary>
        private bool unstructured;

        public string InhouseMail
        {
            get { return this.inhouseMail; }
            set { this.inhouseMail = value; }
        }

        public string MarkAttention
        {
            get { return this.markAttention; }
            set { this.markAttention = value; }
        }

        public string StreetName
        {
            get { return this.streetName; }
            set { this.streetName = value; }
        }

        public string CityName
        {
            get { return this.cityName; }
            set { this.cityName = value; }
        }

        public string ZipCode
        {
            get { return this.zipCode; }
            set { this.zipCode = value; }
        }

        public string CountryId
        {
            get { return this.countryId; }
            set { this.countryId = value; }
        }

        public string AddressLine1
        {
            get { return this.addressLine1; }
            set { this.addressLine1 = value; }
        }

        public string AddressLine2
        {
            get { return this.addressLine2; }
            set { this.addressLine2 = value; }
        }

        public string AddressLine3
        {
            get { return this.addressLine3; }
            set { this.addressLine3 = value; }
        }

        public bool Unstructured
        {
            get { return this.unstructured; }
            set { this.unstructured = value; }
        }

        /// <summary>
        /// Skips null, empty and whitespace-only lines, so no empty AddressLine element is ever
        /// written. For example, AddressLine1 "Main St 1", AddressLine2 " " and AddressLine3 null
        /// produce a single AddressLine element.
        /// </summary>
        private void AppendLine(BaseDocument baseDoc, XmlDocument doc, XmlElement parent, string line)
        {
            if (!string.IsNullOrWhiteSpace(line))
            {
                XmlElement addressLine = baseDoc.AppendCacElement(doc, parent, ADDRESS_LINE);
                baseDoc.AppendCbcElement(doc, addressLine, LINE, line);
            }
        }

        /// <summary>
        /// addressName is the element name the caller picks, so the same instance can be written
        /// under different names. The new element is added under parent before either layout fills
        /// it.
        /// </summary>
        internal virtual void Append(BaseDocument baseDoc, XmlDocument doc, XmlElement parent, string addressName)
        {
            XmlElement address = baseDoc.AppendCacElement(doc, parent, addressName);
            if (this.unstructured)
            {
                XmlElement addressFormatCode = baseDoc.AppendCbcElement(doc, address, "AddressFormatCode", "Unstructured");
                addressFormatCode.SetAttribute("listAgencyID", "320");
                addressFormatCode.SetAttribute("listID", "urn:oioubl:codelist:addressformatcode-1.1");
                // Attention is checked with IsNullOrEmpty, so unlike the address lines a
                // whitespace-only value is still written.
                if (!string.IsNullOrEmpty(this.markAttention))
                {
                    baseDoc.AppendCbcElement(doc, address, "MarkAttention", this.markAttention);
                }

                this.AppendLine(baseDoc, doc, address, this.addressLine1);
                this.AppendLine(baseDoc, doc, address, this.addressLine2);
                this.AppendLine(baseDoc, doc, address, this.addressLine3);
            }
            else
            {
                XmlElement addressFormatCode = baseDoc.AppendCbcElement(doc, address, "AddressFormatCode", "StructuredLax");
                addressFormatCode.SetAttribute("listAgencyID", "320");
                addressFormatCode.SetAttribute("listID", "urn:oioubl:codelist:addressformatcode-1.1");
                // StreetName, CityName, PostalZone and the country code are written even when
                // null, while InhouseMail and MarkAttention appear only when non-empty.
                baseDoc.AppendCbcElement(doc, address, "StreetName", this.streetName);
                if (!string.IsNullOrEmpty(this.inhouseMail))
                {
                    baseDoc.AppendCbcElement(doc, address, "InhouseMail", this.inhouseMail);
                }

                if (!string.IsNullOrEmpty(this.markAttention))
                {
                    baseDoc.AppendCbcElement(doc, address, "MarkAttention", this.markAttention);
                }

                baseDoc.AppendCbcElement(doc, address, "CityName", this.cityName);
                baseDoc.AppendCbcElement(doc, address, "PostalZone", this.zipCode);
                // The country code sits inside a nested Country element rather than directly under
                // the address.
                XmlElement country = baseDoc.AppendCacElement(doc, address, "Country");
                baseDoc.AppendCbcElement(doc, country, "IdentificationCode", this.countryId);
            }
        }
    }
}
