/*
 * Declares a DCInvoice subtype whose __DCType returns 9 and whose BaseEntityType reports
 * CreditorDeliveryNote itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class CreditorDeliveryNote : DCInvoice, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public override byte __DCType() { return 9; }
        public override System.Type BaseEntityType()
        {
            return typeof(CreditorDeliveryNote);
        }
    }
} /* EOF namespace */
