/*
 * Supplies localized captions for general-ledger client models. Every static property calls
 * Localization.lookup on each read, so the text follows whatever language is active at that moment
 * and is not cached here. Display attributes that name GLTableText as their ResourceType read
 * these properties by name. The property name is therefore the contract with the models, while the
 * lookup key it passes can differ. A few captions are built from two lookups.
 */
using Torlatec.ClientTools;
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Renaming a property breaks every Display(Name=..., ResourceType=typeof(GLTableText)) that
    /// names it, such as Blocked on the dimension clients, but the lookup keys can change
    /// independently.
    /// </summary>
    public class GLTableText
    {
        public static string Account { get { return Localization.lookup("AccountNumber"); } }
        public static string DAccount { get { return Localization.lookup("DAccount"); } }
        public static string CAccount { get { return Localization.lookup("CAccount"); } }
        /// <summary>
        /// The property name and the key differ here: Name reads the "AccountName" text, not
        /// "Name".
        /// </summary>
        public static string Name { get { return Localization.lookup("AccountName"); } }
        public static string AccountType { get { return Localization.lookup("AccountType"); } }
        /// <summary>
        /// DimUsed reads "Dimensions", the same string the dimension client classes pass as their
        /// ClientTable LabelKey.
        /// </summary>
        public static string DimUsed { get { return Localization.lookup("Dimensions"); } }
        public static string Sum { get { return Localization.lookup("Sum"); } }
        public static string Vat { get { return Localization.lookup("Vat"); } }
        public static string BlockedInJournal { get { return Localization.lookup("BlockedInJournal"); } }
        public static string PageBreak { get { return Localization.lookup("PageBreak"); } }
        public static string Blocked { get { return Localization.lookup("Blocked"); } }
        public static string MandatoryTax { get { return Localization.lookup("MandatoryTax"); } }
        public static string SystemAccount { get { return Localization.lookup("SystemAccount"); } }
        public static string Percentage { get { return Localization.lookup("Percentage"); } }
        public static string CalculationExpression { get { return Localization.lookup("CalculationExpression"); } }
        /// <summary>
        /// SaveTotal, PrimoAccount, ExternalNo and IsReconciled below use the keys SaveIn, Primo,
        /// ExternalAccountNumber and Reconciled instead of their own names.
        /// </summary>
        public static string SaveTotal { get { return Localization.lookup("SaveIn"); } }
        public static string Hide { get { return Localization.lookup("Hide"); } }
        public static string CurBalance { get { return Localization.lookup("CurBalance"); } }
        public static string NewBalance { get { return Localization.lookup("NewBalance"); } }
        public static string Change { get { return Localization.lookup("Change"); } }
        public static string LastPeriod { get { return Localization.lookup("LastPeriod"); } }
        public static string PrimoAccount { get { return Localization.lookup("Primo"); } }
        public static string ExternalNo { get { return Localization.lookup("ExternalAccountNumber"); } }
        public static string ExternalName { get { return Localization.lookup("ExternalName"); } }
        public static string MandatoryCategory { get { return Localization.lookup("MandatoryCategory"); } }
        public static string IsReconciled { get { return Localization.lookup("Reconciled"); } }
        public static string DATEVAuto { get { return Localization.lookup("DATEVAuto"); } }
        public static string Interest { get { return Localization.lookup("Interest"); } }
        public static string ThisYear { get { return Localization.lookup("ThisYear"); } }
        /// <summary>
        /// Joins two lookups with a space char, so the debit or credit text always comes first. If
        /// the lookups give "Debit" and "This year", the caption is "Debit This year". CThisYear,
        /// DPrevYear and CPrevYear follow the same pattern.
        /// </summary>
        public static string DThisYear { get { return Localization.lookup("Debit") + ' ' + Localization.lookup("ThisYear"); } }
        public static string CThisYear { get { return Localization.lookup("Credit") + ' ' + Localization.lookup("ThisYear"); } }
        public static string PrevYear { get { return Localization.lookup("PrevYear"); } }
        public static string DPrevYear { get { return Localization.lookup("Debit") + ' ' + Localization.lookup("PrevYear"); } }
        public static string CPrevYear { get { return Localization.lookup("Credit") + ' ' + Localization.lookup("PrevYear"); } }
        public static string Total { get { return Localization.lookup("Total"); } }
        public static string DebetCreditPref { get { return Localization.lookup("DebetCreditPref"); } }
        public static string StandardAccount { get { return Localization.lookup("StandardAccount"); } }
        public static string CurBalanceCur { get { return Localization.lookup("CurBalanceCur"); } }
        public static string ConsolidationAccount { get { return Localization.lookup("ConsolidationAccount"); } }
        public static string BankConnect2Journal { get { return Localization.lookup("BankConnect2Journal"); } }
        public static string KeepOriginalText { get { return Localization.lookup("KeepOriginalText"); } }
        /// <summary>
        /// Util.ConcatParenthesis receives the Note text first and the Sheet text second.
        /// </summary>
        public static string SheetNote { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Note"), Localization.lookup("Sheet")); } }
        /// <summary>
        /// Uses the same helper as SheetNote, with the Comment text first and the Account text
        /// second.
        /// </summary>
        public static string AccountComment { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Comment"), Localization.lookup("Account")); } }
        public static string FindDC { get { return Localization.lookup("FindDC"); } }
        /// <summary>
        /// GroupCode reads the generic "Code" text, and GroupCategory reads "CategoryGrouping".
        /// </summary>
        public static string GroupCode { get { return Localization.lookup("Code"); } }
        public static string GroupCategory { get { return Localization.lookup("CategoryGrouping"); } }
        public static string Index { get { return Localization.lookup("Index"); } }
        /// <summary>
        /// Link is captioned with the "Reference" text.
        /// </summary>
        public static string Link { get { return Localization.lookup("Reference"); } }
        public static string WorkPaper { get { return Localization.lookup("WorkPaper"); } }
        /// <summary>
        /// Differs from AccountComment only in its second part, which here is the Sheet text.
        /// </summary>
        public static string SheetComment { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Comment"), Localization.lookup("Sheet")); } }
    }
}
