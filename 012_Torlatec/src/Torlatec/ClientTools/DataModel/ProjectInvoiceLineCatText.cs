/*
 * Static label source for ProjectInvoiceLineCatClient: each property name matches a Display.Name
 * used there, and DataAnnotations reads the static property of that name from the ResourceType to
 * get the label. Every read calls Localization.lookup again, so nothing is cached here.
 */
using Localization = Torlatec.ClientTools.Localization;

namespace Torlatec.ClientTools.DataModel
{
    public class ProjectInvoiceLineCatText
    {
        public static string Date { get { return Localization.lookup("Date"); } }
        public static string Unit { get { return Localization.lookup("Unit"); } }
        public static string Origin { get { return Localization.lookup("Origin"); } }
        public static string Qty { get { return Localization.lookup("Qty"); } }
        public static string Duty { get { return Localization.lookup("Duty"); } }
        public static string CostPrice { get { return Localization.lookup("CostPrice"); } }
        public static string Price { get { return Localization.lookup("Price"); } }
        public static string DiscountPct { get { return Localization.lookup("DiscountPct"); } }
        public static string JournalPostedId { get { return Localization.lookup("JournalPostedId"); } }
        public static string Voucher { get { return Localization.lookup("Voucher"); } }
        public static string Text { get { return Localization.lookup("Text"); } }
        public static string TransType { get { return Localization.lookup("TransType"); } }
        /// <summary>
        /// Supplies the label for the DocumentRef column.
        /// </summary>
        public static string HasVoucher { get { return Localization.lookup("HasVoucher"); } }
        public static string Project { get { return Localization.lookup("Project"); } }
        /// <summary>
        /// Item uses the ItemNumber lookup key rather than Item.
        /// </summary>
        public static string Item { get { return Localization.lookup("ItemNumber"); } }
        public static string Employee { get { return Localization.lookup("Employee"); } }
        /// <summary>
        /// Joins two lookups with a single space, lookup("Invoice") then lookup("Category");
        /// SalesAmount below does the same with Sales and Amount.
        /// </summary>
        public static string InvoiceCategory { get { return Localization.lookup("Invoice") + " " + Localization.lookup("Category"); } }
        public static string PrCategory { get { return Localization.lookup("Category"); } }
        public static string SalesAmount { get { return Localization.lookup("Sales") + " " + Localization.lookup("Amount"); } }
    }
}
