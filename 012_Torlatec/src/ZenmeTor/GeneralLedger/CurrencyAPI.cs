/*
 * Wraps server calls for currency exchange rates. ExchangeRate forwards a single-date lookup to
 * the session, while ExchangeRates requests a whole rate history for a currency pair and decodes
 * it into a CurrencyUtil. The history comes back delta-encoded: a count, a first date and a scaled
 * rate, then for each further entry a day offset and a rate difference, which are added up again
 * into absolute values. _LastError records the outcome, and a failed call faults the returned
 * task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Torlatec.ClientTools;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.Util;
using ZenmeTor.System;

namespace ZenmeTor.GeneralLedger
{
    public class CurrencyAPI : BaseAPI 
    {
        public CurrencyAPI(Session session, Company CompanyEntity = null) : base(session, CompanyEntity) { } 
        public CurrencyAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Hands the lookup to the session together with this API's company.
        /// </summary>
        public Task<double> ExchangeRate(Currencies from, Currencies to, DateTime Time) 
        {
            return session.ExchangeRate(from, to, Time, CompanyEntity);
        }

        public Task<CurrencyUtil> ExchangeRates(Currencies from, Currencies to)
        {
            var data = InitCall(new Guid("9052DC38-C0D1-4941-908D-8C2271C5E185"));
            // Zero means no currency was given, so the company's currency is used instead; the
            // server always gets two explicit bytes, and the CurrencyUtil built below is keyed on
            // the substituted values.
            if (from == 0)
                from = (Currencies)CompanyEntity._Currency;
            data.writeByte((byte)from);
            if (to == 0)
                to = (Currencies)CompanyEntity._Currency;
            data.writeByte((byte)to);
            // RunContinuationsAsynchronously keeps code awaiting tcs.Task off the thread that
            // completes it.
            var tcs = new TaskCompletionSource<CurrencyUtil>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(data).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                CurrencyUtil c = null;
                var b = e.Result;
                if (b == null)
                    _LastError = ErrorCodes.NoSucces; // Error
                else
                {
                    // A reply of a single byte carries only an error code, which the else branch
                    // stores.
                    if (b.Length > 1)
                    {
                        var reader = StreamingManagerReuse.Create(unpack(b));

                        // cnt counts the entries after the first one, so the list ends up with cnt
                        // + 1 items.
                        var cnt = reader.readInt32();
                        var date = Streaming.readSmallDate(reader);
                        var rate = reader.readNum();
                        var list = new List<CurrencyUtil.DateRate>(cnt + 1);
                        // Rates travel as integers scaled by 1e10; for example 74500000000 becomes
                        // 7.45.
                        list.Add(new CurrencyUtil.DateRate() { Date = date, Rate = rate / 1e10 });
                        while ((--cnt) >= 0)
                        {
                            // Each following entry moves the running date on by a day offset and
                            // adds a difference to the running rate; for example (3, -200000000)
                            // after 74500000000 gives a date three days later at 7.43.
                            var delta = reader.readNum();
                            date = date.AddDays(delta);
                            rate += reader.readNum();
                            list.Add(new CurrencyUtil.DateRate() { Date = date, Rate = rate / 1e10 });
                        }
                        reader.Release();
                        c = new CurrencyUtil();
                        c.Add(from, to, list);
                        _LastError = ErrorCodes.Succes;
                    }
                    else
                        _LastError = (ErrorCodes)b[0];
                }
                // When the call does not fault, the task completes with null if no rates came
                // back, and _LastError says why.
                tcs.TrySetResult(c);
            }).OnThrow(ex =>
            {
                // Exceptions thrown while decoding inside the continuation also set Exception and
                // fault the returned task.
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }
    }
}
