/*
 * Three partner kinds share the Partner base and differ only in their class ids (304 to 306) and
 * in the code each returns from __PType: 1 for Accountant, 2 for Reseller, 3 for Distributor.
 */
using System;

namespace Torlatec.DataModel
{
    public class Distributor : Partner
    {
        public const int CLASSID = 306;

        public override byte __PType()
        {
            return 3;
        }

        /// <summary>
        /// Reports the subclass's own type, not Partner.
        /// </summary>
        public Type BaseEntityType()
        {
            return typeof(Distributor);
        }
    }

    public class Reseller : Partner
    {
        public const int CLASSID = 305;

        public override byte __PType()
        {
            return 2;
        }

        public Type BaseEntityType()
        {
            return typeof(Reseller);
        }
    }

    public class Accountant : Partner
    {
        public const int CLASSID = 304;

        public override byte __PType()
        {
            return 1;
        }

        public Type BaseEntityType()
        {
            return typeof(Accountant);
        }
    }
}
