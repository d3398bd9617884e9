/*
 * A UserReport whose only change is that __ReportVersion returns 2.
 */
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class UserPivot : UserReport
    {
        public override byte __ReportVersion() { return 2; }
    }
}
