/*
 * Restricts an SQLCache of InvItem records to items usable in sales or in purchase: each filter's
 * IsValid casts the record to InvItem and accepts it only when the matching hide flag is false.
 */
using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    public  class InvItemSalesCacheFilter : SQLCacheFilter
    {
        public static Type CacheType { get { return typeof(InvItem); } }
        public InvItemSalesCacheFilter(SQLCache cache) : base(cache)
        {
        }
        public override bool IsValid(object rec)
        {
            return !((InvItem)rec)._HideInSales;
        }
    }
    public class InvItemPurchaseCacheFilter : SQLCacheFilter
    {
        public InvItemPurchaseCacheFilter(SQLCache cache) : base(cache)
        {
        }
        public override bool IsValid(object rec)
        {
            return !((InvItem)rec)._HideInPurchase;
        }
    }
}
