/*
 * Supplies two IComparer orders for GLTransSum rows. Each compares keys in turn and returns the
 * first non-zero result.
 */
using System;
using System.Collections;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Sorts ascending by account, dimensions 1 to 5, then date, so rows for one account and
    /// dimension set end up together in date order.
    /// </summary>
    public class GLTransAccountSort : IComparer
    {
        public int Compare(object x, object y)
        {
            // The object overload only casts and hands off to the typed overload, which typed
            // callers can use without casting.
            return Compare((GLTransSum)x, (GLTransSum)y);
        }
        public int Compare(GLTransSum x, GLTransSum y)
        {
            int diff = String.Compare(x._Account, y._Account);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension1, y._Dimension1);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension2, y._Dimension2);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension3, y._Dimension3);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension4, y._Dimension4);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension5, y._Dimension5);
            if (diff != 0)
                return diff;

            return DateTime.Compare(x._Date, y._Date);
        }
    }

    /// <summary>
    /// Sorts with the newest date first, then by dimensions 1 to 5; the account is not compared, so
    /// two rows differing only by account compare as equal.
    /// </summary>
    public class GLTransSumSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (GLTransSum)_x;
            var y = (GLTransSum)_y;

            int diff = DateTime.Compare(y._Date, x._Date); // sort most recent on top
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension1, y._Dimension1);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension2, y._Dimension2);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension3, y._Dimension3);
            if (diff != 0)
                return diff;

            diff = String.Compare(x._Dimension4, y._Dimension4);
            if (diff != 0)
                return diff;

            return String.Compare(x._Dimension5, y._Dimension5);
        }
    }
}
