/*
 * Supplies localized column labels for voucher and attachment data, and a comparer that orders
 * documents by RowId with the highest first. Each label property calls Localization.lookup on
 * every read, so the text follows the current language. Composite labels join several lookups with
 * fixed literal parts such as " 2" or " (", which are not translated. UserDocsClient takes its
 * RowId, Size and DocumentGuid labels from this class through Display attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Display attributes that name this class as ResourceType read the public static property
    /// whose name equals their Name, so renaming a property here breaks those labels.
    /// </summary>
    public class VouchersClientText
    {
        ///<summary>Translates to: "Approved"</summary>
        public static string Approved { get { return Torlatec.ClientTools.Localization.lookup("Approved"); } }
        /// <summary>
        /// Built from the "Approved" key plus a literal " 2", so only the base word is translated.
        /// </summary>
        public static string Approved2 { get { return Torlatec.ClientTools.Localization.lookup("Approved") + " 2"; } }

        ///<summary>Translates to: "Approver (Name)"</summary>
        public static string ApproverName { get { return Torlatec.ClientTools.Localization.lookup("Approver") + " (" + Torlatec.ClientTools.Localization.lookup("Name") + ")"; } }

        ///<summary>Translates to: "Approver1 (Name)"</summary>
        public static string Approver1Name { get { return Torlatec.ClientTools.Localization.lookup("Approver") + "1 (" + Torlatec.ClientTools.Localization.lookup("Name") + ")"; } }

        ///<summary>Translates to: "Approver2 (Name)"</summary>
        public static string Approver2Name { get { return Torlatec.ClientTools.Localization.lookup("Approver") + "2 (" + Torlatec.ClientTools.Localization.lookup("Name") + ")"; } }

        ///<summary>Translates to: "Approver (LoginId)"</summary>
        public static string ApproverLogidId { get { return Torlatec.ClientTools.Localization.lookup("Approver") + " (" + Torlatec.ClientTools.Localization.lookup("LoginId") + ")"; } }

        ///<summary>Translates to: "LoginId"</summary>
        public static string UserLogidId { get { return Torlatec.ClientTools.Localization.lookup("LoginId"); } }

        ///<summary>Translates to: "Brugernavn"</summary>
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }

        ///<summary>Translates to: "Oprettet dato"</summary>
        public static string CreateDate { get { return Torlatec.ClientTools.Localization.lookup("CreateDate"); } }

        ///<summary>Translates to: "Bilag"</summary>
        public static string VoucherAttachment { get { return Torlatec.ClientTools.Localization.lookup("UserDocFile"); } }

        ///<summary>Translates to: "Tekst"</summary>
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }

        ///<summary>Translates to: "Type"</summary>
        public static string Fileextension { get { return Torlatec.ClientTools.Localization.lookup("UserDocumentType"); } }

        ///<summary>Translates to: "Indhold"</summary>
        public static string Content { get { return Torlatec.ClientTools.Localization.lookup("Content"); } }

        ///<summary>Translates to: "Beløb"</summary>
        public static string Amount { get { return Torlatec.ClientTools.Localization.lookup("Amount"); } }

        ///<summary>Translates to: "Bilagsdato"</summary>
        public static string DocumentDate { get { return Torlatec.ClientTools.Localization.lookup("DocumentDate"); } }

        ///<summary>Translates to: "Bog.dato"</summary>
        public static string PostingDate { get { return Torlatec.ClientTools.Localization.lookup("PostingDate"); } }

        ///<summary>Translates to: "Forfaldsdato"</summary>
        public static string PaymentDate { get { return Torlatec.ClientTools.Localization.lookup("PaymentDate"); } }

        ///<summary>Translates to: "Unikt Id"</summary>
        public static string RowId { get { return Torlatec.ClientTools.Localization.lookup("UniqueId"); } }

        ///<summary>Translates to: "Kreditor"</summary>
        public static string CreditorName { get { return Torlatec.ClientTools.Localization.lookup("CreditorName"); } }

        ///<summary>Translates to: "Konvolut"</summary>
        public static string Envelope { get { return Torlatec.ClientTools.Localization.lookup("Envelope"); } }

        /// <summary>
        /// Uses the same "Envelope" key as Envelope, so both properties show identical text.
        /// </summary>
        public static string InEnvelope { get { return Torlatec.ClientTools.Localization.lookup("Envelope"); } }

        ///<summary>Translates to: "Omkostningskonto"</summary>
        public static string CostAccount { get { return Torlatec.ClientTools.Localization.lookup("CostAccount"); } }

        ///<summary>Translates to: "Omkostningskonto (Name)"</summary>
        public static string CostAccountName { get { return Torlatec.ClientTools.Localization.lookup("CostAccount") + " (" + Torlatec.ClientTools.Localization.lookup("Name") + ")"; } }

        ///<summary>Translates to: "Udbetalingskonto"</summary>
        public static string PayAccount { get { return Torlatec.ClientTools.Localization.lookup("PaymentAccount"); } }

        ///<summary>Translates to: "Udbetalingskonto (Name)"</summary>
        public static string PayAccountName { get { return Torlatec.ClientTools.Localization.lookup("PaymentAccount") + " (" + Torlatec.ClientTools.Localization.lookup("Name") + ")"; } }

        ///<summary>Translates to: "Approver"</summary>
        public static string Approver { get { return Torlatec.ClientTools.Localization.lookup("Approver"); } }
        /// <summary>
        /// Approver1 and Approver2 append " 1" or " 2" after a space, unlike Approver1Name and
        /// Approver2Name, which put the digit directly after the translated word.
        /// </summary>
        public static string Approver1 { get { return Torlatec.ClientTools.Localization.lookup("Approver") + " 1"; } }
        public static string Approver2 { get { return Torlatec.ClientTools.Localization.lookup("Approver") + " 2"; } }

        /// <summary>
        /// Numbered in the same way as Approver1 and Approver2: the "ApprovedOn" text followed by "
        /// 1" or " 2".
        /// </summary>
        public static string ApprovedOn1 { get { return Torlatec.ClientTools.Localization.lookup("ApprovedOn") + " 1"; } }
        public static string ApprovedOn2 { get { return Torlatec.ClientTools.Localization.lookup("ApprovedOn") + " 2"; } }

        ///<summary>Translates to: "Payment method"</summary>
        public static string PaymentMethod { get { return Torlatec.ClientTools.Localization.lookup("PaymentMethod"); } }

        ///<summary>Translates to: "Fik-Nr"</summary>
        public static string PaymentId { get { return Torlatec.ClientTools.Localization.lookup("PaymentId"); } }

        ///<summary>Translates to: "Instruks"</summary>
        public static string PostingInstruction { get { return Torlatec.ClientTools.Localization.lookup("InstructionNote"); } }

        ///<summary>Translates to: "PurchaseNo"</summary>
        public static string PurchaseNumber { get { return Torlatec.ClientTools.Localization.lookup("CreditorOrderSerie"); } }

        ///<summary>Translates to: "CreditorAccount"</summary>
        public static string CreditorAccount { get { return Torlatec.ClientTools.Localization.lookup("CreditorsAccount"); } }

        /// <summary>
        /// Plain lookup of the "Action" key, with the property name matching the key.
        /// </summary>
        public static string Action { get { return Torlatec.ClientTools.Localization.lookup("Action"); } }

        ///<summary>Translates to: "Attached"</summary>
        public static string Attached { get { return Torlatec.ClientTools.Localization.lookup("Attached"); } }

        ///<summary>Translates to: "Bilagscan"</summary>
        public static string SentToBilagscan { get { return Torlatec.ClientTools.Localization.lookup("Bilagscan"); } }

        /// <summary>
        /// The key here, DocumentScanSent, differs from the property name, as with several others:
        /// RowId uses UniqueId and VoucherAttachment uses UserDocFile.
        /// </summary>
        public static string SentToScanner { get { return Torlatec.ClientTools.Localization.lookup("DocumentScanSent"); } }

        ///<summary>Translates to: "Indsat"</summary>
        public static string InJournal { get { return Torlatec.ClientTools.Localization.lookup("TransferedToJournal"); } }

        ///<summary>Translates to: "Størrelse"</summary>
        public static string Size { get { return Torlatec.ClientTools.Localization.lookup("Size"); } }

        ///<summary>Translates to: "Reference"</summary>
        public static string Reference { get { return Torlatec.ClientTools.Localization.lookup("Reference"); } }

        ///<summary>Translates to: "Folder"</summary>
        public static string Folder { get { return Torlatec.ClientTools.Localization.lookup("Folder"); } }

        ///<summary>Translates to: "Note"</summary>
        public static string Note { get { return Torlatec.ClientTools.Localization.lookup("Note"); } }

        ///<summary>Translates to: "Sender"</summary>
        public static string Sender { get { return Torlatec.ClientTools.Localization.lookup("Sender"); } }

        ///<summary>Translates to: "Sent"</summary>
        public static string Sent { get { return Torlatec.ClientTools.Localization.lookup("Sent"); } }

        ///<summary>Translates to: "Dokument Guid"</summary>
        public static string DocumentGuid { get { return Torlatec.ClientTools.Localization.lookup("Guid"); } }
    }

    /// <summary>
    /// Comparer for non-generic sorting of Document objects; both arguments are cast to Document,
    /// so they must be Document instances.
    /// </summary>
    public class SortDocAttached : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                // Orders by RowId, highest first, by subtracting x's RowId from y's. With RowIds 5
                // and 9, Compare(doc5, doc9) is 9 - 5 = 4, so doc5 sorts after doc9.
                return ((Document)y).RowId - ((Document)x).RowId;
            }
        }
}
