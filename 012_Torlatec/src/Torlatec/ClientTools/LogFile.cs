/*
 * Appends timestamped, numbered lines to a text file whose name carries the date the file was
 * opened. The file opens in the constructor and is retried on every write while opening keeps
 * failing. The timestamp string is cached across all instances and refreshed when the second
 * changes.
 */
using System;
using System.IO;

namespace Torlatec.ClientTools
{
    public class LogFile
    {
        private StreamWriter _log;
        private readonly string filename;
        string LogPath;
        int cnt;
        static string lastTimeString=string.Empty;
        static int lastTimeSeconds=-1;

        public LogFile(string LogPath, string filename)
        {
            this.filename = filename;
            this.LogPath = LogPath;
            OpenFile();
        }

        void OpenFile()
        {
            // LogPath is joined by plain concatenation, so it needs a trailing separator. The UTC
            // date is fixed when the file opens, so an open writer stays on that day's file.
            var filename = LogPath + String.Format(this.filename, DateTime.UtcNow.ToString("dd-MM-yyyy"));
            try
            {
                var dirInfo = new DirectoryInfo(LogPath);
                if (!dirInfo.Exists)
                    dirInfo.Create();

                if (File.Exists(filename))
                    _log = File.AppendText(filename);
                else
                    _log = File.CreateText(filename);
            }
            catch
            {
                // probably can't open logfile if multiple apps wants to write to the file at the same time
            }
            // AutoFlush sends each write through to the file without an explicit flush.
            if (_log != null)
                _log.AutoFlush = true;
        }

        DateTime setDate()
        {
            var dt = DateTime.UtcNow;
            dt = dt.AddMilliseconds(-dt.Millisecond);

            // The key is the second within the hour, so 10:15:30 gives 15*60+30 = 930; the string
            // is rebuilt only when this differs from the last value.
            int seconds = dt.Second + dt.Minute*60;
            if (lastTimeSeconds != seconds) // rebuild only if time seconds has changed
                { lastTimeString = dt.ToString("yyyyMMdd-HH:mm:ss "); lastTimeSeconds = seconds; }
            return dt;
        }

        public void log(string msg, string msg2 = null, string msg3=null)
        {
            setDate();
            var log = _log;
            if (log == null)
            {
                OpenFile();
                log = _log;
                if (log == null)
                    return;
            }
            log.Write(lastTimeString);
            // The counter is per instance and pre-incremented, so the first line is numbered 1;
            // each non-null message follows after a space.
            log.Write(++cnt);

            if (msg != null)
            {
                log.Write(' ');
                log.Write(msg);
            }
            if (msg2 != null)
            {
                log.Write(' ');
                log.Write(msg2);
            }
            if (msg3 != null)
            {
                log.Write(' ');
                log.Write(msg3);
            }
            log.WriteLine();
        }
    }
}
