// Stand-in for the outside usage analytics service (its client library is not part of the code base):
// it keeps the application's name and exporter and exports the start activity to the log (ActivityExporter).
namespace Frontend.Infrastructure.Analytics
{
    /// <summary>
    /// The application's usage analytics: set up once after login with the application's name, the
    /// activity of the start being exported at once.
    /// </summary>
    public static class Analytics
    {
        public static string Application { get; private set; }

        public static ActivityExporter Exporter { get; private set; }

        public static void InitializeAnalytics(string application, string startActivity, ActivityExporter exporter)
        {
            Application = application;
            Exporter = exporter;
            exporter.Export(application, startActivity);
        }
    }
}
