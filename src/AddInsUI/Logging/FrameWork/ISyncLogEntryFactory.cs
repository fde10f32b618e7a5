/*
 * Builds sync log entries for each severity and for the start, completion and failure of a sync
 * run. The overloads differ in whether details are given, and the two collection methods return
 * whole groups of entries that the caller logs together.
 */
using System;

namespace AddIns.UI.Logging.FrameWork
{
    public interface ISyncLogEntryFactory
    {
        ISyncLogEntry CreateInformationEntry(string message, LogEntryVisibility logEntryVisibility, string? details = null);

        ISyncLogEntry CreateErrorEntry(string errorMessage);
        
        ISyncLogEntry CreateErrorEntry(string errorMessage, string details);
        ISyncLogEntry CreateWarningEntry(string message);
        ISyncLogEntry CreateCriticalEntry(string description, string stackTrace);
        ISyncLogEntry CreateDebugEntry(string debugInfo);
        
        ISyncLogEntry CreateSyncFailedAndInterruptedEntry();
        ISyncLogEntry CreateSyncOperationCompleteEntry(TimeSpan elapsed);
        ISyncLogEntry CreateSyncOperationStartedEntry();
        
        System.Collections.Generic.IEnumerable<ISyncLogEntry> CreateForAttributeConfigurations();
        System.Collections.Generic.IEnumerable<ISyncLogEntry> CreateInformationEntries();
    }
}
