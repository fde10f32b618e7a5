/*
 * Minimal ILogger that appends each entry as plain text to a file in logDir. The file name is the
 * current date in yyyy-MM-dd form followed by fileName. Log first makes sure the folder exists,
 * then builds the entry and writes it under a static lock that every instance in the process
 * shares. Every level is enabled and scopes are not supported.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Extensions.Logging;

namespace Galtenix.Client.Logging
{
    public class FileLogger : ILogger
    {
        private readonly string logDir;
        private readonly string fileName;

        /// <summary>
        /// Set once the folder has been created, so Directory.CreateDirectory is called only until
        /// it first succeeds.
        /// </summary>
        private bool logFolderExists;
        /// <summary>
        /// Static, so all FileLogger instances share one lock and their appends never interleave,
        /// even when two of them write to the same file.
        /// </summary>
        private static readonly object Lock = new object();

        public FileLogger(string logDir, string fileName = "_log.txt")
        {
            this.logDir = logDir;
            this.fileName = fileName;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // Returns null, so callers get no scope object to dispose.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            TryCreateDirectory();

            // When the folder could not be created, the entry is dropped without notice and the
            // next call tries again.
            if (!this.logFolderExists)
            {
                return;
            }

            lock (Lock)
            {
                // With fileName _updaterLog.txt, the file is the yyyy-MM-dd date followed directly
                // by _updaterLog.txt, so a new file starts each local day.
                string datedFileName = Path.Combine(logDir, DateTime.Now.ToString("yyyy-MM-dd") + fileName);
                StringBuilder logString = new StringBuilder();
                logString.Append($"{DateTime.Now} [{logLevel}] ");

                if (formatter != null)
                {
                    // A null formatter result becomes an empty line; without a formatter,
                    // state.ToString() is written instead.
                    logString.AppendLine(formatter(state, exception) ?? "");
                }
                else
                {
                    logString.AppendLine(state.ToString());
                }

                // The exception type, message and stack trace follow the message line.
                if (exception != null)
                {
                    logString.AppendLine($"{exception.GetType()}: {exception.Message}");
                    logString.AppendLine(exception.StackTrace);
                }

                File.AppendAllText(datedFileName, logString.ToString());
            }
        }

        private void TryCreateDirectory()
        {
            if (logFolderExists)
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(logDir);
                this.logFolderExists = true;
            }
            catch (UnauthorizedAccessException)
            {
                this.logFolderExists = false;
            }
        }
    }

}
