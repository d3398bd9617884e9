/*
 * Orders general-ledger transactions by account, then date, with first-in-year entries ahead of
 * others on the same date, then by journal posting id, voucher and voucher line.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.Service;
using Torlatec.ClientTools;
using ZenmeTor.System;
using Torlatec.ClientTools.Util;
using Torlatec.Common.Utility;

namespace ZenmeTor.GeneralLedger
{
    class GLTransDateSort : IComparer<GLTrans>
    {
        public int Compare(GLTrans x, GLTrans y)
        {
            // Accounts are compared with CurrentCultureIgnoreCase, so the order depends on the
            // current thread culture and ignores letter case.
            int res = string.Compare(x._Account, y._Account, StringComparison.CurrentCultureIgnoreCase);
            if (res != 0)
                return res;
            res = DateTime.Compare(x._Date, y._Date);
            if (res != 0)
                return res;
            if (x._FirstInYear != y._FirstInYear)
                return x._FirstInYear ? -1 : 1;
            res = x._JournalPostedId - y._JournalPostedId;
            if (res != 0)
                return res;
            res = x._Voucher - y._Voucher;
            if (res != 0)
                return res;
            res = x._VoucherLine - y._VoucherLine;
            return res;
        }
    }
}
