using System;
using System.Diagnostics;
using System.Globalization;

namespace Infrastructure
{
    /// <summary>
    /// The program's log: each entry is one line "time level category: message", written to the
    /// trace listeners and handed to <see cref="WriteToLog"/> (where the client keeps its log).
    /// </summary>
    public static class GaltenixLogger
    {
        public static event Action<string> WriteToLog;

        public static void LogCritical<TCategory>(string format, params object[] args) => Log("CRITICAL", typeof(TCategory), format, args);

        public static void LogCritical(Type category, string format, params object[] args) => Log("CRITICAL", category, format, args);

        public static void LogError<TCategory>(string format, params object[] args) => Log("ERROR", typeof(TCategory), format, args);

        public static void LogError(Type category, string format, params object[] args) => Log("ERROR", category, format, args);

        public static void LogWarning<TCategory>(string format, params object[] args) => Log("WARNING", typeof(TCategory), format, args);

        public static void LogWarning(Type category, string format, params object[] args) => Log("WARNING", category, format, args);

        public static void LogWarning<TCategory>(FormattableString message) => Log("WARNING", typeof(TCategory), message.Format, message.GetArguments());

        public static void LogInformation<TCategory>(string format, params object[] args) => Log("INFO", typeof(TCategory), format, args);

        public static void LogInformation(Type category, string format, params object[] args) => Log("INFO", category, format, args);

        private static void Log(string level, Type category, string format, object[] args)
        {
            var message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {category?.Name}: {message}";
            Trace.WriteLine(line);
            WriteToLog?.Invoke(line);
        }
    }
}
