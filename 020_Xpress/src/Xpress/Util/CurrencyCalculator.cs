/*
 * Converts amounts between a base currency and foreign currencies using exchange rates loaded
 * once, at creation, from rows dated within the last ten days. Rates are looked up per currency
 * pair. By default the row pairing the currency with the base currency is used, inverted; for EUR,
 * GBP, SEK and NOK the ISK-to-currency row is used as stored. GetBaseAmount divides by that rate,
 * while GetForeignAmount multiplies and can add a fixed fee and a percentage commission before
 * rounding up. A missing rate yields 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using static System.Math;
using UCCurrency = Torlatec.Common.Currencies;

namespace Xpress.Util;

public class CurrencyCalculator
{
    private readonly bool _alwaysRoundForeignUp;
    public readonly UCCurrency baseCurrency;

    private readonly double _fixedCommission;
    private readonly double _commissionPercent;

    private CurrencyCalculator(IEnumerable<ExchangeRateClient> exchangeRates, double commissionPercent,
        UCCurrency baseCurrency, double fixedCommission, bool alwaysRoundForeignUp)
    {
        // Negative commission percentages are clamped to 0, while the fixed commission is stored
        // as given.
        if (commissionPercent < 0)
        {
            commissionPercent = 0;
        }

        ExchangeRates = exchangeRates;
        _commissionPercent = commissionPercent;
        this.baseCurrency = baseCurrency;
        _fixedCommission = fixedCommission;
        _alwaysRoundForeignUp = alwaysRoundForeignUp;
    }

    public static async Task<CurrencyCalculator> CreateCurrencyCalculatorAsync(CrudAPI api,
        double commissionPercent = 0, UCCurrency baseCurrency = UCCurrency.USD, double fixedCommission = 0,
        bool alwaysRoundForeignUp = true)
    {
        // Only rows dated later than ten days before now are loaded. No later lookup queries
        // again, so a long-lived instance keeps the rates it started with.
        var exchangeRates = await api.Query<ExchangeRateClient>(new[] { PropValuePair.GenereteWhereElements(
            nameof(ExchangeRateClient.Date), DateTime.Now.AddDays(-10), CompareOperator.GreaterThan) });

        return new CurrencyCalculator(exchangeRates, commissionPercent, baseCurrency, fixedCommission,
            alwaysRoundForeignUp);
    }

    private IEnumerable<ExchangeRateClient> ExchangeRates { get; set; }

    public double GetExchangeRate(UCCurrency currency, DateTime? time = null)
    {
        // return the latest currency exchange rate if no timestamp was specified
        if (time is null)
        {
            return GetLatestExchangeRate(currency);
        }

        // return currency exchange rate for the specified timestamp
        var items = ExchangeRates.Where(c => c.Cur1 == currency)
            .Where(c => c.Cur2 == baseCurrency)
            .Where(c => c.Date == time);

        // Only an exact timestamp match counts, and with several matches the first is used. Here
        // EUR, GBP, SEK and NOK get no special case, so they are searched with Cur1 equal to the
        // currency.
        return items.Any() ? 1 / items.First().Rate : default;
    }

    private double GetLatestExchangeRate(UCCurrency currency)
    {
        // currencies that are defined the other way around
        if (currency is UCCurrency.EUR or UCCurrency.GBP or UCCurrency.SEK or UCCurrency.NOK)
        {
            // These pairs are stored with ISK as Cur1, so the newest stored rate is returned
            // without inversion; the lookup uses ISK, not baseCurrency.
            var items = ExchangeRates.Where(c => c.Cur1 == UCCurrency.ISK)
                .Where(c => c.Cur2 == currency)
                .OrderByDescending(c => c.Date);

            return (items.Any()) ? items.First().Rate : default;
        }

        // normal conversion
        {
            var items = ExchangeRates.Where(c => c.Cur1 == currency)
                .Where(c => c.Cur2 == baseCurrency)
                .OrderByDescending(c => c.Date);

            // The newest row wins and its rate is inverted, so a stored Rate of 0.5 returns 2.
            return items.Any() ? 1 / items.First().Rate : default;
        }
    }

    public double GetBaseAmount(UCCurrency currency, double amount, DateTime? time = null, bool round = true)
    {
        // When the currency equals the base, the amount is returned as is, skipping both the rate
        // lookup and rounding.
        if (baseCurrency == currency)
        {
            return amount;
        }

        var exchangeRate = GetExchangeRate(currency, time);
        // For example, amount 1000 at rate 2 gives 500. Math.Round uses banker's rounding, so a
        // result of 500.5 becomes 500.
        var newAmt = amount / exchangeRate;

        if (round)
        {
            newAmt = Math.Round(newAmt, 0);
        }

        return newAmt;
    }

    public double GetForeignAmount(UCCurrency currency, double amount, DateTime? time = null, bool commission = true)
    {
        var exchangeRate = GetExchangeRate(currency, time);

        double foreignAmount;

        // apply commission
        if (commission)
        {
            // For example, amount 100 with fixed commission 5, rate 2 and 3% commission gives
            // (100+5)*2*1.03 = 216.3, which rounds up to 217.
            foreignAmount = (amount + (commission ? _fixedCommission : 0)) * exchangeRate * (commission ? (100 + _commissionPercent) / 100 : 1);
        }
        // don't apply commission
        else
        {
            foreignAmount = amount * exchangeRate;
        }

        // The factory defaults _alwaysRoundForeignUp to true; when it is false, the unrounded
        // amount is returned.
        if (!_alwaysRoundForeignUp)
        {
            return foreignAmount;
        }

        return Ceiling(foreignAmount);
    }

    // Given a foreign amount, convert it into the base amount (usually ISK)
    public double GetIsk(UCCurrency currency, double foreignAmount) {
        // This always uses the latest rate and applies no rounding or commission, so 200 foreign
        // at rate 2 gives 100.
        var exchangeRate = GetExchangeRate(currency);

        // don't apply commission
        return foreignAmount / exchangeRate;
    }
}
