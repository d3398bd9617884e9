/*
 * Asks the server for general-ledger period sums between two dates and deserializes the reply into
 * a `GLPeriodSum` array. Both dates are sent with the compact date encoding, and the reply is
 * handled in a continuation.
 */
using System;
using System.Threading.Tasks;
using Torlatec.Common;
using ZenmeTor.Service;
using Torlatec.DataModel;

namespace ZenmeTor.GeneralLedger
{
    public class PeriodTotalAPI : BaseAPI
    {
        public PeriodTotalAPI(BaseAPI api) : base(api) { }
        public PeriodTotalAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public Task<GLPeriodSum[]> Generate(DateTime FromDate, DateTime ToDate)
        {
            var req = InitCall(new Guid(0x48D1F9E1, 0x2619, 0x4FB4, 0x8A, 0xE0, 0x9F, 0x8E, 0xB1, 0xE4, 0x57, 0xBA));
            Streaming.writeSmallDate(FromDate, req);
            Streaming.writeSmallDate(ToDate, req);

            var tcs = new TaskCompletionSource<GLPeriodSum[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    // A faulted call completes with null and sets `_LastError`, while a cancelled
                    // call cancels the returned task.
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                if (e.IsCanceled)
                {
                    tcs.TrySetCanceled();
                    return;
                }
                try
                {
                    // Errors during unpacking or `StreamingManager.ToArray` fault the returned
                    // task rather than yielding null.
                    tcs.TrySetResult((GLPeriodSum[])StreamingManager.ToArray(typeof(GLPeriodSum), unpack(e.Result), 94, CompanyId));
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }
    }
}
