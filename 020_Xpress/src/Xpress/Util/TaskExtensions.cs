/*
 * Waits the given milliseconds, then awaits the task, so completion takes at least that long.
 */
using System.Threading.Tasks;

namespace Xpress.Util;

internal static class TaskExtensions
{
    public static async Task WithMinimumDuration(this Task task, int milliseconds)
    {
        await Task.Delay(milliseconds);
        await task;
    }
}
