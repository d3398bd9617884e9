/*
 * Specializes DCGroup with type code 2, which DCGroup uses to pick CreditorGroup.CLASSID and the
 * creditor price-list and layout-group key types when loading.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class CreditorGroup : DCGroup, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 55;
        internal override byte __DCType() { return 2; }

        public System.Type BaseEntityType()
        {
            return typeof(CreditorGroup);
        }
    }
} /* EOF namespace */
