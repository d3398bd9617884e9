/*
 * Marks collection records as debtor records and names debtor open transactions as their master
 * type; all streaming and comparison is inherited.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DebtorTransCollect : DCTransCollect, TorlatecChildEntity, TorlatecBaseEntity
    {
        public Type GetMaster() { return typeof(DebtorTransOpen); }
        public override byte __DCType() { return (byte)DCType.Debtor; }
        public Type BaseEntityType() { return typeof(DebtorTransCollect); }
    }
}
