using System;
using System.Runtime.InteropServices;

namespace FennoRio
{
    /// <summary>
    /// This is a wrapper class for the Logger class in the PelsaTra namespace.
    /// This class is made so that we may use it in C# code.
    /// </summary>
    public unsafe partial class Logger : IDisposable
    {
        /// <summary>
        /// The bool is marshalled as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isFatalEnabled()
        {
            return PelsaTra.Logger.IsFatalEnabled();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isErrorEnabled()
        {
            return PelsaTra.Logger.IsErrorEnabled();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isWarnEnabled()
        {
            return PelsaTra.Logger.IsWarnEnabled();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isInfoEnabled()
        {
            return PelsaTra.Logger.IsInfoEnabled();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isDebugEnabled()
        {
            return PelsaTra.Logger.IsDebugEnabled();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isTraceEnabled()
        {
            return PelsaTra.Logger.IsTraceEnabled();
        }
        

        private PelsaTra.Logger* myLogger = null;

        // Untuk method Dispose()
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released here.
            if (disposing)
                settleReferences();
        }

        private void settleReferences()
        {
            if (myLogger != null)
            {
                PelsaTra.Logger* _myLoggerLocal = myLogger;
                // The native logger is torn down before its memory is released, so this call must
                // come before Delete.
                PelsaTra.Logger.DestroyLogger(_myLoggerLocal);
                PelsaTra.Logger.Delete(_myLoggerLocal, 4u);
                // Clearing the field makes a second Dispose skip the block, so the pointer is
                // never freed twice.
                myLogger = null;
            }
            // Keeps this wrapper reachable until the native calls above have returned.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Untuk method Dispose()
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public enum LoggerSettings
        {
            LOG_LEVEL,
            LOG_LEVEL_AND_APPENDERS,
            PATTERN,
            LOGGING_FILE_BASE_NAME,
            FILESIZE,
            FILE_MAX_NUMBER,
            SERVER_LOG_PORT,
            SERVER_LOG_STORE,
            SERVER_LOG_STORE_MAX_MESSAGES,
            UNIQUE_ID,
            /// <summary>
            /// Kept last, so its value equals the number of settings before it: 10.
            /// </summary>
            COUNT_LOGGER_SETTINGS
        }

        public void fatal(string szMessage)
        {
            // Each one-argument level method passes -1 as the second argument.
            fatal(szMessage, -1);
        }

        public void error(string szMessage)
        {
            error(szMessage, -1);
        }

        public void warn(string szMessage)
        {
            warn(szMessage, -1);
        }

        public void info(string szMessage)
        {
            info(szMessage, -1);
        }

        public void debug(string szMessage)
        {
            debug(szMessage, -1);
        }

        public void trace(string szMessage)
        {
            trace(szMessage, -1);
        }
        //
        // Constructor
        //

        /// <summary>
        /// Constructor yang mana dapat digunakan hanya di internal dari kelas ini saja.
        /// </summary>
        /// <param name="myLogger">
        /// Logger yang akan dibungkus dalam kelas Logger ini. Supaya bisa dipakai dari C#
        /// </param>
        private Logger(PelsaTra.Logger* myLogger)
        {
            // The wrapper takes ownership of this pointer, and Dispose destroys and frees it.
            this.myLogger = myLogger;
        }
    }
}
