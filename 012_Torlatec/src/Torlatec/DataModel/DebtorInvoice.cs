/*
 * Declares a DCInvoice subtype with type code 1 and class id 77, whose BaseEntityType reports
 * DebtorInvoice itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class DebtorInvoice : DCInvoice, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 77;
        public override byte __DCType() { return 1; }
        public override System.Type BaseEntityType()
        {
            return typeof(DebtorInvoice);
        }
    }
} /* EOF namespace */
