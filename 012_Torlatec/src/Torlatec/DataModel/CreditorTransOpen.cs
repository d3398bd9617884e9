/*
 * Ties the shared open-transaction model to the creditor type byte, and supplies a class id
 * constant and its own base entity type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class CreditorTransOpen : DCTransOpen, TorlatecBaseEntity
    {
        public const int CLASSID = 57;
        public override byte __DCType() { return (byte)DCType.Creditor; }
        public Type BaseEntityType() { return typeof(CreditorTransOpen); }
    }
}
