/*
 * Marks a DCTrans as a creditor transaction: __DCType returns 2, which the previous-address
 * loading maps to Creditor, and 56 is its class id.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    public class CreditorTrans : DCTrans, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 56;

        public override byte __DCType() { return 2; }

        public Type BaseEntityType() { return typeof(CreditorTrans); }
    }
}
