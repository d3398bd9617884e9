/*
 * Marks account field log entries as debtor entries, so loading reads account keys as Debtor keys,
 * with Debtor as master.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DebtorAccountFieldLog : DCAccountFieldLog, TorlatecChildEntity
    {
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Debtor; }
        public Type GetMaster() { return typeof(Debtor); }
        public Type BaseEntityType() { return typeof(DebtorAccountFieldLog); }
    }
}
