namespace Torlatec.Common.User
{
    /// <summary>The kind of a user log entry; Information is the plain informational level.</summary>
    public enum enLogType { Information = 1 }
}
