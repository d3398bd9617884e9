/*
 * Document send log variant whose type code marks its entries as belonging to debtors.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DebtorSendLog : DCDocSendLog
    {
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Debtor; }
        public Type BaseEntityType() { return typeof(DebtorSendLog); }
    }
}
