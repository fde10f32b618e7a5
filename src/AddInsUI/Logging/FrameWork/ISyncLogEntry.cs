/*
 * Describes one sync log row as a view binds it: message, timestamp, severity, colours, linked
 * instance and parent ids with their joined text, and commands that select those instances.
 * Elapsed and Duration are the only settable members, so whoever logs the entry can stamp timing
 * on it after it is created.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using System.Windows.Media;

namespace AddIns.UI.Logging.FrameWork
{
    public interface ISyncLogEntry
    {
        string Message { get; }
        string Time { get; }
        string? Details { get; }
        LogLevel Severity { get; }
        string? Elapsed { get; set; }
        Brush? BackgroundBrush { get; }
        Brush? ForegroundBrush { get; }
        
        ICommand SelectInstancesCommand { get; }
        ICommand SelectAndZoomToInstancesCommand { get; }
        IEnumerable<string> InstanceIds { get;}
        IEnumerable<string> ModelledParentIds { get; }
        string InstanceIdsAsString { get; }
        string ModelledParentIdsAsString { get; }
        
        bool IsMandatory { get; }
        string? Duration { get; set; }
        string AsSeparatedString();
    }
}
