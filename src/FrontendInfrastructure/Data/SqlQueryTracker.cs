/*
 * Times a SQL command: BeginTrack returns a tracker whose stopwatch starts on construction, and
 * Dispose stops it, so the timed span is the body of a using block. Each tracker stores the
 * category, the command text and the slow-query limit. Calls to EndTrack exist only in DEBUG
 * builds; it compares an elapsed time with the limit and records the last command.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Simple utility class for tracking sql queries / coutners
    /// </summary>
    public static class SqlQueryTracker
    {
        public static IDisposable BeginTrack<TCategory>(string command, TimeSpan queryThreshold)
        {
            // The generic overload only turns the type argument into the category; it behaves like
            // the other overload.
            return new SqlQueryTrackerImpl(typeof(TCategory), command, queryThreshold);
        }

        public static IDisposable BeginTrack(Type category, string commandText, TimeSpan slowQueryLimit)
        {
            return new SqlQueryTrackerImpl(category, commandText, slowQueryLimit);
        }
        
        /// <summary>
        /// Inner utility class for measurement. Use "using (SqlQueryTracker.BeginTrack(...)) { sqlcall(); }".
        /// </summary>
        private sealed class SqlQueryTrackerImpl : IDisposable
        {
            /// <summary>
            /// This field is static, so one value is shared by all trackers on all threads. It
            /// holds the command text from the most recent EndTrack.
            /// </summary>
            private static string lastQuery;

            private readonly Type category;
            private readonly string commandText;
            private readonly Stopwatch timer;
            private readonly TimeSpan slowQueryLimit;

            /// <summary>
            /// Create new instance of SqlQueryTrackerImpl
            /// </summary>
            /// <param name="category">Counter category</param>
            internal SqlQueryTrackerImpl(Type category, string commandText, TimeSpan slowQueryLimit)
            {
                this.category = category;
                this.commandText = commandText;
                timer = Stopwatch.StartNew();
                this.slowQueryLimit = slowQueryLimit;
            }

            public void Dispose()
            {
                this.timer.Stop();                
            }

            /// <summary>
            /// Falls back from the thread's own name to its kind: "Threadpool" for pool threads,
            /// "Background" for other background threads, and "Worker" for foreground threads.
            /// </summary>
            private static string GetThreadName()
            {
                Thread thread = Thread.CurrentThread;
                string threadName = thread.Name;
                if (!threadName.IsNullOrEmpty())
                {
                    return threadName;
                }
                if (thread.IsThreadPoolThread)
                {
                    return "Threadpool";
                }
                return thread.IsBackground ? "Background" : "Worker";
            }

            [Conditional("DEBUG")]
            private void EndTrack(TimeSpan elapsed)
            {
                string threadName = "Thread: " + GetThreadName();
                
                if (elapsed > slowQueryLimit)
                {
                    // The ss\.fff format shows seconds and milliseconds but no minutes, so 1.234 s
                    // prints "01.234" and 61.5 s prints "01.500".
                    Debug.WriteLine(string.Format("############## LONG LASTING QUERY {0:ss\\.fff}s ({1}) ##############", elapsed, threadName));
                }

                lastQuery = commandText;
            }
        }
    }
}
