/*
 * Provides two orderings for DCInvoice objects and a set of localized labels for invoice fields.
 * DCInvoiceSort puts the newest invoice first and breaks ties by invoice number and then order
 * number, both descending. DCInvoiceJournalSort orders by posted journal id ascending.
 * DCInvoiceText exposes static string properties that look up their text through Localization each
 * time they are read.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.User;
using ZenmeTor.System;
using Torlatec.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using Localization = Torlatec.ClientTools.Localization;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Non-generic comparer: both arguments are cast to DCInvoice, so any other type throws
    /// InvalidCastException.
    /// </summary>
    public class DCInvoiceSort : IComparer
    {
        /// <summary> 
        /// Compare two objects and determines whether one is greater than the other. 
        /// </summary> 
        public int Compare(object _x, object _y)
        {
            var x = (DCInvoice)_x;
            var y = (DCInvoice)_y;

            // The arguments are swapped so later dates come first: with x on the 1st and y on the
            // 5th, the result is positive and x is placed after y.
            int diff = DateTime.Compare(y._Date, x._Date);
            if (diff != 0) return diff;

            // The invoice numbers are subtracted as a long and only the sign is returned, so a
            // large gap is not squeezed into an int. For x=100 and y=250 the result is 1, and x
            // sorts after y.
            long lValue = y._InvoiceNumber - x._InvoiceNumber;
            if (lValue > 0)
                return 1;
            if (lValue < 0)
                return -1;
            // Last tie-breaker, again descending, returning the raw difference of the order
            // numbers.
            return y._OrderNumber - x._OrderNumber;
        }
    }

    /// <summary>
    /// Generic comparer that sorts ascending by _JournalPostedId through subtraction, the opposite
    /// direction from DCInvoiceSort.
    /// </summary>
    public class DCInvoiceJournalSort : IComparer<DCInvoice>
    {
        public int Compare(DCInvoice x, DCInvoice y)
        {
            return x._JournalPostedId - y._JournalPostedId;
        }
    }

    /// <summary>
    /// Every property calls Localization.lookup on each read, and nothing is cached.
    /// </summary>
    public class DCInvoiceText
    {
        public static string VatAmount { get { return Localization.lookup("VatAmount"); } }
        public static string NetAmount { get { return Localization.lookup("NetAmount"); } }
        public static string LineAmount { get { return Localization.lookup("LineAmount"); } }
        public static string AmountInclVat { get { return Localization.lookup("AmountInclVat"); } }
        public static string InvoiceNumber { get { return Localization.lookup("InvoiceNumber"); } }
        public static string Voucher { get { return Localization.lookup("Voucher"); } }
        public static string EndDiscount { get { return Localization.lookup("EndDiscount"); } }
        /// <summary>
        /// Margin and MarginRatio reuse the DB and DG keys, so each pair shows the same text.
        /// </summary>
        public static string DB { get { return Localization.lookup("DB"); } }
        public static string Margin { get { return Localization.lookup("DB"); } }
        public static string DG { get { return Localization.lookup("DG"); } }
        public static string MarginRatio { get { return Localization.lookup("DG"); } }
        /// <summary>
        /// Numbered variants append a space and a digit to the base label; for example, VatPct2 is
        /// the VatPct text followed by " 2".
        /// </summary>
        public static string Vat2 { get { return Localization.lookup("Vat") + " 2"; } }
        public static string Vat3 { get { return Localization.lookup("Vat") + " 3"; } }
        public static string VatPct { get { return Localization.lookup("VatPct"); } }
        public static string VatPct2 { get { return Localization.lookup("VatPct") + " 2"; } }
        public static string VatPct3 { get { return Localization.lookup("VatPct") + " 3"; } }
        /// <summary>
        /// VatTotal uses the same key as VatAmount, so the two show identical text.
        /// </summary>
        public static string VatTotal { get { return Localization.lookup("VatAmount"); } }
        public static string VatTotal2 { get { return Localization.lookup("VatAmount") + " 2"; } }
        public static string VatTotal3 { get { return Localization.lookup("VatAmount") + " 3"; } }
        public static string FIKCode { get { return Localization.lookup("FIKCode"); } }
        /// <summary>
        /// Several names differ from their keys: SendTime reads EMailSent, OrderCreated reads
        /// Created, and IsOneTimeDebtor reads OneTimeDebtor.
        /// </summary>
        public static string SendTime { get { return Localization.lookup("EMailSent"); } }
        public static string OIOSent { get { return Localization.lookup("OIOSent"); } }
        public static string DirectDebitSent { get { return Localization.lookup("DirectDebitSent"); } }
        public static string DateSent { get { return Localization.lookup("DateSent"); } }
        public static string Deleted { get { return Localization.lookup("Deleted"); } }
        public static string OrderCreated { get { return Localization.lookup("Created"); } }
        public static string Imported { get { return Localization.lookup("Imported"); } }
        public static string StockUpdate { get { return Localization.lookup("StockUpdate"); } }
        public static string Simulation { get { return Localization.lookup("Simulation"); } }
        public static string ExchangeRate { get { return Localization.lookup("ExchangeRate"); } }
        public static string Symbol { get { return Localization.lookup("Symbol"); } }
        public static string PackNoteNumber { get { return Localization.lookup("PackNoteNumber"); } }
        public static string AmountLocalCur { get { return Localization.lookup("AmountLocalCur"); } }
        /// <summary>
        /// ShipmentText, DeliveryTermText and CreditnoteDate each combine two looked-up labels with
        /// Util.ConcatParenthesis instead of using a single key.
        /// </summary>
        public static string ShipmentText { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Shipment"), Localization.lookup("Name")); } }
        public static string DeliveryTermText { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("DeliveryTerm"), Localization.lookup("Name")); } }
        public static string MobilePayLink { get { return Localization.lookup("MobilePayLink"); } }
        public static string ErrorEmail { get { return Localization.lookup("ErrorEmail"); } }
        public static string ErrorOIO { get { return Localization.lookup("ErrorOIO"); } }
        public static string IsOneTimeDebtor { get { return Localization.lookup("OneTimeDebtor"); } }
        public static string CreditnoteDate { get {return Torlatec.Common.Utility.Util.ConcatParenthesis(Localization.lookup("Date"), Localization.lookup("Creditnote"));}}
    }
}
