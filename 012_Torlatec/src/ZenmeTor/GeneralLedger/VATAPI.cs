/*
 * Sends VAT report figures to the server and fetches a receipt; both calls identify the report by
 * the period end date _ToDate.
 */
using System;
using Torlatec.ClientTools;
using Torlatec.Common;
using ZenmeTor.Service;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.GeneralLedger
{
    public class VatAPI : BaseAPI 
    {
        public VatAPI(Session session, Company CompanyEntity = null) : base(session, CompanyEntity) { }
        public VatAPI(BaseAPI api) : base(api) { }
        public Task<ErrorCodes> Upload(GLVatReported VatReported, long[] Numbers) { return Upload(VatReported, Numbers, null); }
        /// <summary>
        /// Numbers is sent sparsely, as an index byte and a value for each nonzero entry from index
        /// 1 on, followed by a zero byte, then Parm and another zero byte. For example {0, 5, 0, 7}
        /// sends 1, 5, 3, 7, 0. Index 0 is never sent, and a zero byte marks the end of the list.
        /// </summary>
        public Task<ErrorCodes> Upload(GLVatReported VatReported, long[] Numbers, string Parm)
        {
            var b = InitCall(new Guid("AF84E6F5-C45D-4FD8-AC56-DF86802079AF"));
            Streaming.writeSmallDate(VatReported._ToDate, b);
            for (int i = 1; i < Numbers.Length; i++)
            {
                if (Numbers[i] == 0)
                    continue;
                b.writeByte((byte)i);
                b.writeNum(Numbers[i]);
            }
            b.writeByte(0);
            b.write(Parm);
            b.writeByte(0);
            return CallErrorCode(b);
        }

        /// <summary>
        /// Returns the unpacked reply bytes. If the call faults or the continuation throws, it
        /// returns null and sets _LastError to Exception, so the task itself never faults.
        /// </summary>
        public Task<byte[]> GetReciept(GLVatReported VatReported)
        {
            var data = InitCall(new Guid("F857AC41-EB8E-40EF-8BB2-7057F594128A"));
            Streaming.writeSmallDate(VatReported._ToDate, data);

            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(data).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                    return;
                }
                tcs.TrySetResult(unpack(e.Result));
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;           
        }
    }
}
