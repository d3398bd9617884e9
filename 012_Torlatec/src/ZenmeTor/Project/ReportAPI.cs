/*
 * Reads project totals and work-in-progress totals from the server. All category and category-type
 * queries funnel into GetTrans. They differ only in the Code byte (0 or 1) and in whether a date
 * range or a single project bounds the query. UnpackCompression decodes each reply, using the
 * caller's record as the element template. GetWIPTotals follows the same call pattern with its own
 * request layout and option bits.
 */
using System;
using Torlatec.Common;
using ZenmeTor.Service;
using Torlatec.DataModel;

namespace ZenmeTor.Project
{
    public class ReportAPI : ZenmeTor.Service.BaseAPI
    {
        public ReportAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public ReportAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Sends a format version, the date range, the code and the project range, then resolves
        /// with the unpacked array. A faulted call or a throw during unpacking faults the task and
        /// sets _LastError. A cancelled call cancels the task.
        /// </summary>
        private global::System.Threading.Tasks.Task<ProjectTotals[]> GetTrans(ProjectTotals record, DateTime From, DateTime To, string fromProj, string toProj, byte Code)
        {
            var cs = InitCall(new Guid(0x5c8bceda, 0x4ee9, 0x4a74, 0x98, 0xba, 0x4e, 0x6c, 0x26, 0x34, 0x3d, 0x88));
            cs.write((byte)1); // version
            Torlatec.DataModel.Streaming.writeSmallDate(From, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(To, cs);
            cs.write(Code);
            Torlatec.DataModel.Streaming.writeString(fromProj, cs);
            Torlatec.DataModel.Streaming.writeString(toProj, cs);

            // This source is created without RunContinuationsAsynchronously, so awaiting code may
            // run inline on the thread that completes it.
            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<ProjectTotals[]>();
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                if (e.IsCanceled)
                {
                    tcs.TrySetCanceled();
                    return;
                }
                // The unpacking is guarded here because this continuation has no OnThrow handler;
                // without the catch, a throw would leave the task pending.
                try
                {
                    var res = (ProjectTotals[])UnpackCompression(record, e.Result, null, false);
                    tcs.TrySetResult(res);
                }
                catch (Exception ex)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(ex);
                }
            }, global::System.Threading.Tasks.TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// ProjectCategory overloads send Code 0 and ProjectCatType overloads send Code 1. Without
        /// explicit bounds, both ends of the project range are null.
        /// </summary>
        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCategory(ProjectTotals record, DateTime From, DateTime To)
        {
            return GetTrans(record, From, To, null, null, 0);
        }

        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCatType(ProjectTotals record, DateTime From, DateTime To)
        {
            return GetTrans(record, From, To, null, null, 1);
        }

        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCategory(ProjectTotals record, DateTime From, DateTime To, string FromProject, string ToProject)
        {
            return GetTrans(record, From, To, FromProject, ToProject, 0);
        }

        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCatType(ProjectTotals record, DateTime From, DateTime To, string FromProject, string ToProject)
        {
            return GetTrans(record, From, To, FromProject, ToProject, 1);
        }
        /// <summary>
        /// Single-project form: after CheckCompany runs on Proj, both dates are DateTime.MinValue
        /// and the project number is both the lower and the upper bound.
        /// </summary>
        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCategory(ProjectTotals record, Torlatec.DataModel.Project Proj)
        {
            CheckCompany(Proj);
            return GetTrans(record, DateTime.MinValue, DateTime.MinValue, Proj._Number, Proj._Number, 0);
        }

        public global::System.Threading.Tasks.Task<ProjectTotals[]> ProjectCatType(ProjectTotals record, Torlatec.DataModel.Project Proj)
        {
            CheckCompany(Proj);
            return GetTrans(record, DateTime.MinValue, DateTime.MinValue, Proj._Number, Proj._Number, 1);
        }

        public global::System.Threading.Tasks.Task<ErrorCodes> ProjectBudgetCreate(int budgetMethod, DateTime fromDate, DateTime toDate, string budgetGroup, string employee, string project, string comment)
        {
            var cs = InitCall(new Guid());
            return CallErrorCodeAsync(cs);
        }

        public global::System.Threading.Tasks.Task<ErrorCodes> ProjectBudgetUpdatePrices(int budgetMethod, DateTime fromDate, DateTime toDate, string budgetGroup, string employee, string project, string comment)
        {
            var cs = InitCall(new Guid());
            return CallErrorCodeAsync(cs);
        }

        /// <summary>
        /// Sends the project and date range, then packs the switches into one byte: ShowTask 1,
        /// ShowWorkspace 2, InclJournal 4. For example, ShowTask with InclJournal sends 5. A failed
        /// call faults the task, and a throw during unpacking goes to OnThrow, which also faults
        /// it.
        /// </summary>
        public global::System.Threading.Tasks.Task<ProjectWIPTotals[]> GetWIPTotals(ProjectWIPTotals record, DateTime From, DateTime To, string Project, bool ShowTask, bool ShowWorkspace, bool InclJournal)
        {
            var cs = InitCall(new Guid(0x3f30b5bc, 0x49af, 0x4315, 0xa3, 0xbb, 0xf5, 0x16, 0x80, 0x33, 0x3c, 0x35));
            cs.write(Project);
            Torlatec.DataModel.Streaming.writeSmallDate(From, cs);
            Torlatec.DataModel.Streaming.writeSmallDate(To, cs);
            int opt = 0;
            if (ShowTask) opt |= 1;
            if (ShowWorkspace) opt |= 2;
            if (InclJournal) opt |= 4;
            cs.writeByte((byte)opt);

            var tcs = new global::System.Threading.Tasks.TaskCompletionSource<ProjectWIPTotals[]>();
            Call(cs).ContinueWith(e =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                    return;
                }
                var res = (ProjectWIPTotals[])UnpackCompression(record, e.Result, null, false);
                tcs.TrySetResult(res);
            }, global::System.Threading.Tasks.TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

    }
}
