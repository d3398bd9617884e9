/*
 * Supplies the display captions, the bindable client record for inventory groups, and a sort order
 * for item text records. InvGroupText has static properties that build a localized caption on
 * every read. Many of them pair two lookup keys through ConcatParenthesis. The Display attributes
 * on InvGroupClient name these properties through ResourceType, so each field label is fetched
 * from them by property name. InvGroupClient exposes the backing fields it inherits from
 * Torlatec.DataModel.InvGroup as properties whose setters store the value and then raise
 * PropertyChanged, so bound views refresh. InvItemTextSort orders InvItemTextClient objects by
 * name group, then item, then five variant fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using System.Windows;
using Torlatec.ClientTools.Util;
using Torlatec.DataModel;
using Newtonsoft.Json;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Caption source for the Display attributes below. Every getter calls Localization.lookup
    /// afresh on each read and nothing is cached, so the text reflects whatever lookup returns at
    /// that moment. The property names matter more than the keys, because attributes refer to them
    /// by name.
    /// </summary>
    public class InvGroupText
    {
        /// <summary>
        /// Name and Group return a single looked-up text, with no qualifier attached.
        /// </summary>
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Group { get { return Torlatec.ClientTools.Localization.lookup("Group"); } }
        /// <summary>
        /// Each of the work-in-progress captions passes two looked-up texts to ConcatParenthesis: a
        /// cost kind (Labour, Outlay, Materials, Adjustment) and either PostWIP or OffsetAccount.
        /// For example, Labour with PostWIP gives WorkInProgress, and Labour with OffsetAccount
        /// gives WorkInProgressOffset.
        /// </summary>
        public static string WorkInProgress { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Labour"), Localization.lookup("PostWIP")); } }
        public static string WorkInProgressOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Labour"), Localization.lookup("OffsetAccount")); } }
        public static string Outlay { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Outlay"), Localization.lookup("PostWIP")); } }
        public static string OutlayOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Outlay"), Localization.lookup("OffsetAccount")); } }
        public static string Materials { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Materials"), Localization.lookup("PostWIP")); } }
        public static string MaterialsOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Materials"), Localization.lookup("OffsetAccount")); } }
        public static string Adjustment { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Adjustment"), Localization.lookup("PostWIP")); } }
        public static string AdjustmentOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("Adjustment"), Localization.lookup("OffsetAccount")); } }
        /// <summary>
        /// InvoiceAdjustment is a plain lookup, while its offset variant adds the OffsetAccount
        /// qualifier. ReversedWIP below follows the same pattern.
        /// </summary>
        public static string InvoiceAdjustment { get { return Localization.lookup("InvoiceAdjustment"); } }
        public static string InvoiceAdjustmentOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("InvoiceAdjustment"), Localization.lookup("OffsetAccount")); } }
        /// <summary>
        /// The property is named ReversedWIP but reads the key ReverseWIP. Renaming either one does
        /// not change the other.
        /// </summary>
        public static string ReversedWIP { get { return Localization.lookup("ReverseWIP"); } }
        public static string ReversedWIPOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("ReverseWIP"), Localization.lookup("OffsetAccount")); } }
        public static string PostWIP { get { return Localization.lookup("PostWIP"); } }
        /// <summary>
        /// Suffix convention shared by the revenue, purchase, cost, VAT and VAT-operation captions:
        /// no suffix means Domestic, 1 means EUMember, 2 means Abroad, 3 means NoVATRegistration
        /// and 4 means ExemptVat. For example, RevenueAccount2 combines SalesAccount with Abroad.
        /// </summary>
        public static string RevenueAccount { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesAccount"), Localization.lookup("Domestic")); } }
        public static string RevenueAccount1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesAccount"), Localization.lookup("EUMember")); } }
        public static string RevenueAccount2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesAccount"), Localization.lookup("Abroad")); } }
        public static string RevenueAccount3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesAccount"), Localization.lookup("NoVATRegistration")); } }
        public static string RevenueAccount4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesAccount"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// The purchase account captions use the same five-way suffix scheme, with PurchaseAccount
        /// as the main text.
        /// </summary>
        public static string PurchaseAccount { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseAccount"), Localization.lookup("Domestic")); } }
        public static string PurchaseAccount1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseAccount"), Localization.lookup("EUMember")); } }
        public static string PurchaseAccount2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseAccount"), Localization.lookup("Abroad")); } }
        public static string PurchaseAccount3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseAccount"), Localization.lookup("NoVATRegistration")); } }
        public static string PurchaseAccount4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseAccount"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// The cost-of-goods series spells its domestic variant with an explicit 0 suffix. The
        /// unsuffixed CostAccount further down is a separate plain caption with no qualifier.
        /// </summary>
        public static string CostAccount0 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccountTypeCostOfGoods"), Localization.lookup("Domestic")); } }
        public static string CostAccount1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccountTypeCostOfGoods"), Localization.lookup("EUMember")); } }
        public static string CostAccount2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccountTypeCostOfGoods"), Localization.lookup("Abroad")); } }
        public static string CostAccount3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccountTypeCostOfGoods"), Localization.lookup("NoVATRegistration")); } }
        public static string CostAccount4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("AccountTypeCostOfGoods"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// The InvGroupClient.CostAccount property takes its label from this plain caption, not
        /// from CostAccount0.
        /// </summary>
        public static string CostAccount { get { return Localization.lookup("AccountTypeCostOfGoods"); } }
        /// <summary>
        /// InvAccount reads the key InventoryIssue. InvReceipt qualifies InvReceipt with
        /// InvJournal.
        /// </summary>
        public static string InvAccount { get { return Localization.lookup("InventoryIssue"); } }
        public static string InvReceipt { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("InvReceipt"), Localization.lookup("InvJournal")); } }
        /// <summary>
        /// LossProfit reads the key ProfitLossPurchase's neighbour ProfitLoss, and Revaluation
        /// reads InvRevaluation, so the property names and keys differ here as well.
        /// </summary>
        public static string LossProfit { get { return Localization.lookup("ProfitLoss"); } }
        public static string Revaluation { get { return Localization.lookup("InvRevaluation"); } }
        /// <summary>
        /// Sales VAT captions use the standard suffix scheme with the SalesVAT key.
        /// </summary>
        public static string SalesVat { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesVAT"), Localization.lookup("Domestic")); } }
        public static string SalesVat1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesVAT"), Localization.lookup("EUMember")); } }
        public static string SalesVat2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesVAT"), Localization.lookup("Abroad")); } }
        public static string SalesVat3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesVAT"), Localization.lookup("NoVATRegistration")); } }
        public static string SalesVat4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("SalesVAT"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// Purchase VAT captions use the standard suffix scheme with the PurchaseVAT key.
        /// </summary>
        public static string PurchaseVat { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseVAT"), Localization.lookup("Domestic")); } }
        public static string PurchaseVat1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseVAT"), Localization.lookup("EUMember")); } }
        public static string PurchaseVat2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseVAT"), Localization.lookup("Abroad")); } }
        public static string PurchaseVat3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseVAT"), Localization.lookup("NoVATRegistration")); } }
        public static string PurchaseVat4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("PurchaseVAT"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// The sales and purchase VAT-operation captions both use the VatOperation key. As a
        /// result, SalesVatOpr2 and PurchaseVatOpr2, for example, yield identical text.
        /// </summary>
        public static string SalesVatOpr { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("Domestic")); } }
        public static string SalesVatOpr1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("EUMember")); } }
        public static string SalesVatOpr2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("Abroad")); } }
        public static string SalesVatOpr3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("NoVATRegistration")); } }
        public static string SalesVatOpr4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("ExemptVat")); } }
        public static string PurchaseVatOpr { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("Domestic")); } }
        public static string PurchaseVatOpr1 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("EUMember")); } }
        public static string PurchaseVatOpr2 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("Abroad")); } }
        public static string PurchaseVatOpr3 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("NoVATRegistration")); } }
        public static string PurchaseVatOpr4 { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("VatOperation"), Localization.lookup("ExemptVat")); } }
        /// <summary>
        /// BomIncreaseValue reads the key IncreaseOfStockValue rather than a key matching its own
        /// name.
        /// </summary>
        public static string BomIssue { get { return Localization.lookup("BomIssue"); } }
        public static string BomReceipt { get { return Localization.lookup("BomReceipt"); } }
        public static string BomIncreaseValue { get { return Localization.lookup("IncreaseOfStockValue"); } }
        /// <summary>
        /// JournalOffset reverses the usual order: OffsetAccount comes first and InvJournal is the
        /// qualifier, unlike the offset captions above, where OffsetAccount is the second argument.
        /// </summary>
        public static string JournalOffset { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("OffsetAccount"), Torlatec.ClientTools.Localization.lookup("InvJournal")); } }
        public static string PostCostOfGoodSoldOnService { get { return Localization.lookup("PostCostOfGoodSoldOnService"); } }
        public static string ProfitLossPurchase { get { return Localization.lookup("ProfitLossPurchase"); } }
        /// <summary>
        /// Unit-conversion captions. FromTo reads the key From and ToFrom reads the key To.
        /// </summary>
        public static string Factor { get { return Localization.lookup("Factor"); } }
        public static string FromUnit { get { return Localization.lookup("FromUnit"); } }
        public static string ToUnit { get { return Localization.lookup("ToUnit"); } }
        public static string FromTo { get { return Localization.lookup("From"); } }
        public static string ToFrom { get { return Localization.lookup("To"); } }
    }

    /// <summary>
    /// Bindable inventory group record. Each setter assigns first and then notifies, without
    /// comparing against the old value, so assigning an identical value still raises
    /// PropertyChanged. Account-type properties carry ForeignKey attributes naming the table their
    /// string value refers to.
    /// </summary>
    [ClientTable(LabelKey="InventoryGroups")]
    public class InvGroupClient : Torlatec.DataModel.InvGroup, INotifyPropertyChanged
    {
        #region properties
        /// <summary>
        /// Group is the key of the record. It is required and limited to 20 characters.
        /// </summary>
        [StringLength(20)]
        [Display(Name = "Group", ResourceType = typeof(InvGroupText))]
        [Key]
        [Required]
        public string Group
        {
            get { return _Group; }
            set { _Group = value; NotifyPropertyChanged("Group"); }
        }
        /// <summary>
        /// Name is limited to 30 characters and has no Required attribute.
        /// </summary>
        [StringLength(30)]
        [Display(Name = "Name", ResourceType = typeof(InvGroupText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }
        /// <summary>
        /// IsDefault reads and writes the inherited field _Default, while the change notification
        /// uses the property name IsDefault. Its label comes from DCGroupText rather than
        /// InvGroupText.
        /// </summary>
        [Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
        public bool IsDefault
        {
            get { return _Default; }
            set { _Default = value; NotifyPropertyChanged("IsDefault"); }
        }
        /// <summary>
        /// UseFirstIfBlank also takes its label from DCGroupText.
        /// </summary>
        [Display(Name = "UseFirstIfBlank", ResourceType = typeof(DCGroupText))]
        public bool UseFirstIfBlank
        {
            get { return _UseFirstIfBlank; }
            set { _UseFirstIfBlank = value; NotifyPropertyChanged("UseFirstIfBlank"); }
        }
        /// <summary>
        /// The revenue accounts refer to GLAccount. Their suffixes 1 to 4 match the label suffixes
        /// in InvGroupText, so RevenueAccount1 is captioned with the EUMember qualifier.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount
        {
            get { return _RevenueAccount; }
            set { _RevenueAccount = value; NotifyPropertyChanged("RevenueAccount"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount1", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount1
        {
            get { return _RevenueAccount1; }
            set { _RevenueAccount1 = value; NotifyPropertyChanged("RevenueAccount1"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount2", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount2
        {
            get { return _RevenueAccount2; }
            set { _RevenueAccount2 = value; NotifyPropertyChanged("RevenueAccount2"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount3", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount3
        {
            get { return _RevenueAccount3; }
            set { _RevenueAccount3 = value; NotifyPropertyChanged("RevenueAccount3"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount4", ResourceType = typeof(InvGroupText))]
        public string RevenueAccount4
        {
            get { return _RevenueAccount4; }
            set { _RevenueAccount4 = value; NotifyPropertyChanged("RevenueAccount4"); }
        }
        /// <summary>
        /// The purchase accounts follow the same GLAccount reference and the same suffix-to-label
        /// mapping as the revenue accounts.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount
        {
            get { return _PurchaseAccount; }
            set { _PurchaseAccount = value; NotifyPropertyChanged("PurchaseAccount"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount1", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount1
        {
            get { return _PurchaseAccount1; }
            set { _PurchaseAccount1 = value; NotifyPropertyChanged("PurchaseAccount1"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount2", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount2
        {
            get { return _PurchaseAccount2; }
            set { _PurchaseAccount2 = value; NotifyPropertyChanged("PurchaseAccount2"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount3", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount3
        {
            get { return _PurchaseAccount3; }
            set { _PurchaseAccount3 = value; NotifyPropertyChanged("PurchaseAccount3"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "PurchaseAccount4", ResourceType = typeof(InvGroupText))]
        public string PurchaseAccount4
        {
            get { return _PurchaseAccount4; }
            set { _PurchaseAccount4 = value; NotifyPropertyChanged("PurchaseAccount4"); }
        }
        /// <summary>
        /// The CostAccount label uses the plain cost-of-goods caption. None of the suffixed
        /// CostAccount captions is bound to a property in this class.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount", ResourceType = typeof(InvGroupText))]
        public string CostAccount
        {
            get { return _CostAccount; }
            set { _CostAccount = value; NotifyPropertyChanged("CostAccount"); }
        }
        /// <summary>
        /// InvAccount is labelled with the InventoryIssue text and refers to GLAccount.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "InvAccount", ResourceType = typeof(InvGroupText))]
        public string InvAccount
        {
            get { return _InvAccount; }
            set { _InvAccount = value; NotifyPropertyChanged("InvAccount"); }
        }
        /// <summary>
        /// InvReceipt is labelled with the InvReceipt caption qualified by InvJournal.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "InvReceipt", ResourceType = typeof(InvGroupText))]
        public string InvReceipt
        {
            get { return _InvReceipt; }
            set { _InvReceipt = value; NotifyPropertyChanged("InvReceipt"); }
        }
        /// <summary>
        /// The VAT properties refer to the GLVat table rather than GLAccount, so their values are
        /// VAT codes, not account numbers.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat", ResourceType = typeof(InvGroupText))]
        public string SalesVat
        {
            get { return _SalesVat; }
            set { _SalesVat = value; NotifyPropertyChanged("SalesVat"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat1", ResourceType = typeof(InvGroupText))]
        public string SalesVat1
        {
            get { return _SalesVat1; }
            set { _SalesVat1 = value; NotifyPropertyChanged("SalesVat1"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat2", ResourceType = typeof(InvGroupText))]
        public string SalesVat2
        {
            get { return _SalesVat2; }
            set { _SalesVat2 = value; NotifyPropertyChanged("SalesVat2"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat3", ResourceType = typeof(InvGroupText))]
        public string SalesVat3
        {
            get { return _SalesVat3; }
            set { _SalesVat3 = value; NotifyPropertyChanged("SalesVat3"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "SalesVat4", ResourceType = typeof(InvGroupText))]
        public string SalesVat4
        {
            get { return _SalesVat4; }
            set { _SalesVat4 = value; NotifyPropertyChanged("SalesVat4"); }
        }

        /// <summary>
        /// The purchase VAT codes also refer to GLVat and use the same suffix labels as the sales
        /// VAT codes.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat
        {
            get { return _PurchaseVat; }
            set { _PurchaseVat = value; NotifyPropertyChanged("PurchaseVat"); }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat1", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat1
        {
            get { return _PurchaseVat1; }
            set { _PurchaseVat1 = value; NotifyPropertyChanged("PurchaseVat1"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat2", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat2
        {
            get { return _PurchaseVat2; }
            set { _PurchaseVat2 = value; NotifyPropertyChanged("PurchaseVat2"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat3", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat3
        {
            get { return _PurchaseVat3; }
            set { _PurchaseVat3 = value; NotifyPropertyChanged("PurchaseVat3"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "PurchaseVat4", ResourceType = typeof(InvGroupText))]
        public string PurchaseVat4
        {
            get { return _PurchaseVat4; }
            set { _PurchaseVat4 = value; NotifyPropertyChanged("PurchaseVat4"); }
        }
        /// <summary>
        /// The BOM posting accounts refer to GLAccount. BomIncreaseValue is labelled with the
        /// IncreaseOfStockValue text.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "BomIssue", ResourceType = typeof(InvGroupText))]
        public string BomIssue
        {
            get { return _BomIssue; }
            set { _BomIssue = value; NotifyPropertyChanged("BomIssue"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "BomReceipt", ResourceType = typeof(InvGroupText))]
        public string BomReceipt
        {
            get { return _BomReceipt; }
            set { _BomReceipt = value; NotifyPropertyChanged("BomReceipt"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "BomIncreaseValue", ResourceType = typeof(InvGroupText))]
        public string BomIncreaseValue
        {
            get { return _BomIncreaseValue; }
            set { _BomIncreaseValue = value; NotifyPropertyChanged("BomIncreaseValue"); }
        }
        /// <summary>
        /// JournalOffset is labelled with OffsetAccount qualified by InvJournal.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "JournalOffset", ResourceType = typeof(InvGroupText))]
        public string JournalOffset
        {
            get { return _JournalOffset; }
            set { _JournalOffset = value; NotifyPropertyChanged("JournalOffset"); }
        }

        /// <summary>
        /// GroupAccounting is an auto-property. It has no backing field from the base class and no
        /// change notification, so replacing the collection does not refresh bindings.
        /// </summary>
        public IEnumerable<DCGroupPostingClient> GroupAccounting { get; set; }

        /// <summary>
        /// LossProfit, Revaluation and ProfitLossPurchase refer to GLAccount and are labelled from
        /// InvGroupText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "LossProfit", ResourceType = typeof(InvGroupText))]
        public string LossProfit
        {
            get { return _LossProfit; }
            set { _LossProfit = value; NotifyPropertyChanged("LossProfit"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "Revaluation", ResourceType = typeof(InvGroupText))]
        public string Revaluation
        {
            get { return _Revaluation; }
            set { _Revaluation = value; NotifyPropertyChanged("Revaluation"); }
        }
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "ProfitLossPurchase", ResourceType = typeof(InvGroupText))]
        public string ProfitLossPurchase
        {
            get { return _ProfitLossPurchase; }
            set { _ProfitLossPurchase = value; NotifyPropertyChanged("ProfitLossPurchase"); }
        }
        /// <summary>
        /// TariffNumber is limited to 12 characters and takes its label from InventoryText.
        /// </summary>
        [StringLength(12)]
        [Display(Name = "TariffNumber", ResourceType = typeof(InventoryText))]
        public string TariffNumber
        {
            get { return _TariffNumber; }
            set { _TariffNumber = value; NotifyPropertyChanged("TariffNumber"); }
        }

        /// <summary>
        /// The stored field is a non-nullable CountryCode, exposed here as nullable. On read, a
        /// stored value of 0 is reported as null. On write, null is stored as CountryCode.Unknown
        /// and any other value is stored as given.
        /// </summary>
        [Display(Name = "CountryOfOrigin", ResourceType = typeof(InventoryText))]
        public CountryCode? CountryOfOrigin
        {
            get { return _CountryOfOrigin == 0 ? (CountryCode?)null : _CountryOfOrigin; }
            set { _CountryOfOrigin = value.HasValue ? value.Value : CountryCode.Unknown;  NotifyPropertyChanged("CountryOfOrigin"); }
        }
        /// <summary>
        /// AutoNumber refers to a NumberSerie record and is labelled from DCGroupText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        [Display(Name = "AutoNumber", ResourceType = typeof(DCGroupText))]
        public string AutoNumber
        {
            get { return _AutoNumber; }
            set { _AutoNumber = value; NotifyPropertyChanged("AutoNumber"); }
        }
        /// <summary>
        /// PostCostOfGoodSoldOnService is a plain flag with a label from InvGroupText. It has no
        /// foreign key.
        /// </summary>
        [Display(Name = "PostCostOfGoodSoldOnService", ResourceType = typeof(InvGroupText))]
        public bool PostCostOfGoodSoldOnService
        {
            get { return _PostCostOfGoodSoldOnService; }
            set { _PostCostOfGoodSoldOnService = value; NotifyPropertyChanged("PostCostOfGoodSoldOnService"); }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised by every property setter in this class except GroupAccounting's.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so code outside the setters can also request a refresh for a named property. It
        /// does nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        /// <summary>
        /// CalculatedFields returns the instance itself, so a binding path through it reaches the
        /// same properties and notifications.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// DutyGroup refers to InvDutyGroup and takes its label from InventoryText.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(InvDutyGroup))]
        [Display(Name = "DutyGroup", ResourceType = typeof(InventoryText))]
        public string DutyGroup { get { return _DutyGroup; } set { _DutyGroup = value; 
                NotifyPropertyChanged("DutyGroup");
            } }

        /// <summary>
        /// The property is named PrCategory, as is the referenced table. Its label key is
        /// ProjectCategory.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(PrCategory))]
        [Display(Name = "ProjectCategory", ResourceType = typeof(InventoryText))]
        public string PrCategory
        {
            get { return _PrCategory; }
            set
            {
                _PrCategory = value;
                NotifyPropertyChanged("PrCategory");
            }
        }

        /// <summary>
        /// CompanyRef is recomputed on every read from the inherited CompanyId through
        /// Global.CompanyRef. JsonIgnore keeps it out of JSON output, while the Reporting attribute
        /// marks it for reporting use.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(this.CompanyId); } }
    }

    /// <summary>
    /// Non-generic comparer for sorting InvItemTextClient records. Both arguments must be non-null
    /// InvItemTextClient instances: any other type makes the cast throw InvalidCastException, and a
    /// null argument throws NullReferenceException on the first field access.
    /// </summary>
    public class InvItemTextSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (InvItemTextClient)_x;
            var y = (InvItemTextClient)_y;
            // Compares field by field, and the first field that differs decides the order.
            // String.Compare is culture-sensitive and places null before any string. For example,
            // items "100" and "20" in the same name group sort with "100" first, because the
            // comparison is textual, not numeric.
            int value = String.Compare(x._ItemNameGroup, y._ItemNameGroup);
            if (value != 0)
                return value;
            value = String.Compare(x._Item, y._Item);
            if (value != 0)
                return value;
            // The variant fields are compared in order 1 to 5, each considered only when every
            // earlier field is equal.
            value = String.Compare(x._Variant1, y._Variant1);
            if (value != 0)
                return value;
            value = String.Compare(x._Variant2, y._Variant2);
            if (value != 0)
                return value;
            value = String.Compare(x._Variant3, y._Variant3);
            if (value != 0)
                return value;
            value = String.Compare(x._Variant4, y._Variant4);
            if (value != 0)
                return value;
            // The fifth variant is the last tie-breaker. If all seven fields match, the result is
            // 0 and the records count as equal.
            return String.Compare(x._Variant5, y._Variant5);
        }
    }
}
