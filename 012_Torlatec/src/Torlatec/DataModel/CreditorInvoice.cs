/*
 * Declares a DCInvoice subtype with type code 2 and class id 78, whose BaseEntityType reports
 * CreditorInvoice itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class CreditorInvoice : DCInvoice, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 78;
        public override byte __DCType() { return 2; }
        public override System.Type BaseEntityType()
        {
            return typeof(CreditorInvoice);
        }
    }
} /* EOF namespace */
