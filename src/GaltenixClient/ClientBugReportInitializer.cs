using Frontend.Infrastructure.BugReporting;

namespace Galtenix.Client
{
    /// <summary>
    /// The client's bug reporting at login and logout. Its unhandled errors (of the UI thread, of
    /// any thread, of unobserved tasks and of bindings) are subscribed once, at the start
    /// (ClientApplication.SubscribeToUnhandledErrors), and the bug reporter reads the project's
    /// Jira preferences at each report, so nothing is set up or torn down per project.
    /// </summary>
    public sealed class ClientBugReportInitializer : IBugReportInitializer
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }
    }
}
