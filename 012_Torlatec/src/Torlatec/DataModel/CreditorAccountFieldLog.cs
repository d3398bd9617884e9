/*
 * Marks account field log entries as creditor entries, so loading reads account keys as Creditor
 * keys, with Creditor as master.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CreditorAccountFieldLog : DCAccountFieldLog, TorlatecChildEntity
    {
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Creditor;}
        public Type GetMaster() { return typeof(Creditor);}
        public Type BaseEntityType() { return typeof(CreditorAccountFieldLog); }

    }
}
