/*
 * Specializes DCGroup with type code 1; DCGroup maps any code other than 2 to DebtorGroup.CLASSID
 * and looks up code 1 in the DebtorGroup cache.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;

namespace Torlatec.DataModel
{
    public class DebtorGroup : DCGroup, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public const int CLASSID = 54;
        internal override byte __DCType() { return 1; }

        public System.Type BaseEntityType()
        {
            return typeof(DebtorGroup);
        }
    }
} /* EOF namespace */
