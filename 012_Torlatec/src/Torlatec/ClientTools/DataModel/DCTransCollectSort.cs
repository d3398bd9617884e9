using System;
using System.Collections.Generic;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class DCTransCollectSort : System.Collections.IComparer
    {
        public int Compare(Object _x, Object _y)
        {
            // Sorter descending 
            var x = (DCTransCollect)_x;
            var y = (DCTransCollect)_y;

            // y is compared with x so newer dates sort first. Ties then fall to voucher and
            // account, both ascending.
            int res = DateTime.Compare(y._Date, x._Date); // first we need to sort by date
            if (res != 0)
                return res;

            // next by voucher
            res = x.Trans._Voucher - y.Trans._Voucher;
            if (res != 0)
                return res;

            // next by account sorted asc on account
            return String.Compare(x.Trans._Account, y.Trans._Account);
        }
    }
}
