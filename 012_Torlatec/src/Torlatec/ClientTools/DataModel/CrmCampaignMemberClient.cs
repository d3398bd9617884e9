/*
 * Presents a campaign member row for display, filling its name, contact and address columns from
 * whichever related record is attached and falling back to the member's own stored values. The
 * related records are the contact, prospect or debtor/creditor account held in cont, pros and dc.
 * The caller sets these public fields before reading the properties; nothing in the class loads
 * them. The reporting properties Debtor, Creditor, ContactRef and ProspectRef reuse an attached
 * record when it matches and otherwise fetch one by the member's type and _DCRowId.
 */
using Torlatec.Common;
using ZenmeTor.System;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "EmailList", CanDelete = false, CanUpdate = false)]
    public class CrmCampaignMemberClient : CrmCampaignMember
    {
        /// <summary>
        /// Attached records; when non-null each overrides the member's own stored values in the
        /// display properties below, with a different priority order for each group of properties.
        /// </summary>
        public DCAccount dc;
        public CrmProspect pros;
        public Contact cont;

        /// <summary>
        /// Name, ContactEmail, ContactPerson and Phone use the first attached record in the order
        /// cont, pros, dc, then the member's own field; from a contact, ContactPerson repeats its
        /// name and Phone uses its mobile number.
        /// </summary>
        [NoSQL]
        [Display(Name="Name", ResourceType= typeof(ContactClientText))]
        public string Name { get { return cont == null ? (pros == null ? (dc == null ? _Name : dc._Name) : pros._Name) : cont._Name; } }

        [NoSQL]
        [Display(Name = "ContactEmail", ResourceType = typeof(DCAccountText)), DataType(DataType.EmailAddress)]
        public string ContactEmail { get { return cont == null ? (pros == null ? (dc == null ? _ContactEmail : dc._ContactEmail) : pros._ContactEmail) : cont._Email; } }

        [NoSQL]
        [Display(Name = "ContactPerson", ResourceType = typeof(DCAccountText))]
        public string ContactPerson { get { return cont == null ? (pros == null ? (dc == null ? _ContactPerson : dc._ContactPerson) : pros._ContactPerson) : cont._Name; } }

        [NoSQL]
        [Display(Name = "Phone", ResourceType = typeof(DCAccountText))]
        public string Phone { get { return cont == null ? (pros == null ? (dc == null ? _Phone : dc._Phone) : pros._Phone) : cont._Mobil; } }

        /// <summary>
        /// The address properties skip the contact and check dc first, then pros, then the member's
        /// own field, so a member with both dc and pros attached shows the account's address.
        /// </summary>
        [NoSQL]
        [Display(Name = "Address1", ResourceType = typeof(DCAccountText))]
        public string Address1 { get { return dc == null ? (pros == null ? _Address1 : pros._Address1) : dc._Address1; } }

        [NoSQL]
        [Display(Name = "Address2", ResourceType = typeof(DCAccountText))]
        public string Address2 { get { return dc == null ? (pros == null ? _Address2 : pros._Address2) : dc._Address2; } }

        [NoSQL]
        [Display(Name = "Address3", ResourceType = typeof(DCAccountText))]
        public string Address3 { get { return dc == null ? (pros == null ? _Address3 : pros._Address3) : dc._Address3; } }

        [NoSQL]
        [Display(Name = "City", ResourceType = typeof(DCAccountText))]
        public string City { get { return dc == null ? (pros == null ? _City : pros._City) : dc._City; } }

        [NoSQL]
        [Display(Name = "ZipCode", ResourceType = typeof(DCAccountText))]
        public string ZipCode { get { return dc == null ? (pros == null ? _ZipCode : pros._ZipCode) : dc._ZipCode; } }

        [NoSQL]
        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public Common.CountryCode Country { get { return dc == null ? (pros == null ? _Country : pros._Country) : dc._Country; } }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { 
            get { return UtilFunctions.CountryName(Country); }
            // The setter writes only the member's own _Country, passing the current Country to
            // UtilFunctions.SetCountry; while dc or pros is attached, the getter keeps showing
            // their country.
            set { _Country = UtilFunctions.SetCountry(value, Country); }
        }
        
        /// <summary>
        /// There is no stored fallback here: with neither dc nor pros attached this is null.
        /// </summary>
        [NoSQL]
        [Display(Name = "WWW")]
        public string Www { get { return dc != null ? dc._Www : (pros != null ? pros._Www : null); } }

        /// <summary>
        /// With a contact attached the account is null; with a prospect it is the prospect's RowId
        /// as text, e.g. RowId 42 gives "42"; with an account it is that account's number;
        /// otherwise it is the stored _Account.
        /// </summary>
        [Display(Name = "DAccount", ResourceType = typeof(GLTableText))]
        public string Account { get { return (cont == null ? (pros == null ? (dc == null ? _Account : dc._Account) : NumberConvert.ToString(pros.RowId)) : null); } }

        /// <summary>
        /// Turns the stored member type into its text through the DebtorCreditorProspectContact app
        /// enum.
        /// </summary>
        [AppEnum(EnumName ="DebtorCreditorProspectContact"), Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText)), Key]
        public string DCType { get { return AppEnums.DebtorCreditorProspectContact.ToString((int)_DCType); } }

        [JsonIgnore, Reporting]
        public DebtorClient Debtor
        {
            get
            {
                // The attached account is returned only when its __DCType() is 1, and the as cast
                // yields null if dc is not a DebtorClient instance; otherwise a debtor is fetched
                // by _DCRowId when the member type is Debtor.
                if (dc != null && dc.__DCType() == 1)
                    return dc as DebtorClient;
                if (_DCType == CrmCampaignMemberType.Debtor)
                    return ClientHelper.GetRefClient<DebtorClient>(this.CompanyId, typeof(Debtor), _DCRowId);
                return null;
            }
        }

        [JsonIgnore, Reporting]
        public CreditorClient Creditor
        {
            get
            {
                // Same pattern as Debtor, with type code 2 and the Creditor member type.
                if (dc != null && dc.__DCType() == 2)
                    return dc as CreditorClient;
                if (_DCType == CrmCampaignMemberType.Creditor)
                    return ClientHelper.GetRefClient<CreditorClient>(this.CompanyId, typeof(Creditor), _DCRowId);
                return null;
            }
        }

        [JsonIgnore, Reporting]
        public ContactClient ContactRef
        {
            get
            {
                // An attached contact is reused only if it is a ContactClient; otherwise one is
                // fetched by _DCRowId when the member type is Contact.
                var _accntCont = cont as ContactClient;
                if (_accntCont != null)
                    return _accntCont;
                if (_DCType == CrmCampaignMemberType.Contact)
                    return ClientHelper.GetRefClient<ContactClient>(this.CompanyId, typeof(Torlatec.DataModel.Contact), _DCRowId);
                return null;
            }
        }

        [JsonIgnore, Reporting]
        public CrmProspectClient ProspectRef
        {
            get
            {
                // Same pattern as ContactRef, for prospects and the Prospect member type.
                var _prosClient = pros as CrmProspectClient;
                if (_prosClient != null)
                    return _prosClient;
                if (_DCType == CrmCampaignMemberType.Prospect)
                    return ClientHelper.GetRefClient<CrmProspectClient>(this.CompanyId, typeof(Torlatec.DataModel.CrmProspect), _DCRowId);
                return null;
            }
        }

        [JsonIgnore, Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }
}
