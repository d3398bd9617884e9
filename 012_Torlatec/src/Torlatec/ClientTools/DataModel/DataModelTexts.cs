/*
 * Supplies display labels as static string properties, with one class per data-model type plus
 * ZombieResource in TorlatecClient.Pages. Each getter passes a key spelled exactly like its own
 * property name to Localization.lookup and returns the result, so reading DCOrderText.Qty gives
 * lookup("Qty"). None of the classes has fields; they share only that lookup. Many keys repeat
 * across classes, and a repeated key gives the same text wherever it is read, because the same
 * string is passed. Renaming a property without changing its string, or the reverse, makes the
 * name and key diverge.
 */
using Torlatec.ClientTools;

namespace Torlatec.ClientTools.DataModel
{
    // Display labels of the data-model classes (ResourceType = typeof(...)); each is looked up
    // again on every read, so it follows the current language.
    public class BankImportFormatClientText
    {
        /// <summary>
        /// This class holds just one label. GLDailyJournalText.Journal passes the same "Journal"
        /// key, so both read the same text.
        /// </summary>
        public static string Journal => Localization.lookup("Journal");
    }
    /// <summary>
    /// Going by the keys, these are labels for group setup fields, mostly posting accounts and VAT
    /// settings. Within a class each name appears once, as C# requires, but across classes the same
    /// name is allowed and maps to the same key.
    /// </summary>
    public class DCGroupText
    {
        public static string AutoNumber => Localization.lookup("AutoNumber");
        public static string BankNotificationText => Localization.lookup("BankNotificationText");
        public static string CompressPosting => Localization.lookup("CompressPosting");
        public static string CurrencyAdjustment => Localization.lookup("CurrencyAdjustment");
        public static string DiscountAccount => Localization.lookup("DiscountAccount");
        public static string DiscountAccountOffset => Localization.lookup("DiscountAccountOffset");
        public static string DebGroup => Localization.lookup("DebGroup");
        public static string Displacement => Localization.lookup("Displacement");
        public static string EndDiscountAccount => Localization.lookup("EndDiscountAccount");
        public static string ExemptDuty => Localization.lookup("ExemptDuty");
        /// <summary>
        /// Group here, DCOrderText.Group, InvSumsText.Group and ProjectText.Group all pass the key
        /// "Group".
        /// </summary>
        public static string Group => Localization.lookup("Group");
        public static string InvGroup => Localization.lookup("InvGroup");
        public static string IsDefault => Localization.lookup("IsDefault");
        public static string MandatoryItem => Localization.lookup("MandatoryItem");
        /// <summary>
        /// Name passes the shared "Name" key, which EmployeeText, GLDailyJournalText,
        /// InvPriceListClientText, LayoutGroupClientText and ProjectText also read.
        /// </summary>
        public static string Name => Localization.lookup("Name");
        public static string PaymentFee => Localization.lookup("PaymentFee");
        public static string PurchasePosting => Localization.lookup("PurchasePosting");
        public static string ReceiptFollow => Localization.lookup("ReceiptFollow");
        public static string SettlementDiscountAccount => Localization.lookup("SettlementDiscountAccount");
        public static string State => Localization.lookup("State");
        /// <summary>
        /// The key is the property name letter for letter, "SummeryAccount", so the spelling of the
        /// string and the name must stay the same.
        /// </summary>
        public static string SummeryAccount => Localization.lookup("SummeryAccount");
        public static string UseFirstIfBlank => Localization.lookup("UseFirstIfBlank");
        /// <summary>
        /// Vat is looked up apart from Vat1 to Vat4, so the five can carry different texts.
        /// GLDailyJournalText.Vat passes this same key.
        /// </summary>
        public static string Vat => Localization.lookup("Vat");
        public static string Vat1 => Localization.lookup("Vat1");
        public static string Vat2 => Localization.lookup("Vat2");
        public static string Vat3 => Localization.lookup("Vat3");
        public static string Vat4 => Localization.lookup("Vat4");
    }
    /// <summary>
    /// The largest label set, covering order numbers, accounts, quantities, values and
    /// printed-state flags, going by the keys. Its keys overlap with DeliveryNoteLineText,
    /// InvSumsText, InvPriceListClientText, ProjectTransClientText and LayoutGroupClientText, so a
    /// translation entry used here often shows up there as well.
    /// </summary>
    public class DCOrderText
    {
        public static string AccountName => Localization.lookup("AccountName");
        public static string Approver => Localization.lookup("Approver");
        public static string BatchNumber => Localization.lookup("BatchNumber");
        public static string CAccount => Localization.lookup("CAccount");
        public static string Cartons => Localization.lookup("Cartons");
        public static string CashDiscount => Localization.lookup("CashDiscount");
        public static string Changed => Localization.lookup("Changed");
        public static string ConfirmPrinted => Localization.lookup("ConfirmPrinted");
        public static string ConsumeNow => Localization.lookup("ConsumeNow");
        public static string Consumed => Localization.lookup("Consumed");
        public static string Contact => Localization.lookup("Contact");
        public static string ContactName => Localization.lookup("ContactName");
        public static string CostAccount => Localization.lookup("CostAccount");
        public static string CostValue => Localization.lookup("CostValue");
        public static string Created => Localization.lookup("Created");
        public static string DAccount => Localization.lookup("DAccount");
        /// <summary>
        /// Date is read under the same key by DeliveryNoteLineText, EmployeeText,
        /// GLBudgetClientText, GLDailyJournalText, InvSumsText and ProjectTransClientText, so one
        /// text serves all seven classes.
        /// </summary>
        public static string Date => Localization.lookup("Date");
        public static string DeleteLine => Localization.lookup("DeleteLine");
        public static string DeliverNow => Localization.lookup("DeliverNow");
        public static string DeliveryAccount => Localization.lookup("DeliveryAccount");
        public static string DeliveryTerm => Localization.lookup("DeliveryTerm");
        /// <summary>
        /// Discount and DiscountPct are different keys. Discount is shared with
        /// InvPriceListClientText, and DiscountPct with ProjectTransClientText.
        /// </summary>
        public static string Discount => Localization.lookup("Discount");
        public static string DiscountPct => Localization.lookup("DiscountPct");
        public static string EndDiscountPct => Localization.lookup("EndDiscountPct");
        public static string Group => Localization.lookup("Group");
        public static string InvoiceAmount => Localization.lookup("InvoiceAmount");
        public static string InvoiceNumber => Localization.lookup("InvoiceNumber");
        public static string ItemIssueAccount => Localization.lookup("ItemIssueAccount");
        public static string ItemNumber => Localization.lookup("ItemNumber");
        public static string LastInvoice => Localization.lookup("LastInvoice");
        public static string LastPackNote => Localization.lookup("LastPackNote");
        public static string LastReportedFinished => Localization.lookup("LastReportedFinished");
        public static string Lines => Localization.lookup("Lines");
        public static string Location => Localization.lookup("Location");
        public static string NextInvoice => Localization.lookup("NextInvoice");
        public static string Note => Localization.lookup("Note");
        /// <summary>
        /// Offer and OfferNumber are separate keys. LayoutGroupClientText.Offer passes the same
        /// "Offer" key.
        /// </summary>
        public static string Offer => Localization.lookup("Offer");
        public static string OfferNumber => Localization.lookup("OfferNumber");
        public static string OfferPrinted => Localization.lookup("OfferPrinted");
        public static string OrderGroup => Localization.lookup("OrderGroup");
        public static string OrderNumber => Localization.lookup("OrderNumber");
        public static string OurRef => Localization.lookup("OurRef");
        /// <summary>
        /// PackNote is passed with a capital N, while LayoutGroupClientText.Packnote passes a
        /// lower-case n, so each string goes to lookup exactly as written.
        /// </summary>
        public static string PackNote => Localization.lookup("PackNote");
        public static string PicklistPrinted => Localization.lookup("PicklistPrinted");
        public static string Price => Localization.lookup("Price");
        public static string ProdItem => Localization.lookup("ProdItem");
        public static string ProdQty => Localization.lookup("ProdQty");
        public static string ProductionNumber => Localization.lookup("ProductionNumber");
        public static string ProjectCost => Localization.lookup("ProjectCost");
        public static string ProjectTotal => Localization.lookup("ProjectTotal");
        public static string PurchaseNumber => Localization.lookup("PurchaseNumber");
        public static string PurchaseOrder => Localization.lookup("PurchaseOrder");
        public static string PurchaseOrderPrinted => Localization.lookup("PurchaseOrderPrinted");
        public static string PurchaseValue => Localization.lookup("PurchaseValue");
        public static string PutOnStock => Localization.lookup("PutOnStock");
        /// <summary>
        /// Qty and QtyStr are separate keys. Qty is shared with DeliveryNoteLineText,
        /// InvPriceListClientText, InvSumsText and ProjectTransClientText.
        /// </summary>
        public static string Qty => Localization.lookup("Qty");
        public static string QtyDelivered => Localization.lookup("QtyDelivered");
        public static string QtyReceived => Localization.lookup("QtyReceived");
        public static string QtyStr => Localization.lookup("QtyStr");
        public static string ReceiveNow => Localization.lookup("ReceiveNow");
        public static string ReferenceNumber => Localization.lookup("ReferenceNumber");
        public static string Remaining => Localization.lookup("Remaining");
        public static string Remark => Localization.lookup("Remark");
        public static string Requisition => Localization.lookup("Requisition");
        public static string RequisitionPrinted => Localization.lookup("RequisitionPrinted");
        public static string RevenueAccount => Localization.lookup("RevenueAccount");
        public static string SalesOrder => Localization.lookup("SalesOrder");
        public static string SalesPrice => Localization.lookup("SalesPrice");
        /// <summary>
        /// CostValue and SalesValue also appear in InvSumsText under the same keys.
        /// </summary>
        public static string SalesValue => Localization.lookup("SalesValue");
        public static string Storage => Localization.lookup("Storage");
        public static string SubscriptionEnded => Localization.lookup("SubscriptionEnded");
        public static string Subtotal => Localization.lookup("Subtotal");
        /// <summary>
        /// Total is shared with GLDailyJournalText and TMJournalLineText, while Subtotal above is a
        /// key of its own.
        /// </summary>
        public static string Total => Localization.lookup("Total");
        /// <summary>
        /// ZombieResource.UpdatedAt in the other namespace passes this same key.
        /// </summary>
        public static string UpdatedAt => Localization.lookup("UpdatedAt");
        public static string UpdatingItems => Localization.lookup("UpdatingItems");
        public static string Warehouse => Localization.lookup("Warehouse");
        public static string Week => Localization.lookup("Week");
        public static string YourRef => Localization.lookup("YourRef");
    }
    /// <summary>
    /// Delivery note line labels. Date, Note, OrderNumber, Qty, ReferenceNumber, Remaining and Week
    /// are keys DCOrderText reads too, so a text for any of them appears under both classes.
    /// DateOnOrder, ExpectedDate, DeliveryNoteNumber and InvoiceRowId occur only here.
    /// </summary>
    public class DeliveryNoteLineText
    {
        public static string Date => Localization.lookup("Date");
        public static string DateOnOrder => Localization.lookup("DateOnOrder");
        public static string DeliveryNoteNumber => Localization.lookup("DeliveryNoteNumber");
        public static string ExpectedDate => Localization.lookup("ExpectedDate");
        public static string InvoiceRowId => Localization.lookup("InvoiceRowId");
        /// <summary>
        /// LineNumber is shared with GLDailyJournalText and ProjectTransClientText.
        /// </summary>
        public static string LineNumber => Localization.lookup("LineNumber");
        public static string Note => Localization.lookup("Note");
        public static string OrderNumber => Localization.lookup("OrderNumber");
        public static string Qty => Localization.lookup("Qty");
        public static string ReferenceNumber => Localization.lookup("ReferenceNumber");
        public static string Remaining => Localization.lookup("Remaining");
        /// <summary>
        /// Text is the same key that GLDailyJournalText.Text and ProjectTransClientText.Text read.
        /// </summary>
        public static string Text => Localization.lookup("Text");
        public static string Unit => Localization.lookup("Unit");
        public static string Week => Localization.lookup("Week");
    }
    /// <summary>
    /// Employee labels. Date, Description, Employee and Name are keys other classes read as well,
    /// while ApproveOnEmail, Calendar, Hours and Terminated occur only in this class.
    /// </summary>
    public class EmployeeText
    {
        public static string ApproveOnEmail => Localization.lookup("ApproveOnEmail");
        public static string Calendar => Localization.lookup("Calendar");
        public static string Date => Localization.lookup("Date");
        public static string Description => Localization.lookup("Description");
        /// <summary>
        /// Employee is also ProjectTransClientText.Employee, but EmployeeName there is a different
        /// key.
        /// </summary>
        public static string Employee => Localization.lookup("Employee");
        public static string Hours => Localization.lookup("Hours");
        public static string Name => Localization.lookup("Name");
        public static string Terminated => Localization.lookup("Terminated");
    }
    /// <summary>
    /// Budget line labels. Date and ToDate are separate keys, and Recurring and Adjustment occur
    /// only here.
    /// </summary>
    public class GLBudgetClientText
    {
        public static string Adjustment => Localization.lookup("Adjustment");
        public static string Amount => Localization.lookup("Amount");
        public static string Comment => Localization.lookup("Comment");
        public static string Date => Localization.lookup("Date");
        /// <summary>
        /// Disable is the same key that UserProfileText.Disable reads.
        /// </summary>
        public static string Disable => Localization.lookup("Disable");
        public static string Recurring => Localization.lookup("Recurring");
        public static string ToDate => Localization.lookup("ToDate");
    }
    /// <summary>
    /// Journal setup and journal line labels, covering amounts, VAT handling, voucher numbering,
    /// trace accounts and settlement flags. Names ending in Cur, such as AmountCur, CreditCur,
    /// DebitCur and TotalCur, are keys of their own, separate from Amount, Credit, Debit and Total.
    /// </summary>
    public class GLDailyJournalText
    {
        public static string Account => Localization.lookup("Account");
        public static string AccountType => Localization.lookup("AccountType");
        public static string Accrued => Localization.lookup("Accrued");
        public static string Allocated => Localization.lookup("Allocated");
        /// <summary>
        /// Amount is also read by GLBudgetClientText.Amount, while AmountBase and AmountCur are
        /// separate keys.
        /// </summary>
        public static string Amount => Localization.lookup("Amount");
        public static string AmountBase => Localization.lookup("AmountBase");
        public static string AmountCur => Localization.lookup("AmountCur");
        public static string AskOverwriteAmount => Localization.lookup("AskOverwriteAmount");
        public static string AssignVoucherNumber => Localization.lookup("AssignVoucherNumber");
        public static string AutoSave => Localization.lookup("AutoSave");
        public static string Blocked => Localization.lookup("Blocked");
        public static string Canceled => Localization.lookup("Canceled");
        public static string CheckForInvoice => Localization.lookup("CheckForInvoice");
        public static string Comment => Localization.lookup("Comment");
        public static string Converted => Localization.lookup("Converted");
        public static string Correction => Localization.lookup("Correction");
        public static string Credit => Localization.lookup("Credit");
        public static string CreditCur => Localization.lookup("CreditCur");
        public static string Currency => Localization.lookup("Currency");
        public static string DCAccount => Localization.lookup("DCAccount");
        public static string Date => Localization.lookup("Date");
        public static string DateFunction => Localization.lookup("DateFunction");
        public static string DateMustBeZero => Localization.lookup("DateMustBeZero");
        public static string Debit => Localization.lookup("Debit");
        public static string DebitCur => Localization.lookup("DebitCur");
        public static string DeletePostedLines => Localization.lookup("DeletePostedLines");
        public static string Deleted => Localization.lookup("Deleted");
        public static string DocumentDate => Localization.lookup("DocumentDate");
        public static string EmptyAccountOnHold => Localization.lookup("EmptyAccountOnHold");
        /// <summary>
        /// EnteredVatAmount is not the same key as GLSplitAccountText.VatEntered, so the two labels
        /// can differ.
        /// </summary>
        public static string EnteredVatAmount => Localization.lookup("EnteredVatAmount");
        public static string FeeCode => Localization.lookup("FeeCode");
        public static string FirstField => Localization.lookup("FirstField");
        public static string GenOffsetAmount => Localization.lookup("GenOffsetAmount");
        public static string GenerateVoucher => Localization.lookup("GenerateVoucher");
        public static string HasBankMatch => Localization.lookup("HasBankMatch");
        /// <summary>
        /// HasVoucher is shared with ProjectTransClientText, and so are NumberSerie and TransType
        /// below.
        /// </summary>
        public static string HasVoucher => Localization.lookup("HasVoucher");
        /// <summary>
        /// Invoice here and LayoutGroupClientText.Invoice pass the same key.
        /// </summary>
        public static string Invoice => Localization.lookup("Invoice");
        public static string Journal => Localization.lookup("Journal");
        public static string JournalPostedId => Localization.lookup("JournalPostedId");
        public static string JumpOnUnbalance => Localization.lookup("JumpOnUnbalance");
        public static string LedgerAccount => Localization.lookup("LedgerAccount");
        public static string LineNumber => Localization.lookup("LineNumber");
        public static string LookupId => Localization.lookup("LookupId");
        public static string ManualAllocation => Localization.lookup("ManualAllocation");
        public static string Modified => Localization.lookup("Modified");
        public static string Name => Localization.lookup("Name");
        public static string NewVoucherPerLine => Localization.lookup("NewVoucherPerLine");
        public static string NoVATCalculation => Localization.lookup("NoVATCalculation");
        public static string NumberOfLines => Localization.lookup("NumberOfLines");
        public static string NumberSerie => Localization.lookup("NumberSerie");
        public static string OffsetAccount => Localization.lookup("OffsetAccount");
        public static string OneVoucherForAll => Localization.lookup("OneVoucherForAll");
        public static string Open => Localization.lookup("Open");
        public static string Origin => Localization.lookup("Origin");
        public static string PostAccountType => Localization.lookup("PostAccountType");
        public static string PostCalculated => Localization.lookup("PostCalculated");
        public static string PostOffsetAccountType => Localization.lookup("PostOffsetAccountType");
        /// <summary>
        /// This property has the same name as the ProjectText class further down. Inside
        /// GLDailyJournalText the simple name ProjectText means this property, so code here must
        /// qualify the name to reach the class.
        /// </summary>
        public static string ProjectText => Localization.lookup("ProjectText");
        public static string Reconciled => Localization.lookup("Reconciled");
        public static string Reference => Localization.lookup("Reference");
        public static string ReferenceId => Localization.lookup("ReferenceId");
        public static string ReferenceName => Localization.lookup("ReferenceName");
        public static string SaveDocumentOnPayment => Localization.lookup("SaveDocumentOnPayment");
        public static string SettleValue => Localization.lookup("SettleValue");
        public static string Settlements => Localization.lookup("Settlements");
        public static string ShowUnbalance => Localization.lookup("ShowUnbalance");
        public static string Simulated => Localization.lookup("Simulated");
        public static string SourceAccount => Localization.lookup("SourceAccount");
        public static string Text => Localization.lookup("Text");
        public static string Total => Localization.lookup("Total");
        public static string TotalCur => Localization.lookup("TotalCur");
        /// <summary>
        /// The first trace account uses the bare key TraceAccount. The next ones run from
        /// TraceAccount2 to TraceAccount6, and there is no TraceAccount1 key.
        /// </summary>
        public static string TraceAccount => Localization.lookup("TraceAccount");
        public static string TraceAccount2 => Localization.lookup("TraceAccount2");
        public static string TraceAccount3 => Localization.lookup("TraceAccount3");
        public static string TraceAccount4 => Localization.lookup("TraceAccount4");
        public static string TraceAccount5 => Localization.lookup("TraceAccount5");
        public static string TraceAccount6 => Localization.lookup("TraceAccount6");
        public static string TransType => Localization.lookup("TransType");
        public static string TransactionType => Localization.lookup("TransactionType");
        public static string TwoVATCodes => Localization.lookup("TwoVATCodes");
        public static string UseApproved => Localization.lookup("UseApproved");
        public static string UseDCVat => Localization.lookup("UseDCVat");
        /// <summary>
        /// VATCalcMethod keeps its capitals in the key, just as VatAmount and VatOperation keep
        /// theirs.
        /// </summary>
        public static string VATCalcMethod => Localization.lookup("VATCalcMethod");
        public static string Vat => Localization.lookup("Vat");
        public static string VatAmount => Localization.lookup("VatAmount");
        public static string VatOperation => Localization.lookup("VatOperation");
        public static string Void => Localization.lookup("Void");
        public static string Voucher => Localization.lookup("Voucher");
        public static string VoucherLine => Localization.lookup("VoucherLine");
        public static string VoucherMustBeZero => Localization.lookup("VoucherMustBeZero");
        public static string VoucherPrefix => Localization.lookup("VoucherPrefix");
        public static string VoucherTotal => Localization.lookup("VoucherTotal");
        public static string Withholding => Localization.lookup("Withholding");
    }
    /// <summary>
    /// This class has a single label, and its key VatEntered occurs nowhere else here.
    /// </summary>
    public class GLSplitAccountText
    {
        public static string VatEntered => Localization.lookup("VatEntered");
    }
    /// <summary>
    /// ReportAsFinished and ReportAsFinishedDeep are two separate keys and occur only in this
    /// class.
    /// </summary>
    public class InvJournalLineLineText
    {
        public static string ReportAsFinished => Localization.lookup("ReportAsFinished");
        public static string ReportAsFinishedDeep => Localization.lookup("ReportAsFinishedDeep");
    }
    /// <summary>
    /// Packaging product labels. Type, Weight and the Packaging keys occur only in this class.
    /// </summary>
    public class InvPackagingProductText
    {
        public static string PackagingCategory => Localization.lookup("PackagingCategory");
        public static string PackagingConsumer => Localization.lookup("PackagingConsumer");
        public static string PackagingRateLevel => Localization.lookup("PackagingRateLevel");
        public static string Type => Localization.lookup("Type");
        public static string WasteSorting => Localization.lookup("WasteSorting");
        public static string Weight => Localization.lookup("Weight");
    }
    /// <summary>
    /// Price list labels: the AmountFrom/AmountTo and ValidFrom/ValidTo ranges, the debtor and
    /// creditor list keys, and price and discount columns. Discount, Name, Price and Qty are shared
    /// keys, while Item occurs only here and is not DCOrderText.ItemNumber.
    /// </summary>
    public class InvPriceListClientText
    {
        public static string AmountFrom => Localization.lookup("AmountFrom");
        public static string AmountTo => Localization.lookup("AmountTo");
        public static string Discount => Localization.lookup("Discount");
        public static string FixedContributionRate => Localization.lookup("FixedContributionRate");
        /// <summary>
        /// The key keeps the property's exact spelling, InclCreditnotes.
        /// </summary>
        public static string InclCreditnotes => Localization.lookup("InclCreditnotes");
        public static string Item => Localization.lookup("Item");
        public static string Name => Localization.lookup("Name");
        public static string OnceOnly => Localization.lookup("OnceOnly");
        public static string Pct => Localization.lookup("Pct");
        public static string Price => Localization.lookup("Price");
        public static string PriceList => Localization.lookup("PriceList");
        public static string PriceListCreditor => Localization.lookup("PriceListCreditor");
        public static string PriceListDebtor => Localization.lookup("PriceListDebtor");
        public static string PriceUpdate => Localization.lookup("PriceUpdate");
        public static string Qty => Localization.lookup("Qty");
        public static string RowNumber => Localization.lookup("RowNumber");
        public static string SalesCharge => Localization.lookup("SalesCharge");
        public static string ValidFrom => Localization.lookup("ValidFrom");
        public static string ValidTo => Localization.lookup("ValidTo");
    }
    public class InvSerieBatchText
    {
        public static string Expire => Localization.lookup("Expire");
    }
    /// <summary>
    /// Inventory summary columns. Every key except ItemGroup, ItemName and VatName is also read by
    /// another class, such as CostValue and SalesValue in DCOrderText.
    /// </summary>
    public class InvSumsText
    {
        public static string CostValue => Localization.lookup("CostValue");
        public static string Date => Localization.lookup("Date");
        /// <summary>
        /// Group and ItemGroup are different keys, so the two columns can carry different labels.
        /// </summary>
        public static string Group => Localization.lookup("Group");
        public static string ItemGroup => Localization.lookup("ItemGroup");
        public static string ItemName => Localization.lookup("ItemName");
        public static string ItemNumber => Localization.lookup("ItemNumber");
        public static string Qty => Localization.lookup("Qty");
        public static string SalesValue => Localization.lookup("SalesValue");
        public static string VatName => Localization.lookup("VatName");
    }
    /// <summary>
    /// This class holds a single label, Sorting, and no other class uses that key.
    /// </summary>
    public class InvWarehouseClientText
    {
        public static string Sorting => Localization.lookup("Sorting");
    }
    /// <summary>
    /// Labels for a layout group come in families per document. Invoice, Creditnote, Offer,
    /// OrderConfirmation and Packnote each have a bare key plus an Email key and a Rep key.
    /// Collection, InterestNote and Statement have only Email and Rep forms, some with Cur. The
    /// picking list pairs PickingListEmail with SalesPickingListRep.
    /// </summary>
    public class LayoutGroupClientText
    {
        public static string BankAccount => Localization.lookup("BankAccount");
        public static string BankGiro => Localization.lookup("BankGiro");
        public static string CollectionCurRep => Localization.lookup("CollectionCurRep");
        public static string CollectionEmail => Localization.lookup("CollectionEmail");
        public static string CollectionRep => Localization.lookup("CollectionRep");
        /// <summary>
        /// Creditnote, CreditnoteEmail and CreditnoteRep are passed with a lower-case n, exactly as
        /// the names are written.
        /// </summary>
        public static string Creditnote => Localization.lookup("Creditnote");
        public static string CreditnoteEmail => Localization.lookup("CreditnoteEmail");
        public static string CreditnoteRep => Localization.lookup("CreditnoteRep");
        public static string InterestNoteCurRep => Localization.lookup("InterestNoteCurRep");
        public static string InterestNoteEmail => Localization.lookup("InterestNoteEmail");
        public static string InterestNoteRep => Localization.lookup("InterestNoteRep");
        public static string Invoice => Localization.lookup("Invoice");
        public static string InvoiceEmail => Localization.lookup("InvoiceEmail");
        public static string InvoiceRep => Localization.lookup("InvoiceRep");
        public static string Name => Localization.lookup("Name");
        public static string Offer => Localization.lookup("Offer");
        public static string OfferEmail => Localization.lookup("OfferEmail");
        public static string OfferRep => Localization.lookup("OfferRep");
        public static string OrderConfirmation => Localization.lookup("OrderConfirmation");
        public static string OrderConfirmationEmail => Localization.lookup("OrderConfirmationEmail");
        public static string OrderConfirmationRep => Localization.lookup("OrderConfirmationRep");
        public static string Packnote => Localization.lookup("Packnote");
        public static string PacknoteEmail => Localization.lookup("PacknoteEmail");
        public static string PacknoteRep => Localization.lookup("PacknoteRep");
        public static string PickingListEmail => Localization.lookup("PickingListEmail");
        public static string SalesPickingListRep => Localization.lookup("SalesPickingListRep");
        public static string StatementCurEmail => Localization.lookup("StatementCurEmail");
        public static string StatementCurRep => Localization.lookup("StatementCurRep");
        public static string StatementEmail => Localization.lookup("StatementEmail");
        public static string StatementRep => Localization.lookup("StatementRep");
    }
    /// <summary>
    /// Payment term labels. The class has the same name as DCInvoiceClient's PaymentText property,
    /// and inside DCInvoiceClient the simple name means that property, so the class must be
    /// qualified there.
    /// </summary>
    public class PaymentText
    {
        public static string Days => Localization.lookup("Days");
        public static string Payment => Localization.lookup("Payment");
    }
    /// <summary>
    /// Project labels: header fields, work address and paired cost and sales keys. Labour,
    /// Materials, Expenses, ExternalWork, Miscellaneous, Other and Adjustment each have one Cost
    /// key and one Sales key. OnAccountSales has no cost partner.
    /// </summary>
    public class ProjectText
    {
        public static string AdjustmentCost => Localization.lookup("AdjustmentCost");
        public static string AdjustmentSales => Localization.lookup("AdjustmentSales");
        public static string Completion => Localization.lookup("Completion");
        public static string Description => Localization.lookup("Description");
        public static string EndDate => Localization.lookup("EndDate");
        public static string ExpensesCost => Localization.lookup("ExpensesCost");
        public static string ExpensesSales => Localization.lookup("ExpensesSales");
        public static string ExternalWorkCost => Localization.lookup("ExternalWorkCost");
        public static string ExternalWorkSales => Localization.lookup("ExternalWorkSales");
        public static string FixedPrice => Localization.lookup("FixedPrice");
        public static string Group => Localization.lookup("Group");
        public static string Installation => Localization.lookup("Installation");
        /// <summary>
        /// InvoiceAble is written with a capital A, while ProjectTransClientText.Invoiceable is
        /// not, so the two strings reach lookup differently.
        /// </summary>
        public static string InvoiceAble => Localization.lookup("InvoiceAble");
        public static string InvoicingMethod => Localization.lookup("InvoicingMethod");
        public static string LabourCost => Localization.lookup("LabourCost");
        public static string LabourSales => Localization.lookup("LabourSales");
        public static string MasterProject => Localization.lookup("MasterProject");
        public static string MaterialsCost => Localization.lookup("MaterialsCost");
        public static string MaterialsSales => Localization.lookup("MaterialsSales");
        public static string MiscellaneousCost => Localization.lookup("MiscellaneousCost");
        public static string MiscellaneousSales => Localization.lookup("MiscellaneousSales");
        public static string Name => Localization.lookup("Name");
        public static string OnAccountSales => Localization.lookup("OnAccountSales");
        public static string OtherCost => Localization.lookup("OtherCost");
        public static string OtherSales => Localization.lookup("OtherSales");
        public static string PersonInCharge => Localization.lookup("PersonInCharge");
        public static string Phase => Localization.lookup("Phase");
        public static string PrStandard => Localization.lookup("PrStandard");
        public static string PrType => Localization.lookup("PrType");
        public static string ProjectNumber => Localization.lookup("ProjectNumber");
        public static string Purchaser => Localization.lookup("Purchaser");
        public static string Revenue => Localization.lookup("Revenue");
        public static string RootProject => Localization.lookup("RootProject");
        public static string StartDate => Localization.lookup("StartDate");
        /// <summary>
        /// WIP is also ProjectTransClientText.WIP, but AutoWIP there is a separate key.
        /// </summary>
        public static string WIP => Localization.lookup("WIP");
        /// <summary>
        /// WorkAddress1 to WorkAddress3 are three keys, one for each address line, next to
        /// WorkCountry.
        /// </summary>
        public static string WorkAddress1 => Localization.lookup("WorkAddress1");
        public static string WorkAddress2 => Localization.lookup("WorkAddress2");
        public static string WorkAddress3 => Localization.lookup("WorkAddress3");
        public static string WorkCountry => Localization.lookup("WorkCountry");
    }
    /// <summary>
    /// Project transaction labels. Several keys pair an id with its name, such as Employee and
    /// EmployeeName, CreditorAccount and CreditorName, Project and ProjectName, and PayrollCategory
    /// and PayrollCategoryName. Each half of a pair is looked up on its own.
    /// </summary>
    public class ProjectTransClientText
    {
        public static string AnchorBudget => Localization.lookup("AnchorBudget");
        public static string AnchorBudgetRef => Localization.lookup("AnchorBudgetRef");
        public static string AutoWIP => Localization.lookup("AutoWIP");
        public static string Configuration => Localization.lookup("Configuration");
        public static string CostAmount => Localization.lookup("CostAmount");
        public static string CostPrice => Localization.lookup("CostPrice");
        public static string CreditorAccount => Localization.lookup("CreditorAccount");
        public static string CreditorName => Localization.lookup("CreditorName");
        public static string Date => Localization.lookup("Date");
        public static string Debtor => Localization.lookup("Debtor");
        public static string DiscountPct => Localization.lookup("DiscountPct");
        public static string Employee => Localization.lookup("Employee");
        public static string EmployeeHoursJournal => Localization.lookup("EmployeeHoursJournal");
        public static string EmployeeName => Localization.lookup("EmployeeName");
        public static string HasVoucher => Localization.lookup("HasVoucher");
        public static string Invoiceable => Localization.lookup("Invoiceable");
        /// <summary>
        /// Invoiceable, Invoiced and InvoicedOnInvoice are three separate keys.
        /// </summary>
        public static string Invoiced => Localization.lookup("Invoiced");
        public static string InvoicedOnInvoice => Localization.lookup("InvoicedOnInvoice");
        public static string LineNumber => Localization.lookup("LineNumber");
        public static string NumberSerie => Localization.lookup("NumberSerie");
        public static string PayrollCategory => Localization.lookup("PayrollCategory");
        public static string PayrollCategoryName => Localization.lookup("PayrollCategoryName");
        public static string PrCategory => Localization.lookup("PrCategory");
        public static string Project => Localization.lookup("Project");
        public static string ProjectForward => Localization.lookup("ProjectForward");
        public static string ProjectGroup => Localization.lookup("ProjectGroup");
        public static string ProjectName => Localization.lookup("ProjectName");
        public static string PurchasePrice => Localization.lookup("PurchasePrice");
        public static string Qty => Localization.lookup("Qty");
        public static string SalesAmount => Localization.lookup("SalesAmount");
        /// <summary>
        /// SalesPrice is shared with DCOrderText, but CostPrice and PurchasePrice occur only in
        /// this class.
        /// </summary>
        public static string SalesPrice => Localization.lookup("SalesPrice");
        public static string SendToOrder => Localization.lookup("SendToOrder");
        public static string Task => Localization.lookup("Task");
        public static string Text => Localization.lookup("Text");
        public static string TimeFrom => Localization.lookup("TimeFrom");
        public static string TimeTo => Localization.lookup("TimeTo");
        public static string TransType => Localization.lookup("TransType");
        public static string WIP => Localization.lookup("WIP");
        public static string WorkSpace => Localization.lookup("WorkSpace");
    }
    /// <summary>
    /// Support line labels. Comment and Created are shared keys, with Comment also used by
    /// GLBudgetClientText and GLDailyJournalText.
    /// </summary>
    public class SupportLineClientText
    {
        public static string Comment => Localization.lookup("Comment");
        public static string Created => Localization.lookup("Created");
    }
    /// <summary>
    /// Created is the same key that SupportLineClientText and DCOrderText read, while Closed,
    /// TicketType and Title occur only here.
    /// </summary>
    public class SupportTicketClientText
    {
        public static string Closed => Localization.lookup("Closed");
        public static string Created => Localization.lookup("Created");
        public static string TicketType => Localization.lookup("TicketType");
        public static string Title => Localization.lookup("Title");
    }
    /// <summary>
    /// Journal line labels. Day1 to Day7 are one key each, alongside the address, period,
    /// registration, status and vehicle keys.
    /// </summary>
    public class TMJournalLineText
    {
        public static string AddressFrom => Localization.lookup("AddressFrom");
        public static string AddressTo => Localization.lookup("AddressTo");
        public static string CopyLine => Localization.lookup("CopyLine");
        public static string Day1 => Localization.lookup("Day1");
        public static string Day2 => Localization.lookup("Day2");
        public static string Day3 => Localization.lookup("Day3");
        public static string Day4 => Localization.lookup("Day4");
        public static string Day5 => Localization.lookup("Day5");
        public static string Day6 => Localization.lookup("Day6");
        public static string Day7 => Localization.lookup("Day7");
        public static string Period => Localization.lookup("Period");
        public static string RegistrationType => Localization.lookup("RegistrationType");
        public static string Status => Localization.lookup("Status");
        public static string Total => Localization.lookup("Total");
        /// <summary>
        /// The key keeps the property's spelling, VechicleRegNo, letter for letter.
        /// </summary>
        public static string VechicleRegNo => Localization.lookup("VechicleRegNo");
    }
    /// <summary>
    /// User profile labels. Disable matches GLBudgetClientText.Disable, while Field, Profile,
    /// Rights and UserId occur only here.
    /// </summary>
    public class UserProfileText
    {
        public static string Disable => Localization.lookup("Disable");
        public static string Field => Localization.lookup("Field");
        public static string Profile => Localization.lookup("Profile");
        public static string Rights => Localization.lookup("Rights");
        public static string UserId => Localization.lookup("UserId");
    }
}

namespace TorlatecClient.Pages
{
    /// <summary>
    /// This class sits in TorlatecClient.Pages but calls the same Localization class through its
    /// full name; the file's using directive applies here as well. UpdatedAt passes the same key as
    /// DCOrderText.UpdatedAt.
    /// </summary>
    public class ZombieResource
    {
        public static string Attachment => Torlatec.ClientTools.Localization.lookup("Attachment");
        public static string HasDocs => Torlatec.ClientTools.Localization.lookup("HasDocs");
        public static string HasNotes => Torlatec.ClientTools.Localization.lookup("HasNotes");
        public static string UpdatedAt => Torlatec.ClientTools.Localization.lookup("UpdatedAt");
    }
}
