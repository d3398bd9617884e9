using System;
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Orders exchange rates newest date first. Equal dates are then ordered by the first
    /// currency's text, then by the second's. For example, a rate on day 5 comes before one on day
    /// 3, whatever its currencies.
    /// </summary>
    public class ExchangeSort : System.Collections.IComparer
    {
        public int Compare(Object _x, Object _y)
        {
            // Both arguments must be ExchangeRate. Any other type throws InvalidCastException, and
            // a null argument fails when _Date is read.
            ExchangeRate x = (ExchangeRate)_x;
            ExchangeRate y = (ExchangeRate)_y;
            if (x._Date > y._Date)
                return -1;
            if (x._Date < y._Date)
                return 1;
            // Currencies are compared by their AppEnums text, not their enum value. string.Compare
            // uses the current culture, so the order follows the names.
            var compare = string.Compare(AppEnums.Currencies.ToString((int)x._CCY1), AppEnums.Currencies.ToString((int)y._CCY1));
            if (compare != 0)
                return compare;
            return  string.Compare(AppEnums.Currencies.ToString((int)x._CCY2), AppEnums.Currencies.ToString((int)y._CCY2));
        }
    }

    public class ExchangeRateText
    {
        /// <summary>
        /// Translated "Date". The value is looked up in the localization file.
        /// </summary>
        /// <returns>
        /// Translated text.
        /// </returns>
        public static string Date { get { return Localization.lookup("Date"); } }

        /// <summary>
        /// Translated "Rate". The value is looked up in the localization file.
        /// </summary>
        /// <returns>
        /// Translated text.
        /// </returns>
        public static string Rate { get { return Localization.lookup("Rate"); } }

        /// <summary>
        /// Translated "CCY1". The value is looked up in the localization file.
        /// </summary>
        /// <returns>
        /// Translated text.
        /// </returns>
        public static string CCY1 { get { return Localization.lookup("CCY1"); } }

        /// <summary>
        /// Translated "CCY2". The value is looked up in the localization file.
        /// </summary>
        /// <returns>
        /// Translated text.
        /// </returns>
        public static string CCY2 { get { return Localization.lookup("CCY2"); } }
    }
}
