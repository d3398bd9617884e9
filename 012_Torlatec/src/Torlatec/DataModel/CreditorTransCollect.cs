/*
 * Marks collection records as creditor records and names creditor open transactions as their
 * master type; all other behaviour is inherited.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CreditorTransCollect : DCTransCollect, TorlatecChildEntity, TorlatecBaseEntity
    {
        public Type GetMaster() { return typeof(CreditorTransOpen); }
        public override byte __DCType() { return (byte)DCType.Creditor; }
        public Type BaseEntityType() { return typeof(CreditorTransCollect); }
    }
}
