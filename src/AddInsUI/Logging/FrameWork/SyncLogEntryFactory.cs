/*
 * Builds sync log entries for the standard severities, each stamped with the current time from the
 * date-time proxy when the entry is created, and each given no instance or parent ids. Severity
 * decides the colours: warnings get a light yellow background, errors a light coral one, and
 * critical entries a light coral background with black text, while debug and information entries
 * keep the entry's white default. Subclasses supply the two entry groups. They can also reuse the
 * protected helpers for information, warning, critical and success-count entries, and for mapping
 * a severity to its background.
 */
using Languages;
using Infrastructure.StaticProxies;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Windows.Media;

namespace AddIns.UI.Logging.FrameWork
{
    public abstract class SyncLogEntryFactory : ISyncLogEntryFactory
    {
        /// <summary>
        /// Shared by the public factory methods, the protected helpers and GetBrushForSeverity, so
        /// changing one of these recolours every entry of that severity.
        /// </summary>
        protected SolidColorBrush ErrorBackgroundBrush { get; } = Brushes.LightCoral;
        protected SolidColorBrush WarningBackgroundBrush { get; } = Brushes.LightYellow;

        protected SolidColorBrush CriticalErrorForegroundBrush { get; } = Brushes.Black;
        protected SolidColorBrush CriticalErrorBackgroundBrush { get; } = Brushes.LightCoral;

        protected SyncLogEntryFactory(IDateTimeProxy dateTimeProxy)
        {
            DateTimeProxy = dateTimeProxy;
        }

        protected IDateTimeProxy DateTimeProxy { get; }
        
        /// <summary>
        /// Debug entries are optional, so the view hides them unless all entries are shown, and the
        /// text is repeated as the details.
        /// </summary>
        public ISyncLogEntry CreateDebugEntry(string debugInfo)
        {

            return new SyncLogEntry(debugInfo, LogEntryVisibility.Optional, LogLevel.Debug, 
                SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                debugInfo); 
        }
        
        public ISyncLogEntry CreateWarningEntry(string message)
        {
            return new SyncLogEntry(message, LogEntryVisibility.Mandatory, LogLevel.Warning, 
                SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                string.Empty)
                        {BackgroundBrush = WarningBackgroundBrush};
        }
    
        /// <summary>
        /// This is the only public builder that lets the caller choose visibility; null details
        /// become an empty string.
        /// </summary>
        public ISyncLogEntry CreateInformationEntry(string message, LogEntryVisibility logEntryVisibility, string? details = null)
        {
            return new SyncLogEntry(message, logEntryVisibility, LogLevel.Information, 
                SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                details ?? string.Empty);
        }

        /// <summary>
        /// Errors are always mandatory; this overload leaves the details empty.
        /// </summary>
        public ISyncLogEntry CreateErrorEntry(string errorMessage)
        {
            return new SyncLogEntry(errorMessage, LogEntryVisibility.Mandatory, LogLevel.Error, SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), 
                Enumerable.Empty<string>(), Enumerable.Empty<string>(), string.Empty)
                        {
                            BackgroundBrush = ErrorBackgroundBrush
                        };
        }

        public ISyncLogEntry CreateErrorEntry(string errorMessage, string details)
        {
            return new SyncLogEntry(errorMessage, LogEntryVisibility.Mandatory, LogLevel.Error, SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), 
                Enumerable.Empty<string>(), Enumerable.Empty<string>(), details)
                        {
                            BackgroundBrush = ErrorBackgroundBrush
                        };
        }
    
        /// <summary>
        /// Null details become an empty string before the entry is built.
        /// </summary>
        public ISyncLogEntry CreateCriticalEntry(string description, string? details)
        {
            return CreateCriticalEntryWithNoLinksInternal(description, details ?? "");
        }

        public ISyncLogEntry CreateSyncFailedAndInterruptedEntry()
        {
            // Both the message and the details come from the language resources.
            return CreateCriticalEntryWithNoLinksInternal(Language.GetLang("LANG_SYNC_LOG_FAILED_AND_WAS_INTERRUPTED"), 
                Language.GetLang("LANG_SYNC_LOG_FAILED_AND_WAS_INTERRUPTED_DETAILS")); 
        }

        public ISyncLogEntry CreateSyncOperationCompleteEntry(TimeSpan elapsed)
        {
            // Duration() makes the span non-negative before formatting, so minus five seconds
            // shows as 00:00:05; the message also receives the current full date and time.
            return CreateInformationEntryInternal(
                string.Format(Language.GetLang("LANG_SYNC_LOG_OPERATION_ENDED_AT"),
                    SyncLogEntryFormatter.FormatAsDateAndTime(DateTimeProxy), 
                    SyncLogEntryFormatter.FormatAsDuration(elapsed.Duration())),
                string.Empty, LogEntryVisibility.Mandatory);
        }

        public ISyncLogEntry CreateSyncOperationStartedEntry()
        {
            // The formatted start time is passed to the language lookup itself rather than through
            // string.Format.
            return CreateInformationEntryInternal(Language.GetLang("LANG_SYNC_LOG_OPERATION_STARED_AT",
                    SyncLogEntryFormatter.FormatAsDateAndTime(DateTimeProxy)), string.Empty, 
                LogEntryVisibility.Mandatory);
        }

        /// <summary>
        /// Unlike the public builder, this passes the details through unchanged.
        /// </summary>
        protected ISyncLogEntry CreateInformationEntryInternal(string message, string details, LogEntryVisibility logEntryVisibility)
        {
            return new SyncLogEntry(message, logEntryVisibility, LogLevel.Information, 
                SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                details);
        }

        /// <summary>
        /// Critical entries are mandatory and set both colours, whereas the other builders set only
        /// the background.
        /// </summary>
        protected ISyncLogEntry CreateCriticalEntryWithNoLinksInternal(string message, string details)
        {
            return new SyncLogEntry(message, LogEntryVisibility.Mandatory, LogLevel.Critical, 
                SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                details)
                        {
                            ForegroundBrush = CriticalErrorForegroundBrush,
                            BackgroundBrush = CriticalErrorBackgroundBrush
                        };
        }

        protected ISyncLogEntry CreateWarningEntryWithNoLinksInternal(string message, string details)
        {
            return new SyncLogEntry(message, LogEntryVisibility.Mandatory, LogLevel.Warning, 
                                    SyncLogEntryFormatter.FormatAsTimeStamp(DateTimeProxy), Enumerable.Empty<string>(), Enumerable.Empty<string>(),
                                    details)
                        {
                            BackgroundBrush = WarningBackgroundBrush
                        };
        }

        /// <summary>
        /// Picks a warning when not every item synced, and otherwise a mandatory information entry:
        /// 8 of 10 gives a warning, 10 of 10 gives information.
        /// </summary>
        protected ISyncLogEntry CreateSyncedWithCountEntry(int successCount, int totalCount)
        {
            var entryText = string.Format(Language.GetLang("LANG_SYNC_LOG_TOTAL_SYNCED_COUNT", successCount, totalCount));

            return successCount < totalCount
                       ? CreateWarningEntryWithNoLinksInternal(entryText, string.Empty)
                       : CreateInformationEntryInternal(entryText, string.Empty, LogEntryVisibility.Mandatory);
        }

        /// <summary>
        /// Trace, Debug, Information and any other level fall through to the default white.
        /// </summary>
        protected Brush GetBrushForSeverity(LogLevel severity)
        {
            switch (severity)
            {
                default:
                    return Brushes.White;
                case LogLevel.Warning:
                    return WarningBackgroundBrush;
                case LogLevel.Error:
                    return ErrorBackgroundBrush;
                case LogLevel.Critical:
                    return CriticalErrorBackgroundBrush;
            }
        }
        
        /// <summary>
        /// Each subclass decides these groups; the log manager writes them at the start of every
        /// run.
        /// </summary>
        public abstract IEnumerable<ISyncLogEntry> CreateForAttributeConfigurations();
        
        public abstract IEnumerable<ISyncLogEntry> CreateInformationEntries();

        }
}
