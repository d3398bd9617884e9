/*
 * Declares a DCInvoice subtype with type code 12 and class id 79, whose BaseEntityType reports
 * ProjectOrder itself.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class ProjectOrder : DCInvoice, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 79;
        public override byte __DCType() { return 12; }
        public override System.Type BaseEntityType()
        {
            return typeof(ProjectOrder);
        }
    }
} /* EOF namespace */
