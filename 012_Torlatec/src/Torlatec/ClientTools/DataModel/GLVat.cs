/*
 * Provides two cache filters that split VAT records by direction. Each passes its SQLCache to the
 * base constructor, and IsValid casts the record to GLVat, accepting only Sales or only Buy
 * entries.
 */
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class VatSalesSQLCacheFilter : SQLCacheFilter
    {
        public VatSalesSQLCacheFilter(SQLCache cache) : base(cache) { }
        public override bool IsValid(object rec)
        {
            return ((GLVat)rec)._VatType == GLVatSaleBuy.Sales;
        }
    }

    public class VatBuySQLCacheFilter : SQLCacheFilter
    {
        public VatBuySQLCacheFilter(SQLCache cache) : base(cache) { }
        public override bool IsValid(object rec)
        {
            return ((GLVat)rec)._VatType == GLVatSaleBuy.Buy;
        }
    }
}
