/*
 * Accepts only cached category records whose category type equals the value given at construction.
 */
using Torlatec.Common;
using Torlatec.DataModel;


namespace Torlatec.DataModel
{
    public class PrCategoryCacheFilter : SQLCacheFilter
    {
        readonly CategoryType FilterValue;
        public PrCategoryCacheFilter(SQLCache cache, CategoryType FilterValue) : base(cache)
        {
            this.FilterValue = FilterValue;
        }

        public override bool IsValid(object rec)
        {
            // The direct cast throws for any record that is not a PrCategory.
            return ((PrCategory)rec)._CatType == FilterValue;
        }
    }
}
