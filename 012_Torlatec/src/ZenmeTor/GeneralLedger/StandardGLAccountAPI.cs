/*
 * Loads the standard GL accounts for this API's company from the server and deserializes them into
 * an array of the type of the object passed in.
 */
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;
using System;

namespace ZenmeTor.GeneralLedger
{
    public class StandardGLAccountAPI : BaseAPI
    {
        public StandardGLAccountAPI(BaseAPI api) : base(api) { }
        public StandardGLAccountAPI(Session session, Company CompanyEntity = null) : base(session, CompanyEntity) { }

        /// <summary>
        /// obj is used only for its runtime type, so passing a subclass instance yields an array of
        /// that subclass. The task never faults: a faulted, cancelled or undecodable call completes
        /// with null and sets _LastError to Exception.
        /// </summary>
        public Task<StandardGLAccount[]> Load(StandardGLAccount obj)
        {
            var b = InitCall(GetStandardGLAccountGuid);
            StreamingManager.writeNum(CompanyId, b.WriteStream);
            var tcs = new TaskCompletionSource<StandardGLAccount[]>();
            Call(b).ContinueWith(e =>
            {
                if (e.IsFaulted || e.IsCanceled)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                try
                {
                    var arr = (StandardGLAccount[])StreamingManager.ToArray(obj.GetType(), unpack(e.Result), 94, CompanyId);
                    tcs.TrySetResult(arr);
                }
                catch (Exception)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }
        private static Guid GetStandardGLAccountGuid = new Guid("620c88e6-1e73-4684-9faa-12c5673ada94");
    }
}
