using System;
using System.Collections;
using System.Collections.Generic;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Orders EmployeeCommission rows by employee, then item, item group, account, debtor group,
    /// from-date and fixed price, each key compared only when all earlier keys tie. The null
    /// handling differs per key: a missing employee, item group or debtor group sorts first, while
    /// a missing item or account sorts last. EmployeeCommissionClientText gives localized labels
    /// for the commission fields, each fetched by key from Localization on every read.
    /// </summary>
    public class EmployeeCommissionClientSort : IComparer<EmployeeCommission>, IComparer
    {
        /// <summary>
        /// Null sorts before any string, and two nulls are equal through string.Compare, so
        /// Cmp(null, "A") is -1 and Cmp(null, null) is 0.
        /// </summary>
        static int Cmp(string x, string y)
        {
            if (x == null && y != null) return -1;
            if (x != null && y == null) return 1;
            return string.Compare(x, y);
        }

        public int Compare(EmployeeCommission _x, EmployeeCommission _y)
        {
            // Plain string.Compare, so a null employee sorts before any named one.
            var cmp = string.Compare(_x._Employee, _y._Employee);
            if (cmp != 0)
                return cmp;

            // Rows with an item come before rows without one, the reverse of Cmp: item "A" against
            // no item gives -1. After these checks Cmp only sees two nulls or two values.
            if (_x._Item == null && _y._Item != null) return 1;
            if (_x._Item != null && _y._Item == null) return -1;

            cmp = Cmp(_x._Item, _y._Item);
            if (cmp != 0)
                return cmp;

            cmp = Cmp(_x._ItemGroup, _y._ItemGroup);
            if (cmp != 0)
                return cmp;

            // Accounts follow the same rule as items: a row with an account sorts ahead of one
            // without.
            if (_x._Account == null && _y._Account != null) return 1;
            if (_x._Account != null && _y._Account == null) return -1;
            cmp = Cmp(_x._Account, _y._Account);
            if (cmp != 0)
                return cmp;

            cmp = Cmp(_x._DebGroup, _y._DebGroup);
            if (cmp != 0)
                return cmp;

            // An unset from-date, held as DateTime.MinValue, sorts before any real date.
            if (_x._FromDate == DateTime.MinValue && _y._FromDate != DateTime.MinValue) return -1;
            if (_x._FromDate != DateTime.MinValue && _y._FromDate == DateTime.MinValue) return 1;

            cmp = DateTime.Compare(_x._FromDate, _y._FromDate);
            if (cmp != 0)
                return cmp;

            // Ascending by fixed price; all keys equal yields 0.
            if (_x._FixedPrice < _y._FixedPrice) return -1;
            if (_x._FixedPrice > _y._FixedPrice) return 1;

            return 0;
        }

        /// <summary>
        /// Non-generic entry point; it casts both arguments, so anything other than an
        /// EmployeeCommission causes an InvalidCastException.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            return this.Compare((EmployeeCommission)_x, (EmployeeCommission)_y);
        }
    }

    /// <summary>
    /// Each label is looked up again on every access, so it follows the current localization.
    /// </summary>
    public class EmployeeCommissionClientText
    {
        public static string Employee { get { return Torlatec.ClientTools.Localization.lookup("Employee"); } }
        public static string Item { get { return Torlatec.ClientTools.Localization.lookup("ItemNumber"); } }
        public static string ItemGroup { get { return Torlatec.ClientTools.Localization.lookup("InventoryGroup"); } }
        public static string DebGroup { get { return Torlatec.ClientTools.Localization.lookup("AccountGroup"); } }
        public static string Account { get { return Torlatec.ClientTools.Localization.lookup("Account"); } }
        public static string FromDate { get { return Torlatec.ClientTools.Localization.lookup("FromDate"); } }
        public static string ToDate { get { return Torlatec.ClientTools.Localization.lookup("ToDate"); } }
        public static string FixedPrice { get { return Torlatec.ClientTools.Localization.lookup("FixedPrice"); } }
        public static string Rate { get { return Torlatec.ClientTools.Localization.lookup("Rate"); } }
        public static string Disabled { get { return Torlatec.ClientTools.Localization.lookup("Disabled"); } }
        public static string PerLine { get { return Torlatec.ClientTools.Localization.lookup("PerLine"); } }
        public static string Base { get { return Torlatec.ClientTools.Localization.lookup("Base"); } }
        public static string Commission { get { return Torlatec.ClientTools.Localization.lookup("Commission"); } }
        public static string KeepLooking { get { return Torlatec.ClientTools.Localization.lookup("Continue"); } }
        public static string AccountName { get { return Localization.lookup("AccountName"); } }
    }
}
