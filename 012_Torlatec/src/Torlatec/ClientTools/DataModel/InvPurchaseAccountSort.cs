/*
 * Orders purchase-account rows by item code, then by purchase account within the same item. It
 * uses culture-sensitive string.Compare on the raw fields.
 */
using Torlatec.DataModel;
using System.Collections;

namespace Torlatec.ClientTools.DataModel
{
    public class InvPurchaseAccountSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            // Both arguments must be InvPurchaseAccount. Any other non-null type makes this cast
            // throw.
            InvPurchaseAccount x = (InvPurchaseAccount)_x;
            InvPurchaseAccount y = (InvPurchaseAccount)_y;

            int res = string.Compare(x._Item, y._Item);
            if (res != 0)
                return res;

            return string.Compare(x._PurchaseAccount, y._PurchaseAccount);
        }
    }
}
