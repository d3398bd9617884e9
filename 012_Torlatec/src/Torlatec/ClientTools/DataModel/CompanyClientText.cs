/*
 * Supplies display text for company fields and settings as static read-only properties, each built
 * on demand from localized phrases fetched by key through Localization.lookup. Nothing is cached,
 * so every read performs a fresh lookup and reflects whatever the lookup returns at that moment.
 * Most properties return one phrase directly. Others assemble a label by appending a literal
 * suffix, joining two phrases, or inserting one phrase into a template phrase with string.Format.
 * The class holds no state, and its properties can be read in any order.
 */
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Every member is static, so an instance of the class carries nothing; callers read the
    /// properties straight off the type.
    /// </summary>
    public class CompanyClientText
    {
        /// <summary>
        /// The lookup key usually matches the property name, but not always (Country reads
        /// NationalityKey, ContractId reads AgreementId). Renaming a property therefore leaves its
        /// text unchanged, while changing a key changes the label.
        /// </summary>
        public static string CompanyName { get { return Torlatec.ClientTools.Localization.lookup("CompanyName"); } }
        public static string Country { get { return Torlatec.ClientTools.Localization.lookup("NationalityKey"); } }
        public static string Currency { get { return Torlatec.ClientTools.Localization.lookup("Currency"); } }
        public static string GroupCurrency { get { return Torlatec.ClientTools.Localization.lookup("GroupCurrency"); } }
        /// <summary>
        /// Address1 to Address3 share one Address phrase and differ only in the appended literal
        /// digit; for a phrase Address the three labels read Address 1, Address 2 and Address 3.
        /// The digit and its leading space are not localized.
        /// </summary>
        public static string Address1 { get { return Torlatec.ClientTools.Localization.lookup("Address") + " 1"; } }
        public static string Address2 { get { return Torlatec.ClientTools.Localization.lookup("Address") + " 2"; } }
        public static string Address3 { get { return Torlatec.ClientTools.Localization.lookup("Address") + " 3"; } }
        /// <summary>
        /// EmailForOBJ is used as a composite format string, and the PhysicalVouchers phrase fills
        /// its {0} slot. If the template text had no {0}, the argument would simply be dropped; a
        /// slot such as {1} would make string.Format throw FormatException.
        /// </summary>
        public static string ScanEmail { get { return string.Format(Torlatec.ClientTools.Localization.lookup("EmailForOBJ"), Torlatec.ClientTools.Localization.lookup("PhysicalVouchers")); } }
        public static string CompanyRegNo { get { return Torlatec.ClientTools.Localization.lookup("CompanyRegNo"); } }
        public static string BankGiro { get { return Torlatec.ClientTools.Localization.lookup("BankGiro"); } }
        /// <summary>
        /// BankPart1 reads the Regnr key, not a key named after the property.
        /// </summary>
        public static string BankPart1 { get { return Torlatec.ClientTools.Localization.lookup("Regnr"); } }
        public static string BankAccount { get { return Torlatec.ClientTools.Localization.lookup("BankAccount"); } }
        public static string Phone { get { return Torlatec.ClientTools.Localization.lookup("PhoneNo"); } }
        public static string Created { get { return Torlatec.ClientTools.Localization.lookup("Created"); } }
        public static string CompanyId { get { return Torlatec.ClientTools.Localization.lookup("CompanyId"); } }
        public static string Deleted { get { return Torlatec.ClientTools.Localization.lookup("Deleted"); } }
        public static string ContractId { get { return Torlatec.ClientTools.Localization.lookup("AgreementId"); } }
        public static string DoInvoice { get { return Torlatec.ClientTools.Localization.lookup("DoInvoice"); } }
        public static string Deactivate { get { return Torlatec.ClientTools.Localization.lookup("Deactivate"); } }
        /// <summary>
        /// Deactivated joins two separate phrases with a literal dot, so Deactivate and Date give
        /// Deactivate.Date. It reuses the Deactivate key read by the property above.
        /// </summary>
        public static string Deactivated { get { return Torlatec.ClientTools.Localization.lookup("Deactivate") + "." + Torlatec.ClientTools.Localization.lookup("Date"); } }
        public static string LogTableChanges { get { return Torlatec.ClientTools.Localization.lookup("LogTableChanges"); } }
        public static string DebtorAccountLen { get { return Torlatec.ClientTools.Localization.lookup("DebtorAccountLen"); } }
        public static string OwnerId { get { return Torlatec.ClientTools.Localization.lookup("OwnerId"); } }
        /// <summary>
        /// PaymentCodeOption reads the PaymentCode key; the Option suffix exists only on the
        /// property.
        /// </summary>
        public static string PaymentCodeOption { get { return Torlatec.ClientTools.Localization.lookup("PaymentCode"); } }
        public static string LastInvoice { get { return Torlatec.ClientTools.Localization.lookup("LastInvoice"); } }
        public static string ResellerAccess { get { return Torlatec.ClientTools.Localization.lookup("ResellerAccess"); } }
        public static string CompanyType { get { return Torlatec.ClientTools.Localization.lookup("Type"); } }
        public static string ConvertedFrom { get { return Torlatec.ClientTools.Localization.lookup("ConvertedFrom"); } }
        /// <summary>
        /// The DUNS- prefix is a fixed literal placed before the localized Number phrase, so only
        /// the second half changes with the language.
        /// </summary>
        public static string Duns { get { return "DUNS-" + Torlatec.ClientTools.Localization.lookup("Number"); } }
        /// <summary>
        /// BankCompanyId shows the generic CustomerId phrase.
        /// </summary>
        public static string BankCompanyId { get { return Torlatec.ClientTools.Localization.lookup("CustomerId"); } }
        public static string SetQtyToOne { get { return Torlatec.ClientTools.Localization.lookup("SetQtyToOne"); } }
        public static string AllowMinusDebCre { get { return Torlatec.ClientTools.Localization.lookup("AllowMinusDebCre"); } }
        /// <summary>
        /// OrderLineEditDelivered and PurchaseLineEditDelivered share the EditOBJ template and
        /// differ only in the phrase inserted into {0}: Delivered here, Received on the next line.
        /// </summary>
        public static string OrderLineEditDelivered { get { return string.Format(Torlatec.ClientTools.Localization.lookup("EditOBJ"), Torlatec.ClientTools.Localization.lookup("Delivered")); } }
        public static string PurchaseLineEditDelivered { get { return string.Format(Torlatec.ClientTools.Localization.lookup("EditOBJ"), Torlatec.ClientTools.Localization.lookup("Received")); } }
        /// <summary>
        /// Built in two parts: the StockCounting phrase, then a literal colon and space, then the
        /// LoadOBJ template filled with the Variants phrase. The result is shaped like
        /// StockCounting: followed by the filled LoadOBJ text.
        /// </summary>
        public static string LoadVariantsInCounting { get { return Torlatec.ClientTools.Localization.lookup("StockCounting") + ": " + string.Format( Torlatec.ClientTools.Localization.lookup("LoadOBJ"), Torlatec.ClientTools.Localization.lookup("Variants")); } }
        /// <summary>
        /// The property name mentions invoice accounts, but the text comes from the
        /// AccountOnStockTrans key.
        /// </summary>
        public static string InvoiceAccountOnInvTrans { get { return Torlatec.ClientTools.Localization.lookup("AccountOnStockTrans"); } }
        public static string BackupFrom { get { return Torlatec.ClientTools.Localization.lookup("BackupFrom"); } }
        /// <summary>
        /// Fills the CheckObj template with the EAN phrase. The template key is spelled CheckObj
        /// here, unlike the OBJ spelling of the other template keys, so any renaming of keys has to
        /// keep each spelling exactly as used.
        /// </summary>
        public static string Checkean { get { return string.Format(Torlatec.ClientTools.Localization.lookup("CheckObj"), Torlatec.ClientTools.Localization.lookup("EAN")); } }
        public static string OnHandScreenInOrder { get { return Torlatec.ClientTools.Localization.lookup("OnHandScreenInOrder"); } }
        public static string AutoSettlement { get { return Torlatec.ClientTools.Localization.lookup("AutoSettlement"); } }
        public static string RestateCostPerLocation { get { return Torlatec.ClientTools.Localization.lookup("RestateCostPerLocation"); } }
        public static string RestateCostPerWarehouse { get { return Torlatec.ClientTools.Localization.lookup("RestateCostPerWarehouse"); } }
        public static string UpdateCostOnPurchase { get { return Torlatec.ClientTools.Localization.lookup("UpdateCostOnPurchase"); } }

        /// <summary>
        /// NumberOfDimensions shows the bare Dimensions phrase, with no number wording added.
        /// </summary>
        public static string NumberOfDimensions { get { return Torlatec.ClientTools.Localization.lookup("Dimensions"); } }

        public static string BankName { get { return Torlatec.ClientTools.Localization.lookup("BankName"); } }
        public static string Director { get { return Torlatec.ClientTools.Localization.lookup("Director"); } }
        public static string Chairman { get { return Torlatec.ClientTools.Localization.lookup("Chairman"); } }
        public static string VatNumber { get { return Torlatec.ClientTools.Localization.lookup("VATNumber"); } }
        public static string CreditorIdNumber { get { return Torlatec.ClientTools.Localization.lookup("CreditorIdNumber"); } }

        public static string Email { get { return Torlatec.ClientTools.Localization.lookup("Email"); } }
        public static string Fax { get { return Torlatec.ClientTools.Localization.lookup("Fax"); } }
        public static string Court { get { return Torlatec.ClientTools.Localization.lookup("Court"); } }

        public static string NegativStock { get { return Torlatec.ClientTools.Localization.lookup("NegativStock"); } }
        public static string BlockSendEmail { get { return Torlatec.ClientTools.Localization.lookup("BlockSendEmail"); } }

        public static string InvoiceUseQtyNow { get { return Torlatec.ClientTools.Localization.lookup("InvoiceUseQtyNow"); } }
        /// <summary>
        /// The creditor-side variant reads CreditorUseQtyNow, not a key ending in Cre.
        /// </summary>
        public static string InvoiceUseQtyNowCre { get { return Torlatec.ClientTools.Localization.lookup("CreditorUseQtyNow"); } }
        public static string InvoiceShowEmptyLines { get { return Torlatec.ClientTools.Localization.lookup("InvoiceShowEmptyLines"); } }
        public static string PacknoteShowEmptyLines { get { return Torlatec.ClientTools.Localization.lookup("PacknoteShowEmptyLines"); } }
        public static string UseActualCostPrice { get { return Torlatec.ClientTools.Localization.lookup("UseActualCostPrice"); } }
        public static string UseQtyInLedger { get { return Torlatec.ClientTools.Localization.lookup("UseQtyInLedger"); } }

        public static string UseVatOperation { get { return Torlatec.ClientTools.Localization.lookup("UseVatOperation"); } }
        /// <summary>
        /// UseUnrealizedVat reads UnrealizedVat, without the Use prefix.
        /// </summary>
        public static string UseUnrealizedVat { get { return Torlatec.ClientTools.Localization.lookup("UnrealizedVat"); } }

        public static string ClientId { get { return Torlatec.ClientTools.Localization.lookup("ClientId"); } }

        /// <summary>
        /// StartupUrl is a caption read from the StartPage key, not a URL.
        /// </summary>
        public static string StartupUrl { get { return Torlatec.ClientTools.Localization.lookup("StartPage"); } }

        /// <summary>
        /// Joins the Vat and Period phrases with one space rather than using a template, so the
        /// word order is fixed with Vat first in every language.
        /// </summary>
        public static string VatPeriod { get { return Torlatec.ClientTools.Localization.lookup("Vat") + " " + Torlatec.ClientTools.Localization.lookup("Period"); } }

        public static string SetupSizes { get { return Torlatec.ClientTools.Localization.lookup("SetupSizes"); } }
        public static string ApproveSalesOrders { get { return Torlatec.ClientTools.Localization.lookup("ApproveSalesOrders"); } }
        public static string ApprovePurchaseOrders { get { return Torlatec.ClientTools.Localization.lookup("ApprovePurchaseOrders"); } }
        public static string Accountant { get { return Torlatec.ClientTools.Localization.lookup("Accountant"); } }
        /// <summary>
        /// Accountant2 appends a literal space and 2 to the same Accountant phrase used above, in
        /// the same way as the address labels.
        /// </summary>
        public static string Accountant2 { get { return Torlatec.ClientTools.Localization.lookup("Accountant") + " 2"; } }

        public static string DimFromProject { get { return Torlatec.ClientTools.Localization.lookup("DimFromProject"); } }

        public static string OIOUBLSendOnServer { get { return Torlatec.ClientTools.Localization.lookup("OIOUBLSendOnServer"); } }
        public static string ApprovalReminders { get { return Torlatec.ClientTools.Localization.lookup("ApprovalReminders"); } }

        public static string UnivisorUpload { get { return Torlatec.ClientTools.Localization.lookup("UnivisorUpload"); } }

        public static string AllowDocumentGuid { get { return Torlatec.ClientTools.Localization.lookup("AllowDocumentGuid"); } }

        /// <summary>
        /// WebLink0 to WebLink2 each have their own key, unlike the numbered address and accountant
        /// labels, which share one phrase.
        /// </summary>
        public static string WebLink0 { get { return Torlatec.ClientTools.Localization.lookup("WebLink0"); } }
        public static string WebLink1 { get { return Torlatec.ClientTools.Localization.lookup("WebLink1"); } }
        public static string WebLink2 { get { return Torlatec.ClientTools.Localization.lookup("WebLink2"); } }

        public static string MobilePay { get { return Torlatec.ClientTools.Localization.lookup("MobilePay"); } }
        public static string ForwardEmail { get { return Torlatec.ClientTools.Localization.lookup("ForwardEmail"); } }
        public static string UpdateDeliveryDate { get { return Torlatec.ClientTools.Localization.lookup("UpdateDeliveryDate"); } }

        /// <summary>
        /// These project options all fill the UseOBJ template, each with a different invoice-type
        /// phrase in {0}; ProjPrintInvoice further down follows the same pattern.
        /// </summary>
        public static string ProjShowPctAcontoInvoice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("OnAccountInvoice")); } }
        public static string ProjZeroInvoice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("ZeroInvoice")); } }
        public static string ProjOrderInvoice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("OrderInvoice")); } }
        public static string ProjQuickInvoice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("QuickInvoice")); } }

        public static string CheckWarehouse { get { return Torlatec.ClientTools.Localization.lookup("CheckWarehouse"); } }

        public static string LastOpen { get { return Torlatec.ClientTools.Localization.lookup("LastOpen"); } }

        /// <summary>
        /// NJournal and NInbox read the plain Journal and Inbox keys; the N prefix is only on the
        /// property names.
        /// </summary>
        public static string NJournal { get { return Torlatec.ClientTools.Localization.lookup("Journal"); } }
        public static string NInbox { get { return Torlatec.ClientTools.Localization.lookup("Inbox"); } }
        public static string PostingDate { get { return Torlatec.ClientTools.Localization.lookup("PostingDate"); } }

        public static string LastBankTrans { get { return Torlatec.ClientTools.Localization.lookup("LastBankTrans"); } }

        public static string Peppol { get { return Torlatec.ClientTools.Localization.lookup("Peppol"); } }

        /// <summary>
        /// From here on, some properties call Localization without the namespace. C# resolves that
        /// name through the enclosing namespaces, which reaches Torlatec.ClientTools.Localization
        /// unless a closer type of that name exists. ProjectPlanning reads the
        /// ProjectBudgetSchedule key.
        /// </summary>
        public static string ProjectPlanning { get { return Localization.lookup("ProjectBudgetSchedule"); } }
        public static string OnlyPosting { get { return Localization.lookup("OnlyPosting"); } }

        /// <summary>
        /// Unlike the rest, this label goes through ToLowerConditional with a template key and an
        /// argument key instead of lookup and string.Format, so its casing comes from that method.
        /// </summary>
        public static string UpdatePurchasePrice { get { return Torlatec.ClientTools.Localization.ToLowerConditional("UpdateObj", "PurchasePrice"); } }
        public static string ServiceId { get { return Torlatec.ClientTools.Localization.lookup("ServiceId"); } }

        public static string PrimoPerDimension { get { return Localization.lookup("PrimoPerDimension"); } }

        /// <summary>
        /// Expression-bodied properties behave the same as the get blocks above: the lookup runs on
        /// each read.
        /// </summary>
        public static string MandatoryOnAccountItem => Localization.lookup("MandatoryOnAccountItem");
        public static string OIOUBLIncludes => Localization.lookup("OIOUBLIncludes");
        public static string Invoices => Localization.lookup("Invoices");
        public static string BrandGroup => Localization.lookup("BrandGroup");
        public static string CategoryGroup => Localization.lookup("CategoryGroup");
        public static string AlternativeItemGroups => Localization.lookup("AlternativeItemGroups");

        public static string ProjPrintInvoice { get { return string.Format(Torlatec.ClientTools.Localization.lookup("UseOBJ"), Torlatec.ClientTools.Localization.lookup("PrintInvoice")); } }
        /// <summary>
        /// BankStatus reads the AutoBanking key.
        /// </summary>
        public static string BankStatus { get { return Torlatec.ClientTools.Localization.lookup("AutoBanking"); } }
        /// <summary>
        /// Lowercasing, using the current culture, applies to the whole formatted CreateOBJ result,
        /// template words included, while the Automatic phrase in front keeps its case. For
        /// example, if CreateOBJ were Create {0}, filling it with Creditors and prefixing Automatic
        /// would give Automatic create creditors.
        /// </summary>
        public static string AutoSaveCreditors { get { return Torlatec.ClientTools.Localization.lookup("Automatic") + " " + string.Format(Torlatec.ClientTools.Localization.lookup("CreateOBJ"), Torlatec.ClientTools.Localization.lookup("Creditors")).ToLower(); } }
        /// <summary>
        /// Each property from here to the end returns a single phrase whose key matches the
        /// property name.
        /// </summary>
        public static string AutoDocumentScan { get { return Torlatec.ClientTools.Localization.lookup("AutoDocumentScan"); } }
        public static string DeactivateSendNemhandel { get { return Torlatec.ClientTools.Localization.lookup("DeactivateSendNemhandel"); } }
        public static string AllowPurchaseVatOnSales { get { return Torlatec.ClientTools.Localization.lookup("AllowPurchaseVatOnSales"); } }
        public static string ScanPaymentInfo { get { return Torlatec.ClientTools.Localization.lookup("ScanPaymentInfo"); } }
        public static string NemhandelUpdateBankDetails { get { return Torlatec.ClientTools.Localization.lookup("NemhandelUpdateBankDetails"); } }
        public static string ScanMatchBank { get { return Torlatec.ClientTools.Localization.lookup("ScanMatchBank"); } }
        public static string ProjectBudgetMonth { get { return Torlatec.ClientTools.Localization.lookup("ProjectBudgetMonth"); } }
        public static string SaveRowIdForReference { get { return Torlatec.ClientTools.Localization.lookup("SaveRowIdForReference"); } }
    }
}
