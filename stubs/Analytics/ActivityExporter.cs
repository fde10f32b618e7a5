// Stand-in for the exporter to the outside analytics collector (no collector here): activities go to the log.
using System;
using System.Diagnostics;

namespace Frontend.Infrastructure.Analytics
{
    /// <summary>
    /// Stand-in for the exporter to the analytics collector (no collector here): each activity is
    /// written to the trace log, in the line form of the client's log.
    /// </summary>
    public class ActivityExporter
    {
        public virtual void Export(string application, string activity)
        {
            Trace.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} INFO {nameof(ActivityExporter)}: {application}: {activity}");
        }
    }
}
