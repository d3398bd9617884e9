using ZenmeTor.DebtorCreditor;
using ZenmeTor.GeneralLedger;
using ZenmeTor.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Inventory
{
    /// <summary>
    /// Post inventory transactions
    /// </summary>
    public class PostingAPI : BaseAPI
    {
        /// <summary>
        /// Version of this API
        /// </summary>
        public override byte Version { get { return 2; } }

        /// <summary>
        /// Constructor of PostingAPI
        /// </summary>
        /// <param name="session"></param>
        /// <param name="CompanyEntity">Represents the current company</param>
        public PostingAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        /// <summary>
        /// Used to access PostingAPI functions
        /// </summary>
        /// <param name="api">Represents an instance of BaseAPI</param>
        public PostingAPI(BaseAPI api) : base(api)
        {
        }

        /// <summary>
        /// Post inventory transactions from the current journal
        /// Transactions to be posted must have been inserted previously (typically using APi.Insert)
        /// </summary>
        /// <param name="Journal"></param>
        /// <param name="Date">Transaction date for posting, this can be different than the lines which was inserted</param>
        /// <param name="Text"></param>
        /// <param name="TransType"></param>
        /// <param name="Comment"></param>
        /// <param name="FixedVoucher">Voucher number to use if different than 0</param>
        /// <param name="Simulation">Only test the postings, transactions cannot be found after simulation</param>
        /// <param name="TypeForSimulation">Provide the type, if simulation is done</param>
        /// <param name="LinesToPost">Number of lines to post if partial posting. This value should not be 0, unless lines are sent in the Lines parameter.</param>
        /// <returns>Result of posting</returns>
        public Task<PostingResult> PostJournal(InvJournal Journal, DateTime Date, string Text, string TransType, string Comment,
                                                Int32 FixedVoucher, bool Simulation, GLTrans TypeForSimulation, int LinesToPost)
        {
            // Lines is passed as null so the call writes a false flag and the server posts the
            // lines already inserted into the journal, limited by LinesToPost.
            return _PostJournal(Journal, null, Date, Text, TransType, Comment, FixedVoucher, Simulation, TypeForSimulation, LinesToPost);
        }

        /// <summary>
        /// Post inventory transactions from the specified journal
        /// Transactions to be posted must not be inserted previously
        /// </summary>
        /// <param name="Lines">Lines to post</param>
        /// <param name="Journal"></param>
        /// <param name="Date"></param>
        /// <param name="Text"></param>
        /// <param name="TransType"></param>
        /// <param name="Comment"></param>
        /// <param name="FixedVoucher">Voucher number to use if different than 0</param>
        /// <param name="Simulation">Only test the postings, transactions cannot be found after simulation</param>
        /// <param name="TypeForSimulation">Provide the type, if simulation is done</param>
        /// <returns>Result of posting</returns>
        public Task<PostingResult> PostJournal(InvJournal Journal, IEnumerable<InvJournalLine> Lines, DateTime Date, string Text, string TransType, string Comment,
                                                Int32 FixedVoucher, bool Simulation, GLTrans TypeForSimulation)
        {
            // LinesToPost is sent as 0 here because the lines travel in the request itself.
            return _PostJournal(Journal, Lines, Date, Text, TransType, Comment, FixedVoucher, Simulation, TypeForSimulation, 0);
        }

        /// <summary>
        /// Shared body of both PostJournal overloads. The order of the writes below is the request
        /// layout the service reads, so fields must not be reordered, added or removed on this side
        /// alone.
        /// </summary>
        private Task<PostingResult> _PostJournal(InvJournal Journal, IEnumerable<InvJournalLine> Lines, DateTime Date, string Text, string TransType, string Comment,
                                                Int32 FixedVoucher, bool Simulation, GLTrans TypeForSimulation, int LinesToPost)
        {
            CheckCompany(Journal);
            var stream = InitCall(new Guid("6633832B-3F2C-46ED-B944-780C9E301C7D"));
            // DateTime.MinValue counts as "no date given" and is replaced by the local current
            // time before it is written.
            if (Date == DateTime.MinValue)
                Date = DateTime.Now;
            Torlatec.DataModel.Streaming.writeSmallDate(Date, stream);
            stream.write(Simulation);
            stream.write(TransType);
            stream.write(Text);
            stream.write(Comment);
            stream.writeNum(FixedVoucher);
            stream.write(Journal._Journal);
            // A boolean flag tells the service whether a line list follows. A non-null but empty
            // sequence still sends true followed by an empty list.
            if (Lines != null)
            {
                stream.write(true);
                stream.ToStream(Lines);
            }
            else
                stream.writeByte0();
            stream.writeNum(LinesToPost);
            // RunContinuationsAsynchronously keeps callers' continuations from running inline
            // inside the continuation below.
            var tcs = new TaskCompletionSource<PostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(stream).ContinueWith(e =>
                {
                    // On a transport fault the task fails with the AggregateException from Call,
                    // and _LastError is set as well.
                    if (e.IsFaulted == true)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(e.Exception);
                        return;
                    }
                    var result = new PostingResult();
                    var b = unpack(e.Result);
                    // With no payload to unpack, the result still completes normally, with Err
                    // copied from _LastError and no exception.
                    if (b != null)
                    {
                        var strManager = StreamingManagerReuse.Create(b, CompanyId);
                        // During simulation the returned postings are deserialized as the runtime
                        // type of TypeForSimulation. When it is null, the type is set to null.
                        strManager.type = TypeForSimulation?.GetType();
                        strManager.ToObject(result);
                        strManager.Release();
                    }
                    else
                        result.Err = _LastError;
                    tcs.TrySetResult(result);                    
                }, TaskContinuationOptions.None).OnThrow(ex =>
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(ex);
                });
            return tcs.Task;
        }

        /// <summary>
        /// Deletes all lines in the specified Journal
        /// </summary>
        /// <param name="Journal"></param>
        /// <returns>Result of deletion</returns>
        public Task<ErrorCodes> DeleteJournalLines(InvJournal Journal)
        {
            // The journal is checked against the current company before its key is sent.
            CheckCompany(Journal);
            var stream = InitCall(new Guid("4F85209D-7EFF-4D3F-AC93-2FFB242F6130"));
            stream.write(Journal._Journal);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// Restates the cost
        /// </summary>
        /// <returns>Result of the call</returns>
        public Task<ErrorCodes> RestateCost()
        {
            // This overload sends no arguments. The other overload uses the same call id but
            // starts its arguments with a true flag, so the service can tell the two forms apart.
            var stream = InitCall(new Guid("17FF2438-79C6-465D-A198-A3AB595757B3"));
            return CallErrorCode(stream);
        }

        /// <summary>
        /// Restates the cost and updates the cost
        /// </summary>
        /// <param name="NumberSerie"></param>
        /// <param name="PostingDate"></param>
        /// <param name="Comment"></param>
        /// <param name="AllInJournal"></param>
        /// <param name="NoCorrectionsBefore"></param>
        /// <returns>Result of the call</returns>
        public Task<ErrorCodes> RestateCost(string NumberSerie, DateTime PostingDate, string Comment, bool AllInJournal, DateTime NoCorrectionsBefore)
        {
            // The shorter overload always updates the cost.
            return RestateCost(NumberSerie, PostingDate, Comment, AllInJournal, NoCorrectionsBefore, true);
        }

        /// <summary>
        /// Restates the cost
        /// </summary>
        /// <param name="NumberSerie"></param>
        /// <param name="PostingDate"></param>
        /// <param name="Comment"></param>
        /// <param name="AllInJournal"></param>
        /// <param name="NoCorrectionsBefore"></param>
        /// <param name="UpdateCost"></param>
        /// <returns>Result of the call</returns>
        public Task<ErrorCodes> RestateCost(string NumberSerie, DateTime PostingDate, string Comment, bool AllInJournal, DateTime NoCorrectionsBefore, bool UpdateCost)
        {
            var stream = InitCall(new Guid("17FF2438-79C6-465D-A198-A3AB595757B3"));
            // This leading true flag marks that arguments follow; the parameterless overload omits
            // it.
            stream.write(true);
            stream.write(AllInJournal);
            Torlatec.DataModel.Streaming.writeSmallDate(PostingDate, stream);
            stream.write(NumberSerie);
            stream.write(Comment);
            Torlatec.DataModel.Streaming.writeSmallDate(NoCorrectionsBefore, stream);
            // The value sent is inverted, so the wire carries "do not update cost" rather than
            // UpdateCost.
            stream.write(!UpdateCost);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// Recalculates the storage
        /// </summary>
        /// <param name="RunAtNight"></param>
        /// <returns>Result of the call</returns>
        public Task<ErrorCodes> RecalcStorage(bool RunAtNight = false)
        {
            var stream = InitCall(new Guid("16C3F095-4BDC-4964-BAC3-3DF70018B2A2"));
            stream.write(RunAtNight);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// Recalculates serial and batch numbers
        /// </summary>
        /// <returns>Result of the call</returns>
        public Task<ErrorCodes> RecalcSeriaBatch()
        {
            // No arguments are sent; the result is only the error code.
            return CallErrorCode(InitCall(new Guid("6CF68348-B9F7-4B5F-852F-44113B08527C")));
        }

        /// <summary>
        /// Deletes a posted journal
        /// </summary>
        /// <param name="JournalPosted"></param>
        /// <param name="Comment"></param>
        /// <returns>Result of deletion</returns>
        public Task<ErrorCodes> DeletePostedJournal(InvJournalPosted JournalPosted, string Comment)
        {
            CheckCompany(JournalPosted);
            var stream = InitCall(new Guid("5AE681D6-26E0-4B2D-88AA-C0F084A75ADC"));
            stream.writeNum(JournalPosted.RowId);
            stream.write(Comment);
            // The caller gets the task from CallErrorCode itself, not the continuation. Awaiting
            // it may therefore finish before the deletion fields below have been set on
            // JournalPosted.
            var task = CallErrorCode(stream);
            task.ContinueWith(e =>
            {
                // The local object is stamped only when the call succeeded with error code 0. The
                // timestamp is local UTC time, not a value returned by the service.
                if (!e.IsFaulted && e.Result == 0)
                {
                    var user = session.User;
                    JournalPosted._DeletedBy = user._Name;
                    JournalPosted._DeletedByUser = user.Uid;
                    JournalPosted._Comment = Comment;
                    JournalPosted._Deleted = DateTime.UtcNow;
                }
            }, TaskContinuationOptions.None);
            return task;
        }

        /// <summary>
        /// Moves all lines from one journal to another
        /// </summary>
        /// <param name="FromJournal"></param>
        /// <param name="ToJournal"></param>
        /// <returns>Result of the move</returns>
        public Task<ErrorCodes> MoveJournalLines(InvJournal FromJournal, InvJournal ToJournal)
        {
            CheckCompany(FromJournal);
            CheckCompany(ToJournal);
            var stream = InitCall(new Guid("F8002213-E944-4DC7-B070-DDEB29B8383C"));
            stream.write(FromJournal._Journal);
            stream.write(ToJournal._Journal);
            var task = CallErrorCode(stream);
            // The event is raised only when handlers are registered, and it receives both journals
            // in from/to order.
            if (hasEventHandler)
                callEvent(task, new object[] { FromJournal, ToJournal });
            return task;
        }

        /// <summary>
        /// Posts an inventory transfer order
        /// </summary>
        /// <param name="Order">Inventory transfer order</param>
        /// <param name="Date"></param>
        /// <param name="Comment"></param>
        /// <param name="Simulation">Only test the postings</param>
        /// <param name="LinesToPost"></param>
        /// <returns>Result of posting</returns>
        public Task<PostingResult> PostInvTransferOrder(DCOrder Order, DateTime Date, string Comment, bool Simulation, int LinesToPost)
        {
            CheckCompany(Order);
            // Only orders whose DC type is 7 are accepted here; any other order fails before a
            // request is sent.
            if (Order.__DCType() != 7)
                throw new TorlatecException("Invalid type");
            var stream = InitCall(new Guid("E29AC470-830B-4B0E-8376-8DCC5146D4C8"));
            stream.writeNum(Order.RowId);
            stream.writeNum(Order._OrderNumber);
            Torlatec.DataModel.Streaming.writeSmallDate(Date, stream);
            stream.write(Comment);
            stream.writeNum(LinesToPost);
            // Simulation is written as an explicit 0 or 1 byte.
            stream.writeByte((byte)(Simulation ? 1 : 0));
            var tcs = new TaskCompletionSource<PostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Same completion pattern as _PostJournal, except there is no simulation type, so the
            // result is read with the default type.
            Call(stream).ContinueWith(e =>
            {
                if (e.IsFaulted == true)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var result = new PostingResult();
                var b = unpack(e.Result);
                if (b != null)
                {
                    var strManager = StreamingManagerReuse.Create(b, CompanyId);
                    strManager.ToObject(result);
                    strManager.Release();
                }
                else
                    result.Err = _LastError;
                tcs.TrySetResult(result);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }
    }

}
