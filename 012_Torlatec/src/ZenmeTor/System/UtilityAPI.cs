/*
 * Wraps two server lookups, one by company identification number and one by postal code, as
 * asynchronous calls. Each method starts a request with InitCall and one of the two static ids,
 * writes the country as a single byte and then its string arguments, and sends the request with
 * Call. When unpack returns a reply, a reusable stream reads it and is released afterwards. A
 * faulted call, or an exception passed to the OnThrow handler, sets the shared _LastError to
 * Exception and completes the task with null instead of faulting it, so callers must test the
 * result for null.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Threading.Tasks;
using Torlatec.ClientTools;
using ZenmeTor.Service;

namespace ZenmeTor.System
{
    public class UtilityAPI : ZenmeTor.Service.BaseAPI
    {
        static readonly Guid LookupCVRId = new Guid(1168288940, (short)21647, (short)20121, (byte)131, (byte)52, (byte)81, (byte)113, (byte)135, (byte)161, (byte)203, (byte)168);
        /// <summary>
        /// Used by both LookupCity and LookupCityAndAddress; the two requests differ only in the
        /// extra house-number string written after the zip code.
        /// </summary>
        static readonly Guid LookupCityId = new Guid(1719633473, (short)25873, (short)17173, (byte)139, (byte)245, (byte)112, (byte)38, (byte)132, (byte)109, (byte)13, (byte)23);

        public UtilityAPI(ZenmeTor.Service.Session session, Company CompanyEntity) : base(session, CompanyEntity)
        { }

        public UtilityAPI(ZenmeTor.Service.BaseAPI api) : base(api)
        { }

        /// <summary>
        /// Retrieves company information for a given company indentification number.
        /// </summary>
        /// <param name="CVR">The indentification number</param>
        /// <param name="Country">The country are we looking in (MUST be one of DK, NO, SE, FI or UK). DK is Denmark, NO is Norway, SE is Sweden, FI is Finland and UK is United Kingdom.</param>
        /// <returns>If succesful, the task will return a CompanyInfo object, else null.</returns>
        public Task<Torlatec.ClientTools.CompanyInfo> LookupCVR(string CVR, CountryCode Country)
        {
            var rq = InitCall(LookupCVRId);
            // The enum is cast to one byte, so its value must fit in 0–255; the country byte is
            // written before the CVR string, and reordering these writes changes the request.
            rq.write((byte)Country);
            Torlatec.DataModel.Streaming.writeString(CVR, rq);
            // RunContinuationsAsynchronously keeps the caller's continuations from running inline
            // on the thread that completes this task.
            var tcs = new TaskCompletionSource<Torlatec.ClientTools.CompanyInfo>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                // A failed call resolves the task to null rather than an exception, so the failure
                // shows only in _LastError.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    var arr = unpack(e.Result);
                    Torlatec.ClientTools.CompanyInfo result;
                    // A null reply from unpack gives a null result without changing _LastError
                    // here.
                    if (arr != null)
                    {
                        var strm = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, arr);
                        // A new CompanyInfo is created for each call and filled from the stream by
                        // ToObject.
                        result = new Torlatec.ClientTools.CompanyInfo();
                        strm.ToObject(result);
                        // Release runs only after ToObject returns; if reading throws, the stream
                        // is not released.
                        strm.Release();
                    }
                    else
                        result = null;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Returns city name for giving zip(postal) code and country code.
        /// </summary>
        /// <param name="Country">The country</param>
        /// <param name="ZipCode">The zip(postal) code</param>
        /// <returns>If succesful, the task will return the city name, else null.</returns>
        public Task<string> LookupCity(CountryCode Country, string ZipCode)
        {
            var rq = InitCall(LookupCityId);
            rq.write((byte)Country);
            Torlatec.DataModel.Streaming.writeString(ZipCode, rq);
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    var arr = unpack(e.Result);
                    string result;
                    if (arr != null)
                    {
                        var strm = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, arr);
                        // The reply holds one string, the city name.
                        result = Torlatec.DataModel.Streaming.readString(strm);
                        strm.Release();
                    }
                    else
                        result = null;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Returns { city, streetname, streetnumber }
        /// </summary>
        /// <param name="Country">The country</param>
        /// <param name="ZipCode">The zip(postal) code</param>
        /// <param name="HouseNumber">HouseNumber</param>
        /// <returns></returns>
        public Task<string[]> LookupCityAndAddress(CountryCode Country, string ZipCode, string HouseNumber)
        {
            var rq = InitCall(LookupCityId);
            rq.write((byte)Country);
            Torlatec.DataModel.Streaming.writeString(ZipCode, rq);
            // Writing HouseNumber after ZipCode is what makes this request differ from
            // LookupCity's.
            Torlatec.DataModel.Streaming.writeString(HouseNumber, rq);
            var tcs = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(rq).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    var arr = unpack(e.Result);
                    // The three-slot array is allocated before the null check and replaced with
                    // null when there is no reply, so callers get either null or exactly three
                    // entries.
                    var result = new string[3];
                    if (arr != null)
                    {
                        var strm = Torlatec.Common.StreamingManagerReuse.Create(CompanyId, 0, arr);
                        // The strings are read in a fixed order into slots 0, 1 and 2; the reply
                        // must contain three strings or a read fails.
                        result[0] = Torlatec.DataModel.Streaming.readString(strm);
                        result[1] = Torlatec.DataModel.Streaming.readString(strm);
                        result[2] = Torlatec.DataModel.Streaming.readString(strm);
                        strm.Release();
                    }
                    else
                        result = null;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }
    }
}
