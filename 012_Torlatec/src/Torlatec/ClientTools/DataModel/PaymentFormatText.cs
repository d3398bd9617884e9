/*
 * Supplies the label texts for the payment-format properties. A Display attribute with Name and
 * ResourceType set to this class reads the public static property of that name. Each property
 * calls Localization.lookup at the moment it is read, so nothing is cached here. Several
 * properties look up a key that differs from their own name, and two build their text from more
 * than one piece.
 */
using System;
namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// All members are static getters. The property name, not the lookup key, must match the Name
    /// used in a Display attribute, so renaming a property breaks the attributes that refer to it.
    /// </summary>
    public class PaymentFormatText
    {
        public static string Format { get { return Localization.lookup("Format"); } }
        public static string Name { get { return Localization.lookup("Name"); } }
        public static string Account { get { return Localization.lookup("Account"); } }
        public static string BankAccount { get { return Localization.lookup("BankAccount"); } }
        public static string PaymentFormat { get { return Localization.lookup("PaymentFormat"); } }
        /// <summary>
        /// Property PaymentGrouping resolves the key "Grouping".
        /// </summary>
        public static string PaymentGrouping { get { return Localization.lookup("Grouping"); } }
        public static string Message { get { return Localization.lookup("Message"); } }
        public static string Code { get { return Localization.lookup("Code"); } }
        public static string Bank { get { return Localization.lookup("Bank"); } }
        public static string TestMarked { get { return Localization.lookup("TestMarked"); } }
        public static string Amount { get { return Localization.lookup("Amount"); } }
        /// <summary>
        /// Property CostGroup resolves the key "PurchaseCharge", so its name and key differ.
        /// </summary>
        public static string CostGroup { get { return Localization.lookup("PurchaseCharge"); } }
        public static string Text { get { return Localization.lookup("Text"); } }
        public static string NotificationText { get { return Localization.lookup("NotificationText"); } }
        public static string OurMessage { get { return Localization.lookup("OurMessage"); } }
        public static string DirectDebitId { get { return Localization.lookup("DirectDebitId"); } }
        public static string MandateAutoNumber { get { return Localization.lookup("MandateAutoNumber"); } }
        /// <summary>
        /// Used as the NoneBankDayAction label but looks up the key "BankDay".
        /// </summary>
        public static string NoneBankDayAction { get { return Localization.lookup("BankDay"); } }
        public static string AutoPosting { get { return Localization.lookup("AutoPosting"); } }
        public static string AmountPct { get { return Localization.lookup("AmountPct"); } }
        public static string PostOnCreditor { get { return Localization.lookup("PostOnCreditor"); } }
        public static string ExtendedDeliveryDeadline { get { return Localization.lookup("ExtendedDeliveryDeadline"); } }
        public static string InvoiceTextTemplate { get { return Localization.lookup("InvoiceTextTemplate"); } }
        public static string InvoiceText { get { return Localization.lookup("InvoiceText"); } }
        public static string RecievedDefaultInterestAccount { get { return Localization.lookup("RecievedDefaultInterestAccount"); } }
        public static string CapitalAccount { get { return Localization.lookup("CapitalAccount"); } }
        /// <summary>
        /// Two lookups joined with no separator. For example, if they returned "Fee" and "Account",
        /// the label would read "FeeAccount".
        /// </summary>
        public static string ClaimFeeAccount { get { return Localization.lookup("PaymentFee") + Localization.lookup("Account"); } }
        public static string ClearingBank { get { return Localization.lookup("ClearingBank"); } }
        public static string IdentificationMark { get { return Localization.lookup("IdentificationMark"); } }
        public static string FinalDueDateInterval { get { return Localization.lookup("FinalDueDateInterval"); } }
        public static string MinAmount { get { return Localization.lookup("MinAmount"); } }
        public static string BatchBooking { get { return Localization.lookup("BatchBooking"); } }
        public static string CutoffDays { get { return Localization.lookup("CutoffDays"); } }
        public static string CutoffTime { get { return Localization.lookup("CutoffTime"); } }
        public static string Type { get { return Localization.lookup("Type"); } }
        public static string FinalDueDateDays { get { return Localization.lookup("FinalDueDateDays"); } }
        public static string CancelClaimInterval { get { return Localization.lookup("CancelClaimInterval"); } }

        public static string CreatePaymentId { get { return Localization.lookup("CreatePaymentId"); } }
        /// <summary>
        /// Joins the "Text" lookup, one space, and 2 formatted through NumberConvert.ToString,
        /// giving for example "Text 2".
        /// </summary>
        public static string Text2 { get { return Localization.lookup("Text") + " " + Torlatec.Common.Utility.NumberConvert.ToString(2); } }
        /// <summary>
        /// The ExtendedText label resolves the key "ExtendedNotificationText".
        /// </summary>
        public static string ExtendedText { get { return Localization.lookup("ExtendedNotificationText"); } }
        /// <summary>
        /// Property Distribute resolves the key "Distribution".
        /// </summary>
        public static string Distribute { get { return Localization.lookup("Distribution"); } }
        public static string UseDebtorAccAsMandate { get { return Localization.lookup("UseDebtorAccAsMandate"); } }
        public static string BlockDisbursement { get { return Localization.lookup("BlockDisbursement"); } }
        public static string CollectionPrinciple { get { return Localization.lookup("CollectionPrinciple"); } }
        /// <summary>
        /// Property AllowEmptyInvoiceNo resolves the key "AllowTransWithoutInvoicNo". The key is
        /// spelled exactly this way, so a lookup with a corrected spelling would be a different
        /// key.
        /// </summary>
        public static string AllowEmptyInvoiceNo { get { return Localization.lookup("AllowTransWithoutInvoicNo"); } }
        public static string Debtorgroup { get { return Localization.lookup("Debtorgroup"); } }
        public static string InvoiceTextTemplateNoLines { get { return Localization.lookup("InvoiceTextTemplateNoLines"); } }
        public static string NewPaymentFormat { get { return Localization.lookup("NewPaymentFormat"); } }
        public static string NewPaymentFormatSDD { get { return Localization.lookup("NewPaymentFormatSDD"); } }
    }
}
