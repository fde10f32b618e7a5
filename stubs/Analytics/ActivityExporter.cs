// Stand-in for the exporter to the outside analytics collector (no collector here): activities go to the log.
using Infrastructure;

namespace Frontend.Infrastructure.Analytics
{
    /// <summary>
    /// Stand-in for the exporter to the analytics collector (no collector here): each activity is
    /// written to the log.
    /// </summary>
    public class ActivityExporter
    {
        public virtual void Export(string application, string activity)
        {
            GaltenixLogger.LogInformation<ActivityExporter>("{0}: {1}", application, activity);
        }
    }
}
