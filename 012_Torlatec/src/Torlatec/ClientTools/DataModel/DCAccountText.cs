using Newtonsoft.Json;
using Torlatec.Common.Utility;
using Torlatec.Common;
#if !SILVERLIGHT
using ZenmeTor.System;
using Torlatec.ClientTools.Util;
#endif

namespace Torlatec.ClientTools.DataModel
{
    public class DCAccountText
    {
        public static string Address1 { get { return Localization.lookup("Address") + " 1"; } }
        public static string Address2 { get { return Localization.lookup("Address") + " 2"; } }
        public static string Address3 { get { return Localization.lookup("Address") + " 3"; } }
        public static string Address { get { return Localization.lookup("Address"); } }
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string ZipCode { get { return Localization.lookup("ZipCode"); } }
        public static string City { get { return Localization.lookup("City"); } }
        public static string Country { get { return Localization.lookup("Country"); } }
        public static string Currency { get { return Localization.lookup("CurrencyCode"); } }
        public static string Phone { get { return Localization.lookup("PhoneNo"); } }
        public static string BlockedInJournal { get { return Localization.lookup("BlockedInJournal"); } }
        public static string VatZone { get { return Localization.lookup("VATZone"); } }
        public static string Closed { get { return Localization.lookup("Closed"); } }
        public static string PriceGroup { get { return Localization.lookup("SalesPrice"); } }
        public static string CurBalance { get { return Localization.lookup("CurBalance"); } }
        public static string Overdue { get { return Localization.lookup("Overdue"); } }
        public static string CurBalanceCur { get { return Localization.lookup("CurBalanceCur"); } }
        public static string OverdueCur { get { return Localization.lookup("OverdueCur"); } }
        public static string LineTotal { get { return Localization.lookup("LineTotal"); } }
        public static string CompanyRegNo { get { return Localization.lookup("CompanyRegNo"); } }
        public static string VatOperation { get { return Localization.lookup("VatOperation"); } }
        public static string PayType { get { return Localization.lookup("PayType"); } }
        public static string PaymentId { get { return Localization.lookup("PaymentId"); } }
        public static string InvoiceAccount { get { return Localization.lookup("InvoiceAccount"); } }
        public static string ContactPerson { get { return Localization.lookup("Contact"); } }
        public static string CreditMax { get { return Localization.lookup("CreditMax"); } }
        public static string MobilPhone { get { return Localization.lookup("MobilPhone"); } }
        public static string PricesInclVat { get { return Localization.lookup("InclVat"); } }
        public static string ItemNameGroup { get { return Localization.lookup("ItemNameGroup"); } }
        public static string PurchaseEmail { get { return string.Format(Localization.lookup("EmailForOBJ"), Localization.lookup("Vendor")); } }
        public static string InvoiceEmail { get { return string.Format(Localization.lookup("EmailForOBJ"), Localization.lookup("Invoice")); } }
        public static string ContactEmail { get { return string.Format(Localization.lookup("EmailForOBJ"), Localization.lookup("Contact")); } }
        public static string State { get { return Localization.lookup("State"); } }
        public static string UniqueId { get { return Localization.lookup("UniqueId"); } }
        public static string SeqNumber { get { return Localization.lookup("SeqNumber"); } }
        public static string Journal { get { return Localization.lookup("Journal"); } }
        public static string InvoiceCompanyId { get { return Localization.lookup("InvoiceCompany"); } }
        public static string LayoutGroup { get { return Localization.lookup("LayoutGroup"); } }
        public static string NextInvoice { get { return Localization.lookup("NextInvoice"); } }
        public static string InvoiceMessage { get { return Localization.lookup("EmailSetup"); } }
        public static string DebitorAccountIfBlank { get { return Localization.lookup("DebitorAccountIfBlank"); } }
        public static string Blocked { get { return Localization.lookup("Blocked"); } }
        public static string EAN { get { return Localization.lookup("GLNnumber"); } }
        public static string InvoiceInXML { get { return Localization.lookup("einvoice"); } }
        public static string Interests { get { return Localization.lookup("Interests"); } }
        public static string Products { get { return Localization.lookup("Products"); } }
        public static string CrmGroup { get { return Localization.lookup("CRMGroup"); } }
        public static string Code { get { return Localization.lookup("Code"); } }
        public static string Group { get { return Localization.lookup("Group"); } }
        public static string BankAccount { get { return Localization.lookup("BankAccount"); } }
        public static string BankAccountType { get { return Localization.lookup("AccountType"); } }
        public static string OurAccount { get { return Localization.lookup("OurAccount"); } }
        public static string LastInvoice { get { return Localization.lookup("LastInvoice"); } }
        public static string DirectDebitActive { get { return Localization.lookup("DirectDebitActive"); } }
        public static string Declaration { get { return Localization.lookup("Declaration"); } }
        public static string CustomerReference { get { return Localization.lookup("CustomerReference"); } }
        public static string VendorReference { get { return Localization.lookup("VendorReference"); } }
        public static string UserLangaugeId { get { return Localization.lookup("LanguageId"); } }
        public static string EmailDocuments { get { return Localization.lookup("EmailDocuments"); } }
        public static string BalanceMethod { get { return Localization.lookup("BalanceMethod"); } }
        public static string CountryName { get { return Localization.lookup("CountryName"); } }
        public static string DeliveryId { get { return Localization.lookup("DeliveryId"); } }
        public static string Debtor { get { return Localization.lookup("Debtor"); } }
        public static string RefInPayment { get { return Localization.lookup("RefInPayment"); } }
        public static string LineDiscountPct { get { return Localization.lookup("LineDiscountPct"); } }
        public static string NewAddress { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("Address")); } }
        public static string NewAddress2 { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("Address") + " 2"); } }
        public static string NewZipCode { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("ZipCode")); } }
        public static string NewCity { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("City")); } }
        public static string NewName { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("Name")); } }
        public static string NewIndustryCode { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("IndustryCode")); } }
        public static string AllowMergePayment { get { return Localization.lookup("AllowMergePayment"); } }
        public static string NewGLN { get { return Localization.lookup("NewGLN"); } }
        public static string EndPointRegisterName { get { return Localization.lookup("EndPointRegisterName"); } }
        public static string EndPointURL { get { return Localization.lookup("EndPointURL"); } }
        public static string IndustryCode { get { return Localization.lookup("IndustryCode"); } }
        public static string Status { get { return Localization.lookup("Status"); } }
        public static string CompanyAddress { get { return Localization.lookup("CompanyAddress"); } }
        public static string PackagingConsumer { get { return Localization.lookup("Consumer"); } }
        public static string CompanyState { get { return Localization.lookup("CompanyState"); } }
        public static string NewCompanyState { get { return string.Format(Localization.lookup("NewOBJ"), Localization.lookup("CompanyState")); } }
        public static string BankApprovement { get { return Localization.lookup("BankApprovement"); } }
        public static string MicroEnterprise { get { return Localization.lookup("MicroEnterprise"); } }
    }
}
