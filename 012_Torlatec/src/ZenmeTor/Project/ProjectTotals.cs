/*
 * Holds one row of project totals: quantity, cost and sales for a project and category. Rows are
 * filled by loadFields, and ClassId and Version identify the record format.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Project
{
    public class ProjectTotals : TorlatecStreamableEntity
    {
        public int _CompanyId;
        public double _Qty;
        public double _Cost;
        public double _Sales;
        public string _Project;
        public string _PrCategory;
        public CategoryType _CatType;

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId() { return 431; }
        public void saveFields(CustomWriter w, int SaveVersion) {}
        /// <summary>
        /// Any saved version other than 1 exits through VersionException. The company id comes from
        /// the reader, not the stream. The rest is read in fixed order: three money values, two key
        /// strings, then one CategoryType byte.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Qty = StreamingManager.readMoney(r);
            _Cost = StreamingManager.readMoney(r);
            _Sales = StreamingManager.readMoney(r);
            _Project = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Project));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrCategory));
            _CatType = (CategoryType)r.readByte();
        }
    }
}
