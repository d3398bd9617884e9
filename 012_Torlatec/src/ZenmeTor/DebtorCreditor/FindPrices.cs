using System;
using System.Threading.Tasks;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// Finds the prices of an order's lines: the item's sales price for the debtor's price group,
    /// converted to the order currency, and, when the order or its debtor has a price list, the
    /// list's price and discount for the item (or its EAN).
    /// </summary>
    public class FindPrices
    {
        readonly DCOrder order;
        readonly CrudAPI api;
        InvPriceList priceList;
        public DebtorClient debtor;
        /// <summary>
        /// Order currency per unit of company currency; 0 while unknown or when they are the same.
        /// </summary>
        public double ExchangeRate;
        public Task ExchangeTask;

        public FindPrices(DCOrder order, CrudAPI api)
        {
            this.order = order;
            this.api = api;
            debtor = ClientHelper.GetRefClient<DebtorClient>(api.CompanyId, typeof(Debtor), order._DCAccount);
            var compCur = (Currencies)api.CompanyEntity._Currency;
            if (order._Currency != 0 && order._Currency != compCur)
                ExchangeTask = new CurrencyAPI(api).ExchangeRate(compCur, order._Currency, DateTime.Today).ContinueWith(t => ExchangeRate = t.Result);
            else
                ExchangeTask = Task.CompletedTask;
        }

        string PriceListKey { get { return order._PriceList ?? debtor?._PriceList; } }
        public bool UseCustomerPrices { get { return PriceListKey != null; } }

        public Task loadPriceList()
        {
            priceList ??= ClientHelper.GetRef(api.CompanyId, typeof(DebtorPriceList), PriceListKey) as InvPriceList;
            return priceList?.LoadPrices(api) ?? Task.CompletedTask;
        }

        /// <summary>
        /// Price group 2 and 3 take sales price 2 and 3, any other group sales price 1. A price in
        /// company currency is converted when the order has another currency.
        /// </summary>
        public void SetPriceFromItem(DCOrderLineClient line, InvItem item)
        {
            var group = debtor?._PriceGroup ?? 0;
            var price = group == 2 ? item._SalesPrice2 : group == 3 ? item._SalesPrice3 : item._SalesPrice1;
            var cur = group == 2 ? item._Currency2 : group == 3 ? item._Currency3 : item._Currency1;
            if (cur == 0 && ExchangeRate != 0d)
                price = Math.Round(price * ExchangeRate, 2);
            line.Price = price;
        }

        /// <summary>
        /// The list line for the item and its variants whose quantity break the line reaches, the
        /// highest such break winning. A new item with no list line loses the discount of the
        /// previous item.
        /// </summary>
        public void GetCustomerPrice(DCOrderLineClient line, bool ItemChanged)
        {
            var match = Find(line, false);
            if (match != null)
                Apply(line, match);
            else if (ItemChanged)
                line.DiscountPct = 0d;
        }

        /// <summary>
        /// Sets item, variants, price and discount of a line from the list line with its EAN.
        /// </summary>
        public async Task<bool> GetCustomerPriceFromEAN(DCOrderLineClient line)
        {
            await loadPriceList();
            var match = Find(line, true);
            if (match == null)
                return false;
            line.Item = match._Item;
            line.Variant1 = match._Variant1;
            line.Variant2 = match._Variant2;
            line.Variant3 = match._Variant3;
            line.Variant4 = match._Variant4;
            line.Variant5 = match._Variant5;
            Apply(line, match);
            return true;
        }

        InvPriceListLine Find(DCOrderLineClient line, bool byEAN)
        {
            var lines = priceList?.ItemPrices;
            if (lines == null)
                return null;
            var today = DateTime.Today;
            InvPriceListLine best = null;
            foreach (var p in lines)
            {
                if (byEAN ? (line._EAN == null || p._EAN != line._EAN) : (p._Item != line._Item || !Same(p._Variant1, line._Variant1) || !Same(p._Variant2, line._Variant2)
                    || !Same(p._Variant3, line._Variant3) || !Same(p._Variant4, line._Variant4) || !Same(p._Variant5, line._Variant5)))
                    continue;
                if (p._Qty > Math.Abs(line._Qty) || (p._ValidFrom != DateTime.MinValue && p._ValidFrom > today) || (p._ValidTo != DateTime.MinValue && p._ValidTo < today))
                    continue;
                if (best == null || p._Qty > best._Qty)
                    best = p;
            }
            return best;
        }

        static bool Same(string listValue, string lineValue) { return listValue == null || listValue == lineValue; }

        void Apply(DCOrderLineClient line, InvPriceListLine p)
        {
            if (p._Price != 0d)
                line.Price = (priceList._Currency == 0 && ExchangeRate != 0d) ? Math.Round(p._Price * ExchangeRate, 2) : p._Price;
            line.DiscountPct = p._Pct;
            line._Discount = p._Discount;
        }
    }
}
