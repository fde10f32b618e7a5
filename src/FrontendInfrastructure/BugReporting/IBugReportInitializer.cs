namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Sets up the application's bug reporting once a project is open (reports go to where the
    /// project's preferences say), and ends it at logout.
    /// </summary>
    public interface IBugReportInitializer
    {
        void Initialize();

        void Terminate();
    }
}
