/*
 * Streams a master entity together with an array of detail entities. saveFields writes the master
 * and then the details, and loadFields reads them back in the same order. Reading needs the caller
 * to set r.clientParm to a MasterDetailParm that names both types.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.System
{
    public class TorlatecMasterDetail : TorlatecStreamableEntity
    {
        public const int CLASSID = 2573;

        public TorlatecStreamableEntity Master { get; set; }
        public TorlatecStreamableEntity[] Details { get; set; }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is readable, and any other version goes to VersionException.Exit.
            if (SavedWithVersion != 1)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);

            var savedParm = r.clientParm as MasterDetailParm;
            // Without a MasterDetailParm nothing is read, and Master and Details keep their
            // previous values.
            if (savedParm == null)
                return;
            // The inner parameter is swapped in for the nested reads, any change they make is
            // stored back, and then the outer MasterDetailParm is restored.
            r.clientParm = savedParm.SaveParm;
            Master = r.ToObject(savedParm.MasterType);
            Details = r.ToArray(savedParm.ChildType);
            savedParm.SaveParm = r.clientParm;
            r.clientParm = savedParm;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.ToStream(Master);
            w.ToStream(Details, false);
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
    }

    class MasterDetailParm
    {
        internal Type MasterType;
        internal Type ChildType;
        internal object SaveParm;
    }
}
