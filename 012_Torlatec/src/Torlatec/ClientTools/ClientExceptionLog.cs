/*
 * Records client-side exceptions in a daily log file. The file is created on the first call using
 * the LogPath set at that moment, so LogPath must be assigned before any exception is logged.
 */
using System;
using System.Diagnostics;


namespace Torlatec.ClientTools
{
    /// <summary>
    /// Writes client exception details to a daily log file.
    /// </summary>
    public static class ClientExceptionLog
    {
        const string filename = "Exception-Log-Client-{0}.txt";
        static LogFile logf;
        public static int Count;
        public static string LogPath;

        public static void log(string Comment, string Message, string StackTrace, string loginId, int Origin, int CompanyId, int ClientAPIVersion)
        {
            Count++;

            if (logf == null)
            {
                var createLog = new LogFile(LogPath, filename);
                if (logf == null)
                    logf = createLog;
            }
            
            // Each exception becomes three log lines: the comment with user and company context,
            // then the message, then the stack trace.
            logf.log(Comment, string.Format("User={0}, Company={1}, Origin={2}, ApiVersion={3}", loginId, CompanyId, Origin, ClientAPIVersion));
            logf.log(Message);
            logf.log(StackTrace);
        }
    }
}
