/*
 * Maps currency enum values to their labels and back, and flags which currency codes are treated
 * as having no decimals. It also holds a dated rate history per currency pair, keyed by a 16-bit
 * symbol with the first currency in the high byte and the second in the low byte. The two Add
 * overloads create or replace histories, and Delete removes single days; both the single-rate Add
 * and Delete lock the dictionary, while lookups take no lock. findRate binary-searches the rate in
 * effect on a date. ExchangeRate tries the pair directly or inverted, then routes through EUR, USD
 * or both.
 */
#nullable enable
using System.Linq;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using System;

namespace Torlatec.Common
{
    public partial class CurrencyUtil
    {
        public const byte USD_id = 1;
        public const byte EUR_id = 2;

        public static string GetStringFromId(Currencies CurrencyId)
        {
            return GetStringFromId((int)CurrencyId);
        }

        public static string GetStringFromId(int CurrencyId)
        {
            var AppCurrencies = ClientTools.AppEnums.Currencies.GetLabels();
            // The uint cast rejects negative and too-large ids in one comparison; for example, -1
            // becomes a huge unsigned value and yields an empty string.
            return (uint)CurrencyId < (uint)AppCurrencies.Length ? AppCurrencies[CurrencyId] : string.Empty;
        }

        public static Currencies Parse(string str)
        {
            // A label's index equals the enum value, so a linear match returns that index cast
            // back, and any unmatched text gives Currencies.XXX.
            var AppCurrencies = ClientTools.AppEnums.Currencies.GetLabels();
            for (int i = 0; i < AppCurrencies.Length; i++)
                if (AppCurrencies[i] == str)
                    return (Currencies)i;

            return Currencies.XXX;
        }

        public static bool HasDecimals(Currencies cy)
        {
            return HasDecimals((byte)cy);
        }
        // these currencies have 0 decimals
        public static bool HasDecimals(byte cy)
        {
            // Every code below 19 has decimals; above that, only the seven codes listed return
            // false.
            if (cy < 19)
                return true;
            return !(cy == 21 || cy == 19 || cy == 140 || cy == 115 || cy == 150 || cy == 78 || cy == 113);
        }
    }

    public partial class CurrencyUtil
    {
        /// <summary>
        /// Each value is searched by findRate, which needs it in ascending packed-date order; the
        /// single-rate Add re-sorts, but the list-based Add stores rates in the order given.
        /// </summary>
        private readonly Dictionary<int, DateRates[]> ccDict;

        public class DateRate
        {
            public DateTime Date;
            public double Rate;
        }

        public struct DateRates : IComparable<DateRates>
        {
            public short Date;
            public double Rate;
            public DateRates(short date, double rate)
            {
                Date = date; Rate = rate;
            }

            public int CompareTo(DateRates other)
            {
                // Both dates are shorts, so their difference always fits in an int without
                // overflow.
                return this.Date - other.Date;
            }
        }

        public CurrencyUtil()
        {
            ccDict = new Dictionary<int, DateRates[]>();
        }

        public void Merge(CurrencyUtil Rates)
        {
            foreach (var rates in Rates.ccDict)
            {
                // Pairs already present keep their own rates; missing pairs take the other
                // instance's array by reference, so both instances share it.
                if (!ccDict.ContainsKey(rates.Key))
                    ccDict.Add(rates.Key, rates.Value);
            }
        }

        public IEnumerable<int> Symbols { get { return ccDict.Keys; } }

        /// <summary>
        /// Both currencies are decoded from the first dictionary entry, so LINQ's First throws when
        /// the dictionary is empty.
        /// </summary>
        public Currencies CCY1 { get { return (Currencies)(ccDict.First().Key >> 8); } }
        public Currencies CCY2 { get { return (Currencies)(ccDict.First().Key & 0xff); } }

        public void Add(Currencies CCY1, Currencies CCY2, List<DateRate> Rates)
        {
            // For example, USD (1) to EUR (2) gives (1 << 8) + 2 = 258.
            var sym = ((byte)CCY1 << 8) + (byte)CCY2;
            var drs = new DateRates[Rates.Count];
            for (int i = 0; i < Rates.Count; i++)
            {
                var dt = Rates[i];
                drs[i] = new DateRates(SmallDate.Pack(dt.Date), dt.Rate);
            }

            // The whole history for the pair is replaced, not merged.
            if (ccDict.ContainsKey(sym))
                ccDict[sym] = drs;
            else
                ccDict.Add(sym, drs);
        }

        public void Add(Currencies CCY1, Currencies CCY2, DateTime Date, double Rate)
        {
            var sym = ((byte)CCY1 << 8) + (byte)CCY2;
            var dt = SmallDate.Pack(Date);

            lock (ccDict)
            {
                if (ccDict.TryGetValue(sym, out var drs))
                {
                    // if day already exists, then just update it, and return
                    int orgLen = drs.Length;
                    int i = orgLen;
                    // Scans from the end, since an update usually targets a recent day.
                    while (--i >= 0)
                    {
                        if (drs[i].Date == dt)
                        {
                            drs[i] = new DateRates(dt, Rate);
                            return;
                        }
                    }
                    // Array.Resize allocates a new array, so it must be stored back into the
                    // dictionary; sorting keeps findRate's ascending-date precondition.
                    Array.Resize(ref drs, orgLen + 1);
                    drs[orgLen] = new DateRates(dt, Rate);
                    Array.Sort(drs);
                    ccDict[sym] = drs;
                    return;
                }
                else
                {
                    drs = new DateRates[] { new DateRates(dt, Rate) };
                    ccDict.Add(sym, drs);
                }
            }
        }

        public void Delete(Currencies CCY1, Currencies CCY2, DateTime Date)
        {
            var sym = ((byte)CCY1 << 8) + (byte)CCY2;
            var dt = SmallDate.Pack(Date);

            lock (ccDict)
            {
                if (ccDict.TryGetValue(sym, out var drs))
                {
                    bool dayExist = false;
                    int orgLen = drs.Length;
                    for (int i = 0; i < orgLen; i++)
                    {
                        if (drs[i].Date == dt)
                        {
                            dayExist = true;
                            // Shifts every later entry left by one; i ends at orgLen, which also
                            // ends the outer loop.
                            while (++i < orgLen)
                                drs[i - 1] = drs[i];
                        }
                    }
                    if (dayExist)
                    {
                        // Removing the last remaining day drops the key, so Delete never leaves an
                        // empty array behind.
                        if (orgLen > 1)
                        {
                            Array.Resize(ref drs, orgLen - 1);
                            ccDict[sym] = drs;
                        }
                        else
                            ccDict.Remove(sym);
                    }
                }
            }
        }
        public double GetLatest(Currencies CCY1, Currencies CCY2)
        {
            // Only the exact orientation is checked; a missing pair returns 0 rather than an
            // inverted rate.
            if (ccDict.TryGetValue(((byte)CCY1 << 8) + (byte)CCY2, out var drs))
            {
                var last = drs.Length;
                if (last != 0)
                    return drs[last - 1].Rate;
            }
            return 0;
        }

        public IEnumerable<DateRates>? GetRates(Currencies CCY1, Currencies CCY2)
        {
            // Returns null when the pair is absent, without trying the reversed key.
            if (ccDict.TryGetValue(((byte)CCY1 << 8) + (byte)CCY2, out var drs))
                return drs;
            return null;
        }

        public bool HasPair(Currencies CCY1, Currencies CCY2)
        {
            return ccDict.ContainsKey(((byte)CCY1 << 8) + (byte)CCY2) || ccDict.ContainsKey(((byte)CCY2 << 8) + (byte)CCY1);
        }

        public double Exchange(DateTime Time)
        {
            // Uses whichever pair comes first in the dictionary, regardless of currency.
            return findRate(ccDict.Values.First(), Time);
        }

        private double Exchange(byte from, byte to, DateTime Time)
        {
            // A pair stored in the opposite order is inverted; for example, a stored rate of 1.25
            // gives 0.8, and a zero rate stays 0 instead of dividing by zero.
            if (ccDict.TryGetValue((to << 8) + from, out var rates))
            {
                var r = findRate(rates, Time);
                if (r != 0)
                    return 1 / r;
                return 0;
            }
            if (ccDict.TryGetValue((from << 8) + to, out rates))
                return findRate(rates, Time);
            else
                return 0;
        }

        private static double findRate(DateRates[] rates, DateTime Time)
        {
            if (rates.Length == 0)
                return 0;
            // DateTime.MinValue asks for the latest rate rather than a dated one.
            if (Time == DateTime.MinValue)
                return rates[rates.Length - 1].Rate;
            // binary search for rates
            var sd = SmallDate.Pack(Time);
            int left = 0;
            int right = rates.Length - 1;
            // This is a lower-bound search: it finds the first entry whose date is at or after the
            // target, or the last entry if every date is earlier.
            while (left < right)
            {
                int mid = ((right - left) >> 1) + left;
                if (sd <= rates[mid].Date)
                    right = mid;
                else
                    left = mid + 1;
            }
            // With dates 10, 20 and 30: a target of 25 stops at 30 and returns the rate for 20; a
            // target of 5 stops at index 0 and returns 0; a target of 35 returns the rate for 30.
            if (sd < rates[right].Date)
            {
                if (right > 0)
                    return rates[right - 1].Rate;
                else
                    return 0;
            }
            return rates[right].Rate;
        }

        public double ExchangeRate(Currencies from, Currencies to)
        {
            return ExchangeRate((byte)from, (byte)to, DateTime.MinValue);
        }

        public double ExchangeRate(byte from, byte to, DateTime Time)
        {
            // The same currency always converts at 1, even when no rates are loaded.
            if (from == to)
                return 1;
            var r = Exchange(from, to, Time);
            if (r != 0)
                return r;
            // use EUR as in between
            var euro1 = Exchange(from, EUR_id, Time);
            if (euro1 != 0)
            {
                var euro2 = Exchange(EUR_id, to, Time);
                if (euro2 != 0)
                    return euro1 * euro2;
            }
            // USD as in between
            var usd1 = Exchange(from, USD_id, Time);
            if (usd1 != 0)
            {
                var usd2 = Exchange(USD_id, to, Time);
                if (usd2 != 0)
                    return usd1 * usd2;
            }
            // The mixed route is from→EUR, then EUR→USD, then USD→to, so a missing EUR/USD rate
            // makes the product 0.
            if (euro1 != 0)
            {
                var eusd2 = Exchange(USD_id, to, Time);
                if (eusd2 != 0)
                    return euro1 * eusd2 * Exchange(EUR_id, USD_id, Time);
            }
            if (usd1 != 0)
            {
                var eusd1 = Exchange(EUR_id, to, Time);
                if (eusd1 != 0)
                    return usd1 * eusd1 * Exchange(USD_id, EUR_id, Time);
            }
            // 0 means no direct, inverted or cross route exists.
            return 0;
        }

        public double ExchangeToUSD(double amount, Currencies from)
        {
            return ExchangeToUSD(amount, (byte)from);
        }

        internal double ExchangeToUSD(double amount, byte from)
        {
            if (from == USD_id)
                return amount;
            // When no route exists the rate is 0, so the converted amount is 0, not the input.
            return amount * ExchangeRate(from, USD_id, DateTime.MinValue);
        }

        public double ExchangeToEUR(double amount, Currencies from)
        {
            return ExchangeToEUR(amount, (byte)from);
        }

        internal double ExchangeToEUR(double amount, byte from)
        {
            if (from == EUR_id)
                return amount;
            return amount * ExchangeRate(from, EUR_id, DateTime.MinValue);
        }
    }
}
