/*
 * Times database commands in DEBUG builds and writes a debug line for slow ones. BeginTrack starts
 * a fresh Stopwatch and EndTrack stops it, so the two calls must pair on the same instance. Both
 * are Conditional, so the compiler drops their call sites in other builds.
 */
using System;
using System.Diagnostics;

using Frontend.WPF.Utils;

using Infrastructure.Data;
using Infrastructure.Extensions;

using Npgsql;

namespace Torvoza.Galtenix.Library
{
    internal class SqlQueryTracker
    {
        private static string          lastQuery;
        private        Stopwatch       timer;

        [Conditional("DEBUG")]
        public void BeginTrack()
        {
            this.timer = new Stopwatch();
            this.timer.Start();
        }

        [Conditional("DEBUG")]
        public void EndTrack(NpgsqlCommand cmd)
        {
            this.timer?.Stop();
            // If EndTrack runs without a prior BeginTrack, the timer is null and the time becomes
            // -1 ms, which never passes the 250 ms threshold.
            var time = this.timer?.Elapsed ?? TimeSpan.FromMilliseconds(-1);
            var query = DBUtil.GetCommandText(cmd);
            var threadType = ThreadUtil.IsCurrentThreadMainUiThread ? "GUI Thread" : "Background thread";

            if (time.TotalMilliseconds > 250)
            {
                Debug.WriteLine("############## LONG LASTING QUERY {0} ms!: {1}: {2} ##############".FormatWith(time.TotalMilliseconds, threadType, query));
            }

            // The field is static, so it holds the text of the latest tracked command across all
            // instances.
            lastQuery = query;
        }
    }
}
