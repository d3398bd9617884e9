/*
 * Forwards a request made of a control name and an optional argument to one shared handler, and
 * holds a long list of public string names. When an instance of a derived class is built, it makes
 * itself the single static target. The static OpenTab then hands the name and argument to that
 * target's virtual AddTab, and the base AddTab raises the static OnAddDockTab event for its
 * subscribers. Until some instance has been built, OpenTab does nothing at all. GetControlNames
 * uses reflection to list the names of the public static fields declared here, so both the const
 * strings and the later static string fields appear in it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#nullable enable
namespace Torlatec.ClientTools
{
    /// <summary>
    /// The class plays two roles: a static front door (OpenTab, GetControlNames, the name list) and
    /// a base type for the handler that receives the calls. It is not abstract, but its only
    /// constructor is protected, so an instance comes into being only through a derived class or
    /// through code inside this class. The one piece of shared state is the static utab. Every
    /// OpenTab call, wherever it comes from, goes to whichever instance set utab most recently.
    /// </summary>
    public class TorlatecTabs
    {
        /// <summary>
        /// The default null for argument only helps a caller who invokes a delegate of this type
        /// directly and leaves that argument out. AddTab always passes both values. A subscriber
        /// therefore gets null only when the caller of OpenTab passed null, and it gets controlName
        /// exactly as given, with no check against the names in this class.
        /// </summary>
        public delegate void AddDockTab(string controlName, object? argument = null);
        /// <summary>
        /// The event is static, so a subscription is tied to no handler instance and lasts until it
        /// is removed. Each subscriber object stays reachable through this field until it
        /// unsubscribes. Handlers run in the order they were added. If one handler throws, the ones
        /// after it do not run, and the exception travels back through AddTab and OpenTab to the
        /// caller. The event fires only from the base AddTab, so an override that never calls
        /// base.AddTab leaves every subscriber silent.
        /// </summary>
        public static event AddDockTab? OnAddDockTab;

        /// <summary>
        /// Each construction overwrites utab without telling the instance it replaces, and that
        /// instance then stops getting OpenTab calls. Nothing in this class clears utab, so the
        /// current handler stays referenced for as long as the process holds the type. This base
        /// constructor runs before a derived constructor's body. An OpenTab call made during that
        /// gap therefore reaches an AddTab override on an object that is not yet fully initialized.
        /// </summary>
        protected TorlatecTabs() { utab = this; }
        /// <summary>
        /// The null-conditional call means a request made before any instance exists is simply
        /// dropped: no exception, no event, no queue to replay later. Unlike the delegate, this
        /// method gives argument no default, so callers must pass it, though null is allowed. With
        /// nullable annotations on, passing null for controlName only draws a compiler warning.
        /// Nothing at run time rejects it, and it is forwarded unchanged.
        /// </summary>
        public static void OpenTab(string controlName, object? argument) { utab?.AddTab(controlName, argument); }
        /// <summary>
        /// The base version only republishes the call as the OnAddDockTab event. A derived class
        /// can override it to handle the request itself, or to filter it and then call base.AddTab
        /// so that subscribers still hear about it. The ?.Invoke reads the event field once. If a
        /// handler is removed on another thread between the null check and the call, this still
        /// cannot cause a null reference.
        /// </summary>
        protected virtual void AddTab(string controlName, object? argument) { OnAddDockTab?.Invoke(controlName, argument); }
        /// <summary>
        /// GetFields with Static and Public returns both const fields and ordinary static fields,
        /// so the result covers the whole list, both the const entries and the static string
        /// entries. It leaves out the private utab, the event and the nested delegate type, none of
        /// which is a public field. It yields each field's name, not its value. For example, the
        /// field AttachmentViewerPage is reported as "AttachmentViewerPage" although it holds
        /// "DocumentViewerPage". GetFields promises no order, and the Select is deferred, so the
        /// projection runs again on each enumeration of the returned sequence.
        /// </summary>
        public static IEnumerable<string> GetControlNames() => from f in typeof(TorlatecTabs).GetFields(BindingFlags.Static | BindingFlags.Public) select f.Name;

        /// <summary>
        /// This value is the five-letter text "Empty", not string.Empty. Tests such as
        /// string.IsNullOrEmpty or a comparison with "" do not match it.
        /// </summary>
        public const string Empty = "Empty";
        public const string GLAccountsPage = "GLAccountsPage";
        /// <summary>
        /// Names here follow no single rule that derives one from another. Adding "2" to
        /// GLAccountsPage would give "GLAccountsPage2", which is not a value in this list, while
        /// the value just below is "GLAccountPage2". Code that needs one of these strings has to
        /// take it from its own constant instead of building it.
        /// </summary>
        public const string GLAccountPage2 = "GLAccountPage2";
        public const string GLAllocationAccounts = "GLAllocationAccounts";
        /// <summary>
        /// The stems differ here as well: this value drops the "GL" prefix that
        /// GLAllocationAccounts carries. Every entry is an independent literal, and nothing in this
        /// class relates one to another.
        /// </summary>
        public const string AllocationAccountPage2 = "AllocationAccountPage2";
        public const string GLTransLogPage = "GLTransLogPage";
        /// <summary>
        /// Underscore-style values such as "GL_Dimensions" sit beside unbroken ones such as
        /// "GLTransLogPage". Matching is exact, so a key written with or without the underscore is
        /// a different string.
        /// </summary>
        public const string GL_Dimensions = "GL_Dimensions";
        public const string GL_SetupDimension = "GL_SetupDimension";
        public const string GL_Vat = "GL_Vat";
        /// <summary>
        /// This value has no underscore, although GL_Vat above has one. Joining "GL_Vat" with
        /// "Page2" would produce "GL_VatPage2", which appears nowhere in this list.
        /// </summary>
        public const string GLVatPage2 = "GLVatPage2";
        public const string GL_PaymentTerms = "GL_PaymentTerms";
        public const string GL_Journal_General = "GL_Journal_General";
        public const string GL_Journal_Expenses = "GL_Journal_Expenses";
        public const string GL_Journal_Payments = "GL_Journal_Payments";
        public const string GL_Journal_ReconcileAccount = "GL_Journal_ReconcileAccount";
        public const string GL_QR_BalanceSheet = "GL_QR_BalanceSheet";
        public const string GL_QR_PL = "GL_QR_PL";
        public const string GL_QR_DimensionDrillDown = "GL_QR_DimensionDrillDown";
        public const string GL_Maintenance_BankAcct = "GL_Maintenance_BankAcct";
        public const string GL_Maintenance_AccountClasses = "GL_Maintenance_AccountClasses";
        public const string GL_Maintenance_JournalEntryCodes = "GL_Maintenance_JournalEntryCodes";
        public const string PaymentTermsPage2 = "PaymentTermsPage2";
        public const string NumberSerie = "NumberSerie";
        public const string NumberSeriePage2 = "NumberSeriePage2";
        public const string GL_DailyJournal = "GL_DailyJournal";
        public const string GLDailyJournalPage2 = "GLDailyJournalPage2";
        public const string GL_DailyJournalLine = "GL_DailyJournalLine";
        public const string ImportGLDailyJournal = "ImportGLDailyJournal";
        public const string ImportGLDailyJournalPage2 = "ImportGLDailyJournalPage2";
        public const string MatchPhysicalVoucherToGLDailyJournalLines = "MatchPhysicalVoucherToGLDailyJournalLines";
        public const string TransactionReport = "TransactionReport";
        public const string PostedTransactions = "PostedTransactions";
        public const string SimulatedTransactions = "SimulatedTransactions";
        public const string PostedJournals = "PostedJournals";
        public const string GLTransTypePage = "GLTransTypePage";
        public const string VATReport = "VATReport";
        public const string AccountingYear = "AccountingYear";
        public const string FinanceYearPage2 = "FinanceYearPage2";
        public const string FinancePeriodPage2 = "FinancePeriodPage2";
        public const string DebtorAccount = "DebtorAccount";
        public const string DebtorAccountPage2 = "DebtorAccountPage2";
        public const string DebtorGroup = "DebtorGroup";
        public const string DebtorGroupPage2 = "DebtorGroupPage2";
        public const string CreditorAccount = "CreditorAccount";
        public const string CreditorAccountPage2 = "CreditorAccountPage2";
        public const string CreditorGroup = "CreditorGroup";
        public const string CreditorGroupPage2 = "CreditorGroupPage2";
        public const string CreditorTransactions = "CreditorTransactions";
        public const string CreditorAllTransactions = "CreditorAllTransactions";
        public const string InvTransactions = "InvTransactions";
        public const string DebtorTransactions = "DebtorTransactions";
        public const string DebtorAllTransactions = "DebtorAllTransactions";
        public const string DebtorTranOpen = "DebtorTranOpen";
        public const string CreditorTranOpen = "CreditorTranOpen";
        public const string DebtorTranPage2 = "DebtorTranPage2";
        public const string CreditorTranOpenPage2 = "CreditorTranOpenPage2";
        public const string CreditorOpenTransactions = "CreditorOpenTransactions";
        public const string DebtorOpenTransactions = "DebtorOpenTransactions";
        public const string CompanyUsers = "CompanyUsers";
        public const string Profile = "Profile";
        public const string ContactPage = "ContactPage";
        /// <summary>
        /// "ContactPage" is a prefix of "ContactPage2", as with many base names and their "Page2"
        /// entries. Exact equality keeps them apart, but StartsWith or Contains tests would match
        /// both.
        /// </summary>
        public const string ContactPage2 = "ContactPage2";
        public const string AdminAccessUsers = "AdminAccessUsers";
        public const string AccountsStatementReport = "AccountsStatementReport";
        public const string AccountsStatementReport2 = "AccountsStatementReport2";
        public const string AccountsTransaction = "AccountsTransaction";
        public const string InventoryGroups = "InventoryGroups";
        public const string InventoryItems = "InventoryItems";
        public const string InventoryItemPage2 = "InventoryItemPage2";
        public const string CreateCompany = "CreateCompany";
        public const string DebtorInvoicenumberseries = "DebtorInvoicenumberseries";
        public const string CreditorInvoicenumberseries = "CreditorInvoicenumberseries";
        public const string CreditorOrders = "CreditorOrders";
        public const string CreditorOrdersPage2 = "CreditorOrdersPage2";
        public const string InvTransferOrderPage2 = "InvTransferOrderPage2";
        public const string DebtorOrders = "DebtorOrders";
        public const string InvTransferOrders = "InvTransferOrders";
        public const string InvTransferOrderLines = "InvTransferOrderLines";
        public const string DebtorOrdersPage2 = "DebtorOrdersPage2";
        /// <summary>
        /// The field name and its value differ: the name is CreditorOrderLines, the value
        /// "CreditorOrdersLines". GetControlNames reports the name, so that reported string does
        /// not equal the value this field passes on.
        /// </summary>
        public const string CreditorOrderLines = "CreditorOrdersLines";
        public const string DebtorOrderLines = "DebtorOrderLines";
        public const string DebtorOfferLines = "DebtorOfferLines";
        public const string DebtorInvoiceLines = "DebtorInvoiceLines";
        public const string UserNotesPage = "UserNotesPage";
        public const string UserDocsPage = "UserDocsPage";
        public const string UserNotesPage2 = "UserNotesPage2";
        public const string UserDocsPage2 = "UserDocsPage2";
        public const string UserDocsPage3 = "UserDocsPage3";
        public const string DebtorOrderInvoice = "DebtorOrderInvoice";
        public const string Vouchers = "Vouchers";
        public const string VouchersPage2 = "VouchersPage2";
        public const string VouchersPage3 = "VouchersPage3";
        public const string VoucherFolderPage = "VoucherFolderPage";
        public const string AttachedVouchers = "AttachedVouchers";
        public const string ReportCriteria = "ReportCriteria";
        public const string BalanceReport = "BalanceReport";
        public const string DebtorSettlements = "DebtorSettlements";
        public const string CreditorSettlements = "CreditorSettlements";
        public const string Invoices = "Invoices";
        public const string ProformaInvoice = "ProformaInvoice";
        public const string EditCompany = "EditCompany";
        public const string CompanyDocumentPage = "CompanyDocumentPage";
        public const string CompanyDocumentPage2 = "CompanyDocumentPage2";
        public const string OtherSettings = "OtherSettings";
        public const string PreImportPage = "PreImportPage";
        public const string ImportPage = "ImportPage";
        public const string ImportPage2 = "ImportPage2";
        /// <summary>
        /// The field is named AttachmentViewerPage, but its value is "DocumentViewerPage". The word
        /// "Attachment" never reaches a receiver of OpenTab when this field is used, and
        /// GetControlNames reports the field name rather than this value.
        /// </summary>
        public const string AttachmentViewerPage = "DocumentViewerPage";
        /// <summary>
        /// Source code must refer to this field by its exact spelling, AttachementViewerPage2, or
        /// it will not compile. Its value, "DocumentViewerPage2", matches neither spelling of the
        /// field name.
        /// </summary>
        public const string AttachementViewerPage2 = "DocumentViewerPage2";
        public const string InventoryGroupPage2 = "InventoryGroupPage2";
        public const string InventoryTransactions = "InventoryTransactions";
        public const string InventoryStatistics = "InventoryStatistics";
        public const string CreditorInventoryTransactions = "CreditorInventoryTransactions";
        public const string DebtorInventoryTransactions = "DebtorInventoryTransactions";
        public const string LayoutSetting = "LayoutSetting";
        public const string LayoutSettingPage2 = "LayoutSettingPage2";
        public const string DebtorOffers = "DebtorOffers";
        public const string DebtorOfferPage2 = "DebtorOfferPage2";
        public const string ClosingSheet = "ClosingSheet";
        public const string ProjectGroups = "ProjectGroups";
        public const string ProjectGroupPage2 = "ProjectGroupPage2";
        public const string Project = "Project";
        public const string ProjectPage2 = "ProjectPage2";
        public const string CostCategoryGroups = "CostCategoryGroups";
        public const string CostCategoryGroupPage2 = "CostCategoryGroupPage2";
        public const string CostCategory = "CostCategory";
        public const string CostCategoryPage2 = "CostCategoryPage2";
        public const string Employee = "Employee";
        public const string EmployeePage2 = "EmployeePage2";
        public const string EmployeeJournalLine = "EmployeeJournalLine";
        public const string EmployeeTaskSchedulerPage = "EmployeeTaskSchedulerPage";
        public const string ClosingSheetPage2 = "ClosingSheetPage2";
        public const string ExchangeRate = "ExchangeRate";
        public const string GLAccountClosingSheetPage = "GLAccountClosingSheetPage";
        public const string ClosingSheetLines = "ClosingSheetLines";
        public const string BalanceReportPrint = "BalanceReportPrint";
        public const string GLReportTemplate = "GLReportTemplate";
        public const string GLReportTemplatePage2 = "GLReportTemplatePage2";
        public const string GLReportLine = "GLReportLine";
        public const string PurchaseLines = "PurchaseLines";
        public const string DebtorOrderLineReport = "DebtorOrderLineReport";
        public const string InventoryJournalLines = "InventoryJournalLines";
        public const string ItemAccountStat = "ItemAccountStat";
        public const string DebtorAccountStat = "DebtorAccountStat";
        public const string JobsQueuePage = "JobsQueuePage";
        public const string JobsInfoPage = "JobsInfoPage";
        public const string CreditorInvoice = "CreditorInvoice";
        public const string CreditorInvoiceLine = "CreditorInvoiceLine";
        /// <summary>
        /// Entries whose values end in "UserFields" start here and run as an unbroken block for
        /// some distance. Others with the same ending appear far from this block, such as
        /// TablesUserFields, DebtorOrdersLinesUserFields, InstallationUserFields and AddUserFields.
        /// Selecting them by suffix therefore means scanning the whole list, not a range of it.
        /// </summary>
        public const string DebtorUserFields = "DebtorUserFields";
        public const string SalesOrderUserFields = "SalesOrderUserFields";
        public const string CreditorUserFields = "CreditorUserFields";
        public const string PurchaseOrderUserFields = "PurchaseOrderUserFields";
        public const string InventoryUserFields = "InventoryUserFields";
        public const string InvBOMUserFields = "InvBOMUserFields";
        /// <summary>
        /// This value is spelled "InvVarientDetailsUserFields". A case-sensitive search for the
        /// substring "Variant" does not find it.
        /// </summary>
        public const string InvVarientDetailsUserFields = "InvVarientDetailsUserFields";
        public const string ContactUserFields = "ContactUserFields";
        public const string EmployeeUserFields = "EmployeeUserFields";
        public const string ProjectUserFields = "ProjectUserFields";
        /// <summary>
        /// This entry sits inside the "UserFields" block but ends in "Page2". An
        /// EndsWith("UserFields") filter skips it, even though its neighbours all match.
        /// </summary>
        public const string AddUserFieldsPage2 = "AddUserFieldsPage2";
        public const string CrmProspectUserFields = "CrmProspectUserFields";
        public const string CrmFollowUpUserFields = "CrmFollowUpUserFields";
        public const string ProductionUserFields = "ProductionUserFields";
        public const string ProductionLinesUserFields = "ProductionLinesUserFields";
        public const string CrmCampaignUserFields = "CrmCampaignUserFields";
        public const string GLAccountUserFields = "GLAccountUserFields";
        public const string GLVatUserFields = "GLVatUserFields";
        public const string InvWarehouseUserFields = "InvWarehouseUserFields";
        public const string InvLocationUserFields = "InvLocationUserFields";
        public const string InvSerieBatchUserFields = "InvSerieBatchUserFields";
        public const string DocumentUserFields = "DocumentUserFields";
        public const string CompanyUserFields = "CompanyUserFields";
        public const string PaymentTermUserFields = "PaymentTermUserFields";
        public const string FAMUserFields = "FAMUserFields";
        public const string DebtorGroupUserFields = "DebtorGroupUserFields";
        public const string DebtorOrderGroupUserFields = "DebtorOrderGroupUserFields";
        public const string ShipmentTypeUserFields = "ShipmentTypeUserFields";
        public const string DeliveryTermUserFields = "DeliveryTermUserFields";
        public const string CrmGroupUserFields = "CrmGroupUserFields";
        public const string CrmFollowUpGroupUserFields = "CrmFollowUpGroupUserFields";
        public const string CrmCampaignGroupUserFields = "CrmCampaignGroupUserFields";
        public const string CreditorGroupUserFields = "CreditorGroupUserFields";
        public const string CreditorOrderGroupUserFields = "CreditorOrderGroupUserFields";
        public const string ProductionOrderGroupUserFields = "ProductionOrderGroupUserFields";
        public const string InvDiscountGroupUserFields = "InvDiscountGroupUserFields";
        public const string InvBrandGroupUserFields = "InvBrandGroupUserFields";
        public const string InvCategoryGroupUserFields = "InvCategoryGroupUserFields";
        public const string WorkInstallationGroupUserFields = "WorkInstallationGroupUserFields";
        public const string PrCategoryUserFields = "PrCategoryUserFields";
        public const string ProjectTransUserFields = "ProjectTransUserFields";
        public const string ProjectGroupUserFields = "ProjectGroupUserFields";
        public const string NoteGroupUserFields = "NoteGroupUserFields";
        public const string AttachmentGroupUserFields = "AttachmentGroupUserFields";
        public const string EmployeeGroupUserFields = "EmployeeGroupUserFields";
        public const string InventoryGroupUserFields = "InventoryGroupUserFields";
        public const string TableAddOnDataUserFields = "TableAddOnDataUserFields";
        public const string ActiveSessionsPage = "ActiveSessionsPage";
        public const string UsersPage = "UsersPage";
        public const string UsersPage2 = "UsersPage2";
        public const string UsersPageHistory = "UsersPageHistory";
        public const string AllCompaniesPage = "AllCompaniesPage";
        public const string AllUsersLoginHistoryPage = "AllUsersLoginHistoryPage";
        public const string UserTablesPage = "UserTablesPage";
        public const string UserTablePage2 = "UserTablePage2";
        public const string TablesUserFields = "TablesUserFields";
        public const string UserTableData = "UserTableData";
        public const string UserTableDataPage2 = "UserTableDataPage2";
        public const string BalanceReportTemplatePrint = "BalanceReportTemplatePrint";
        public const string CompanyContacts = "CompanyContacts";
        public const string CompaniesPage = "CompaniesPage";
        public const string SupportPage = "SupportPage";
        public const string SupportTickets = "SupportTickets";
        public const string SupportTicketsLine = "SupportTicketsLine";
        public const string AdminSupportTickets = "AdminSupportTickets";
        public const string AdminSupportTicketsLine = "AdminSupportTicketsLine";
        public const string UserOperationsLog = "UserOperationsLog";
        public const string DebtorEmailSetupPage = "DebtorEmailSetupPage";
        public const string DebtorEmailSetupPage2 = "DebtorEmailSetupPage2";
        public const string PartInvItemsPage = "PartInvItemsPage";
        public const string GLSplitTemplatePage = "GLSplitTemplatePage";
        public const string GLSplitTemplatePage2 = "GLSplitTemplatePage2";
        /// <summary>
        /// This value has a lowercase "page" ending, and the entry below uses "Page2". Default
        /// string equality and the default dictionary comparer are case-sensitive.
        /// "GlSplitLinepage" and "GlSplitLinePage" would count as different keys.
        /// </summary>
        public const string GlSplitLinepage = "GlSplitLinepage";
        public const string GlSplitLinePage2 = "GlSplitLinePage2";
        public const string CreateInvoicePage = "CreateInvoicePage";
        public const string GLDailyJournalLinePage2 = "GLDailyJournalLinePage2";
        public const string Payments = "Payments";
        public const string VoucherJournalLines = "VoucherJournalLines";
        public const string EmployeesPayrollPage = "EmployeesPayrollPage";
        public const string LocalBackup = "LocalBackup";
        public const string InventoryStatement = "InventoryStatement";
        public const string BankStatementPage = "BankStatementPage";
        public const string BankStatementLinePage = "BankStatementLinePage";
        public const string LedgerPostingPage = "LedgerPostingPage";
        public const string ServerlogPage = "ServerlogPage";
        public const string StandardClientPage = "StandardClientPage";
        public const string PrCategoryPage = "PrCategoryPage";
        public const string CustomerPriceListsPage = "CustomerPriceListsPage";
        public const string CustomerPriceListLinePage = "CustomerPriceListLinePage";
        public const string AccountantClientPage = "AccountantClientPage";
        public const string DistributorPage = "DistributorPage";
        public const string ResellerPage = "ResellerPage";
        public const string ConfigureFunctionalityPage = "ConfigureFunctionalityPage";
        public const string SubscriptionsPage = "SubscriptionsPage";
        public const string BankStatementPage2 = "BankStatementPage2";
        /// <summary>
        /// This and other VatReport entries are scattered through the list, and they are not all
        /// the same kind of member. VatReportSpain, VatReportNorway, VatReportDenmark and
        /// VatReportHolland are const. VatReportUnitedKingdom, VatReportEstonia, VatReportSingapore
        /// and VatReportIceland are static string fields. Only the const ones can be used as switch
        /// case labels or attribute arguments.
        /// </summary>
        public const string VatReportSpain = "VatReportSpain";
        public const string InviteUser = "InviteUser";
        public const string StatementLine = "StatementLine";
        public const string StatementLineTransPage = "StatementLineTransPage";
        public const string MultiInvoicePage = "MultiInvoicePage";
        public const string WarehousePage = "WarehousePage";
        public const string LocationPage = "LocationPage";
        public const string InvItemStoragePage = "InvItemStoragePage";
        public const string QuickInvoice = "QuickInvoice";
        public const string SubscriptionInvoicePage = "SubscriptionInvoicePage";
        public const string PartnerInvoicePage = "PartnerInvoicePage";
        public const string SubscriptionInvoiceLinePage = "SubscriptionInvoiceLinePage";
        public const string CompanyDataCountPage = "CompanyDataCountPage";
        public const string InvoiceSubscriptionPage = "InvoiceSubscriptionPage";
        public const string InvVariantsPage = "InvVariantsPage";
        /// <summary>
        /// This value is spelled "InvVaraintSetupPage", while its neighbours use "Variant". A
        /// case-sensitive Contains("Variant") over the values catches the others but not this one.
        /// </summary>
        public const string InvVaraintSetupPage = "InvVaraintSetupPage";
        public const string StandardVariantPage = "StandardVariantPage";
        public const string StandardVariantCombiPage = "StandardVariantCombiPage";
        public const string InvVariantCombiPage = "InvVariantCombiPage";
        public const string DebtorStatement = "DebtorStatement";
        public const string CreditorStatement = "CreditorStatement";
        public const string SubscriptionsGridPage = "SubscriptionsGridPage";
        public const string PrStandardCategoryPage = "PrStandardCategoryPage";
        public const string ProjectTransactionPage = "ProjectTransactionPage";
        public const string ExportPage = "ExportPage";
        public const string ExportPage2 = "ExportPage2";
        /// <summary>
        /// The field is spelled ExpoertPage3, but its value is "ExportPage3". The value follows
        /// ExportPage and ExportPage2, while the reported field name does not.
        /// </summary>
        public const string ExpoertPage3 = "ExportPage3";
        public const string ProjectType = "ProjectType";
        public const string PrStandardCategoryChargePage = "PrStandardCategoryChargePage";
        public const string ProjectCategoryPage = "ProjectCategoryPage";
        public const string ProjectCategoryChargePage = "ProjectCategoryChargePage";
        public const string ProjectJournalPage = "ProjectJournalPage";
        public const string ProjectJournalPage2 = "ProjectJournalPage2";
        public const string ProjectJournalLinePage = "ProjectJournalLinePage";
        public const string DebtorStatementCustomPrintPage = "DebtorStatementCustomPrintPage";
        public const string DebtorStatementCurrencyCustomPrintPage = "DebtorStatementCurrencyCustomPrintPage";
        public const string AppKeyPage = "AppKeyPage";
        public const string UserAppAccessPage = "UserAppAccessPage";
        public const string ProjectPostedJournalsPage = "ProjectPostedJournalsPage";
        public const string ProjectBudgetPage = "ProjectBudgetPage";
        public const string ProjectBudgetLinePage = "ProjectBudgetLinePage";
        public const string BankImportMapping = "BankImportMapping";
        public const string ProjectTransCategorySumPage = "ProjectTransCategorySumPage";
        public const string ProjectBudgetCategorySumPage = "ProjectBudgetCategorySumPage";
        public const string GLBudgetPage = "GLBudgetPage";
        public const string GLBudgetPage2 = "GLBudgetPage2";
        public const string GLBudgetLinePage = "GLBudgetLinePage";
        public const string DebtorTotals = "DebtorTotals";
        public const string CreditorTotals = "CreditorTotals";
        public const string ProjectInvoiceBase = "ProjectInvoiceBase";
        public const string ProjectOnAccountInvoiceLinePage = "ProjectOnAccountInvoiceLinePage";
        public const string LanguageItemTextPage = "LanguageItemTextPage";
        public const string DebtorPayments = "DebtorPayments";
        public const string DebtorPaymentStatementPrintPage = "DebtorPaymentStatementPrintPage";
        public const string ReportsPage = "ReportsPage";
        public const string ReportsPage2 = "ReportsPage2";
        public const string ReportsPreviewPage = "ReportsPreviewPage";
        public const string PaymentSetup = "PaymentSetup";
        public const string CustomOutLookMenu = "CustomOutLookMenu";
        public const string InvSeriesBatch = "InvSeriesBatch";
        public const string InventoryJournalPage = "InventoryJournalPage";
        public const string InventoryJournalPage2 = "InventoryJournalPage2";
        public const string TableListPage = "TableListPage";
        public const string TablePropertyPage = "TablePropertyPage";
        public const string TablePropertyPage2 = "TablePropertyPage2";
        public const string UserPlugin = "UserPlugin";
        public const string SerialToOrderLinePage = "SerialToOrderLinePage";
        public const string StandardPrintReportPage = "StandardPrintReportPage";
        public const string InvItemNameGroupPage = "InvItemNameGroupPage";
        public const string EmpPayrolCategoryPage = "EmpPayrolCategoryPage";
        public const string PartnerDllPage = "PartnerDllPage";
        public const string PartnerDllPage2 = "PartnerDllPage2";
        public const string DebtorLayoutGroupPage = "DebtorLayoutGroupPage";
        public const string DebtorLayoutGroupPage2 = "DebtorLayoutGroupPage2";
        public const string GLBudgetBudgetPage = "GLBudgetBudgetPage";
        public const string DebtorOrderGroupPage = "DebtorOrderGroupPage";
        public const string CreditorOrderGroupPage = "CreditorOrderGroupPage";
        public const string VendorPriceListPage = "VendorPriceListPage";
        public const string CustomRibbonMenu = "CustomRibbonMenu";
        public const string ResellerPage2 = "ResellerPage2";
        public const string CreditorMultiInvoicePage = "CreditorMultiInvoicePage";
        public const string AttachInvSeriesBatch = "AttachInvSeriesBatch";
        public const string DebtorOrdersLinesUserFields = "DebtorOrdersLinesUserFields";
        public const string CreditorOrdersLinesUserFields = "CreditorOrdersLinesUserFields";
        public const string ShipmentTypes = "ShipmentTypes";
        public const string DebtorMultiOrderLinePage = "DebtorMultiOrderLinePage";
        public const string CrmProspectPage = "CrmProspectPage";
        public const string CrmProspectPage2 = "CrmProspectPage2";
        public const string CrmGroupPage = "CrmGroupPage";
        public const string CrmInterestPage = "CrmInterestPage";
        public const string CrmProductPage = "CrmProductPage";
        public const string CrmFollowUpGroupPage = "CrmFollowUpGroupPage";
        public const string CrmFollowUpPage = "CrmFollowUpPage";
        public const string CrmFollowUpPage2 = "CrmFollowUpPage2";
        public const string CreateEmailListPage = "CreateEmailListPage";
        public const string CrmCampaignGroupPage = "CrmCampaignGroupPage";
        public const string CrmCampaignPage = "CrmCampaignPage";
        public const string CrmCampaignPage2 = "CrmCampaignPage2";
        public const string EmailListPage = "EmailListPage";
        public const string AttachmentGroupPage = "AttachmentGroupPage";
        public const string NoteGroupPage = "NoteGroupPage";
        public const string SettleOpenTransactionPage = "SettleOpenTransactionPage";
        public const string ExchangeRateCompanyPage = "ExchangeRateCompanyPage";
        public const string InventoryTotals = "InventoryTotals";
        public const string ItemStockStatusPage = "ItemStockStatusPage";
        public const string EUInvStatPage = "EUInvStatPage";
        public const string VatOnClientsReport = "VatOnClientsReport";
        public const string SalesRepCustomerStatPage = "SalesRepCustomerStatPage";
        public const string ReOrderListPage = "ReOrderListPage";
        public const string InvStockCountingReport = "InvStockCountingReport";
        public const string PluginPage = "PluginPage";
        public const string FavouriteMenu = "FavouriteMenu";
        public const string CreditorMultiOrderLinesPage = "CreditorMultiOrderLinesPage";
        public const string InvVariantDetailPage = "InvVariantDetailPage";
        public const string DebtorMessagesPage = "DebtorMessagesPage";
        public const string DebtorMessagesPage2 = "DebtorMessagesPage2";
        public const string IdKeyTables = "IdKeyTables";
        public const string DataManipulatorGrid = "DataManipulatorGrid";
        public const string EmployeeGroupPage = "EmployeeGroupPage";
        public const string SimulatedGLBudgetLinePage = "SimulatedGLBudgetLinePage";
        public const string CreditorPaymentFormatPage = "CreditorPaymentFormatPage";
        public const string CreditorPaymentFormatPage2 = "CreditorPaymentFormatPage2";
        public const string AllNotesPage = "AllNotesPage";
        public const string CompanyPreferencePage = "CompanyPreferencePage";
        public const string DeliveryTermTypes = "DeliveryTermTypes";
        public const string ChangeNotificationPage = "ChangeNotificationPage";
        public const string ClosingSheetLinesAll = "ClosingSheetLinesAll";
        public const string EmployeeCommissionPage = "EmployeeCommissionPage";
        public const string CalculatedCommissionPage = "CalculatedCommissionPage";
        public const string ImportFromOtherCompanySetup = "ImportFromOtherCompanySetup";
        public const string ImportPhysicalVouchersPage = "ImportPhysicalVouchersPage";
        public const string InvTransPivotPage = "InvTransPivotPage";
        public const string DebtorInvoiceLinesPivotReport = "DebtorInvoiceLinesPivotReport";
        public const string CreditorLayoutGroupPage = "CreditorLayoutGroupPage";
        public const string CreditorLayoutGroupPage2 = "CreditorLayoutGroupPage2";
        public const string CreditorInvoiceLinesPivotReport = "CreditorInvoiceLinesPivotReport";
        public const string GLOffsetAccountTemplate = "GLOffsetAccountTemplate";
        public const string CrmCampaignFollowUp = "CrmCampaignFollowUp";
        public const string DebtorMultiOrderJoin = "DebtorMultiOrderJoin";
        public const string CreditorMultiOrderJoin = "CreditorMultiOrderJoin";
        public const string InvBOMPartOfPage = "InvBOMPartOfPage";
        public const string GLVatTypePage = "GLVatTypePage";
        public const string WorkInstallationPage = "WorkInstallationPage";
        public const string WorkInstallationPage2 = "WorkInstallationPage2";
        public const string WorkInstallationGroupPage = "WorkInstallationGroupPage";
        public const string CreditorOrderCostPage = "CreditorOrderCostPage";
        public const string CreditorOrderCostLinePage = "CreditorOrderCostLinePage";
        /// <summary>
        /// A const entry, so its text is copied into any compiled code that uses it. If the string
        /// changes, callers must be rebuilt before they pass the new value.
        /// </summary>
        public const string VatReportNorway = "VatReportNorway";
        public const string InstallationUserFields = "InstallationUserFields";
        public const string CreateIntraStatFilePage = "CreateIntraStatFilePage";
        public const string LocalizationPage = "LocalizationPage";
        public const string CrmDebtorProspectReport = "CrmDebtorProspectReport";
        public const string DebtorGroupPostingPage = "DebtorGroupPostingPage";
        public const string DebtorGroupPostingPage2 = "DebtorGroupPostingPage2";
        public const string CreditorGroupPostingPage = "CreditorGroupPostingPage";
        public const string CreditorGroupPostingPage2 = "CreditorGroupPostingPage2";
        public const string EmployeeSchedulerPage = "EmployeeSchedulerPage";
        public const string UserPluginPage2 = "UserPluginPage2";
        public const string VatReportDenmark = "VatReportDenmark";
        public const string EUSalesWithoutVATPage = "EUSalesWithoutVATPage";
        public const string WorkOrderInput = "WorkOrderInput";
        public const string ProductionOrders = "ProductionOrders";
        public const string ProductionOrdersPage2 = "ProductionOrdersPage2";
        public const string GLStandardAccountGridPage = "GLStandardAccountGridPage";
        public const string InventoryTransactionStatement = "InventoryTransactionStatement";
        public const string ProductionOrderLines = "ProductionOrderLines";
        public const string ProjectTaskPage = "ProjectTaskPage";
        public const string AltinnMvaReport = "AltinnMvaReport";
        public const string GLTransSumClientPage = "GLTransSumClientPage";
        public const string VatReportHolland = "VatReportHolland";
        public const string UnipediaLookupGridPage = "UnipediaLookupGridPage";
        public const string OrderLineMarkedPage = "OrderLineMarkedPage";
        public const string InvTransMarkedPage = "InvTransMarkedPage";
        public const string CreditorOrderLineMarkedPage = "CreditorOrderLineMarkedPage";
        public const string InventoryTransactionsMarkedPage = "InventoryTransactionsMarkedPage";
        public const string VoucherExportPage = "VoucherExportPage";
        public const string ShowData = "ShowData";
        public const string ProjectTaskGridPage = "ProjectTaskGridPage";
        public const string DebtorPaymentFormatPage = "DebtorPaymentFormatPage";
        public const string DebtorPaymentFormatPage2 = "DebtorPaymentFormatPage2";
        public const string DebtorPaymentMandatePage2 = "DebtorPaymentMandatePage2";
        public const string NewsletterPage = "NewsletterPage";
        public const string DashBoardPage = "DashBoardPage";
        public const string DashBoardViewerPage = "DashBoardViewerPage";
        public const string ProductionOrderLineReport = "ProductionOrderLineReport";
        public const string AttachVoucherGridPage = "AttachVoucherGridPage";
        public const string PartnerDLLSharePage = "PartnerDLLSharePage";
        public const string TableHeaderSharePage = "TableHeaderSharePage";
        public const string InvPurchaseAccountPage = "InvPurchaseAccountPage";
        public const string TMEmpCalendarSetupPage = "TMEmpCalendarSetupPage";
        public const string ProjectMultiLineInvoicePage = "ProjectMultiLineInvoicePage";
        public const string UserLayoutPage = "UserLayoutPage";
        public const string FieldChangeLogPage = "FieldChangeLogPage";
        public const string ProductionPostedTransGridPage = "ProductionPostedTransGridPage";
        public const string TMJournalLinePage = "TMJournalLinePage";
        public const string InvDutyGroupPage = "InvDutyGroupPage";
        public const string InvDutyGroupLinePage = "InvDutyGroupLinePage";
        public const string UserProfilePage = "UserProfilePage";
        public const string UserProfileControlPage = "UserProfileControlPage";
        public const string UserProfileUserPage = "UserProfileUserPage";
        public const string TMApprovalSetupPage = "TMApprovalSetupPage";
        public const string  RegenerateOrderFromProjectPage = "RegenerateOrderFromProjectPage";
        public const string CompanyIPRestrictionPage = "CompanyIPRestrictionPage";
        public const string GLTransExportedPage = "GLTransExportedPage";
        public const string GLTransPage = "GLTransPage";
        public const string UserLabelPage = "UserLabelPage";
        public const string TableChangeLogPage = "TableChangeLogPage";
        public const string PartnerProspectPage = "PartnerProspectPage";
        public const string PartnerProspectPage2 = "PartnerProspectPage2";
        public const string PartnerProspectFollowUpPage = "PartnerProspectFollowUpPage";
        public const string PartnerProspectFollowUpPage2 = "PartnerProspectFollowUpPage2";
        public const string DCPreviousAddressPage = "DCPreviousAddressPage";
        public const string TimeSheetApprovalReport = "TimeSheetApprovalReport";
        public const string GLTransSumPivotReport = "GLTransSumPivotReport";
        public const string AllUserDocumentsPage = "AllUserDocumentsPage";
        public const string ItemVariantAddPage = "ItemVariantAddPage";
        public const string InvItemTextUserFields = "InvItemTextUserFields";
        public const string WorkInProgressReportPage = "WorkInProgressReportPage";
        public const string TMJournalVoucherNumberSerie = "TMJournalVoucherNumberSerie";
        public const string SimulatedPrJournalLinePage = "SimulatedPrJournalLinePage";
        public const string CreditorDeliveryNotes = "CreditorDeliveryNotes";
        public const string DocumentsApprovalPage = "DocumentsApprovalPage";
        public const string InvPriceListLineUserFields = "InvPriceListLineUserFields";
        public const string InvoicePage2 = "InvoicePage2";
        public const string ProjectPostWIP = "ProjectPostWIP";
        public const string ProjectBudgetGroupPage = "ProjectBudgetGroupPage";
        public const string EmployeeProjectTransactionPage = "EmployeeProjectTransactionPage";
        public const string AccountPostingBalancePage = "AccountPostingBalancePage";
        public const string CreditorInvoicePage2 = "CreditorInvoicePage2";
        public const string ProjectTransBudgetPivotPage = "ProjectTransBudgetPivotPage";
        public const string ProjectPlanningPivotPage = "ProjectPlanningPivotPage";
        public const string FAMTransSumClientGridPage = "FAMTransSumClientGridPage";
        public const string FAMTransSumClientAggregateGridPage = "FAMTransSumClientAggregateGridPage";
        public const string InvSerieBatchStorage = "InvSerieBatchStorage";
        public const string ProjectBudgetPlaningLinePage = "ProjectBudgetPlaningLinePage";
        public const string EmailSetupPage = "EmailSetupPage";
        public const string EmailSetupPage2 = "EmailSetupPage2";
        /// <summary>
        /// "AddUserFields" is a prefix of "AddUserFieldsPage2". It also ends in "UserFields", so it
        /// is caught both by a prefix test for the other entry and by a suffix filter on
        /// "UserFields".
        /// </summary>
        public const string AddUserFields = "AddUserFields";
        public const string MainMenusPage = "MainMenusPage";
        public const string MainMenusPage2 = "MainMenusPage2";
        public const string EditCompanyUser = "EditCompanyUser";
        public const string InvBOMExplodePage = "InvBOMExplodePage";
        public const string AttachedVouchersPage2 = "AttachedVouchersPage2";
        public const string DocumentApproveAwaitPage = "DocumentApproveAwaitPage";
        public const string StartWebPage = "StartWebPage";
        public const string ProdCatalogPage = "ProdCatalogPage";
        public const string ProdCatalogPage2 = "ProdCatalogPage2";
        public const string ProdItemPage = "ProdItemPage";
        public const string ProdSupplierPage = "ProdSupplierPage";
        public const string ProdItemgroupPage = "ProdItemgroupPage";
        public const string ProdDiscountGroupPage = "ProdDiscountGroupPage";
        public const string DebtorDeliveryNoteLineReport = "DebtorDeliveryNoteLineReport";
        public const string CreditorDeliveryNoteLineReport = "CreditorDeliveryNoteLineReport";
        public const string AllUserNotesPage = "AllUserNotesPage";
        public const string ProjectBudgetPlanningSchedulePage = "ProjectBudgetPlanningSchedulePage";
        public const string InvStorageProfileReport = "InvStorageProfileReport";
        public const string ProjectEmployeePage = "ProjectEmployeePage";
        public const string DocsSendLogGridPage = "DocsSendLogGridPage";
        public const string DocsSendLogAllGridPage = "DocsSendLogAllGridPage";
        public const string ProjInvProposal = "ProjInvProposal";
        public const string ProjInvProposalPage2 = "ProjInvProposalPage2";
        public const string ProjInvoiceProposalLine = "ProjInvoiceProposalLine";
        public const string ProjectWorkSpace = "ProjectWorkSpace";
        public const string TMPlanningCheckPage = "TMPlanningCheckPage";
        public const string ProjectInvoiceProjectLinePage = "ProjectInvoiceProjectLinePage";
        public const string TableTriggerPage = "TableTriggerPage";
        public const string TableTriggerPage2 = "TableTriggerPage2";
        public const string MultiInvoiceProposalPage = "MultiInvoiceProposalPage";
        public const string ProjectOrders = "ProjectOrders";
        public const string GDPRSetup = "GDPRSetup";
        public const string ProjectTaskGroups = "ProjectTaskGroups";
        public const string ProjectWorkSpacePage = "ProjectWorkSpacePage";
        public const string DebtorCreditorGDPRTextCleanUp = "DebtorCreditorGDPRTextCleanUp";
        public const string ProjectTaskPage2 = "ProjectTaskPage2";
        public const string ViewUrlPage = "ViewUrlPage";
        public const string RemainingBudgetLine = "RemainingBudgetLine";
        public const string ScanEmailRejected = "ScanEmailRejected";
        public const string DebtorProjTaskGroup = "DebtorProjTaskGroup";
        public const string AccountantClientInfo = "AccountantClientInfo";
        public const string VatOSSPage = "VatOSSPage";
        /// <summary>
        /// This value is a prefix of "UpdateDebAddressViaCvr_Iceland" further down. Only exact
        /// comparison keeps the two apart.
        /// </summary>
        public const string UpdateDebAddressViaCvr = "UpdateDebAddressViaCvr";
        public const string TmJournalLineStartStopPage = "TmJournalLineStartStopPage";
        public const string TmJournalLineStartStopPage2 = "TmJournalLineStartStopPage2";
        public const string DebtorBudgetLinePage = "DebtorBudgetLinePage";
        public const string DebtorInvoiceSumPivotReport = "DebtorInvoiceSumPivotReport";
        public const string SimulatedDebtorBudgetLine = "SimulatedDebtorBudgetLine";
        public const string GLChargeGroupPage = "GLChargeGroupPage";
        public const string UserTableAccessPage = "UserTableAccessPage";
        public const string UserRestrictedMethodPage = "UserRestrictedMethodPage";
        public const string UserProfileTableAccessPage = "UserProfileTableAccessPage";
        public const string UserProfileRestrictedMethodPage = "UserProfileRestrictedMethodPage";
        public const string ProjectBudgetItemCoverage = "ProjectBudgetItemCoverage";
        public const string ProjectBudgetEstimation = "ProjectBudgetEstimation";
        public const string InvPriceListFeePage = "InvPriceListFeePage";
        public const string AccountSelectionView = "AccountSelectionView";
        public const string DebtorTransCollectPage = "DebtorTransCollectPage";
        public const string RSK104 = "RSK104";
        public const string GLTransDeletedReport = "GLTransDeletedReport";
        public const string AddMultiInventoryItemsForProject = "AddMultiInventoryItemsForProject";
        public const string CompanyFolderPage = "CompanyFolderPage";
        public const string UpdateDebAddressViaCvr_Iceland = "UpdateDebAddressViaCvr_Iceland";
        public const string BankLogGridPage = "BankLogGridPage";
        public const string InvDutyExemptPage = "InvDutyExemptPage";
        public const string CreditorTransactionsContr = "CreditorTransactionsContr";
        public const string CreateOrderFromQuickInvoice = "CreateOrderFromQuickInvoice";
        public const string CopyOfferLines = "CopyOfferLines";
        public const string CopyBudgetLines = "CopyBudgetLines";
        public const string AccountantPage2 = "AccountantPage2";
        public const string Iceland_ImportPSPSettlements = "Iceland_ImportPSPSettlements";
        public const string ImportVouchersPage = "ImportVouchersPage";
        public const string VatSettlements = "VatSettlements";
        public const string VATSettlementReport = "VATSettlementReport";
        public const string DebtorNHRLookup = "DebtorNHRLookup";
        /// <summary>
        /// "WorkInProgressReportPage" is a prefix of this value, so prefix-based matching would
        /// send both to the same place.
        /// </summary>
        public const string WorkInProgressReportPageCopy = "WorkInProgressReportPageCopy";
        public const string CompanyAddressPage = "CompanyAddressPage";
        public const string CompanyAddressPage2 = "CompanyAddressPage2";
        public const string EmployeeRegistrationLinePage = "EmployeeRegistrationLinePage";
        public const string RegisterMileage = "RegisterMileage";
        public const string ProjReservationLine = "ProjReservationLine";
        public const string NewImportPhysicalVouchersPage = "NewImportPhysicalVouchersPage";
        public const string MarkInvoicePaidPage = "MarkInvoicePaidPage";
        public const string InvStatisticsGroup = "InvStatisticsGroup";
        public const string ProjectTransDelete = "ProjectTransDelete";
        public const string EDeliveryMappingPage = "EDeliveryMappingPage";
        public const string DatevLogPage = "DatevLogPage";
        public const string GLInterestGroupPage = "GLInterestGroupPage";
        public const string MatchPhysicalVoucherToBSLines = "MatchPhysicalVoucherToBSLines";
        public const string InventoryTransactionsWithoutBatch = "InventoryTransactionsWithoutBatch";
        public const string InvPackagingProductPage = "InvPackagingProductPage";
        public const string DebtorPackingShipmentModelPage = "DebtorPackingShipmentModelPage";
        public const string DebtorPackingShipmentPage = "DebtorPackingShipmentPage";
        public const string DebtorPackingShipmentLinePage = "DebtorPackingShipmentLinePage";
        public const string InvPackagingTransPage = "InvPackagingTransPage";
        public const string UserProfileRestrictedReportPage = "UserProfileRestrictedReportPage";
        public const string UserRestrictedReportPage = "UserRestrictedReportPage";
        public const string DebtorPackagingTransPage = "DebtorPackagingTransPage";
        public const string NotificationSubscribePage = "NotificationSubscribePage";
        public const string NotificationEventPage = "NotificationEventPage";
        public const string InventoryItemOnHand = "InventoryItemOnHand";
        public const string UserTableFieldAccessPage = "UserTableFieldAccessPage";
        public const string UserProfileTableFieldAccessPage = "UserProfileTableFieldAccessPage";
        public const string CreditorPaymentAccountPage = "CreditorPaymentAccountPage";
        public const string ProjectBudgetYearPage = "ProjectBudgetYearPage";
        public const string CreditorFieldLogPage = "CreditorFieldLogPage";
        public const string EDeliveryMappingGroupPage = "EDeliveryMappingGroupPage";
        public const string EDeliveryMappingMemberPage = "EDeliveryMappingMemberPage";
        /// <summary>
        /// This is the only reference to the current handler. It stays null until the first
        /// construction and is then set by each later constructor. It is declared among the name
        /// list, but because it is private, GetControlNames does not report it.
        /// </summary>
        static TorlatecTabs? utab;
        /// <summary>
        /// From here to the end of the class the entries are public static string fields, not
        /// const. Their values are read at run time rather than copied into callers. Because they
        /// are neither const nor readonly, any code may reassign them. A reassignment changes what
        /// later readers pass to OpenTab, but GetControlNames still reports the field name.
        /// </summary>
        public static string AddScriptPage = "AddScriptPage";
        public static string FAMPage = "FAMPage";
        public static string FAMPage2 = "FAMPage2";
        public static string FAMGroupPage = "FAMGroupPage";
        public static string FAMGroupPage2 = "FAMGroupPage2";
        public static string FAMTransGridPage = "FAMTransGridPage";
        public static string FAMPrimoTransGridPage = "FAMPrimoTransGridPage";
        public static string InventoryPostedJournals = "InventoryPostedJournals";
        public static string InvDiscountGroupPage = "InvDiscountGroupPage";
        public static string PackNotes = "PackNotes";
        public static string ProductionOrderGroupPage = "ProductionOrderGroupPage";
        public static string ProjectTransPivotReport = "ProjectTransPivotReport";
        /// <summary>
        /// A static field, unlike the const VatReport entries earlier. It cannot serve as a switch
        /// case label, so code that branches on it needs if or equality checks instead.
        /// </summary>
        public static string VatReportUnitedKingdom = "VatReportUnitedKingdom";
        public static string VatReportEstonia = "VatReportEstonia";
        public static string TextInHtmlPage = "TextInHtmlPage";
        public static string CreditorPrices = "CreditorPrices";
        public static string IOBSClaimBatchPage = "IOBSClaimBatchPage";
        public static string IOBSClaimTablePage = "IOBSClaimTablePage";
        public static string IOBSClaimLinePage = "IOBSClaimLinePage";
        public static string IOBSClaimTablePage2 = "IOBSClaimTablePage2";
        public static string IOBSBankAccountSetupPage = "IOBSBankAccountSetupPage";
        public static string IOBSBankAccountSetupPage2 = "IOBSBankAccountSetupPage2";
        public static string IOBSClaimPaymentEntriesPage = "IOBSClaimPaymentEntriesPage";
        public static string IOBSClaimPaymentEntriesPage2 = "IOBSClaimPaymentEntriesPage2";
        public static string IOBSXMLLogPage = "IOBSXMLLogPage";
        public static string DebtorDirectDebit = "DebtorDirectDebit";
        public static string DebtorPaymentMandate = "DebtorPaymentMandate";
        public static string VatReportSingapore = "VatReportSingapore";
        public static string ProductionMultiOrderLinesPage = "ProductionMultiOrderLinesPage";
        public static string InvBrandGroup = "InvBrandGroup";
        public static string InvCategoryGroup = "InvCategoryGroup";
        public static string CompanyLogPage = "CompanyLogPage";
        public static string ProductionPostedGridPage = "ProductionPostedGridPage";
        public static string ShowTablesPage = "ShowTablesPage";
        public static string AddMultipleInventoryItem = "AddMultipleInventoryItem";
        public static string OIORASPTrackPage = "OIORASPTrackPage";
        public static string SubscriptionPrisListGridPage = "SubscriptionPrisListGridPage";
        /// <summary>
        /// This value spells "Prislist" in lower case, while the entry above uses "PrisList".
        /// Case-sensitive comparison treats those stems as different text.
        /// </summary>
        public static string SubscriptionPrislistLineGridPage = "SubscriptionPrislistLineGridPage";
        public static string SubscriptionChargeGridPage = "SubscriptionChargeGridPage";
        public static string DebtorOfferLineReport = "DebtorOfferLineReport";
        public static string DebtorPaymentFileReport = "DebtorPaymentFileReport";
        public static string InventoryBOMStatement = "InventoryBOMStatement";
        public static string InventoryReservationReport = "InventoryReservationReport";
        public static string TableValue = "TableValue";
        public static string InventoryHierarchicalBOMStatement = "InventoryHierarchicalBOMStatement";
        public static string TMEmpCalendarPage = "TMEmpCalendarPage";
        public static string TMEmpCalendarLinePage = "TMEmpCalendarLinePage";
        public static string InvUnitGroupPage = "InvUnitGroupPage";
        public static string InvUnitGroupLinePage = "InvUnitGroupLinePage";
        public static string UserCompaniesGridPage = "UserCompaniesGridPage";
        /// <summary>
        /// The list ends with a static field, which GetControlNames reports like every other public
        /// static field. A new entry added as either const or static string is picked up there
        /// without other changes to this class.
        /// </summary>
        public static string VatReportIceland = "VatReportIceland";
    }
}
