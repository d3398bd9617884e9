/*
 * Declares a DCInvoice subtype whose __DCType returns 8 and whose BaseEntityType reports
 * DebtorDeliveryNote itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class DebtorDeliveryNote : DCInvoice, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType() { return 8; }
        public override System.Type BaseEntityType()
        {
            return typeof(DebtorDeliveryNote);
        }
    }
} /* EOF namespace */
