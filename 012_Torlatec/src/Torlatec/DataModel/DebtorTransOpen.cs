/*
 * Ties the shared open-transaction model to the debtor type byte, and supplies a class id constant
 * and its own base entity type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DebtorTransOpen : DCTransOpen, TorlatecBaseEntity
    {
        public const int CLASSID = 53;
        public override byte __DCType() { return (byte)DCType.Debtor; }
        public Type BaseEntityType() { return typeof(DebtorTransOpen); }
    }
}
