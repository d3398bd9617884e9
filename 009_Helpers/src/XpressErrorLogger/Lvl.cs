using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ZenmeTor.System;

namespace XpressErrorLogger
{
    /// <summary>The levels the callers name; each stands for one of the numeric levels Lvl.Log takes.</summary>
    public enum LOG_LEVEL { ERROR = Lvl.INFO }
    public enum LogLevel { debug = 3333 }
    public enum FilterLvl { Sequence = 200 }

    /// <summary>
    /// The session's log (Globals.log4j): every message is written at once, with its level, to the
    /// local log, and kept until SendaOgNulla sends the kept ones on and clears them.
    /// </summary>
    public class Lvl
    {
        public const int INFO = 1;
        private const string WebhookUrl = "https://discord.com/api/webhooks/WEBHOOK_ID/WEBHOOK_TOKEN";
        private readonly string user;
        private readonly List<string> kept = new List<string>();

        public Lvl(CrudAPI api, string user)
        {
            this.user = string.IsNullOrEmpty(user) ? Environment.UserName : user;
        }

        /// <summary>With stamp the line starts with the time and the level; without it the text stands alone.</summary>
        public void Log(string message, int level = INFO, bool stamp = true)
        {
            string line = stamp ? $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}" : message;
            lock (kept)
            {
                kept.Add(line);
                ErrorLog.Write(user, line);
            }
        }

        public void Log(string message, FilterLvl level) => Log(message, (int)level);
        public void Log(string message, LogLevel level, bool stamp = true) => Log(message, (int)level, stamp);
        public void Log(string message, LOG_LEVEL level, bool stamp) => Log(message, (int)level, stamp);

        /// <summary>Sends the kept lines through the webhook logger and clears them.</summary>
        public async Task SendaOgNulla()
        {
            string[] lines;
            lock (kept)
            {
                lines = kept.ToArray();
                kept.Clear();
            }
            if (lines.Length > 0)
                await Logger.Post(WebhookUrl, user, string.Join(Environment.NewLine, lines));
        }
    }

    /// <summary>The local log: one file per name and day under the user's application data.</summary>
    public static class ErrorLog
    {
        public static string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Xpress", "Log");

        /// <summary>A log that can't be written loses the line; logging never stops the caller.</summary>
        public static void Write(string name, string line)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
                File.AppendAllText(Path.Combine(Folder, $"{name}-{DateTime.Now:yyyyMMdd}.log"), line + Environment.NewLine);
            }
            catch { }
        }
    }

    /// <summary>
    /// Posts a message, under a name, to a chat webhook; it is written to the local log first. An
    /// unreachable webhook gives up after a few seconds without an error.
    /// </summary>
    public class Logger
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private readonly string name;
        private readonly string webhookUrl;

        public Logger(string name, string webhookUrl)
        {
            this.name = name;
            this.webhookUrl = webhookUrl;
        }

        public Task LogMessageAsync(string message)
        {
            ErrorLog.Write(name, message);
            return Post(webhookUrl, name, message);
        }

        internal static async Task Post(string url, string name, string message)
        {
            try
            {
                using (await client.PostAsync(url, JsonContent.Create(new { username = name, content = message }))) { }
            }
            catch { }
        }
    }
}
