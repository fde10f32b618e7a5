/*
 * Keeps the observable list of sync log entries and a stopwatch that times the current run. Every
 * entry goes through Log, which first writes the run's default entries once, then stamps the entry
 * with the total elapsed time and the time since the previous entry. Logging while the stopwatch
 * is stopped starts it again and fires an indeterminate progress state, so pausing only holds the
 * clock until the next entry arrives. StopSyncTimer logs the completion entry and re-arms the
 * default entries for the next run, and closing the project clears the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Threading;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.Utils;
using Frontend.Integration.Sync;

namespace AddIns.UI.Logging.FrameWork
{
    public sealed class SyncLogManager : ISyncLogManager
    {
        private readonly ISyncLogEntryFactory logEntryFactory;
        private readonly ILoginProvider loginProvider;
        private readonly Stopwatch stopwatch;
        /// <summary>
        /// False means the next Log call writes the default entries first; StopSyncTimer and
        /// ClearLogEntries set it back to false.
        /// </summary>
        private bool hasDefaultEntries;
        /// <summary>
        /// Stopwatch time of the previous entry, used to work out each entry's Duration.
        /// </summary>
        private TimeSpan lastEntry = TimeSpan.Zero;

        public WeakEvent<ProgressState, int> ProgressChanged { get; set; } = new WeakEvent<ProgressState, int>();

        public SyncLogManager(ISyncLogEntryFactory logEntryFactory, ILoginProvider loginProvider)
        {
            this.logEntryFactory = logEntryFactory;
            this.loginProvider = loginProvider;

            stopwatch = new Stopwatch();

            LogEntries = new ObservableCollection<ISyncLogEntry>();
            this.loginProvider.CloseProject += OnUserLoggedOut;
        }

        public ObservableCollection<ISyncLogEntry> LogEntries { get; }

        public void Log(ISyncLogEntry logEntry)
        {
            if (!hasDefaultEntries)
            {
                // CreateDefaultLogEntries calls Log itself, which works because it sets
                // hasDefaultEntries before logging, so the defaults land ahead of this entry.
                CreateDefaultLogEntries();
                // We have to do this, since we don't want to show log entry for 'OperationStarted' while we are reading from
                // the model which takes a while. So we handle the starting progress while being at the 'gui level'.
                WpfUtil.DoEvents(DispatcherPriority.Background);
            }

            var elapsed = stopwatch.Elapsed;

            // Entries at 00:00:03 and then at 00:00:10 give the second one an Elapsed of 00:00:10
            // and a Duration of 00:00:07.
            var duration = elapsed - lastEntry;

            logEntry.Elapsed = $@"{elapsed:hh\:mm\:ss}";
            logEntry.Duration = $@"{duration:hh\:mm\:ss}";

            lastEntry = elapsed;

            LogEntries.Add(logEntry);

            if (!stopwatch.IsRunning)
            {
                StartProgress();
            }
        }

        public void LogMultiple(IEnumerable<ISyncLogEntry> logEntries)
        {
            foreach (var entry in logEntries)
            {
                Log(entry);
            }
        }

        public void LogWarningToUser(string message)
        {
            Log(logEntryFactory.CreateWarningEntry(message));
        }

        public void LogInformationToUser(string text, LogEntryVisibility logEntryVisibility, string? details = null)
        {
            Log(logEntryFactory.CreateInformationEntry(text, logEntryVisibility, details));
        }

        public void LogErrorToUser(string error)
        {
            Log(logEntryFactory.CreateErrorEntry(error));
        }

        public void LogErrorToUser(string error, string details)
        {
            Log(logEntryFactory.CreateErrorEntry(error, details));
        }

        public void LogDebugInfo(string text)
        {
            Log(logEntryFactory.CreateDebugEntry(text));
        }

        /// <summary>
        /// Starts at -1 so the first report, even 0, is raised; it is not reset when a new run
        /// starts.
        /// </summary>
        private int currentProgress = -1;
        
        public void Progress(int current, int total)
        {
            // Truncates to a whole percent: 3 of 8 is 37.5, reported as 37.
            Progress((int) (current / (double) total * 100));
        }

        public void Progress(int value)
        {
            if (value == currentProgress)
                return;
            
            ProgressChanged.Fire(ProgressState.InProgress, value);
            WpfUtil.DoEvents(DispatcherPriority.Render);
            
            currentProgress = value;
        }

        public void StartOrResetTimer()
        {
            // Reset stops and zeroes the stopwatch, so the restart in StartProgress times from
            // zero.
            stopwatch.Reset();
            lastEntry = TimeSpan.Zero;

            StartProgress();
        }

        public void PauseSyncTimer()
        {
            if (stopwatch.IsRunning)
            {
                ProgressChanged.Fire(ProgressState.Stopped, 0);
                stopwatch.Stop();
            }
        }

        public void StopSyncTimer()
        {
            if (stopwatch.IsRunning)
            {
                // Logged while the stopwatch is still running, so Log does not restart progress
                // for this entry.
                Log(logEntryFactory.CreateSyncOperationCompleteEntry(stopwatch.Elapsed));

                ProgressChanged.Fire(ProgressState.Stopped, 0);

                hasDefaultEntries = false;

                // Stop keeps the elapsed time, so a later Log continues from it unless
                // StartOrResetTimer is called first.
                stopwatch.Stop();
            }
        }

        public void ClearLogEntries()
        {
            LogEntries.Clear();
            hasDefaultEntries = false;
        }

        public void LogCriticalFailure(string description, string? stackTrace)
        {
            // The critical entry comes first, followed by the generic failed-and-interrupted
            // entry.
            Log(logEntryFactory.CreateCriticalEntry(description, stackTrace));
            Log(logEntryFactory.CreateSyncFailedAndInterruptedEntry());
        }

        private void CreateDefaultLogEntries()
        {
            hasDefaultEntries = true;
            
            Log(logEntryFactory.CreateSyncOperationStartedEntry());
            foreach (var entry in logEntryFactory.CreateInformationEntries())
            {
                Log(entry);
            }
            
            LogMultiple(logEntryFactory.CreateForAttributeConfigurations());
        }

        private void StartProgress()
        {
            stopwatch.Start();
            ProgressChanged.Fire(ProgressState.Indeterminate, 1);
            WpfUtil.DoEvents(DispatcherPriority.Background);
        }

        private void OnUserLoggedOut(object? sender, EventArgs e)
        {
            ClearLogEntries();
        }
    }
}
