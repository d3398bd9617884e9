using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.Linq;
using Torlatec.Common;
using System.Reflection;
using System.Globalization;

namespace Torlatec.ClientTools
{
    public class AppEnums
    {
        string[] Labels;
        string[] Text;
        static Dictionary<string, AppEnums> UserAppEnums;

        public static AppEnums Weekdays = new AppEnums { Labels = new string[]
            {
                "Monday","Tuesday","Wednesday","Thursday","Friday","Saturday","Sunday",
            }};

        public static AppEnums GLVatCalculationMethod = new AppEnums { Labels = new string[]
            {
                "GrossAmount","NetAmount","Automatic",
            }};

        public static AppEnums GrossNetMethod = new AppEnums { Labels = new string[]
            {
                "GrossAmount","NetAmount",
            }};

        public static AppEnums AmountPct = new AppEnums { Labels = new string[]
            {
                "Amount","%",
            }};

        public static AppEnums GLVatTypes = new AppEnums { Labels = new string[]
            {
                "AccountTypeSalesTaxPayable",
                "AccountTypeSalesTaxReceive",
            }};

        public static AppEnums GLAccountTypes = new AppEnums { Labels = new string[]
            {
                "AccountTypeHeader",
                "Sum",
                "CalculationExpression",
                "AccountTypePL",
                "AccountTypeRevenue",
                "AccountTypeOtherIncome",
                "AccountTypeCost",
                "AccountTypeCostOfGoods",
                "AccountTypeExpenses",
                "AccountTypeDepreciasions",
                "AccountTypeBalance",
                "AccountTypeActive",
                "AccountTypeFixedAsset",
                "AccountTypeCurrentAsset",
                "Inventory",
                "Debtors",
                "AccountTypeLiquidAsset",
                "AccountTypeBank",
                "AccountTypeLiability",
                "AccountTypeEquity",
                "Creditors",
                "ShareCapital",
                "LongTermDebt",
                "ShortTermDebt",
                "Provisions",
                "WIP"
            }};

        public static AppEnums SystemAccounts = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "None",
                "AccountTypeYearResultTransfer",
                "DutyAccount",
                "AccountTypeSalesTaxPayable",
                "AccountTypeSalesTaxReceive",
                "ExchangeRateDif",
                "PennyDif",
                "VatRounding",
                "InvRevaluation",
                "InvLossProfit",
                "WithholdingSales",
                "WithholdingBuy",
                "SalesTaxOffset",
                "ExpenseFixedAssets",
                "ErrorAccount",
                "OilDuty",
                "ElectricityDuty",
                "GasDuty",
                "CoalDuty",
                "CO2Duty",
                "WaterDuty",
                "VATSettlement",
                "ManuallyReceivableVAT",
                "ManuallyPayableVAT",
            }};

        public static AppEnums DimActive = new AppEnums { Labels = new string[]
            {
                "NotActive","Active","Mandatory",
            }};

        public static AppEnums PaymentMethodTypes = new AppEnums { Labels = new string[]
            {
                "NetCash",
                "Days",
                "CurrWeek",
                "RunningMonth",
                "Prepaid",
                "Creditcard",
                "Factoring",
            }};

        public static AppEnums PaymentMethod = new AppEnums { Labels = new string[]
            {
                "VenderBankAccount",
                "IBAN",
                "PaymentMethod3",
                "PaymentMethod4",
                "PaymentMethod5",
                "+04",
                "None"
            }};

        public static AppEnums BankAccountType = new AppEnums { Labels = new string[]
            {
                "BankAccount",
                "IBAN",
            }};

        public static AppEnums PaymentCodeOption = new AppEnums { Labels = new string[]
            {
                "+71",
                "+73",
                "+75",
                "+04"
            }};

        public static AppEnums EDeliveryTypeVersion = new AppEnums { Labels = typeof(eDeliveryDocumentVersion).GetEnumNames() };
        public static AppEnums EDeliveryDocumentType = new AppEnums { Labels = typeof(eDeliveryDocumentType).GetEnumNames() };

        public static AppEnums ProductionRegister = new AppEnums { Labels = new string[]
            {
                "Nothing",
                "Reserved",
                "Deducted"
            }};

        public static AppEnums StorageRegister = new AppEnums { Labels = new string[]
            {
                "Nothing",
                "Reserved",
                "Movement"
            }};

        public static AppEnums StorageRegisterPurchage = new AppEnums { Labels = new string[]
            {
                "Nothing",
                "Ordered",
                "Received"
            }};

        public static AppEnums InvReservationType = new AppEnums { Labels = new string[]
            {
                "Movement",
                "Reserved",
                "Ordered"
            }};

        public static AppEnums CostDistribution = new AppEnums { Labels = new string[]
            {
                "CostValue",
                "Weight",
                "Volume",
                "Cartons",
            }};

        public static AppEnums PaymentDayMonth = new AppEnums { Labels = new string[]
            {
                "Days",
                "Months"
            }};

        public static AppEnums GLAccountType = new AppEnums { Labels = new string[]
            {
                "Ledger",
                "Debtor",
                "Creditor"
            }};

        public static AppEnums GLTransRefType = new AppEnums { Labels = new string[]
        {
            "Ledger",
            "Debtor",
            "Creditor",
            "Asset",
        }};

        public static AppEnums DebtorCreditor = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Debtor",
                "Creditor"
            }};

        public static AppEnums DebtorCreditorProspect = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Debtor",
                "Creditor",
                "Prospect"
            }};

        public static AppEnums DebtorCreditorProspectContact = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Debtor",
                "Creditor",
                "Prospect",
                "Contact",
                "Project"
            }};

        public static AppEnums FollowItemDebtor = new AppEnums { Labels = new string[]
            {
                "InventoryGroups",
                "Debtorgroups"
            }};

        public static AppEnums FollowItemCreditor = new AppEnums { Labels = new string[]
            {
                "InventoryGroups",
                "Creditorgroups"
            }};

        public static AppEnums GLJournalDate = new AppEnums { Labels = new string[]
            {
                "LineDate",
                "PostingDateToday",
                "PostingDateJob",
            }};

        public static AppEnums AssignVoucher = new AppEnums { Labels = new string[]
            {
                "ZeroBalance",
                "OneVoucherOnly",
                "PerLine",
            }};

        public static AppEnums GLFinancePeriodeState = new AppEnums { Labels = new string[]
            {
                "NotActive",
                "Open",
                "Blocked",
                "Closed",
            }};

        public static AppEnums DCPostType = new AppEnums { Labels = new string[]
            {
                "OtherDCcode",
                "Payment",
                "Prepayment",
                "PartialPayment",
                "Invoice",
                "Creditnote",
                "Fee",
                "Discount",
                "InterestFee",
                "CollectionLetter",
                "Collection",
                "WriteOff",
                "RoundOff",
                "ExchangeRateDif",
                "PennyDif",
                "VatRounding",
                "Cancellation",
                "PaymentCharge",
                "Primo",
            }};

        public static AppEnums ItemType = new AppEnums { Labels = new string[]
            {
                "Item",
                "Service",
                "BOM",
                "ProductionBOM",
            }};

        public static AppEnums CompanyTasks = new AppEnums { Labels = new string[]
            {
                "Owner",
                "BaseData",
                "FinancialYear",
                "GeneralLedger",
                "LedgerDailyJournal",
                "PhysicalVoucher",
                "Debtor",
                "Sales",
                "Inventory",
                "Project",
                "ProjectJournal",
                "UserTables",
                "Run User table Grp 1",
                "Run User table Grp 2",
                "Run User table Grp 3",
                "CRM",
                "InventoryJournal",
                "Creditor",
                "Purchase",
                "Production",
                "Tools",
                "Company",
                "CompanyDocuments",
            }};

        public static AppEnums CompanyPermissions = new AppEnums { Labels = new string[]
            {
                "NoAccess",
                "Readaccess",
                "Writeaccess",
                "Fullaccess",
            }};

        public static AppEnums VatLedger = new AppEnums { Labels = new string[]
            {
                "Optional",
                "MandatoryTax",
                "Fixed",
                "NoVATcode"
            }};

        public static AppEnums VatZones = new AppEnums { Labels = new string[]
            {
                "Domestic",
                "EUMember",
                "Abroad",
                "NoVATRegistration",
                "ExemptVat",
            }};

        public static AppEnums CompanyDocLayout = new AppEnums { Labels = new string[]
            {
                "Invoice",
                "Creditnote",
                "Packnote",
                "OrderConfirmation",
                "Offer",
                "PurchaseOrder",
                "Requisition",
                "PurchaseInvoice",
                "PurchasePacknote",
                "PickingList",
                "Receipt"
            }};

        public static AppEnums InvoiceDocType = new AppEnums { Labels = new string[]
            {
                "None",
                "oioubl",
                "peppol"
            }};


        public static AppEnums CompanyDoc = new AppEnums { Labels = new string[]
            {
                "Toolbar",
                "Icon",
                "CompanyLogo"
            }};

        public static AppEnums Language = new AppEnums { Labels = new string[]
            {
                "Default",
                "English",
                "Danish",
                "Swedish",
                "Norwegian",
                "Finnish",
                "German",
                "Spanish",
                "Portugal",
                "French",
                "Russian",
                "Dutch",
                "Turkish",
                "Italian",
                "Icelandic",
                "Poland",
                "CzechRepublic",
                "Latvia",
                "Estonia",
                "Lithuania",
                "Hungary",
                "Thailand",
                "Austria",
                "Switzerland",
                "UnitedStates",
                "Singapore",
                "Romania",
                "Arabic"
            }};

        public static AppEnums Theme = new AppEnums { Labels = new string[]
            {
                "Blue",
                "Dark",
                "Light",
                "Gray",
            }};

        public static AppEnums SplitType = new AppEnums { Labels = new string[]
            {
                "Allocation",
                "Accrual",
            }};

        public static AppEnums AccountSide = new AppEnums { Labels = new string[]
            {
                "Account",
                "OffsetAccount"
            }};

        public static AppEnums InvMovementType = new AppEnums { Labels = new string[]
            {
                "Movement",
                "Debtor",
                "Creditor",
                "Adjustment",
                "Counting",
                "ProfitLoss",
                "Obsolete",
                "ReportAsFinished",
                "IncludedInBOM",
                "Opening",
                "Project",
                "WarehouseMovement",
            }};

        public static AppEnums InvJournalMovementType = new AppEnums { Labels = new string[]
            {
                "Movement",
                "Sales",
                "Purchase",
                "Adjustment",
                "Counting",
                "ProfitLoss",
                "Obsolete",
                "ReportAsFinished",
                "IncludedInBOM",
                "Opening",
                "WarehouseMovement",
            }};

        public static AppEnums InventCostModel = new AppEnums { Labels = new string[]
            {
                "FixedCostPrice",
                "Average",
                "FIFO",
                "Manual",
            }};

        public static AppEnums GLDailyJournalPostedReference = new AppEnums { Labels = new string[]
            {
                "External",
                "LedgerDailyJournal",
                "DebtorInvoice",
                "CreditorInvoice",
                "ClosingSheet",
                "InvJournal",
                "ProjectJournal",
                "RecalcStorage",
                "Production",
                "TimeRegistration",
                "FixedAsset",
                "WIP",
                "ProjectOrder",
            }};

        public static AppEnums Menus = new AppEnums { Labels = new string[]
            {
                "GeneralLedger",
                "Debtor",
                "Creditor",
                "Inventory",
                "Project",
                "Company",
                "Tools",
                "None",
                "CRM",
            }};

        public static AppEnums SubMenus = new AppEnums { Labels = new string[]
            {
                "None",
                "QueriesandReports",
                "Maintenance",
                "AuditActivities",
                "Internal",
                "UserFields",
                "UserTables",
                "UserRights",
                "ReportGenerator",
                "Sales",
                "Production",
                "Assets",
                "Data",
                "Menus",
                "Labels",
                "JournalEntry",
                "InvoiceProposal",
            }};

        public static AppEnums ControlTypes = new AppEnums { Labels = new string[]
            {
                "ReportPreview",
                "UserDefinedTableControl",
                "ExportControl",
                "ImportControl",
                "ExternalCommand",
                "Plugin",
                "Form",
            }};

        public static AppEnums SupportType = new AppEnums { Labels = new string[]
            {
                "Question",
                "Help",
                "Remark",
                "Suggestion",
                "Error",
            }};

        public static AppEnums DepreciationPeriod = new AppEnums { Labels = new string[]
            {
                "PerMonth",
                "Quarter",
                "ThreeMonths",
                "HalfYear",
                "Yearly",
            }};

        public static AppEnums AccrualInterval = new AppEnums { Labels = new string[]
            {
                "PerDay",
                "PerMonth",
                "Months2",
                "Quarter",
                "Months4",
                "HalfYear",
                "Yearly",
                "Years2",
                "Years3",
                "Years4",
                "Years5",
            }};

        public static AppEnums RecurringMethod = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "PerMonth",
                "Months2",
                "Quarter",
                "Months4",
                "HalfYear",
                "Yearly",
                "Years2",
                "Years3",
                "Years4",
                "Years5",
                "Years6",
                "Years7",
                "Years8",
                "Years9",
                "Years10",
                "Week",
                "Week2",
            }};

        public static AppEnums VatPeriod = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "PerMonth",
                "Months2",
                "Quarter",
                "Months4",
                "HalfYear",
                "Yearly",
            }};

        public static AppEnums BOMMoveType = new AppEnums { Labels = new string[]
            {
                "SalesAndBuy",
                "Sales",
                "Buy",
                "ReportAsFinished"
            }};

        public static AppEnums BOMQtyType = new AppEnums { Labels = new string[]
            {
                "Proportional",
                "Fixed",
                "PerUnit",
            }};

        public static AppEnums SettleValueType = new AppEnums { Labels = new string[]
            {
                "Invoice",
                "Voucher",
                "RowId",
            }};

        public static AppEnums DebitCreditType = new AppEnums { Labels = new string[]
            {
                "Debit",
                "Credit"
            }};

        public static AppEnums DebetCreditPref = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Debit",
                "Credit"
            }};

        public static AppEnums BankImportInto = new AppEnums { Labels = new string[]
            {
                "Journal",
                "BankReconciliation"
            }};

        public static AppEnums PayrollType = new AppEnums { Labels = new string[]
            {
                "MiscCharges",
                "Salery",
                "Piecework",
                "AdvancePayment"
            }};

        public static AppEnums ItemPriceCalcMethods = new AppEnums { Labels = new string[]
            {
                "GeneralPriceSetup",
                "ItemSalesPrice",
                "CostPricePlusPct",
                "PurchasePricePlusPct",
            }};

        public static AppEnums CategoryType = new AppEnums { Labels = new string[]
            {
                "Sum",
                "Revenues",
                "Materials",
                "ExternalWork",
                "Labour",
                "Expenses",
                "Miscellaneous",
                "Other",
                "AccountTypeHeader",
                "Adjustment",
                "OnAccount",
            }};

        public static AppEnums GLTemplateType = new AppEnums { Labels = new string[]
            {
                "Accounts",
                "CalculationExpression"
            }};

        public static AppEnums PctChargeType = new AppEnums { Labels = new string[]
            {
                "PctOnCost",
                "PctOnSales",
                "AmountOnCost",
                "AmountOnSales",
            }};

        public static AppEnums ProjectPhase = new AppEnums { Labels = new string[]
            {
                "Created",
                "Offer",
                "Accepted",
                "InProgress",
                "ReportedAsFinished",
                "CompletedTask",
                "Pause",
            }};

        public static AppEnums Package = new AppEnums { Labels = new string[]
            {
                "StarterPackage",
                "BusinessPackage",
                "EnterprisePackage",
                "Univisor",
            }};

        public static AppEnums DebtorEmailType = new AppEnums { Labels = new string[]
            {
                "Invoice",
                "AccountStatement",
                "InterestNote",
                "CollectionLetter1",
                "CollectionLetter2",
                "CollectionLetter3",
                "Collection",
                "Packnote",
                "OrderConfirmation",
                "Offer",
                "PurchaseOrder",
                "Requisition",
                "PurchaseInvoice",
                "PaymentReminder",
                "PurchasePacknote",
                "PickingList",
            }};

        public static AppEnums SerieBatch = new AppEnums { Labels = new string[]
            {
                "None",
                "SerialNumber",
                "BatchNumber",
            }};

        public static AppEnums DateFormat = new AppEnums { Labels = new string[]
            {
                "Default",
                "dmy",
                "ymd",
                "mdy"
            }};

        public static AppEnums TotalOrLine = new AppEnums { Labels = new string[]
            {
                "Invoice",
                "InvoiceLines",
            }};

        public static AppEnums MarginOrRevenue = new AppEnums { Labels = new string[]
            {
                "DB",
                "Revenue"
            }};

        public static AppEnums MapType = new AppEnums { Labels = new string[]
            {
                "Account",
                "Invoice"
            }};

        public static AppEnums PagePos = new AppEnums { Labels = new string[]
            {
                "Bottom",
                "Top",
                "None",
            }};

        public static AppEnums DockingPosition = new AppEnums { Labels = new string[]
            {
                "NextTabPage",
                "Left",
                "Right",
                "Top",
                "Bottom"
            }};

        public static AppEnums AutoSettlement = new AppEnums { Labels = new string[]
            {
                "Matching",
                "Never",
                "Always",
            }};

        public static AppEnums NumberSerieType = new AppEnums { Labels = new string[]
            {
                "LedgerVoucher",
                "GenerateKey"
            }};

        public static AppEnums UseAlternative = new AppEnums { Labels = new string[]
            {
                "Never",
                "Always",
                "ZeroOnStock",
            }};

        public static AppEnums CostRecognitionType = new AppEnums { Labels = new string[]
            {
                "Expense",
                "WIP"
            }};

        public static AppEnums RevenueRecognitionType = new AppEnums { Labels = new string[]
            {
                "NonBillable",
                "Chargeable",
                "BillableSubtotals"
            }};

        public static AppEnums AssetStatusType = new AppEnums { Labels = new string[]
            {
                "Created",
                "InUse",
                "Hold",
                "Sold",
                "Disposed",
                "WrittenOff"
            }};

        public static AppEnums FAMTransCodes = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Depreciation",
                "WriteUp",
                "WriteDown",
                "WriteOff",
                "Acquisition",
                "Sale",
                "ReversedDepreciation",
                "ReversedAcquisition",
            }};

        public static AppEnums AssetDepreciationMethodType = new AppEnums { Labels = new string[]
            {
                "StraightLinePct",
                "StraightLineLife",
                "ReducingBalancePct",
                "ReducingBalanceLife",
                "ReducingBalanceMonthPct",
                "ImmediateWriteDown",
                "Manual",
                "FullyDepreciated"
            }};

        public static AppEnums PaymentStatus = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "FileSent",
                "InProcess",
                "Unsubscribed",
                "Rejected",
                "Reversed",
                "Error",
                "Received",
                "Resend",
                "Stop",
                "OnHold",
                "Dif",
                "Information",
                "Paid",
                "Pending",
                "ReadyToPay",
            }};

        public static AppEnums MandateStatus = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Register",
                "Unregister",
                "FileSent",
                "Registered",
                "Unregistered",
                "Error",
                "Change",
            }};

        public static AppEnums OrderType = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "SalesOrder",
                "PurchaseOrder",
                "Offer",
                "ProductionOrder",
                "Project",
                "InvoiceProposal",
                "TransferOrder"
            }};
        public static AppEnums NoneBankDayAction = new AppEnums { Labels = new string[]
            {
                string.Empty,
                "Before",
                "After",
            }};

        public static AppEnums Banks = new AppEnums { Labels = new string[]
            {
                "Arion",
                "Landsbanki",
                "Íslandbanki",
            }};

        public static AppEnums DebtorPaymentStatus = new AppEnums { Labels = new string[]
            {
                "Pending",
                "Ok",
                "Error",
            }};

        public static AppEnums CreditorBankApprovement = new AppEnums { Labels = new string[]
            {
                "Pending",
                "Approved",
            }};



        public static AppEnums SenderProvidor = new AppEnums { Labels = new string[]
            {
                "Default",
                "Microsoft 365",
                "EmailManager",
                "Torlatec e-mail Server"
            }};

        public static AppEnums RegistrationType = new AppEnums { Labels = new string[]
            {
                "Hours",
                "Transport"
            }};

        public static AppEnums DCBalanceMethod = new AppEnums { Labels = new string[]
            {
                "OpenTransaction",
                "CurBalance"
            }};

        public static AppEnums DutyCalculation = new AppEnums { Labels = new string[]
            {
                "AmountPerQty",
                "FixedAmount",
                "PctSalesValue",
                "PctCostValue",
                "Weight",
                "Volume",
            }};

        public static AppEnums DutyShowOnInvoice = new AppEnums { Labels = new string[]
            {
                "Orderline",
                "IncludeInPrice",
                "Hide",
                "OnceOnly",
                "OnceOnlySum",
            }};

        public static AppEnums WIPValue = new AppEnums { Labels = new string[]
            {
                "SalesValue",
                "CostValue",
            }};

        public static AppEnums UserType = new AppEnums { Labels = new string[]
            {
                "Standard",
                "Server",
                "WorkUser"
            }};

        public static AppEnums CrudAction = new AppEnums { Labels = new string[]
            {
                "Add",
                "Update",
                "Delete"
            }};

        public static AppEnums InvoicingMethod = new AppEnums { Labels = new string[]
            {
                "Project",
                "MasterProject",
                "NotInvoiceable"
            }};

        public static AppEnums FixedProfiles = new AppEnums { Labels = new string[]
            {
                "None",
                "Invoice",
                "ProjectTimeUser",
                "View",
            }};

        public static AppEnums VATCalcMethod = new AppEnums { Labels = new string[]
            {
                "GenVATTrans",
                "None",
                "EnteredVatAmount",
            }};

        public static AppEnums VATRateType = new AppEnums { Labels = new string[]
            {
                "Standard",
                "Reduced",
                "VeryReduced",
                "None",
                "Temporary",
            }};

        public static AppEnums VATMOSSType = new AppEnums { Labels = new string[]
            {
                "",
                "001",
                "002",
                "003",
                "004",
                "005",
                "006",
                "007",
                "008",
                "009",
                "020",
                "021",
                "022",
                "030",
                "031",
                "032",
            }};

        public static AppEnums TransToShow = new AppEnums { Labels = new string[]
            {
                "All",
                "OnlyOpen",
                "OnlyDueInvoices"
            }};
        public static AppEnums Numbers = new AppEnums { Labels = new string[]
            {
                "Zero","One","Two","Three","Four","Five","Six","Seven","Eight","Nine",
            }};
        public static AppEnums BankAccountStatus = new AppEnums
        {
            Labels = new string[]
            {
                "","Active","InActive"
            }
        };
        public static AppEnums StatusType = new AppEnums
        {
            Labels = new string[]
            {
                "ThisWeek", "ReportedAsReady", "Approved", "MissingEmpty", "ApprovedClosed", "ClosedEmpty", "ApprovedEmpty", "Missing"
            }
        };

        public static AppEnums ViewBin = new AppEnums
        {
            Labels = new string[]
            {
                "Inbox","ToApprove","Approved","Rejected","Waiting"
            }
        };

        public static AppEnums Bank = new AppEnums()
        {
            Labels = new string[]
            {
                "",
                "Alm.Brand Bank",
                "Andelskassen Fælleskassen",
                "Arbejdernes Landsbank",
                "BankNordik P/F",
                "Basisbank",
                "Nordoya Sparikassi",
                "Broager Sparekasse (LUKKET)",
                "Danske Andelskassers Bank",
                "Den Jyske Sparekasse",
                "Djurslands Bank",
                "Dragsholm Sparekasse",
                "Dronninglund Sparekasse (LUKKET)",
                "Betri",
                "Fanø Sparekasse",
                "Faster Andelskasse",
                "Folkesparekassen (LUKKET)",
                "Frørup Andelskasse",
                "Sydjysk Sparekasse",
                "Frøslev-Mollerup Sparekasse",
                "Fynske Bank",
                "Grønlandsbanken",
                "Handelsbanken",
                "Hvidbjerg Bank",
                "Ikano Bank",
                "Jutlander Bank (LUKKET)",
                "Jyske Bank",
                "Klim Sparekasse",
                "Københavns Andelskasse",
                "Kreditbanken",
                "Langå Sparekasse (LUKKET)",
                "Lollands Bank",
                "Lægernes Bank",
                "Lån og Spar Bank",
                "Merkur Andelskasse",
                "Middelfart Sparekasse",
                "Møns Bank",
                "Nordfyns Bank",
                "Nykredit Bank",
                "Ringkjøbing Landbobank",
                "Rise Flemløse Sparekasse",
                "Rønde Sparekasse",
                "Salling Bank (LUKKET)",
                "Saxo Privatbank",
                "Skjern Bank",
                "Spar Nord Bank",
                "Sparekassen Balling",
                "Sparekassen Bredebro",
                "Sparekassen Den Lille Bikube (LUKKET)",
                "Sparekassen Djursland",
                "Spks. for Nr.Nebel og Omegn",
                "Sparekassen Sjælland-Fyn",
                "Sparekassen Kronjylland",
                "Sparekassen Sjælland-Fyn",
                "Sparekassen Thy",
                "Sparekassen Danmark",
                "Suduroyar Sparikassi",
                "Swedbank",
                "Sydbank",
                "Sønderhå-Hørsted Sparekasse",
                "Totalbanken",
                "VestjyskBANK",
                "Nordjyske Bank (LUKKET)",
                "Empty",
                "Empty",
                "BankNordik Grønland"
            }
        };
        public static AppEnums BankRequestType = new AppEnums()
        {
            Labels = new string[]
            {
                "",
                "Create",
                "LinkToMaster",
                "RefreshToken",
                "BankTransactions",
                "TransOnDemand",
                "DownLoadBankStatement",
                "LoadBankStatement",
                "Certificate",
                "Unregister",
                "WebServiceInfo",
                "ConnectedCompany",
                "UpdateConnection",
                "Sync",
                "Event",
                "BankAccount",
                "TransSync"
            }
        };
        public static AppEnums BankAPI = new AppEnums()
        {
            Labels = new string[] { "", "BankData", "BEC", "SDC", "Nordea", "Bank Connect", "Mastercard Open Banking" }
        };
        public static AppEnums CamtType = new AppEnums()
        {
            Labels = new string[]
            {
                "",
                "camt.052","camt.053","camt.054"
            }
        };
        public static AppEnums LogType = new AppEnums
        {
            Labels = new string[]
            {
                "Info","Warning","Error"
            }
        };

        public static AppEnums IntraUnknownCountry = new AppEnums { Labels = new string[]
            {
                "",
                "EUCountry",
                "ThirdCountry",
            }};

        public static AppEnums DocumentStatus = new AppEnums { Labels = new string[]
            {
                "DocSent",
                "Error",
                "Attempt",
                "Ok"
            }};

        public static AppEnums ItemOrService = new AppEnums { Labels = new string[]
            {
                "",
                "Item",
                "Service"
            }};

        public static AppEnums CollectionPrinciple = new AppEnums { Labels = new string[]
            {
                "Standard",
                "Remaining"
            }};

        public static AppEnums AccountCompanyType = new AppEnums { Labels = new string[]
            {
                "Company",
                "Aps",
                "Ltd",
                "IVS",
                "I/S",
                "K/S",
                "Amba",
                "Ejerforening",
                "Andelsboligforening",
                "Forening",
                "Fond/Selvejende Institution",
                "Hovedaktionær",
                "Interessent",
                "Kommanditist",
                "Lønmodtager",
                "Offentlig virksomhed",
                "Personlig virksomhed",
                "Selvangivelse",
                "Dødsbo"
            }};

        public static AppEnums WorkspaceState = new AppEnums { Labels = new string[]
            {
                "Open",
                "Warning",
                "Blocked"
            }};

        public static AppEnums NemhandelStatus = new AppEnums { Labels = new string[]
            {
                "",
                "OK",
                "ActivateNemhandel",
                "DeactivateNemhandel",
                "UpdateRegistration",
                "ErrorRegistration"
            }};

        public static AppEnums PaymentExportFormat = new AppEnums { Labels = new string[]
            {
                "None",
                "-",
                "ISO20022 (DK)",
                "ISO20022 (NO)",
                "ISO20022 (NL)",
                "Danske Bank (CSV)",
                "Nordea (CSV)",
                "BankData (CSV)",
                "BEC (CSV)",
                "SDC (CSV)",
                "ISO20022 (DE)",
                "ISO20022 (EE)",
                "-",
                "ISO20022 (SE)",
                "ISO20022 (UK)",
                "ISO20022 (LT)",
                "ISO20022 (CH)",
            }};

        public static AppEnums DCDocType = new AppEnums { Labels = new string[]
            {
                "Email",
                "OIOIUBL (OIORASP)",
                "Peppol",
                "Betalingsservice",
                "Leverandørservice",
                "Claims",
                "SDD",
                "OIOUBL"
            }};

        public static AppEnums OIOUBLIncludeOptions = new AppEnums { Labels = new string[]
            {
                "Url",
                "Pdf",
                "None"
            }};

        public static AppEnums eDeliveryDocumentVersion = new AppEnums { Labels = new string[]
            {
                "OIOUBL 2.1"
            }};

        public static AppEnums eDeliveryDocumentType = new AppEnums { Labels = new string[]
            {
                "Invoice",
                "Creditnote"
            }};

        public static AppEnums PackagingCategory;

        public static AppEnums PackagingType = new AppEnums { Labels = new string[]
            {
                "",
                "PackagingBox",
                "Box",
                "Bottle",
                "Label",
                "EuroPallet",
                "DisposablePallet",
                "Protection",
                "Bucket",
                "StretchFilm",
                "Bag",
                "Tin",
                "Tray",
                "Can",
                "Casket",
                "Styrofoam",
                "Other",
                "Lid",
                "Drum",
                "Recycling",
                "BubbleWrap"
            }};

        public static AppEnums PackagingWasteSortingType = new AppEnums { Labels = new string[]
            {
                "",
                "RecyclingWaste",
                "ResidualWaste",
                "HazardousWaste",
            }};

        public static AppEnums PackagingRateLevel = new AppEnums { Labels = new string[]
            {
                "None",
                "LevelLow",
                "LevelMedium",
                "LevelHigh"
            }};

        public static AppEnums PackagingReportingType = new AppEnums { Labels = new string[]
            {
                "Packaging",
                "Batteries",
                "Electronic",
                "SingleUsePlastic"
            }};

        public static AppEnums InvPackagingConsumer = new AppEnums { Labels = new string[]
            {
                "",
                "BusinessConsumer",
                "Household",
            }};

        public static AppEnums DCPackagingConsumer = new AppEnums { Labels = new string[]
            {
                "BusinessConsumer",
                "Household",
            }};

        public static AppEnums Modules = new AppEnums { Labels = new string[]
            {
                "Finance",
                "Accounting",
                "AccountTypeFixedAsset",
                "Debtor",
                "Creditor",
                "Project",
                "Tools",
                "CRM",
                "Inventory",
                "Logistic",
                "Company",
                "Employee",
                "ProjectPlanning",
            }};

        public static AppEnums DocumentScanner = new AppEnums { Labels = new string[]
            {
                "None",
                "Paperflow",
                "TorlatecScan"}};

        public static AppEnums DebtorPaymFormatType = new AppEnums { Labels = new string[]
            {
                "Leverandørservice",
                "Betalingsservice",
                "Icelandic",
                "SEPA"
            }};

        public static AppEnums CompanyState = new AppEnums
        {
            Labels = new string[]
            {
                "Active",
                "Dissolved",
                "InBankruptcy",
                "UnderLiquidation",
                "UnderReassessment",
                "UnderReconstruction",
                "UnderDissolution"
            }
        };
                                 
        public static AppEnums DCFieldLogType = new AppEnums { Labels = new string[]
            {
                "BankDetails"
            }};

        public static AppEnums BankLogText;
        public static AppEnums BalanceMethod;
        public static AppEnums BalanceFormat;
        public static AppEnums DirectDebitScheme;
        public static AppEnums DateType;
        public static AppEnums IntSize;
        public static AppEnums PartnerCat;
        public static AppEnums Months;
        public static AppEnums Countries;
        public static AppEnums Currencies;
        public static AppEnums ItemUnit;
        public static AppEnums FollowUpAction;
        public static AppEnums CustomTypeCodes;
        public static AppEnums CampaignStatus;
        public static AppEnums CampaignType;
        public static AppEnums ContentTypes;
        public static AppEnums LedgerPostingTypes;
        public static AppEnums PaymentGroupingType;
        public static AppEnums WarehouseType;
        public static AppEnums TableBaseType;
        public static AppEnums TriggerType;
        public static AppEnums CompanyTypeType;
        public static AppEnums ContactTitle;
        public static AppEnums InternalType;
        public static AppEnums CustomFieldMask;
        public static AppEnums NotificationEvent;
        public static AppEnums NotificationLevel;
        public static AppEnums SubscriptionProduct;
        public static AppEnums SubscriptionPackage;

        public static AppEnums DCAccountType = new AppEnums()
        {
            Labels = new string[]
            {
                "",
                "Debtor",
                "Creditor",
                "Ledger",
                "Asset",
                "Inventory",
                "Project",
            }
        };

        AppEnums()    // hide this
        {
        }

        public AppEnums(string Name, string[] Labels)
        {
            this.Labels = Labels;
            if (UserAppEnums == null)
                UserAppEnums = new Dictionary<string, AppEnums>();
            UserAppEnums.Add(Name, this);
        }

        public int Count
        {
            get { return Labels.Length; }
        }

        public string[] GetLabels()
        {
            return Labels;
        }

        public string Label(int index)
        {
            return Labels[index];
        }

        public string ToString(int index)
        {
            var labels = Labels;
#if !SILVERLIGHT
            if (AppEnums.LookupEachCall && labels != null)
            {
                if ((uint)index < (uint)labels.Length)
                    return Localization.lookup(labels[index]);
            }
            else
#endif
            {
                var values = Values;
                if ((uint)index < (uint)values.Length)
                    return values[index];
            }
            return null;
        }
        public string ToString(bool isSet)
        {
            return ToString(isSet ? 1 : 0);
        }

#if !SILVERLIGHT
        public static bool LookupEachCall;
#endif

        public string[] Values
        {
            get
            {
                if (Text != null)
                    return Text;
                var labels = Labels;
                var values = new string[labels.Length];
                for (int i = 0; i < labels.Length; i++)
                {
                    var lab = labels[i];
                    values[i] = Localization.lookup(lab);
                }
                Text = values;
                return values;
            }
        }

        public int TryIndexOf(string value)
        {
            if (value != null)
            {
                if (value.Length > 0)
                {
                    var val = Values;
                    for (int i = 0; i < val.Length; i++)
                    {
                        if (string.Equals(val[i], value))
                            return i;
                    }
                    for (int i = 0; i < val.Length; i++)
                    {
                        if (string.Compare(val[i], value, StringComparison.CurrentCultureIgnoreCase) == 0)
                            return i;
                    }
                    int off = 0;
                    for (int i = 0; i < value.Length; i++)
                    {
                        var c = value[i];
                        if (c >= '0' && c <= '9')
                            off = off * 10 + (int)(c - '0');
                        else
                        {
                            off = -1;
                            break;
                        }
                    }
                    if (off >= 0)
                        return off;
                    var vlen = value.Length;
                    for (int i = 0; i < val.Length; i++)
                    {
                        if (string.Compare(val[i], 0, value, 0, vlen, StringComparison.CurrentCultureIgnoreCase) == 0)
                            return i;
                    }
                    val = Labels;
                    for (int i = 0; i < val.Length; i++)
                    {
                        if (string.Compare(val[i], value, StringComparison.CurrentCultureIgnoreCase) == 0)
                            return i;
                    }
                    if (value == "-")
                        return 0;
                }
                else
                {
                    if (string.IsNullOrEmpty(Values[0]))
                        return 0;
                }
            }
            else if (Values[0] == null)
                return 0;
            return -1;
        }

        public int IndexOf(string value)
        {
            var index = TryIndexOf(value);
            return index >= 0 ? index : 0;
        }

        static void InitPackagingCategory()
        {
            var labels = Enumerable.Repeat<string>(string.Empty, 89).ToArray();
            labels[0]  = Localization.lookup("");
            labels[1]  = Localization.lookup("Aluminum");
            labels[2]  = Localization.lookup("PlasticFlexible");
            labels[3]  = Localization.lookup("Glass");
            labels[4]  = Localization.lookup("FoodCartons");
            labels[5]  = Localization.lookup("Metal");
            labels[6]  = Localization.lookup("Cardboard");
            labels[7]  = Localization.lookup("Paper");
            labels[8]  = Localization.lookup("Wood");
            labels[9]  = Localization.lookup("Textile");
            labels[10] = Localization.lookup("Porcelain");
            labels[11] = Localization.lookup("Cork");
            labels[12] = Localization.lookup("Ceramics");
            labels[13] = Localization.lookup("Other");
            labels[14] = Localization.lookup("PlasticHard");
            labels[15] = Localization.lookup("PlasticPET");
            labels[16] = Localization.lookup("PlasticFoam");
            labels[40] = Localization.lookup("PortableBatteries");
            labels[41] = Localization.lookup("BatteriesLightTransport");
            labels[42] = Localization.lookup("ElectricVehicles");
            labels[43] = Localization.lookup("IndustrialBatteriesCat1");
            labels[44] = Localization.lookup("IndustrialBatteriesCat2");
            labels[45] = Localization.lookup("IgnitionBatteries");
            labels[60] = Localization.lookup("TemperatureExchangeEquipment");
            labels[61] = Localization.lookup("ScreensMonitorsEquitment");
            labels[62] = Localization.lookup("LightSources");
            labels[63] = Localization.lookup("LargeEquitment");
            labels[64] = Localization.lookup("SmallEquitment");
            labels[65] = Localization.lookup("SmallITTeleEquitment");
            labels[66] = Localization.lookup("SolarPanels");
            labels[80] = Localization.lookup("FoodContainers");
            labels[81] = Localization.lookup("Packagingbags");
            labels[82] = Localization.lookup("BeverageContainers");
            labels[83] = Localization.lookup("DrinkingCups");
            labels[84] = Localization.lookup("PlasticCarrierBags");
            labels[85] = Localization.lookup("WetWipes");
            labels[86] = Localization.lookup("Balloons");
            labels[87] = Localization.lookup("FiltersTobacco");
            PackagingCategory = new AppEnums() { Text = labels, Labels = labels };
        }

        static void InitBankLogText()
        {
            var labels = new string[45];
            labels[0] = Localization.lookup("None");
            labels[1] = Localization.lookup("NoAgreementExistsOBJ");
            labels[2] = Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("NotActive"), "AutoBanking");
            labels[3] = string.Concat(Localization.lookup("Missing"), " {0}");
            labels[4] = string.Concat("Refresh Token ", Localization.lookup("NotActive").ToLower(), " ", Localization.lookup("ExpireDate").ToLower(), " = {0}");
            labels[5] = string.Concat("Access Token ", Localization.lookup("Updated").ToLower());
            labels[6] = string.Concat(Localization.lookup("Missing"), " Refresh-Token");
            labels[7] = Localization.lookup("CouldNotFind") + " " + Localization.lookup("BankAccount") + ":{0}";
            labels[8] = Localization.lookup("HasNoActive") + " " + Localization.lookup("BankAccounts").ToLower();
            labels[9] = string.Concat(Localization.lookup("Error"), ":{0}");
            labels[10] = string.Concat("{0} ", Localization.lookup("Connection").ToLower(), " ", Localization.lookup("Deleted").ToLower(), ". {1}");
            labels[11] = string.Concat("{0} ", Localization.lookup("AccountDoesNotExist").ToLower(), " ({1}) {2}");
            labels[12] = string.Concat(Localization.lookup("Loaded"), " ", Localization.lookup("BankTransactions").ToLower(), "{0}");
            labels[13] = string.Concat(Localization.lookup("Loaded"), " ", Localization.lookup("BankTransactions").ToLower(), " (on-demand) {0}");
            labels[14] = string.Format(Localization.lookup("AlreadyExistOBJ"), Localization.lookup("BankTransactions"));
            labels[15] = string.Concat(Localization.lookup("Load"), " ", Localization.lookup("BankTransactions").ToLower(), " ", Localization.lookup("Error"), ":{0}");
            labels[16] = string.Concat(Localization.lookup("None"), " ", Localization.lookup("BankTransactions").ToLower());
            labels[17] = string.Concat(Localization.lookup("None"), " ", Localization.lookup("BankTransactions").ToLower(), " (on-demand)");
            labels[18] = string.Concat(Localization.lookup("Received"), " ", Localization.lookup("Statement").ToLower(), " ", Localization.lookup("File"), "-", Localization.lookup("Reference").ToLower(), ":{0}");
            labels[19] = string.Concat(Localization.lookup("Warning"), ":{0}");
            labels[20] = string.Concat(Localization.lookup("Certificate"), " ", Localization.lookup("Updated").ToLower());
            labels[21] = Localization.lookup("AccountDoesNotExist");
            labels[22] = Localization.lookup("AlreadyConnectedTo") + " {0}";
            labels[23] = Localization.lookup("Unknown") + " Service-Id:{0}";
            labels[24] = Localization.lookup("ConnectedTo") + " {0}";
            labels[25] = Localization.lookup("ConnectionTerminated");
            labels[26] = Localization.lookup("ConnectionCannotUnregister") + ". " + string.Format(Localization.lookup("CompaniesConnectedAgreement"), "{0}") + " ({1})";
            labels[27] = Localization.lookup("ConnectionRejected") + " {0}";
            labels[28] = Localization.lookup("BankStatementRejected") + " {0}";
            labels[29] = Localization.lookup("WebService") + " " + Localization.lookup("Info").ToLower();
            labels[30] = string.Concat(Localization.lookup("BankAccountMoreThanOne"), " ({0}) {1}");
            labels[31] = string.Concat(Localization.lookup("Loaded"), " ", Localization.lookup("BankTransactions").ToLower(), " ", Localization.lookup("ConnectedCompany").ToLower(), ": {0}");
            labels[32] = Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("NotActive"), "Aiia");
            labels[33] = string.Concat("{0} ", Localization.lookup("Connection").ToLower(), " ", Localization.lookup("Updated").ToLower());
            labels[34] = Localization.lookup("Updated") + " " + Localization.lookup("TransactionDetails").ToLower();
            labels[35] = string.Concat(Localization.lookup("ManualSynchronization"), " {0}");
            labels[36] = Localization.lookup("AiiaUpdateConnection");
            labels[37] = "Event processed";
            labels[38] = Localization.lookup("BankAccount") + " " + Localization.lookup("Registered").ToLower();
            labels[39] = Localization.lookup("BankAccount") + " " + Localization.lookup("Unregistered").ToLower();
            labels[40] = Localization.lookup("BankAccountNotRegistered");
            labels[41] = Localization.lookup("DuplicateTransDeleted") + " ({0})";
            labels[42] = string.Concat(Localization.lookup("DeleteDuplicateTrans"), " - ", Localization.lookup("Rejected").ToLower(), " {0}");
            labels[43] = string.Concat(Localization.lookup("None"), " ", Localization.lookup("BankTransactions").ToLower(), " (" + Localization.lookup("Synchronization") + ")");
            labels[44] = string.Concat(Localization.lookup("Loaded"), " ", Localization.lookup("BankTransactions").ToLower(), " (" + Localization.lookup("Synchronization") + ") {0}");
            BankLogText = new AppEnums() { Text = labels, Labels = labels };
        }

        static void InitBalanceMethod()
        {
            var text = new string[11];
            text[0] = Localization.lookup("Transactions");
            text[1] = Localization.lookup("Budget");
            var column = Localization.lookup("Column");
            text[2] = string.Format("{0}_A - {0}_B", column);
            text[3] = string.Format("({0}_A - {0}_B) / {0}_B * 100", column);
            text[4] = string.Format("100 + ({0}_A - {0}_B) / {0}_B * 100", column);
            text[5] = Localization.lookup("100Account");
            text[6] = string.Format("{0}_A + {0}_B", column);
            text[7] = string.Concat(Localization.lookup("Summation"), ": ", string.Format(Localization.lookup("FromTo"), "A", "B"));
            text[8] = Localization.lookup("JournalEntry");
            text[9] = Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Transactions"), Localization.lookup("Qty"));
            text[10] = Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Budget"), Localization.lookup("Qty"));
            BalanceMethod = new AppEnums() { Text = text, Labels = text };
        }

        static void InitBalanceFormat()
        {
            var text = new string[4];
            var decimals = Localization.lookup("Decimals");
            text[0] = "2 " + decimals;
            text[1] = "1 " + Localization.lookup("Decimal");
            text[2] = "0" + " " + decimals;
            text[3] = Localization.lookup("InThousands");
            BalanceFormat = new AppEnums() { Text = text, Labels = text };
        }

        static void InitIntSize()
        {
            string[] text;
            text = new string[] { "64", "32", "16", "8" };
            IntSize = new AppEnums() { Text = text, Labels = text };
            text = new string[] { "Datetime", "SmallDatetime", "Date" };
            DateType = new AppEnums() { Text = text, Labels = text };
            text = new string[] { "A", "B", "C", "D", "X", "E", "I", "U" };
            PartnerCat = new AppEnums() { Text = text, Labels = text };
            text = new string[] { string.Empty, "CORE", "B2B" };
            DirectDebitScheme = new AppEnums() { Text = text, Labels = text };
        }

        public static void Init(bool reset, Language res)
        {
            if (reset)
            {
                FieldInfo[] fields = typeof(AppEnums).GetFields(BindingFlags.Static | BindingFlags.Public);
                foreach (var f in fields)
                {
                    var E = GetAppEnumObject(f.Name);
                    if (E != null)
                        if (E.Labels != E.Text)
                            E.Text = null;
                }
            }

            InitBalanceMethod();
            InitBalanceFormat();
            InitBankLogText();
            InitPackagingCategory();
            VATMOSSType.Text = VATMOSSType.Labels;
            if (ContentTypes == null)
            {
                ContentTypes = new AppEnums() { Labels = typeof(ContentTypes).GetEnumNames() };
                LedgerPostingTypes = new AppEnums() { Labels = typeof(LedgerPostingType).GetEnumNames() };
                PaymentGroupingType = new AppEnums() { Labels = typeof(PaymentGroupingType).GetEnumNames() };
                WarehouseType = new AppEnums() { Labels = typeof(WarehouseType).GetEnumNames() };
                ContactTitle = new AppEnums() { Labels = typeof(ContactTitle).GetEnumNames() };
                InternalType = new AppEnums() { Labels = typeof(InternalType).GetEnumNames() };
                Months = new AppEnums() { Labels = DateTimeFormatInfo.CurrentInfo.MonthNames };
                NotificationEvent = new AppEnums() { Labels = typeof(NotificationEventFlags).GetEnumNames() };
                NotificationLevel = new AppEnums() { Labels = typeof(NotificationLevel).GetEnumNames() };
            }
            Months.Text = DateTimeFormatInfo.CurrentInfo.MonthNames;
            if (Currencies == null)
            {
                InitCurrencies();
            }
            if (ItemUnit == null)
                InitItemUnit();
            if (FollowUpAction == null)
                InitCrm();
            if (CustomTypeCodes == null)
                InitCustomTypeCode();
            if (IntSize == null)
                InitIntSize();
            if (TableBaseType == null)
                InitTableBaseType();
            if (CustomFieldMask == null)
                InitCustomFieldMask();
            if (Localization.hasLanguage(res))
            {
                initTransLogActions(res);
                TMRoundingSet(res);
            }
            if (SubscriptionProduct == null)
                SubscriptionProduct = new AppEnums() { Labels = typeof(SubscriptionProduct).GetEnumNames() };
            if (SubscriptionPackage == null)
                SubscriptionPackage = new AppEnums() { Labels = typeof(SubscriptionPackage).GetEnumNames() };
        }

        static void initTransLogActions(Language res)
        {
            var text = new string[10];
            text[0] = Localization.lookup("Cancel", res);
            text[1] = Localization.lookup("InvertSign", res);
            text[2] = Localization.ToLowerConditional("ChangeOBJ", "Account", res);
            text[3] = Localization.ToLowerConditional("DeleteOBJ", "Voucher", res);
            text[4] = Localization.ToLowerConditional("DeleteOBJ", "Journal", res);
            text[5] = Localization.ToLowerConditional("ChangeOBJ", "Date", res);
            text[6] = Localization.ToLowerConditional("RemoveOBJ", "Vat", res);
            text[7] = Localization.ToLowerConditional("AddOBJ", "Vat", res);
            text[8] = Localization.ToLowerConditional("ChangeOBJ", "DebtorAndCreditor", res);
            text[9] = Localization.ToLowerConditional("ChangeOBJ", "Amount", res);
            TransLogActions = new AppEnums() { Text = text, Labels = text };
        }

        public static AppEnums TransLogActions;

        static void TMRoundingSet(Language res)
        {
            var text = new string[8];
            var roundingUp = Localization.lookup("RoundingUp", res);
            var minutes = Localization.lookup("Minutes", res);
            var fullSuffix = minutes;
            text[0] = string.Format("{0} {1}-{2}", roundingUp, 5, fullSuffix);
            text[1] = string.Format("{0} {1}-{2}", roundingUp, 10, fullSuffix);
            text[2] = string.Format("{0} {1}-{2}", roundingUp, 15, fullSuffix);
            text[3] = string.Format("{0} {1}-{2}", roundingUp, 30, fullSuffix);

            var roundingDown = Localization.lookup("RoundingDown", res);
            text[4] = string.Format("{0} {1}-{2}", roundingDown, 5, fullSuffix);
            text[5] = string.Format("{0} {1}-{2}", roundingDown, 10, fullSuffix);
            text[6] = string.Format("{0} {1}-{2}", roundingDown, 15, fullSuffix);
            text[7] = string.Format("{0} {1}-{2}", roundingDown, 30, fullSuffix);

            TMRounding = new AppEnums() { Text = text, Labels = text };
        }

        public static AppEnums TMRounding;

        static void InitCurrencies()
        {
            var text = typeof(Currencies).GetEnumNames();
            text[0] = string.Empty;
            Currencies = new AppEnums() { Labels = text, Text = text };

            text = typeof(CountryCode).GetEnumNames();
            text[0] = string.Empty;
            Countries = new AppEnums() { Labels = text, Text = text };
        }

        static void InitItemUnit()
        {
            var text = typeof(ItemUnit).GetEnumNames();
            text[0] = string.Empty;
            ItemUnit = new AppEnums() { Labels = text };
        }

        static void InitCrm()
        {
            FollowUpAction = new AppEnums() { Labels = typeof(FollowUpAction).GetEnumNames() };
            CampaignStatus = new AppEnums() { Labels = typeof(CampaignStatus).GetEnumNames() };
            CampaignType = new AppEnums() { Labels = typeof(CampaignType).GetEnumNames() };
            TriggerType = new AppEnums() { Labels = typeof(TriggerType).GetEnumNames() };
            CompanyTypeType = new AppEnums() { Labels = typeof(CompanyTypeType).GetEnumNames() };
        }

        static void InitCustomTypeCode()
        {
            var text = typeof(CustomTypeCode).GetEnumNames();
            text[0] = string.Empty;
            CustomTypeCodes = new AppEnums() { Labels = text, Text = text };
        }
        static void InitCustomFieldMask()
        {
            var text = typeof(CustomFieldMask).GetEnumNames();
            text[0] = String.Empty;
            CustomFieldMask = new AppEnums() { Labels = text, Text = text };
        }
        static void InitTableBaseType()
        {
            TableBaseType = new AppEnums() { Labels = typeof(TableBaseType).GetEnumNames() };
        }

        public static AppEnums GetAppEnumObject(string name)
        {
            var f = typeof(AppEnums).GetField(name);
            if (f != null)
                return f.GetValue(null) as AppEnums;
            AppEnums appEnums;
            if (UserAppEnums != null && UserAppEnums.TryGetValue(name, out appEnums))
                return appEnums;
            return null;
        }

        public static string[] GetAppEnumsList()
        {
            var fields = typeof(AppEnums).GetFields(BindingFlags.Static | BindingFlags.Public);
            var strings = new string[fields.Length +
                                     (UserAppEnums != null ? UserAppEnums.Count : 0)];
            int i;
            for (i = 0; i < fields.Length; i++)
            {
                strings[i] = fields[i].Name;
            }
            if (UserAppEnums != null)
            {
                foreach (var key in UserAppEnums.Keys)
                {
                    strings[i++] = key;
                }
            }
            return strings;
        }

        public static string GetAppEnumValue(string name, int index)
        {
            var fld = GetAppEnumObject(name);
            return fld?.ToString(index);
        }

        public static string[] GetAppEnum(string name)
        {
            var fld = GetAppEnumObject(name);
            return fld?.Values;
        }
    }
}
