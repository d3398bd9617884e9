/*
 * Marks a DCTrans as a debtor transaction: __DCType returns 1, which the previous-address loading
 * maps to Debtor, and 52 is its class id.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class DebtorTrans : DCTrans, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 52;

        public override byte __DCType() { return 1; }

        public Type BaseEntityType() { return typeof(DebtorTrans); }
    }
}
