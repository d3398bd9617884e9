using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    // Enums of the data model. Where an AppEnums label list shows the values, the members follow
    // its order (the client maps a label to its index and casts it); the comment names that list.

    /// <summary>
    /// Document and order type, as returned by __DCType(): the order classes return 1 to 7, the
    /// delivery notes 8 and 9, ProjectOrder 12. Project (10) is the project movement of InvTrans.
    /// </summary>
    public enum DCType : byte
    {
        Debtor = 1, Order = 1, Creditor = 2, Purchase = 2, PurchaseOrder = 2, Offer = 3, Prospect = 3,
        Production = 4, InvReplenish = 7, DeliveryNote = 9, Project = 10, ProjectOrder = 12
    }

    public enum DCOrDebtorOrCreditor : byte { None, Debtor, Creditor }

    /// <summary>AppEnums.OrderType; the value is the order's __DCType().</summary>
    public enum OrderType : byte { None, SalesOrder, PurchaseOrder, Offer, ProductionOrder, Project, InvoiceProposal, TransferOrder }

    /// <summary>AppEnums.StorageRegister (also ProductionRegister and StorageRegisterPurchage).</summary>
    public enum StorageRegister : byte { None, Reserved, Movement }

    /// <summary>AppEnums.PaymentMethod.</summary>
    public enum PaymentTypes : byte { VendorBankAccount, IBAN, PaymentMethod3, PaymentMethod4, PaymentMethod5, PaymentCode04, None }

    /// <summary>AppEnums.PaymentMethodTypes.</summary>
    public enum PaymentMethodTypes : byte { NetCash, NetDays, EndWeek, EndMonth, Prepaid, Creditcard, Factoring }

    /// <summary>AppEnums.SettleValueType (None settles by invoice).</summary>
    public enum SettleValueType : byte { None, Voucher, RowId }

    /// <summary>AppEnums.RecurringMethod; takes the low 5 bits of the budget line flags.</summary>
    public enum RecurringMethod : byte
    {
        None, PerMonth, Months2, Quarter, Months4, HalfYear, Yearly, Years2, Years3, Years4, Years5,
        Years6, Years7, Years8, Years9, Years10, Week, Week2
    }

    public enum GLBudgetFlags : byte { Methods = 0x1F, Disable = 0x20, Active = 0x40 }

    /// <summary>AppEnums.VatZones.</summary>
    public enum VatZones : byte { Domestic, EUMember, Abroad, NoVATRegistration, ExemptVat }

    /// <summary>AppEnums.VatLedger.</summary>
    public enum VatOptions : byte { Optional, Mandatory, Fixed, NoVat }

    /// <summary>AppEnums.SystemAccounts; GLAccount tests 4, 5 and 13 as VAT and 6 to 8 and 15 as rounding.</summary>
    public enum SystemAccountTypes : byte
    {
        NotSet, None, YearResultTransfer, DutyAccount, SalesTaxPayable, SalesTaxReceive, ExchangeRateDif,
        PennyDif, VatRounding, InvRevaluation, InvLossProfit, WithholdingSales, WithholdingBuy, SalesTaxOffset,
        ExpenseFixedAssets, ErrorAccount, OilDuty, ElectricityDuty, GasDuty, CoalDuty, CO2Duty, WaterDuty,
        VATSettlement, ManuallyReceivableVAT, ManuallyPayableVAT
    }

    public enum LedgerPostingType : byte { Normal, Adjustment }

    /// <summary>AppEnums.TransLogActions (initTransLogActions).</summary>
    public enum TransLogActions : byte
    {
        Cancel, InvertSign, ChangeAccount, DeleteVoucher, DeleteJournal, ChangeDate, RemoveVat, AddVat, ChangeDCAccount, ChangeAmount
    }

    public enum eDeliveryDocumentType : byte { Invoice, CreditNote }
    public enum eDeliveryDocumentVersion : byte { OIOUBL21 }
    public enum OIOUBLIncludeOptions : byte { Url, Pdf, None }

    /// <summary>Countries (by their CountryCode number) whose documents go through Peppol.</summary>
    public enum PeppolSupportedCountries : byte { Denmark = (byte)CountryCode.Denmark }

    public enum NoneBankDayAction : byte { None, Before, After }
    public enum PaymentGroupingType : byte { None }
    public enum PaymentStatusLevel : byte
    {
        None, FileSent, InProcess, Unsubscribed, Rejected, Reversed, Error, Received, Resend, Stop, OnHold, Dif,
        Information, Paid, Pending, ReadyToPay
    }
    public enum MandateStatus : byte { None, Register, Unregister, FileSent, Registered, Unregistered, Error, Change }

    /// <summary>Bank communication log (BankLog, which holds its own MessageType).</summary>
    public enum LogTypeEnum : byte { Info, Warning, Error }
    public enum RequestTypeEnum : byte { None }
    public enum MapTypeEnum : byte { Account, Invoice }

    [Flags]
    public enum StatementLineFlags : byte
    {
        Void = 1, OnHold = 2, Primo = 4, InJournal = 8, HasPaymentCode = 16, PartialSettle = 32, FullSettle = 64,
        InvalidAmount = 128, Reconciled = FullSettle,
        MultiBank = 0 // no bit of the byte is left for it
    }

    /// <summary>Optional fields of a BankStatementLine record; saveFields and loadFields share them.</summary>
    [Flags]
    public enum LineBits
    {
        Invoice = 1, DocumentRef = 1 << 1, Account = 1 << 2, AccountType = 1 << 3, VoucherLine = 1 << 4, Vat = 1 << 5,
        OffsetAccountList = 1 << 6, TransType = 1 << 7, Settlement = 1 << 8, Dim1 = 1 << 9, Dim2 = 1 << 10, Dim3 = 1 << 11,
        Dim4 = 1 << 12, Dim5 = 1 << 13, IBAN = 1 << 14, SumMarked = 1 << 15, JournalText = 1 << 16, Note = 1 << 17,
        Info = 1 << 18, AmountCurrency = 1 << 19, Charge = 1 << 20, TransId = 1 << 21, Employee = 1 << 22
    }

    [Flags]
    public enum ProjectTransFlags : byte { Invoiced = 1, NotInvoiceable = 2, WIPPosted = 4 }

    /// <summary>AppEnums.RevenueRecognitionType.</summary>
    public enum RevenueRecognitionType : byte { NonBillable, Chargeable, BillableSubtotals }
    /// <summary>AppEnums.PctChargeType.</summary>
    public enum PrCategoryChargeType : byte { PctOnCost, PctOnSales, AmountOnCost, AmountOnSales }
    /// <summary>AppEnums.ProjectPhase.</summary>
    public enum ProjectPhase : byte { Created, Offer, Accepted, InProgress, ReportedAsFinished, CompletedTask, Pause }
    public enum ProjectPostedJournalType : byte { Spending, Income }
    /// <summary>AppEnums.RegistrationType.</summary>
    public enum RegistrationType : byte { Hours, Mileage }
    /// <summary>AppEnums.PayrollType.</summary>
    public enum PayrollType : byte { MiscCharges, Salary, Piecework, AdvancePayment }

    /// <summary>AppEnums.UseAlternative: never, always, or only when the item has no stock.</summary>
    public enum UseAlternativeItem : byte { NO, YES, ZeroOnStock }
    public enum WarehouseType : byte { Normal }
    /// <summary>AppEnums.SerieBatch; InvItem._SerialOrBatch.</summary>
    public enum ItemBatchSerialNo : byte { None, SerialNumber, BatchNumber }
    /// <summary>AppEnums.InvPackagingConsumer.</summary>
    public enum PackagingConsumer : byte { None, BusinessConsumer, Household }
    /// <summary>Set from the packaging category: below 40 packing, then batteries, electronics, single use.</summary>
    public enum ReportingType : byte { None, Packing, Batteries, Electronic, OneTimeUsePlastic }

    /// <summary>AppEnums.SupportType.</summary>
    public enum SupportType : byte { Question, Help, Remark, Suggestion, Error }
    /// <summary>AppEnums.SenderProvidor.</summary>
    public enum SenderProvidor : byte { Default, Microsoft365, EmailManager, TorlatecServer }
    public enum PayableDocumentScanners : byte { None, Azure, Paperflow }

    [Flags]
    public enum NotificationEventFlags { None = 0 }
    public enum NotificationLevel : byte { Info, Warning, Error }
    public enum TriggerType : byte { None }
    public enum TableBaseType : byte { Master, Transaction }

    /// <summary>Setup type of a CompanyGroup record (__SetupType); each kind has its own value.</summary>
    public enum CompanySetupType : byte { Debtor = 1, Creditor = 2, PaymentFileSetup = 3, DebtorFormt = 4, DebtorMessage = 5 }

    /// <summary>UserLayout.LayoutType, with the values its comment lists.</summary>
    public enum Layouts : byte
    {
        Overview = 0, Card = 1,
        Normal = 10, GL = 11, AP = 12, AR = 13, UD = 14, Inventory = 15, CRM = 16, FixedVoucher = 17, Project = 18, PY = 19,
        Cashmgr = 20, OpenOrder = 21, Prod = 22, Camp = 23, PropertyPanel = 30,
        List = 100, Form = 101, Range = 102,
        CompanyUI = 150, Menu = 151, Report = 152, Export = 153, Import = 154,
        DiscreteTimeSeries = 200, ContiguousTimeSeries = 201, DiscreteChronologicalSeries = 202, ContiguousChronologicalSeries = 203,
        Shape = 204, Annotation = 205, Equation = 206, ChartSerieLayout = 210, Point = 211, Series = 212, ColorEach = 213
    }

    /// <summary>DCType of a Contact (as CrmCampaignMemberType); used as byte.</summary>
    public static class DCTypes
    {
        public const byte Debtor = 1, Creditor = 2, Prospect = 3, Project = 5;
    }

    /// <summary>HTTP outcome of a DatevLog call, stored as a byte.</summary>
    public static class DatevLogStatus
    {
        public const byte None = 0, Success200 = 1, Processed202 = 2, BadRequest400 = 3, IncorrectInput401 = 4,
            SysConflict409 = 5, NotFound500 = 6;
    }

    /// <summary>Access of a user to one field of a table (Company.GetFieldRights).</summary>
    public class TableFieldRight
    {
        public enum FieldRight { No, Mandatory }
        public string Field;
        public int Rights;
    }
}
