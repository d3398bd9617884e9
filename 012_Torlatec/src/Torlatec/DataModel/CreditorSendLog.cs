/*
 * Document send log variant whose type code marks its entries as belonging to creditors.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CreditorSendLog : DCDocSendLog
    {
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Creditor; }
        public Type BaseEntityType() { return typeof(CreditorSendLog); }
    }
}
