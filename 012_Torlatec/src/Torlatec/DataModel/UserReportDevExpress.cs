/*
 * A UserReport whose only change is that __ReportVersion returns 1.
 */
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class UserReportDevExpress : UserReport
    {
        public override byte __ReportVersion() { return 1; }
    }
}
