/*
 * Orders budget lines by account, then dimensions one to five, then date, with RowId as the final
 * tie-breaker, so lines for the same account and dimensions sort by date.
 */
using System;
using System.Collections;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class GLBudgetLineSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            // Both arguments must be GLBudgetLine, or the cast fails; String.Compare places null
            // before any text.
            var y = (GLBudgetLine)_y;
            var x = (GLBudgetLine)_x;
            int ord = String.Compare(x._Account, y._Account);
            if (ord != 0) return ord;
            ord = String.Compare(x._Dim1, y._Dim1);
            if (ord != 0) return ord;
            ord = String.Compare(x._Dim2, y._Dim2);
            if (ord != 0) return ord;
            ord = String.Compare(x._Dim3, y._Dim3);
            if (ord != 0) return ord;
            ord = String.Compare(x._Dim4, y._Dim4);
            if (ord != 0) return ord;
            ord = String.Compare(x._Dim5, y._Dim5);
            if (ord != 0) return ord;
            if (x._Date > y._Date)
                return 1;
            if (x._Date < y._Date)
                return -1;
            return x.RowId - y.RowId;
        }
    }
}
