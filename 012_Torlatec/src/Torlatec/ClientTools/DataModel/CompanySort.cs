/*
 * Orders companies newest first by their _Created time and breaks ties by larger RowId first. The
 * non-generic Compare casts both objects and delegates to the typed one.
 */
namespace Torlatec.ClientTools.DataModel
{
    public class CompanySort : System.Collections.Generic.IComparer<Torlatec.DataModel.Company>, System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            return Compare((Torlatec.DataModel.Company)x, (Torlatec.DataModel.Company)y);
        }

        public int Compare(Torlatec.DataModel.Company x, Torlatec.DataModel.Company y)
        {
            var c = System.DateTime.Compare(y._Created, x._Created);
            if (c != 0)
                return c;
            return y.RowId - x.RowId;
        }
    }
}
