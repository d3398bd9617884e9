/*
 * Sends project posting requests: checking and posting project journals, posting employee journals
 * and WIP, and deleting, moving and summarizing project transactions. Each method opens a request
 * by Guid and writes its arguments by position. It then reads either an ErrorCodes reply through
 * CallErrorCode or a PostingResult through the private CallPost. CheckJournal, PostDailyJournal
 * and PostEmpJournal share one Guid and differ in the bytes written after the date, so those
 * layouts must stay in step with what the server reads. PostDailyJournal, PostEmpJournal, PostWIP
 * and MoveJournalLines pass the pending task and their arguments to callEvent when hasEventHandler
 * is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.GeneralLedger;

namespace ZenmeTor.Project.API
{
    public class PostingAPI : BaseAPI
    {
        public PostingAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public PostingAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Simulates a posting run of a projectjournal. This method does not write entries to the database
        /// to be used for debugging of new journals
        /// </summary>
        public Task<PostingResult> CheckJournal(PrJournal Journal, DateTime Date, bool Simulation, GLTrans TypeForSimulation, int LinesToPost)
        {
            // Passes null as the project.
            return CheckJournal(Journal, Date, Simulation, TypeForSimulation, LinesToPost, null);
        }

        public Task<PostingResult> CheckJournal(PrJournal Journal, DateTime Date, bool Simulation, GLTrans TypeForSimulation, int LinesToPost, String Project)
        {
            CheckCompany(Journal);
            var cs = InitCall(new Guid(1826177417, 7217, 19211, 142, 2, 170, 15, 236, 96, 188, 196));
            cs.writeNum(Journal.RowId);
            // The journal's date function overrides the caller's Date: Today uses DateTime.Now and
            // None uses DateTime.MinValue. Any other value keeps Date as given.
            if (Journal._DateFunction == GLJournalDate.Today)
                Date = DateTime.Now;
            else if (Journal._DateFunction == GLJournalDate.None)
                Date = DateTime.MinValue;
            Streaming.writeSmallDate(Date, cs);
            // Where PostDailyJournal writes a comment and the value 1, this writes two zero bytes.
            cs.writeByte0(); cs.writeByte0();
            cs.write(Simulation);
            cs.writeNum(LinesToPost);
            // When RowId is 0, the journal is named by its _Journal string. Otherwise a zero byte
            // fills that slot.
            if (Journal.RowId == 0)
                cs.write(Journal._Journal);
            else
                cs.writeByte0();
            cs.write(Project);
            // TypeForSimulation sets the type that CallPost uses to read the reply.
            return CallPost(cs, TypeForSimulation);
        }

        /// <summary>
        /// Posts a projectjournal
        /// </summary>
        /// <param name="Journal">The projectjournal to post</param>
        /// <param name="Date">The date to use for posting the transactions</param>
        /// <param name="Comment">The Comment line to use for posting</param>
        /// <returns>Posting Result containing the Voucher-number of the posting etc.</returns>
        public Task<PostingResult> PostDailyJournal(PrJournal Journal, DateTime Date, string Comment, int LinesToPost)
        {
            return PostDailyJournal(Journal, Date, Comment, LinesToPost, null);
        }

        public Task<PostingResult> PostDailyJournal(PrJournal Journal, DateTime Date, string Comment, int LinesToPost, String Project)
        {
            CheckCompany(Journal);
            var cs = InitCall(new Guid(1826177417, 7217, 19211, 142, 2, 170, 15, 236, 96, 188, 196));
            cs.writeNum(Journal.RowId);
            // Date becomes DateTime.Now for Today, or for Fixed when the caller passed
            // DateTime.MinValue. For example, Fixed with a real date keeps that date. None keeps
            // Date as given, unlike CheckJournal, which forces MinValue.
            if (Journal._DateFunction == GLJournalDate.Today || (Journal._DateFunction == GLJournalDate.Fixed && Date == DateTime.MinValue))
                Date = DateTime.Now;
            Streaming.writeSmallDate(Date, cs);
            cs.write(Comment);
            cs.writeByte(1);
            cs.writeByte0();
            cs.writeNum(LinesToPost);
            if (Journal.RowId == 0)
                cs.write(Journal._Journal);
            else
                cs.writeByte0();
            cs.write(Project);
            // No simulation type is passed, so the reply is read with a null type.
            var task = CallPost(cs, null);
            if (hasEventHandler)
                callEvent(task, new object[] { Journal, Date, Comment, LinesToPost });
            return task;
        }

        /// <summary>
        /// Posts an Employee journal
        /// </summary>
        public Task<PostingResult> PostEmpJournal(Employee Emp, IEnumerable<PrJournalLine> Lines, DateTime Date, string Comment, bool Simulation, GLTrans TypeForSimulation)
        {
            CheckCompany(Emp);
            var cs = InitCall(new Guid(1826177417, 7217, 19211, 142, 2, 170, 15, 236, 96, 188, 196));
            cs.writeNum(Emp.RowId);
            Streaming.writeSmallDate(Date, cs);
            cs.write(Comment);
            // Writes 2 where PostDailyJournal writes 1, then the Simulation flag and a zero byte.
            // After those come the lines themselves, streamed inline, instead of a line count.
            cs.writeByte(2);
            cs.write(Simulation);
            cs.writeByte0();
            cs.ToStream(Lines, false);
            // An employee with RowId 0 is named by its _Number.
            if (Emp.RowId == 0)
                cs.write(Emp._Number);
            else
                cs.writeByte0();
            var task = CallPost(cs, TypeForSimulation);
            if (hasEventHandler)
                callEvent(task, new object[] { Emp, Lines, Date, Comment, Simulation, TypeForSimulation });
            return task;
        }

        /// <summary>
        /// Shared reply reader for the posting calls. A faulted call faults the task. Otherwise a
        /// non-null payload is read into a new PostingResult through a StreamingManagerReuse, whose
        /// type is TypeForSimulation's runtime type, or null when none is given. A null payload
        /// leaves the result's only set field as Err, copied from _LastError.
        /// </summary>
        Task<PostingResult> CallPost(StreamingManagerReuse cs, GLTrans TypeForSimulation)
        {
            TaskCompletionSource<PostingResult> tcs = new TaskCompletionSource<PostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    PostingResult res = new PostingResult();
                    byte[] data = unpack(e.Result);
                    if (data != null)
                    {
                        StreamingManagerReuse sr = StreamingManagerReuse.Create(data, CompanyId);
                        sr.type = TypeForSimulation?.GetType();
                        sr.ToObject(res);
                        sr.Release();
                    }
                    else
                        res.Err = _LastError;
                    tcs.TrySetResult(res);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        public Task<Torlatec.Common.ErrorCodes> DeleteJournalLines(PrJournal Journal)
        {
            CheckCompany(Journal);
            var cs = InitCall(new Guid(1233321335, 27373, 17531, 184, 70, 183, 55, 238, 186, 70, 23));
            // Lines are chosen by the journal's name, not its RowId.
            cs.write(Journal._Journal);
            return CallErrorCode(cs);
        }

        public Task<ProjectTransSum[]> GenerateInvoiceBase(ProjectTransSum RecordType, string ProjectNumber, DateTime From, DateTime To)
        {
            // The project number is followed by the From and To dates. The reply is decoded by
            // UnpackCompression, with RecordType as the sample.
            var cs = InitCall(new Guid(2016811378, 7047, 16399, 175, 78, 188, 77, 143, 116, 95, 50));
            cs.write(ProjectNumber);
            Streaming.writeSmallDate(From, cs);
            Streaming.writeSmallDate(To, cs);

            TaskCompletionSource<ProjectTransSum[]> tcs = new TaskCompletionSource<ProjectTransSum[]>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
                else
                {
                    var trans = (ProjectTransSum[])UnpackCompression(RecordType, e.Result);
                    tcs.TrySetResult(trans);
                }
            }).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        public Task<Torlatec.Common.ErrorCodes> DeletePostedJournal(PrJournalPosted JournalPosted, string Comment)
        {
            CheckCompany(JournalPosted);
            var cs = InitCall(new Guid(1438990429, 21917, 20226, 175, 127, 62, 74, 36, 110, 56, 84));
            cs.writeNum(JournalPosted.RowId);
            cs.write(Comment);

            var task = CallErrorCode(cs);

            // On success, the local JournalPosted object is marked deleted with the current user's
            // name and uid, the comment and the UTC time. The returned task is CallErrorCode's own
            // task, not this continuation, so awaiting it does not wait for these fields to be
            // set.
            task.ContinueWith(e =>
            {
                if (!e.IsFaulted)
                    if (e.Result == ErrorCodes.Succes)
                    {
                        var usr = session.User;
                        JournalPosted._DeletedBy = usr._Name;
                        JournalPosted._DeletedByUser = usr.Uid;
                        JournalPosted._Comment = Comment;
                        JournalPosted._Deleted = DateTime.UtcNow;
                    }
            });

            return task;
        }


        public Task<ErrorCodes> EmployeeSetDates(string Employee, DateTime CloseDate, DateTime ApproveDate)
        {
            var cs = InitCall(new Guid(1766852758, 27767, 19212, 151, 56, 42, 80, 238, 40, 130, 224));
            // Both dates are written before the employee, which is not the parameter order.
            Streaming.writeSmallDate(CloseDate, cs);
            Streaming.writeSmallDate(ApproveDate, cs);
            cs.write(Employee);
            return CallErrorCode(cs);
        }

        public Task<PostingResult> PostWIP(IEnumerable<ProjectTrans> Lines, bool AddWIP, string NumberSerie, string TransType, DateTime PostingDate, string Comment, bool Simulate, Torlatec.DataModel.GLTrans TypeForSimulation)
        {
            // Flags: bit 0 is Simulate and bit 1 is AddWIP. For example, both true gives 3, and
            // AddWIP alone gives 2.
            const int POSTWIP = 1;
            var cs = InitCall(new Guid(1461668259, 17372, 18579, 182, 188, 101, 58, 173, 24, 213, 54));
            var flags = 0;
            if (Simulate)
                flags |= POSTWIP;
            if (AddWIP)
                flags |= POSTWIP << 1;
            cs.writeByte((byte)flags);
            Streaming.writeSmallDate(PostingDate, cs);
            cs.write(TransType);
            cs.write(NumberSerie);
            cs.write(Comment);

            // The project is written only when it changes from the previous line, and a zero byte
            // marks a repeat. For example, projects A, A, B give "A", 0, "B". A first line whose
            // project is null matches the null start, so it gets a zero byte.
            string lastProject = null;
            foreach (var trans in Lines)
            {
                cs.writeNum(trans._LineNumber);
                Streaming.writeSmallDate(trans._Date, cs);
                if (trans._Project != lastProject)
                {
                    lastProject = trans._Project;
                    cs.write(lastProject);
                }
                else
                    cs.writeByte0();
            }
            // A final zero byte follows the last line entry, closing the list.
            cs.writeByte0();

            var task = CallPost(cs, TypeForSimulation);
            if (hasEventHandler)
                callEvent(task, new object[] { Lines, AddWIP, NumberSerie, TransType, PostingDate, Comment, Simulate, TypeForSimulation });
            return task;
        }

        public Task<ErrorCodes> DeleteTransactions(string Project, DateTime UntilDate)
        {
            var cs = InitCall(new Guid(1491827554u, 63759, 20262, 149, 158, 81, 75, 0, 227, 15, 140));
            cs.write(Project);
            // Transactions of the project are chosen up to UntilDate, which is written as a small
            // date.
            Streaming.writeSmallDate(UntilDate, cs);
            return CallErrorCode(cs);
        }

        public Task<Torlatec.Common.ErrorCodes> MoveJournalLines(PrJournal FromJournal, PrJournal ToJournal)
        {
            // Both journals are passed to CheckCompany, and the names are sent from first, then
            // to.
            CheckCompany(FromJournal);
            CheckCompany(ToJournal);
            var cs = InitCall(new Guid(687227717u, 34196, 19343, 176, 151, 127, 223, 206, 131, 38, 41));
            cs.write(FromJournal._Journal);
            cs.write(ToJournal._Journal);
            var task = CallErrorCode(cs);
            if (hasEventHandler)
                callEvent(task, new object[] { FromJournal, ToJournal });
            return task;
        }
    }
}
