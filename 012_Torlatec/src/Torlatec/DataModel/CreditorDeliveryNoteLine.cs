/*
 * Two concrete line types share the DCDeliveryNoteLine stream layout and class id 215. They differ
 * only in __DCType, 2 for creditor and 1 for debtor, which loadFields uses to choose the key type
 * for _DCAccount.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class CreditorDeliveryNoteLine : DCDeliveryNoteLine, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 215;
        public override byte __DCType() { return 2; }
        public Type BaseEntityType() { return typeof(CreditorDeliveryNoteLine); }
    }

    public class DebtorDeliveryNoteLine : DCDeliveryNoteLine, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 215;
        public override byte __DCType() { return 1; }
        public Type BaseEntityType() { return typeof(DebtorDeliveryNoteLine); }
    }
}
