// Stand-in for the outside usage analytics service's tracking (not part of the code base): it only marks
// tracking as switched on for the open project.
namespace Frontend.Infrastructure.Analytics
{
    /// <summary>
    /// Stand-in for the usage analytics service, which is not part of the code base: tracking is
    /// switched on for the open project, and what is tracked goes to the log (ActivityExporter).
    /// The client binds it as its IAnalyticsTracking (015 ClientModule).
    /// </summary>
    public class AnalyticsTracking
    {
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
        }
    }
}
