/*
 * Collects sync log entries into an observable list that a view can bind, and times the run that
 * produced them. The timer methods start, pause or end that timing, the Log methods add entries,
 * and the Progress overloads raise ProgressChanged with a state and a value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Frontend.Infrastructure.Notification;

namespace AddIns.UI.Logging.FrameWork
{
    public interface ISyncLogManager
    {
        ObservableCollection<ISyncLogEntry> LogEntries { get; }

        WeakEvent<ProgressState, int> ProgressChanged { get; set; }

        void StartOrResetTimer();

        void PauseSyncTimer();
        
        void StopSyncTimer();
        void Log(ISyncLogEntry logEntry);
        
        void LogMultiple(IEnumerable<ISyncLogEntry> logEntries);
        
        void LogInformationToUser(string text, LogEntryVisibility logEntryVisibility, string? details = null);
        
        void LogWarningToUser(string message);
        void LogDebugInfo(string text);
        
        void LogErrorToUser(string error);
        void LogErrorToUser(string error, string details);
        void ClearLogEntries();
        void LogCriticalFailure(string description, string? stackTrace);
        
        void Progress(int value);
        void Progress(int current, int total);
    }
}
