/*
 * Supplies localized column captions for purchase-account rows. Each static property calls the
 * localization lookup on every read instead of caching the text. Several property names differ
 * from their keys, so a caption must be traced by its key: Item uses ItemNumber, Number uses
 * ClientItemNumber, and Text uses Description.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.Dynamic;

namespace Torlatec.ClientTools.DataModel
{
    public class InvPurchaseAccountText
    {
        public static string Item { get { return Torlatec.ClientTools.Localization.lookup("ItemNumber"); } }
        public static string ItemName { get { return Torlatec.ClientTools.Localization.lookup("ItemName"); } }
        public static string AccountName { get { return Torlatec.ClientTools.Localization.lookup("AccountName"); } }
        /// <summary>
        /// Number maps to ClientItemNumber, not ItemNumber, so it stays distinct from the Item
        /// caption.
        /// </summary>
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("ClientItemNumber"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Description"); } }
        public static string ItemNameGroup { get { return Torlatec.ClientTools.Localization.lookup("ItemNameGroup"); } }
        public static string Language { get { return Torlatec.ClientTools.Localization.lookup("Language"); } }
    }
}
