/*
 * Reuses the debtor payment file entity for creditors, changing only its type code and base type.
 */
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class CreditorPaymentFile : DebtorPaymentFile
    {
        public override byte __DCType() { return 2; }
        public override System.Type BaseEntityType()
        {
            return typeof(CreditorPaymentFile);
        }
    }
}
