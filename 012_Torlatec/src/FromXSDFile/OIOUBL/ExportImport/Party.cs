/*
 * Holds the identity, address, contact and tax registrations of one trading party for the document
 * writers, and replaces missing inputs with defaults. Both endpoint types default to
 * EndpointIdType.DK_CVR and a missing contact becomes an empty ContactPerson. The ID properties
 * return empty strings instead of null. The class itself writes no XML.
 */
using System;
using System.Collections.Generic;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class Party
    {
        private readonly EndpointIdType endpointIdType;
        private readonly EndpointIdType endpointPeppolType;

        private readonly String endpointId;
        private readonly String endpointPeppol;
        private readonly String companyLegalId;

        private readonly String name;
        private readonly String supplierAssignedAccountID;

        private readonly PostalAddress postalAddress;
        private readonly ContactPerson contactPerson;
        private readonly List<PartyTaxScheme> partyTaxSchemes;

        public string SupplierAssignedAccountID => supplierAssignedAccountID;

        /// <summary>
        /// Null gives an empty string; otherwise the raw ID is passed through
        /// endpointIdType.FormatId on every read.
        /// </summary>
        public string EndpointId {
            get {
                if (endpointId != null)
                    return this.endpointIdType.FormatId(endpointId);

                return string.Empty;
            }
        }

        /// <summary>
        /// Null gives an empty string; otherwise the value is formatted with endpointIdType, the
        /// same formatter EndpointId uses.
        /// </summary>
        public string EndpointPeppol
        {
            get
            {
                if (endpointPeppol != null)
                    return this.endpointIdType.FormatId(endpointPeppol);

                return string.Empty;
            }
        }


        /// <summary>
        /// Returns an empty string instead of null, so callers can test with string.IsNullOrEmpty.
        /// </summary>
        public string CompanyLegalId
        {
            get
            {
                if (companyLegalId != null)
                    return companyLegalId;

                return string.Empty;
            }
        }


        public EndpointIdType EndpointIdType { get { return endpointIdType; } }
        public EndpointIdType EndpointPeppolType { get { return endpointPeppolType; } }


        public string Name { get { return name; } }

        public PostalAddress PostalAddress { get { return postalAddress; } }

        public ContactPerson ContactPerson { get { return contactPerson; } }

        /// <summary>
        /// Returns the stored list itself, so entries callers add here are what later readers of
        /// the property see.
        /// </summary>
        public List<PartyTaxScheme> PartyTaxSchemes { get { return partyTaxSchemes; } }


        /**
         * endpointType is optional and defualts to DK:CVR
         * contactPerson is optional but should be provided
         */
        public Party(string endpointId, string name, PostalAddress postalAddress, EndpointIdType endpointIdType = null, ContactPerson contactPerson = null, string companyLegalId = null, EndpointIdType endpointPeppolType = null, string endpointPeppol = null) : this(endpointId, name, postalAddress, null, endpointIdType, contactPerson, companyLegalId, endpointPeppolType, endpointPeppol)
        {

        }

        public Party(string endpointId, string name, PostalAddress postalAddress, string supplierAssignedAccountID, EndpointIdType endpointIdType = null, ContactPerson contactPerson = null, string companyLegalId = null, EndpointIdType endpointPeppolType = null,string endpointPeppol = null)
        {
            this.endpointId = endpointId;
            this.name = name;
            this.postalAddress = postalAddress;
            this.endpointPeppol = endpointPeppol;
            this.supplierAssignedAccountID = supplierAssignedAccountID;
            
            // A missing type falls back to DK_CVR, so EndpointIdType is never null after
            // construction.
            if (endpointIdType == null)
                this.endpointIdType = EndpointIdType.DK_CVR;
            else
                this.endpointIdType = endpointIdType;

            // The Peppol type gets the same DK_CVR fallback independently.
            if (endpointPeppolType == null)
                this.endpointPeppolType = EndpointIdType.DK_CVR;
            else
                this.endpointPeppolType = endpointPeppolType;

            // A missing contact is replaced by a ContactPerson built from four empty strings, so
            // ContactPerson is never null.
            if (contactPerson == null)
                this.contactPerson = new ContactPerson("", "", "", "");
            else
                this.contactPerson = contactPerson;

            if (companyLegalId != null)
                this.companyLegalId = companyLegalId;

            // Every party starts with an empty tax-scheme list; 8 is only the initial capacity and
            // the list grows as entries are added.
            partyTaxSchemes = new List<PartyTaxScheme>(8);
        }
    }
}
