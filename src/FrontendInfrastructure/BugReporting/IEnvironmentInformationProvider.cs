namespace Frontend.Infrastructure.BugReporting
{
    /// <summary>
    /// Tells who is signed in where (server, database, user), for bug reports and the login log.
    /// </summary>
    public interface IEnvironmentInformationProvider
    {
        IEnvironmentInformation GetEnvironmentInformation();
    }
}
