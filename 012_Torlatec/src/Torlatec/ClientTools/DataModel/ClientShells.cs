/*
 * Declares the client classes for many data-model entities. Most are one-line shells that add
 * INotifyPropertyChanged to their entity base with an event nothing raises, so they leave the
 * stored data unchanged. InvSerieBatchClient, ProjectBudgetLineClient and ProjectJournalLineClient
 * add properties over the base's backing fields and raise the event on each set. The last group
 * derives straight from bases and declares no interface of its own.
 */
using System.ComponentModel;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    // Client classes over entities whose columns no caller reads here: each makes its entity
    // usable as a client table (Global.Tables, GetRefClient, queries).
    public class AccountantClientInfoClient : AccountantClientInfo, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// Only code inside the declaring class can raise a field-like event, and these shells contain
    /// none, so a view bound to one of them gets no change notices from this event.
    /// </summary>
    public class BankImportFormatClient : BankImportFormat, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// A shell adds no members beyond the event; columns, keys and behaviour all come from the
    /// entity base.
    /// </summary>
    public class BankImportMapClient : BankImportMap, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class BankStatementLineClient : BankStatementLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class CreditorLayoutGroupClient : CreditorLayoutGroup, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class CreditorOrderCostClient : CreditorOrderCost, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class CreditorOrderCostLineClient : CreditorOrderCostLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class CreditorPaymentAccountClient : CreditorPaymentAccount, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class CreditorPriceListClient : CreditorPriceList, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class DebtorPriceListClient : DebtorPriceList, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class DebtorGroupClient : DebtorGroup, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// A new entity gets its client by adding one more line in this form, the class name being the
    /// entity name plus Client.
    /// </summary>
    public class EmpPayrollCategoryEmployeeClient : EmpPayrollCategoryEmployee, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class DebtorEmailSetupClient : DebtorEmailSetup, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class EmployeeCommissionClient : EmployeeCommission, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLBudgetClient : GLBudget, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLBudgetBudgetClient : GLBudgetBudget, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLBudgetLineClient : GLBudgetLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLClosingSheetClient : GLClosingSheet, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLClosingSheetLineClient : GLClosingSheetLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLDailyJournalPostedClient : GLDailyJournalPosted, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLOffsetAccountTemplateClient : GLOffsetAccountTemplate, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLOffsetAccountLineClient : GLOffsetAccountLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLReportTemplateClient : GLReportTemplate, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLReportLineClient : GLReportLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLSplitTemplateClient : GLSplitTemplate, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLSplitLineClient : GLSplitLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLSplitAccountClient : GLSplitAccount, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class GLStandardCharOfAccountClient : GLStandardCharOfAccount, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvDutyExemptClient : InvDutyExempt, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvDutyGroupLineClient : InvDutyGroupLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvItemStorageClient : InvItemStorage, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvJournalClient : InvJournal, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvJournalLineClient : InvJournalLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvJournalPostedClient : InvJournalPosted, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvPackagingProductClient : InvPackagingProduct, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvPackagingTransClient : InvPackagingTrans, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvPurchaseAccountClient : InvPurchaseAccount, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvReservationClient : InvReservation, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// Serial or batch number of an item. The till accepts a number only while QtyOpen, the
    /// quantity not yet sold, is above zero.
    /// </summary>
    public class InvSerieBatchClient : InvSerieBatch, INotifyPropertyChanged
    {
        /// <summary>
        /// Each setter writes the base's backing field and then raises PropertyChanged with the
        /// property name as a string literal, so renaming a property means changing the string too,
        /// or bound views miss the change.
        /// </summary>
        public string Item { get { return _Item; } set { _Item = value; NotifyPropertyChanged("Item"); } }
        public string Number { get { return _Number; } set { _Number = value; NotifyPropertyChanged("Number"); } }
        /// <summary>
        /// Worked out on every read, with no setter and no notice of its own: 10 received and 7
        /// sold give 3, 10 and 10 give 0, and 12 sold of 10 gives -2.
        /// </summary>
        public double QtyOpen { get { return _Qty - _QtySold; } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so code outside the class can raise a notice too, for instance for QtyOpen; with
        /// no subscriber the ?. call does nothing.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
    public class InvSerieBatchStorageClient : InvSerieBatchStorage, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvTransSerieBatchClient : InvTransSerieBatch, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvStandardVariantClient : InvStandardVariant, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvStandardVariantCombiClient : InvStandardVariantCombi, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvVariant2Client : InvVariant2, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvVariant3Client : InvVariant3, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvVariant4Client : InvVariant4, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvVariant5Client : InvVariant5, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvVariantCombiClient : InvVariantCombi, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class InvWarehouseClient : InvWarehouse, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class PaymentTermClient : PaymentTerm, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class PrStandardClient : PrStandard, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>Project budget line; the price lookup (ZenmeTor.Project) sets its prices.</summary>
    public class ProjectBudgetLineClient : ProjectBudgetLine, INotifyPropertyChanged
    {
        /// <summary>
        /// SalesPrice and CostPrice are set independently; nothing here derives one from the other
        /// or checks their range.
        /// </summary>
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }
        public double CostPrice { get { return _CostPrice; } set { _CostPrice = value; NotifyPropertyChanged("CostPrice"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters raise the event even when the new value equals the old one, so every assignment
        /// reaches subscribers.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
    public class ProjectCategoryClient : ProjectCategory, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class ProjectCategoryChargeClient : ProjectCategoryCharge, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// The client is named after Project while its base is PrJournal; the journal line and posted
    /// journal shells follow the same naming.
    /// </summary>
    public class ProjectJournalClient : PrJournal, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    /// <summary>
    /// Project journal line; the price lookup (ZenmeTor.Project) sets its prices and dimensions.
    /// </summary>
    public class ProjectJournalLineClient : PrJournalLine, INotifyPropertyChanged
    {
        public double SalesPrice { get { return _SalesPrice; } set { _SalesPrice = value; NotifyPropertyChanged("SalesPrice"); } }
        public double CostPrice { get { return _CostPrice; } set { _CostPrice = value; NotifyPropertyChanged("CostPrice"); } }
        /// <summary>
        /// Dimension1 to Dimension5 map one to one onto _Dim1 to _Dim5, and each set announces the
        /// Dimension name, not the field's name.
        /// </summary>
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
    public class ProjectJournalPostedClient : PrJournalPosted, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class ProjectOnAccountInvoiceLineClient : ProjectOnAccountInvoiceLine, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class TMApprovalSetupClient : TMApprovalSetup, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class UserProfileUserClient : UserProfileUser, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class UserProfileControlClient : UserProfileControl, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    public class UserPluginClient : UserPlugin, INotifyPropertyChanged { public event PropertyChangedEventHandler PropertyChanged; }
    // These entities (or client bases) raise PropertyChanged already.
    public class DebtorBudgetLineClient : DebtorBudgetLine { }
    /// <summary>
    /// No interface or event is declared here, so these classes add nothing to their bases.
    /// </summary>
    public class CreditorBudgetLineClient : CreditorBudgetLine { }
    public class FamClient : FAM { }
    public class FAMGroupClient : FAMGroup { }
    public class UserProfileClient : UserProfile { }
    /// <summary>
    /// FAMTransClient and FAMTransSumClient derive from other client classes rather than from
    /// entities, so they take over all of those clients' members and notices.
    /// </summary>
    public class FAMTransClient : GLTransClient { }
    public class FAMTransSumClient : GLTransSumClient { }
    /// <summary>
    /// Two classes over the same pivot base with identical members, so code can tell the category
    /// sum from the category type sum only by which class it holds.
    /// </summary>
    public class ProjectTransCategorySumClient : ProjectTransPivotBase { }
    public class ProjectTransCategoryTypeSumClient : ProjectTransPivotBase { }
}
