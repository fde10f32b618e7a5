/*
 * Holds one sync log row, fixed at construction apart from timing, colours and commands, which
 * stay settable so the factory and the manager can fill them in afterwards. The visibility enum
 * collapses to IsMandatory, and the id lists are also exposed as comma-joined text for display.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using System.Windows.Media;

namespace AddIns.UI.Logging.FrameWork
{
    public class SyncLogEntry : ISyncLogEntry
    {
        public SyncLogEntry(string message, LogEntryVisibility logEntryVisibility, LogLevel severity, string formattedTime, 
                            IEnumerable<string> instanceIds, IEnumerable<string> modelledArticleOrSystemIds, string? details)
        {
            Severity = severity;
            Message = message;
            IsMandatory = logEntryVisibility == LogEntryVisibility.Mandatory;
            Time = formattedTime;
            Details = details;
            // Default colours; the factory methods override the background, and the critical
            // builder overrides the foreground too.
            BackgroundBrush = Brushes.White;
            ForegroundBrush = Brushes.Black;
            InstanceIds = instanceIds;
            ModelledParentIds = modelledArticleOrSystemIds;
        }

        public string Time { get; }

        public IEnumerable<string> ModelledParentIds { get; }

        public string? Details { get; }
        public LogLevel Severity { get; }
        public string Message { get; }
        public bool IsMandatory { get; }
        public string? Duration { get; set; }

        public string? Elapsed { get; set; }
        
        public Brush? BackgroundBrush { get; set; }
        public Brush? ForegroundBrush { get; set; }
        public IEnumerable<string> InstanceIds { get; }

        /// <summary>
        /// Two ids "a" and "b" give "a, b"; no ids give an empty string.
        /// </summary>
        public string InstanceIdsAsString => InstanceIds.Any()
                                                  ? string.Join(", ", InstanceIds)
                                                  : string.Empty;
        
        public string ModelledParentIdsAsString => ModelledParentIds.Any()
                                                       ? string.Join(", ", ModelledParentIds)
                                                       : string.Empty;
        
        /// <summary>
        /// Not set by the constructor, so these stay null until a creator assigns them.
        /// </summary>
        public ICommand SelectInstancesCommand { get; set; }
        public ICommand SelectAndZoomToInstancesCommand { get; set; }
        
        /// <summary>
        /// Writes Elapsed, Duration, Message and Details, each followed by a tab, and null parts
        /// add nothing: "00:00:05", "00:00:02", "Done" and null details give
        /// "00:00:05\t00:00:02\tDone\t\t".
        /// </summary>
        public string AsSeparatedString()
        {
            var stringBuilder = new StringBuilder();
            
            stringBuilder.Append(Elapsed).Append('\t')
                                .Append(Duration).Append('\t')
                                .Append(Message).Append('\t')
                                .Append(Details).Append('\t');

            return stringBuilder.ToString();
        }
    }
}
