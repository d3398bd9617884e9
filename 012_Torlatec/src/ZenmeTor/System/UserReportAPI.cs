/*
 * Client calls for user reports: LoadForRun fetches a report by name and version as raw bytes, and
 * ChangeOwner moves a report to another user.
 */
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.DataModel;
using Torlatec.Common;

namespace ZenmeTor.System
{
    public class UserReportAPI : BaseAPI
    {
        /// <summary>
        /// Passes no company entity to the base.
        /// </summary>
        public UserReportAPI(Session session) : base(session, null) {}

        public UserReportAPI(BaseAPI api) : base(api) { }
		
        public async Task<byte[]> LoadForRun(string Name, int ReportVersion)
        {
            var sm = InitCall(new global::System.Guid(2023770553,15853,19784,132,197,193,80,52,64,34,238));
            sm.write(Name);
            sm.writeNum(ReportVersion);
            var stream = await Call(sm);
            // The bytes from unpack are returned without further parsing.
            return unpack(stream);
        }

        public Task<ErrorCodes> ChangeOwner(UserReport report, string NewUser)
        {
            var sm = InitCall(new global::System.Guid(1073624967u,51391,19416,146,204,130,32,204,105,183,13));
            // The report version, row id, uid and new owner are written in that order.
            sm.write(report.__ReportVersion());
            sm.writeNum(report.RowId);
            sm.writeNum(report.Uid);
            sm.write(NewUser);
            return CallErrorCode(sm);
        }

    }
}
