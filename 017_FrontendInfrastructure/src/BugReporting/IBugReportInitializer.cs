namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Starts catching the application's unhandled errors for reporting once a project is open
    /// (reports go to where the project's preferences say), and stops it at logout.
    /// </summary>
    public interface IBugReportInitializer
    {
        void Initialize();

        void Terminate();
    }
}
