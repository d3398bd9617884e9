using System;
using System.Threading.Tasks;
using ZenmeTor.GeneralLedger;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Inventory
{
    public class ProductionAPI : BaseAPI
    {
        public ProductionAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }

        public ProductionAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Deletes production lines for a production order and creates new from variants.
        /// Requires that the production order does not have any lines posted.
        /// </summary>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> CreateProductionLines(ProductionOrder Order, StorageRegister Storage, bool OverwriteLines = false)
        {
            return CreateProductionLines(Order, Storage, OverwriteLines, 0);
        }
        /// <summary>
        /// Deletes production lines for a production order and creates new from variants.
        /// Requires that the production order does not have any lines posted.
        /// </summary>
        /// <returns>Error codes</returns>
        public Task<ErrorCodes> CreateProductionLines(ProductionOrder Order, StorageRegister Storage, bool OverwriteLines, int ProductionTime)
        {
            CheckCompany(Order);
            // Each call is identified by a fixed Guid that must match the service operation,
            // together with the argument order written below.
            var api = InitCall(new Guid(892321373, 20360, 16472, 133, 106, 154, 96, 146, 85, 12, 3));
            api.writeNum(Order.RowId);
            api.write((byte)Storage);
            api.write(OverwriteLines);
            // The delivery date and order number are sent alongside RowId, so the order entity
            // must be current before this call.
            api.writeSmallDate(Order._DeliveryDate);
            api.writeNum(ProductionTime);
            api.writeNum(Order._OrderNumber);
            var task = CallErrorCode(api);
            if (hasEventHandler) callEvent(task, Order, Storage, OverwriteLines, ProductionTime);
            return task;
        }
        /// <summary>
        /// Reports order as finished, post produced goods and used parts to general ledger.
        /// </summary>
        /// <param name="Order">The production order to be finished</param>
        /// <param name="Date">Posting date</param>
        /// <param name="Text">Transaction text</param>
        /// <param name="TransType">Transaction type</param>
        /// <param name="Comment">Comment</param>
        /// <param name="FixedVoucher">Fixed voucher number</param>
        /// <param name="Simulation">If true, will not post the GL transactions, but return simulated voucher lines</param>
        /// <param name="TypeForSimulation">Specify expected type for the <see cref="ZenmeTor.GeneralLedger.PostingResult"/> returned in the task, it will be a ClientTools.DataModel.GLTrans type used when simulation is true. Else type is ignored.</param>
        /// <param name="LinesToPost">The number of production lines to finish, starting with the oldest ones. Set to -1 to post all lines</param>
        /// <param name="NumberSerie">Number serie</param>
        /// <returns>Posting result</returns>
        public Task<PostingResult> ReportAsFinished(ProductionOrder Order, DateTime Date, string Text, string TransType, string Comment, int FixedVoucher, bool Simulation, GLTrans TypeForSimulation, int LinesToPost, string NumberSerie)
        {
            return ReportAsFinished(Order, Date, Text, TransType, Comment, FixedVoucher, Simulation, TypeForSimulation, LinesToPost, NumberSerie, 0d);
        }
        /// <summary>
        /// Reports order as finished, post produced goods and used parts to general ledger.
        /// </summary>
        /// <param name="Order">The production order to be finished</param>
        /// <param name="Date">Posting date</param>
        /// <param name="Text">Transaction text</param>
        /// <param name="TransType">Transaction type</param>
        /// <param name="Comment">Comment</param>
        /// <param name="FixedVoucher">Fixed voucher number</param>
        /// <param name="Simulation">If true, will not post the GL transactions, but return simulated voucher lines</param>
        /// <param name="TypeForSimulation">Specify expected type for the <see cref="ZenmeTor.GeneralLedger.PostingResult"/> returned in the task, it will be a ClientTools.DataModel.GLTrans type used when simulation is true. Else type is ignored.</param>
        /// <param name="LinesToPost">The number of production lines to finish, starting with the oldest ones. Set to -1 to post all lines</param>
        /// <param name="NumberSerie">Number serie</param>
        /// <param name="Partly">The percentage of produced quantity to be reported finished</param>
        /// <returns>Posting result</returns>
        public Task<PostingResult> ReportAsFinished(ProductionOrder Order, DateTime Date, string Text, string TransType, string Comment, int FixedVoucher, bool Simulation, GLTrans TypeForSimulation, int LinesToPost, string NumberSerie, double Partly)
        {
            CheckCompany(Order);
            var api = InitCall(new Guid(1673918953, 4116, 20199, 144, 117, 140, 225, 211, 245, 132, 73));
            api.writeNum(Order.RowId);
            // An unset date (DateTime.MinValue) is replaced by the local current time.
            if (Date == DateTime.MinValue)
                Date = DateTime.Now;
            api.writeSmallDate(Date);
            api.write(Simulation);
            api.write(TransType);
            api.write(Text);
            api.write(Comment);
            api.writeNum(FixedVoucher);
            api.writeNum(LinesToPost);
            api.write(NumberSerie);
            api.writeDouble(Partly);
            api.writeNum(Order._OrderNumber);

            // RunContinuationsAsynchronously keeps callers' awaits from running inline on the
            // network continuation.
            var tcs = new TaskCompletionSource<PostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(api).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var result = new PostingResult();
                    var data = unpack(e.Result);
                    if (data != null)
                    {
                        var r = StreamingManagerReuse.Create(CompanyId, 0, data);
                        // Tells PostingResult which GLTrans subtype to create for simulated lines.
                        // When this is null, it falls back to GLTrans.
                        r.type = TypeForSimulation?.GetType();
                        r.ToObject(result);
                        r.Release();
                    }
                    else
                        result.Err = _LastError;
                    tcs.TrySetResult(result);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            if (hasEventHandler) callEvent(tcs.Task, new object[] { Order, Date, Text, TransType, Comment, FixedVoucher, Simulation, LinesToPost, NumberSerie, Partly });
            return tcs.Task;
        }

        /// <summary>
        /// Creates a new production order from a posted production.
        /// </summary>
        /// <param name="FromOrder">The posted production to be created from</param>
        /// <param name="ToOrder">The new production order</param>
        /// <param name="Quantity">Quantity to be created</param>
        /// <param name="Storage">Storage for the production unit</param>
        public Task<ErrorCodes> CreateProductionFromProduction(ProductionPosted FromOrder, ProductionOrder ToOrder, double Quantity, StorageRegister Storage)
        {
            CheckCompany(FromOrder);
            var api = InitCall(new Guid(2103084523, 12153, 18007, 150, 115, 142, 67, 11, 12, 95, 42));
            api.write(FromOrder._Item);
            api.writeSmallDate(FromOrder._Date);
            api.writeNum(FromOrder._LineNumber);
            api.write((byte)Storage);
            api.write(Quantity);
            api.writeSmallDate(ToOrder._DeliveryDate);

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(api).ContinueWith(e =>
            {
                ErrorCodes error;
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    error = ErrorCodes.Exception;
                }
                else if (unpack(e.Result) is byte[] data)
                {
                    var r = StreamingManagerReuse.Create(CompanyId, 0, data);
                    // On success the new order's fields are loaded from the service reply into the
                    // entity the caller passed in.
                    r.ToObject(ToOrder);
                    r.Release();
                    error = ErrorCodes.Succes;
                }
                else
                    error = _LastError;

                tcs.TrySetResult(error);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            if (hasEventHandler) callEvent(tcs.Task, FromOrder, ToOrder, Quantity, Storage);
            return tcs.Task;
        }

        /// <summary>
        /// Deletes posted production line.
        /// </summary>
        /// <param name="Posted">The production posted order to be deleted.</param>
        /// <param name="Comment">Cancellations comment</param>
        public Task<ErrorCodes> DeletePostedProduction(ProductionPosted Posted, string Comment)
        {
            CheckCompany(Posted);
            var api = InitCall(new Guid(723816029, 538, 16930, 172, 9, 178, 96, 153, 63, 193, 123));
            api.write(Posted._Item);
            api.writeSmallDate(Posted._Date);
            api.writeNum(Posted._LineNumber);
            api.write(Comment);
            var task = CallErrorCode(api);
            if (hasEventHandler) callEvent(task, Posted, Comment);
            return task;
        }
    }
}
